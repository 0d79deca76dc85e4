/*
 * Shows the outcome of one answer. EnablePanel writes the question and answer text, then sets the
 * verdict label's text and color from isCorrect. The retry button is shown only after an incorrect
 * answer.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelEvaluateAnswer : MonoBehaviour
{

    public Text Question;
    public Text Answer;
    public Text LabelHeader;
    public Text LabelEvaluation;
    public GameObject retryButton;
    public Color correctColor;
    public Color incorrectColor;

    public void EnablePanel(string _question, string _answer, bool isCorrect)
    {
        Question.text = _question;
        Answer.text = _answer;
        if (isCorrect)
        {
            LabelEvaluation.text = "CORRECT";
            LabelEvaluation.color = correctColor;
            retryButton.SetActive(false);
        }
        else
        {
            LabelEvaluation.text = "INCORRECT";
            LabelEvaluation.color = incorrectColor;
            retryButton.SetActive(true);
        }
    }
}
