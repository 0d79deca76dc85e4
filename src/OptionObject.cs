/*
 * Drives one answer button. SetActive loads an Option and shows its text. OptionPressed plays the
 * press animation, swaps in the right or wrong background sprite, and starts QuestionManager's
 * EvaluateAnswer coroutine with the result and this object's name. ChangeColor highlights the
 * option only if it is correct, and Reset restores the normal sprite and a black, unoutlined
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionObject : MonoBehaviour {

    public Image BG;
    public Sprite sprite_normal;
    public Sprite sprite_right;
    public Sprite sprite_wrong;
    public Text optionLabel;
    public Button button;
    public Option option;
    public Color correct;
    public Color incorrect;
    public Color normal;
    public Image checkmarkIcon;
    public Image xIcon;
    private Image background;
    // Use this for initialization
    void Start ()
    {
        background = GetComponent<Image>();
    }
	
    public void SetActive(Option _option, bool setActive = true) {

        // Both result icons are hidden each time a new option is loaded.
        checkmarkIcon.enabled = false;
        xIcon.enabled = false;


        option = _option;
        optionLabel.text = option.optionText;
    }

    public void OptionPressed() {

        Debug.Log("BUTTON PRESSED");
        optionLabel.color = normal;
        // The label's GameObject must carry a CircleOutline; otherwise GetComponent returns null
        // and this line throws.
        optionLabel.gameObject.GetComponent<CircleOutline>().enabled = true;
        GetComponent<Animator>().Play("Option_Pressed");
        if(option.isCorrect) {
            Debug.Log("IS CORRECT");
            BG.sprite = sprite_right;
            // The coroutine runs on this component, so it stops if this GameObject is deactivated
            // before it ends.
            StartCoroutine(QuestionManager.instance.EvaluateAnswer(option.isCorrect, gameObject.name));
        } else {
            BG.sprite = sprite_wrong;
            StartCoroutine(QuestionManager.instance.EvaluateAnswer(option.isCorrect, gameObject.name));
        }
    }

    public void ChangeColor() {

        // A wrong option is left unchanged here; only the correct one switches to the right sprite
        // and outlined label.
        if(option.isCorrect) {
            BG.sprite = sprite_right;
            optionLabel.color = normal;
            optionLabel.gameObject.GetComponent<CircleOutline>().enabled = true;
        }
        
    }

    public void Reset() {

        BG.sprite = sprite_normal;
        optionLabel.color = Color.black;
        optionLabel.gameObject.GetComponent<CircleOutline>().enabled = false;
    }

}
