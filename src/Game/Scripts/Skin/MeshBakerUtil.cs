/*
 * Static helpers that find objects and components anywhere under a GameObject, inactive ones
 * included. Easing functions move a value toward a target by a fraction of the gap, with a minimum
 * step, and snap to the target once close enough.
 */
using UnityEngine;

public class MeshBakerUtil
{
    /// <summary>
    /// Returns the first Transform under root, root included, whose name matches exactly, or null
    /// if none does.
    /// </summary>
    public static GameObject GetGameObject(GameObject root, string name)
    {
        Component[] ret = root.GetComponentsInChildren(typeof(Transform), true);
        int num = ret.Length;
        for (int i = 0; i < num; i++)
        {
            if ((ret[i] as Transform).name == name)
            {
                return (ret[i] as Transform).gameObject;
            }
        }
        return null;
    }
    /// <summary>
    /// Sets obj and every transform beneath it to the layer with the given name.
    /// </summary>
    public static void SetChildLayer(GameObject obj,string Layer)
    {
        int layer=LayerMask.NameToLayer(Layer);
        obj.layer =layer;
        Component [] ret=GetComponents(obj,typeof(Transform));
        int num=ret.Length;
        for(int i=0;i<num;i++)
        {
            ret[i].gameObject.layer =layer;
        }
    }
    /// <summary>
    /// Searches only components of the given type, and logs an error when none has a matching name.
    /// </summary>
    public static Component GetComponent(GameObject root, string name, System.Type type)
    {
        Component[] ret = root.GetComponentsInChildren(type, true) ;
        int num = ret.Length;
        for (int i = 0; i < num; i++)
        {
            if (ret[i].transform.name == name)
            {
                return ret[i];
            }
        }
        Debug.LogError("no component under " + root.name + " with name:" + name);
        return null;
    }
    /// <summary>
    /// Returns the first match, which can be on root itself, or null.
    /// </summary>
    public static T GetComponent<T>(GameObject root)where T:Component
    {
        Component[] ret = root.GetComponentsInChildren(typeof(T), true) ;
        if (ret.Length >= 1)
        {
            return ret[0] as T;
        }
        else
        {
            return null;
        }
    }

    public static T[] GetComponents<T>(GameObject root) where T : Component
    {
        Component[] ret = root.GetComponentsInChildren(typeof(T), true) ;
        int num = ret.Length;
        T[] cret=new T[num];
        for (int i = 0; i < ret.Length; i++)
        {
            cret[i] = ret[i] as T;
        }
        return cret;
    }
     public static Component[] GetComponents(GameObject root,System.Type type)
    {

        Component[] ret = root.GetComponentsInChildren(type, true) ;
        return ret;
    }
    
