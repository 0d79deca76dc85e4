// A plain stand-in for the Facebook sign-in and score service that the game reaches through
// FBManager and FacebookProfilePictureCaller: no one is signed in; a published score is logged
// and kept.
using UnityEngine;

public class FBManager : MonoBehaviour
{
    public static FBManager instance;
    public int publishedScore;

    void Awake()
    {
        instance = this;
    }

    public void PublishScore(int score)
    {
        publishedScore = score;
        Debug.Log("Facebook: score " + score + " published");
    }
}

public class FacebookProfilePictureCaller : MonoBehaviour
{
    public void GetFacebookProfilePicture()
    {
        Debug.Log("Facebook: no one is signed in, no profile picture");
    }
}
