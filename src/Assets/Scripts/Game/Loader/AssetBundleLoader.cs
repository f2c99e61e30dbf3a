using UnityEngine;
using System.Collections;

public class AssetBundleLoader : MonoBehaviour
{
	public static string bundleUrl = "http://game.example:49999/bundles/";
	private const string BundleExtension = ".unity3d";

	public delegate void AssetBundleLoaderDelegate(AssetBundleLoader loader);
	public delegate void AssetBundleLoaderRoutineDelegate(AssetBundleLoader loader, float progress);

	public AssetBundleLoaderDelegate loadEnd;
	public AssetBundleLoaderDelegate loadFailed;
	public AssetBundleLoaderRoutineDelegate loadRoutine;

	public string bundleName = string.Empty;
	public bool isLocal = false;
	public AssetBundle bundle;
	public string loadError = string.Empty;

	public static AssetBundleLoader GetLoader(string name)
	{
		return GetLoader(name, false);
	}

	public static AssetBundleLoader GetLoader(string name, bool isLocal)
	{
		GameObject obj = new GameObject(name + "_BundleLoader");
		DontDestroyOnLoad(obj);
		AssetBundleLoader loader = obj.AddComponent<AssetBundleLoader>();
		loader.bundleName = name;
		loader.isLocal = isLocal;
		return loader;
	}

	public static bool IsCached(string name)
	{
		return Caching.IsVersionCached(bundleUrl + name + BundleExtension, ProfileBundleConfigs.GetVersion(name));
	}

	public void Load()
	{
		StartCoroutine("LoadRoutine");
	}

	private IEnumerator LoadRoutine()
	{
		if (isLocal)
		{
#if UNITY_ANDROID && !UNITY_EDITOR
			WWW localWww = new WWW(Application.streamingAssetsPath + "/" + bundleName + BundleExtension);
			yield return localWww;
			bundle = localWww.error == null ? localWww.assetBundle : null;
#else
			bundle = AssetBundle.CreateFromFile(Application.dataPath + "/StreamingAssets/" + bundleName + BundleExtension);
#endif
		}
		else
		{
			WWW www = WWW.LoadFromCacheOrDownload(bundleUrl + bundleName + BundleExtension, ProfileBundleConfigs.GetVersion(bundleName));
			while (!www.isDone)
			{
				if (loadRoutine != null)
				{
					loadRoutine(this, www.progress);
				}
				yield return null;
			}
			if (www.error != null)
			{
				loadError = www.error;
				if (loadFailed != null)
				{
					loadFailed(this);
				}
				Destroy(gameObject);
				yield break;
			}
			bundle = www.assetBundle;
		}

		if (loadRoutine != null)
		{
			loadRoutine(this, 1f);
		}
		if (loadEnd != null)
		{
			loadEnd(this);
		}
		Destroy(gameObject);
	}
}
