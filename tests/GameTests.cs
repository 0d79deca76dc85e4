/*
 * Drives whole games through the Play helper, which builds the scene on a fresh temporary save,
 * steps frames 0.02 s at a time and turns typed words into clicks. Each test then checks what the
 * screens, score, coins and save show. Every test starts its own Play, so the static instances it
 * reads (PlayerDataManager.instance, FBManager.instance) belong to that run, and parallel test
 * runs are switched off for the assembly. The Run durations are picked around the waits the
 * asserts expect: about 2 s before a question's 15 s timer moves, about 2 s after an answer before
 * the next round, and a short pause before the result screen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void StartLoadsTheSaveAndTheBankAndShowsTheCoins()
    {
        Play play = new Play();

        // A fresh Play points PlayerPrefs at a new temporary file, so the "data" key exists only
        // because the start wrote the first save.
        Assert.True(PlayerPrefs.HasKey("data"));
        Assert.Equal("0", play.scene.coins.text);
        Assert.True(play.scene.mainMenu.activeSelf);
        Assert.False(play.scene.resultScreen.activeSelf);
        // Type fails the test if the scene refuses the word, so this also proves the main menu is
        // taking input.
        play.Type("play");
        Assert.Contains(play.Question, Play.Bank("questionenglish"));
    }

    [Fact]
    public void ARightAnswerScoresTheTimeBonusAndTheNextQuestionFollows()
    {
        Play play = new Play();
        play.Type("play");
        Assert.True(play.scene.panelCorrect.activeSelf);
        Assert.Equal("ROUND 1", play.scene.roundLabel.text);
        // A question's index in Q.json links it to the four option fields at that same index.
        int question = Play.Bank("questionenglish").IndexOf(play.Question);
        List<string> options = new[] { "option1english", "option2english", "option3english", "option4english" }
            .Select(field => Play.Bank(field)[question]).ToList();
        // The slots show the options in shuffled order, so the texts are compared sorted, and the
        // right one, option1, is found through RightSlot.
        Assert.Equal(options.OrderBy(o => o), play.scene.options.Select(o => o.optionLabel.text).OrderBy(o => o));
        Assert.Equal(options[0], play.scene.options[play.RightSlot() - 1].optionLabel.text);

        // After the 2 s lead-in the 15 s timer has barely moved.
        play.Run(2f);
        Assert.InRange(play.TimeLeft, 14.5f, 15f);
        play.Answer(true);
        play.Run(2.1f);

        // 110 is 100 for the right answer plus the +10 bonus for answering with nearly all 15 s
        // left.
        Assert.Equal("110", play.scene.score.text);
        Assert.True(play.scene.panelCorrect.activeSelf);
        Assert.Equal("ROUND 2", play.scene.roundLabel.text);
        Assert.Equal("+10", play.scene.bonusLabel.text);
        // Coins come only when the sixth round starts, so none are shown at round 2.
        Assert.False(play.scene.coinBonus.activeSelf);
        Assert.NotEqual(question, Play.Bank("questionenglish").IndexOf(play.Question));
        play.Run(2f);
        play.Answer(true);
    }

    [Fact]
    public void AWrongAnswerOfflineShowsTheRightOneThenEndsTheGame()
    {
        Play play = new Play();
        Application.internetReachability = NetworkReachability.NotReachable;
        play.Type("play");
        play.Run(2f);
        play.Answer(true);
        // 4 s covers the pause after the answer plus the next lead-in, so round 2's question is
        // running.
        play.Run(4f);
        int right = play.RightSlot();
        // Answer(false) clicks RightSlot() % 4 + 1; a right slot of 4 gives slot 1, so it always
        // hits a wrong slot.
        play.Answer(false);
        // At 1.2 s the right option shows its right sprite but the result screen is not up yet; by
        // 2.7 s it is.
        play.Run(1.2f);

        OptionObject rightOption = play.scene.options[right - 1];
        Assert.Same(rightOption.sprite_right, rightOption.BG.sprite);
        Assert.False(play.scene.resultScreen.activeSelf);
        play.Run(1.5f);
        Assert.True(play.scene.resultScreen.activeSelf);
        Assert.False(play.scene.secondChance.activeSelf);
        Assert.Equal("110", play.scene.score.text);
        // Round 1's 110 becomes the best score and the published score, because the wrong answer
        // adds nothing.
        Assert.Equal(110, PlayerDataManager.instance.GetBestScore());
        Assert.Equal(110, FBManager.instance.publishedScore);
        Assert.True(play.scene.questionManager.StartButton.interactable);
    }

    [Fact]
    public void TheTimerRunningOutEndsTheGame()
    {
        Play play = new Play();
        Application.internetReachability = NetworkReachability.NotReachable;
        play.Type("play");
        // 17 s is the 2 s lead-in plus the full 15 s, so the timer reads exactly 0.
        play.Run(2f + 15f);
        Assert.Equal(0f, play.TimeLeft);
        // scene.Type is called directly so that a refusal can be asserted: once time is out, the
        // right slot can't be clicked.
        Assert.False(play.scene.Type(play.RightSlot().ToString()));
        play.Run(1.5f);
        Assert.True(play.scene.resultScreen.activeSelf);
    }

    [Fact]
    public void TheSecondChanceWatchesTheAdAndGoesOnOncePerGame()
    {
        Play play = new Play();
        play.Type("play");
        play.Run(2f);
        play.Answer(false);
        // Online, 2.6 s after a wrong answer the game offers the second chance instead of the
        // result screen.
        play.Run(2.6f);
        Assert.True(play.scene.secondChance.activeSelf);
        Assert.False(play.scene.resultScreen.activeSelf);

        // Yes plays the rewarded ad, which the log records, and the game keeps its 110 points.
        play.Type("yes");
        Assert.Contains("Ad: rewardedVideo shown to its end", play.log);
        Assert.False(play.scene.secondChance.activeSelf);
        Assert.Equal("110", play.scene.score.text);
        play.Run(4f);
        Assert.Equal("ROUND 2", play.scene.roundLabel.text);

        // The second wrong answer in the same game gets no offer and ends it.
        play.Answer(false);
        play.Run(2.6f);
        Assert.False(play.scene.secondChance.activeSelf);
        Assert.True(play.scene.resultScreen.activeSelf);
    }

    [Fact]
    public void DecliningTheSecondChanceEndsTheGame()
    {
        Play play = new Play();
        play.Type("play");
        play.Run(2f);
        play.Answer(false);
        play.Run(2.6f);
        play.Type("no");

        Assert.False(play.scene.secondChance.activeSelf);
        Assert.True(play.scene.resultScreen.activeSelf);
        Assert.True(play.scene.questionManager.StartButton.interactable);
        // Declining ends the game at 0 points, and the published score stays 0.
        Assert.Equal(0, FBManager.instance.publishedScore);
    }

    [Fact]
    public void PowerUpsCostCoinsAndWorkOnlyWhileAQuestionRuns()
    {
        Play play = new Play();
        // Coins are set in encoded form. The 50 coins pay for time (5), take2 (15) and skip (30)
        // once each: 50, then 45, 30 and 0.
        PlayerDataManager.instance.SetCoins(PlayerDataManager.instance.EncodeInMemory("50"));
        play.Type("play");
        play.Run(0.5f);
        // 0.5 s into the lead-in no question is running, so the power-up is refused.
        Assert.False(play.scene.Type("time"));
        play.Run(4.5f);

        float left = play.TimeLeft;
        play.Type("time");
        play.Run(0.02f);
        // Time puts the timer back to the full 15 s.
        Assert.Equal(15f, play.TimeLeft);
        Assert.True(left < 13f);
        Assert.Equal(45, PlayerDataManager.instance.GetCoins());

        play.Type("take2");
        OptionObject[] removed = play.scene.options.Where(o => !o.button.interactable).ToArray();
        Assert.Equal(2, removed.Length);
        // Take2 disables exactly two options, and neither of them is the right one.
        Assert.All(removed, o => Assert.False(o.option.isCorrect));
        Assert.Equal(30, PlayerDataManager.instance.GetCoins());
        play.Run(0.02f);
        // A second take2 on the same question is refused.
        Assert.False(play.scene.Type("take2"));

        string question = play.Question;
        play.Type("skip");
        Assert.Equal(0, PlayerDataManager.instance.GetCoins());
        play.Run(1.1f);
        // Skip moves to the next round within 1.1 s, with no bonus label and no points added.
        Assert.Equal("ROUND 2", play.scene.roundLabel.text);
        Assert.False(play.scene.bonusLabel.gameObject.activeSelf);
        Assert.NotEqual(question, play.Question);
        Assert.Equal("0", play.scene.score.text);
        play.Run(2f);
        // The new question has all four options clickable again.
        Assert.All(play.scene.options, o => Assert.True(o.button.interactable));
        // With 0 coins left, time is refused.
        Assert.False(play.scene.Type("time"));
    }

    [Fact]
    public void RestartStartsANewGameThatRepeatsNoQuestion()
    {
        Play play = new Play();
        Application.internetReachability = NetworkReachability.NotReachable;
        play.Type("play");
        play.Run(2f);
        play.Answer(true);
        play.Run(4f);
        play.Answer(false);
        // 3 s after the wrong answer the offline game is on its result screen with round 1's
        // score.
        play.Run(3f);
        Assert.Equal("110", play.scene.score.text);

        play.Type("restart");
        Assert.False(play.scene.resultScreen.activeSelf);
        Assert.Equal("0", play.scene.score.text);
        List<string> asked = new List<string>();
        // Twelve rounds in a row after the restart (2 s before the first answer, 4 s between the
        // rest) must all ask different questions.
        for (int i = 0; i < 12; i++)
        {
            play.Run(i == 0 ? 2f : 4f);
            asked.Add(play.Question);
            play.Answer(true);
        }
        Assert.Equal(12, asked.Distinct().Count());
    }

    [Fact]
    public void TheTimeBonusFallsWithTheTimeLeft()
    {
        Play play = new Play();
        play.Type("play");
        // 7 s is the lead-in plus 5 s, which leaves about 10 s on the clock; that band earns +5.
        play.Run(2f + 5f);
        Assert.InRange(play.TimeLeft, 8.1f, 12.9f);
        play.Answer(true);
        play.Run(2.1f);
        Assert.Equal("+5", play.scene.bonusLabel.text);
        // The longer wait drops round 2's clock into the lower band, which earns +3.
        play.Run(1.9f + 10f);
        Assert.InRange(play.TimeLeft, 0.1f, 7.9f);
        play.Answer(true);
        play.Run(2.1f);
        Assert.Equal("+3", play.scene.bonusLabel.text);
        // Each round scores 100 plus its band's bonus: 105 + 103.
        Assert.Equal((105 + 103).ToString(), play.scene.score.text);
    }

    [Fact]
    public void EverySixthRoundAddsFiveCoins()
    {
        Play play = new Play();
        play.Type("play");
        play.Run(2f);
        // For rounds 2 to 7, the coin bonus shows only as round 6 starts, and its five coins stay
        // after that.
        for (int round = 2; round <= 7; round++)
        {
            play.Answer(true);
            play.Run(2.1f);
            Assert.Equal("ROUND " + round, play.scene.roundLabel.text);
            Assert.Equal(round == 6, play.scene.coinBonus.activeSelf);
            Assert.Equal(round >= 6 ? 5 : 0, PlayerDataManager.instance.GetCoins());
            play.Run(1.9f);
        }
    }
}
