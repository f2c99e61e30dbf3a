/*
 * Samples a target transform's position and rotation into lists, then turns the recorded path into
 * two sets of per-axis AnimationCurves and publishes them through static fields. ClearPositions
 * starts a recording with empty lists and curves, Record appends one sample per call, and
 * Calculate builds the curves from positions and totalTime once there are at least three samples.
 * The speedX/Y/Z set holds frame-to-frame deltas scaled by the largest delta on each axis. The
 * speedAdv set holds per-second velocities divided by the average Z speed. Calculate then copies
 * the lists, totalTime, zSpeed and all six curves into the static recent fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurveRecord : MonoBehaviour
{
    public Animation anim = null;
    public Transform target = null;
    public bool isLocalPosition = false;
    public bool isLocalRotation = false;
    public bool isDebug = false;
    /// <summary>
    /// Filled by Record; totalTime is taken as the duration the whole list spans.
    /// </summary>
    public List<Vector3> positions = null;
    public AnimationCurve speedX;
    public AnimationCurve speedY;
    public AnimationCurve speedZ;
    public AnimationCurve speedAdvX;
    public AnimationCurve speedAdvY;
    public AnimationCurve speedAdvZ;

    float evaluateRelativeSpeed = 0;
    /// <summary>
    /// Scratch list that each Calculate step rebuilds for itself.
    /// </summary>
    List<Vector3> speeds = null;

    public float totalTime;
    public float zSpeed;

    public List<Quaternion> rotations = null;


    /// <summary>
    /// Last values published by Calculate, shared by all instances, so a later Calculate on any
    /// instance replaces them.
    /// </summary>
    public static float recentTotalTime;
    public static float recentZSpeed;

    public static Dictionary<string, AnimationCurve> _recentCurveDict = null;
    public static List<Quaternion> rotList;
    public static List<Vector3> posList;

    /// <summary>
    /// Run before Record, since Record appends to the lists created here.
    /// </summary>
    public void ClearPositions()
    {
        positions = new List<Vector3>();
        rotations = new List<Quaternion>();

        speedX = new AnimationCurve();
        speedY = new AnimationCurve();
        speedZ = new AnimationCurve();
        speedAdvX = new AnimationCurve();
        speedAdvY = new AnimationCurve();
        speedAdvZ = new AnimationCurve();
    }

    // Recording.
    public void Record()
    {
        // With no target nothing is sampled; local or world space is chosen separately for
        // position and for rotation.
        if (target != null)
        {
            if (isLocalPosition)
            {
                positions.Add(target.localPosition);
            }
            else
            {
                positions.Add(target.position);
            }
            if (isLocalRotation)
            {
                rotations.Add(target.localRotation); 
            }
            else
            {
                rotations.Add(target.rotation);
            }
        }
    }

    /// <summary>
    /// Created lazily so Calculate can discard the old dictionary by setting the backing field to
    /// null.
    /// </summary>
    static public Dictionary<string, AnimationCurve> recentCurveDict
    {
        get
        {
            if (_recentCurveDict == null)
            {
                _recentCurveDict = new Dictionary<string, AnimationCurve>();
            }
            return _recentCurveDict;
        }
    }

    void Update()
    {

    }

    public float zSpeedMax;

    //новый метод кривой
    public void Calculate()
    {
        if (positions.Count < 3) { return;}
        CalculateRelativeSpeed();
        CalculateSpeedCurve();

        // The static fields refer to this instance's list objects; a later ClearPositions gives
        // the instance new lists and leaves the published ones holding the old samples.
        rotList = rotations;
        posList = positions;
     
        recentTotalTime = totalTime;
        // Read after CalculateSpeedCurve, which is the step that sets zSpeed.
        recentZSpeed = zSpeed;
        // The dictionary is recreated because Add throws on a key that is already present.
        _recentCurveDict = null; // Сброс Dictionary.

        recentCurveDict.Add("speedX", speedX);
        recentCurveDict.Add("speedY", speedY);
        recentCurveDict.Add("speedZ", speedZ);
        recentCurveDict.Add("speedAdvX", speedAdvX);
        recentCurveDict.Add("speedAdvY", speedAdvY);
        recentCurveDict.Add("speedAdvZ", speedAdvZ);
    }

    //вычислить скорость кривых за 1 сек.
    void CalculateRelativeSpeed()
    {
        speeds = new List<Vector3>();

        int count = positions.Count;

        //вычисление скоростей относительно предыдущих точек
        for (int i = 1; i < count; i++)
        {
            // One delta per consecutive pair, so speeds ends up one entry shorter than positions.
            Vector3 speed = positions[i] - positions[i - 1];
            speeds.Add(speed);
        }

        //поиск максимальных значений
        float speedMaxX = float.MinValue;
        float speedMaxY = float.MinValue;
        float speedMaxZ = float.MinValue;
        count = speeds.Count;
        for (int i = 0; i < count; i++)
        {
            Vector3 speed = speeds[i];
            if(speedMaxX < Mathf.Abs(speed.x))
            {
                speedMaxX = Mathf.Abs(speed.x);
            }
            if (speedMaxY < Mathf.Abs(speed.y))
            {
                speedMaxY = Mathf.Abs(speed.y);
            }
            if (speedMaxZ < Mathf.Abs(speed.z))
            {
                speedMaxZ = Mathf.Abs(speed.z);
            }
        }

        // The 0.001 floor keeps the divisions below from dividing by zero on an axis that never
        // moves.
        speedMaxX = Mathf.Max(0.001f, speedMaxX);
        speedMaxY = Mathf.Max(0.001f, speedMaxY);
        speedMaxZ = Mathf.Max(0.001f, speedMaxZ);

        // Here count is the number of deltas, so 4 positions (3 deltas) over totalTime 2 give
        // pointSec 1, and zSpeedMax is the largest Z delta per second.
        float pointSec = totalTime / (count - 1);
        zSpeedMax = speedMaxZ / pointSec;
        //текущая скорость делится на максимальную с точки зрения кадра. после этого > (значения 0 ~ 1)
        for (int i = 0; i < count; i++)
        {
            // Every delta except the last is divided by its axis maximum, giving values in -1..1.
            // The last is overwritten with the first, which is already normalized by then.
            if(i == count - 1)
            {
                speeds[i] = speeds[0];
            }
            else
            {
                Vector3 speed = speeds[i];
                speed.x /= speedMaxX;
                speed.y /= speedMaxY;
                speed.z /= speedMaxZ;
                speeds[i] = speed;
            }
        }

        //вычисление AnimationCurce по значениям speeds
        speedX = new AnimationCurve();
        speedY = new AnimationCurve();
        speedZ = new AnimationCurve();
        
        // Keys go at i/count for i = 0..count, so 3 deltas give times 0, 1/3, 2/3 and 1. The extra
        // key at 1 reuses the last entry, itself a copy of the first.
        float interval = 1 / (count * 1f);
        for (int i = 0; i < count + 1; i++)
        {
            float time = i *  interval;

            Vector3 nextSpeed = Vector3.zero;
            if(i != count)
            {
                nextSpeed = speeds[i];
            }
            else
            {
                nextSpeed = speeds[i - 1];
            }
        
            Vector3 prevSpeed = nextSpeed;
            Vector3 next = nextSpeed;

            // next only moves forward at i == 0. Every later key therefore has outTangent zero and
            // an inTangent equal to the slope from the previous value, while the first key has
            // inTangent zero.
            if(i != 0)
            {
                prevSpeed = speeds[i - 1];
            }
            else if(i <= count - 2)
            {
                next = speeds[i + 1];
            }

            Vector3 inTangent = (nextSpeed - prevSpeed) / interval;
            Vector3 outTangent = (next - nextSpeed) / interval;


            speedX.AddKey(new Keyframe(time, nextSpeed.x, inTangent.x, outTangent.x));
            speedY.AddKey(new Keyframe(time, nextSpeed.y, inTangent.y, outTangent.y));
            speedZ.AddKey(new Keyframe(time, nextSpeed.z, inTangent.z, outTangent.z));
        }
    }

    //Вычеслить кривую со скоростью

    void CalculateSpeedCurve()
    {
        speedAdvX = new AnimationCurve();
        speedAdvY = new AnimationCurve();
        speedAdvZ = new AnimationCurve();
        speeds = new List<Vector3>();
        int count = positions.Count;
        // Average forward speed: with Z going from 0 to 10 over totalTime 2, zSpeed is 5.
        zSpeed = Mathf.Abs(positions[count - 1].z - positions[0].z) / totalTime;

        // сначало просто считает скорость для каждой пары позиций за секунду
        float pointSec = totalTime / (count - 1f);
        // pointSec is the time between samples. With 4 positions over 2 seconds it is 2/3, so a Z
        // step of 10/3 becomes 5 per second, and dividing by zSpeed 5 then gives 1.
        for (int i = 1; i < count; i++)
        {
            Vector3 speed = positions[i] - positions[i - 1];
            speeds.Add(speed / pointSec);
        }

        // currSpeed \ zSpeed

        count = speeds.Count;
        for (int i = 0; i < count; i++)
        {
            Vector3 s = speeds[i];
            s /= zSpeed;
            speeds[i] = s;
        }

        // interval is 1/(count-1), so 3 speeds give keys at 0, 0.5, 1 and 1.5, with the last one
        // repeating speeds[0]. Tangents follow the same rule as the first curve set.
        float interval = 1 / (count - 1f);
        for (int i = 0; i < count + 1; i++)
        {
            float time = i * interval;

            Vector3 nextSpeed = Vector3.zero;
            if (i != count)
            {
                nextSpeed = speeds[i];
            }
            else
            {
                nextSpeed = speeds[0];
            }

            Vector3 prevSpeed = nextSpeed;
            Vector3 next = nextSpeed;

            if (i != 0)
            {
                prevSpeed = speeds[i - 1];
            }
            else if (i <= count - 2)
            {
                next = speeds[i + 1];
            }

            Vector3 inTangent = (nextSpeed - prevSpeed) / interval;
            Vector3 outTangent = (next - nextSpeed) / interval;


            speedAdvX.AddKey(new Keyframe(time, nextSpeed.x, inTangent.x, outTangent.x));
            speedAdvY.AddKey(new Keyframe(time, nextSpeed.y, inTangent.y, outTangent.y));
            speedAdvZ.AddKey(new Keyframe(time, nextSpeed.z, inTangent.z, outTangent.z));
        }
    }
}
