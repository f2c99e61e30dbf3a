// The scene's part of the stage levels: `_gameLoader` (the mission's loading screen: GameLoader with its widgets and the
// stage's loader) and the map level `GameLoader.targetScene` (what a stage needs there that no code instantiates:
// the ground on layer Scene, a light, the curves and the screen effect with its air-effect prefabs and blooms, and the
// HUD; the screen effect's materials are given here).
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
		ScreenEffect effect = ScreenEffect.INSTANCE;
		foreach (FieldInfo f in typeof(ScreenEffect).GetFields())
		{
			if (f.FieldType == typeof(Material))
			{
				f.SetValue(effect, new Material(Shader.Find("Screen/" + f.Name)));
			}
		}
	}
}
