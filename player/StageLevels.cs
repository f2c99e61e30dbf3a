// The scene's part of the stage levels: `_gameLoader` (the mission's loading screen: GameLoader with its widgets and the
// stage's loader) and the map level `GameLoader.targetScene` (what a stage needs there that no code instantiates:
// the ground on layer Scene, a light, the screen effect with its materials and curves, and the HUD).
using System.Collections.Generic;
using System.Reflection;
using C_SCREEN_EFFECT;
using UnityEngine;

public static class StageLevels
{
	public static void Register()
	{
		LevelBuilders.Register("_gameLoader", BuildGameLoader);
		LevelBuilders.Register(GameLoader.targetScene, BuildMap);
	}

	public static void BuildGameLoader()
	{
		LevelBuilders.Instantiate("Prefabs/Main/GameLoader");
		new GameObject("GameStgLoader").AddComponent<GameStgLoader>();
	}

	public static void BuildMap()
	{
		LevelBuilders.Instantiate("Levels/" + GameLoader.targetScene);
		LevelBuilders.Instantiate("Levels/GameMenu");
		GameObject screen = new GameObject("ScreenEffect");
		screen.SetActive(false);
		screen.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Screen/mesh"));
		screen.AddComponent<MeshFilter>();
		ScreenEffect effect = screen.AddComponent<ScreenEffect>();
		effect.includeCams = new List<Camera>();
		foreach (FieldInfo f in typeof(ScreenEffect).GetFields())
		{
			if (f.FieldType == typeof(Material))
			{
				f.SetValue(effect, new Material(Shader.Find("Screen/" + f.Name)));
			}
		}
		effect.bossFaceAirPrefab = Resources.Load("Prefabs/Effect/BossFaceAir", typeof(BossFaceAir)) as BossFaceAir;
		effect.dismissCirclePrefab = Resources.Load("Prefabs/Effect/DismissCircle", typeof(DismissCircle)) as DismissCircle;
		screen.SetActive(true);
	}
}
