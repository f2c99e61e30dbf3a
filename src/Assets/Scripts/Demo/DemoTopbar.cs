/*
 * Back button handler for the demo menus, driven by the state that each screen's Show sets.
 * BackClick hides the current screen and shows its parent. The first page returns to main; the
 * arsenal, upgrade and mission pages return to the first page; the weapon view returns to the
 * arsenal page.
 */
using UnityEngine;

public class DemoTopbar : MonoBehaviour
{
    public GameObject backBtn;
    public GameObject settingBtn;

    /// <summary>
    /// Static so that screens can set it without a top bar reference. It starts at MAIN, where Back
    /// does nothing.
    /// </summary>
    public static int state = MAIN;
    public const int MAIN = -1;
    public const int FIRSTPAGE = 0;
    public const int ARSENAL = 1;
    public const int ARSENAL_WEAPON = 2;
    public const int ARSENAL_UPGRADE = 3;
    public const int ARSENAL_MISSION = 4;

    public void BackClick()
    {
        switch (state)
        {
            case MAIN:
                break;
            case FIRSTPAGE:
                DemoMenu.INSTANCE.firstpage.Hide();
                DemoMenu.INSTANCE.main.Show();
                break;
            case ARSENAL:
                DemoMenu.INSTANCE.arsenal.Hide();
                DemoMenu.INSTANCE.firstpage.Show();
                break;
            case ARSENAL_WEAPON:
                DemoMenu.INSTANCE.arsenal.Hide();
                // Hide reverses both arsenal groups, then ShowPre replays group 1, which leaves
                // only the weapon group reversed.
                DemoMenu.INSTANCE.arsenal.ShowPre();
                break;
            case ARSENAL_UPGRADE:
                DemoMenu.INSTANCE.upgrade.Hide();
                DemoMenu.INSTANCE.firstpage.Show();
                break;
            case ARSENAL_MISSION:
                DemoMenu.INSTANCE.mission.Hide();
                DemoMenu.INSTANCE.firstpage.Show();
                break;
        }
    }
}
