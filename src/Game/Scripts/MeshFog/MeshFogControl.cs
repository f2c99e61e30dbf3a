/*
 * Drives a pooled smoke effect. Start instantiates a fixed number of dustPrefab copies and parks
 * them out of view, either under this object or under the shared world node. It hands them all to
 * one LanrinixMeshBaker that uses the prefab's first material. Each Update adds at most one fog
 * from the pool once the emit interval has passed, advances every in-use MeshFogItem and counts
 * down the blocks that SetBlock creates. SetRun and Burst control emission from outside.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
/// <summary>
/// Mesh烟雾效果控制器
/// </summary>
[Serializable]
public class MeshFogControl : MonoBehaviour
{
    #region 基本烟雾设置
    public bool simulateInWorld=false;
    public bool isIgnoreTimeScale = false;
    public bool isNotCollapse = true;//是否支持对碰统计功能
    public int collapseNumber = 10;//对碰分辨率
    public float eachCollapseTime = 3;//每个对碰时间
    public UnityEngine.Object dustPrefab;//烟雾物体预设
    public Material mat;

    public bool isStartRun = true;//初试执行状态

    // The amount of energy a particle is initially spawned with. While it lives it loses energy based on time.
    //当粒子生成时，分配的能量点（生成时分配数值后减少）
    public float liftTime;

    // The size of the particles by default.
    public CValueType sizeType;
    public float randomSize0 = 0f;
    public float randomSize1 = 0;
    public Vector3 sizeV3;
    public AnimationCurve sizeXCurve;
    public AnimationCurve sizeYCurve;
    public AnimationCurve sizeZCurve;
    public float constantSize;
    public AnimationCurve sizeCurve;
    
    // Do the particles' colors change over their lifetime?
    public bool colorOverLiftTime = false;
    public Gradient _gradient;
    





    // The cached transform object, basicly a shortcut for this.transform that isn't slow in C# (yeah!)
    private Transform _cachedTransform;
    /// <summary>
    /// Looked up once on first access and reused afterwards.
    /// </summary>
    public Transform cachedTransform
    {
        get
        {
            if (_cachedTransform == null)
            {
                _cachedTransform = transform;
            }
            return _cachedTransform;
        }
    }

    /// <summary>
    /// Never returns null: a missing gradient is replaced by a new default Gradient, which is then
    /// kept.
    /// </summary>
    public Gradient gradient
    {
        get
        {
            if (_gradient == null)
            {
                _gradient = new Gradient();
            }
            return _gradient;
        }
        set { _gradient = value; }
    }

    //Emiter_Rate
    //每秒钟发射出的对象
    public int maxNum;
    public float _emitRate;
    /// <summary>
    /// Setting the rate also recomputes intervalTime. Example: 4 per second gives 0.25 s. A rate of
    /// 0 gives float.MaxValue, so the timer in Update never exceeds it and nothing is emitted.
    /// </summary>
    public float emitRate { get { return _emitRate; } set {
        if (value == 0)
        {
            intervalTime = float.MaxValue;
        }
        else
        {
            intervalTime = 1f / value;
        }
        _emitRate = value;
    
    } }
	
    //粒子初始的大小和方向
    public float startSpeed;
    public AnimationCurve speedCurve;

    // Amount of particles alive
    private int totalNum;
    #endregion
    #region 非正式状态设置
    public LanrinixMeshBaker baker;
  
    //烟雾预设物体
    public MeshFogItem[] fogs;
    public float intervalTime;
    public float timeCount = 0;
    #endregion

    #region 发射器设置
    public MeshEmiterFogShape shap;

    //点式
    public Vector3 pointPosition;
    //线性
    public Vector3 linePosition1 = new Vector3(0, 0, 0);
    public Vector3 linePosition2;
    public bool isLineCurve = false;
    public AnimationCurve lineCurve;
    //矩形
    public Vector3 rectCenter;
    public Vector3 rectLeft;
    public Vector3 rectTop;
    public Vector3 rectFront;
    //多点式
    public int multiPointNumber;
    public List<Vector3> points;
    #endregion

    #region 发射方向设置
    public EmiterDirection emiterDirection;
    //向圆点的方向
    public Vector3 emitDirCircleCenter;
    public Vector3 emitDirConstantDir;

    #endregion

    #region 编辑器环节
    public bool isEditEmiter = false;//编辑发射器
    public bool isEditDir = false;//编辑发射方向
    #endregion

    public bool isDirectionAxisStartRotate = false;
    public float rotationMinSpeed;
    public float rotationMaxSpeed;

    public bool isEnableBurst = false;

    private bool isStarted = false;

    private void Awake()
    {
    }
    public void DoReset()
    { 
    }

    public bool isRun = false;
    [HideInInspector]
    public List<Vector3> unUsedBlock;
    [HideInInspector]
    public List<Vector3> usedBlock;

    /// <summary>
    /// Lays out collapseNumber + 1 blocks with x at even steps from 0 toward 1, and y and z at 0. A
    /// non-positive collapseNumber is first raised to 1, which gives x = 0 and 1.
    /// </summary>
    public void SetBlock()
    {
        if (isNotCollapse)
        {
            unUsedBlock = new List<Vector3>();
            usedBlock = new List<Vector3>();
            if (collapseNumber <= 0)
            {
                collapseNumber = 1;
            }
            // Example: collapseNumber 4 gives steps of 0.25, so x = 0, 0.25, 0.5, 0.75 and about
            // 1, since the steps add up in floating point.
            float short_l = 1f / (1f * collapseNumber);
            float short_p = 0f;
            for (int i = 0; i < (collapseNumber + 1); i++)
            {
                unUsedBlock.Add(new Vector3(short_p, 0, 0));
                short_p += short_l;
            }
        }
    }
    void Start()
    {
        isStarted = true;

      



        // In burst mode the pool holds maxNum items. Otherwise it holds the number alive at once
        // at the steady rate, capped by maxNum. Example: emitRate 5, liftTime 3 and maxNum 20 give
        // min(20, 15) = 15.
        if (isEnableBurst)
        {
            totalNum = maxNum;
        }
        else
        {
            totalNum = Mathf.Min(maxNum, (int)(emitRate * liftTime));
          
        }
        if (simulateInWorld)
        {
            // The shared world node is created only once; later controllers reuse INSTANCE.
            if (MeshFogWorldNode.INSTANCE == null)
            {
                GameObject cc = new GameObject();
                cc.transform.position = Vector3.zero;
                MeshFogWorldNode ccn = cc.AddComponent<MeshFogWorldNode>();
                ccn.INIT();
            
            }
        }
        fogs = new MeshFogItem[totalNum];
        GameObject[] gobjs = new GameObject[totalNum];
       
        // The prefab's first renderer, inactive children included, supplies the material for the
        // combined renderer. If the prefab has no renderer, the material set in the inspector is
        // kept.
        Renderer [] rens=MeshBakerUtil.GetComponents<Renderer>(dustPrefab as GameObject);
        if (rens.Length > 0)
        {
            mat = rens[0].sharedMaterial;
        }
        // Pooled copies start far above their parent at almost zero scale, which keeps them out of
        // view until they are used.
        Vector3 vs = new Vector3(0.0001f, 0.0001f, 0.0001f);
        for (int i = 0; i < totalNum; i++)
        {
            GameObject temp = UnityEngine.Object.Instantiate(dustPrefab) as GameObject;

            if (simulateInWorld)
            {
                temp.transform.parent = MeshFogWorldNode.INSTANCE.transform;
              
                
                temp.transform.localPosition = new Vector3(0,10000,0);
             
                temp.transform.localRotation = Quaternion.identity;
             
                temp.transform.localScale = vs;
            }
            else
            {
                temp.transform.parent = transform;

          
                temp.transform.localPosition = new Vector3(0,10000,0);
           
                temp.transform.localRotation = Quaternion.identity;
           
                temp.transform.localScale = vs;
            }
            fogs[i] = new MeshFogItem();
            fogs[i].obj = temp;
            Renderer tRen = MeshBakerUtil.GetComponent<Renderer>(temp);
            if (tRen != null)
            {
                fogs[i].renderObj=tRen.gameObject;
            }
            gobjs[i] = temp;
        }

        // The baker is created only after the pool exists, so it receives every pooled object and
        // its children in one call.
        baker = this.gameObject.AddComponent<LanrinixMeshBaker>();
        baker.Init();
        baker.AddDeleteObjectIncludeChildren(gobjs, null);
        baker.combinedRender.sharedMaterial = mat;
        intervalTime = 1f / emitRate;

        // Primes lastRealTime so that the first unscaled delta is measured from Start instead of
        // from application startup.
        UpdateSinceTime();
        SetBlock();
        if (isStartRun)
        {
            SetRun(true);
        }
        else
        {
            SetRun(false);
        }
    }
    float realTimeDelta;
    private void UpdateSinceTime()
    {
        // Clamped at 0 so the delta is never negative.
        realTimeDelta = Mathf.Max(0f, Time.realtimeSinceStartup - lastRealTime);
        lastRealTime = Time.realtimeSinceStartup;
    }
    public void SetRun(bool fisRun)
    {
        // Before Start has run, the choice is also stored in isStartRun, which Start passes back
        // to SetRun.
        if (!isStarted)
        {
            isStartRun = fisRun;
        }
        isRun = fisRun;
    }
    float fps=0;
    float fpsTime=0;
    float lastUpdateTime=0;
    float lastRealTime;
    void Update()
    {
        float dTime = 0;
        if (isIgnoreTimeScale)
        {
            
            UpdateSinceTime();
            dTime=realTimeDelta;
        }
        else
        {
            dTime = Time.deltaTime;
        }
        // The timer resets to 0 on each emission and drops any extra time, so at most one fog is
        // added per frame. Example: emitRate 100 at 60 frames per second yields at most 60 fogs
        // per second.
        if (isRun)
        {
            timeCount+=dTime;
            if(timeCount>intervalTime)
            {
                timeCount=0;
                AddFog();
            }
        }
        fpsTime += dTime;
        fpsTime = 0;
        for (int i = 0; i < totalNum; i++)
        {

            MeshFogItem item = fogs[i];


            if (item.isUsed == true)
            {
                item.Update(dTime);
            }

        }
        // A block in use carries its remaining time in z, and returns to the unused list once z
        // reaches 0. The loop runs backwards so that RemoveAt does not skip the next entry.
        if (isNotCollapse)
        {
            int num = usedBlock.Count;
            for (int i = num - 1; i >= 0; i--)
            {
                Vector3 block = usedBlock[i];
                block.z -= dTime;
                if (block.z <= 0)
                {
                    block.z = 0;
                    unUsedBlock.Add(block);
                    usedBlock.RemoveAt(i);
                }
                else
                {
                    // The changed copy must be written back, because Vector3 is a value type.
                    usedBlock[i] = block;
                }

            }
        }

        
     
       
        
    }
    /// <summary>
    /// 瞬间爆出num个烟雾（可用于装弹药箱等）
    /// </summary>
    public void Burst(int num)
    {
        // Each AddFog takes one free pool item, so calls beyond the number of free items do
        // nothing.
        if (isEnableBurst)
        {
            for (int i = 0; i < num; i++)
            {
                AddFog();
            }
        }
        else
        {
            Debug.LogError("Burst enable plz");
        }
    }
    /// <summary>
    /// Starts the first unused pool item in array order. When every item is in use, nothing
    /// happens.
    /// </summary>
    public void AddFog()
    {
        for (int i = 0, num = fogs.Length; i < num; i++)
        {
            if (fogs[i].isUsed == false)
            {
                fogs[i].Start(this);
                break;
            }
        }
    }
}
