// The scene's part of each level that the game loads: the player registers a builder for it, which the engine
// stand-in calls when the level has loaded.
using UnityEngine;

public static class Levels
{
    public static void Register()
    {
        LevelBuilders.Register(MenuLoader.targetScene, MenuLevel.Build);
        StageLevels.Register();
    }
}
