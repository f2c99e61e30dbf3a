using UnityEngine;
using System.Collections;

// Loads a stage: its stage data bundle and the stage's prefab in it (named after stgConfig.configureName), then the
// map level with the hero through GameLoader (the one of the _gameLoader level, or one made from Main/GameLoader), the
// stage itself, and waits for the hero's guns. It tells its progress and its end to its delegates (GameSplash).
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
	private float heroLoadPercent = 0.7f;
	private bool isStarted;

	private static string StgBundleName
	{
		get { return "_StgDatas_" + (missionName == CMissionName.Sniper ? "Sniper" : mapIndex.ToString()); }
	}

	// in the _gameLoader level nobody else starts it
	void Start()
	{
		if (!isStarted)
		{
			StartLoad();
		}
	}

	public void StartLoad()
	{
		isStarted = true;
		DontDestroyOnLoad(gameObject);
		AssetBundle bundle = AssetBundleStorer.Get(StgBundleName);
		if (bundle != null)
		{
			StgBundleLoaded();
			return;
		}
		AssetBundleLoader loader = AssetBundleLoader.GetLoader(StgBundleName, MenuMissionBundleLoader.IsLocal(StgBundleName));
		loader.loadEnd += StgBundleLoadEnd;
		loader.loadRoutine += StgBundleLoadRoutine;
		loader.loadFailed += StgBundleLoadFailed;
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

	// no stage data (its download failed): back to the menu, as at a stage's end
	private void StgBundleLoadFailed(AssetBundleLoader loader)
	{
		Debug.Log("Stage data " + StgBundleName + " failed: " + loader.loadError);
		Application.LoadLevel(MenuLoader.targetScene);
		Destroy(gameObject);
	}

	private void StgBundleLoaded()
	{
		SetProgress(stgBundleLoadPercent);
		Debug.Log("Stage data " + StgBundleName + " loaded for " + missionName + " " + stgConfig.configureName);
		StartCoroutine("LoadRoutine");
	}

	private IEnumerator LoadRoutine()
	{
		AssetBundleRequest request = AssetBundleStorer.Get(StgBundleName).LoadAsync(stgConfig.configureName, typeof(GameObject));
		while (!request.isDone)
		{
			yield return null;
		}
		GameObject stage = request.asset as GameObject;
		if (FindObjectOfType(typeof(GameLoader)) == null)
		{
			(Instantiate(PrefabResources.Get("Main/GameLoader")) as Transform).gameObject.SetActive(true);
		}
		while (HeroController.INSTANCE == null)
		{
			yield return null;
		}
		SetProgress(heroLoadPercent);
		(Instantiate(stage) as GameObject).SetActive(true);
		GameWeaponController weapons = HeroController.INSTANCE.weaponController;
		while (!weapons.isLoadEnd)
		{
			yield return null;
		}
		Debug.Log("Stage " + stgConfig.configureName + " loaded");
		if (loadEndDelegate != null)
		{
			loadEndDelegate(this);
		}
	}
}
