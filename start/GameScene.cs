/*
 * The constructor first empties the static PlayerLoop, then builds every object under an inactive
 * root, wires each script's fields, and registers typed command lines for controls; it activates
 * the root last so that scripts wake fully wired. Layers are created in drawing order, and that
 * order drives CanClick, which both Type and Screen use to decide whether a command's control can
 * be reached. Type runs a command's action synchronously, while back only marks Escape for the
 * next PlayerLoop step. Screen reads the UI stubs' text, sprites and animator states back into a
 * text frame that ends with the commands usable now.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects that the game's scene holds, wired to each other as the scripts expect, and
/// turns typed lines into the clicks that the scene's controls send, delivered only as Unity
/// would. The console start and the tests share it.
/// </summary>
public class GameScene
{
    public readonly GameObject root, mainMenu, panelCorrect, secondChance, resultScreen, topBar, optionsPopUp, quitPopUp;
    public readonly QuestionManager questionManager;
    public readonly OptionObject[] options = new OptionObject[4];
    public readonly SoundManager soundManager;
    public readonly OptionsScreen optionsScreen;
    public readonly Text score, coins, timerLabel, roundLabel, bonusLabel;
    public readonly GameObject coinBonus;
    public readonly Button restoreButton;

    // The screens in drawing order: an active one covers the controls of those before it.
    readonly List<GameObject> layers = new List<GameObject>();
    /// <summary>
    /// Keyed by the typed line; registering the same line again replaces the earlier control and
    /// action.
    /// </summary>
    readonly Dictionary<string, KeyValuePair<Selectable, Action>> commands = new Dictionary<string, KeyValuePair<Selectable, Action>>();

    public GameScene()
    {
        // PlayerLoop is static, so without this a second GameScene, as in tests, would also step
        // the first scene's objects and coroutines.
        PlayerLoop.Clear();
        root = new GameObject("Scene");
        // While root is inactive, AddComponent and SetActive wake nothing, so no Awake or OnEnable
        // sees an unwired field.
        root.SetActive(false);

        GameObject managers = new GameObject("Managers", root.transform);
        managers.AddComponent<PlayerDataManager>();
        managers.AddComponent<BackButtonManager>();
        managers.AddComponent<EventManager>();
        managers.AddComponent<FBManager>();
        managers.AddComponent<MissionDataManager>();
        managers.AddComponent<IAPManager>();
        managers.AddComponent<AudioClipLoader>().clips.AddRange(new[] { Clip("MUSIC_GAME"), Clip("MUSIC_SCORE") });
        soundManager = managers.AddComponent<SoundManager>();
        soundManager.musicSource = new GameObject("Music", managers.transform).AddComponent<AudioSource>();
        soundManager.soundSource = new GameObject("Sound", managers.transform).AddComponent<AudioSource>();

        QuestionManager qm = questionManager = new GameObject("QuestionManager", root.transform).AddComponent<QuestionManager>();
        qm.gameObject.AddComponent<AudioSource>();
        qm.FBProfilePic = managers.AddComponent<FacebookProfilePictureCaller>();
        qm.startButtonPressed = Clip("startButtonPressed");
        qm.correctAnswer = Clip("correctAnswer");
        qm.incorrectAnswer = Clip("incorrectAnswer");
        qm.score = Clip("score");
        qm.giveCoins = Clip("giveCoins");
        qm.powerUpPressed = Clip("powerUpPressed");
        qm.colors.AddRange(new[] { new ThemeColor(), new ThemeColor(), new ThemeColor() });

        // Game is created first, so every later active layer except TopBar blocks its controls in
        // CanClick.
        Transform game = Layer("Game");
        qm.questionLabel = Add<Text>("Question", game);
        qm.questionAnimator = qm.questionLabel.gameObject.AddComponent<Animator>();
        Animator[] slotAnimators = new Animator[4], fxAnimators = new Animator[4];
        for (int i = 0; i < 4; i++)
        {
            OptionObject option = options[i] = Add<OptionObject>("Option" + (i + 1), game);
            option.BG = option.gameObject.AddComponent<Image>();
            option.button = option.gameObject.AddComponent<Button>();
            // Option buttons start disabled, so the commands 1 to 4 fail CanClick until a script
            // sets enabled.
            option.button.enabled = false;
            slotAnimators[i] = option.gameObject.AddComponent<Animator>();
            option.optionLabel = Add<Text>("Label", option.transform);
            option.optionLabel.gameObject.AddComponent<CircleOutline>();
            fxAnimators[i] = Add<Animator>("Fx", option.transform);
            option.checkmarkIcon = Add<Image>("Checkmark", option.transform);
            option.xIcon = Add<Image>("X", option.transform);
            // Each option gets its own sprite objects; Screen marks an option by comparing
            // BG.sprite against them by reference.
            option.sprite_normal = new Sprite { name = "normal" };
            option.sprite_right = new Sprite { name = "right" };
            option.sprite_wrong = new Sprite { name = "wrong" };
            option.correct = new Color(0f, 0.8f, 0f);
            option.incorrect = new Color(0.8f, 0f, 0f);
            option.normal = new Color(1f, 1f, 1f);
            option.BG.sprite = option.sprite_normal;
            // The typed line is the one-based slot: i = 0 gives "1".
            Command((i + 1).ToString(), option.button, option.OptionPressed);
        }
        qm.option1 = options[0]; qm.option2 = options[1]; qm.option3 = options[2]; qm.option4 = options[3];
        qm.option1Animator = slotAnimators[0]; qm.option2Animator = slotAnimators[1];
        qm.option3Animator = slotAnimators[2]; qm.option4Animator = slotAnimators[3];
        qm.option1Fx = fxAnimators[0]; qm.option2Fx = fxAnimators[1]; qm.option3Fx = fxAnimators[2]; qm.option4Fx = fxAnimators[3];
        qm.Owl_Reactions = Add<Animator>("Owl", game);

        // The timer starts hidden; Program prints the time only while timerLabel holds text.
        GameObject timer = new GameObject("Timer", game);
        timer.SetActive(false);
        // These fields are private, so they are set by reflection; the name must match the field
        // exactly, or GetField gives null and SetValue throws.
        Wire(qm, "questionTimerFill", Add<Image>("Fill", timer.transform));
        Wire(qm, "questionTimerLabel", timerLabel = Add<Text>("Label", timer.transform));
        Wire(qm, "Score", score = Add<Text>("Score", game));
        score.text = "0";
        // CanClick refuses the buttons under PowerUps while this CanvasGroup's interactable is
        // false.
        qm.PowerUps = Add<CanvasGroup>("PowerUps", game);
        // Command returns the button, so one line both registers the typed command and wires the
        // field.
        Wire(qm, "PlusSeconds", Command("time", Add<Button>("PlusSeconds", qm.PowerUps.transform), qm.AddSeconds));
        Wire(qm, "Take2", Command("take2", Add<Button>("Take2", qm.PowerUps.transform), qm.Take2WrongOptions));
        Wire(qm, "Skip", Command("skip", Add<Button>("Skip", qm.PowerUps.transform), qm.SkipAnswer));

        mainMenu = qm.MainMenuScreen = Layer("MainMenu").gameObject;
        qm.StartButton = Command("play", Add<Button>("Start", mainMenu.transform), qm.OrderRoundQuestions);

        panelCorrect = qm.panelCorrect = Layer("PanelCorrect", false).gameObject;
        RoundPanel roundPanel = panelCorrect.AddComponent<RoundPanel>();
        roundPanel.roundLabel = roundLabel = Add<Text>("Round", panelCorrect.transform);
        roundPanel.bonusLabel = bonusLabel = Add<Text>("Bonus", panelCorrect.transform);
        // Screen reports this plain object as "+5 coins" while it is active.
        roundPanel.extraCoinBonus = coinBonus = new GameObject("CoinBonus", panelCorrect.transform);
        coinBonus.SetActive(false);

        secondChance = qm.SecondChance = Layer("SecondChance", false).gameObject;
        Command("yes", Add<Button>("Yes", secondChance.transform), qm.SecondChanceClickedYes);
        Command("no", Add<Button>("No", secondChance.transform), qm.SecondChanceClickedNo);

        // Play again starts a new game: a new score, and a new order of questions.
        resultScreen = qm.ResultScreen = Layer("ResultScreen").gameObject;
        // Hiding the result layer matters: while it is active it lies above Game and blocks the
        // answer and power-up commands.
        Command("restart", Add<Button>("PlayAgain", resultScreen.transform), () =>
        {
            resultScreen.SetActive(false);
            qm.ResetScore();
            qm.RestartQuestions();
        });

        // TopBar is the one layer that CanClick never counts as covering, so an active TopBar
        // never blocks the layers before it.
        topBar = Layer("TopBar").gameObject;
        Wire(qm, "Coins", coins = Add<Text>("Coins", topBar.transform));
        // The lambdas read optionsPopUp and quitPopUp when clicked, which is after the constructor
        // has assigned them further down.
        Command("options", Add<Button>("Options", topBar.transform), () => optionsPopUp.SetActive(true));
        Command("quit", Add<Button>("Quit", topBar.transform), () => quitPopUp.SetActive(true));

        optionsPopUp = Layer("OptionsScreen", false).gameObject;
        OptionsScreen screen = optionsScreen = optionsPopUp.AddComponent<OptionsScreen>();
        // Each language gets its own Toggle under the options pop-up; its command sets isOn to
        // true and calls the setter.
        screen.English_Button = ToggleCommand("english", true, screen.SetLanguageEnglish);
        screen.Spanish_Button = ToggleCommand("spanish", true, screen.SetLanguageSpanish);
        screen.French_Button = ToggleCommand("french", true, screen.SetLanguageFrench);
        screen.SoundSettingEnabled_Toggle = ToggleCommand("sound on", true, screen.SetSoundSettingsEnabled, Add<Toggle>("Sound", optionsPopUp.transform));
        // The off command reuses the on command's Toggle, so both lines drive one isOn, which
        // Screen reports as sound on or off.
        ToggleCommand("sound off", false, screen.SetSoundSettingsEnabled, screen.SoundSettingEnabled_Toggle);
        screen.MusicSettingEnabled_Toggle = ToggleCommand("music on", true, screen.SetMusicSettingsEnabled, Add<Toggle>("Music", optionsPopUp.transform));
        ToggleCommand("music off", false, screen.SetMusicSettingsEnabled, screen.MusicSettingEnabled_Toggle);
        // Restore has no typed command; Screen mentions it only while its object is active.
        screen.RestoreButton = restoreButton = Add<Button>("Restore", optionsPopUp.transform);

        quitPopUp = Layer("QuitPopUp", false).gameObject;
        QuitGamePopUp quit = quitPopUp.AddComponent<QuitGamePopUp>();
        Command("quit yes", Add<Button>("Yes", quitPopUp.transform), quit.QuitGame);
        Command("quit no", Add<Button>("No", quitPopUp.transform), quit.ClosePopUp);

        // The scene loads: each active object gets Awake and OnEnable, its fields already wired.
        root.SetActive(true);
    }

    /// <summary>
    /// Sends the click that a typed line stands for; false when no control answers to it now.
    /// `back` is the device's back key, held down for one frame.
    /// </summary>
    public bool Type(string line)
    {
        // Always returns true, even with no pop-up open; the key is seen only by the Updates of
        // the next PlayerLoop.Step, which then clears it.
        if (line == "back")
        {
            Input.PressKey(KeyCode.Escape);
            return true;
        }
        KeyValuePair<Selectable, Action> command;
        // Unknown lines and controls that CanClick refuses both give false, and no action runs.
        if (!commands.TryGetValue(line, out command) || !CanClick(command.Key))
            return false;
        // As in Unity, an exception in a click's handler is logged and the game goes on.
        try
        {
            command.Value();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        return true;
    }

    bool CanClick(Selectable control)
    {
        if (!control.gameObject.activeInHierarchy || !control.enabled || !control.interactable)
            return false;
        Transform t = control.transform;
        // Walks up from the control to the layer directly under root, checking each ancestor's
        // CanvasGroup; a control outside root would walk past it to a null parent. For Skip,
        // PowerUps is checked, then Game, and the loop ends with t as Game.
        for (; t.parent != root.transform; t = t.parent)
        {
            CanvasGroup group = t.parent.gameObject.GetComponent<CanvasGroup>();
            if (group != null && !group.interactable)
                return false;
        }
        // Any active layer drawn later covers this one; Game is index 0, so an active MainMenu,
        // PanelCorrect or ResultScreen blocks the answers.
        for (int i = layers.IndexOf(t.gameObject) + 1; i < layers.Count; i++)
            if (layers[i].activeSelf && layers[i] != topBar)
                return false;
        return true;
    }

    /// <summary>What the screen shows, but for the running timer.</summary>
    public string Screen()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("----------------------------------------");
        s.AppendLine("Coins " + coins.text + "   Score " + score.text);
        // The main menu hides the question; otherwise a question shows only once questionLabel
        // holds text.
        if (mainMenu.activeSelf)
            s.AppendLine("[ MAIN MENU ]");
        else if (questionManager.questionLabel.text != string.Empty)
        {
            s.AppendLine("Q: " + questionManager.questionLabel.text);
            for (int i = 0; i < 4; i++)
            {
                OptionObject o = options[i];
                // GetComponent finds the slot Animator on the option itself, not the Fx one on its
                // child; an option that was never played, or is playing Option_Outro, is left out.
                string state = o.GetComponent<Animator>().state;
                if (state == null || state == "Option_Outro")
                    continue;
                // Marks are tried in order: right sprite, then wrong sprite, then a
                // non-interactable button shown as removed.
                string mark = o.BG.sprite == o.sprite_right ? "   (right)" : o.BG.sprite == o.sprite_wrong ? "   (wrong)" : !o.button.interactable ? "   (removed)" : "";
                s.AppendLine("  " + (i + 1) + ") " + o.optionLabel.text + mark);
            }
        }
        if (panelCorrect.activeSelf)
            s.AppendLine("[ " + roundLabel.text + (bonusLabel.gameObject.activeSelf ? "   time bonus " + bonusLabel.text : "")
                + (coinBonus.activeSelf ? "   +5 coins" : "") + " ]");
        if (secondChance.activeSelf)
            s.AppendLine("[ SECOND CHANCE: watch an ad to go on? ]");
        if (resultScreen.activeSelf)
            s.AppendLine("[ GAME OVER   score " + score.text + "   best " + PlayerDataManager.instance.GetBestScore() + " ]");
        if (optionsPopUp.activeSelf)
        {
            string language = PlayerDataManager.instance.GetLanguageID();
            // An empty saved language ID is shown as the English key.
            s.AppendLine("[ OPTIONS   language " + (language == string.Empty ? PlayerDataManager.ENGLISH_LANGUAGE_KEY : language)
                + "   sound " + (optionsScreen.SoundSettingEnabled_Toggle.isOn ? "on" : "off")
                + "   music " + (optionsScreen.MusicSettingEnabled_Toggle.isOn ? "on" : "off")
                + (restoreButton.gameObject.activeSelf ? "   restore purchases" : "") + " ]");
        }
        if (quitPopUp.activeSelf)
            s.AppendLine("[ QUIT THE GAME? ]");
        AudioSource music = soundManager.musicSource;
        // Names the clip only while the music source reports playing.
        s.AppendLine("music: " + (music.isPlaying ? music.clip.name : "none"));
        List<string> usable = new List<string>();
        // Usable commands are listed with the same CanClick test that Type applies.
        foreach (KeyValuePair<string, KeyValuePair<Selectable, Action>> command in commands)
            if (CanClick(command.Value.Key))
                usable.Add(command.Key);
        // back and look are always offered: Type handles back itself, and Program handles look.
        s.Append("> " + string.Join(" | ", usable) + " | back | look");
        return s.ToString();
    }

    /// <summary>
    /// Call order is drawing order: each layer is appended to layers, which CanClick reads.
    /// </summary>
    Transform Layer(string name, bool active = true)
    {
        GameObject layer = new GameObject(name, root.transform);
        layer.SetActive(active);
        layers.Add(layer);
        return layer.transform;
    }

    T Command<T>(string line, T control, Action click) where T : Selectable
    {
        commands[line] = new KeyValuePair<Selectable, Action>(control, click);
        return control;
    }

    Toggle ToggleCommand(string line, bool isOn, Action<bool> onValueChanged, Toggle toggle = null)
    {
        // Needs optionsPopUp assigned, so ToggleCommand runs only after the options layer is
        // built; when no toggle is given it makes one named after the line.
        toggle = toggle ?? Add<Toggle>(line, optionsPopUp.transform);
        return Command(line, toggle, () =>
        {
            // isOn is set before the handler runs, so the handler reads the new state.
            toggle.isOn = isOn;
            onValueChanged(isOn);
        });
    }

    static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        return new GameObject(name, parent).AddComponent<T>();
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>Sets a private [SerializeField] field, as Unity's serializer does.</summary>
    public static void Wire(object target, string field, object value)
    {
        // GetField with these flags searches only the target's own type for private fields; a
        // private field declared in a base class is not found.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
