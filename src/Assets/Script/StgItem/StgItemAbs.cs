using UnityEngine;

/// <summary>
/// Numbered in groups of ten by subject: hero, dialogue, zombie, NPC, prefab, camera.
/// </summary>
public enum StgEventType
{
    HeroBorn    = 0,                // 主角生成
    HeroMove    = 1,                // 主角移动
    HeroGet     = 2,


    Conversation= 10,               // 剧情对话
	
	ZombieBorn  = 20,               // 僵尸生成
	
	NPCBorn     = 30,               // 队友生成
    NPCMove     = 31,               // 队友移动
    NPCDeliver  = 32,               // 队友投递

    PrefabBorn  = 40,               // 生成物体
	PrefabBornZombie = 42,          // 物体标识，特殊处理所有有标识的或有相应组件的物体，管理死亡
	
    CameraWander = 50,              // 镜头巡视
}
