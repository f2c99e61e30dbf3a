// The first scene's part for the phone's services: the game's wrappers for billing, videos, the offer wall, its own
// ads, Facebook, install tracking and notifications, each a DontDestroyOnLoad singleton on its own object named after it (the name the phone's
// plugins send their answers to), made in the splash scene because they live once for the whole run.
using UnityEngine;

public static class SplashServices
{
	// What each package of the shop holds, by package index, as the reward box grants it (the scene's data: the code
	// names the four weapon packages' contents in MenuPackageSales, the others are the scene's choice).
	public static readonly string[] PackageRewards =
	{
		"ak47,1;gold,20;cash,2500;silver,15", "gold,40;cash,10000;boxcopper,1", "gold,60;cash,15000;boxsilver,1",
		"gold,100;cash,25000;silver,50", "gold,150;cash,40000;boxgold,1", "awp,1;gold,100;cash,30000",
		"m4,1;gold,50;cash,20000;silver,100", "aug,1;gold,100;cash,80000", "m249,1;gold,800;cash,100000",
	};

	public static void Make()
	{
		Make<IabController>().packageRewards = PackageRewards;
		Make<VungleController>();
		Make<VideoController>();
		Make<FyberAd>();
		Make<OfferwallController>();
		Make<FelAdController>();
		Make<FBController>();
		Make<AppsflyerController>();
		Make<GameNotification>();
	}

	private static T Make<T>() where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		T part = go.AddComponent<T>();
		go.SetActive(true);
		return part;
	}
}
