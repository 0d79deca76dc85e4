/*
 * Checks the options, language, audio and quit screens through the same Play helper, reading back
 * both the widgets and what PlayerDataManager holds. The language test changes language in the
 * middle of a game. The question on screen keeps its language, and only the next one comes from
 * the new language's fields in Q.json.
 */
using UnityEngine;
using Xunit;

public class OptionsTests
{
    [Fact]
    public void TheOptionsScreenShowsTheSavedSettingsAndBackClosesIt()
    {
        Play play = new Play();
        // A setting saved before the screen opens must show on its toggle; music is left at its
        // default, so it stays on.
        PlayerDataManager.instance.SetSoundSettingEnabled("false");
        play.Type("options");

        Assert.True(play.scene.optionsPopUp.activeSelf);
        Assert.False(play.scene.optionsScreen.SoundSettingEnabled_Toggle.isOn);
        Assert.True(play.scene.optionsScreen.MusicSettingEnabled_Toggle.isOn);
        Assert.True(play.scene.restoreButton.gameObject.activeSelf);
        // While the popup is open, the main menu's play is refused.
        Assert.False(play.scene.Type("play"));
        play.Type("back");
        // One frame step lets back close the popup.
        play.Run(0.02f);
        Assert.False(play.scene.optionsPopUp.activeSelf);
        play.Type("play");
    }

    [Fact]
    public void TheRestoreButtonIsHiddenOnAndroid()
    {
        Play play = new Play();
        // Play starts as LinuxPlayer; switching to Android before options opens is enough to hide
        // the restore button.
        Application.platform = RuntimePlatform.Android;
        play.Type("options");
        Assert.False(play.scene.restoreButton.gameObject.activeSelf);
    }

    [Fact]
    public void TheLanguageIsSavedAndTheNextQuestionComesInIt()
    {
        Play play = new Play();
        int changes = 0;
        // Counts OnLanguageChanged events; choosing Spanish must raise exactly one.
        EventManager.instance.OnLanguageChanged += () => changes++;
        play.Type("options");
        play.Type("spanish");
        play.Type("back");
        play.Run(0.02f);

        Assert.Equal(PlayerDataManager.SPANISH_LANGUAGE_KEY, PlayerDataManager.instance.GetLanguageID());
        Assert.Equal(1, changes);
        play.Type("play");
        int question = Play.Bank("questionspanish").IndexOf(play.Question);
        Assert.NotEqual(-1, question);
        // In the Spanish fields, option1 is again the right answer.
        Assert.Equal(Play.Bank("option1spanish")[question], play.scene.options[play.RightSlot() - 1].optionLabel.text);

        play.Run(2f);
        play.Type("options");
        play.Type("french");
        play.Type("back");
        play.Run(0.02f);
        Assert.Contains(play.Question, Play.Bank("questionspanish"));
        play.Answer(true);
        play.Run(2.1f);
        Assert.Contains(play.Question, Play.Bank("questionfrench"));
        play.Run(2f);
        play.Type("options");
        play.Type("english");
        play.Type("back");
        play.Run(0.02f);
        play.Answer(true);
        play.Run(2.1f);
        Assert.Contains(play.Question, Play.Bank("questionenglish"));

        foreach (string language in new[] { "spanish", "english", "french", "italian", "portuguese", "german" })
        {
            PlayerDataManager.instance.SetLanguageID(language);
            // StartQuestion reads the saved language directly, without the options screen, for
            // each of the six languages.
            play.scene.questionManager.StartQuestion();
            Assert.Contains(play.Question, Play.Bank("question" + language));
        }
    }

    [Fact]
    public void AnUnknownLanguageFallsBackToEnglish()
    {
        new Play();
        PlayerDataManager.instance.SetLanguageID("klingon");
        Assert.Equal(1, PlayerDataManager.instance.GetLanguageIDAsInt());
    }

    [Fact]
    public void MusicAndSoundFollowTheirToggles()
    {
        Play play = new Play();
        AudioSource music = play.scene.soundManager.musicSource;
        AudioSource sound = play.scene.soundManager.soundSource;
        play.Type("options");
        play.Type("sound off");
        play.Type("music off");
        Assert.False(PlayerDataManager.instance.GetSoundEnabledSetting());
        Assert.False(PlayerDataManager.instance.GetMusicEnabledSetting());
        play.Type("back");
        play.Run(0.02f);
        play.Type("play");
        play.Run(2f);
        Assert.False(music.isPlaying);
        // With sound off, no clip is put on the sound source.
        Assert.Null(sound.clip);

        play.Type("options");
        Assert.False(play.scene.optionsScreen.SoundSettingEnabled_Toggle.isOn);
        Assert.False(play.scene.optionsScreen.MusicSettingEnabled_Toggle.isOn);
        // Turning music on mid-game starts the MUSIC_GAME track at once, and turning it off stops
        // it.
        play.Type("music on");
        Assert.True(music.isPlaying);
        Assert.Equal("MUSIC_GAME", music.clip.name);
        play.Type("music off");
        Assert.False(music.isPlaying);
        play.Type("sound on");
        play.Type("back");
        play.Run(0.02f);
        play.Answer(true);
        // With sound back on, a right answer puts the correctAnswer clip on the sound source.
        Assert.Same(play.scene.questionManager.correctAnswer, sound.clip);
    }

    [Fact]
    public void QuitAsksFirstThenEndsTheProgram()
    {
        Play play = new Play();
        bool quit = false;
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        play.Type("quit");
        Assert.True(play.scene.quitPopUp.activeSelf);
        // Quit no closes the prompt without quitting, and the menu then takes play again.
        play.Type("quit no");
        Assert.False(play.scene.quitPopUp.activeSelf);
        Assert.False(quit);
        play.Type("play");

        play.Type("quit");
        play.Type("quit yes");
        // The handler is removed so that later quits in other tests don't run it.
        Application.quitting -= onQuit;
        Assert.True(quit);
    }
}
