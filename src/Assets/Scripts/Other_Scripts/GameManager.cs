/*
 * Acts as the central singleton that tracks which window the UI shows and moves between menu,
 * game, pause, settings, shop and scoreboard by calling AnimationManager, ControlEngine and
 * AdvertEnabler through their static instances. It also drives the color theme: a repeating timer
 * and score steps pick a new target ColorResource, and each fade starts one lerp coroutine per
 * ColorType that moves CurrentColorResource toward that target. Two flag fields let a new fade
 * cancel running lerps and timers first. Persistent settings are loaded in Start and saved through
 * SafeSave after each change, and the remaining methods handle language, sharing, and the rate and
 * like prompts that grant coins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class GameManager : MonoBehaviour
{
    //Languages
    public Languages SelectedLanguage;
    /// <summary>
    /// Words for the selected language, replaced as a whole by ChangeLanguage and read by listeners
    /// of OnLanguageChange.
    /// </summary>
    public Dictionary<WordList, string> WordList;

    //Windows
    public Windows CurrentWindow;
    public Subwindows CurrentSubwindow;

    //Colors
    public ColorResource CurrentColorResource, TargetColorResource;

    //Singleton
    public static GameManager Instance;
    /// <summary>
    /// Mirrors TargetColorResource.Color every frame in Update, so it names the color being faded
    /// toward, not the one currently shown.
    /// </summary>
    public ColorVariations CurrentColor;
    /// <summary>
    /// True from the start of a fade until its duration has passed; overlapping fades each set it,
    /// and the first one to finish clears it.
    /// </summary>
    public bool Fading;

    public Text GameoverText;
    public GameObject CharacterResource;

    //Fade Colors
    public List<ColorVariations> FadeColors = new List<ColorVariations>();

    // Rate and Like state settings
    public bool FirstPlay = true;
    /// <summary>
    /// Only the Later state lets ShowRateLikeDialog open a prompt; Done and Never both suppress it.
    /// </summary>
    public RateState GPlayRateState = RateState.Later, FacebookLikeState = RateState.Later;
    /// <summary>
    /// Counts games started across sessions, since StartGame increments it and saves it and Start
    /// loads it back.
    /// </summary>
    public int PlayTime = 0;
    public GameObject SoundOnOffButton;

    //Sound setting
    public bool Sound
    {
        // The sound switch is the enabled state of the AudioSource on this same GameObject.
        get { return GetComponent<AudioSource>().enabled; }
        set { GetComponent<AudioSource>().enabled = value;
            // Shows the "Off" child of the button and hides "On" when sound is disabled, and the
            // reverse when enabled; the new state is then saved.
            if (value == false)
            {
                SoundOnOffButton.transform.FindChild("On").gameObject.SetActive(false);
                SoundOnOffButton.transform.FindChild("Off").gameObject.SetActive(true);
            }
            else
            {
                SoundOnOffButton.transform.FindChild("On").gameObject.SetActive(true);
                SoundOnOffButton.transform.FindChild("Off").gameObject.SetActive(false);
            }
            SafeSave.SaveSettings(ShopSystem.Instance.PlayerMoneyCount);
        }
    }

    /// <summary>
    /// Raised to make every running LerpColor exit at its next frame; callers wait one frame before
    /// lowering it and starting a new fade.
    /// </summary>
    private bool PendingLerpColorCancelation = false;
    /// <summary>
    /// Read by ColorChangeTimer after each 12 second wait, which then clears it and ends.
    /// </summary>
    private bool PendingColorChangeTimerCancelation = false;
    [HideInInspector]
    public GameObject[] AllObjects;

    /// <summary>
    /// Objects kept active while in the game; any other entry of AllObjects is switched off by
    /// disableUnused.
    /// </summary>
    public GameObject[] EnableWhenGame;
    public GameObject[] EnableWhenMenu;
    
    /// <summary>
    /// Registers the singleton before any Start runs, then fades every themed color from the black
    /// set to the blue set over 3 seconds.
    /// </summary>
    void Awake()
    {
        //Set Current Instance
        Instance = this;

        TargetColorResource = ColorResource.GetColors(ColorVariations.Blue);
        CurrentColorResource = ColorResource.GetColors(ColorVariations.Black);

        StartColorFade(3);
    }

    void Start()
    {
        Debug.LogWarning(CurrentColorResource.Color + " is selected");
        // Started by name so that StopCoroutine("ColorChangeTimer") elsewhere can stop it; Unity
        // only stops string-started coroutines by their name.
        StartCoroutine("ColorChangeTimer");
        ChangeLanguage(0);

        {//Settings Load
            // Sound is assigned last because its setter calls SafeSave.SaveSettings, and it also
            // needs SoundOnOffButton and ShopSystem.Instance to be in place.
            Settings sets = SafeSave.LoadSettings();
            GPlayRateState = sets.GPlayRateState;
            FacebookLikeState = sets.FacebookLikeState;
            FirstPlay = sets.FirstPlay;
            PlayTime = sets.PlayTime;

            Sound = sets.Sound;
        }

        StartCoroutine(ShowRateLikeDialog());

        AdvertEnabler.Instance.SetVerticalPosition(AdVerticalPosition.TOP);
        AdvertEnabler.Instance.Show();

        //Disable unused objects
        DisableUnusedObjects(Windows.Menu, true);
    }

    /// <summary>
    /// Waits one second, then prompts only from the menu and only after at least two games were
    /// started; the Google Play rating is offered first, and the Facebook like only once the rating
    /// is no longer Later.
    /// </summary>
    IEnumerator ShowRateLikeDialog()
    {
        yield return new WaitForSeconds(1);
        
        if (CurrentWindow == Windows.Menu && PlayTime >= 2)
        {
            if (GPlayRateState == RateState.Later)
            {
                AnimationManager.Instance.OpenGPlayRateWindow();
            }
            else if (FacebookLikeState == RateState.Later)
            {
                AnimationManager.Instance.OpenFacebookLikeWindow();
            }
        }
    }

    void Update()
    {
        // Esc quits from the menu and pauses during a game; in any other window it does nothing.
        if (TargetColorResource != null)
            CurrentColor = TargetColorResource.Color;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (CurrentWindow == Windows.Menu)
                ExitGame();
            else if (CurrentWindow == Windows.Game)
                PauseGame();
        }
    }

    /// <summary>
    /// Every 12 seconds picks a random new target color, passing the current target color as the
    /// second argument, and fades to it over 8 seconds. It ends when the cancel flag is set or when
    /// the game window is active, so callers restart it by name after returning to the menu or
    /// after a score step.
    /// </summary>
    IEnumerator ColorChangeTimer()
    {
        Debug.LogWarning("ColorChangeTimer is started!");
        // Clears any cancel request left over, so a restarted timer is not stopped at its first
        // tick.
        PendingColorChangeTimerCancelation = false;

        while (true)
        {

            yield return new WaitForSeconds(12);

            if (PendingColorChangeTimerCancelation == true)
            {
                PendingColorChangeTimerCancelation = false;
                yield break;
            }

            if (CurrentWindow == Windows.Game)
            {
                yield break;
            }

            TargetColorResource = ColorResource.GetColors(ColorVariations.Random, TargetColorResource.Color);
            Debug.LogWarning(TargetColorResource.Color +" is selected");
            
            // The 8 second fade finishes before the next 12 second wait ends, so timer-driven
            // fades do not overlap.
            StartColorFade(8);
        }
    }

    public void StartColorFade(float fadeDuration)
    {
        StartCoroutine(CoroutineStartColorFade(fadeDuration));
    }

    /// <summary>
    /// Starts one LerpColor per themed ColorType, all sharing one start time so they reach the
    /// target together. StartCoroutine runs each lerp up to its first yield right away, so each has
    /// already read its start and end colors before CurrentColorResource.Color is overwritten
    /// below.
    /// </summary>
    IEnumerator CoroutineStartColorFade(float fadeDuration)
    {
        float currentTime = Time.time;
        Debug.LogWarning("ColorFade has beed started with duration "+fadeDuration.ToString());

        Fading = true;

        StartCoroutine(LerpColor(ColorType.LogoTextColor, fadeDuration, currentTime));
        StartCoroutine(LerpColor(ColorType.IconsButtonsColor, fadeDuration, currentTime));
        StartCoroutine(LerpColor(ColorType.PlayButtonTextColor, fadeDuration, currentTime));
        StartCoroutine(LerpColor(ColorType.BackgroundColor, fadeDuration, currentTime));

        StartCoroutine(LerpColor(ColorType.ActiveCircleBackgroundColor, fadeDuration, currentTime));
        StartCoroutine(LerpColor(ColorType.ActiveCircleBackgroundBorder, fadeDuration, currentTime));
        StartCoroutine(LerpColor(ColorType.ActiveCircleActiveArea, fadeDuration, currentTime));

        StartCoroutine(LerpColor(ColorType.DisabledCircleBackgroundColor, fadeDuration, currentTime));
        StartCoroutine(LerpColor(ColorType.DisabledCircleBackgroundBorder, fadeDuration, currentTime));
        StartCoroutine(LerpColor(ColorType.DisabledCircleActiveArea, fadeDuration, currentTime));

        StartCoroutine(LerpColor(ColorType.ActiveCircleCharacterCenterColor, fadeDuration, currentTime));
        StartCoroutine(LerpColor(ColorType.ActiveCircleCharacterLineColor, fadeDuration, currentTime));
        StartCoroutine(LerpColor(ColorType.ActiveCircleCharacterActive, fadeDuration, currentTime));

        StartCoroutine(LerpColor(ColorType.CircleConnectionLineColor, fadeDuration, currentTime));

        // Only the Color label is switched at once; the individual channel colors keep changing
        // through the running lerps.
        CurrentColorResource.Color = TargetColorResource.Color;
        yield return new WaitForSeconds(fadeDuration);
        Fading = false;
        yield break;
    }

    /// <summary>
    /// Interpolates one color channel by elapsed time: with FadeDuration 8, at startTime plus 4
    /// seconds t is 0.5 and the midpoint color is written. The first pass writes the start color
    /// because t starts at 0.
    /// </summary>
    IEnumerator LerpColor(ColorType colorType,float FadeDuration, float startTime)
    {
        Color StartColor = CurrentColorResource.GetColorByEnum(colorType);
        Color EndColor = TargetColorResource.GetColorByEnum(colorType);

        float t = 0f;
        while (t < 1)
        {
            // Exits without writing the end color, so a cancelled channel keeps its last
            // intermediate value for the next fade to start from.
            if (PendingLerpColorCancelation == true)
            {
                yield break;
            }

            Color FinalColor = Color.Lerp(StartColor, EndColor, t);
            CurrentColorResource.SetColorByEnum(colorType, FinalColor);
            // t is computed after writing, so its last value can pass 1; the line after the loop
            // then writes the exact end color.
            t = (Time.time - startTime) / FadeDuration;
            yield return new WaitForEndOfFrame();
        }
        CurrentColorResource.SetColorByEnum(colorType, EndColor);
    }

    /// <summary>
    /// On return to the menu, stops the running lerps and timer, fades all colors to black over 0.5
    /// seconds, then back to the colors shown before, and restarts the timer after one more 0.5
    /// seconds.
    /// </summary>
    IEnumerator ReturnToMenuColorChange()
    {
        PendingLerpColorCancelation = true;

        StopCoroutine("ColorChangeTimer");
        // One frame lets the running lerps see the cancel flag and exit before a new fade writes
        // the same channels.
        yield return new WaitForEndOfFrame();

        Debug.LogWarning("ReturnToMenuColorChange");

        AdvertEnabler.Instance.Hide();

        // Built from the current colors before the black fade overwrites them, so the second fade
        // can return to them.
        ColorResource memoryColorResource = new ColorResource(CurrentColorResource);
        TargetColorResource = ColorResource.GetColors(ColorVariations.Black);

        PendingLerpColorCancelation = false;

        StartColorFade(0.5f);

        yield return new WaitForSeconds(0.5f);

        TargetColorResource = memoryColorResource;
        StartColorFade(0.5f);

        AnimationManager.Instance.MenuEnter();

        yield return new WaitForSeconds(0.5f);

        // Stop before start keeps a single timer instance running.
        StopCoroutine("ColorChangeTimer");
        StartCoroutine("ColorChangeTimer");

        AdvertEnabler.Instance.Show();
    }
    
    /// <summary>
    /// On a score step, cancels the running lerps and the timer, picks a new color and fades to it
    /// over 0.75 seconds. With onlySelected the color comes from FadeColors, passing the current
    /// color's index (-1 from List.IndexOf if absent) as the third argument; otherwise it comes
    /// from the random variation.
    /// </summary>
    IEnumerator ScoreStepColorChange(bool onlySelected = true)
    {
        PendingLerpColorCancelation = true;
        // Set so that a timer instance not stopped by name ends at its next tick.
        PendingColorChangeTimerCancelation = true;
        StopCoroutine("ColorChangeTimer");
        yield return new WaitForEndOfFrame();

        ColorVariations random = ColorVariations.Blue;

        if (onlySelected == true)
        {
            random = FadeColors[ColorResource.RandomInt(0, FadeColors.Count, FadeColors.IndexOf(CurrentColorResource.Color))];
        }
        else
        {
            random = ColorResource.GetColors(ColorVariations.Random, CurrentColorResource.Color).Color;
        }

        Debug.LogWarning("Selected : " + random + ", Previous : " + CurrentColorResource.Color);

        TargetColorResource = ColorResource.GetColors(random, CurrentColorResource.Color);

        PendingLerpColorCancelation = false;
        StartColorFade(0.75f);

        yield return new WaitForSeconds(0.75f);


        // The restarted timer ends on its first tick if the game window is still active after 12
        // seconds.
        StopCoroutine("ColorChangeTimer");
        StartCoroutine("ColorChangeTimer");
    }

    /// <summary>
    /// Switches on the target window's objects at once and switches the rest off 1.5 seconds later,
    /// leaving time for the transition. For a window other than Menu or Game no entry matches, so
    /// nothing is enabled and every entry of AllObjects is disabled after the delay.
    /// </summary>
    void DisableUnusedObjects(Windows to, bool wait = true)
    {
        // Stops a pending disable from an earlier switch, so it cannot turn off objects that the
        // new window needs.
        StopCoroutine("disableUnused");

        for (int i = 0; i < AllObjects.Length; i++)
        {
            bool contains = false;

            if (to == Windows.Menu)
            {
                contains = EnableWhenMenu.Contains(AllObjects[i]);
            }
            else if (to == Windows.Game)
            {
                contains = EnableWhenGame.Contains(AllObjects[i]);
            }

            if (contains == true)
            {
                AllObjects[i].SetActive(true);
            }
        }

        StartCoroutine("disableUnused", to);
    }
    IEnumerator disableUnused(Windows to)
    {
        yield return new WaitForSeconds(1.5f);

        for (int i = 0; i < AllObjects.Length; i++)
        {
            bool contains = false;

            if (to == Windows.Menu)
            {
                contains = EnableWhenMenu.Contains(AllObjects[i]);
            }
            else if (to == Windows.Game)
            {
                contains = EnableWhenGame.Contains(AllObjects[i]);
            }

            if (contains == false)
            {
                AllObjects[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Starts a game only from the menu, loading the control scheme whose id matches the item
    /// chosen in the swipe menu.
    /// </summary>
    public void StartGame()
    {
        if (CurrentWindow == Windows.Menu)
        {
                Debug.LogWarning("StartGame");
                DisableUnusedObjects(Windows.Game, true);

                int selected_scheme_id = MenuLevelSwipe.Instance.CurrentItemID;

                // The chosen item id is cast straight to ControlScheme, so item ids must line up
                // with that enum's values.
                ControlEngine.Instance.LoadScheme((ControlScheme)selected_scheme_id);

                    CurrentWindow = Windows.Game;

                    AnimationManager.Instance.MenuExit();
                    ControlEngine.Instance.LoadFirstCircles();
                    StopCoroutine("ColorChangeTimer");

                    // Runs a score step color change, which restarts ColorChangeTimer; that timer
                    // then ends at its first tick while the game window is active.
                    ScoreStepColorChangeVoid(true);
                
                ControlEngine.Instance.PlayerMoneyText.text =  ShopSystem.Instance.PlayerMoneyCount.ToString();
                ControlEngine.Instance.PlayerMoneyText.transform.SetAsLastSibling();

                // Incremented and saved here, so the rate dialog condition (PlayTime >= 2) holds
                // from the third app start that has had two games.
                PlayTime++;
                SafeSave.SaveSettings(ShopSystem.Instance.PlayerMoneyCount);

                // On a first play the tutorial starts at the current circle count with 5 as the
                // second argument and the ad is hidden; otherwise the ad moves to the bottom. The
                // cast assumes the loaded scheme is a Classic_scheme.
                if (FirstPlay == true)
                {
                    Classic_scheme current_scheme = (Classic_scheme)ControlEngine.Instance.CurrentScheme;
                    current_scheme.StartTutorial(ControlEngine.Instance.DoneCircleCount, 5);

                    AdvertEnabler.Instance.Hide();
                }
                else
                {
                    AdvertEnabler.Instance.SetVerticalPosition(AdVerticalPosition.BOTTOM);
                    AdvertEnabler.Instance.Show();
                }
        }
    }

    /// <summary>
    /// Saves the score, shows it in two texts, moves the ad to the top, and for the classic scheme
    /// cleans up tutorial hints and may end the first play.
    /// </summary>
    public void GameOver()
    {
        AnimationManager.Instance.GameOver();
        ControlEngine.Instance.CurrentState = ControlState.GameOver;


        AdvertEnabler.Instance.SetVerticalPosition(AdVerticalPosition.TOP);
        AdvertEnabler.Instance.Show();

        SafeSave.SaveScore(ControlEngine.Instance.DoneCircleCount);
        Debug.Log("Score has been saved");

        GameoverText.text = ControlEngine.Instance.DoneCircleCount.ToString();
        GameoverText.transform.FindChild("ScoreText_text").GetComponent<Text>().text = GameoverText.text;

        ControlScheme scheme_type = ControlEngine.Instance.CurrentScheme.SchemeType;

        if(scheme_type == ControlScheme.Classic_scheme)
        {
            Classic_scheme current_scheme = (Classic_scheme)ControlEngine.Instance.CurrentScheme;

            if (current_scheme.currentActiveText != null)
            {
                current_scheme.currentActiveText.SetActive(false);
                current_scheme.currentActiveText = null;
            }
            current_scheme.DisableFinger();

            // First play ends only when the score falls outside the tutorial range: with start 0
            // and end 5, a score of 3 keeps FirstPlay true while 7 clears and saves it.
            if ((ControlEngine.Instance.DoneCircleCount >= current_scheme.TutorialStartPoint && 
                ControlEngine.Instance.DoneCircleCount <= current_scheme.TutorialEndPoint) == false)
            {
                if (FirstPlay == true)
                {
                    Debug.Log("That was your first play");
                    FirstPlay = false;

                    SafeSave.SaveSettings(ShopSystem.Instance.PlayerMoneyCount);
                }
            }
        }
    }

    /// <summary>
    /// Enables the menu objects before the window state changes, then runs the return animation,
    /// ends the game and starts the black-and-back color change.
    /// </summary>
    public void ReturnToMenu()
    {
        DisableUnusedObjects(Windows.Menu, true);

        CurrentWindow = Windows.Menu;
        Debug.LogWarning("Going to the menu");

        AnimationManager.Instance.ReturnToMenu();
        ControlEngine.Instance.EndGame();

        StartCoroutine(ReturnToMenuColorChange());

        LogoPosition.Instance.AdjustPosition();
    }

    /// <summary>
    /// Restarts inside the game window; once FirstPlay is false both tutorial points are set to -1,
    /// a range no circle count of zero or more can fall in.
    /// </summary>
    public void RestartGame()
    {
        CurrentWindow = Windows.Game;

        AnimationManager.Instance.GameRestart();
        ControlEngine.Instance.Restart();

        if (FirstPlay == false)
        {
            Classic_scheme current_scheme = (Classic_scheme)ControlEngine.Instance.CurrentScheme;
            current_scheme.TutorialStartPoint = -1;
            current_scheme.TutorialEndPoint = -1;
        }
        AdvertEnabler.Instance.SetVerticalPosition(AdVerticalPosition.BOTTOM);
        AdvertEnabler.Instance.Show();
    }

    /// <summary>
    /// Toggles between the menu and settings only; from any other window it changes nothing.
    /// Closing settings also closes an open language list.
    /// </summary>
    public void ToggleSettings()
    {
        if (CurrentWindow == Windows.Menu)
        {
            CurrentWindow = Windows.Settings;
            AnimationManager.Instance.OpenSettings();
        }
        else if (CurrentWindow == Windows.Settings)
        {
            CurrentWindow = Windows.Menu;
            AnimationManager.Instance.CloseSettings();

            if (CurrentSubwindow == Subwindows.LanguageList)
            {
                AnimationManager.Instance.CloseLanguageList();
                CurrentSubwindow = Subwindows.None;
            }
        }

        Debug.LogWarning("Settings toggled");
    }

    /// <summary>
    /// Leaves any other window first, then opens the scoreboard, fills it from the object found by
    /// its scene path and hides the ad.
    /// </summary>
    public void OpenScoreboard()
    {
        if (CurrentWindow != Windows.Menu)
        {
            CloseAnyWindow();
        }

        CurrentWindow = Windows.Scoreboard;

        AnimationManager.Instance.MenuWindowOpen();
        AnimationManager.Instance.ScoreboardOpen();
        GameObject.Find("Canvas/Windows/Scoreboard Window").GetComponent<ScoreboardInitializer>().InitializeScoreboard();
        Debug.LogWarning("Scoreboard is opened");

        AdvertEnabler.Instance.Hide();
    }

    /// <summary>
    /// Same flow as OpenScoreboard, for the shop window.
    /// </summary>
    public void OpenShop()
    {
        if (CurrentWindow != Windows.Menu)
        {
            CloseAnyWindow();
        }

        CurrentWindow = Windows.Shop;

        AnimationManager.Instance.MenuWindowOpen();
        AnimationManager.Instance.ShopOpen();
        GameObject.Find("Canvas/Windows/Shop Window").GetComponent<ShopSystem>().InitializeShop();
        Debug.LogWarning("Shop is opened");

        AdvertEnabler.Instance.Hide();
    }

    public void CloseAnySubwindow()
    {
        if (CurrentSubwindow == Subwindows.LanguageList)
        {
            AnimationManager.Instance.CloseLanguageList();
        }

        CurrentSubwindow = Subwindows.None;
    }

    /// <summary>
    /// Closing settings returns early, skipping the menu window close animation and the ad change
    /// that the scoreboard and shop need.
    /// </summary>
    public void CloseAnyWindow()
    {
        CloseAnySubwindow();

        if (CurrentWindow == Windows.Scoreboard)
        {
            AnimationManager.Instance.ScoreboardClose();
        }
        else if (CurrentWindow == Windows.Shop)
        {
            AnimationManager.Instance.ShopClose();
        }
        else if (CurrentWindow == Windows.Settings)
        {
            AnimationManager.Instance.CloseSettings();
            CurrentWindow = Windows.Menu;
            return;
        }

        CurrentWindow = Windows.Menu;

        AnimationManager.Instance.MenuWindowClose();

        AdvertEnabler.Instance.SetVerticalPosition(AdVerticalPosition.TOP);
        AdvertEnabler.Instance.Show();
    }

    /// <summary>
    /// Moving the pause window to the last sibling makes it draw above the other children of
    /// Canvas.
    /// </summary>
    public void PauseGame()
    {
        if (CurrentWindow == Windows.Game)
        {
            AnimationManager.Instance.Pause();
            GameObject.Find("Canvas").transform.FindChild("Pause Window").SetAsLastSibling();

            CurrentWindow = Windows.Pause;
        }
    }

    public void ResumeGame()
    {
        if (CurrentWindow == Windows.Pause)
        {
            AnimationManager.Instance.Resume();

            CurrentWindow = Windows.Game;
        }
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Only opens or closes the language list while settings are open.
    /// </summary>
    public void ToggleLanguageList()
    {
        if (CurrentWindow == Windows.Settings)
        {
            if (CurrentSubwindow == Subwindows.None)
            {
                CurrentSubwindow = Subwindows.LanguageList;
                AnimationManager.Instance.OpenLanguageList();
            }
            else if (CurrentSubwindow == Subwindows.LanguageList)
            {
                CurrentSubwindow = Subwindows.None;
                AnimationManager.Instance.CloseLanguageList();
            }

            Debug.LogWarning("LanguageList toggled");
        }
    }

    /// <summary>
    /// Flips the sound setting; the setter already saves the change.
    /// </summary>
    public void ToggleSound()
    {
        if (Sound == true)
        {
            Sound = false;
            SoundOnOffButton.transform.FindChild("On").gameObject.SetActive(false);
            SoundOnOffButton.transform.FindChild("Off").gameObject.SetActive(true);
        }
        else
        {
            Sound = true;
            SoundOnOffButton.transform.FindChild("On").gameObject.SetActive(true);
            SoundOnOffButton.transform.FindChild("Off").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Id 0 selects English and 1 Russian; any other id keeps the previous language, but the words
    /// are still reloaded and the event is still raised.
    /// </summary>
    public void ChangeLanguage(int id)
    {
        if (id == 0)
        {
            SelectedLanguage = Languages.English;
        }
        else if (id == 1)
        {
            SelectedLanguage = Languages.Russian;
        }

        WordList = Localization.GetWordsByLanguage(SelectedLanguage);

        if (OnLanguageChange != null)
        {
            OnLanguageChange(this, new EventArgs());
        }
    }

    /// <summary>
    /// Static, so listeners subscribe without a reference to the instance; the instance is passed
    /// as sender.
    /// </summary>
    public static event EventHandler OnLanguageChange;

    /// <summary>
    /// Public entry for the score step color change; started by name so a previous run can be
    /// stopped first, and string StartCoroutine accepts one argument.
    /// </summary>
    public void ScoreStepColorChangeVoid(bool onlySelected = true)
    {
        Debug.LogWarning("ScoreStepColorChange");
        StopCoroutine("ScoreStepColorChange");
        StartCoroutine("ScoreStepColorChange", onlySelected);
    }

    /// <summary>
    /// Restarts the tutorial at the current circle count, only in the game window and only for the
    /// classic scheme.
    /// </summary>
    public void HelpRequest()
    {
        if (CurrentWindow == Windows.Game)
        {
            if (ControlEngine.Instance.CurrentScheme.SchemeType == ControlScheme.Classic_scheme)
            {
                Classic_scheme current_scheme = (Classic_scheme)ControlEngine.Instance.CurrentScheme;
                current_scheme.StartTutorial(ControlEngine.Instance.DoneCircleCount, 5);
            }
        }
    }

    /// <summary>
    /// Builds a Facebook feed dialog URL with escaped caption, description and name, and opens it
    /// through Application.OpenURL.
    /// </summary>
    public void ShareToFacebook()
    {
        string link = "I got a new score in Catch the Moment!";
        string message = "I scored " + ControlEngine.Instance.DoneCircleCount.ToString() + " points!" +
                          " DOWNLOAD NOW ! https://play.google.com/store/apps/details?id=com.EVLEBEXGames.CatchTheMoment";

        {
            string url = "https://www.facebook.com/dialog/feed?" +
            "app_id=" + "YOUR_FACEBOOK_APP_ID" + "&" +
            "display=" + "popup" + "&" +
            "caption=" + WWW.EscapeURL(link) + "&" +
            "picture=" + "http://i.imgur.com/sz1DEdA.png" + "&" +
            "description=" + WWW.EscapeURL(message) + "&" +
            "link=" + "https%3A//www.facebook.com/CatchTheMomentGame" + "&" +

            "redirect_uri=" + "https://www.facebook.com/" + "&" +
            "name=" + WWW.EscapeURL("Catch The Moment - The most addictive game");

            Application.OpenURL(url);
        }
    }

    /// <summary>
    /// Opens the Twitter tweet intent with the escaped score message as text and the language set
    /// to English.
    /// </summary>
    public void ShareToTwitter()
    {
        string url = "http://twitter.com/intent/tweet";
        string twitter_message = "I scored " + ControlEngine.Instance.DoneCircleCount.ToString() + " point in Catch The Moment! How good are you? \r\n" +
                                 "DOWNLOAD AND TRY IT NOW ! https://play.google.com/store/apps/details?id=com.EVLEBEXGames.CatchTheMoment \r\n" +
                                 "#CatchTheMomentGame";

        Application.OpenURL(url + "?text=" + WWW.EscapeURL(twitter_message) + "&lang=" + WWW.EscapeURL("EN"));
    }

    /// <summary>
    /// Shares the score text through an Android ACTION_SEND intent of type text/plain, wrapped in a
    /// chooser and started from Unity's current activity. It depends on the Android Java bridge, so
    /// it works only in the Android player.
    /// </summary>
    public void ShareToOthers()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");

        string text = "I scored " + ControlEngine.Instance.DoneCircleCount.ToString() + " point in Catch The Moment! How good are you? \r\n" +
                                 "DOWNLOAD AND TRY IT NOW ! https://play.google.com/store/apps/details?id=com.EVLEBEXGames.CatchTheMoment \r\n" +
                                 "#CatchTheMomentGame";

        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Catch The Moment - The most addictive game");
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "THANKS FOR SHARE :)");
        currentActivity.Call("startActivity", jChooser);
    }

    /// <summary>
    /// The store page, Done state and 5 coin reward apply only while the rating is still Later, so
    /// the reward cannot be claimed twice; the window closes in every case.
    /// </summary>
    public void RateOnGPlayNow()
    {
        if (GPlayRateState == RateState.Later)
        {
            Application.OpenURL("market://details?id=com.EVLEBEXGames.CatchTheMoment");
            GPlayRateState = RateState.Done;
            ShopSystem.Instance.PlayerMoneyCount += 5;

            SafeSave.SaveSettings(ShopSystem.Instance.PlayerMoneyCount);
        }

        AnimationManager.Instance.CloseGPlayRateWindow();
    }

    /// <summary>
    /// Keeps the rating at Later, so ShowRateLikeDialog offers it again at a later start.
    /// </summary>
    public void RateOnGPlayLater()
    {
        GPlayRateState = RateState.Later;
        SafeSave.SaveSettings(ShopSystem.Instance.PlayerMoneyCount);

        AnimationManager.Instance.CloseGPlayRateWindow();
    }

    /// <summary>
    /// Never stops the rating prompt and lets the Facebook like prompt be offered instead.
    /// </summary>
    public void RateOnGPlayNever()
    {
        GPlayRateState = RateState.Never;
        SafeSave.SaveSettings(ShopSystem.Instance.PlayerMoneyCount);

        AnimationManager.Instance.CloseGPlayRateWindow();
    }

    /// <summary>
    /// Like the rating reward, this grants 15 coins only once, while the like state is still Later.
    /// </summary>
    public void LikeOnFacebookNow()
    {
        if (FacebookLikeState == RateState.Later) 
        {
            Application.OpenURL("https://www.facebook.com/CatchTheMomentGame");
            FacebookLikeState = RateState.Done;
            ShopSystem.Instance.PlayerMoneyCount += 15;

            SafeSave.SaveSettings(ShopSystem.Instance.PlayerMoneyCount);
        }

        AnimationManager.Instance.CloseFacebookLikeWindow();
    }

    public void LikeOnFacebookLater()
    {
        FacebookLikeState = RateState.Later;
        SafeSave.SaveSettings(ShopSystem.Instance.PlayerMoneyCount);

        AnimationManager.Instance.CloseFacebookLikeWindow();
    }

    public void LikeOnFacebookNever()
    {
        FacebookLikeState = RateState.Never;
        SafeSave.SaveSettings(ShopSystem.Instance.PlayerMoneyCount);

        AnimationManager.Instance.CloseFacebookLikeWindow();
    }
}
