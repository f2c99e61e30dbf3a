using UnityEngine;

// A label whose own text, as the scene holds it, is the word id of WordResources: it shows that word in the
// profile's language.
public class LocalizeSelf : MonoBehaviour
{
	private UILabel label;
	private string wordID;

	void Start()
	{
		ResetLanguage();
	}

	public void ResetLanguage()
	{
		if (label == null)
		{
			label = GetComponent<UILabel>();
			wordID = label.text;
		}
		label.text = WordResources.GetWord(wordID, Profile.Language);
	}
}