    /// <summary>
    /// 判断数字为正数还是负数
    /// </summary>
    public static int COne(float valu1)
    {
        // Zero counts as negative and returns -1.
        if(valu1>0)
        {
            return 1;
        }
        return -1;
    }
        
    
    /// <summary>
    /// Moves from toward to by the fraction (1 - k) of the gap, but never by less than minDamp, and
    /// returns to once the gap is under minDamp. Example with to 10, k 0.9, minDamp 0.5: from 0
    /// gives 1; from 9 the step of 0.1 is raised to 0.5, giving 9.5; from 9.8 the gap of 0.2 snaps
    /// to 10.
    /// </summary>
    public static float Damp(float from, float to, float k, float minDamp)
    {
        float t = (1 - k) * (to - from);
        if(Mathf.Abs(t)<minDamp)
        {
            if (Mathf.Abs(to - from) < minDamp)
            {
                return to;
            }	
            else
            {	
                return from + COne(to - from)*minDamp;
            }
            
        }		
        else
        {
            return from+t;
        }

    }
    
    
    /// <summary>
    /// Applies the float Damp rule to each axis and writes the result into outValue. Since from and
    /// to are passed by value, outValue may be the same variable that was passed as from.
    /// </summary>
    public static void Damp(Vector3 from,Vector3 to, ref Vector3 outValue, float k, float minDamp)
    {
        Vector3 tt = (1 - k) * (to - from);
        if(Mathf.Abs(tt.x)<minDamp)
        {
            if (Mathf.Abs(to.x - from.x) < minDamp)
            {
                outValue.x = to.x;
            }	
            else
            {	
                outValue.x = from.x +COne(to.x - from.x)*minDamp;
            }
            
        }		
        else
        {
            outValue.x = from.x + tt.x;
        }
        
        if(Mathf.Abs(tt.y)<minDamp)
        {
            if (Mathf.Abs(to.y - from.y) < minDamp)
            {
                outValue.y = to.y;
            }	
            else
            {	
                outValue.y = from.y + COne(to.y - from.y) * minDamp;
            }
            
        }		
        else
        {
            outValue.y = from.y + tt.y;
        }
        
        if (Mathf.Abs(tt.z) < minDamp)
        {
            if (Mathf.Abs(to.z - from.z) < minDamp)
            {
                outValue.z = to.z;
            }
            else
            {
                outValue.z = from.z + COne(to.z - from.z) * minDamp;
            }

        }
        else
        {
            outValue.z = from.z +tt.z;
        }
    }
    
    /// <summary>
    /// Steps by damp times the gap, with the step size clamped between min and max, and returns
    /// target if the step would overshoot it. Example with target 1, damp 0.1, min 0.05, max 0.5:
    /// from 0 the step is 0.1; from 0.98 the step of 0.002 is raised to 0.05, which passes 1, so 1
    /// is returned.
    /// </summary>
    public static float DampValue(float current, float target, float damp, float min, float max)
    {
        if (current == target)
        {
            return current;
        }
        float dis = target - current;

        float dampdis = dis * damp;
        int type = dis > 0 ? 1 : -1;
        float tmpdis = Mathf.Abs(dampdis);
        if (tmpdis > max)
        {
            dampdis = type * max;
        }
        else if (tmpdis < min)
        {
            dampdis = type * min;
        }
        float ret = current + dampdis;
        float tmp = target - ret;
        // The remaining gap changes sign only when the step overshoots.
        if ((dis * tmp) < 0)
        {
            ret = target;
        }
        return ret;
    }
    
    /// <summary>
    /// Same rule as Damp: t is the fraction of the gap left after the step, not the fraction moved.
    /// Example: t 0.9 moves a tenth of the way.
    /// </summary>
    public static  float Lerp(float from, float to, float t, float minLerp)
    {
        float tmp = (1 - t) * (to - from);
        if (Mathf.Abs(tmp) < minLerp)
        {
            if (Mathf.Abs(to - from) < minLerp)
            {
                return to;
            }
            else
            {
                return from + COne(to - from) * minLerp;
            }
        }
        else
        {
            return from + tmp;
        }

    }

    /// <summary>
    /// Per-axis form of the float Lerp, writing the result into outV.
    /// </summary>
    public static void Lerp(Vector2 from, Vector2 to,ref Vector2 outV, float t, float minlerp)
    {
        float tmp = (1 - t) * (to.x - from.x);

        if (Mathf.Abs(tmp) < minlerp)
        {
            if (Mathf.Abs(to.x - from.x) < minlerp)
            {
                outV.x = to.x;
            }
            else
            {
                outV.x = from.x + COne(to.x - from.x) * minlerp;
            }
        }
        else
        {
            outV.x = from.x + tmp;
        }

        tmp = (1 - t) * (to.y - from.y);

        if (Mathf.Abs(tmp) < minlerp)
        {
            if (Mathf.Abs(to.y - from.y) < minlerp)
            {
                outV.y = to.y;
            }
            else
            {
                outV.y = from.y + COne(to.y - from.y) * minlerp;
            }
        }
        else
        {
            outV.y = from.y + tmp;
        }
    }
}
