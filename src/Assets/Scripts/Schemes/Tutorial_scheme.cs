/*
 * Runs the tutorial version of the circle game through ControlEngine callbacks, and all game state
 * lives on the engine passed as sender. The first spawn request activates the first circle. Each
 * finished circle then either moves to that circle's next shape or promotes the next circle in
 * line. Entering or leaving the active area changes Speed and switches the guiding finger between
 * tapping and idle animations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_scheme : SchemeBase
{
    private Transform ThisTransform;

    public Transform Finger;
    private Animator FingerAnimator;
    private Transform FingerMoveTransform;

    private void Awake()
    {
        ThisTransform = transform;

        // The finger must nest as Finger, then a mover child, then an animated grandchild; any
        // other hierarchy makes these GetChild calls fail before the animator is cached.
        FingerAnimator = Finger.GetChild(0).GetChild(0).GetComponent<Animator>();
        FingerMoveTransform = Finger.GetChild(0);
        // Fixed offset of the finger inside its parent, set once before the idle animation starts.
        FingerMoveTransform.localPosition = new Vector3(13f, -37f, 0f);
        ShowIdleFinger();
    }

    private void Update()
    {
        // Later siblings in a UI hierarchy draw on top, so moving the finger last every frame
        // keeps it above objects added after it.
        Finger.SetAsLastSibling();
    }

    private void ShowTappingFinger()
    {
        FingerAnimator.SetTrigger("Fast_tap_2");
    }

    private void ShowIdleFinger()
    {
        FingerAnimator.SetTrigger("Idle");
    }

    public override void OnFirstCircleSpawnRequest(object sender, EventArgs e)
    {
        // The sender must be the ControlEngine itself; any other sender makes this cast throw.
        ControlEngine engine = (ControlEngine)sender;

        // The tutorial always begins on the first circle in AllCircles, using that circle's first
        // shape and character.
        engine.CurrentCircle = engine.AllCircles[0];

        engine.CurrentCircle.circleTransform = engine.CurrentCircle.Shapes[0];
        engine.CurrentCircle.characterTransform = engine.CurrentCircle.Characters[0];

        engine.WaitingForInput = true;
        engine.LoadActiveColors(engine.CurrentCircle.circleTransform);

        // The coroutine runs on this component, so it stops if this object is disabled or
        // destroyed.
        StartCoroutine(engine.TurnOnGameover());
    }

    public override void OnCircleDone(object sender, EventArgs e)
    {
        ControlEngine engine = (ControlEngine)sender;
        // The count rises before any branching, so the first finished circle gives 1 and the score
        // text set below shows the new total.
        engine.DoneCircleCount++;
        engine.CurrentState = ControlState.Transition;
        engine.WaitingForInput = false;
        // Advancing the turn here decides the branch below: a circle with TurnCount 3 keeps its
        // place until CurrentTurn passes 3.
        engine.CurrentCircle.CurrentTurn++;

        if (engine.DoneCircleCount > 0)
        {
            if (engine.CurrentCircle.CurrentTurn > engine.CurrentCircle.TurnCount)
            {
                // The true argument includes inactive children, and the parent's receiver is
                // appended so the whole character plays its done animation.
                List<AnimationCallReceiver> receivers = engine.CurrentCircle.characterTransform.GetComponentsInChildren<AnimationCallReceiver>(true).ToList();
                receivers.Add(engine.CurrentCircle.characterTransform.parent.GetComponent<AnimationCallReceiver>());
                for (int i = 0; i < receivers.Count; i++)
                {
                    receivers[i].PlayAnimation(null, null);
                }

                // Circles shift one slot: the one at Zero is marked for Destroy, the finished one
                // takes Zero, and the one waiting at Second becomes the current circle at First.
                SpawnBlock oldCircle = engine.AllCircles.FirstOrDefault(x => x.PositionID == SpawnBlock.SBPosition.Zero);
                if (oldCircle != null)
                {
                    oldCircle.PositionID = SpawnBlock.SBPosition.Destroy;
                }

                engine.CurrentCircle.PositionID = SpawnBlock.SBPosition.Zero;
                engine.CurrentCircle = engine.AllCircles.FirstOrDefault(x => x.PositionID == SpawnBlock.SBPosition.Second);
                engine.CurrentCircle.PositionID = SpawnBlock.SBPosition.First;

                // The promoted circle starts on its first shape and character; its CurrentTurn is
                // not reset here.
                engine.CurrentCircle.circleTransform = engine.CurrentCircle.Shapes[0];
                engine.CurrentCircle.characterTransform = engine.CurrentCircle.Characters[0];

                int spawnCount = 1;
                float spawnTime = 0.02f;
                bool destroyOld = false;
                SpawnObjectType spawnType = SpawnObjectType.SingleCircle;
                if (engine.DoneCircleCount == 1 || engine.DoneCircleCount == 2)
                {
                    spawnCount = 1;
                }
                else if (engine.DoneCircleCount == 3 || engine.DoneCircleCount == 4)
                {
                    spawnCount = 10;
                }
                else if (engine.DoneCircleCount == 5 || engine.DoneCircleCount == 6)
                {
                    spawnCount = 24;
                }
                else if (engine.DoneCircleCount == 7)
                {
                    spawnCount = 3;
                    spawnTime = 0.5f;
                    destroyOld = true;
                }
                else if (engine.DoneCircleCount == 8)
                {
                    spawnCount = 3;
                    spawnTime = 0.3f;
                    destroyOld = true;
                }
                else if (engine.DoneCircleCount == 9)
                {
                    spawnCount = 3;
                    spawnTime = 0.05f;
                    destroyOld = true;
                }
                else if (engine.DoneCircleCount == 10 || engine.DoneCircleCount == 11 || engine.DoneCircleCount == 12)
                {
                    spawnType = SpawnObjectType.ThreeTurnCircles;
                }
            }
            else
            {
                List<AnimationCallReceiver> receivers = engine.CurrentCircle.characterTransform.GetComponentsInChildren<AnimationCallReceiver>(true).ToList();
                receivers.Add(engine.CurrentCircle.characterTransform.parent.GetComponent<AnimationCallReceiver>());
                for (int i = 0; i < receivers.Count; i++)
                {
                    receivers[i].PlayAnimation(null, null);
                }

                // Turn n maps to index n-1, so after the increment turn 2 shows Shapes[1] and
                // Characters[1].
                engine.CurrentCircle.circleTransform = engine.CurrentCircle.Shapes[engine.CurrentCircle.CurrentTurn - 1];
                engine.CurrentCircle.characterTransform = engine.CurrentCircle.Characters[engine.CurrentCircle.CurrentTurn - 1];
            }
        }

        // Colours are reloaded from whichever shape is now active, whether the circle advanced or
        // only changed shape.
        engine.LoadActiveColors(engine.CurrentCircle.circleTransform);
        engine.PassedCirclesText.text = engine.DoneCircleCount.ToString();

        // Every remaining circle records its current position and the time as a new starting
        // point, and null slots are skipped.
        for (int i = 0; i < engine.AllCircles.Count; i++)
        {
            if (engine.AllCircles[i] != null)
            {
                engine.AllCircles[i].StartPosition = engine.AllCircles[i].transform.localPosition;
                engine.AllCircles[i].StartTime = Time.time;
            }
        }
        engine.audioSource.PlayOneShot(engine.DoneClip);
    }

    public override void OnActiveAreaEnter(object sender, EventArgs e)
    {
        // While the shape is inside the active area, Speed drops to 50 and the finger shows the
        // tap prompt.
        Speed = 50;
        ShowTappingFinger();
    }

    public override void OnActiveAreaExit(object sender, EventArgs e)
    {
        ControlEngine engine = (ControlEngine)sender;

        // For the first nine finished circles the speed outside the area is 115; from the tenth it
        // is 70.
        if (engine.DoneCircleCount <= 9)
        {
            Speed = 115;
        }
        else
        {
            Speed = 70;
        }
        ShowIdleFinger();
    }
}
