/*
 * Creates the whole object tree in one pass: first the prefabs, registered with Host and taken out
 * of the scene, then the Canvas with its windows, then the root objects that carry the game's
 * scripts. Every script field is filled in here, before Host wakes anything. Windows are collected
 * as they are made, so Build can set each one's starting state at the end and Program can report
 * them. Small helpers make named nodes, labels with optional localization, colour bindings and
 * animators driven by events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// What the game's Unity scene and prefabs hold, built in code: the objects that the scripts look up by name
// and index, each plain (no art: an Image wherever a graphic is needed).
public static class Scene
{
    /// <summary>
    /// Every Animator made by Window, in creation order. It is cleared at the start of Build so
    /// that a rebuild drops the animators of the old scene.
    /// </summary>
    public static readonly List<Animator> Windows = new List<Animator>();

    // Shop items: "<id>_<type>_<name>" and price; 0, 5, 6 and 7 are owned from the start.
    static readonly string[] Characters = { "0_Char_Classic", "1_Char_Arrow", "2_Char_Needle", "3_Char_Star", "4_Char_Wave" };
    /// <summary>
    /// Prices run parallel to the names: index i of CharacterPrices belongs to Characters[i], and
    /// ColorPrices pairs with Colors the same way. The loops in BuildShop index the price array by
    /// the name array's length, so each pair must stay the same length.
    /// </summary>
    static readonly int[] CharacterPrices = { 0, 10, 25, 50, 100 };
    static readonly string[] Colors = { "5_Color_Blue", "6_Color_Green", "7_Color_Yellow", "8_Color_Orange", "9_Color_LightGreen", "10_Color_Purple", "11_Color_Red" };
    static readonly int[] ColorPrices = { 0, 0, 0, 15, 20, 30, 40 };

    public static void Build()
    {
        Windows.Clear();
        // Prefabs come first. Host.Prefab takes each one out of the scene roots, so none of them
        // is woken or updated with the scene.
        BuildPrefabs();

        Transform canvas = Node("Canvas", null).transform;
        Colored(Node("Background", canvas).AddComponent<Image>(), ColorType.BackgroundColor);
        Node("Levels_root", canvas);

        GameObject menu = Window(canvas, "Menu", SubscriptionType.OnMenuEnter, SubscriptionType.OnMenuExit);
        // Besides Window's own pair, the menu closes when one of its windows opens and plays Open
        // again when that window closes. Each receiver drives the same Animator.
        Receiver(menu, SubscriptionType.OnMenuWindowOpen, "Close");
        Receiver(menu, SubscriptionType.OnMenuWindowClose, "Open");
        Text logo = Label(menu.transform, "Logo", "Catch the Moment");
        logo.gameObject.AddComponent<LogoPosition>();
        Colored(logo, ColorType.LogoTextColor);
        Label(Node("Copyright", menu.transform).transform, "CopyrightLabel", "(c) EVLEBEX Games").gameObject.AddComponent<CopyrightLabel>();
        MenuLevelSwipe swipe = Node("Level swipe", menu.transform).AddComponent<MenuLevelSwipe>();
        // Set to 0 alongside the single level entry, Classic, built under Levels.
        swipe.MaxSwipeID = 0;
        Label(Node("Levels", swipe.transform).transform, "Classic", "Classic");
        Colored(Label(menu.transform, "Play button", "Play", WordList.menu_play), ColorType.PlayButtonTextColor);
        Colored(Node("Icons", menu.transform).AddComponent<Image>(), ColorType.IconsButtonsColor);

        GameObject game = Node("Game", canvas);
        Text passed = Label(game.transform, "PassedCirclesText", "0");
        Text money = Label(game.transform, "PlayerMoneyText", "0");
        // MoneyText holds only an Image; ControlEngine gets its Transform, while the counts go to
        // the two Text fields.
        Transform moneyIcon = Node("MoneyText", game.transform).transform;
        moneyIcon.gameObject.AddComponent<Image>();

        // Opened on game over and closed on restart; the extra receiver also closes it on the
        // return to the menu.
        GameObject gameover = Window(canvas, "Gameover Window", SubscriptionType.OnGameOver, SubscriptionType.OnGameRestart);
        Receiver(gameover, SubscriptionType.OnReturnToMenu, "Close");
        Label(gameover.transform, "Heading", "Game over", WordList.gameover_text);
        Text score = Label(gameover.transform, "GameoverText", "0");
        Label(score.transform, "ScoreText_text", "0");
        Label(gameover.transform, "Menu button", "Menu", WordList.gameover_menu);
        Label(gameover.transform, "Replay button", "Replay", WordList.gameover_replay);

        GameObject pause = Window(canvas, "Pause Window", SubscriptionType.OnPause, SubscriptionType.OnResume);
        Receiver(pause, SubscriptionType.OnReturnToMenu, "Close");
        Label(pause.transform, "Heading", "Pause", WordList.pause_heading);
        Label(pause.transform, "Menu button", "Menu", WordList.pause_menu);
        Label(pause.transform, "Resume button", "Resume", WordList.pause_resume);

        // The windows reached from the menu share this parent. Settings and Shop nest further
        // windows (Language List, Item Info Window, Confirmation Window), and their animators join
        // Windows too.
        Transform windows = Node("Windows", canvas).transform;
        BuildScoreboard(windows);
        BuildShop(windows);

        GameObject settings = Window(windows, "Settings Window", SubscriptionType.OnSettingsOpen, SubscriptionType.OnSettingsClose);
        GameObject sound = Node("Sound button", settings.transform);
        Label(sound.transform, "On", "Sound on");
        Label(sound.transform, "Off", "Sound off");
        GameObject languages = Window(settings.transform, "Language List", SubscriptionType.OnLanguageListOpen, SubscriptionType.OnLanguageListClose);
        Label(languages.transform, "English", "English");
        Label(languages.transform, "Russian", "Русский");
        GameObject rate = Window(windows, "Rate Window", SubscriptionType.OnGPlayRateWindowOpen, SubscriptionType.OnGPlayRateWindowClose);
        Label(rate.transform, "Text", "Rate us on Google Play: +5 coins");
        GameObject like = Window(windows, "Like Window", SubscriptionType.OnFacebookLikeWindowOpen, SubscriptionType.OnFacebookLikeWindowClose);
        Label(like.transform, "Text", "Like us on Facebook: +15 coins");

        Node("AnimationManager", null).AddComponent<AnimationManager>();

        GameObject engineObject = Node("ControlEngine", null);
        engineObject.AddComponent<AudioSource>();
        ControlEngine engine = engineObject.AddComponent<ControlEngine>();
        engine.PassedCirclesText = passed;
        engine.PlayerMoneyText = money;
        engine.MoneyText = moneyIcon;
        // The clips carry only names. AudioSource.PlayOneShot prints that name, such as "sound:
        // Done", while the source is enabled, which is what the sound setting toggles.
        engine.DoneClip = new AudioClip { name = "Done" };
        engine.BonusClip = new AudioClip { name = "Bonus" };
        // Classic_level sits under ControlEngine with its own Finger tree and tutorial texts.
        GameObject level = Node("Classic_level", engineObject.transform);
        Classic_scheme classic = level.AddComponent<Classic_scheme>();
        classic.Finger = FingerTree(level.transform).transform;
        classic.Tutorial_texts = Node("Tutorial_texts", level.transform).transform;
        // Both tutorial texts start inactive, so Show lists them only once something activates
        // them.
        Label(classic.Tutorial_texts, "Wait_text", "Wait until the line is in the green arc").gameObject.SetActive(false);
        Label(classic.Tutorial_texts, "Tap_text", "Tap now!").gameObject.SetActive(false);

        Node("TimeScaleEditor", null).AddComponent<TimeScaleEditor>();
        Node("TutorialGame", null).AddComponent<TutorialGame>();

        // The GameManager shares the ControlEngine's object and its one AudioSource, which the sound setting switches.
        GameManager manager = engineObject.AddComponent<GameManager>();
        // Every reference is set before Host.Wake, so the game's Awake and Start methods already
        // find them.
        manager.GameoverText = score;
        manager.SoundOnOffButton = sound;
        manager.EnableWhenMenu = new GameObject[] { menu };
        manager.EnableWhenGame = new GameObject[] { game };
        // AllObjects covers both roots, while EnableWhenMenu and EnableWhenGame each hold one of
        // them.
        manager.AllObjects = new GameObject[] { menu, game };
        manager.FadeColors = new List<ColorVariations> { ColorVariations.Blue, ColorVariations.Green, ColorVariations.Yellow };

        // The menu starts open; every other window closed, off screen.
        foreach (Animator window in Windows)
            window.Play(window.name == "Menu" ? "Open" : "Close");
    }

    static void BuildScoreboard(Transform windows)
    {
        GameObject scoreboard = Window(windows, "Scoreboard Window", SubscriptionType.OnScoreboardWindowOpen, SubscriptionType.OnScoreboardWindowClose);
        Label(scoreboard.transform, "Heading", "Scoreboard", WordList.scoreboard_heading);
        Label(scoreboard.transform, "Text 1", "Your best results", WordList.scoreboard_text1);
        Label(scoreboard.transform, "Highscore label", "Highscore", WordList.scoreboard_highscore);
        // Starts as an empty string, with no localization attached.
        Label(scoreboard.transform, "Text 3", "");
        Label(scoreboard.transform, "Menu button", "Menu", WordList.scoreboard_tomenu);
        SortButton(scoreboard.transform, "DateSortButton", "Date", WordList.scoreboard_datesort);
        SortButton(scoreboard.transform, "ScoreSortButton", "Score", WordList.scoreboard_scoresort);
        // ScoreboardInitializer is given the empty Results node as ResultTransform.
        scoreboard.AddComponent<ScoreboardInitializer>().ResultTransform = Node("Results", scoreboard.transform).transform;
    }

    /// <summary>
    /// A localized label named name, with SortTriangle_up and SortTriangle_down images under it.
    /// </summary>
    static void SortButton(Transform parent, string name, string text, WordList word)
    {
        Text button = Label(parent, name, text, word);
        Node("SortTriangle_up", button.transform).AddComponent<Image>();
        Node("SortTriangle_down", button.transform).AddComponent<Image>();
    }

    static void BuildShop(Transform windows)
    {
        GameObject shop = Window(windows, "Shop Window", SubscriptionType.OnShopWindowOpen, SubscriptionType.OnShopWindowClose);
        Label(shop.transform, "Heading", "Shop", WordList.shop_heading);
        Label(shop.transform, "Text 2", "");
        Label(shop.transform, "Menu button", "Menu", WordList.shop_tomenu);
        // Label returns the Text; its parent is the button node, which is the object that gets the
        // Image.
        Label(Node("CharactersButton", shop.transform).transform, "Text", "Characters", WordList.shop_characters).transform.parent.gameObject.AddComponent<Image>();
        Label(Node("ColorsButton", shop.transform).transform, "Text", "Colors", WordList.shop_colors).transform.parent.gameObject.AddComponent<Image>();

        // Nested in the shop with its own open and close events, and it holds the Confirmation
        // Window in turn.
        GameObject info = Window(shop.transform, "Item Info Window", SubscriptionType.OnItemInfoOpen, SubscriptionType.OnItemInfoClose);
        Label(info.transform, "Name_text", "");
        Label(info.transform, "Price_text", "");
        Transform images = Node("Images", info.transform).transform;
        Label(Node("Buy_button", info.transform).transform, "Text", "Buy");
        GameObject confirm = Window(info.transform, "Confirmation Window", SubscriptionType.OnOpenBuyConfirmWindow, SubscriptionType.OnCloseBuyConfirmWindow);
        Label(confirm.transform, "Text", "Buy for 0 coins?");

        Transform characters = Node("Characters", shop.transform).transform;
        Transform colors = Node("Colors", shop.transform).transform;
        for (int i = 0; i < Characters.Length; i++)
            Item(characters, images, Characters[i], CharacterPrices[i]);
        for (int i = 0; i < Colors.Length; i++)
            Item(colors, images, Colors[i], ColorPrices[i]);
        // ShopSystem gets the info window's Transform and is added after every item exists.
        shop.AddComponent<ShopSystem>().ItemInfoWindow = info.transform;
    }

    /// <summary>
    /// For 8_Color_Orange at 15 this builds Colors/8_Color_Orange with Check and
    /// Disabled/Price/Text reading "15". It also builds Item Info Window/Images/8_Color_Orange, so
    /// one item name finds both nodes.
    /// </summary>
    static void Item(Transform list, Transform images, string name, int price)
    {
        Transform item = Node(name, list).transform;
        Node("Check", item).AddComponent<Image>();
        Transform disabled = Node("Disabled", item).transform;
        // Items priced 0 get no Price node under Disabled.
        if (price > 0)
            Label(Node("Price", disabled).transform, "Text", price.ToString());
        Node(name, images).AddComponent<Image>();
    }

    // The prefabs that Resources.Load asks for, with the children that the code reaches by index and name.
    static void BuildPrefabs()
    {
        // Character holds Character_rotate, which holds Body and an Active image.
        GameObject character = new GameObject("Character");
        Transform rotate = Node("Character_rotate", character.transform).transform;
        Node("Body", rotate);
        Node("Active", rotate).AddComponent<Image>();
        Host.Prefab("Character", character);

        Host.Prefab("ConnectionLine", Node("ConnectionLine", null, typeof(Image)));
        // Each prefab is registered under the path Resources.Load asks for, such as
        // CircleBackgrounds/Background_blue. Load serves these before it looks for a text file.
        GameObject background = new GameObject("Background_blue");
        Node("Off_background", background.transform, typeof(Image));
        Node("Off", background.transform, typeof(Image));
        Host.Prefab("CircleBackgrounds/Background_blue", background);
        GameObject area = new GameObject("On_area_default");
        Node("On_blue_children", area.transform, typeof(Image));
        Host.Prefab("GreenAreaPrefabs/On_area_default", area);
        GameObject bonus = new GameObject("BonusArea");
        Node("Bonus", bonus.transform, typeof(Image));
        Host.Prefab("GreenAreaPrefabs/BonusArea", bonus);

        foreach (string item in Characters)
        {
            // The name comes from the third underscore part, lowercased: 1_Char_Arrow gives
            // Line_arrow, registered as CharacterLines/Line_arrow. Each Characters entry therefore
            // needs at least three parts.
            GameObject line = new GameObject("Line_" + item.Split('_')[2].ToLower());
            Node("Line", line.transform, typeof(Image));
            Node("Center", line.transform, typeof(Image));
            Host.Prefab("CharacterLines/" + line.name, line);
        }

        GameObject addMoney = new GameObject("AddMoneyText");
        addMoney.AddComponent<Text>().text = "+1";
        addMoney.AddComponent<Animator>();
        // ManualRegistration stops the receiver's Start from subscribing; it plays Add_money on
        // OnMoneyAdd only after Register is called.
        Receiver(addMoney, SubscriptionType.OnMoneyAdd, "Add_money").ManualRegistration = true;
        Host.Prefab("AddMoneyText", addMoney);

        // One scoreboard row: Date and Number texts around an Image.
        GameObject element = new GameObject("SbElement");
        Node("Date", element.transform, typeof(Text));
        Node("Image", element.transform, typeof(Image));
        Node("Number", element.transform, typeof(Text));
        Host.Prefab("SbElement", element);

        // This Finger tree is separate from the one Build later puts under Classic_level.
        Host.Prefab("Finger", FingerTree(null));
    }

    /// <summary>
    /// Builds Finger/Hand/Sprite, where Sprite has an Image and an Animator; with a null parent,
    /// Finger is a root.
    /// </summary>
    static GameObject FingerTree(Transform parent)
    {
        GameObject finger = Node("Finger", parent);
        Node("Sprite", Node("Hand", finger.transform).transform, typeof(Image)).AddComponent<Animator>();
        return finger;
    }

    /// <summary>
    /// Only Image or Text is added for graphic, and any other type adds nothing. A null parent
    /// leaves the object at the top level, which is how roots and prefabs are made.
    /// </summary>
    static GameObject Node(string name, Transform parent, System.Type graphic = null)
    {
        GameObject node = new GameObject(name);
        if (parent != null)
            node.transform.SetParent(parent);
        if (graphic == typeof(Image))
            node.AddComponent<Image>();
        else if (graphic == typeof(Text))
            node.AddComponent<Text>();
        return node;
    }

    /// <summary>
    /// type_not_selected means fixed text; any other WordList value adds a TextLocalization that
    /// targets this Text.
    /// </summary>
    static Text Label(Transform parent, string name, string text, WordList word = WordList.type_not_selected)
    {
        Text label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        if (word != WordList.type_not_selected)
        {
            TextLocalization localization = label.gameObject.AddComponent<TextLocalization>();
            localization.TargetText = label;
            localization.WordType = word;
        }
        return label;
    }

    /// <summary>
    /// Adds OnlineColor to the graphic's own object, bound to that graphic and that colour type.
    /// </summary>
    static void Colored(Graphic graphic, ColorType type)
    {
        OnlineColor color = graphic.gameObject.AddComponent<OnlineColor>();
        color.Graphic = graphic;
        color.ColorType = type;
    }

    // A window: an Animator that plays "Open" and "Close" on the events that open and close it.
    static GameObject Window(Transform parent, string name, SubscriptionType open, SubscriptionType close)
    {
        GameObject window = Node(name, parent);
        // Being in Windows puts the window in Show's list and in Build's final open and close
        // pass.
        Windows.Add(window.AddComponent<Animator>());
        Receiver(window, open, "Open");
        Receiver(window, close, "Close");
        return window;
    }

    /// <summary>
    /// One object can hold several receivers, each for its own event; the receiver is returned so
    /// callers can set ManualRegistration.
    /// </summary>
    static AnimationCallReceiver Receiver(GameObject owner, SubscriptionType subscription, string animation)
    {
        AnimationCallReceiver receiver = owner.AddComponent<AnimationCallReceiver>();
        receiver.Subscription = subscription;
        receiver.AnimationName = animation;
        return receiver;
    }
}
