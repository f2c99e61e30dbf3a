/*
 * Plays a clip named in behaviour as "clipName,volume,pitch" at the world origin.
 */
using UnityEngine;

public class GameItemSound : StgPrefabAbs
{
    public override void Show()
    {
        string clipName = string.Empty;
        float volume = 1;
        float pitch = 1;
        base.Show();
        string[] preds = behaviour.Split(new char[] { ',' });
        try
        {
            // The name is taken before the numbers are parsed, so a bare name still plays at
            // volume 1 and pitch 1. Empty text plays nothing.
            clipName = preds[0];
            volume = float.Parse(preds[1]);
            pitch = float.Parse(preds[2]);
        }
        catch (System.Exception)
        {

        }
        if (clipName != null && !clipName.Equals(string.Empty))
        {
            AudioManager.INSTANCE.Play(clipName, Vector3.zero, volume, pitch, false, false);
        }
    }

    public override string GetInfo()
    {
        return "clipName,volume,pitch";
    }
}
