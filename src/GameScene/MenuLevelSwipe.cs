/*
 * Pages the main menu's levels horizontally by mouse or touch drag, 405 units per page, while the
 * menu window is open. Vector3.one in currentPosition means no drag is in progress;
 * Input.mousePosition has z 0, so a real pointer never equals it. While dragging, the strip
 * follows the pointer. On release, a drag past 15 percent of the screen width changes the page,
 * and the strip eases toward the chosen page.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuLevelSwipe : MonoBehaviour
{
    List<GameObject> SwipeObjects = new List<GameObject>();

    /// <summary>
    /// Page width in local units: page id sits at x = 405 * (1 - id), so page 0 is at 405 and page
    /// 1 at 0.
    /// </summary>
    const float moveStepX = 405f;
    public int CurrentItemID = 0;
    /// <summary>
    /// Highest reachable page index, counted from 0.
    /// </summary>
    public int MaxSwipeID = 1;

    Vector3 currentPosition = Vector3.one;
    public Vector3 deltaPosition = Vector3.zero;
    public Vector2 Delta01Position = Vector3.zero;
    Vector3 lastPosition = Vector3.one;

    public Vector3 MousePosition = Vector3.one;
    public Vector2 ZeroOneMousePosition = Vector2.one;

    public static MenuLevelSwipe Instance;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
	void Start ()
    {
        for (int g = 0, b = transform.GetChild(0).childCount; g < b; g++)
        {
            SwipeObjects.Add(transform.GetChild(0).GetChild(g).gameObject);
        }
        AnimationManager.OnMenuExit += DisableOthers;
        AnimationManager.OnMenuWindowOpen += DisableOthers;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if ((Input.GetKey(KeyCode.Mouse0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)) && GameManager.Instance.CurrentWindow == Windows.Menu)
        {
            if (currentPosition == Vector3.one)
            {
                currentPosition = Input.mousePosition;
                EnableAll();
            }
            lastPosition = Input.mousePosition;
            // The delta is start minus current, so a leftward drag gives a positive x that moves
            // toward the next page.
            deltaPosition = currentPosition - lastPosition;

            // Example: on a screen 1080 pixels wide, a 270-pixel leftward drag gives
            // Delta01Position.x 0.25.
            Delta01Position = MousePositionTo01(deltaPosition, true);

            // The strip stops following when the drag pulls past 15 percent beyond the first or
            // the last page.
            if ((Delta01Position.x < -0.15f && CurrentItemID == 0) == false && (Delta01Position.x > 0.15f && CurrentItemID == MaxSwipeID) == false)
            {
                // The strip follows the finger: page 1 with x 0.25 gives -(405*0 + 405*0.25),
                // which is -101.25.
                transform.GetChild(0).localPosition = new Vector3((((moveStepX * (CurrentItemID * 1f - 1f)) + (moveStepX * Delta01Position.x)) * -1f), 0, 0);
            }
        }
        else
        {
            if (Input.touchCount == 0 || !Input.GetKey(KeyCode.Mouse0))
            {
                if (currentPosition != Vector3.one)
                {
                    //если достаточно сильно были сдвинуты - смена уровня
                    if (Delta01Position.x > 0.15f && MaxSwipeID != CurrentItemID)
                    {
                        CurrentItemID++;
                        Swiped();
                    }
                    else if (Delta01Position.x < -0.15f && CurrentItemID > 0)
                    {
                        CurrentItemID--;
                        Swiped();
                    }
                    currentPosition = Vector3.one;
                    deltaPosition = Vector3.zero;
                    Delta01Position = Vector2.zero;
                }
                // Slerp with Time.deltaTime * 10 eases toward the page position each frame instead
                // of jumping there.
                transform.GetChild(0).localPosition = Vector3.Slerp(transform.GetChild(0).localPosition, new Vector3(moveStepX * (CurrentItemID * -1f + 1f), 0, 0), Time.deltaTime * 10);
            }
        }

        MousePosition = Input.mousePosition;
        ZeroOneMousePosition = MousePositionTo01(MousePosition);
	}

    /// <summary>
    /// Plain mode clamps to the screen and gives 0 to 1; delta mode clamps to plus or minus the
    /// screen size and gives -1 to 1. Example: x 540 on a 1080-wide screen gives 0.5.
    /// </summary>
    Vector2 MousePositionTo01(Vector3 position, bool delta = false)
    {
        if (delta == false)
        {
            float x = Mathf.Clamp(position.x, 0, Screen.width);
            float y = Mathf.Clamp(position.y, 0, Screen.height);

            float xN = x / Screen.width;
            float yN = y / Screen.height;

            return new Vector2(xN, yN);
        }
        else
        {
            float x = Mathf.Clamp(position.x, -Screen.width, Screen.width);
            float y = Mathf.Clamp(position.y, -Screen.height, Screen.height);

            float xN = x / Screen.width;
            float yN = y / Screen.height;

            return new Vector2(xN, yN);
        }
    }

    /// <summary>
    /// When the menu closes or a window opens, only the current page stays active.
    /// </summary>
    void DisableOthers(object sender, System.EventArgs e)
    {
        for (int i = 0; i < SwipeObjects.Count; i++)
        {
            if (i != CurrentItemID)
                SwipeObjects[i].SetActive(false);
            else
                SwipeObjects[i].SetActive(true);
        }
    }

    void EnableAll()
    {
        for (int i = 0; i < SwipeObjects.Count; i++)
        {
            SwipeObjects[i].SetActive(true);
        }
    }

    void Swiped()
    {
        GameManager.Instance.ScoreStepColorChangeVoid(false);
    }
}
