/*
 * Checks that PlayerDataManager's setters write the encoded save under the "data" key, that a
 * second Play on the same file reads it back, and what the first save holds. It then covers
 * achievement reports and store start-up, and fills in two UI components built by hand. Saved()
 * decodes the stored string and deserialises it as PlayerData, so a field such as RemoveAds can be
 * read as it was saved.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveTests
{
    static string Encode(string value)
    {
        return PlayerDataManager.instance.EncodeInMemory(value);
    }

    static PlayerData Saved()
    {
        return JsonConvert.DeserializeObject<PlayerData>(PlayerDataManager.instance.DecodeInMemory(PlayerPrefs.GetString("data")));
    }

    [Fact]
    public void TheSavedGameSurvivesAStartOfTheGame()
    {
        new Play();
        PlayerDataManager data = PlayerDataManager.instance;
        // SetCoins adds to the total: 20 then -5 leaves the 15 that the coin label shows after the
        // restart.
        data.SetCoins(Encode("20"));
        data.SetCoins(Encode("-5"));
        // SetHighScore keeps the larger value, so 300 stays after 200, and 300 is the published
        // score.
        data.SetHighScore(Encode("300"));
        data.SetHighScore(Encode("200"));
        Assert.Equal(300, FBManager.instance.publishedScore);
        data.SetSoundSettingEnabled("false");
        data.SetMusicSettingEnabled("false");
        data.SetLanguageID(PlayerDataManager.FRENCH_LANGUAGE_KEY);
        data.RemoveAds(Encode("true"));
        Assert.True(File.Exists(PlayerPrefs.path));

        PlayerPrefs.path = PlayerPrefs.path;
        // keepSave stops the new Play from picking a fresh file, so it loads the save written
        // above.
        Play play = new Play(keepSave: true);
        data = PlayerDataManager.instance;
        Assert.Equal("15", play.scene.coins.text);
        Assert.Equal(300, data.GetBestScore());
        Assert.False(data.GetSoundEnabledSetting());
        Assert.False(data.GetMusicEnabledSetting());
        // 2 is the number the French key maps to.
        Assert.Equal(2, data.GetLanguageIDAsInt());
        Assert.Equal("true", data.DecodeInMemory(Saved().RemoveAds));
    }

    [Fact]
    public void TheFirstSaveHoldsTheDefaults()
    {
        new Play();
        PlayerDataManager data = PlayerDataManager.instance;
        Assert.Equal(0, data.GetCoins());
        Assert.Equal(0, data.GetBestScore());
        Assert.True(data.GetSoundEnabledSetting());
        Assert.True(data.GetMusicEnabledSetting());
        Assert.Equal(1, data.GetLanguageIDAsInt());
        Assert.Equal("false", data.DecodeInMemory(Saved().RemoveAds));
    }

    [Fact]
    public void AGamePastRoundTenReportsItsAchievementAtTheEnd()
    {
        Play play = new Play();
        Application.internetReachability = NetworkReachability.NotReachable;
        play.Type("play");
        for (int i = 0; i < 11; i++)
        {
            play.Run(i == 0 ? 2f : 4f);
            play.Answer(true);
        }
        play.Run(4f);
        // Through eleven right answers nothing is reported; the report comes only when the game
        // ends.
        Assert.DoesNotContain(play.log, line => line.StartsWith("Social"));
        play.Answer(false);
        play.Run(3f);
        Assert.True(play.scene.resultScreen.activeSelf);
        // Exactly one report, for the band the game reached.
        Assert.Equal(new[] { "Social: ACHIEVEMENT_ID_10 reported at 100%" }, play.log.FindAll(line => line.StartsWith("Social")));
    }

    [Fact]
    public void EachAchievementBandReportsOnlyItsOwn()
    {
        Play play = new Play();
        foreach (int round in new[] { 10, 21, 31, 41, 51 })
        {
            play.log.Clear();
            // The check is run directly with a round number. Round 10 reports nothing, while 21,
            // 31, 41 and 51 each report the ID one below (20, 30, 40, 50).
            PlayerDataManager.instance.StartCoroutine(PlayerDataManager.instance.CheckForAchievementCompletion(round));
            string expected = round == 10 ? null : "Social: ACHIEVEMENT_ID_" + (round - 1) + " reported at 100%";
            Assert.Equal(expected, play.log.Find(line => line.StartsWith("Social")));
            // A call never reports more than one achievement.
            Assert.True(play.log.FindAll(line => line.StartsWith("Social")).Count <= 1);
        }
    }

    [Fact]
    public void TheStoreInitialisesAtStart()
    {
        Play play = new Play();
        Assert.Contains("IAP INITIALIZED", play.log);
    }

    [Fact]
    public void ALeaderboardRowShowsItsEntry()
    {
        LeaderboardEntry entry = new GameObject("Entry").AddComponent<LeaderboardEntry>();
        string[] fields = { "entryRank", "entryName", "entryScore" };
        Text[] texts = new Text[3];
        for (int i = 0; i < 3; i++)
            GameScene.Wire(entry, fields[i], texts[i] = new GameObject(fields[i]).AddComponent<Text>());
        RawImage picture = new GameObject("Picture").AddComponent<RawImage>();
        GameScene.Wire(entry, "entryPic", picture);
        Texture texture = new Texture();

        // The rank is passed as an int and shown as the text "3".
        entry.Initialize(3, "Ana", "1250", texture);

        Assert.Equal(new[] { "3", "Ana", "1250" }, texts.Select(text => text.text));
        Assert.Same(texture, picture.texture);
    }

    [Fact]
    public void TheAnswerPanelShowsTheEvaluation()
    {
        PanelEvaluateAnswer panel = new GameObject("Panel").AddComponent<PanelEvaluateAnswer>();
        panel.Question = new GameObject("Question").AddComponent<Text>();
        panel.Answer = new GameObject("Answer").AddComponent<Text>();
        panel.LabelEvaluation = new GameObject("Evaluation").AddComponent<Text>();
        panel.retryButton = new GameObject("Retry");
        panel.correctColor = new Color(0f, 1f, 0f);
        panel.incorrectColor = new Color(1f, 0f, 0f);

        // A right answer shows CORRECT in correctColor and hides retry; the wrong one below shows
        // INCORRECT in incorrectColor and shows retry.
        panel.EnablePanel("What is H2O?", "Water", true);
        Assert.Equal("What is H2O?", panel.Question.text);
        Assert.Equal("Water", panel.Answer.text);
        Assert.Equal("CORRECT", panel.LabelEvaluation.text);
        Assert.Equal(panel.correctColor, panel.LabelEvaluation.color);
        Assert.False(panel.retryButton.activeSelf);

        panel.EnablePanel("What is H2O?", "Salt", false);
        Assert.Equal("INCORRECT", panel.LabelEvaluation.text);
        Assert.Equal(panel.incorrectColor, panel.LabelEvaluation.color);
        Assert.True(panel.retryButton.activeSelf);
    }
}
