using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's texts in English and Italian, from Resources/LocalizationText (key, English and
/// Italian on a line, tab separated). A key it does not hold comes back as itself.
/// </summary>
public class LocalizationText {

	private static Dictionary<string, string[]> texts;

	public static string GetText (string key) {

		if(texts == null) {

			texts = new Dictionary<string, string[]>();

			foreach(string line in Resources.Load<TextAsset>("LocalizationText").text.Split('\n')) {

				string[] fields = line.TrimEnd('\r').Split('\t');

				if(fields.Length == 3)
					texts[fields[0]] = new string[] { fields[1], fields[2] };
			}
		}

		string[] text;

		if(!texts.TryGetValue(key, out text))
			return key;

		return Application.systemLanguage == SystemLanguage.Italian ? text[1] : text[0];
	}
}
