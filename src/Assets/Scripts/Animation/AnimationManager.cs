/*
 * Broadcasts game-state and window changes as static events, so listeners subscribe through the
 * class without holding a reference to this component. Callers reach the raising methods through
 * Instance. Each public method raises exactly one event through Raise, with this component as
 * sender and a fresh empty EventArgs. Most events come in Open/Close or Enter/Exit pairs, and
 * nothing here enforces their order or pairing. Calls made before this component's Awake find
 * Instance null.
 */
using System;
using UnityEngine;

// Raises the game's animation events: one for each SubscriptionType but None; AnimationCallReceivers play their animation on them.
// OnMoneyAdd is not raised here: ControlEngine.AddMoney registers its AddMoneyText's receiver and plays it itself.
public class AnimationManager : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this. If more than one AnimationManager wakes, the last one to wake is kept.
    /// </summary>
    public static AnimationManager Instance;

    /// <summary>
    /// These events are static, so a subscription belongs to the class rather than to one instance.
    /// A subscription therefore outlives a destroyed AnimationManager until the subscriber removes
    /// it.
    /// </summary>
    public static event EventHandler OnMenuEnter;
    public static event EventHandler OnMenuExit;
    public static event EventHandler OnFirstCircleSpawn;
    public static event EventHandler OnTransition;
    public static event EventHandler OnGameOver;
    public static event EventHandler OnReturnToMenu;
    public static event EventHandler OnGameRestart;
    public static event EventHandler OnMenuWindowOpen;
    public static event EventHandler OnMenuWindowClose;
    public static event EventHandler OnScoreboardWindowOpen;
    public static event EventHandler OnScoreboardWindowClose;
    public static event EventHandler OnShopWindowOpen;
    public static event EventHandler OnShopWindowClose;
    public static event EventHandler OnMoneyAdd;
    public static event EventHandler OnPause;
    public static event EventHandler OnResume;
    public static event EventHandler OnSettingsOpen;
    public static event EventHandler OnSettingsClose;
    public static event EventHandler OnLanguageListOpen;
    public static event EventHandler OnLanguageListClose;
    public static event EventHandler OnItemInfoOpen;
    public static event EventHandler OnItemInfoClose;
    public static event EventHandler OnOpenBuyConfirmWindow;
    public static event EventHandler OnCloseBuyConfirmWindow;
    public static event EventHandler OnGPlayRateWindowOpen;
    public static event EventHandler OnGPlayRateWindowClose;
    public static event EventHandler OnFacebookLikeWindowOpen;
    public static event EventHandler OnFacebookLikeWindowClose;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The event's delegate arrives as a parameter, so the null test and the call use the same
    /// invocation list even if a subscriber unsubscribes meanwhile. A null handler means nobody
    /// subscribed, and nothing happens. Subscribers run synchronously in subscription order, and an
    /// exception in one of them stops the rest and reaches the caller.
    /// </summary>
    void Raise(EventHandler handler)
    {
        if (handler != null)
            handler(this, new EventArgs());
    }

    public void MenuEnter()
    {
        Raise(OnMenuEnter);
    }

    public void MenuExit()
    {
        Raise(OnMenuExit);
    }

    public void FirstCircleSpawn()
    {
        Raise(OnFirstCircleSpawn);
    }

    public void Transition()
    {
        Raise(OnTransition);
    }

    public void GameOver()
    {
        Raise(OnGameOver);
    }

    public void ReturnToMenu()
    {
        Raise(OnReturnToMenu);
    }

    public void GameRestart()
    {
        Raise(OnGameRestart);
    }

    public void MenuWindowOpen()
    {
        Raise(OnMenuWindowOpen);
    }

    public void MenuWindowClose()
    {
        Raise(OnMenuWindowClose);
    }

    public void ScoreboardOpen()
    {
        Raise(OnScoreboardWindowOpen);
    }

    public void ScoreboardClose()
    {
        Raise(OnScoreboardWindowClose);
    }

    public void ShopOpen()
    {
        Raise(OnShopWindowOpen);
    }

    public void ShopClose()
    {
        Raise(OnShopWindowClose);
    }

    public void Pause()
    {
        Raise(OnPause);
    }

    public void Resume()
    {
        Raise(OnResume);
    }

    public void OpenSettings()
    {
        Raise(OnSettingsOpen);
    }

    public void CloseSettings()
    {
        Raise(OnSettingsClose);
    }

    public void OpenLanguageList()
    {
        Raise(OnLanguageListOpen);
    }

    public void CloseLanguageList()
    {
        Raise(OnLanguageListClose);
    }

    public void ItemInfoOpen()
    {
        Raise(OnItemInfoOpen);
    }

    public void ItemInfoClose()
    {
        Raise(OnItemInfoClose);
    }

    public void OpenBuyConfirmWindow()
    {
        Raise(OnOpenBuyConfirmWindow);
    }

    public void CloseBuyConfirmWindow()
    {
        Raise(OnCloseBuyConfirmWindow);
    }

    public void OpenGPlayRateWindow()
    {
        Raise(OnGPlayRateWindowOpen);
    }

    public void CloseGPlayRateWindow()
    {
        Raise(OnGPlayRateWindowClose);
    }

    public void OpenFacebookLikeWindow()
    {
        Raise(OnFacebookLikeWindowOpen);
    }

    public void CloseFacebookLikeWindow()
    {
        Raise(OnFacebookLikeWindowClose);
    }
}
