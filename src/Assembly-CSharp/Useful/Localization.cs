/*
 * Loads a language's text resource and turns it into a WordList-to-string dictionary. Each line is
 * split at its first colon, the key must name a WordList member, and a backslash followed by l in
 * a value becomes a line break. Any line that fails to parse, including a repeated key, is
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Localization : MonoBehaviour
{
    public static Dictionary<WordList, string> GetWordsByLanguage(Languages language)
    {
        Dictionary<WordList, string> WordList = new Dictionary<WordList, string>();

        TextAsset locFileOrigin = Resources.Load("LocalizationFiles/"+language.ToString()) as TextAsset;
        var lines = locFileOrigin.text.Split('\n').ToList();
		for (int k = 0; k < lines.Count; k++)
		{
			string line = lines[k];
			var keyValue = line.Split(new char[] { ':' }, 2);
			try
			{
				WordList key = (WordList)Enum.Parse(typeof (WordList), keyValue[0]);
				string value = keyValue[1];
				value = value.Replace("\\l", "\n");
				WordList.Add(key, value);
			}
			catch 
			{
				//не пошло - забиваем...
			}
		}
        return WordList;
    }

}
