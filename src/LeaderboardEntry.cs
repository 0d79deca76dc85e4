/*
 * Fills one leaderboard row's rank, name, score and picture from the values given to Initialize,
 * using UI references assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardEntry : MonoBehaviour
{

    [SerializeField]
    private Text entryRank;
    [SerializeField]
    private Text entryName;
    [SerializeField]
    private Text entryScore;
    [SerializeField]
    private RawImage entryPic;

    public void Initialize(int rank, string nameStr, string scoreStr, Texture picTex)
    {
        entryName.text = nameStr;
        entryScore.text = scoreStr;
        entryPic.texture = picTex;
        entryRank.text = rank.ToString();
    }

}
