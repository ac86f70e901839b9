using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts by key (the LString values) from the table of one language, shipped as the text file
/// Resources/localization/&lt;Language&gt; of KEY=text lines. A language without a table of its own
/// falls back to English. Runs inside X.i's getter, so it never touches X.i.
/// </summary>
public class LocalizationManager {
	
	public static string FALLBACK_LANGUAGE = "English";
	
	private static LocalizationManager instance;
	public static LocalizationManager i {
		get {
			if (instance == null) {
				instance = new LocalizationManager();
			}
			return instance;
		}
	}
	public static LocalizationManager Instance { get { return i; } }
	
	private Dictionary<string, string> texts = new Dictionary<string, string>();
	
	public static SystemLanguage GetApplicationSystemLanguage() {
		return Application.systemLanguage;
	}
	
	public void init(string language) {
		TextAsset table = (TextAsset)Resources.Load("localization/" + language);
		if (table == null) {
			table = (TextAsset)Resources.Load("localization/" + FALLBACK_LANGUAGE);
		}
		texts.Clear();
		foreach (string line in table.text.Split('\n')) {
			int separator = line.IndexOf('=');
			if (separator > 0) {
				texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim().Replace("\\n", "\n");
			}
		}
	}
	
	/// <summary>
	/// The key itself when the table has no text for it.
	/// </summary>
	public string GetText(string key) {
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
