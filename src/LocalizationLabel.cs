using UnityEngine;

// The label beside it shows the word wordID of WordResources in the profile's language.
public class LocalizationLabel : MonoBehaviour
{
	public string wordID = string.Empty;

	void Start()
	{
		ResetLanguage();
	}

	public void ResetLanguage()
	{
		GetComponent<UILabel>().text = WordResources.GetWord(wordID, Profile.Language);
	}
}
