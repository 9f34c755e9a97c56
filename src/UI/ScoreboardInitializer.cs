/*
 * Builds the high-score table from SafeSave.LoadScore. It clears old rows and instantiates one
 * SbElement prefab row per saved score. It then sorts the rows by date or score, restacks them 40
 * units apart from y 75 downward, and sets each bar to its share of the best score. The two header
 * buttons change the sort column or flip its direction and sort again, which also switches the
 * arrow icons.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections.Generic;

public class ScoreboardInitializer : MonoBehaviour
{
    /// <summary>
    /// First row sits at StartHeight; each following row is StepHeight lower, giving y values 75,
    /// 35, -5 and so on.
    /// </summary>
    const float StartHeight = 75f;
    const float StepHeight = 40f;
    public Transform ResultTransform;
    GameObject ElementResource;
    SortMode SortDir = SortMode.Descending;
    SortType SortBy;
    /// <summary>
    /// Next row's y plus one step; AddElement and AlignPosition subtract a step before and after
    /// placing each row.
    /// </summary>
    float lastElementHeight;

    List<ScoreboardElement> Elements;

    void Start()
    {
        // Start loads the row prefab and the first height, so it must run before
        // InitializeScoreboard or AddElement.
        ElementResource = Resources.Load("SbElement") as GameObject;
        lastElementHeight = StartHeight + StepHeight;
        transform.localPosition = new Vector3(405, 0, 0);
    }

    public void InitializeScoreboard()
    {
        EraseElements();
        List<SavedScore> savedElements = SafeSave.LoadScore();

        Debug.Log("Score count : "+savedElements.Count);

        Elements = new List<ScoreboardElement>();
        if (savedElements.Count > 0)
        {
            for (int i = 0; i < savedElements.Count; i++)
            {
                Elements.Add(AddElement(savedElements[i].date, savedElements[i].score));
            }
            // Sorting also restacks positions and sets bar fills; with no saved scores it is
            // skipped and the highscore label keeps its old text.
            SortElements();
        }
    }

    public void EraseElements()
    {
        Transform[] transforms = ResultTransform.GetComponentsInChildren<Transform>();
        // GetComponentsInChildren includes the container's own Transform at index 0, so the loop
        // starts at 1 to keep the container and destroy the rows under it.
        for (int i = 1; i < transforms.Length; i++)
        {
            Destroy(transforms[i].gameObject);
        }
    }

    public ScoreboardElement AddElement(DateTime dateTime, int score)
    {
        GameObject element = Instantiate(ElementResource) as GameObject;
        RectTransform elementTransform = element.GetComponent<RectTransform>();
        // Local scale and rotation are reset after parenting so the prefab keeps its own size
        // under the container.
        elementTransform.SetParent(ResultTransform, true);
        elementTransform.localScale = Vector3.one;
        elementTransform.localEulerAngles = Vector3.zero;

        elementTransform.localPosition = new Vector3(0, lastElementHeight - StepHeight, 0);
        lastElementHeight -= StepHeight;

        Text Date = elementTransform.FindChild("Date").GetComponent<Text>();
        Image bar = elementTransform.FindChild("Image").GetComponent<Image>();
        Text tScore = elementTransform.FindChild("Number").GetComponent<Text>();

        Date.text = dateTime.ToString("dd.MM.yy");
        // Bars start full and get their real fraction in AssignFillAmount once all rows exist.
        bar.fillAmount = 1f;
        tScore.text = score.ToString();

        return new ScoreboardElement(dateTime, bar, score);
    }

    public void SortElements()
    {
        // Both sort buttons are found by name as siblings of the rows' container.
        Transform DateButton = ResultTransform.parent.FindChild("DateSortButton");
        Transform ScoreButton = ResultTransform.parent.FindChild("ScoreSortButton");

        if (SortBy == SortType.ByDate)
        {
            if (SortDir == SortMode.Descending)
            {
                DateButton.FindChild("SortTriangle_down").gameObject.SetActive(true);
                DateButton.FindChild("SortTriangle_up").gameObject.SetActive(false);

                Elements.Sort(
                    delegate(ScoreboardElement x, ScoreboardElement y)
                    {
                        // Arguments are swapped for descending order, so newer dates come first.
                        return DateTime.Compare(y.date, x.date);
                    });
            }
            else if (SortDir == SortMode.Ascending)
            {
                DateButton.FindChild("SortTriangle_down").gameObject.SetActive(false);
                DateButton.FindChild("SortTriangle_up").gameObject.SetActive(true);
                Elements.Sort(
                    delegate(ScoreboardElement x, ScoreboardElement y)
                    {
                        return DateTime.Compare(x.date, y.date);
                    });
            }

            // Only the active column shows an arrow; the other column's arrows are hidden.
            ScoreButton.FindChild("SortTriangle_down").gameObject.SetActive(false);
            ScoreButton.FindChild("SortTriangle_up").gameObject.SetActive(false);
        }
        else if (SortBy == SortType.ByScore)
        {
            if (SortDir == SortMode.Descending)
            {
                ScoreButton.FindChild("SortTriangle_down").gameObject.SetActive(true);
                ScoreButton.FindChild("SortTriangle_up").gameObject.SetActive(false);
                Elements.Sort(
                    delegate(ScoreboardElement x, ScoreboardElement y)
                    {
                        // Swapped arguments put the highest score first.
                        return y.score.CompareTo(x.score);
                    });
            }
            else if (SortDir == SortMode.Ascending)
            {
                ScoreButton.FindChild("SortTriangle_down").gameObject.SetActive(false);
                ScoreButton.FindChild("SortTriangle_up").gameObject.SetActive(true);
                Elements.Sort(
                    delegate(ScoreboardElement x, ScoreboardElement y)
                    {
                        return x.score.CompareTo(y.score);
                    });
            }
            DateButton.FindChild("SortTriangle_down").gameObject.SetActive(false);
            DateButton.FindChild("SortTriangle_up").gameObject.SetActive(false);
        }

        AlignPosition();
        AssignFillAmount();
    }

    void AlignPosition()
    {
        // Rows are restacked from the top in their new list order, starting again at y 75.
        lastElementHeight = StartHeight + StepHeight;
        for (int i = 0; i < Elements.Count; i++)
        {
            Elements[i].ElementTransform.localPosition = new Vector3(0, lastElementHeight - StepHeight, 0);
            lastElementHeight -= StepHeight;
        }
    }

    void AssignFillAmount()
    {
        if (Elements.Count == 0)
            return;

        ScoreboardElement BiggestScore = Elements[0];
        float max = 0f;
        for (int i = 0; i < Elements.Count; i++)
        {
            if (Elements[i].score > BiggestScore.score)
            {
                BiggestScore = Elements[i];
            }
        }

        // Each bar is its score divided by the best: scores 40 and 80 give 0.5 and 1. A best of 0
        // or less gives every bar 0.
        max = BiggestScore.score;
        for (int i = 0; i < Elements.Count; i++)
        {
            float s = Elements[i].score;
            Elements[i].fillAmount = max > 0 ? s / max : 0;
        }

        // The highscore label is the sibling named Text 3 under the container's parent.
        ResultTransform.parent.FindChild("Text 3").GetComponent<Text>().text = "Highscore : " + BiggestScore.score.ToString("0");
    }

    public void OnDateButtonClick()
    {
        // A second click on the active column flips the direction. A click that switches from the
        // score column keeps the current direction.
        if (SortBy == SortType.ByDate)
        {
            if (SortDir == SortMode.Ascending)
            {
                SortDir = SortMode.Descending;
            }
            else
            {
                SortDir = SortMode.Ascending;
            }
        }
        else if (SortBy == SortType.ByScore)
        {
            SortBy = SortType.ByDate;
        }
        SortElements();
    }

    public void OnScoreButtonClick()
    {
        // Same rule for the score column: a repeat click flips the direction, and a switch from
        // date keeps it.
        if (SortBy == SortType.ByScore)
        {
            if (SortDir == SortMode.Ascending)
            {
                SortDir = SortMode.Descending;
            }
            else
            {
                SortDir = SortMode.Ascending;
            }
        }
        else if (SortBy == SortType.ByDate)
        {
            SortBy = SortType.ByScore;
        }
        SortElements();
    }
}
