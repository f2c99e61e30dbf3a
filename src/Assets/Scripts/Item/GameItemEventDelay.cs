/*
 * Waits a number of seconds read from behaviour, then fires the end delegate and destroys itself.
 * If parsing fails, the wait stays at 1 second.
 */
using UnityEngine;

public class GameItemEventDelay : StgPrefabAbs {

    private float timer;
    private float delay = 1;

    public override void Show()
    {
        try
        {
            delay = float.Parse(behaviour);
        }
        catch (System.Exception ex)
        {

        }
    }

    void Update()
    {
        // Counting uses scaled time and begins once the component updates, not at Show.
        timer += Time.deltaTime;
        if (timer >= delay)
        {
            if (endDelegate != null)
            {
                endDelegate();
            }
            Destroy(gameObject);
        }
    }
}
