/*
 * Lets scripts subscribe to a language change and raises it to every current subscriber; with none
 * subscribed, nothing happens.
 */
using UnityEngine;

public class EventManager : MonoBehaviour
{
    public static EventManager instance;
    public delegate void LanguageChanged();
    public event LanguageChanged OnLanguageChanged;

    void Awake()
    {
        instance = this;
    }

    public void ChangeLanguage()
    {
        if (OnLanguageChanged != null)
            OnLanguageChanged();
    }
}
