using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class WordResources
{
	static private string gameDir = "GameData/Configs/";
	static private string configsFileName = "Words";
	static private char[] sep = new char[]{ '\t' };
	static private Dictionary<string, WordItem> items = new Dictionary<string, WordItem>();

	// Words.txt: a line a word, its id and then its text in each of ProfileLanguageConfigs.Languages, tab separated
	static public void Load()
	{
		string path = gameDir + configsFileName;
		TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;

		if (asset == null)
		{
			Debug.LogError("Not Exist TextAsset Resource : " + path);
			return;
		}

		items.Clear();
		TextReader reader = new StringReader(asset.text);
		string line = string.Empty;
		while ((line = reader.ReadLine()) != null)
		{
			string[] ss = line.Split(sep);
			if (ss.Length < 2)
			{
				continue;
			}

			WordItem item = new WordItem();
			item.id = ss[0];
			for (int i = 1; i < ss.Length; i++)
			{
				item.words.Add(ss[i]);
			}
			items[item.id] = item;
		}
	}

	static public string GetWord(string id, string language)
	{
		if (!items.ContainsKey(id))
		{
			return id;
		}

		List<string> words = items[id].words;
		int index = ProfileLanguageConfigs.GetIndex(language);
		if (index < words.Count && words[index].Length > 0)
		{
			return words[index];
		}
		return words[0];
	}
}
