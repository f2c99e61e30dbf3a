/*
 * Static hub, set in Awake, that lets the demo screens reach the top bar and each other's Show and
 * Hide.
 */
using UnityEngine;

public class DemoMenu : MonoBehaviour 
{
    public static DemoMenu INSTANCE;

    public DemoMain main;
    public DemoTopbar topbar;
    public DemoFirstpage firstpage;
    public DemoArsenal arsenal;
    public DemoUpgrade upgrade;
    public DemoMission mission;

    void Awake()
    {
        INSTANCE = this;
    }
}
