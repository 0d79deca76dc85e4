/*
 * Keeps the player's save data in one PlayerData object and stores it in PlayerPrefs under a
 * single key. The stored string is Base64 of the object's JSON, and each field inside is
 * Base64-encoded as well. LoadGame decodes and deserializes that string, or writes the defaults
 * through SaveGame when no key exists. Each setter changes one field and then calls SaveGame,
 * which writes the whole object. Getters decode fields into int, bool or text. Other components
 * reach this manager through the static instance set in Awake.
 */
using System.Text;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

using Newtonsoft.Json;

public class PlayerDataManager : MonoBehaviour
{
    private static string PLAYERDATASAVEGAME = "data";
    private PlayerData playerData;

    public static PlayerDataManager instance;
    public const string ENGLISH_LANGUAGE_KEY = "english";
    public const string SPANISH_LANGUAGE_KEY = "spanish";
    public const string FRENCH_LANGUAGE_KEY = "french";
    public const string ITALIAN_LANGUAGE_KEY = "italian";
    public const string GERMAN_LANGUAGE_KEY = "german";
    public const string PORTUGUESE_LANGUAGE_KEY = "portuguese";

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The key's presence picks the path: with no save yet, defaults are built first; otherwise the
    /// current playerData is written as it is.
    /// </summary>
    public void SaveGame()
    {
        if (PlayerPrefs.HasKey(PLAYERDATASAVEGAME))
            Save(false);
        else
            Save(true);
    }

    private void Save(bool isInitialData)
    {
        // Defaults leave LanguageID unset, so the PlayerData getter supplies its fallback until a
        // language is chosen.
        if (isInitialData)
        {
            // defaults
            playerData = new PlayerData
            {
                HighScore = EncodeInMemory("0"),
                RemoveAds = EncodeInMemory("false"),
                Coins = EncodeInMemory("0"),
                SoundSettingEnabled = EncodeInMemory("true"),
                MusicSettingEnabled = EncodeInMemory("true")
		};
        }
        // The JSON of already-encoded fields is encoded again, so LoadGame decodes once before
        // deserializing, and the getters decode each field a second time.
        PlayerPrefs.SetString(PLAYERDATASAVEGAME, EncodeInMemory(JsonConvert.SerializeObject(playerData)));
        PlayerPrefs.Save();
    }

    public void LoadGame()
    {
        if (PlayerPrefs.HasKey(PLAYERDATASAVEGAME))
        {
            playerData = JsonConvert.DeserializeObject<PlayerData>(DecodeInMemory(PlayerPrefs.GetString(PLAYERDATASAVEGAME)));
        }
        else
            SaveGame();
    }
    public void RemoveAds(string input)
    {
        playerData.RemoveAds = input;
        SaveGame();
    }

    /// <summary>
    /// The input must already be encoded with EncodeInMemory, because it is decoded before parsing
    /// and stored as it is.
    /// </summary>
    public void SetHighScore(string input)
    {
        if (playerData == null)
            SaveGame();

        if (string.IsNullOrEmpty(playerData.HighScore))
            SaveGame();

        // For example, an encoded "120" against a stored "90" replaces the best score and
        // publishes 120; an input of 90 or less publishes the stored best again.
        if (System.Convert.ToInt32(DecodeInMemory(input)) > System.Convert.ToInt32(DecodeInMemory(playerData.HighScore)))
        {
            playerData.HighScore = input;
           FBManager.instance.PublishScore(System.Convert.ToInt32(DecodeInMemory(input)));
        }
        else
        {
            FBManager.instance.PublishScore(System.Convert.ToInt32(DecodeInMemory(playerData.HighScore)));
        }
       

        SaveGame();
    }

    public void SetCoins(string input)
    {
        if (playerData == null)
            SaveGame();

        if (string.IsNullOrEmpty(playerData.Coins))
            SaveGame();

        // Coins are added rather than replaced: a stored 50 plus an input of 25 saves the encoded
        // "75", and a negative input subtracts.
        playerData.Coins = EncodeInMemory((System.Convert.ToInt32(DecodeInMemory(playerData.Coins)) + System.Convert.ToInt32(DecodeInMemory(input))).ToString());
        SaveGame();
    }

