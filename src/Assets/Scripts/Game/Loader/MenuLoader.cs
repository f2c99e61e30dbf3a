using UnityEngine;
using System.Collections;

public class MenuLoader : MonoBehaviour
{
	public static string targetScene = "Menu";

	public delegate void MenuLoaderDelegate(MenuLoader loader);
	public delegate void MenuLoaderRoutineDelegate(MenuLoader loader, float progress);

	public MenuLoaderRoutineDelegate loadRoutineDelegate;
	public MenuLoaderDelegate loadEndDelegate;

	private float sceneBundleLoadPercent = 0.5f;
	private float sceneLoadPercent = 0.5f;

	public void StartLoad()
	{
		AssetBundleLoader loader = AssetBundleLoader.GetLoader("_Scene" + targetScene, true);
		loader.loadEnd += SceneBundleLoadEnd;
		loader.loadRoutine += SceneBundleLoadRoutine;
		loader.Load();
	}

	private void SetProgress(float progress)
	{
		if (loadRoutineDelegate != null)
		{
			loadRoutineDelegate(this, progress);
		}
	}

	private void SceneBundleLoadRoutine(AssetBundleLoader loader, float progress)
	{
		SetProgress(progress * sceneBundleLoadPercent);
	}

	private void SceneBundleLoadEnd(AssetBundleLoader loader)
	{
		AssetBundleStorer.Add(targetScene, loader.bundle);
		StartCoroutine("SceneLoadRoutine");
	}

	private IEnumerator SceneLoadRoutine()
	{
		AsyncOperation loadAsync = Application.LoadLevelAsync(targetScene);
		while (loadAsync.progress < 1f)
		{
			SetProgress(sceneBundleLoadPercent + sceneLoadPercent * loadAsync.progress);
			yield return null;
		}

		SetProgress(sceneBundleLoadPercent + sceneLoadPercent);
		if (loadEndDelegate != null)
		{
			loadEndDelegate(this);
		}
	}
}
