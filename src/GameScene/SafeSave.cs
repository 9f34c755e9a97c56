/*
 * Persists scores, shop inventory and settings as small UTF-8 text files under
 * Application.persistentDataPath. Each Save method rewrites its whole file, and the matching Load
 * method parses it back. Each loader returns defaults when its file is missing or fails to parse,
 * so a bad file never throws to the caller. SaveScore reads the existing list through LoadScore
 * before appending, and SaveSettings reads GameManager.Instance directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using UnityEngine;

public class SafeSave : MonoBehaviour
{
    /// <summary>
    /// Maximum number of scores kept in the score file.
    /// </summary>
    const int MaxScoreCount = 7;

    public static void SaveScore(int score)
    {
        string file = Application.persistentDataPath + "/svs.bin";
        // The count taken before the new score is added decides trimming: reaching 7 already means
        // the list must shrink.
        int ScoreCount = 0;
        List<SavedScore> arr = new List<SavedScore>();
        if (File.Exists(file))
        {
            arr = LoadScore();
            ScoreCount = arr.Count;
        }
        arr.Add(new SavedScore(DateTime.Now, score));
        if (ScoreCount >= MaxScoreCount)
        {
            int diff = ScoreCount - MaxScoreCount;
            // The list is sorted by ascending score, then the diff+1 lowest entries go. With 7
            // stored plus the new one, diff is 0 and one entry is removed, which may be the new
            // score itself.
            arr.Sort(
                delegate(SavedScore x, SavedScore y)
                {
                    return x.score.CompareTo(y.score);
                }
                );
            for (int rem = 0; rem <= diff; rem++)
            {
                arr.RemoveAt(0);
            }
        }
        using (StreamWriter outputFile = new StreamWriter(file, false, Encoding.UTF8))
        {
            for (int i = 0; i < arr.Count; i++)//каудейший формат на всякий случай, хотя на данный момент можно установить локализацию
                outputFile.WriteLine(arr[i].date.ToString("dd.MM.yyyy") + ";" + arr[i].score.ToString());
        }
    }

    public static List<SavedScore> LoadScore()
    {
        string file = Application.persistentDataPath + "/svs.bin";
        if (File.Exists(file))
        {
            try
            {
                List<SavedScore> arr = new List<SavedScore>();
                foreach (string record in File.ReadAllLines(file, Encoding.UTF8))
                {
                    var items = record.Split(';');
                    var date = items[0].Split('.');
                    int day = int.Parse(date[0]);
                    int month = int.Parse(date[1]);
                    int year = int.Parse(date[2]);
                    // Only day, month and year are stored, so loaded dates fall at midnight.
                    DateTime time = new DateTime(year, month, day);
                    int score = int.Parse(items[1]);
                    arr.Add(new SavedScore(time, score));
                }
                return arr;
            }
            catch
            {
                //не удачно... пополняй и строй подвал :<
                return new List<SavedScore>();
            }
        }
        else
        {
            return new List<SavedScore>();
        }

    }

    public static void SaveInventory(List<ShopItem> items)
    {
        string file = Application.persistentDataPath + "/sp.bin";
        List<int> itemBought = new List<int>();
        List<int> itemSelected = new List<int>();

        // Bought and selected IDs are gathered separately, so an item can appear on both lines.
        List<ShopItem> bought = items.FindAll(x => x.Bought == true);
        for (int i = 0; i < bought.Count; i++)
        {
            itemBought.Add(bought[i].ItemID);
        }

        List<ShopItem> selected = items.FindAll(x => x.Selected == true);
        for (int i = 0; i < selected.Count; i++)
        {
            itemSelected.Add(selected[i].ItemID);
        }

        // An empty bought or selected list is replaced by the default IDs 0, 5, 6 and 7, so the
        // file never holds an empty line.
        if (itemBought.Count == 0)
        {
            itemBought = new List<int>() { 0, 5, 6, 7 };
        }
        if (itemSelected.Count == 0)
        {
            itemSelected = new List<int>() { 0, 5, 6, 7 };
        }

        using (StreamWriter outputFile = new StreamWriter(file, false, Encoding.UTF8))
        {
            string b = string.Empty;
            for (int i = 0; i < itemBought.Count; i++)
            {
                b += itemBought[i].ToString();
                if (i != itemBought.Count - 1)
                    b += ",";
            }
            string s = string.Empty;
            for (int i = 0; i < itemSelected.Count; i++)
            {
                s += itemSelected[i].ToString();
                if (i != itemSelected.Count - 1)
                    s += ",";
            }
            // Line one holds the bought IDs and line two the selected IDs, each joined with
            // commas, for example 0,5,6,7,12.
            outputFile.WriteLine(b);
            outputFile.WriteLine(s);
        }
    }

    public static InventorySavedItems LoadInventoryItems()
    {
        string file = Application.persistentDataPath + "/sp.bin";

        if (File.Exists(file))
        {
            try
            {
                List<int> b = new List<int>();
                List<int> s = new List<int>();
                string[] items = File.ReadAllLines(file, Encoding.UTF8);
                string bItem = items[0];
                var bItems = bItem.Split(',');
                for (int g = 0; g < bItems.Length; g++)
                {
                    b.Add(int.Parse(bItems[g]));
                }

                string sItem = items[1];
                var sItems = sItem.Split(',');
                for (int g = 0; g < sItems.Length; g++)
                {
                    s.Add(int.Parse(sItems[g]));
                }

                return new InventorySavedItems(b, s);
            }
            catch
            {
                List<int> b = new List<int>() { 0, 5, 6, 7 };
                List<int> s = new List<int>() { 0, 5, 6, 7 };
                return new InventorySavedItems(b, s);
            }
        }
        else
        {
            List<int> b = new List<int>() { 0, 5, 6, 7 };
            List<int> s = new List<int>() { 0, 5, 6, 7 };
            return new   InventorySavedItems(b, s);
        }
    }

    public static void SaveSettings(int money)
    {
        string file = Application.persistentDataPath + "/sgs.bin";
        using (StreamWriter outputFile = new StreamWriter(file, false, Encoding.UTF8))
        {
            // Line order is money, Sound, the two rate states, FirstPlay, PlayTime, and
            // LoadSettings reads them back by these positions.
            outputFile.Write(money.ToString());
            outputFile.WriteLine();
            // Booleans are written as True or False and enums by name, which Boolean.Parse and
            // Enum.Parse read back.
            outputFile.WriteLine(GameManager.Instance.Sound);
            outputFile.WriteLine(GameManager.Instance.GPlayRateState);
            outputFile.WriteLine(GameManager.Instance.FacebookLikeState);
            outputFile.WriteLine(GameManager.Instance.FirstPlay);
            outputFile.WriteLine(GameManager.Instance.PlayTime);
        }
    }

    public static Settings LoadSettings()
    {
        string file = Application.persistentDataPath + "/sgs.bin";
        if (File.Exists(file))
        {
            try
            {
                var items = File.ReadAllLines(file);
                var money = int.Parse(items[0]);
                bool sound = Boolean.Parse(items[1]);
                RateState stateGPlayRate = RateState.Later;
                RateState stateFacebookLike = RateState.Later;
                bool firstPlay = true;
                int playTime = 0;
                // Shorter files still load: with fewer than 4 lines both rate states stay Later,
                // and with fewer than 6 FirstPlay stays true and PlayTime 0.
                if (items.Length >= 4)
                {
                    stateGPlayRate = (RateState)Enum.Parse(typeof(RateState), items[2]);
                    stateFacebookLike = (RateState)Enum.Parse(typeof(RateState), items[3]);
                    if (items.Length >= 6)
                    {
                        firstPlay = Boolean.Parse(items[4]);
                        playTime = int.Parse(items[5]);
                    }

                }
                return new Settings(money, sound, stateGPlayRate, stateFacebookLike, firstPlay, playTime);
            }
            catch
            {
                return new Settings(0, true, RateState.Later, RateState.Later, true, 0);
            }
        }
        else
        {
            return new Settings(0, true, RateState.Later, RateState.Later, true, 0);
        }
    }

}


/// <summary>
/// One score entry as stored in the score file: its date and its value.
/// </summary>
public class SavedScore
{
    public DateTime date;
    public int score;

    public SavedScore(DateTime t, int score)
    {
        this.date = t;
        this.score = score;
    }
}

/// <summary>
/// The constructor keeps the given lists themselves, not copies, replacing the empty initial lists.
/// </summary>
public class InventorySavedItems
{
    public List<int> BoughtItemIDs = new List<int>();
    public List<int> SelectedItemIDs = new List<int>();

    public InventorySavedItems(List<int> bought, List<int> selected)
    {
        BoughtItemIDs = bought;
        SelectedItemIDs = selected;
    }
}

/// <summary>
/// In-memory form of the settings file, one field per line in the same order.
/// </summary>
public class Settings
{
    public int MoneyCount;
    public bool Sound;
    public RateState GPlayRateState;
    public RateState FacebookLikeState;
    public bool FirstPlay;
    public int PlayTime;

    public Settings(int money, bool sound, RateState gPlayState, RateState facebookState, bool firstPlay, int playTime)
    {
        MoneyCount = money;
        Sound = sound;
        GPlayRateState = gPlayState;
        FacebookLikeState = facebookState;
        FirstPlay = firstPlay;
        PlayTime = playTime;
    }
}
