/*
 * End-to-end tests that launch the game through Play, drive it with the command lines a player
 * types, and check each effect from several sides: engine and manager state, texts and window
 * animations found by scene path, files in the test's save folder, and the host's console traces.
 * A relaunch partway through clears the statics but keeps the save folder, so it shows what
 * survives a restart.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test a job, played through the example's scene with the example's commands.
public class JobTests : Play
{
    /// <summary>
    /// The one-second wait brings in the first circle. Each hit moves the engine from the circle at
    /// position Zero to the one at First, so two hits count 2.
    /// </summary>
    [Fact]
    public void TapsInTheArcScoreAMissEndsTheGameAndSavesItThenRestartAndMenu()
    {
        Launch();
        Do("GameManager.StartGame", "wait 1");
        SpawnBlock first = Engine.CurrentCircle;
        TapWhen(true);
        Assert.Equal(SpawnBlock.SBPosition.Zero, first.PositionID);
        Assert.Equal(SpawnBlock.SBPosition.First, Engine.CurrentCircle.PositionID);
        TapWhen(true);
        Assert.Equal(2, Engine.DoneCircleCount);
        Assert.Equal("2", TextAt("Canvas/Game/PassedCirclesText"));

        // A miss ends the round. Single passes only because the save folder starts empty, which
        // leaves this round's 2 as the one saved score.
        TapWhen(false);
        Assert.Equal(ControlState.GameOver, Engine.CurrentState);
        Assert.Equal("Open", Window("Gameover Window"));
        Assert.Equal("2", TextAt("Canvas/Gameover Window/GameoverText/ScoreText_text"));
        Assert.Equal(2, SafeSave.LoadScore().Single().score);

        // Restart resets the counter and lays four level objects under Levels_root, and the next
        // hit counts 1 rather than 3.
        Do("GameManager.RestartGame", "wait 1");
        Assert.Equal(Windows.Game, Manager.CurrentWindow);
        Assert.Equal("Close", Window("Gameover Window"));
        Assert.Equal("0", TextAt("Canvas/Game/PassedCirclesText"));
        Assert.Equal(4, GameObject.Find("Canvas/Levels_root").transform.childCount);
        TapWhen(true);
        Assert.Equal(1, Engine.DoneCircleCount);

        // The two seconds let the return to the menu finish, after which the levels are gone and
        // Canvas/Game is no longer found.
        Do("GameManager.ReturnToMenu", "wait 2");
        Assert.Equal(Windows.Menu, Manager.CurrentWindow);
        Assert.Equal("Open", Window("Menu"));
        Assert.Equal(0, GameObject.Find("Canvas/Levels_root").transform.childCount);
        Assert.Null(GameObject.Find("Canvas/Game"));
    }

    /// <summary>
    /// Arc 3 is the bonus arc, tapped here with a half-degree margin instead of 2. One hit there
    /// adds a coin to the shop, its text and the saved settings, and spawns an AddMoneyText clone
    /// that is gone three seconds later.
    /// </summary>
    [Fact]
    public void ATapInTheBonusArcWinsACoin()
    {
        Launch();
        Do("GameManager.StartGame", "wait 1");
        TapWhen(true, 3, 0.5f);

        Assert.Equal(1, ShopSystem.Instance.PlayerMoneyCount);
        Assert.Equal("1", TextAt("Canvas/Game/PlayerMoneyText"));
        Assert.Equal(1, SafeSave.LoadSettings().MoneyCount);
        Assert.Equal("Add_money", GameObject.Find("Canvas/AddMoneyText(Clone)").GetComponent<Animator>().LastPlayed);
        Do("wait 3");
        Assert.Null(GameObject.Find("Canvas/AddMoneyText(Clone)"));
    }

    /// <summary>
    /// While paused, the line keeps its angle for a whole second; once resumed, it moves within
    /// half a second.
    /// </summary>
    [Fact]
    public void PauseAndResumeByButtonAndByEscape()
    {
        Launch();
        Do("GameManager.StartGame", "wait 1", "GameManager.PauseGame");
        Assert.Equal(Windows.Pause, Manager.CurrentWindow);
        Assert.Equal("Open", Window("Pause Window"));
        float angle = Engine.CurrentCircle.characterTransform.localEulerAngles.z;
        Do("wait 1");
        Assert.Equal(angle, Engine.CurrentCircle.characterTransform.localEulerAngles.z);

        Do("GameManager.ResumeGame", "wait 0.5");
        Assert.Equal(Windows.Game, Manager.CurrentWindow);
        Assert.Equal("Close", Window("Pause Window"));
        Assert.NotEqual(angle, Engine.CurrentCircle.characterTransform.localEulerAngles.z);

        // Two backs from the running game end on the pause window with no quit asked for, and
        // ResumeGame then brings the game window back.
        Do("back", "back");
        Assert.Equal(Windows.Pause, Manager.CurrentWindow);
        Assert.False(Host.QuitRequested);
        Do("GameManager.ResumeGame");
        Assert.Equal(Windows.Game, Manager.CurrentWindow);
    }

    /// <summary>
    /// The score file is seeded out of order, and its latest date also holds the highest score, so
    /// the opening order reads the same by date and by score.
    /// </summary>
    [Fact]
    public void TheScoreboardSortsByDateAndScoreBothWaysAndShowsTheHighscore()
    {
        File.WriteAllLines(Path.Combine(Save, "svs.bin"), new[] { "01.01.2026;5", "03.01.2026;12", "02.01.2026;8" });
        Launch();
        Do("GameManager.OpenScoreboard");
        Assert.Equal(Windows.Scoreboard, Manager.CurrentWindow);
        Assert.Equal("Open", Window("Scoreboard Window"));
        Assert.Equal("Close", Window("Menu"));
        Assert.Equal("Highscore : 12", TextAt("Canvas/Windows/Scoreboard Window/Text 3"));
        Assert.Equal(new[] { "12", "8", "5" }, Rows());
        Assert.Equal(new[] { "03.01.26", "02.01.26", "01.01.26" }, Rows("Date"));
        // The down triangle on the date button marks the opening sort, newest first.
        Assert.True(GameObject.Find("Canvas/Windows/Scoreboard Window/DateSortButton/SortTriangle_down") != null);

        // A date click flips to oldest first. Switching to score keeps the ascending order and
        // moves the up triangle to the score button, and a second score click turns it descending.
        Do("ScoreboardInitializer.OnDateButtonClick");
        Assert.Equal(new[] { "5", "8", "12" }, Rows());
        Do("ScoreboardInitializer.OnScoreButtonClick");
        Assert.Equal(new[] { "5", "8", "12" }, Rows());
        Assert.True(GameObject.Find("Canvas/Windows/Scoreboard Window/ScoreSortButton/SortTriangle_up") != null);
        Assert.Null(GameObject.Find("Canvas/Windows/Scoreboard Window/DateSortButton/SortTriangle_up"));
        Do("ScoreboardInitializer.OnScoreButtonClick");
        Assert.Equal(new[] { "12", "8", "5" }, Rows());
        // Each bar fills by score over the highscore, so 8 gives 8/12; the R format in Rows lets
        // the parsed floats compare exactly.
        Assert.Equal(new[] { 1f, 8 / 12f, 5 / 12f }, Rows("Image").Select(float.Parse));

        Do("GameManager.CloseAnyWindow");
        Assert.Equal(Windows.Menu, Manager.CurrentWindow);
        Assert.Equal("Close", Window("Scoreboard Window"));
    }

    /// <summary>
    /// Reads one scoreboard column, top row first, by ordering the SbElement clones on their local
    /// y. Image gives the bar's fill as round-trip text; any other name gives the text of that
    /// child.
    /// </summary>
    static string[] Rows(string column = "Number")
    {
        return GameObject.Find("Canvas/Windows/Scoreboard Window/Results").GetComponentsInChildren<Transform>()
            .Where(t => t.name == "SbElement(Clone)").OrderByDescending(t => t.localPosition.y)
            .Select(t => column == "Image" ? t.FindChild("Image").GetComponent<Image>().fillAmount.ToString("R") : t.FindChild(column).GetComponent<Text>().text).ToArray();
    }

    /// <summary>
    /// With no money, the buy request only relabels the buy button and does not open the
    /// confirmation window.
    /// </summary>
    [Fact]
    public void TheShopSellsCharactersAndTogglesColoursButNeverTheLast()
    {
        Launch();
        Do("GameManager.OpenShop", "ShopSystem.ItemClick 1");
        Assert.Equal("My money : 0", TextAt("Canvas/Windows/Shop Window/Text 2"));
        Assert.Equal("Open", Window("Item Info Window"));
        Assert.Equal("Price : 10", TextAt("Canvas/Windows/Shop Window/Item Info Window/Price_text"));
        Do("ShopSystem.BuyItemRequest");
        Assert.Equal("Not enough money!", TextAt("Canvas/Windows/Shop Window/Item Info Window/Buy_button/Text"));
        Assert.Equal("Close", Window("Confirmation Window"));
        Do("ShopSystem.CloseItemInfoWindow");
        Assert.Equal("Close", Window("Item Info Window"));

        // Seeding 30 coins and relaunching makes the same purchase ask for confirmation. No leaves
        // the item unbought; Yes takes the price of 10 and makes the arrow the character.
        SaveSettings("30", "True", "Later", "Later", "True", "0");
        Launch();
        Do("GameManager.OpenShop", "ShopSystem.ItemClick 1", "ShopSystem.BuyItemRequest");
        Assert.Equal("Open", Window("Confirmation Window"));
        Assert.Equal("Buy Arrow ?", TextAt("Canvas/Windows/Shop Window/Item Info Window/Confirmation Window/Text"));
        Do("ShopSystem.ConfirmNo");
        Assert.Equal("Close", Window("Confirmation Window"));
        Assert.False(ShopSystem.Instance.ShopItems.First(i => i.ItemID == 1).Bought);
        Do("ShopSystem.BuyItemRequest", "ShopSystem.ConfirmYes");
        Assert.Equal("My money : 20", TextAt("Canvas/Windows/Shop Window/Text 2"));
        Assert.Equal("Line_arrow", Manager.CharacterResource.name);

        // Clicking an owned colour toggles it: after clicks on 6, 5 and 7 only Yellow remains, and
        // clicking 5 again adds Blue back.
        Do("ShopSystem.SelectTab 1", "ShopSystem.ItemClick 6", "ShopSystem.ItemClick 5", "ShopSystem.ItemClick 7");
        Assert.True(GameObject.Find("Canvas/Windows/Shop Window/Colors") != null);
        Assert.Equal(new[] { ColorVariations.Yellow }, Manager.FadeColors);
        Do("ShopSystem.ItemClick 5");
        Assert.Equal(new[] { ColorVariations.Blue, ColorVariations.Yellow }, Manager.FadeColors);

        // Everything comes back from the save folder after a relaunch. IDs 0, 5, 6 and 7 are owned
        // without buying, the same default set the damaged-file test in RulesTests gets.
        Launch();
        Assert.Equal(20, ShopSystem.Instance.PlayerMoneyCount);
        Assert.Equal(new[] { 0, 1, 5, 6, 7 }, SafeSave.LoadInventoryItems().BoughtItemIDs);
        Assert.Equal(new[] { 1, 5, 7 }, SafeSave.LoadInventoryItems().SelectedItemIDs);
        Assert.Equal("Line_arrow", Manager.CharacterResource.name);
        Assert.Equal(new[] { ColorVariations.Blue, ColorVariations.Yellow }, Manager.FadeColors);
    }

    /// <summary>
    /// Language 1 relabels the menu and even the unopened pause window. Closing the settings also
    /// closes the language list and clears the subwindow.
    /// </summary>
    [Fact]
    public void SettingsOpenTheLanguageListAndASwitchRelabelsTheTexts()
    {
        Launch();
        Do("GameManager.ToggleSettings", "GameManager.ToggleLanguageList");
        Assert.Equal(Windows.Settings, Manager.CurrentWindow);
        Assert.Equal(Subwindows.LanguageList, Manager.CurrentSubwindow);
        Assert.Equal("Open", Window("Settings Window"));
        Assert.Equal("Open", Window("Language List"));

        Do("GameManager.ChangeLanguage 1");
        Assert.Equal("Играть", TextAt("Canvas/Menu/Play button"));
        Assert.Equal("Пауза", TextAt("Canvas/Pause Window/Heading"));
        Do("GameManager.ChangeLanguage 0");
        Assert.Equal("Play", TextAt("Canvas/Menu/Play button"));

        Do("GameManager.ToggleSettings");
        Assert.Equal(Windows.Menu, Manager.CurrentWindow);
        Assert.Equal(Subwindows.None, Manager.CurrentSubwindow);
        Assert.Equal("Close", Window("Settings Window"));
        Assert.Equal("Close", Window("Language List"));
    }

    /// <summary>
    /// With sound off, a hit writes no sound trace to the console.
    /// </summary>
    [Fact]
    public void SoundTurnsOffAndOnAndIsSaved()
    {
        Launch();
        Do("GameManager.ToggleSound");
        Assert.True(GameObject.Find("Canvas/Windows/Settings Window/Sound button/Off") != null);
        Assert.Null(GameObject.Find("Canvas/Windows/Settings Window/Sound button/On"));
        Do("GameManager.StartGame", "wait 1");
        TapWhen(true);
        Assert.Equal(1, Engine.DoneCircleCount);
        Assert.DoesNotContain("sound:", Output.ToString());

        // Output keeps what every launch of the test wrote, so the absence check must come before
        // sound is turned back on. The off setting survives the relaunch, and toggling saves it as
        // on.
        Launch();
        Assert.False(Manager.Sound);
        Assert.True(GameObject.Find("Canvas/Windows/Settings Window/Sound button/Off") != null);
        Do("GameManager.ToggleSound");
        Assert.True(SafeSave.LoadSettings().Sound);
        Do("GameManager.StartGame", "wait 1");
        TapWhen(true);
        Assert.Contains("sound: Done", Output.ToString());
    }

    /// <summary>
    /// A start followed by a return to the menu makes one play, and the dialogs are checked 1.1
    /// seconds after a launch. One play does not bring up the rate dialog; two do.
    /// </summary>
    [Fact]
    public void AfterTwoPlaysTheRateThenTheLikeDialogOpenWithTheirRewards()
    {
        Launch();
        Do("GameManager.StartGame", "GameManager.ReturnToMenu", "wait 2");
        Launch();
        Do("wait 1.1");
        Assert.Equal("Close", Window("Rate Window"));
        Do("GameManager.StartGame", "GameManager.ReturnToMenu", "wait 2");

        Launch();
        Do("wait 1.1");
        Assert.Equal("Open", Window("Rate Window"));
        // Later closes the dialog. On the next launch, Now opens the store page, pays 5 coins and
        // closes it.
        Do("GameManager.RateOnGPlayLater");
        Assert.Equal("Close", Window("Rate Window"));
        Launch();
        Do("wait 1.1", "GameManager.RateOnGPlayNow");
        Assert.Contains("OpenURL: market://details?id=com.EVLEBEXGames.CatchTheMoment", Output.ToString());
        Assert.Equal(5, ShopSystem.Instance.PlayerMoneyCount);
        Assert.Equal("Close", Window("Rate Window"));

        // Once rated, the like dialog shows instead. Liking opens the page and raises the saved
        // money from 5 to 20, and the dialog is not shown again on the next launch.
        Launch();
        Do("wait 1.1");
        Assert.Equal("Close", Window("Rate Window"));
        Assert.Equal("Open", Window("Like Window"));
        Do("GameManager.LikeOnFacebookNow");
        Assert.Contains("OpenURL: https://www.facebook.com/CatchTheMomentGame", Output.ToString());
        Assert.Equal(20, SafeSave.LoadSettings().MoneyCount);

        Launch();
        Do("wait 1.1");
        Assert.Equal("Close", Window("Like Window"));
    }

    /// <summary>
    /// One hit then a miss leaves 1 to share. Each share command leaves a console trace: a Facebook
    /// feed link and a Twitter intent carrying the score, and an Android chooser around a
    /// plain-text SEND intent.
    /// </summary>
    [Fact]
    public void SharingHandsTheScoreToFacebookTwitterAndOthers()
    {
        Launch();
        Do("GameManager.StartGame", "wait 1");
        TapWhen(true);
        TapWhen(false);
        Do("GameManager.ShareToFacebook", "GameManager.ShareToTwitter", "GameManager.ShareToOthers");

        string output = Output.ToString();
        Assert.Contains("OpenURL: https://www.facebook.com/dialog/feed?app_id=", output);
        Assert.Contains("description=I+scored+1+points!", output);
        Assert.Contains("OpenURL: http://twitter.com/intent/tweet?text=I+scored+1+point+in+Catch+The+Moment", output);
        Assert.Contains("startActivity: {action=android.intent.action.CHOOSER", output);
        Assert.Contains("{action=android.intent.action.SEND, type=text/plain, extras={android.intent.extra.TEXT=I scored 1 point", output);
        Assert.Contains("android.intent.extra.TITLE=THANKS FOR SHARE :)", output);
    }

    /// <summary>
    /// The first play runs the classic scheme at 80 with a tutorial end point of 5. It shows the
    /// finger and tap hint while ActiveContains holds, and the wait hint once it stops.
    /// </summary>
    [Fact]
    public void TheFirstPlayShowsTutorialHintsAndHelpShowsThemLater()
    {
        Launch();
        Do("GameManager.StartGame", "wait 0.1");
        Classic_scheme classic = (Classic_scheme)Engine.CurrentScheme;
        Assert.Equal(5, classic.TutorialEndPoint);
        WaitUntil(() => Engine.ActiveContains);
        Assert.True(classic.Finger.gameObject.activeSelf);
        Assert.Equal("Tap_text", classic.currentActiveText.name);
        Assert.Equal(80F, classic.Speed);
        WaitUntil(() => !Engine.ActiveContains);
        Assert.Equal("Wait_text", classic.currentActiveText.name);

        // Once saved with the first play done and a play time of 1, a new game shows no hints
        // until a help request brings them back.
        SaveSettings("0", "True", "Later", "Later", "False", "1");
        Launch();
        Do("GameManager.StartGame");
        classic = (Classic_scheme)Engine.CurrentScheme;
        WaitUntil(() => Engine.ActiveContains);
        Assert.False(classic.Finger.gameObject.activeSelf);
        Assert.Null(classic.currentActiveText);

        Do("GameManager.HelpRequest");
        WaitUntil(() => !Engine.ActiveContains);
        Assert.Equal("Wait_text", classic.currentActiveText.name);
        WaitUntil(() => Engine.ActiveContains);
        Assert.True(classic.Finger.gameObject.activeSelf);
        Assert.Equal("Tap_text", classic.currentActiveText.name);
    }

    /// <summary>
    /// Gives up after 3000 frames and then asserts, so a condition that never holds fails the test
    /// instead of hanging it.
    /// </summary>
    static void WaitUntil(Func<bool> done)
    {
        for (int i = 0; i < 3000 && !done(); i++)
            Host.Step();
        Assert.True(done());
    }

    [Fact]
    public void EscapeOnTheMenuQuits()
    {
        Launch();
        Do("back");
        Assert.True(Host.QuitRequested);
    }

    /// <summary>
    /// Nine hits leave the target colour unchanged even a second later.
    /// </summary>
    [Fact]
    public void TheColoursChangeAfterEveryTenPoints()
    {
        Launch();
        Do("GameManager.StartGame", "wait 1");
        for (int i = 0; i < 9; i++)
            TapWhen(true);
        ColorVariations before = Manager.TargetColorResource.Color;
        Do("wait 1");
        Assert.Equal(before, Manager.TargetColorResource.Color);

        // The tenth hit changes it to one of the selected fade colours, and the background takes
        // that resource's background colour, compared as Color32 bytes.
        TapWhen(true);
        Do("wait 1");
        Assert.Equal(10, Engine.DoneCircleCount);
        Assert.NotEqual(before, Manager.CurrentColor);
        Assert.Contains(Manager.CurrentColor, Manager.FadeColors);
        Assert.Equal(Manager.CurrentColorResource.BackgroundColor, (Color32)GameObject.Find("Canvas/Background").GetComponent<Image>().color);

        // Back on the menu, one colour timer runs: a new colour every 12 seconds.
        Do("GameManager.ReturnToMenu", "wait 2");
        // Counts target changes while frames step through 24 seconds of game time.
        int changes = 0;
        float end = Time.time + 24;
        for (ColorResource target = Manager.TargetColorResource; Time.time < end; Host.Step())
            if (Manager.TargetColorResource != target)
            {
                target = Manager.TargetColorResource;
                changes++;
            }
        Assert.Equal(2, changes);
    }
}
