/// <summary>
/// Plain string container that PlayerDataManager serializes to JSON, where numbers and flags are
/// stored as Base64 text produced by EncodeInMemory. Fields start as empty strings until
/// PlayerDataManager fills them. When no language has been set, the LanguageID getter returns the
/// encoded form of an empty string, so callers always receive encoded text and GetLanguageIDAsInt
/// falls back to its default index.
/// </summary>
public class PlayerData
{
    private const string DEFAULT_LANGUAGE = "english";
    private string _highScore = string.Empty;
    private string _coins = string.Empty;
    private string _removeads = string.Empty;

    private string _languageID = string.Empty;
    private string _soundSettingEnabled = string.Empty;
    private string _musicSettingEnabled = string.Empty;

    public string RemoveAds {
        get { return _removeads; }
        set { _removeads = value; }
    }

    public string HighScore {
        get { return _highScore; }
        set { _highScore = value; }
    }

    public string Coins {
        get { return _coins; }
        set { _coins = value; }
    }

    public string LanguageID
    {
        get
        {
            // in memory is base64 encoded
            if (!string.IsNullOrEmpty(_languageID))
                return _languageID;
            else
                return PlayerDataManager.instance.EncodeInMemory(string.Empty);
        }
        set
        {
            _languageID = value;
        }
    }

    public string SoundSettingEnabled
    {
        get { return _soundSettingEnabled; }
        set { _soundSettingEnabled = value; }
    }

    public string MusicSettingEnabled
    {
        get { return _musicSettingEnabled; }
        set { _musicSettingEnabled = value; }
    }
}
