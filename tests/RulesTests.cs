/*
 * Unit tests that build single game objects directly instead of launching the scene, covering save
 * files, languages, colours and animation events, each against the empty save folder Fresh
 * prepares. Manager installs a bare GameManager as the singleton whose fields the settings save
 * reads, with its AudioSource enabled or not for the sound flag. Item builds a colour shop entry
 * with Check and Disabled children.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RulesTests : Fresh
{
    static GameManager Manager(bool sound)
    {
        GameObject gm = new GameObject("GameManager");
        gm.AddComponent<AudioSource>().enabled = sound;
        GameManager.Instance = gm.AddComponent<GameManager>();
        return GameManager.Instance;
    }

    static ShopItem Item(int id, bool selected, bool bought)
    {
        GameObject item = new GameObject(id + "_Color_Blue");
        new GameObject("Check").transform.SetParent(item.transform);
        new GameObject("Disabled").transform.SetParent(item.transform);
        return new ShopItem(id, selected, bought, ItemType.Color, item.transform);
    }

    /// <summary>
    /// Only the seven best scores are kept: 1 is dropped when 6 arrives, 2 when 4 arrives, and 0 is
    /// itself the lowest. That leaves 3 to 9, each dated today.
    /// </summary>
    [Fact]
    public void SevenScoresAreKeptByDroppingTheLowestWithTheNewOne()
    {
        foreach (int score in new[] { 5, 3, 9, 1, 7, 2, 8, 6, 4, 0 })
            SafeSave.SaveScore(score);

        List<int> kept = SafeSave.LoadScore().Select(s => s.score).OrderBy(s => s).ToList();
        Assert.Equal(new[] { 3, 4, 5, 6, 7, 8, 9 }, kept);
        Assert.Equal(DateTime.Today, SafeSave.LoadScore()[0].date);
    }

    [Fact]
    public void SettingsAndInventoryAreReadBackAndDamagedFilesGiveTheDefaults()
    {
        GameManager manager = Manager(false);
        manager.GPlayRateState = RateState.Never;
        manager.FacebookLikeState = RateState.Done;
        manager.FirstPlay = false;
        manager.PlayTime = 4;
        SafeSave.SaveSettings(42);
        // Item 3 is bought but not selected, so it appears only among the bought IDs; item 8 is
        // neither, so it appears in no list.
        SafeSave.SaveInventory(new List<ShopItem> { Item(0, true, true), Item(3, false, true), Item(5, true, true), Item(8, false, false) });

        Settings settings = SafeSave.LoadSettings();
        Assert.Equal(new object[] { 42, false, RateState.Never, RateState.Done, false, 4 },
            new object[] { settings.MoneyCount, settings.Sound, settings.GPlayRateState, settings.FacebookLikeState, settings.FirstPlay, settings.PlayTime });
        InventorySavedItems items = SafeSave.LoadInventoryItems();
        Assert.Equal(new[] { 0, 3, 5 }, items.BoughtItemIDs);
        Assert.Equal(new[] { 0, 5 }, items.SelectedItemIDs);

        // A file of an older version, without the first play and the play time.
        File.WriteAllLines(Path.Combine(Application.persistentDataPath, "sgs.bin"), new[] { "42", "False", "Never", "Done" });
        // A four-line file still loads, with first play true and a play time of 0 for the missing
        // lines.
        settings = SafeSave.LoadSettings();
        Assert.Equal(new object[] { 42, false, RateState.Never, RateState.Done, true, 0 },
            new object[] { settings.MoneyCount, settings.Sound, settings.GPlayRateState, settings.FacebookLikeState, settings.FirstPlay, settings.PlayTime });

        // Unreadable files give the defaults: no money, sound on, rate Later, first play, play
        // time 0, owned items 0, 5, 6 and 7, and no scores.
        foreach (string file in new[] { "sgs.bin", "sp.bin", "svs.bin" })
            File.WriteAllText(Path.Combine(Application.persistentDataPath, file), "damaged");
        settings = SafeSave.LoadSettings();
        Assert.Equal(new object[] { 0, true, RateState.Later, true, 0 },
            new object[] { settings.MoneyCount, settings.Sound, settings.GPlayRateState, settings.FirstPlay, settings.PlayTime });
        Assert.Equal(new[] { 0, 5, 6, 7 }, SafeSave.LoadInventoryItems().BoughtItemIDs);
        Assert.Empty(SafeSave.LoadScore());
    }

    [Theory]
    [InlineData(Languages.English, "Play")]
    [InlineData(Languages.Russian, "Играть")]
    public void EachLanguageHasEveryWord(Languages language, string play)
    {
        Dictionary<WordList, string> words = Localization.GetWordsByLanguage(language);

        // The keys must be every WordList value except type_not_selected, compared in enum order,
        // and no word may be empty or hold a carriage return.
        Assert.Equal(Enum.GetValues<WordList>().Where(w => w != WordList.type_not_selected), words.Keys.OrderBy(w => w));
        Assert.Equal(play, words[WordList.menu_play]);
        Assert.DoesNotContain(words.Values, v => v.Length == 0 || v.Contains('\r'));
    }

    [Fact]
    public void ColorsComeByNameAndRandomNeverGivesTheExceptedOne()
    {
        // Every named colour below Random comes back as the resource for that colour.
        foreach (ColorVariations color in Enum.GetValues<ColorVariations>().Where(c => c < ColorVariations.Random))
            Assert.Equal(color, ColorResource.GetColors(color).Color);
        Assert.Equal(new Color32(46, 209, 232, 255), ColorResource.GetColors(ColorVariations.Blue).GetColorByEnum(ColorType.BackgroundColor));

        // Two hundred draws make it very unlikely that an excluded result slips by unseen. With a
        // range of 0 to 1 and 0 excluded, RandomInt still returns 0.
        for (int i = 0; i < 200; i++)
        {
            Assert.NotEqual(ColorVariations.Green, ColorResource.GetColors(ColorVariations.Random, ColorVariations.Green).Color);
            Assert.NotEqual(2, ColorResource.RandomInt(0, 3, 2));
        }
        Assert.Equal(0, ColorResource.RandomInt(0, 1, 0));
    }

    [Fact]
    public void AReceiverPlaysItsAnimationWhenTheManagerRaisesItsEvent()
    {
        AnimationManager manager = new GameObject("AnimationManager").AddComponent<AnimationManager>();
        GameObject window = new GameObject("Pause Window");
        Animator animator = window.AddComponent<Animator>();
        AnimationCallReceiver open = window.AddComponent<AnimationCallReceiver>();
        open.Subscription = SubscriptionType.OnPause;
        open.AnimationName = "Window_open";
        AnimationCallReceiver manual = window.AddComponent<AnimationCallReceiver>();
        manual.Subscription = SubscriptionType.OnResume;
        manual.AnimationName = "Window_close";
        manual.ManualRegistration = true;
        // After Host.Wake, only the receiver without manual registration answers: the first Resume
        // plays nothing, and Pause plays Window_open.
        Host.Wake();

        manager.Resume();
        Assert.Null(animator.LastPlayed);
        manager.Pause();
        Assert.Equal("Window_open", animator.LastPlayed);
        // Registering twice is accepted, and Resume then plays Window_close.
        manual.Register();
        manual.Register();
        manager.Resume();
        Assert.Equal("Window_close", animator.LastPlayed);
    }
}