    public void SetLanguageID(string langID)
    {
        // This first SaveGame creates the defaults when no save key exists yet, before LanguageID
        // is written.
        SaveGame();
        playerData.LanguageID = EncodeInMemory(langID);
        SaveGame();
        // Listeners learn of the change only after the new language is saved; with no EventManager
        // present, the change is only saved.
        if (EventManager.instance != null)
            EventManager.instance.ChangeLanguage();
    }

    public void SetSoundSettingEnabled(string enabled)
    {
        playerData.SoundSettingEnabled = EncodeInMemory(enabled);
        SaveGame();
    }

    public void SetMusicSettingEnabled(string enabled)
    {
        playerData.MusicSettingEnabled = EncodeInMemory(enabled);
        SaveGame();
        // Called after the new value is stored and saved.
        SoundManager.instance.CheckIfMusicIsPlaying();
    }

    /// <summary>
    /// Only the highest milestone passed is reported, because the tests are strictly greater: 45
    /// reports only the 40 achievement, and 10 reports none.
    /// </summary>
    public IEnumerator CheckForAchievementCompletion(int question)
    {
        if (question > 50)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_50", 100.0f, (bool success) => { Debug.Log("achievement " + success); });
        }
        else if (question > 40)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_40", 100.0f, (bool success) => { Debug.Log("achievement " + success); });
        }
        else if (question > 30)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_30", 100.0f, (bool success) => { Debug.Log("achievement " + success); });
        }
        else if (question > 20)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_20", 100.0f, (bool success) => { Debug.Log("achievement " + success); });
        }
        else if (question > 10)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_10", 100.0f, (bool success) => { Debug.Log("achievement " + success); });
        }
        // Reporting happens in the coroutine's first step; this single yield lets the method be
        // started with StartCoroutine.
        yield return null;
    }

    public int GetBestScore()
    {
        // Convert.ToInt32 throws if the decoded text is not a valid integer.
        return System.Convert.ToInt32(DecodeInMemory(playerData.HighScore));
    }

    public int GetCoins()
    {
        return System.Convert.ToInt32(DecodeInMemory(playerData.Coins));
    }

    public bool GetSoundEnabledSetting()
    {
        // Any decoded value other than exactly "true" counts as disabled.
        return DecodeInMemory(playerData.SoundSettingEnabled) == "true";
    }

    public bool GetMusicEnabledSetting()
    {
        return DecodeInMemory(playerData.MusicSettingEnabled) == "true";
    }

    public string GetLanguageID()
    {
        return DecodeInMemory(playerData.LanguageID);
    }

    public int GetLanguageIDAsInt()
    {
        // Maps the stored language to a fixed index, from Spanish 0 to German 5; an unset or
        // unknown language falls back to 1, the same index as English.
        switch (DecodeInMemory(playerData.LanguageID))
        {
            case SPANISH_LANGUAGE_KEY:
                return 0;
            case ENGLISH_LANGUAGE_KEY:
                return 1;
            case FRENCH_LANGUAGE_KEY:
                return 2;
            case ITALIAN_LANGUAGE_KEY:
                return 3;
            case PORTUGUESE_LANGUAGE_KEY:
                return 4;
            case GERMAN_LANGUAGE_KEY:
                return 5;
            default:
                return 1;
        }
    }


    // When loading from Prefs string data comes in encoded.

    public string EncodeInMemory(string input)
    {
        // The text becomes UTF-8 bytes and then Base64, so "0" becomes "MA==".
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(input);
        string inputAsEncoded = System.Convert.ToBase64String(bytes);
        return inputAsEncoded;
    }

    public string DecodeInMemory(string input)
    {
        // FromBase64String throws FormatException on text that is not valid Base64, so plain
        // unencoded values must not be passed here.
        byte[] bytes = System.Convert.FromBase64String(input);
        string inputAsDecoded = System.Text.Encoding.UTF8.GetString(bytes);
        return inputAsDecoded;
    }
}
