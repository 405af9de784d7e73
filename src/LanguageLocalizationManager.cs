using UnityEngine;

public class LanguageLocalizationManager : UnityGlobalObject<LanguageLocalizationManager>
{
	private ConfigData _table = new ConfigData("language");

	/// <summary>
	/// The text of an id in the system's language: Simplified Chinese, English otherwise.
	/// </summary>
	public string GetString(string id)
	{
		return _table.getString(id, Application.systemLanguage == SystemLanguage.ChineseSimplified ? "ChineseSimplified" : "English");
	}
}
