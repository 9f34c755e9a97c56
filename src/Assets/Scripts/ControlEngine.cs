/*
 * Runs a timing game: each frame it spins the current circle's character and, on a tap, checks
 * whether the character's angle falls inside the circle's active arc. A hit goes through
 * MoveToNext, which raises OnCircleDone so the loaded scheme can score and reassign slots. It then
 * slides every circle toward its slot while input pauses. A miss ends the game through
 * GameManager. The static events link the engine to one SchemeBase subclass chosen by LoadScheme,
 * which must run before LoadFirstCircles or Restart. Restart and EndGame clear all circles and
 * reset the score.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System;

/// <summary>
/// Closed is set in Start and EndGame, GameOver on a missed tap, and Transition by the scheme when
/// a circle is completed.
/// </summary>
public enum ControlState
{
    Closed = 0,
    GameOver = 1,
    Transition = 2,
    Waiting = 3,
}

public enum ControlScheme
{
    Classic_scheme = 0,
    Telegraph_scheme = 1,
    Fixed_scheme = 2,
}

public class ControlEngine : MonoBehaviour
{
    /// <summary>
    /// Scheme whose four handlers are attached to the static events; its Speed also sets how fast
    /// Update rotates the current character.
    /// </summary>
    public SchemeBase CurrentScheme;
    public ControlState CurrentState = ControlState.Closed;
    /// <summary>
    /// Every live SpawnBlock. The scheme gives each a PositionID slot, and TransitionHandler slides
    /// each toward the matching static position. Entries can become null after Destroy, so loops
    /// over the list check for null.
    /// </summary>
    public List<SpawnBlock> AllCircles = new List<SpawnBlock>();
    public Text PassedCirclesText, PlayerMoneyText;
    private Transform GameoverWindow;
    [HideInInspector]
    public GameObject AddMoneyTextResource; 
    public Transform MoneyText;
    /// <summary>
    /// Master gate: while false, the character stops rotating, taps are ignored and ActiveContains
    /// is not refreshed. EndTransition clears it for the first half of each slide.
    /// </summary>
    public bool WaitingForInput;
    bool _activeContains;
    int _doneCircleCount;
    /// <summary>
    /// Grace flag: TurnOnGameover keeps it false for 0.9 s after a start or restart. While it is
    /// false every tap is ignored, not only misses.
    /// </summary>
    public bool CanGameover;
    /// <summary>
    /// Length in seconds of the slide between slots; input returns at its midpoint.
    /// </summary>
    private float transitionDuration = 0.3F;
    public SpawnBlock CurrentCircle;
    float t;
    /// <summary>
    /// Static, so subscriptions outlive any single engine instance; LoadScheme swaps a scheme's
    /// handlers in and out. They are raised directly, so a scheme must be loaded before
    /// LoadFirstCircles, a completed circle or any ActiveContains change.
    /// </summary>
    public static event EventHandler OnFirstCircleSpawnRequest;
    public static event EventHandler OnCircleDone;
    public static event EventHandler OnActiveAreaEnter;
    public static event EventHandler OnActiveAreaExit;
    /// <summary>
    /// Raises OnActiveAreaEnter or OnActiveAreaExit only when the value changes, and before storing
    /// it, so handlers still read the old value. Because Update recomputes it every frame, the
    /// scheme gets one enter as the character sweeps into the arc and one exit as it leaves.
    /// </summary>
    public bool ActiveContains
    {
        get
        {
            return _activeContains;
        }
        set
        {
            if (_activeContains != value)
            {
                if (value)
                    OnActiveAreaEnter(this, new EventArgs());
                else
                    OnActiveAreaExit(this, new EventArgs());
            }
           
            _activeContains = value;
        }
    }
    /// <summary>
    /// Setting any multiple of ten, including the 0 written by Restart and EndGame, calls
    /// ScoreStepColorChangeVoid(true): going from 9 to 10 triggers it, 10 to 11 does not.
    /// </summary>
    public int DoneCircleCount
    {
        get
        {
            return _doneCircleCount;
        }
        set
        {
            _doneCircleCount = value;
            if (value % 10 == 0)
            {
                GameManager.Instance.ScoreStepColorChangeVoid(true);
            }
        }
    }
    /// <summary>
    /// Slot positions in local space, set in Start: First (0,-40,0), Zero 1000 below it at
    /// (0,-1040,0), Second (0,260,0) and Third (0,660,0). None equals Vector3.zero, which
    /// TransitionHandler treats as no target.
    /// </summary>
    public static Vector3 ZeroPosition;
    public static Vector3 FirstPosition, SecondPosition;
    public static Vector3 ThirdPosition;
    /// <summary>
    /// Assigned in Start; CheckPlayerForContains and Classic_scheme read it, so neither may run
    /// before this object's Start.
    /// </summary>
    public static ControlEngine Instance;
    void Start()
    {
        Instance = this;
        FirstPosition = new Vector3(0, -40, 0);
        ZeroPosition = FirstPosition - new Vector3(0, 1000, 0);
        SecondPosition = FirstPosition + new Vector3(0, 300, 0);
        ThirdPosition = SecondPosition + new Vector3(0, 400, 0);
        GameoverWindow = GameObject.Find("Canvas/Gameover Window").transform;
        CurrentState = ControlState.Closed;
        audioSource = GetComponent<AudioSource>();
        // Shows the stored balance at once, so ShopSystem.Instance must already exist here.
        PlayerMoneyText.text = ShopSystem.Instance.PlayerMoneyCount.ToString();
        AddMoneyTextResource = (GameObject)Resources.Load("AddMoneyText");
    }
    /// <summary>
    /// Each frame while waiting for input in the Game window, spins the current character and
    /// handles at most one tap. A hit inside the active arc (child 2 of the circle's first child)
    /// completes the circle. A hit also inside child 3, when a BonusArea exists and the bonus is
    /// active, pays a coin. A miss ends the game.
    /// </summary>
    void Update()
    {
        if(WaitingForInput && GameManager.Instance.CurrentWindow == Windows.Game)
        {
            // Negative z rotation at Speed degrees per second: at Speed 150 and 60 frames per
            // second the character moves 2.5 degrees a frame.
            CurrentCircle.characterTransform.Rotate(0, 0, -CurrentScheme.Speed * Time.deltaTime,Space.Self);

            if (CanGameover)
            {
                // Presses while the pointer is in the lowest 16% of the screen height are ignored.
                if(Input.mousePosition.y > Screen.height * 0.16F)
                {
                    if(Application.isMobilePlatform)
                    {
                        // Mobile: only the first touch counts, on the frame it begins and more
                        // than 100 pixels above the bottom edge.
                        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
                        {
                            if (Input.touches[0].position.y > 100)
                            {
                                // Sets ActiveContains from the angle at the moment of the tap,
                                // which may fire an enter or exit event before the result is acted
                                // on.
                                ActiveContains = CheckPlayerForContains(CurrentCircle.characterTransform.localEulerAngles.z, CurrentCircle.circleTransform.GetChild(0).GetChild(2));

                                if (ActiveContains)
                                {
                                    // The bonus arc is tested only when the circle has a child
                                    // named BonusArea; it is then read by index 3.
                                    if (CurrentCircle.circleTransform.GetChild(0).FindChild("BonusArea") != null)
                                    {
                                        float angle = CurrentCircle.characterTransform.localEulerAngles.z;
                                        if (CheckPlayerForContains(angle, CurrentCircle.circleTransform.GetChild(0).GetChild(3)))
                                        {
                                            if (CurrentCircle.IsBonusActive())
                                                AddMoney();
                                        }
                                    }
                                    MoveToNext();
                                }
                                else
                                {
                                    // Miss: input stops, GameManager handles game over, and the
                                    // game-over window moves to the end of its parent so it draws
                                    // over everything.
                                    CurrentState = ControlState.GameOver;
                                    StopCoroutine(EndTransition());
                                    WaitingForInput = false;
                                    GameManager.Instance.GameOver();
                                    GameoverWindow.SetAsLastSibling();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Desktop: a left mouse press, ignored within 100 pixels of the top edge.
                        if (Input.GetKeyDown(KeyCode.Mouse0))
                        {
                            if(Input.mousePosition.y < Screen.height - 100)
                            {
                                ActiveContains = CheckPlayerForContains(CurrentCircle.characterTransform.localEulerAngles.z, CurrentCircle.circleTransform.GetChild(0).GetChild(2));

                                if (ActiveContains)
                                {
                                    if (CurrentCircle.circleTransform.GetChild(0).FindChild("BonusArea") != null)
                                    {
                                        float angle = CurrentCircle.characterTransform.localEulerAngles.z;
                                        if (CheckPlayerForContains(angle, CurrentCircle.circleTransform.GetChild(0).GetChild(3)))
                                        {
                                            if (CurrentCircle.IsBonusActive())
                                                AddMoney();
                                        }
                                    }
                                    MoveToNext();
                                }
                                else
                                {
                                    CurrentState = ControlState.GameOver;
                                    StopCoroutine(EndTransition());
                                    WaitingForInput = false;
                                    GameManager.Instance.GameOver();
                                    GameoverWindow.SetAsLastSibling();
                                }
                            }
                        }
                    }
                }
            }
        }

        // UI draws later siblings on top, so the counters are pushed to the end every frame to
        // stay above circles added since.
        PassedCirclesText.transform.SetAsLastSibling();
        PlayerMoneyText.transform.SetAsLastSibling();

        // Refreshes the arc test every frame so the scheme's enter and exit handlers follow the
        // rotating character even without a tap; after a hit this already measures the next
        // circle.
        if (WaitingForInput && GameManager.Instance.CurrentWindow == Windows.Game)
            ActiveContains = CheckPlayerForContains(CurrentCircle.characterTransform.localEulerAngles.z, CurrentCircle.circleTransform.GetChild(0).GetChild(2));
    }
    /// <summary>
    /// Attaches the current scheme's handlers; LoadScheme detaches the previous ones first, so
    /// handlers are not doubled.
    /// </summary>
    void SubscribeSchemeToEvents()
    {
        OnFirstCircleSpawnRequest += CurrentScheme.OnFirstCircleSpawnRequest;
        OnCircleDone += CurrentScheme.OnCircleDone;
        OnActiveAreaEnter += CurrentScheme.OnActiveAreaEnter;
        OnActiveAreaExit += CurrentScheme.OnActiveAreaExit;
    }
    /// <summary>
    /// The subscribed scheme fills AllCircles and sets CurrentCircle in response.
    /// </summary>
    public void LoadFirstCircles()
    {
        OnFirstCircleSpawnRequest(this,new EventArgs());
    }
    /// <summary>
    /// Removes and destroys circles that have come within 50 units of ZeroPosition.
    /// </summary>
    void DestroyOldCircles()
    {
        for (int i = 0; i < AllCircles.Count;i++)
        {
            Transform currentCircle = AllCircles[i].transform;
            if (Vector3.Distance(currentCircle.localPosition, ZeroPosition) < 50)
            {
                AllCircles.Remove(AllCircles.FirstOrDefault(x => x.transform == currentCircle));
                Destroy(currentCircle.gameObject);
            }
        }
    }
    /// <summary>
    /// Recolors the circle's Image components by GameObject name from the current ColorResource.
    /// Inactive children are included, and images with other names keep their color.
    /// </summary>
    public void LoadActiveColors(Transform circle_root)
    {
        Image[] ImagesInBlock = circle_root.GetComponentsInChildren<Image>(true);
        for (int i = 0; i < ImagesInBlock.Length; i++)
        {
            if (ImagesInBlock[i] != null)
            {
                ColorResource col = GameManager.Instance.CurrentColorResource;
                switch (ImagesInBlock[i].gameObject.name)
                {
                    case "Off_background":
                        ImagesInBlock[i].color = col.ActiveCircleBackgroundColor;
                        break;
                    case "Off":
                        ImagesInBlock[i].color = col.ActiveCircleBackgroundBorder;
                        break;
                    case "On_blue_children":
                        ImagesInBlock[i].color = col.ActiveCircleActiveArea;
                        break;
                    case "ConnectionLine":
                        ImagesInBlock[i].color = col.CircleConnectionLineColor;
                        break;
                    case "Line":
                        ImagesInBlock[i].color = col.ActiveCircleCharacterLineColor;
                        break;
                    case "Center":
                        ImagesInBlock[i].color = col.ActiveCircleCharacterCenterColor;
                        break;
                    case "Active":
                        ImagesInBlock[i].color = col.ActiveCircleCharacterActive;
                        break;
                }
            }
        }
    }
    bool MovingToNext;
    /// <summary>
    /// Order matters: OnCircleDone lets the scheme reassign slots and stamp every circle's
    /// StartPosition and StartTime. Only then does EndTransition start the slide that lerps from
    /// those values.
    /// </summary>
    public void MoveToNext()
    {
        MovingToNext = true;
        OnCircleDone(this, new EventArgs());
        StopCoroutine("TransitionHandler");
        AnimationManager.Instance.Transition();
        StartCoroutine(EndTransition());
        MovingToNext = false;
    }
    [HideInInspector]
    public AudioSource audioSource;
    public AudioClip DoneClip, BonusClip;
    /// <summary>
    /// Pays one coin for a bonus hit: shows a popup under the Canvas that is destroyed after 3 s,
    /// raises the balance by one, refreshes the label, plays BonusClip and saves the new balance.
    /// </summary>
    public void AddMoney()
    {
        GameObject addMoneyText = Instantiate(AddMoneyTextResource);
        addMoneyText.transform.SetParent(GameObject.Find("Canvas").transform);

        // The popup goes to the prefab's own world position with z flattened to 0. Its scale is
        // reset because reparenting keeps the world scale.
        Vector3 pos = AddMoneyTextResource.transform.position;
        pos.z = 0;
        addMoneyText.transform.position = pos;
        addMoneyText.transform.localScale = Vector3.one;

        addMoneyText.GetComponent<AnimationCallReceiver>().Register();
        addMoneyText.GetComponent<AnimationCallReceiver>().PlayAnimation(null, null);

        GameObject.DestroyObject(addMoneyText, 3);

        MoneyText.SetAsLastSibling();
        ShopSystem.Instance.PlayerMoneyCount++;
        PlayerMoneyText.text = ShopSystem.Instance.PlayerMoneyCount.ToString();
        PlayerMoneyText.transform.SetAsLastSibling();

        audioSource.PlayOneShot(BonusClip);

        SafeSave.SaveSettings(ShopSystem.Instance.PlayerMoneyCount);
    }
    /// <summary>
    /// Tests whether a player angle lies in an arc. The arc starts at checkTransform's local z
    /// rotation and spans 360 times the fillAmount of the Image on its first child; arcs that pass
    /// 360 are split into two ranges. It is always false unless the engine is waiting for input in
    /// the Game window.
    /// </summary>
    static bool CheckPlayerForContains(float playerRotationZ,Transform checkTransform)
    {
        if (Instance.WaitingForInput && GameManager.Instance.CurrentWindow == Windows.Game)
        {
            float angle0 = checkTransform.localEulerAngles.z;
            float fillAmount = checkTransform.GetChild(0).GetComponent<Image>().fillAmount;
            float angle1 = angle0 + 360 * fillAmount;
            bool isOver360 = false;

            // Example: start 300 and fill 0.25 give an end of 390, which wraps to 30. The ranges
            // are then [300,360] and [0,30], so a player at 10 is inside. Start 90 with the same
            // fill gives one range, [90,180]. An end of exactly 360 does not wrap.
            if (angle1 > 360)
            {
                angle1 -= 360;
                isOver360 = true;
            }

            float[,] contains_range = new float[2, 2];

            contains_range[0, 0] = angle0;
            if (isOver360)
                contains_range[0, 1] = 360;
            else
                contains_range[0, 1] = angle1;
            // The second range is only consulted when the arc wraps.
            contains_range[1, 0] = 0;
            if (angle1 < angle0)
                contains_range[1, 1] = angle1;

            if (isOver360)
            {
                if (playerRotationZ >= contains_range[0, 0] && playerRotationZ <= contains_range[0, 1] ||
                    playerRotationZ >= contains_range[1, 0] && playerRotationZ <= contains_range[1, 1])
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (playerRotationZ >= contains_range[0, 0] && playerRotationZ <= contains_range[0, 1])
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Grace period after a start or restart: taps are ignored for 0.9 s.
    /// </summary>
    public IEnumerator TurnOnGameover()
    {
        CanGameover = false;
        yield return new WaitForSeconds(0.9F);
        CanGameover = true;
        StopCoroutine(TurnOnGameover());
        yield break;
    }
    /// <summary>
    /// Blocks input during the first half of the slide (0.15 s with the default 0.3 s duration) and
    /// restores it at the midpoint while TransitionHandler moves the circles.
    /// </summary>
    IEnumerator EndTransition()
    {
        t = 0;
        WaitingForInput = false;
        StartCoroutine(TransitionHandler(transitionDuration));
        yield return new WaitForSeconds(0.5F * transitionDuration);
        WaitingForInput = true;
        yield return new WaitForSeconds(0.5F * transitionDuration);
        yield break;
    }
    /// <summary>
    /// Slides every circle from its StartPosition toward the slot named by its PositionID over time
    /// seconds. With local false it relies on the scheme having stamped StartPosition and
    /// StartTime; with local true it stamps them itself.
    /// </summary>
    IEnumerator TransitionHandler(float time, bool local = false)
    {
        float lerp = 0;
        if (local)
            for (int i = 0; i < AllCircles.Count; i++)
            {
                AllCircles[i].StartPosition = AllCircles[i].transform.localPosition;
                AllCircles[i].StartTime = Time.time;
            }

        // lerp is shared and recomputed from each circle's StartTime in turn. Because the scheme
        // stamps all circles with the same time, they move together. Example: 0.15 s into a 0.3 s
        // slide lerp is 0.5. The loop ends once lerp exceeds 1.
        while (lerp<=1)
        {
            while (MovingToNext)
                yield return new WaitForEndOfFrame();
            for (int i = 0; i < AllCircles.Count; i++)
            {
                while (MovingToNext)
                    yield return new WaitForEndOfFrame();
                // A destroyed entry is dropped, and the pass restarts on the next frame.
                if (AllCircles[i] == null)
                {
                    AllCircles.RemoveAt(i);
                    break;
                }
                Transform currentCircle = AllCircles[i].transform;
                SpawnBlock.SBPosition positionID = AllCircles[i].PositionID;
                Vector3 LastCircleTargetPosition = Vector3.zero;
                
                if (positionID == SpawnBlock.SBPosition.Zero)
                    LastCircleTargetPosition = ZeroPosition;
                else if (positionID == SpawnBlock.SBPosition.First)
                    LastCircleTargetPosition = FirstPosition;
                else if (positionID == SpawnBlock.SBPosition.Second)
                    LastCircleTargetPosition = SecondPosition;
                else if (positionID == SpawnBlock.SBPosition.Third)
                    LastCircleTargetPosition = ThirdPosition;
                else if (positionID == SpawnBlock.SBPosition.Destroy)
                {
                    LastCircleTargetPosition = ZeroPosition;
                    Destroy(currentCircle.gameObject,2);
                }
                // Any other PositionID leaves the target at zero, so such a circle is not moved.
                if (LastCircleTargetPosition != Vector3.zero)
                {
                    currentCircle.localPosition = Vector3.Lerp(AllCircles[i].StartPosition, LastCircleTargetPosition,lerp);
                    if(lerp < 1)
                    {
                        lerp = (Time.time - AllCircles[i].StartTime) / time;
                    }
                    else
                    {
                        // Past the end of the slide, the circle is placed exactly on its slot.
                        currentCircle.localPosition = LastCircleTargetPosition;
                    }
                }
            }
            yield return new WaitForEndOfFrame();
        }
        
        yield break;
    }
    /// <summary>
    /// Starts a new run: destroys every circle, restarts the grace period and zeroes the score,
    /// which also fires the color-step call. It then has the scheme spawn the first circles and
    /// switches the window to Game. A scheme must already be loaded.
    /// </summary>
    public void Restart()
    {
        for (int i = 0; i < AllCircles.Count; i++)
        {
            if (AllCircles[i] != null)
                Destroy(AllCircles[i].gameObject);
        }
        AllCircles.Clear();
        CurrentCircle = null;
        CanGameover = false;
        StartCoroutine(TurnOnGameover());
        DoneCircleCount = 0;
        PassedCirclesText.transform.SetAsLastSibling();
        PassedCirclesText.text = DoneCircleCount.ToString();
        Instance.LoadFirstCircles();
        WaitingForInput = true;
        GameManager.Instance.CurrentWindow = Windows.Game;
    }
    /// <summary>
    /// Same cleanup as Restart without respawning; leaves the state Closed and returns to the Menu
    /// window.
    /// </summary>
    public void EndGame()
    {
        for (int i = 0; i < AllCircles.Count; i++)
        {
            if (AllCircles[i] != null)
                Destroy(AllCircles[i].gameObject);
        }
        AllCircles.Clear();
        CurrentCircle = null;
        CanGameover = false;
        DoneCircleCount = 0;
        CurrentState = ControlState.Closed;
        GameManager.Instance.CurrentWindow = Windows.Menu;
    }
    /// <summary>
    /// Detaches the previous scheme's handlers before attaching the new ones, so a switch never
    /// leaves both subscribed. Classic_scheme is found on a child named Classic_level.
    /// </summary>
    public void LoadScheme(ControlScheme schemeType)
    {
        if (CurrentScheme != null)
        {
            OnFirstCircleSpawnRequest -= CurrentScheme.OnFirstCircleSpawnRequest;
            OnCircleDone -= CurrentScheme.OnCircleDone;
            OnActiveAreaEnter -= CurrentScheme.OnActiveAreaEnter;
            OnActiveAreaExit -= CurrentScheme.OnActiveAreaExit;
        }
        if (schemeType == ControlScheme.Classic_scheme)
        {
            CurrentScheme = transform.FindChild("Classic_level").GetComponent<Classic_scheme>();
            SubscribeSchemeToEvents();
        }
    }
}
