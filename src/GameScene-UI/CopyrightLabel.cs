/*
 * Every 1.5 seconds, moves the label to a random point with x from -108 to 98 and y from -276 to
 * 276, and raises its parent to the top of the draw order.
 */
using UnityEngine;
using System.Collections;

public class CopyrightLabel : MonoBehaviour
{
    Vector2 LeftTop = new Vector2(-108f, 276f);
    Vector2 RightBottom = new Vector2(98f, -276f);

    // Use this for initialization
    void Start()
    {
        StartCoroutine(ChangePosition());
    }

    IEnumerator ChangePosition()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.5f);
            transform.localPosition = new Vector2(Random.Range(LeftTop.x, RightBottom.x), Random.Range(LeftTop.y, RightBottom.y));
            transform.parent.SetAsLastSibling();
        }
    }
}
