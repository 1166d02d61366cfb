using UnityEngine;

/// <summary>
/// Language selection popup list, should be attached to the language selection popup list.
/// Automatically sets the list's items to be the available languages, according to Localization.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();
		UpdateList();
		mList.eventReceiver = gameObject;
		mList.functionName = "OnLanguageSelection";
	}

	void UpdateList ()
	{
		// Without a Localization instance or language list, the popup keeps its current items.
		if (Localization.instance != null && Localization.instance.languages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset txt = Localization.instance.languages[i];
				// Null entries are skipped, so item positions may not match array indexes.
				if (txt != null) mList.items.Add(txt.name);
			}

			mList.selection = Localization.instance.currentLanguage;
		}
	}

	/// <summary>
	/// Called by name through functionName set in Start. Renaming it breaks the callback.
	/// </summary>
	void OnLanguageSelection (string language)
	{
		if (Localization.instance != null)
			Localization.instance.currentLanguage = language;
	}
}
