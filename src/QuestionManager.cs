using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

//! Manage general aspects od the game, such as questions and rounds
/*! This script deal with
the GameObject [QuestionManager](@ref QuestionManager), that controls general aspects. As the quantity of
the questions that will be loaded, the changes between the questions and round, deal with power ups, enable
buttons and others.
*/

public class QuestionManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start after the saved game is loaded, so it is null until this object's Start has
    /// run.
    /// </summary>
    public static QuestionManager instance;

    public Text questionLabel;

    /// <summary>
    /// The four on-screen slots. Which stored option each one shows is reshuffled for every
    /// question, so slot 1 is not the correct answer by default.
    /// </summary>
    public OptionObject option1;
    public OptionObject option2;
    public OptionObject option3;
    public OptionObject option4;

    public GameObject panelCorrect;

    /*! Read the current questions order in a round*/
    int roundQuestionIndex;

    private string currentQuestionString;
    private string currentAnswerString;

    public float questionTimerMax = 15f;
    private float questionCurrentTime;
    private bool questionStarted;

    private List<Question> allQuestions = new List<Question>();
    private List<QuestionFormatted> allQuestionsFormatted = new List<QuestionFormatted>();

    /// <summary>
    /// The option positions 0 to 3, filled in Start. They are shuffled to place options in slots
    /// and to choose which wrong options Take2 removes.
    /// </summary>
    public List<int> optionsList = new List<int>();
    public List<QuestionFormatted> roundQuestions = new List<QuestionFormatted>();

    public Animator questionAnimator;
    public Animator option1Animator;
    public Animator option2Animator;
    public Animator option3Animator;
    public Animator option4Animator;

    public Animator option1Fx;
    public Animator option2Fx;
    public Animator option3Fx;
    public Animator option4Fx;
    public Animator Owl_Reactions;

    public GameObject ResultScreen;
    
    /// <summary>
    /// The round score is kept only in the form produced by EncodeInMemory; every read decodes it
    /// and every write encodes it again.
    /// </summary>
    string roundScore = string.Empty;
    int currentRound;
    bool timeUp;

    /// <summary>
    /// Delay between each option's intro animation; ActivateOptions waits this five times.
    /// </summary>
    float animationInterval = 0.25f;
    
    const string OPTION_ANIMATION_INTRO = "Option_Intro";
    const string OPTION_ANIMATION_OUTRO = "Option_Outro";
    const string OWL_BLINKING = "owl_blink";
    const string OWL_CELEBRATION = "owl_celebration";
    const string OWL_WRONG = "owl_wrong";

    public Button StartButton;

    public AudioClip startButtonPressed;
    public AudioClip correctAnswer;
    public AudioClip incorrectAnswer;
    public AudioClip score;
    public AudioClip giveCoins;
    public AudioClip powerUpPressed;

    AudioSource soundFx_AudioSource;

    [SerializeField]
    Text Score;
    [SerializeField]
    Text Coins;
    [SerializeField]
    Image questionTimerFill;
    [SerializeField]
    Text questionTimerLabel;

    [SerializeField]
    Button PlusSeconds;
    [SerializeField]
    Button Take2;
    [SerializeField]
    Button Skip;
    public CanvasGroup PowerUps;
    /// <summary>
    /// Reset to false each time ActivateOptions finishes, so Take2 can be bought once per question.
    /// </summary>
    private bool Take2Used = false;

    public ThemeColor currentThemeColor;
    public List<ThemeColor> colors = new List<ThemeColor>();
    public FacebookProfilePictureCaller FBProfilePic;

    public GameObject SecondChance;
    /// <summary>
    /// Allows one second-chance offer per game; cleared only in OrderRoundQuestions.
    /// </summary>
    bool SecondChanceActivated = false;
    public GameObject MainMenuScreen;


    //! Initialize the manager
    /*! Loads the saved game, resets the score, fills the list of option positions, loads the questions and
     shows the current coins.
    */
    private void Start()
    {
        // LoadGame runs before the first EncodeInMemory call and before the coins are read further
        // down.
        soundFx_AudioSource = GetComponent<AudioSource>();
        PlayerDataManager.instance.LoadGame();
        roundScore = PlayerDataManager.instance.EncodeInMemory("0");
        instance = this;

        // One entry per option slot. The shuffles below rely on exactly four entries.
        optionsList.Add(0);
        optionsList.Add(1);
        optionsList.Add(2);
        optionsList.Add(3);

        LoadQuestions();
        ResultScreen.SetActive(false);
        Coins.text = PlayerDataManager.instance.GetCoins().ToString();
    }

    //! This function load the questions
    /*! This function starts to get the refence of the entire text in the JSON resource Q. In sequence, it removes
      the backslashes that can create problems when the system needs to convert to object [Question](@ref Question).
     */
    /*! With each json is separeted into objct, it adds the [Question](@ref Question) class that will create a option
     list divide by each language, the is created the [QuestionFormatted](@ref QuestionFormatted) log for all questions
    */
    private void LoadQuestions()
    {
        string jsonString = "";

        TextAsset questionFile = Resources.Load("Q") as TextAsset;
        jsonString = questionFile.text;

        // Every backslash is removed before parsing, including escapes that were meant to stay in
        // the text.
        string unescapedJson = jsonString.Replace("\\", "");

        // JsonUtility cannot parse a bare top-level array, so JsonHelper wraps it first.
        Question[] questionArray = JsonHelper.getJsonArray<Question>(unescapedJson);

        for (int i = 0; i < questionArray.Length; i++)
        {
            allQuestions.Add(questionArray[i]);
        }

        ReformatQuestions();
    }

    //! Reformat the questions into a Question formated
    /*! Starts to split all the questions into its language, being created into a new struct (LanguageQuestion). Once
     all the questions is inserted into a all languages struct, it adds into a Question Formatted List.
    */
    private void ReformatQuestions()
    {
        // Each question gets six LanguageQuestion entries in a fixed order: Spanish 0, English 1,
        // French 2, Italian 3, Portuguese 4, German 5. GetLanguageIDAsInt indexes this list, so
        // the order must match it.
        for (int i = 0; i < allQuestions.Count; i++)
        {
            //Log the new format
            QuestionFormatted q = new QuestionFormatted();
            q.questionID = allQuestions[i].questionID;
            q.theme = allQuestions[i].theme;

            //Spanish
            //Create Language log
            LanguageQuestion f = new LanguageQuestion();
            f.ID = 0;
            f.question = allQuestions[i].questionspanish;

            //Add the correct answer, the first value in q list will always be the correct one
            Option o1 = new Option();
            o1.optionText = allQuestions[i].option1spanish;
            o1.isCorrect = true;

            //Add the rest
            Option o2 = new Option();
            o2.optionText = allQuestions[i].option2spanish;
            o2.isCorrect = false;

            Option o3 = new Option();
            o3.optionText = allQuestions[i].option3spanish;
            o3.isCorrect = false;

            Option o4 = new Option();
            o4.optionText = allQuestions[i].option4spanish;
            o4.isCorrect = false;

            f.options.Add(o1);
            f.options.Add(o2);
            f.options.Add(o3);
            f.options.Add(o4);

            q.Language.Add(f);

            //English
            LanguageQuestion f2 = new LanguageQuestion();
            f2.ID = 0;
            f2.question = allQuestions[i].questionenglish;

            //Add the correct answer, the first value in q list will always be the correct one
            Option o12 = new Option();
            o12.optionText = allQuestions[i].option1english;
            o12.isCorrect = true;

            //Add the rest
            Option o22 = new Option();
            o22.optionText = allQuestions[i].option2english;
            o22.isCorrect = false;

            Option o32 = new Option();
            o32.optionText = allQuestions[i].option3english;
            o32.isCorrect = false;

            Option o42 = new Option();
            o42.optionText = allQuestions[i].option4english;
            o42.isCorrect = false;

            f2.options.Add(o12);
            f2.options.Add(o22);
            f2.options.Add(o32);
            f2.options.Add(o42);

            q.Language.Add(f2);

            //French
            LanguageQuestion f3 = new LanguageQuestion();
            f3.ID = 0;
            f3.question = allQuestions[i].questionfrench;

            //Add the correct answer, the first value in q list will always be the correct one
            Option o13 = new Option();
            o13.optionText = allQuestions[i].option1french;
            o13.isCorrect = true;

            //Add the rest
            Option o23 = new Option();
            o23.optionText = allQuestions[i].option2french;
            o23.isCorrect = false;

            Option o33 = new Option();
            o33.optionText = allQuestions[i].option3french;
            o33.isCorrect = false;

            Option o43 = new Option();
            o43.optionText = allQuestions[i].option4french;
            o43.isCorrect = false;

            f3.options.Add(o13);
            f3.options.Add(o23);
            f3.options.Add(o33);
            f3.options.Add(o43);

            q.Language.Add(f3);

            //Italian
            LanguageQuestion f4 = new LanguageQuestion();
            f4.ID = 0;
            f4.question = allQuestions[i].questionitalian;

            //Add the correct answer, the first value in q list will always be the correct one
            Option o14 = new Option();
            o14.optionText = allQuestions[i].option1italian;
            o14.isCorrect = true;

            //Add the rest
            Option o24 = new Option();
            o24.optionText = allQuestions[i].option2italian;
            o24.isCorrect = false;

            Option o34 = new Option();
            o34.optionText = allQuestions[i].option3italian;
            o34.isCorrect = false;

            Option o44 = new Option();
            o44.optionText = allQuestions[i].option4italian;
            o44.isCorrect = false;

            f4.options.Add(o14);
            f4.options.Add(o24);
            f4.options.Add(o34);
            f4.options.Add(o44);

            q.Language.Add(f4);

            //Portugues
            LanguageQuestion f5 = new LanguageQuestion();
            f5.ID = 0;
            f5.question = allQuestions[i].questionportuguese;

            //Add the correct answer, the first value in q list will always be the correct one
            Option o15 = new Option();
            o15.optionText = allQuestions[i].option1portuguese;
            o15.isCorrect = true;

            //Add the rest
            Option o25 = new Option();
            o25.optionText = allQuestions[i].option2portuguese;
            o25.isCorrect = false;

            Option o35 = new Option();
            o35.optionText = allQuestions[i].option3portuguese;
            o35.isCorrect = false;

            Option o45 = new Option();
            o45.optionText = allQuestions[i].option4portuguese;
            o45.isCorrect = false;

            f5.options.Add(o15);
            f5.options.Add(o25);
            f5.options.Add(o35);
            f5.options.Add(o45);

            q.Language.Add(f5);


            //German
            LanguageQuestion f6 = new LanguageQuestion();
            f6.ID = 0;
            f6.question = allQuestions[i].questiongerman;

            //Add the correct answer, the first value in q list will always be the correct one
            Option o16 = new Option();
            o16.optionText = allQuestions[i].option1german;
            o16.isCorrect = true;

            //Add the rest
            Option o26 = new Option();
            o26.optionText = allQuestions[i].option2german;
            o26.isCorrect = false;

            Option o36 = new Option();
            o36.optionText = allQuestions[i].option3german;
            o36.isCorrect = false;

            Option o46 = new Option();
            o46.optionText = allQuestions[i].option4german;
            o46.isCorrect = false;

            f6.options.Add(o16);
            f6.options.Add(o26);
            f6.options.Add(o36);
            f6.options.Add(o46);

            q.Language.Add(f6);

            //Add the new question
            allQuestionsFormatted.Add(q);
        }
    }

    //! Creates the questions' order for each round
    /*! This function is activated when the user press the button play, getting randoms questions and creating a new list that will
     be used to read each question in the round. Once it is called, it sets the first round, resets the time up flag and the
     second chance.
    */
    public void OrderRoundQuestions()
    {
        //INIT Audio Source
        SoundManager.instance.PlayMusic(AudioClipLoader.instance.GetAudioClip("MUSIC_GAME"), true);

        MainMenuScreen.SetActive(false);
        FBProfilePic.GetFacebookProfilePicture();
        StartButton.interactable = false;
        SoundManager.instance.PlaySound(startButtonPressed);

        // Shuffles the whole pool. A game can last at most as many questions as the pool holds,
        // because GetQuestion never wraps around.
        roundQuestions = Sorter.GetRandomElements<QuestionFormatted>(allQuestionsFormatted, allQuestionsFormatted.Count);

        // A game starts at round 1. NextQuestion and QuestionSkipped raise it, and it is passed to
        // the achievement check when the game ends.
        currentRound = 1;
        timeUp = false;
        SecondChanceActivated = false;
        
        StartCoroutine(FirstQuestion());
    }

    //! Animate the first question
    /*! This function trigger the animation for the first question, showing the panel for the first round without bonus
    */
    IEnumerator FirstQuestion()
    {
        StartQuestion();
        Debug.Log("result panel open");
        panelCorrect.SetActive(true);
        // A bonus of -1 makes the panel show the round without a time bonus, as on the first
        // question and after a skip.
        panelCorrect.GetComponent<RoundPanel>().setBonus(-1);
        panelCorrect.GetComponent<RoundPanel>().setRound(currentRound);
        yield return new WaitForSeconds(1.2f);
        panelCorrect.gameObject.SetActive(false);
    }

    //! Returns the question for the screen
    /*! Every time that it is called, it returns each question in sequence from the [roundQuestions](@ref roundQuestions)
    */
    public QuestionFormatted GetQuestion()
    {
        // Reads and then advances the shared index, so each call uses up one question; a second
        // call before the next question skips one.
        QuestionFormatted quest = roundQuestions[roundQuestionIndex];
        roundQuestionIndex++;
        return quest;
    }

    //! Re-order the question
    /*! Function used in the UIManager script, when the user press to go back into the start screen.
    */
    public void RestartQuestions()
    {
        // The reset comes before OrderRoundQuestions, whose coroutine runs StartQuestion at once
        // and takes the first question of the new order.
        roundQuestionIndex = 0;

        OrderRoundQuestions();
    }

    //! Reset the question get new ones and show it
    /*! Reset the options available, get new questions and call the function to show the new options
    */
    public void StartQuestion()
    {
        questionAnimator.Play(0);
        DeactivateOptions();
        QuestionFormatted newQuestion = GetQuestion();

        // Theme numbers are 1-based: theme 1 uses colors[0]. A theme of 0, or one above
        // colors.Count, throws.
        currentThemeColor = colors[newQuestion.theme - 1];

        SetQuestionAndRandomOptions(newQuestion);
        Owl_Reactions.Play(OWL_BLINKING);
    }

    //! Setup the options for the question
    /*! Load all the questions one by one, including options. To prevent the first one to be always correct, it gets a random sequence from
     each value in optionList, that contains values 0,1,2,3 to sing a random position to each option
    */
    private void SetQuestionAndRandomOptions(QuestionFormatted _newQuestion)
    {
        questionLabel.text = _newQuestion.Language[PlayerDataManager.instance.GetLanguageIDAsInt()].question;
        Debug.Log(_newQuestion.Language[PlayerDataManager.instance.GetLanguageIDAsInt()].question);
        Debug.Log(_newQuestion.theme);
        List<int> rndOptionList = new List<int>();
        // A new permutation of 0 to 3 for each question. For example, [2,0,3,1] puts stored option
        // 2 in slot 1 and the correct option 0 in slot 2.
        rndOptionList = Sorter.GetRandomElements<int>(optionsList, optionsList.Count);

        Debug.Log("RANDOM OPTIONS " + rndOptionList[0] + " " + rndOptionList[1] + " " + rndOptionList[2] + " " + rndOptionList[3]);

        // The second argument of SetActive is true for every slot here.
        option1.SetActive(GetOptionWithSelectedLanguage(_newQuestion, rndOptionList[0]), true);
        option2.SetActive(GetOptionWithSelectedLanguage(_newQuestion, rndOptionList[1]), true);
        option3.SetActive(GetOptionWithSelectedLanguage(_newQuestion, rndOptionList[2]), true);
        option4.SetActive(GetOptionWithSelectedLanguage(_newQuestion, rndOptionList[3]), true);

        StartCoroutine(ActivateOptions());
    }

    //! Select the correct option with selected language, get the required options with correct information
    /*! Every time that a round is called, it goes to the Question information and inform the option selected. By default the first
     option recieved is the correct one.
    */
    private Option GetOptionWithSelectedLanguage(QuestionFormatted question, int option)
    {
        return question.Language[PlayerDataManager.instance.GetLanguageIDAsInt()].options[option];
    }

    //! System to answer the questions and check if it is correct or not.
    /*! This function is called after the user select the answer and disables all the option buttons. It plays the correct or
     incorrect fx on the selected option, the matching sound and owl reaction.
     
     If correct, it calls the [NextQuestion()](@ref NextQuestion) function to start the next question, otherwise it starts
     [NextRound()](@ref NextRound), that ends the round or offers a second chance.
    */

    public IEnumerator EvaluateAnswer(bool isCorrect, string name)
    {
        // The buttons are disabled first so a second click cannot start another evaluation while
        // the effects play.
        EnableButtons(false);

        questionStarted = false;

        // The option is found from a digit in the clicked object's name, so no other digit may
        // appear in these button names.
        if (name.Contains("1") && isCorrect)
        {
            option1Fx.Play("Correct");
        }
        else if (name.Contains("1"))
            option1Fx.Play("Incorrect");

        if (name.Contains("2") && isCorrect)
        {
            option2Fx.Play("Correct");
        }
        else if (name.Contains("2"))
            option2Fx.Play("Incorrect");

        if (name.Contains("3") && isCorrect)
            option3Fx.Play("Correct");
        else if (name.Contains("3"))
            option3Fx.Play("Incorrect");

        if (name.Contains("4") && isCorrect)
            option4Fx.Play("Correct");
        else if (name.Contains("4"))
            option4Fx.Play("Incorrect");

        if (isCorrect)
        {
            SoundManager.instance.PlaySound(correctAnswer);
            Owl_Reactions.Play(OWL_CELEBRATION);
        }
        else
        {
            SoundManager.instance.PlaySound(incorrectAnswer);
            Owl_Reactions.Play(OWL_WRONG);
        }

        // Pause so the correct or incorrect effect and the owl reaction can play before the next
        // question or round starts.
        yield return new WaitForSeconds(1f);

        if (isCorrect)
        {
            NextQuestion();
        }
        else
        {            
            StartCoroutine(NextRound());
        }

        yield return null;        
    }

    //! Next Question if it is true
    /*! Function called when the answer is true, increasing the round, giving extra coins every sixth round, adding the points
     with the time bonus and changing the question
    */
    private void NextQuestion()
    {
        currentRound++;
        // Every sixth round reached gives 5 coins, at rounds 6, 12, 18 and so on. SetCoins takes
        // an encoded change, as the negative costs below show.
        if (currentRound > 0 && currentRound % 6 == 0)
        {
            PlayerDataManager.instance.SetCoins(PlayerDataManager.instance.EncodeInMemory("5"));
            panelCorrect.GetComponent<RoundPanel>().setExtraCoinBonus(true);
        }
        else
        {
            panelCorrect.GetComponent<RoundPanel>().setExtraCoinBonus(false);
        }
        

        // A correct answer is worth 100 points plus the time bonus. With 14 s left, the score
        // rises by 110.
        roundScore = PlayerDataManager.instance.EncodeInMemory((System.Convert.ToInt32(PlayerDataManager.instance.DecodeInMemory(roundScore)) + 100).ToString());
        int newTimeBonus = GetTimeBonus();
        roundScore = PlayerDataManager.instance.EncodeInMemory((System.Convert.ToInt32(PlayerDataManager.instance.DecodeInMemory(roundScore)) + newTimeBonus).ToString());
        Score.text = PlayerDataManager.instance.DecodeInMemory(roundScore);

        StartCoroutine(ChangeQuestion(newTimeBonus));
    }

    /// <summary>
    /// Points for the seconds remaining: more than 13 gives 10, between 8 and 13 gives 5, less than
    /// 8 gives 3. Exactly 13 or exactly 8 matches no branch and gives 0.
    /// </summary>
    private int GetTimeBonus()
    {
        int retVal = 0;

        //point bonus for time

        if (questionCurrentTime > 13)
        {
            retVal += 10;
        }
        else if (questionCurrentTime < 13 && questionCurrentTime > 8)
        {
            retVal += 5;
        }
        else if (questionCurrentTime < 8)
        {
            retVal += 3;
        }

        return retVal;
    }

    //! Next Round and call restart if it is false
    /*! Call when the answer is wrong or the time is up, showing the right answer. If the device can reach the internet and
     the second chance was not used yet, it offers the [second chance](@ref SecondChance).

     Otherwise it finishes the game: resets the options, checks the achievements, saves the high score and shows the
     [result screen](@ref ResultScreen).
    */
    private IEnumerator NextRound()
    {
        // Stops the countdown so Update cannot raise timeUp again while the answer is shown.
        questionStarted = false;
        ShowRightAnswer();
        yield return new WaitForSeconds(1.5f);

        // The second chance is offered at most once per game and only when the device reports some
        // network reachability. Without network, the game ends at once.
        if (!(Application.internetReachability == NetworkReachability.NotReachable) && !(SecondChanceActivated))
        {
            SecondChance.SetActive(true);
            SecondChanceActivated = true;
        }
        else
        {
            SecondChance.SetActive(false);
            ResetOptions();
            Score.text = PlayerDataManager.instance.DecodeInMemory(roundScore);

            PlayerDataManager.instance.StartCoroutine(PlayerDataManager.instance.CheckForAchievementCompletion(currentRound));

            panelCorrect.gameObject.SetActive(false);
            StartButton.interactable = true;

            //Setting the high score
            PlayerDataManager.instance.SetHighScore(roundScore);

            // The null check covers only the music call; the next line uses SoundManager.instance
            // without one.
            if (SoundManager.instance != null)
                SoundManager.instance.PlayMusic(AudioClipLoader.instance.GetAudioClip("MUSIC_SCORE"), false);
            SoundManager.instance.PlaySound(score);
            Coins.text = PlayerDataManager.instance.GetCoins().ToString();
            ResultScreen.SetActive(true);
        }
    }

    /// <summary>
    /// Shows a rewarded video. If no ad is ready, nothing happens and the second-chance panel stays
    /// open.
    /// </summary>
    public void SecondChanceClickedYes()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            Debug.Log("Ad not ready");
        }
    }

    /// <summary>
    /// Only a finished ad continues the game. It counts as a correct answer through NextQuestion,
    /// which adds 100 points and the time bonus from the timer value left when the round ended.
    /// Skipped or failed ads leave the panel open.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                SecondChance.SetActive(false);
                NextQuestion();

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");

                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");

                break;
        }
    }

    /// <summary>
    /// Declining ends the game with the same steps as the end-of-game branch of NextRound.
    /// </summary>
    public void SecondChanceClickedNo()
    {
        SecondChance.SetActive(false);
        ResetOptions();
        Score.text = PlayerDataManager.instance.DecodeInMemory(roundScore);

        PlayerDataManager.instance.StartCoroutine(PlayerDataManager.instance.CheckForAchievementCompletion(currentRound));

        panelCorrect.gameObject.SetActive(false);
        StartButton.interactable = true;

        //Setting the high score
        PlayerDataManager.instance.SetHighScore(roundScore);

        if (SoundManager.instance != null)
            SoundManager.instance.PlayMusic(AudioClipLoader.instance.GetAudioClip("MUSIC_SCORE"), false);
        SoundManager.instance.PlaySound(score);

        Coins.text = PlayerDataManager.instance.GetCoins().ToString();
        ResultScreen.SetActive(true);
    }

    //! Change to the next question
    /*! Waits a moment, resets the options, starts the next question and shows for a few seconds the panel with the
     current round and the bonus the user got.
    */
    private IEnumerator ChangeQuestion(int bonus, bool coinBonus = false)
    {
        yield return new WaitForSeconds(1f);
        ResetOptions();
        // StartQuestion runs before the round panel is shown, so the new question animates in
        // behind the panel.
        StartQuestion();
        panelCorrect.SetActive(true);
        panelCorrect.GetComponent<RoundPanel>().setRound(currentRound);
        panelCorrect.GetComponent<RoundPanel>().setBonus(bonus);

        yield return new WaitForSeconds(1.3f);
        panelCorrect.gameObject.SetActive(false);
    }

    //! Show the next and correct answer.
    /*! It it is called, will show the right answer, Meanly that when the round end, it shows the answer that the user needed to
     choose and make it wrong. Always before restart the round to a new one
    */
    private void ShowRightAnswer()
    {
        option1.ChangeColor();
        option2.ChangeColor();
        option3.ChangeColor();
        option4.ChangeColor();
    }

    //! Reset the options and activate it again
    /*! Called when a new round is requested, getting back the options available for selected
    */
    private void ResetOptions()
    {
        option1.Reset();
        option2.Reset();
        option3.Reset();
        option4.Reset();
    }

    //! Check the time of the question
    /*! Every time when the question is called, it starts the time, checking in this function the animation used in the UI
     related with the round, reseting the time at the end and decreasing one at time
    */
    private void Update()
    {
        // The timer counts down only while a question is open and is clamped to the range 0 to
        // questionTimerMax.
        if (questionStarted)
        {
            if (questionCurrentTime > 0)
            {
                questionCurrentTime -= Time.deltaTime;
                // The clamp also caps extra time from AddSeconds. With 4 s left, +15 gives 19,
                // which is cut back to 15 on the next frame.
                questionCurrentTime = Mathf.Clamp(questionCurrentTime, 0, questionTimerMax);
                questionTimerFill.fillAmount = (questionCurrentTime / questionTimerMax);
            }
            else
            {
                questionTimerFill.fillAmount = 0;
                // Handled below in this same frame, so a timeout sends the game through NextRound
                // exactly once.
                timeUp = true;
            }
        }

        if (questionTimerFill.transform.parent.gameObject.activeSelf)
        {
            // The "f" format shows two decimals, for example 12.48.
            questionTimerLabel.text = questionCurrentTime.ToString("f");
        }
        else
        {
            questionTimerLabel.text = string.Empty;
        }

        if (timeUp)
        {
            timeUp = false;
            // As after an answer, the options can't be clicked once the time is up.
            EnableButtons(false);
            StartCoroutine(NextRound());
        }

        // Power-up costs: +seconds 5, Take2 15, Skip 30 coins. Each button is usable only while a
        // question is running, and is assigned only when its state changes.
        if (PlusSeconds.interactable != ((PlayerDataManager.instance.GetCoins() >= 5) && questionStarted))
        {
            PlusSeconds.interactable = ((PlayerDataManager.instance.GetCoins() >= 5) && questionStarted);
        }

        // Take2 also stays off once it has been used on the current question.
        if (Take2.interactable != ((PlayerDataManager.instance.GetCoins() >= 15) && (!Take2Used) && questionStarted))
        {
            Take2.interactable = ((PlayerDataManager.instance.GetCoins() >= 15) && (!Take2Used) && questionStarted);
        }

        if (Skip.interactable != ((PlayerDataManager.instance.GetCoins() >= 30) && questionStarted))
        {
            Skip.interactable = ((PlayerDataManager.instance.GetCoins() >= 30) && questionStarted);
        }

        Coins.text = PlayerDataManager.instance.GetCoins().ToString();
    }

    //! Activate the options in question mode
    /*! Show up the options in question mode one after the other with their animations, reset the timer, then enable the
     [buttons](@ref EnableButtons) and start the user timer.
    */
    private IEnumerator ActivateOptions()
    {
        // The options appear 0.25 s apart. The timer is refilled after the fifth wait and starts
        // 0.5 s later, about 1.75 s after this coroutine begins.
        yield return new WaitForSeconds(animationInterval);
        option1Animator.Play(OPTION_ANIMATION_INTRO);
        option1Fx.Play("Normal");
        yield return new WaitForSeconds(animationInterval);
        option2Animator.Play(OPTION_ANIMATION_INTRO);
        option2Fx.Play("Normal");
        yield return new WaitForSeconds(animationInterval);
        option3Animator.Play(OPTION_ANIMATION_INTRO);
        option3Fx.Play("Normal");
        yield return new WaitForSeconds(animationInterval);
        option4Animator.Play(OPTION_ANIMATION_INTRO);
        option4Fx.Play("Normal");
        yield return new WaitForSeconds(animationInterval);
        questionCurrentTime = questionTimerMax;
        yield return new WaitForSeconds(0.5f);
        questionStarted = true;
        // Take2 becomes available again for the new question.
        Take2Used = false;
        EnableButtons(true);
        // Restores interactable on all four options, undoing any that Take2 disabled on the
        // previous question.
        InteractibleButtons(true);
        questionTimerFill.transform.parent.gameObject.SetActive(true);
    }

    //! Deactive the options and animate it on the screen
    /*! Animate it to some point of the screen and stop the allocated time
    */
    private void DeactivateOptions()
    {
        option1Animator.Play(OPTION_ANIMATION_OUTRO);
        option2Animator.Play(OPTION_ANIMATION_OUTRO);
        option3Animator.Play(OPTION_ANIMATION_OUTRO);
        option4Animator.Play(OPTION_ANIMATION_OUTRO);

        option1Fx.Play("Normal");
        option2Fx.Play("Normal");
        option3Fx.Play("Normal");
        option4Fx.Play("Normal");

        // Stops the countdown while the options are animating out.
        questionStarted = false;

        // Hiding the timer's parent also blanks the timer label through the check in Update.
        questionTimerFill.transform.parent.gameObject.SetActive(false);
    }

    //! Return the score
    /*! It can be called to get the score of the round, importante to add into Json class
    */
    public string GetScore()
    {
        return roundScore;
    }

    //! Reset the score
    /*! As the score is kept encoded in memory, it is reset with the encoded value of zero
    */
    public void ResetScore()
    {
        roundScore = PlayerDataManager.instance.EncodeInMemory("0");
        Score.text = PlayerDataManager.instance.DecodeInMemory(roundScore);
    }

    //! Wild Card Time
    /*! Used to add this function to the [power up](@ref powerUps), adding 15 seconds to the question timer in
     exchange for 5 coins.
    */
    public void AddSeconds()
    {
        SoundManager.instance.PlaySound(powerUpPressed);
        // Not capped here; Update clamps the value to questionTimerMax on the next frame.
        questionCurrentTime += 15f;
        // Costs are passed as negative encoded changes through SetCoins.
        PlayerDataManager.instance.SetCoins(PlayerDataManager.instance.EncodeInMemory("-5"));
    }

    //! Wild Card eliminate two options
    /*! In a range of the full question, one is correct and the others wrong, use this function it disable two wrong
     options. This function will avoid the trick that always the first one is the correct. It creates a new list of options
     for this round and disable only the wrong ones.
    */
    public void Take2WrongOptions()
    {
        Take2Used = true;
        SoundManager.instance.PlaySound(powerUpPressed);
        PlayerDataManager.instance.SetCoins(PlayerDataManager.instance.EncodeInMemory("-15"));

        List<int> rndOptionList = new List<int>();
        // A random order of slots is used so that the two disabled options are not always the same
        // slots.
        rndOptionList = Sorter.GetRandomElements<int>(optionsList, optionsList.Count);

        int cont = 0;
        for (int i = 0; i < rndOptionList.Count; i++)
        {
            if (DisableOption(rndOptionList[i]))
            {
                cont++;
            }

            // Stops after two wrong options. The correct one is never disabled, because
            // DisableOption returns false for it.
            if (cont >= 2)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Checks the option actually shown in the slot, not its stored position, so the shuffle has no
    /// effect on it. Returns true only when a wrong option was disabled.
    /// </summary>
    private bool DisableOption(int option)
    {
        if (option == 0 && !option1.option.isCorrect)
        {
            option1.button.interactable = false;
            return true;
        }
        if (option == 1 && !option2.option.isCorrect)
        {
            option2.button.interactable = false;
            return true;
        }
        if (option == 2 && !option3.option.isCorrect)
        {
            option3.button.interactable = false;
            return true;
        }
        if (option == 3 && !option4.option.isCorrect)
        {
            option4.button.interactable = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Coins are spent right away; the question is replaced without changing the score.
    /// </summary>
    public void SkipAnswer()
    {
        SoundManager.instance.PlaySound(powerUpPressed);
        PlayerDataManager.instance.SetCoins(PlayerDataManager.instance.EncodeInMemory("-30"));

        StartCoroutine(QuestionSkipped());
    }

    private IEnumerator QuestionSkipped()
    {
        questionStarted = false;

        // A skip still counts as a round, so every sixth round's coin bonus and the achievement
        // round number can be reached by skipping.
        currentRound++;

        //Disable Buttons
        EnableButtons(false);

        // -1 shows the round panel without a time bonus.
        StartCoroutine(ChangeQuestion(-1));

        yield return null;
    }

    //! Enable the buttons to start questions
    /*! It is used every time when the user wants to play or restart the game.
    */
    public void EnableButtons(bool enabled)
    {
        option1.button.enabled = enabled;
        option2.button.enabled = enabled;
        option3.button.enabled = enabled;
        option4.button.enabled = enabled;
    }

    public void InteractibleButtons(bool interactive)
    {
        // Also toggles the whole power-up group together with the options.
        option1.button.interactable = interactive;
        option2.button.interactable = interactive;
        option3.button.interactable = interactive;
        option4.button.interactable = interactive;

        PowerUps.interactable = interactive;
    }
}


//Help from forum: https://forum.unity.com/threads/how-to-load-an-array-with-jsonutility.375735/
public class JsonHelper
{
    /// <summary>
    /// Wraps the top-level JSON array in an object with an "array" field, because JsonUtility only
    /// deserializes objects.
    /// </summary>
    public static T[] getJsonArray<T>(string json)
    {
        string newJson = "{ \"array\": " + json + "}";
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(newJson);
        return wrapper.array;
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] array;
    }
}
