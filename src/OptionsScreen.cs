/*
 * Backs the settings popup. Each time it is enabled, it shows the restore button everywhere except
 * Android and sets the sound and music toggles from the values PlayerDataManager has stored. It
 * then registers itself with BackButtonManager. Toggle callbacks send the chosen language, or the
 * sound and music flags, back through PlayerDataManager, which saves each change at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsScreen : MonoBehaviour
{
    public Toggle English_Button;
    public Toggle Spanish_Button;
    public Toggle French_Button;
    public Sprite Language_Enabled_Sprite;
    public Sprite Language_Disabled_Sprite;
    public Color Language_Enabled_Color;
    public Color Language_Disabled_Color;
    public Toggle SoundSettingEnabled_Toggle;
    public Toggle MusicSettingEnabled_Toggle;
    public Button RestoreButton;

    void OnEnable()
    {
        // The null checks let the screen work when no restore button is assigned.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (RestoreButton != null)
            {
                RestoreButton.gameObject.SetActive(false);
            }
        }
        else
        {
            if (RestoreButton != null)
            {
                RestoreButton.gameObject.SetActive(true);
            }
        }

        // If the stored value differs from the toggle's current state, assigning isOn raises
        // onValueChanged, so any listener on these toggles runs and writes the same value back.
        SoundSettingEnabled_Toggle.isOn = PlayerDataManager.instance.GetSoundEnabledSetting();
        MusicSettingEnabled_Toggle.isOn = PlayerDataManager.instance.GetMusicEnabledSetting();
        BackButtonManager.instance.AddPopUp(gameObject);
    }

    public void SetLanguageEnglish(bool lang_active)
    {
        // Only a true value stores a language; a false call, as when this toggle is turned off,
        // changes nothing.
        if (lang_active)
        {
            PlayerDataManager.instance.SetLanguageID(PlayerDataManager.ENGLISH_LANGUAGE_KEY);
        }
    }

    public void SetLanguageSpanish(bool lang_active)
    {
        if (lang_active)
        {
            PlayerDataManager.instance.SetLanguageID(PlayerDataManager.SPANISH_LANGUAGE_KEY);
        }
    }

    public void SetLanguageFrench(bool lang_active)
    {
        if (lang_active)
        {
            PlayerDataManager.instance.SetLanguageID(PlayerDataManager.FRENCH_LANGUAGE_KEY);
        }
    }

    public void SetSoundSettingsEnabled(bool enabled)
    {
        string soundEnabled;
        // The flag is passed as the text "true" or "false" because PlayerDataManager stores it as
        // a string, and GetSoundEnabledSetting compares against "true".
        if (enabled)
            soundEnabled = "true";
        else
            soundEnabled = "false";
        PlayerDataManager.instance.SetSoundSettingEnabled(soundEnabled);
    }

    public void SetMusicSettingsEnabled(bool enabled)
    {
        string musicEnabled;
        if (enabled)
            musicEnabled = "true";
        else
            musicEnabled = "false";
        PlayerDataManager.instance.SetMusicSettingEnabled(musicEnabled);
    }
}
