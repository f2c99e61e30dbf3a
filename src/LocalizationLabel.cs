using UnityEngine;

// A label that shows the word wordID of WordResources in the profile's language.
public class LocalizationLabel : MonoBehaviour
{
	public UILabel label;
	public string wordID = string.Empty;

	void Start()
	{
		ResetLanguage();
	}

	public void ResetLanguage()
	{
		label.text = WordResources.GetWord(wordID, Profile.Language);
	}
}
