using UnityEngine;

public class GameStgLoader : MonoBehaviour
{
	public static CMissionName missionName = CMissionName.MainLine;
	public static int mapIndex = 0;
	public static StgDataConfigure stgConfig;
	public static int baseReward = 0;

	public delegate void GameStgLoaderDelegate(GameStgLoader loader);
	public delegate void GameStgLoaderRoutineDelegate(GameStgLoader loader, float progress);

	public GameStgLoaderRoutineDelegate loadRoutineDelegate;
	public GameStgLoaderDelegate loadEndDelegate;

	private float stgBundleLoadPercent = 0.3f;

	private static string StgBundleName
	{
		get { return "_StgDatas_" + (missionName == CMissionName.Sniper ? "Sniper" : mapIndex.ToString()); }
	}

	public void StartLoad()
	{
		AssetBundle bundle = AssetBundleStorer.Get(StgBundleName);
		if (bundle != null)
		{
			StgBundleLoaded();
			return;
		}
		AssetBundleLoader loader = AssetBundleLoader.GetLoader(StgBundleName, MenuMissionBundleLoader.IsLocal(StgBundleName));
		loader.loadEnd += StgBundleLoadEnd;
		loader.loadRoutine += StgBundleLoadRoutine;
		loader.Load();
	}

	private void SetProgress(float progress)
	{
		if (loadRoutineDelegate != null)
		{
			loadRoutineDelegate(this, progress);
		}
	}

	private void StgBundleLoadRoutine(AssetBundleLoader loader, float progress)
	{
		SetProgress(progress * stgBundleLoadPercent);
	}

	private void StgBundleLoadEnd(AssetBundleLoader loader)
	{
		AssetBundleStorer.Add(StgBundleName, loader.bundle);
		StgBundleLoaded();
	}

	private void StgBundleLoaded()
	{
		SetProgress(stgBundleLoadPercent);
		Debug.Log("Stage data " + StgBundleName + " loaded for " + missionName + " " + stgConfig.configureName);
	}
}
