/*
 * Implements the classic rules behind ControlEngine's events. The first spawn request places two
 * generated blocks in the First and Second slots. Each completed circle raises the score and
 * difficulty. It then either steps a multi-turn block to its next shape, or rotates the slots and
 * resets the incoming block with a new active arc and an optional bonus arc. Entering and leaving
 * the active arc drives a finger-and-text tutorial, shown only while the score lies between
 * TutorialStartPoint and TutorialEndPoint, which also slows the spin.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System;

public class Classic_scheme : SchemeBase
{
    Transform ThisTransform;
    public Transform Finger;
    public Text TutorialText;
    Animator FingerAnimator;
    Transform FingerMoveTransform;
    public Transform Tutorial_texts;
    public GameObject currentActiveText;
    // Use this for initialization
    void Awake()
    {
        SchemeType = ControlScheme.Classic_scheme;
        ThisTransform = transform;
        // The Animator sits two levels below Finger, and its first child is the part that gets
        // moved; the finger starts idle and hidden.
        FingerAnimator = Finger.GetChild(0).GetChild(0).GetComponent<Animator>();
        FingerMoveTransform = Finger.GetChild(0);
        FingerMoveTransform.localPosition = new Vector3(13, -37);
        ShowIdleFinger();
        DisableFinger();
        currentActiveText = null;
    }
    /// <summary>
    /// Grows by one per completed circle while 0.9 to the power Difficulty+1 is above 0.035. It
    /// therefore climbs from 1 and stops at 31, since 0.9^32 is about 0.034. It is passed to
    /// ResetActiveArea for each new block.
    /// </summary>
    public int Difficulty = 1;
    void Update()
    {
        // Keeps the finger drawn above circles added to the same parent.
        Finger.SetAsLastSibling();
    }
    void PointFinger()
    {
        FingerAnimator.SetTrigger("Point_left");
    }
    void ShowTappingFinger()
    {
        FingerAnimator.SetTrigger("Fast_tap_2");
    }
    void ShowIdleFinger()
    {
        FingerAnimator.SetTrigger("Idle");
    }
    public void DisableFinger()
    {
        Finger.gameObject.SetActive(false);
    }
    void EnableFinger()
    {
        Finger.gameObject.SetActive(true);
    }
    /// <summary>
    /// Score at which a three-turn block is requested; -1 until the first multiple of ten. At each
    /// multiple of ten it becomes that score plus 0 to 7, so at 20 it lands between 20 and 27.
    /// </summary>
    public int ThreeTurnCircleSpawnTime = -1;
    /// <summary>
    /// Tutorial window bounds, both inclusive. With both at -1 the window never matches, since the
    /// score starts at 0.
    /// </summary>
    public int TutorialStartPoint = -1;
    public int TutorialEndPoint = -1;
    /// <summary>
    /// Opens the tutorial window [startPoint, startPoint+duration], so 0 and 3 cover scores 0
    /// through 3, and hides every tip. Index 0 is skipped because GetComponentsInChildren returns
    /// Tutorial_texts itself first; the parent check limits hiding to direct children.
    /// </summary>
    public void StartTutorial(int startPoint,int duration)
    {
        TutorialStartPoint = startPoint;
        TutorialEndPoint = TutorialStartPoint + duration;

        FingerMoveTransform.localPosition = new Vector3(13, -37);
        Transform[] textObjs = Tutorial_texts.GetComponentsInChildren<Transform>(true);

        for(int i = 1;i<textObjs.Length;i++)
        {
            if (textObjs[i].parent == Tutorial_texts)
            {
                textObjs[i].gameObject.SetActive(false);
            }
        }
        currentActiveText = null;
    }
    /// <summary>
    /// Sets up a run: adds the generated blocks, makes the first one current and places it in First
    /// and the second in Second, so LoadCircles must return at least two. Multi-shape blocks start
    /// on their first shape and character. It also recolors, resets Difficulty and starts the 0.9 s
    /// grace period on this object.
    /// </summary>
    public override void OnFirstCircleSpawnRequest(object sender, EventArgs e)
    {
        ControlEngine Engine = (ControlEngine)sender;
        List<SpawnBlock> outputs = CircleGeneratorStatic.LoadCircles();
        Engine.AllCircles.AddRange(outputs);
        Engine.CurrentCircle = Engine.AllCircles[0];

        if(Engine.CurrentCircle.Type != SpawnObjectType.SingleCircle)
        {
            Engine.CurrentCircle.circleTransform = Engine.CurrentCircle.Shapes[0];
            Engine.CurrentCircle.characterTransform = Engine.CurrentCircle.Characters[0];
        }

        Engine.AllCircles[0].ItsTransform.localPosition = ControlEngine.FirstPosition;
        Engine.AllCircles[0].PositionID = SpawnBlock.SBPosition.First;

        Engine.AllCircles[1].ItsTransform.localPosition = ControlEngine.SecondPosition;
        Engine.AllCircles[1].PositionID = SpawnBlock.SBPosition.Second;

        Engine.WaitingForInput = true;

        Engine.LoadActiveColors(Engine.CurrentCircle.circleTransform);
        Difficulty = 1;

        StartCoroutine(Engine.TurnOnGameover());
    }
    /// <summary>
    /// Advances after a hit: scores and raises difficulty. It then either moves a multi-turn block
    /// to its next shape or, when its turns are used up, rotates the slots and prepares the
    /// incoming block. Finally it stamps start positions and time for the slide that MoveToNext
    /// starts after this returns.
    /// </summary>
    public override void OnCircleDone(object sender, EventArgs e)
    {
        ControlEngine Engine = (ControlEngine)sender;

        Engine.DoneCircleCount++;
        Engine.CurrentState = ControlState.Transition;
        Engine.WaitingForInput = false;

        float difficultySpeed = 1;
        for(int i = 0;i<Difficulty+1;i++)
        {
            difficultySpeed *= 0.9F;
        }

        if (difficultySpeed > 0.035F)
        {
            Difficulty++;
        }


        Engine.CurrentCircle.CurrentTurn++;


        if (Engine.DoneCircleCount % 10 == 0)
        {
            if (Engine.DoneCircleCount >= 10)
            {
                // Random.Range with ints excludes the upper bound, so the offset is 0 to 7. With
                // 0, the three-turn block is requested in this same call.
                ThreeTurnCircleSpawnTime = Engine.DoneCircleCount + UnityEngine.Random.Range(0, 8);
            }
        }

        if (Engine.DoneCircleCount > 0)
        {
            

            // The block is finished once CurrentTurn passes TurnCount.
            if (Engine.CurrentCircle.CurrentTurn > Engine.CurrentCircle.TurnCount)
            {
                //далее
                List<AnimationCallReceiver> receivers = Engine.CurrentCircle.characterTransform.GetComponentsInChildren<AnimationCallReceiver>(true).ToList();
                for (int i = 0; i < receivers.Count; i++)
                {
                    receivers[i].PlayAnimation(null, null);
                }
                // Slot rotation: the block that left last time (Zero) jumps straight to Third, the
                // finished block heads to Zero, and the Second block becomes current in First.
                SpawnBlock spawnCircle = Engine.AllCircles.FirstOrDefault(x => x.PositionID == SpawnBlock.SBPosition.Zero);
                if(spawnCircle != null)
                {
                    spawnCircle.PositionID = SpawnBlock.SBPosition.Third;
                    spawnCircle.ItsTransform.localPosition = ControlEngine.ThirdPosition;
                }
                Engine.CurrentCircle.PositionID = SpawnBlock.SBPosition.Zero;
                Engine.CurrentCircle = Engine.AllCircles.FirstOrDefault(x => x.PositionID == SpawnBlock.SBPosition.Second);
                Engine.CurrentCircle.PositionID = SpawnBlock.SBPosition.First;
                Engine.CurrentCircle.circleTransform = Engine.CurrentCircle.Shapes[0];
                Engine.CurrentCircle.characterTransform = Engine.CurrentCircle.Characters[0];

                bool bonusRequire = false;

                // Bonus: a 50% chance, or always on the three-turn score, but never before a score
                // of 5.
                if(UnityEngine.Random.value >= 0.5F || ThreeTurnCircleSpawnTime == Engine.DoneCircleCount)
                {
                    if(ControlEngine.Instance.DoneCircleCount >= 5)
                    {
                        bonusRequire = true;
                    }
                }

                SpawnObjectType requireType = SpawnObjectType.SingleCircle;
                if(ThreeTurnCircleSpawnTime == Engine.DoneCircleCount)
                {
                    requireType = SpawnObjectType.ThreeTurnCircles;
                }

                SpawnBlock targetBlock = null;
                if (requireType == SpawnObjectType.SingleCircle)
                {
                    // The incoming block is taken from Third with the required type, then reset
                    // for the current Difficulty and moved to Second.
                    targetBlock = Engine.AllCircles.FirstOrDefault(x => x.Type == SpawnObjectType.SingleCircle && x.PositionID == SpawnBlock.SBPosition.Third);
                }
                else if (requireType == SpawnObjectType.ThreeTurnCircles)
                {
                    targetBlock = Engine.AllCircles.FirstOrDefault(x => x.Type == SpawnObjectType.ThreeTurnCircles && x.PositionID == SpawnBlock.SBPosition.Third);
                }
                targetBlock.ResetActiveArea(Difficulty);
                targetBlock.SetBonusArea(bonusRequire);
                if(bonusRequire)
                    targetBlock.ResetBonusArea(0.02F);
                targetBlock.ResetCharacter();
                targetBlock.PositionID = SpawnBlock.SBPosition.Second;
            }
            else
            {
                AnimationCallReceiver[] receivers = Engine.CurrentCircle.characterTransform.GetComponentsInChildren<AnimationCallReceiver>(true);
                for (int i = 0; i < receivers.Length; i++)
                {
                    receivers[i].PlayAnimation(this, new EventArgs());
                }
                // Shapes and Characters are indexed by CurrentTurn - 1, so turn 2 uses index 1.
                Engine.CurrentCircle.circleTransform = Engine.CurrentCircle.Shapes[Engine.CurrentCircle.CurrentTurn - 1];
                Engine.CurrentCircle.characterTransform = Engine.CurrentCircle.Characters[Engine.CurrentCircle.CurrentTurn - 1];
            }
        }
        // Brings the block now in Second to the front of its parent.
        Engine.AllCircles.FirstOrDefault(x => x.PositionID == SpawnBlock.SBPosition.Second).ItsTransform.SetAsLastSibling();
        Engine.LoadActiveColors(Engine.CurrentCircle.circleTransform);
        Engine.PassedCirclesText.text = Engine.DoneCircleCount.ToString();

        // TransitionHandler interpolates from these values, so they must be stamped here before
        // MoveToNext starts the slide.
        for (int i = 0; i < Engine.AllCircles.Count; i++)
        {
            if (Engine.AllCircles[i] != null)
            {
                Engine.AllCircles[i].StartPosition = Engine.AllCircles[i].transform.localPosition;
                Engine.AllCircles[i].StartTime = Time.time;
            }
        }

        Engine.audioSource.PlayOneShot(Engine.DoneClip);
    }
    /// <summary>
    /// Inside the tutorial window, slows the spin to 80 while the score is under 15 and shows tip
    /// 1. The finger taps unless the tip shown just before was a bonus tip.
    /// </summary>
    public override void OnActiveAreaEnter(object sender, EventArgs e)
    {
        ControlEngine Engine = (ControlEngine)sender;
        if(Engine.DoneCircleCount >= TutorialStartPoint && Engine.DoneCircleCount <= TutorialEndPoint)
        {
            if (Engine.DoneCircleCount < 15)
            {
                Speed = 80F;
            }
            
            EnableFinger();
            
            if (currentActiveText != null)
            {
                if (!currentActiveText.gameObject.name.Contains("bonus"))
                {
                    ShowTappingFinger();
                }
            }
            else
            {
                ShowTappingFinger();
            }

            SetActiveText(1);
        }
    }
    /// <summary>
    /// Always restores Speed to 150. Inside the window it shows tip 0 and an idle finger back at
    /// its resting spot; outside it hides the finger and every tip.
    /// </summary>
    public override void OnActiveAreaExit(object sender, EventArgs e)
    {
        ControlEngine Engine = (ControlEngine)sender;
        if (Engine.DoneCircleCount >= TutorialStartPoint && Engine.DoneCircleCount <= TutorialEndPoint)
        {
            
            Speed = 150F;

            if(currentActiveText != null)
            {
                ShowIdleFinger();
            }
            
            SetActiveText(0);
            Finger.localPosition = new Vector3(-11.3F, -6.6F);
        }
        else
        {
            Speed = 150F;
            DisableFinger();
            SetActiveText(-1);
        }
    }
    /// <summary>
    /// Keeps at most one tip visible: hides the current one, then shows direct child id of
    /// Tutorial_texts. A negative id only hides.
    /// </summary>
    void SetActiveText(int id)
    {
        if(currentActiveText != null)
        {
            currentActiveText.SetActive(false);
            currentActiveText = null;
        }
        if (id >= 0)
        {
            currentActiveText = Tutorial_texts.GetChild(id).gameObject;
            currentActiveText.SetActive(true);
        }
    }
}
