/*
 * Reports mission failure once, two seconds of unscaled time after the component starts updating,
 * so pauses and slow motion do not delay it.
 */
using UnityEngine;

public class GameItemMissionFailed : MonoBehaviour {


    float timer;
    float delay = 2;

    void Update()
    {
        if (timer < delay)
        {
            timer += Time.unscaledDeltaTime;
            if (timer >= delay)
            {
                HeroController.INSTANCE.MissionFailed();
            }
        }
    }
}
