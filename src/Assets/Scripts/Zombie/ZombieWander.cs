using UnityEngine;

// 出生后停留原地（躺着、徘徊），被打中或被唤醒后转向主角再追击
public abstract class ZombieWander : ZombieAbs {
	public const int STATE_WANDER = 10;
	public const int STATE_WANDER_ROT = 11;

	private void Start() {
		SetProp();
	}

	public abstract void SetProp();

	public abstract void ProcessWander();

	public abstract void ProcessWanderRot();
}
