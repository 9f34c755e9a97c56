/*
 * Keeps one UI Text in step with GameManager's current word list. It subscribes to the
 * language-change event in Start and unsubscribes in OnDestroy. On each change it writes the
 * translation for WordType, or a marker string when no type is chosen or the key is missing.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class TextLocalization : MonoBehaviour
{
    public Text TargetText;
    public WordList WordType = WordList.type_not_selected;

	// Use this for initialization
	void Start ()
    {
        GameManager.OnLanguageChange += GameManager_OnLanguageChange;
	}

    void OnDestroy()
    {
        GameManager.OnLanguageChange -= GameManager_OnLanguageChange;
    }

    private void GameManager_OnLanguageChange(object sender, EventArgs e)
    {
        if (TargetText == null)
        {
            Debug.LogError("TargetText is null!");
            return;
        }

        if (WordType == WordList.type_not_selected)
        {
            TargetText.text = "loc_type_err";
            return;
        }

        if (GameManager.Instance.WordList.ContainsKey(WordType))
        {
            TargetText.text = GameManager.Instance.WordList[WordType];
        }
        else
        {
            TargetText.text = "loc_not_found";
        }
    }  
}
