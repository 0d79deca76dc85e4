/*
 * Shows the round number, a time bonus and an extra-coin marker on a panel; a bonus of -1 hides
 * the bonus label, though its text is still set, for example to "+-1".
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundPanel : MonoBehaviour
{
    public Text roundLabel;
    public Text bonusLabel;
    public GameObject extraCoinBonus;

    public void setRound(int round)
    {
        roundLabel.text = "ROUND " + round;
    }

    //! Shows the time bonus; -1 shows none
    public void setBonus(int bonus)
    {
        bonusLabel.gameObject.SetActive(bonus != -1);
        bonusLabel.text = "+" + bonus;
    }

    public void setExtraCoinBonus(bool active)
    {
        extraCoinBonus.SetActive(active);
    }
}
