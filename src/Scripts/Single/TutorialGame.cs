/*
 * Drives a tutorial hand graphic that hints at where to tap. Awake loads the "Finger" prefab from
 * Resources, places it under the object named "Canvas" and hides it. StartGameTutorial shows the
 * hand in its idle pose. The two active area handlers then switch its Animator between tap, idle
 * and point poses by TutorialPhase. Their paired flags make enter and exit alternate, so repeated
 * calls of the same handler fire one trigger.
 */
using UnityEngine;

public class TutorialGame : MonoBehaviour
{
    public bool TutorialIsStarted;

    /// <summary>
    /// Both flags start false, so the first call of either handler can take effect.
    /// </summary>
    private bool CalledEnterActive;
    private bool CalledExitActive;
    private GameObject Finger;
    private Animator FingerAnimator;
    public GameTutorialPhases TutorialPhase;


    private void Awake()
    {
        // Throws if Resources holds no "Finger" prefab or the scene has no object named "Canvas",
        // since the results are used without checks.
        Finger = Instantiate(Resources.Load("Finger")) as GameObject;
        Transform tr = Finger.transform;
        tr.SetParent(GameObject.Find("Canvas").transform);

        // Resets scale, position and rotation after reparenting so the hand sits at the canvas
        // origin.
        tr.localScale = Vector3.one;
        tr.localPosition = Vector3.zero;
        tr.localEulerAngles = Vector3.zero;

        // Offsets the first child by (13, -37) so the visible hand sits off its parent's origin.
        // Its own first child must carry the Animator that the triggers use.
        tr.GetChild(0).localPosition = new Vector3(13f, -37f, 0f);
        FingerAnimator = tr.GetChild(0).GetChild(0).GetComponent<Animator>();

        Finger.SetActive(false);
    }


    /// <summary>
    /// Must run after Awake, because it relies on Finger and FingerAnimator created there. The
    /// trigger names must match parameters in the prefab's Animator controller.
    /// </summary>
    public void StartGameTutorial()
    {
        Finger.SetActive(true);
        TutorialIsStarted = true;
        FingerAnimator.SetTrigger("Idle");
    }

    private void Update()
    {
        if (TutorialIsStarted)
        {
        }
    }

    /// <summary>
    /// Plays the tap pose only in StartScreen or Interaction2, and only if the previous effective
    /// call was an exit. Setting CalledExitActive to false arms the next exit.
    /// </summary>
    private void OnActiveAreaEnter()
    {
        if (!CalledEnterActive)
        {
            if (TutorialPhase == GameTutorialPhases.StartScreen ||
                TutorialPhase == GameTutorialPhases.Interaction2)
            {
                CalledEnterActive = true;
                CalledExitActive = false;
                ShowTappingFinger();
            }
        }
    }

    /// <summary>
    /// Handles StartScreen, Interaction2 and RedAreaWindow. In RedAreaWindow it points left; in the
    /// other two it returns to idle. Clearing CalledEnterActive re-arms the enter handler. Entering
    /// does not fire in RedAreaWindow, so there the exit handler fires once until an enter in
    /// another phase re-arms it.
    /// </summary>
    private void OnActiveAreaExit()
    {
        if (!CalledExitActive)
        {
            if (TutorialPhase == GameTutorialPhases.StartScreen ||
                TutorialPhase == GameTutorialPhases.Interaction2 ||
                TutorialPhase == GameTutorialPhases.RedAreaWindow)
            {
                if (TutorialPhase != GameTutorialPhases.RedAreaWindow)
                {
                    ShowIdleFinger();
                }
                else
                {
                    ShowRedAreaInfoWindow();
                }

                CalledExitActive = true;
                CalledEnterActive = false;
            }
        }
    }


    private void ShowTappingFinger()
    {
        FingerAnimator.SetTrigger("Fast_tap_2");
    }

    private void ShowIdleFinger()
    {
        FingerAnimator.SetTrigger("Idle");
    }

    private void ShowRedAreaInfoWindow()
    {
        FingerAnimator.SetTrigger("Point_left");
    }
}
