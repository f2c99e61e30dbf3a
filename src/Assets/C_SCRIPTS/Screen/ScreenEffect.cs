/*
 * Renders the game through a full-screen effect quad. The listed scene cameras draw into one
 * shared temporary render texture, and an orthographic camera made at startup films a mesh whose
 * material samples that texture, so swapping the material swaps the screen effect. Effects sit in
 * a sorted stack: pushes and pops pick the effect at the end of the list and start a timed
 * fade-out of the current one, and Update completes the switch when the fade reaches 100%. Init
 * runs lazily, only once, from the first quality or effect change. Quality NOMESH sends cameras
 * straight to the screen, and bloom, a low-resolution distortion camera and render-format probes
 * share the same textures and camera list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace C_SCREEN_EFFECT{
	/// <summary>
	/// Awake overwrites INSTANCE, so the last instance to wake is the one every static caller
	/// reaches, including the LightLine default in CreateAirEffect.
	/// </summary>
	[System.Serializable]
	[RequireComponent(typeof(MeshRenderer))]
	[RequireComponent(typeof(MeshFilter))]
	public class ScreenEffect : MonoBehaviour {
		/// <summary>
		/// Quality that PushEffect and ReplayEffect switch to when the system is still off (NOMESH)
		/// or not yet initialized.
		/// </summary>
		public ScreenQuality targetQuality = ScreenQuality.High;
		/// <summary>
		/// When set, Update turns the system off after the stack has held at most one entry long
		/// enough for the accumulator to reach 8.
		/// </summary>
		public bool autoDisable;
		/// <summary>
		/// Current quality; NOMESH means cameras render straight to the screen and this object is
		/// inactive.
		/// </summary>
		public ScreenQuality quality;

		/// <summary>
		/// Effect stack, kept sorted by SortEffect, whose last element is the effect shown (see
		/// PeekEffect); null until Init calls InitStack.
		/// </summary>
		private List<CEffect> effectList;
		/// <summary>
		/// Cameras redirected into tmpRenderTexture; index 0 is the reference camera for the air
		/// camera, the render camera's clip planes and FocusPosition, and TopCamera changes it.
		/// </summary>
		public List<Camera> includeCams;
		/// <summary>
		/// Array copy of includeCams, rebuilt only when membership changes, used by the loops that
		/// assign targetTexture.
		/// </summary>
		private Camera[] _cameras;
		private Camera[] cameras{
			get{
				return _cameras;
			}
		}
		/// <summary>
		/// Perspective camera parented to includeCams[0] that draws only the Water layer into
		/// tmpAirEffectTexture, which effect materials read as _AirEffectTex.
		/// </summary>
		[HideInInspector]
		public Camera airEffectCamera;
		/// <summary>
		/// Orthographic camera built in Init that films the effect quad; OnCameraChanged keeps its
		/// depth one above the deepest included camera so it draws last.
		/// </summary>
		[HideInInspector]
		public Camera renderCamera;

		/// <summary>
		/// Prefabs for CreateAirEffect, which instantiates a new copy on every call.
		/// </summary>
		public BombWaveControl bombWavePrefab;
		public HotAirControl hotAirPrefab;
		public LightLineControl lightLinePrefab;
		public DismissCircle dismissCirclePrefab;

		/// <summary>
		/// Quad bounds in local units, set in Init from width, height and sizePerBlock, and read by
		/// CreateMesh and getPosition.
		/// </summary>
		[HideInInspector]
		public float left;
		[HideInInspector]
		public float right;
		[HideInInspector]
		public float top;
		[HideInInspector]
		public float bottom;
		/// <summary>
		/// Cell sizes written as a side effect of CreateMesh, negative when the bounds are
		/// reversed; they keep the values of the last call.
		/// </summary>
		[HideInInspector]
		private float horizonDis;
		[HideInInspector]
		private float verticalDis;

		[HideInInspector]
		public Mesh mesh;

		[HideInInspector]
		public MeshRenderer meshRender;
		/// <summary>
		/// Named bloom curves played through bloomPlayer by PlayBloom.
		/// </summary>
		[HideInInspector]
		public List<BloomCurve> bloomsList = new List<BloomCurve>();

		private BloomPlayer bloomPlayer;

		/// <summary>
		/// Effect whose material is on the quad; only ChangeEffectDirect sets it, and after Init it
		/// is never null because GetEffect falls back to noEffect.
		/// </summary>
		public AbsEffect currentEffect;
		private CEffect cffect;
		private EffectState cffectState;

		public int width=25; //高品质假3d模式 下的宽度高度 因为受现实器宽高比影响 再此设置为高度比较大的显示器的宽高比 再运行时会处理成符合显示器的比
		public int height=15; //高品质假3d模式 下的宽度高度 因为受现实器宽高比影响 再此设置为高度比较大的显示器的宽高比 再运行时会处理成符合显示器的比
		/// <summary>
		/// Grid width over height after Init fits it to the screen, passed to NoEffect and
		/// BossBombScreenEffect.
		/// </summary>
		private float ratio;

		private NoEffect noEffect;
		private BossBombScreenEffect bossBomb;
		private ReviveEffect revive;
		private FishEyeEffect fishEye;
		private UnderWaterEffect underWater;
		private LUTEffect lutEffect;
		private FishEye1Effect fishEye1Effect;
		private UnderIceEffect underIce;
		private ScreenNoise0Effect noiseEffect;
		private AimHighEffect aimHighEffect;
		private ScreenBlur0Effect blurEffect;
		private ScreenBlur1Effect blur1Effect;
		private ScreenNoise1Effect noise1Effect;
		private DarkEffect darkEffect;
		private ScreenBlur2Effect blur2Effect;
		private ColorEffect colorEffect;
		private VideoEffect videoEffect;
		private MasakaEffect masakaEffect;
		private Slomo1Effect slomo1Effect;
		private Slomo2Effect slomo2Effect;
		private Slomo3Effect slomo3Effect;
		private AimHighEffect1 aimHigh1Effect;
		private RingEffect ringEffect;
		private ScreenNoise2Effect noise2Effect;
		private ScreenDepthEffect screenDepthEffect;
		private BGunEffect bGunEffect;
		private DumpicateNoEffect dumpicateNoEffect;
		private RedSceneEffect redSceneEffect;
		private RedSceneSimpleEffect redSceneSimpleEffect;
		private ScreenNoise3Effect noise3Effect;
		private LookAnotherEffect lookAnotherEffect;
		private HeroRunEffect heroRunEffect;
		private SingleDarkEffect singleDarkEffect;
		private ShieldEffect shieldEffect;
		private ShieldAdvanceEffect shieldAdvanceEffect;

		/// <summary>
		/// Glow settings pushed to glowMat every frame by UpdateBloom; Init sets them to 1, 1.0 and
		/// 1.0.
		/// </summary>
		public int bloomBlurIterations;
		public float bloomBlurSpread;
		public float bloomMultiplier;
		/// <summary>
		/// Bloom textures taken by EnableBloom (blurA and blurB at a quarter of screen size, this
		/// one at full size) and returned to the pool by DisableBloom.
		/// </summary>
		public RenderTexture bloomEffectRenderTexture;
		public RenderTexture blurA;
		public RenderTexture blurB;
		public Color _FilterColor =Color.white;
		/// <summary>
		/// Effect types that get the dense highMesh in ChangeEffectDirect; every other type gets
		/// the two-triangle lowMesh.
		/// </summary>
		private List<CEffect> highMeshEffect;


		public bool isBloomEnabled;
		/// <summary>
		/// Frames since bloom was switched on or the effect changed, capped at 1; UpdateBloom
		/// rebinds _MainTex to bloomEffectRenderTexture when it first reaches 1.
		/// </summary>
		public int bloomEnabledTimeCount;

		public static ScreenEffect INSTANCE;
		/// <summary>
		/// World size of one grid cell; with 1 the quad spans width by height units.
		/// </summary>
		private float sizePerBlock = 1;
		/// <summary>
		/// Highest depth found among active included cameras by OnCameraChanged; the search starts
		/// at -100, so a camera at or below -100 is never picked.
		/// </summary>
		private float maxDepth = -100;
		private MeshFilter _meshFilter;
		/// <summary>
		/// World rectangle covered by the quad on x and z: its position holds the left edge and the
		/// bottom edge (top minus realHeight), and its size is the quad size.
		/// </summary>
		public Rect screenWorldPos;
		/// <summary>
		/// Lazy lookup; RequireComponent ensures the component exists.
		/// </summary>
		public MeshFilter meshFilter{
			get{
				if(_meshFilter==null){_meshFilter = GetComponent<MeshFilter>();}
				return _meshFilter;
			}
		}


		/// <summary>
		/// Full quad size (right-left and top-bottom), used for the render camera's aspect and
		/// orthographic size.
		/// </summary>
		public float realWidth;
		public float realHeight;

		//ios enableAirEffect 性能
		private bool _isAirEffectEnable=false;
		/// <summary>
		/// True only after EnableAirEffect has built or revived the air camera and its texture;
		/// DisableAirEffect and a failed format check clear it.
		/// </summary>
		public bool isAirEffectEnable{
			get{
				return _isAirEffectEnable;
			}
		}
		private TestEffect testEffect;
		/// <summary>
		/// Shared target of every included camera; SetRenderTexture reallocates it on each quality
		/// change.
		/// </summary>
		public RenderTexture tmpRenderTexture;
		public RenderTexture tmpAirEffectTexture;
		private bool isChangeingQuality;
		private System.Action autoEndEffectAction;

		/// <summary>
		/// Guards Init so it runs once; PlayBloom also ignores calls made before it is set.
		/// </summary>
		private bool isInitialized;
		/// <summary>
		/// One material per effect, handed to the effect objects in Init; the effect's mat is what
		/// ends up on the quad.
		/// </summary>
		public Material normalMat;
		public Material bossBombMat;
		public Material reviveMat;
		public Material fishEyeMat;
		public Material underWaterMat;
		public Material lutMat;
		public Material fishEye1Mat;
		public Material underIceMat;
		public Material screenNoise0Mat;
		public Material aimHighMat;
		public Material ScreenBlur0Mat;
		public Material ScreenBlur1Mat;
		public Material screenNoise1Mat;
		public Material darkMat;
		public Material screenBlur2Mat;
		public Material colorMat;
		public Material videoMat;
		public Material masakaMat;
		public Material slomo1Mat;
		public Material slomo2Mat;
		public Material slomo3Mat;
		public Material aimHigh1Mat;
		public Material ringMat;
		public Material screenNoise2Mat;
		public Material gun0Mat;
		public Material gun1Mat;
		public Material gun2Mat;
		public Material gun3Mat;
		public Material testMat;
		public Material lookAnotherMat;
		public Material screenDepthMat;
		public Material redSceneMat;
		public Material redSceneSimpleMat;
		public Material screenNoise3Mat;
		public Material heroRunMat;
		public Material glowMat;
		public Material singleDarkMat;
		public Material shieldMat;
		public Material shieldAdvanceMat;
		/// <summary>
		/// Built in Init by CreateMesh: lowMesh has 1x1 cells (4 vertices, 2 triangles) and
		/// highMesh 25x15 cells (416 vertices, 750 triangles).
		/// </summary>
		public Mesh lowMesh;
		public Mesh highMesh;

		/// <summary>
		/// Publishes the singleton and parks the object as an inactive root at y 10000 with
		/// identity rotation and scale; it stays inactive until ChangeQuality picks a quality other
		/// than NOMESH, and the render camera in Init is placed relative to this transform.
		/// </summary>
		void Awake(){
			ScreenEffect.INSTANCE = this;

			this.gameObject.transform.parent = null;
			gameObject.SetActive(false);
			gameObject.transform.position = new Vector3(0,10000,0);
			gameObject.transform.rotation = Quaternion.identity;
			gameObject.transform.localScale = Vector3.one;

			highMeshEffect = new List<CEffect>();
			// Only membership matters here, since ChangeEffectDirect tests it with Contains.
			highMeshEffect.AddRange(new CEffect[]{
				CEffect.AimHigh
				,CEffect.Slomo1
				,CEffect.Slomo2
				,CEffect.Slomo3
				,CEffect.ScreenNoise1
				,CEffect.UnderIce
				,CEffect.Revive
				,CEffect.Ring
				,CEffect.ScreenNoise2
				,CEffect.ScreenNoise0
				,CEffect.FishEye
				,CEffect.FishEye1
				,CEffect.UnderWater
				,CEffect.BGun
				,CEffect.RedScene
				,CEffect.TEST
				,CEffect.RedSceneEffectSimple
				,CEffect.HeroRun
				,CEffect.ShieldAdvance
			});
		}



		/// <summary>
		/// Builds everything on the first call and returns at once on later calls; it needs
		/// GameCameraController.INSTANCE with at least one camera, because includeCams[0] feeds the
		/// render camera and the air camera.
		/// </summary>
		void Init(){
			if(this.isInitialized){
				return;
			}
			this.isInitialized=true;

			includeCams = new List<Camera>();
			bloomPlayer=new BloomPlayer();
			//上面效果使用的主摄像机
			GameObject gogo = GameObject.Find("ProFlareCamera");
			// The ProFlareCamera and the boss HP UI camera join only if found active at this
			// moment; cameras that appear later must be added through IncludeCamera.
			Camera specialToCheckBloomCamera=null;
			if(gogo!=null && gogo.activeInHierarchy){
				specialToCheckBloomCamera = gogo.GetComponent<Camera>();
			}
			List<Camera> allcams = new List<Camera>();
			allcams.Add(GameCameraController.INSTANCE.sceneCamera);
			allcams.Add(GameCameraController.INSTANCE.effectCamera);
			allcams.Add(GameCameraController.INSTANCE.sceneBgCamera);
			allcams.Add(GameCameraController.INSTANCE.gunCamera);
			if(specialToCheckBloomCamera!=null){
				allcams.Add(specialToCheckBloomCamera);
			}

			if(BossHpUI._INSTANCE!=null && BossHpUI._INSTANCE.gameObject.activeInHierarchy) {
				allcams.Add(BossHpUI._INSTANCE.cam);
			}

			// Cameras are added in this order, skipping nulls and repeats, so the scene camera
			// becomes includeCams[0] when it exists.
			IncludeCamera(allcams.ToArray());

			meshRender = GetComponent<MeshRenderer>();
			//计算相机最大宽高
			int tmpheight = (int)(width*Screen.height/(1.0f*Screen.width));
			if(tmpheight<=0){tmpheight=1;}
			if(tmpheight<height){
				int tmpHeight1 = (int)(height*Screen.width/(1.0f*Screen.height));
				if(tmpHeight1<=0){tmpHeight1=1;}
				width = tmpHeight1;
			}else{
				height = tmpheight;
			}

			// Bounds centred on the object: for 26x15 cells of size 1 this gives left -13, right
			// 13, top 7.5 and bottom -7.5, so realWidth 26 and realHeight 15.
			left = -sizePerBlock*width/2f;
			top = sizePerBlock*height/2f;
			right = sizePerBlock*width/2f;
			bottom = -sizePerBlock*height/2f;

			realWidth = right-(left);
			realHeight = top-(bottom);

			// For 26x15 the ratio is about 1.733.
			ratio = width/(height*1f);

			// GetEffect maps each CEffect value to one of these instances, so every effect is
			// created once here and reused on every switch.
			noEffect = new NoEffect(normalMat,ratio);
			bossBomb = new BossBombScreenEffect(bossBombMat,ratio);
			revive = new ReviveEffect(CEffect.Revive,reviveMat);
			fishEye = new FishEyeEffect(CEffect.FishEye,fishEyeMat);
			underWater = new UnderWaterEffect(CEffect.UnderWater,underWaterMat);
			lutEffect = new LUTEffect(CEffect.Lut,lutMat);
			fishEye1Effect = new FishEye1Effect(CEffect.FishEye1,fishEye1Mat);
			underIce = new UnderIceEffect(CEffect.UnderIce,underIceMat);
			noiseEffect = new ScreenNoise0Effect(CEffect.ScreenNoise0,screenNoise0Mat);
			aimHighEffect = new AimHighEffect(CEffect.AimHigh,aimHighMat);
			blurEffect = new ScreenBlur0Effect(CEffect.ScreenBlur0,ScreenBlur0Mat);
			blur1Effect = new ScreenBlur1Effect(CEffect.ScreenBlur1,ScreenBlur1Mat);
			noise1Effect = new ScreenNoise1Effect(CEffect.ScreenNoise1,screenNoise1Mat);
			bGunEffect = new BGunEffect(CEffect.BGun,gun0Mat,gun1Mat,gun2Mat,gun3Mat);
			redSceneEffect = new RedSceneEffect(CEffect.RedScene,redSceneMat);
			redSceneSimpleEffect = new RedSceneSimpleEffect(CEffect.RedSceneEffectSimple,redSceneSimpleMat);
			noise3Effect = new ScreenNoise3Effect(CEffect.ScreenNoise3,screenNoise3Mat);
			testEffect = new TestEffect(CEffect.TEST,testMat);
			lookAnotherEffect = new LookAnotherEffect(CEffect.LookAnother,lookAnotherMat);
			// Shares normalMat with noEffect but is built with ratio 1 instead of the grid ratio.
			dumpicateNoEffect = new DumpicateNoEffect(normalMat,1);
			darkEffect = new DarkEffect(CEffect.Dark,darkMat);
			blur2Effect = new ScreenBlur2Effect(CEffect.ScreenBlur2,screenBlur2Mat);
			colorEffect = new ColorEffect(CEffect.Color,colorMat);
			videoEffect = new VideoEffect(CEffect.Video,videoMat);
			masakaEffect = new MasakaEffect(CEffect.Masaka,masakaMat);
			slomo1Effect = new Slomo1Effect(CEffect.Slomo1,slomo1Mat);
			slomo2Effect = new Slomo2Effect(CEffect.Slomo2,slomo2Mat);
			slomo3Effect = new Slomo3Effect(CEffect.Slomo3,slomo3Mat);
			aimHigh1Effect = new AimHighEffect1(CEffect.AimHigh1,aimHigh1Mat);
			ringEffect = new RingEffect(CEffect.Ring,ringMat);
			noise2Effect = new ScreenNoise2Effect(CEffect.ScreenNoise2,screenNoise2Mat);
			screenDepthEffect = new ScreenDepthEffect(screenDepthMat);
			heroRunEffect = new HeroRunEffect(CEffect.HeroRun,heroRunMat);
			singleDarkEffect = new SingleDarkEffect (CEffect.SingleDark,singleDarkMat);
			shieldEffect = new ShieldEffect(CEffect.Shield,shieldMat);
			shieldAdvanceEffect = new ShieldAdvanceEffect(CEffect.ShieldAdvance,shieldAdvanceMat);


			// Must follow the bounds above, since CreateMesh reads left, right, top and bottom;
			// the grid sizes passed are fixed and do not follow the fitted width and height.
			lowMesh = CreateMesh(1,1);
			highMesh = CreateMesh(25,15);


			bloomBlurIterations = 1;
			bloomBlurSpread=1.0f;
			bloomMultiplier=1.0f;
			meshFilter.sharedMesh = highMesh;//发光需要高品质的网格

			// Does nothing here unless bloom is already on.
			UpdateBloom();

			// Orthographic camera that sees only the TransparentFX layer and clears to black; with
			// orthographicSize realHeight/2 and aspect realWidth/realHeight its view matches the
			// quad exactly (7.5 and 26/15 in the 26x15 case). It sits 50 units along the object's
			// up axis looking back at it.
			GameObject tmpGO = new GameObject("RenderCamera");
			Camera tmpCam = tmpGO.AddComponent<Camera>();
			tmpCam.cullingMask = LayerMask.GetMask("TransparentFX");
			tmpCam.clearFlags = CameraClearFlags.Color;
			tmpCam.backgroundColor = Color.black;
			tmpCam.isOrthoGraphic = true;
			tmpCam.farClipPlane = includeCams[0].farClipPlane;
			tmpCam.nearClipPlane = includeCams[0].nearClipPlane;
			tmpCam.fieldOfView = includeCams[0].fieldOfView;
			tmpCam.aspect = realWidth/realHeight;
			tmpCam.orthographicSize = realHeight/2;
			tmpCam.transform.parent = this.transform;

			renderCamera = tmpCam;
			renderCamera.gameObject.AddComponent<RenderCameraClear>();
			renderCamera.transform.localPosition = Vector3.up*50;
			renderCamera.transform.LookAt(this.transform.position);

			// Temporary depth; OnCameraChanged just below sets it to one above the deepest
			// included camera.
			renderCamera.depth = -1;

			OnCameraChanged();
			InitStack();

			// NoEffect becomes the base entry of the stack, and PopEffect refuses to remove it.
			PushEffect(CEffect.NoEffect);

			// PushEffect's ChangeEffect does nothing while currentEffect is still null, so this
			// direct change is what first sets currentEffect, without any fade.
			ChangeEffectDirect(CEffect.NoEffect,0.1f);

			Vector3 worldPos = this.transform.position;
			screenWorldPos.Set(left+worldPos.x,top+worldPos.z-realHeight,realWidth,realHeight);

			// Comes last because it needs includeCams[0] to attach the air camera to.
			EnableAirEffect();
		}
		/// <summary>
		/// Maps fractions of the quad to a world point one unit above its plane: percentX 0 is the
		/// left edge and 1 the right, percentY 0 the bottom and 1 the top. With left -13 and right
		/// 13, percentX 0.25 gives -13*0.75 + 13*0.25 = -6.5 along transform.right.
		/// </summary>
		public Vector3 getPosition(float percentX,float percentY){
			return transform.position
				+transform.right*(left*(1-percentX)+right*percentX)
				+transform.forward*(bottom*(1-percentY)+top*percentY)
				+transform.up;
		}
		/// <summary>
		/// Forwards to the effect instance; before Init every effect field is null, so such calls
		/// are dropped, and types without a case reach noEffect.
		/// </summary>
		public void SetFloat(CEffect type,string name,float value){
			AbsEffect absEffect = GetEffect(type);
			if(absEffect!=null){
				absEffect.SetFloat(name,value);
			}
		}
		public void SetAction(CEffect type,string name,System.Action act){
			AbsEffect absEffect = GetEffect(type);
			if (absEffect != null) {
				absEffect.SetAction(name,act);
			}
		}

		/// <summary>
		/// The default branch returns noEffect, so after Init the result is never null.
		/// </summary>
		public AbsEffect GetEffect(CEffect type){
			switch(type){
			case CEffect.NoEffect:
				return noEffect;
			case CEffect.BossBomb:
				return bossBomb;
			case CEffect.Revive:
				return revive;
			case CEffect.FishEye:
				return fishEye;
			case CEffect.UnderWater:
				return underWater;
			case CEffect.Lut:
				return lutEffect;
			case CEffect.FishEye1:
				return fishEye1Effect;
			case CEffect.UnderIce:
				return underIce;
			case CEffect.ScreenNoise0:
				return noiseEffect;
			case CEffect.AimHigh:
				return aimHighEffect;
			case CEffect.ScreenBlur0:
				return blurEffect;
			case CEffect.ScreenBlur1:
				return blur1Effect;
			case CEffect.ScreenNoise1:
				return noise1Effect;
			case CEffect.Dark:
				return darkEffect;
			case CEffect.ScreenBlur2:
				return blur2Effect;
			case CEffect.Color:
				return colorEffect;
			case CEffect.Video:
				return videoEffect;
			case CEffect.Masaka:
				return masakaEffect;
			case CEffect.Slomo1:
				return slomo1Effect;
			case CEffect.Slomo2:
				return slomo2Effect;
			case CEffect.Slomo3:
				return slomo3Effect;
			case CEffect.AimHigh1:
				return aimHigh1Effect;
			case CEffect.Ring:
				return ringEffect;
			case CEffect.ScreenNoise2:
				return noise2Effect;
			case CEffect.TEST:
				return testEffect;
			case CEffect.ScreenDepth:
				return screenDepthEffect;
			case CEffect.BGun:
				return bGunEffect;
			case CEffect.DumpicateNoEffect:
				return dumpicateNoEffect;
			case CEffect.RedScene:
				return redSceneEffect;
			case CEffect.RedSceneEffectSimple:
				return redSceneSimpleEffect;
			case CEffect.ScreenNoise3:
				return noise3Effect;
			case CEffect.LookAnother:
				return lookAnotherEffect;
			case CEffect.HeroRun:
				return heroRunEffect;
			case CEffect.SingleDark:
				return singleDarkEffect;
			case CEffect.Shield:
				return shieldEffect;
			case CEffect.ShieldAdvance:
				return shieldAdvanceEffect;
			default:
				return noEffect;
			}
		}
		/// <summary>
		/// Count of CEffect names, computed on first read and cached; the -1 start forces that
		/// first computation.
		/// </summary>
		public static int EffectNum{
			get{
				if(_effectNum<=0){
					_effectNum = System.Enum.GetNames(typeof(CEffect)).Length;
				}
				return _effectNum;
			}
		}
		private static int _effectNum=-1;
		/// <summary>
		/// 改变画质
		/// </summary>
		public void ChangeQuality(ScreenQuality fquality){
			// Resets the auto-disable timer so a new quality gets the full countdown. Only the
			// success flag of the four-channel probe is used: if no render texture format works,
			// quality is forced to NOMESH before Init and nothing else changes.
			Debug.Log("Change quality "+fquality);
			removeTimeCount = 0;
		
			RenderTextureFormat format4;
			bool result = GetFourChannelRenderTextureType(out format4);
			if(!result){
				//此系统完全不支持屏幕特效 所以将画质强制设置为noMesh
				quality = ScreenQuality.NOMESH;
				return;
			}
			// Init is idempotent and must come before any camera, texture or material work below.
			Init();
			quality = fquality;
			// Sends every included camera back to the screen and hides the quad, releasing the
			// bloom textures if bloom was on.
			if(quality==ScreenQuality.NOMESH){
				int i = 0;
				int len = cameras.Length;
				for( ;i<len;i++){
					cameras[i].targetTexture = null;

				}
				gameObject.SetActive(false);
				if(isBloomEnabled){
					DisableBloom();
				}
			}else{
				// Reallocates the shared texture at the new scale, points the cameras at it, lets
				// the current effect react and puts its material back on the quad.
				gameObject.SetActive(true);
				SetRenderTexture();
				if(currentEffect!=null){
					currentEffect.OnChangeQuality();
					meshRender.sharedMaterial = currentEffect.mat;
				}


				// Bloom is switched off and on so its textures are reallocated; EnableBloom only
				// acts while bloom is off, so this order is needed.
				if(isBloomEnabled){
					DisableBloom();
					EnableBloom();
				}
			}
		}


		/// <summary>
		/// Ignored while off, before Init, or when the index is outside bloomsList.
		/// </summary>
		public void PlayBloom(int index){
			if (quality == ScreenQuality.NOMESH||(!isInitialized)||bloomsList==null) {
				return;
			}
			if(index>=0&&index<bloomsList.Count){
				bloomPlayer.PlayCurve (this, bloomsList[index]);
			}
		}
		/// <summary>
		/// Plays the first curve whose name matches exactly; a name with no match does nothing.
		/// </summary>
		public void PlayBloom(string bloomName){
			if (quality == ScreenQuality.NOMESH||(!isInitialized)||bloomsList==null) {
				return;
			}
			int i=0,len = bloomsList.Count;
			for(;i<len;i++){
				if(bloomsList[i].name.Equals(bloomName)){
					bloomPlayer.PlayCurve(this,bloomsList[i]);
					return;
				}
			}
		}


		/// <summary>
		/// Replaces the stack with an empty list; Init calls it before the NoEffect push.
		/// </summary>
		public void InitStack(){
			effectList = new List<CEffect>();
		}


		/// <summary>
		/// True after the latest stack change was a push and false after a pop; exposed read-only
		/// through stackPush.
		/// </summary>
		private static bool _stackPush = false;
		public static bool stackPush{
			get{ return _stackPush;}
		}
		/// <summary>
		/// Applies values to one effect without touching the stack: Type() 0 sets a float, 1 sets
		/// an action, and other types and null entries are skipped.
		/// </summary>
		public void SetEffectParams(CEffect type,params CScreenValue[] screenValue){
			if(screenValue!=null){
				int len = screenValue.Length;
				for(int i = 0;i<len;i++){
					CScreenValue value = screenValue[i];
					if(value!=null){
						switch(value.Type()){
						case 0:
							SetFloat(type,value.Key,value.FloatValue);
							break;
						case 1:
							SetAction(type,value.Key,value.ActionValue);
							break;
						default:
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Wakes the system first when it is off or not initialized, then ignores a type that is
		/// already stacked; values are applied before the switch so the effect starts with them.
		/// </summary>
		public void PushEffect(CEffect push,float preExitTime = 0.1f,float currentEnterTimeScale =1,params CScreenValue[] screenValue){
			if(quality == ScreenQuality.NOMESH || (!isInitialized)){
				ChangeQuality(targetQuality);
			}
			// Null when ChangeQuality returned early because no render texture format is
			// supported, which leaves Init unrun.
			if(effectList== null){
				return;
			}
			if(effectList.Contains(push)){
				return;
			}
			Debug.Log("Screen effect push "+push);



			//赋值需要的参数
			if(screenValue!=null){
				int len = screenValue.Length;
				for(int i = 0;i<len;i++){
					CScreenValue value = screenValue[i];
					if(value!=null){
						switch(value.Type()){
						case 0:
							SetFloat(push,value.Key,value.FloatValue);
							break;
						case 1:
							SetAction(push,value.Key,value.ActionValue);
							break;
						default:
							break;
						}
					}
				}
			}
			// With entries already present, the new type is added and the list re-sorted, and a
			// switch starts only if the last element changed; a type with a larger CEffect value
			// than the current top lands earlier in the list, so the shown effect stays while the
			// new one waits for later pops.
			int currentEffectIndex = effectList.Count;
			if(currentEffectIndex > 0){
				//如果原来有特效叠加上去
				effectList.Add(push);
				// Top before sorting, used to detect whether the push changed it.
				CEffect peekEffect = effectList[currentEffectIndex-1];
				SortEffect();
				_stackPush =  true;
				currentEffectIndex = effectList.Count;
				if(currentEffectIndex  == 1){
					ChangeEffect(push,preExitTime,currentEnterTimeScale);
				}else{
					if(peekEffect != effectList[currentEffectIndex -1] ){
						ChangeEffect(effectList[currentEffectIndex-1],preExitTime,currentEnterTimeScale);
					}
				}
			}else{
				// Empty stack: the pushed type becomes the top, and the switch uses a fixed 0.1 s
				// fade and enter scale 1, ignoring the arguments.
				_stackPush =  true;
				effectList.Add(push);
				ChangeEffect(push,0.1f,1);
			}
		}
		/// <summary>
		/// NoEffect is never popped, and neither is a type that is not stacked. After removal the
		/// new top is switched to with the given fade even when it was already showing, so popping
		/// a lower entry restarts the fade on the current effect.
		/// </summary>
		public void PopEffect(CEffect pop,float currentExitTime = 0.1f, float nextEnterTimeScale=1){
			if(pop!=CEffect.NoEffect&&effectList!=null && effectList.Contains(pop)){

				_stackPush = false;
				effectList.Remove(pop);
				int size = effectList.Count;
				Debug.Log("Screen effect pop "+pop+", back to "+PeekEffect);
				if(size > 0 ){
					ChangeEffect(effectList[size-1],currentExitTime,nextEnterTimeScale);
				}
				// With one entry or none left, the auto-disable countdown starts over.
				if(size <= 1){
					removeTimeCount = 0;
				}
			}
		}
		/// <summary>
		/// Restarts an effect that is already stacked and sits at index 0, the front of the sorted
		/// list, which holds the largest CEffect value; other types are ignored.
		/// </summary>
		public void ReplayEffect(CEffect push,params CScreenValue[] screenValue){
			if(quality == ScreenQuality.NOMESH || (!isInitialized)){
				ChangeQuality(targetQuality);
			}
			if(effectList== null){
				return;
			}
			if(!effectList.Contains(push)){
				return;
			}
			if(effectList.Count>0 && effectList[0]!=push ){
				return;
			}
			// As a params array, screenValue is empty rather than null when no values are passed,
			// so the restart below still runs; only an explicit null skips it.
			if(screenValue!=null){
				int len = screenValue.Length;
				for(int i = 0;i<len;i++){
					CScreenValue value = screenValue[i];
					if(value!=null){
						switch(value.Type()){
						case 0:
							SetFloat(push,value.Key,value.FloatValue);
							break;
						case 1:
							SetAction(push,value.Key,value.ActionValue);
							break;
						default:
							break;
						}
					}
				}
				// Restarts at once with enter scale 1, skipping the fade-out.
				ChangeEffectDirect(push,1);
			}
		}

		/// <summary>
		/// Default fade-out seconds per type: 0.1 for the four fast types, 3 for BossBomb, 1 for
		/// ShieldAdvance, and 0.2 for the rest, including the two listed explicitly.
		/// </summary>
		public float ExitDefaultTime(CEffect pop){
			switch(pop){
			case CEffect.AimHigh:
			case CEffect.Slomo3:
			case CEffect.ScreenNoise1:
			case CEffect.LookAnother:
				return 0.1f;
			case CEffect.RedSceneEffectSimple :
				return 0.2f;
			case CEffect.BossBomb:
				return 3.0f;
			case CEffect.SingleDark:
				return 0.2f;
			case CEffect.ShieldAdvance :
				return 1.0f;
			default:
				return 0.2f;
			}
		}
		/// <summary>
		/// Returns 0.2 for every type.
		/// </summary>
		public float EnterDefaultTimeScale(CEffect effect){
			switch(effect){
			default:
				return 0.2f;
			}
		}
		/// <summary>
		/// Orders the stack by descending CEffect value: the comparer returns 1 when e1 &lt; e2,
		/// which puts the smaller value later. With values 3, 7 and 5 stacked the list becomes 7,
		/// 5, 3, and PeekEffect reports 3.
		/// </summary>
		private void SortEffect(){
			effectList.Sort(delegate(CEffect e1,CEffect e2){
				if(e1<e2){
					//e1 优先级高 应该放的靠前
					return 1;
				}else if(e1>e2){
					//e2 优先级高 
					return -1;
				}
				//完全相等
				return 0;
			});
		}
		/// <summary>
		/// Last list element, or NoEffect when the stack is missing or empty.
		/// </summary>
		public CEffect PeekEffect{
			get{
				if(effectList!=null && effectList.Count>0){
					return effectList[effectList.Count-1];
				}
				return CEffect.NoEffect;
			}
		}
		/// <summary>
		/// Empties the stack, NoEffect base included, without changing currentEffect, so the next
		/// push takes the empty-stack path; needs Init to have run, since effectList is null
		/// before.
		/// </summary>
		public void ClearStackEffect(){
			effectList.Clear();
		}

		/// <summary>
		/// 设置RenderTexture分辨率 
		/// </summary>	
		private void SetRenderTexture(){
			// Returns the previous shared texture to Unity's temporary pool before taking a new
			// one, so each quality change holds only one. High keeps the screen size, Middle uses
			// 86% and Low 70%, truncated: at 1920x1080, Middle gives 1651x928 and Low 1344x756,
			// each with a 24-bit depth buffer.
			if(tmpRenderTexture!=null){
				RenderTexture.ReleaseTemporary(tmpRenderTexture);
				tmpRenderTexture = null;
			}
			int tmpWidth = Screen.width;
			int tmpHeight = Screen.height;
			switch(quality){
			case ScreenQuality.High:
				break;
			case ScreenQuality.Middle:
				tmpWidth = (int)(tmpWidth*0.86f);
				tmpHeight = (int)(tmpHeight*0.86f);
				break;
			case ScreenQuality.Low:
				tmpWidth = (int)(tmpWidth*0.7f);
				tmpHeight = (int)(tmpHeight*0.7f);
				break;
			}
			RenderTextureFormat type = RenderTextureFormat.Default;
		    tmpRenderTexture = RenderTexture.GetTemporary(tmpWidth,tmpHeight,24,type);
			tmpRenderTexture.wrapMode = TextureWrapMode.Clamp;
			// Every included camera draws into the same texture, which the quad material samples
			// as _MainTex.
			int i = 0;
			int len = cameras.Length;
			for(;i<len;i++){
				cameras[i].targetTexture = tmpRenderTexture;
			}
			if(currentEffect!=null && currentEffect.mat!=null){
				currentEffect.mat.SetTexture("_MainTex",tmpRenderTexture);
				meshRender.sharedMaterial.SetTexture("_MainTex",tmpRenderTexture);
			}
			// Reading meshRender.material gives the renderer its own material instance in Unity,
			// and the texture is bound on that instance as well.
			meshRender.material.SetTexture("_MainTex",tmpRenderTexture);
		}

		//创建气流效果相机
		public void EnableAirEffect(){
			// Clears the flag first, so it stays false when no render texture is supported or when
			// there is no first camera to attach to.
			_isAirEffectEnable = false;
			RenderTextureFormat format4;
			bool result = GetFourChannelRenderTextureType(out format4);
			if(!result){
				return;
			}
			// First run: any old air texture is returned to the pool and a quarter-size one is
			// taken (480x270 at 1920x1080, 16-bit depth); a new camera follows includeCams[0],
			// copying its aspect, field of view, depth and far plane, capping the near plane at
			// 0.6, and drawing only the Water layer over black.
			if(airEffectCamera == null){
				if(includeCams.Count>0 && includeCams[0]!=null){
					if(tmpAirEffectTexture!=null){
						RenderTexture.ReleaseTemporary(tmpAirEffectTexture);
					}
					tmpAirEffectTexture = RenderTexture.GetTemporary((int)(Screen.width/(4.0f)),(int)(Screen.height/(4.0f)),16,RenderTextureFormat.Default);
					tmpAirEffectTexture.filterMode = FilterMode.Bilinear;
					GameObject airCameraGO = new GameObject("AirEffect");
					airCameraGO.transform.parent = includeCams[0].transform;
					airCameraGO.transform.localPosition = Vector3.zero;
					airCameraGO.transform.localRotation = Quaternion.identity;
					airEffectCamera = airCameraGO.AddComponent<Camera>();
					airEffectCamera.cullingMask = LayerMask.GetMask("Water");
					airEffectCamera.aspect = includeCams[0].aspect;
					airEffectCamera.fieldOfView = includeCams[0].fieldOfView;
					airEffectCamera.clearFlags = CameraClearFlags.Color;
					airEffectCamera.backgroundColor = new Color(0,0,0,1);
					airEffectCamera.isOrthoGraphic = false;
					airEffectCamera.depth = includeCams[0].depth;
					airEffectCamera.renderingPath = RenderingPath.Forward;
					airEffectCamera.targetTexture = tmpAirEffectTexture;
					airEffectCamera.farClipPlane = includeCams[0].farClipPlane;
					airEffectCamera.nearClipPlane = Mathf.Min(0.6f,includeCams[0].nearClipPlane);
					_isAirEffectEnable = true;
					OnEnableDisableAirEffect(true);
				}
			}else{
				// Revival after DisableAirEffect: the existing camera is re-attached to the
				// current includeCams[0] and reactivated, and its texture is replaced by a
				// half-size one (960x540 at 1920x1080) that is assigned after the settings copy.
				airEffectCamera.transform.parent = includeCams[0].transform;
						airEffectCamera.transform.localPosition = Vector3.zero;
						airEffectCamera.transform.localRotation = Quaternion.identity;
						airEffectCamera.cullingMask = LayerMask.GetMask("Water");
						airEffectCamera.aspect =  includeCams[0].aspect;
						airEffectCamera.fieldOfView = includeCams[0].fieldOfView;
						airEffectCamera.clearFlags = CameraClearFlags.Color;
						airEffectCamera.backgroundColor = new Color(0,0,0,1);
						airEffectCamera.isOrthoGraphic = false;
						airEffectCamera.depth = includeCams[0].depth;
						airEffectCamera.renderingPath = RenderingPath.Forward;
						airEffectCamera.targetTexture = tmpAirEffectTexture;
						airEffectCamera.farClipPlane = includeCams[0].farClipPlane;
						airEffectCamera.nearClipPlane = Mathf.Min(includeCams[0].nearClipPlane,0.6f);;
						airEffectCamera.gameObject.SetActive(true);
						if(tmpAirEffectTexture!=null){
							RenderTexture.ReleaseTemporary(tmpAirEffectTexture);
						}
				tmpAirEffectTexture = RenderTexture.GetTemporary((int)(Screen.width/(2.0f)),(int)(Screen.height/(2.0f)),12,RenderTextureFormat.Default);
				airEffectCamera.targetTexture =	tmpAirEffectTexture;
						OnEnableDisableAirEffect(true);
						_isAirEffectEnable = true;
			}
		}
		/// <summary>
		/// Re-attaches the air camera to the current includeCams[0] and copies its settings while
		/// keeping the existing texture; unlike EnableAirEffect, this copies the near plane without
		/// the 0.6 cap. TopCamera changes includeCams[0] but does not call this.
		/// </summary>
		public void TopAirEffectCamera(){
			if(airEffectCamera!=null){
				airEffectCamera.transform.parent = includeCams[0].transform;
				airEffectCamera.transform.localPosition = Vector3.zero;
				airEffectCamera.transform.localRotation = Quaternion.identity;
				airEffectCamera.cullingMask = LayerMask.GetMask("Water");
				airEffectCamera.aspect =  includeCams[0].aspect;
				airEffectCamera.fieldOfView = includeCams[0].fieldOfView;
				airEffectCamera.clearFlags = CameraClearFlags.Color;
				airEffectCamera.backgroundColor = new Color(0,0,0,1);
				airEffectCamera.isOrthoGraphic = false;
				airEffectCamera.depth = includeCams[0].depth;
				airEffectCamera.renderingPath = RenderingPath.Forward;
				airEffectCamera.targetTexture = tmpAirEffectTexture;
				airEffectCamera.farClipPlane = includeCams[0].farClipPlane;
				airEffectCamera.nearClipPlane = includeCams[0].nearClipPlane;
			}
		}
		/// <summary>
		/// Returns the texture to the pool and hides the camera but keeps it, so the next
		/// EnableAirEffect takes the revival path; the current effect is told the air input is off.
		/// </summary>
		public void DisableAirEffect(){
			_isAirEffectEnable = false;
			if(airEffectCamera!=null){
				if(tmpAirEffectTexture!=null){
					RenderTexture.ReleaseTemporary(tmpAirEffectTexture);
				}
				tmpAirEffectTexture = null;
				airEffectCamera.gameObject.SetActive(false);
			}
			OnEnableDisableAirEffect(false);
		}
		/// <summary>
		/// Sets _IS_SCREEN_AIR_OPEN to 1 or 0 on the current material, binds the air texture when
		/// enabling, and then notifies the effect object; ChangeEffectDirect gives materials
		/// switched to later the same setup.
		/// </summary>
		public void OnEnableDisableAirEffect(bool isEnable){
			if(currentEffect != null){
				currentEffect.mat.SetFloat("_IS_SCREEN_AIR_OPEN",isEnable?1:0);
				if(isEnable){
					currentEffect.mat.SetTexture("_AirEffectTex",tmpAirEffectTexture);
				}
				currentEffect.OnEnableDisableAirEffect(isEnable);
			}
		}
		//气流效果的打开关闭涉及数据传输  为了提高游戏的逻辑效率 减少过多的空判断 方法有两个 
		//一、noeffect提高为第一优先级 就是不出现不需要是否为空的情况 
		//二、在lastupdate中 判断是不是开启 开启的时候 更新
		public bool isAirObjectOn = false;
		/// <summary>
		/// isAirObjectOn is a per-frame request: code that needs the air input sets it during the
		/// frame, and it is cleared here after use, so the shader flag drops to 0 in any frame
		/// where nothing sets it, even with air effects enabled.
		/// </summary>
		private void LateUpdate(){
			if(currentEffect!=null){
				currentEffect.mat.SetFloat("_IS_SCREEN_AIR_OPEN",isAirObjectOn&&isAirEffectEnable?1:0);
				isAirObjectOn = false;
			}
		}

		void OnDisable(){
		}


		/// <summary>
		/// Adds non-null cameras not yet present and points them at the shared texture, or at the
		/// screen while NOMESH; a null includeCams makes the call do nothing. OnCameraChanged runs
		/// even without changes, so the call also refreshes the render-camera depth and the glow
		/// placement.
		/// </summary>
		public void IncludeCamera(params Camera[] cams){
			if(includeCams!=null){
				int amount = cams.Length;
				bool change = false;
				for(int i = 0;i<amount;i++){
					if(cams[i]!=null && !includeCams.Contains(cams[i])){
						includeCams.Add(cams[i]);
						change = true;
						cams[i].targetTexture = quality==ScreenQuality.NOMESH?null:tmpRenderTexture;
					}
				}
				if(change){
					_cameras = includeCams.ToArray();
				}
				OnCameraChanged();
			}
		}
		/// <summary>
		/// Removes the listed cameras and sends them back to the screen; cameras not in the list
		/// are left untouched.
		/// </summary>
		public void ExcludeCamera(params Camera[] cams){
			if(includeCams!=null){
				bool change = false;
				for(int i = 0,len = cams.Length;i<len;i++){
					if(includeCams.Contains(cams[i])){
						cams[i].targetTexture = null;
						includeCams.Remove(cams[i]);
						change = true;
					}
				}
				if(change){
					_cameras = includeCams.ToArray();
				}
				OnCameraChanged();
			}
		}
		/// <summary>
		/// Sends every camera to the screen and empties the list; OnCameraChanged then finds no
		/// camera, so it only sets the render camera's depth to -99, and the glow component stays
		/// on the last camera chosen.
		/// </summary>
		public void ExcludeAllCamera(){
			if(includeCams!=null){
				for(int i = 0,len = includeCams.Count; i <len; i++){
					includeCams[i].targetTexture = null;
				}
				if(includeCams.Count>0){
					_cameras = new Camera[0];
				}
				includeCams.Clear();
				OnCameraChanged();
			}
		}

		/// <summary>
		/// Same search as OnCameraChanged but starting from float.MinValue, so any depth qualifies;
		/// returns null when no included camera is active and enabled.
		/// </summary>
		private Camera LastCamera(){
			Camera last = null;
			int amount = includeCams.Count;
			float max = float.MinValue;
			for(int i = 0;i<amount;i++){
				Camera cam = includeCams[i];
				if(cam!=null && cam.depth>max && cam.gameObject.activeInHierarchy && cam.enabled){
					last = cam;
					max = cam.depth;
				}
			}
			return last;
		}

		private Camera lastCamera;
		/// <summary>
		/// Finds the active, enabled included camera with the highest depth (on a tie the first in
		/// list order wins) and puts the render camera one above it, so depths 0, 1 and 2 give 3.
		/// CGlowScript is moved to that camera, the old component removed with DestroyImmediate and
		/// the new one enabled to match isBloomEnabled; the glow stays put when the winner is
		/// unchanged or no camera qualifies.
		/// </summary>
		private void OnCameraChanged(){
			maxDepth = -100;
			int amount = includeCams.Count;
			Camera last = null;
			for(int i = 0;i<amount;i++){
				Camera cam = includeCams[i];
				if(cam!=null && cam.depth>maxDepth && cam.gameObject.activeInHierarchy && cam.enabled){
					last = cam;
					maxDepth = cam.depth;
				}
			}
			if(renderCamera!=null){
				renderCamera.depth = maxDepth+1;
			}
			if(last!=null){
				if(lastCamera!=null){
					if(lastCamera == last){
						return;
					}else{
						CGlowScript _old = lastCamera.GetComponent<CGlowScript>();
						if(_old!=null){
							DestroyImmediate(_old);
						}
						last.gameObject.AddComponent<CGlowScript>();
						if(isBloomEnabled){
							CGlowScript.INSTANCE.enabled = true;

						}else{
							CGlowScript.INSTANCE.enabled = false;

						}
						lastCamera = last;
					}
				}else{
					last.gameObject.AddComponent<CGlowScript>();
					if(isBloomEnabled){
						CGlowScript.INSTANCE.enabled = true;

					}else{
						CGlowScript.INSTANCE.enabled = false;

					}
					lastCamera = last;
				}

			}
		}

		/// <summary>
		/// Runs every frame from Update and once from Init. With bloom on, the first call after
		/// EnableBloom or an effect change rebinds the current material's _MainTex to
		/// bloomEffectRenderTexture, and glow settings are pushed each frame. The blur texture is
		/// chosen by parity, so iterations 1 (the Init value) selects blurB and 2 selects blurA;
		/// the curve player advances on unscaled time, so a timeScale of 0 does not stop it.
		/// </summary>
		public void UpdateBloom(){
			if(isBloomEnabled){
				if(bloomEnabledTimeCount < 1){
					bloomEnabledTimeCount++;
					if(bloomEnabledTimeCount == 1){
						currentEffect.mat.SetTexture("_MainTex",bloomEffectRenderTexture);
					}
				}
				glowMat.SetFloat("_BlurSpread",bloomBlurSpread);
				glowMat.SetFloat("_GlowMultiplier",bloomMultiplier);
				glowMat.SetColor("_FilterColor",_FilterColor);
				if(bloomBlurIterations%2==0){
					glowMat.SetTexture("_Glow",blurA);
				}else{
					glowMat.SetTexture("_Glow",blurB);
				}
				bloomPlayer.Update(this,Time.unscaledDeltaTime);
			}
		}
		/// <summary>
		/// Moves an included camera to index 0, making it the reference for later air-camera setup
		/// and FocusPosition; cameras not in the list are ignored.
		/// </summary>
		public void TopCamera(Camera cam){
			if(includeCams!=null  && cam!=null){
				if(includeCams.Contains(cam)){
					int index = includeCams.IndexOf(cam);
					includeCams.RemoveAt(index);
					includeCams.Insert(0,cam);
					_cameras = includeCams.ToArray();
					OnCameraChanged();
				}
			}
		}
		/// <summary>
		/// One BossFaceAir instance, created on the first play and reused by both overloads.
		/// </summary>
		public BossFaceAir bossFaceAirPrefab;
		private BossFaceAir bossFaceAir;
		/// <summary>
		/// Plays with the fixed values 3 and 4 under the air camera, and does nothing when no air
		/// camera exists.
		/// </summary>
		public void PlayBossFaceAirEffect(){
			if(airEffectCamera!=null){
				if(bossFaceAir == null){
					bossFaceAir = GameObject.Instantiate(bossFaceAirPrefab) as BossFaceAir;
				}

				bossFaceAir.transform.parent = airEffectCamera.transform;
				bossFaceAir.transform.localPosition = Vector3.zero;
				bossFaceAir.transform.localRotation = Quaternion.identity;
				bossFaceAir.transform.localScale = Vector3.one;


				bossFaceAir.Play(3.0f,4f);
			}
		}
		/// <summary>
		/// Same as above with the caller's values; returns the instance, or null when there is no
		/// air camera.
		/// </summary>
		public BossFaceAir PlayBossFaceAirEffect(float duration,float amount=4){
			if(airEffectCamera!=null){
				if(bossFaceAir == null){
					bossFaceAir = GameObject.Instantiate(bossFaceAirPrefab) as BossFaceAir;
				}
				bossFaceAir.transform.parent = airEffectCamera.transform;
				bossFaceAir.transform.localPosition = Vector3.zero;
				bossFaceAir.transform.localRotation = Quaternion.identity;
				bossFaceAir.transform.localScale = Vector3.one;
				
				
				bossFaceAir.Play(duration,amount);
				return bossFaceAir;
			}
			return null;
		}
		/// <summary>
		/// Same pattern for HeroRunAir: one lazily created instance under the air camera, reused by
		/// both overloads.
		/// </summary>
		public HeroRunAir heroRunAirPrefab;
		private HeroRunAir heroRunAir;
		public void PlayHeroRunAirEffect(){
			if(airEffectCamera!=null){
				if(heroRunAir == null){
					heroRunAir = GameObject.Instantiate(heroRunAirPrefab) as HeroRunAir;
				}
				
				heroRunAir.transform.parent = airEffectCamera.transform;
				heroRunAir.transform.localPosition = Vector3.zero;
				heroRunAir.transform.localRotation = Quaternion.identity;
				heroRunAir.transform.localScale = Vector3.one;
				
				
				heroRunAir.Play();
			}
		}
		public void PlayHeroRunAirEffect(float duration){
			if(airEffectCamera!=null){
				if(heroRunAir == null){
					heroRunAir = GameObject.Instantiate(heroRunAirPrefab) as HeroRunAir;
				}
				
				heroRunAir.transform.parent = airEffectCamera.transform;
				heroRunAir.transform.localPosition = Vector3.zero;
				heroRunAir.transform.localRotation = Quaternion.identity;
				heroRunAir.transform.localScale = Vector3.one;
				
				
				heroRunAir.Play(duration);
			}
		}

		/// <summary>
		/// Ignored unless air effects are enabled and the camera exists. Each call instantiates a
		/// new prefab copy, and with null params the defaults sit in front of the air camera: 5
		/// units ahead for BombWave, and 3 for HotAir with duration 10000.
		/// </summary>
		public void CreateAirEffect(AirDistortEffect type,AirEffectParams param = null){
			if(!_isAirEffectEnable){return;};
			if(airEffectCamera == null){return;}
			switch(type){
			case AirDistortEffect.BombWave:
				BombWaveControl bw = GameObject.Instantiate(bombWavePrefab) as BombWaveControl;
				if(param == null){
					bw.Init(airEffectCamera.transform.position+airEffectCamera.transform.forward*5,bw.maxScale,bw.totalDuration);
				}else{
					bw.Init(param.pos,param.scale,param.duration);
				}
				break;
			case AirDistortEffect.HotAir:
				HotAirControl hotAir = GameObject.Instantiate(hotAirPrefab) as HotAirControl;
				if(param == null){
					hotAir.Init(airEffectCamera.transform.position+airEffectCamera.transform.forward*3,new Vector3(1,1,1),10000);
				}else{
					hotAir.Init(param.pos,param.scaleV3,param.duration,param.tranform);
				}
				break;
			case AirDistortEffect.LightLine:
				LightLineControl lightLine = GameObject.Instantiate(lightLinePrefab) as LightLineControl;
				if(param == null){
					Vector3 pos = airEffectCamera.transform.position;
					Vector3 dir = airEffectCamera.transform.forward;
					Vector3 firt = dir;
					// The line runs sideways across the view: crossing world up with the view
					// direction gives a horizontal perpendicular, but when the camera looks
					// straight up (dir.y == 1) that cross product is zero, so world left is used
					// instead. The line spans 20 units either side of a point 5 units ahead.
					if(dir.y != 1){
						firt = Vector3.Cross(Vector3.up,dir);
					}else{
						firt = Vector3.Cross(Vector3.left,dir);
					}
					Vector3 from = pos+dir*5+firt*20;
					Vector3 to = pos +dir*5-firt*20;
					// Points from the line's start back to the camera.
					Vector3 up = ScreenEffect.INSTANCE.airEffectCamera.transform.position - from;
					lightLine.Init(from,to,new Vector2(1,0.2f),0.5f,1,1,up,10000);
				}else{
					lightLine.Init(param.From,param.To,param.radius,param.yScale,param.speed,param.tensity,param.upDir,param.duration);
				}
				break;
			case AirDistortEffect.DismissCircle:
				DismissCircle dismiss = GameObject.Instantiate(dismissCirclePrefab) as DismissCircle;
				// Without params the circle keeps the prefab's own transform and plays with
				// duration 1.
				if(param!=null){
					dismiss.transform.position = param.pos;
					dismiss.transform.rotation = param.rotation;
					dismiss.transform.localScale = param.scaleV3;
					dismiss.Play(param.duration);
				}else{
					dismiss.Play(1);
				}
				break;
			}
		}

		/// <summary>
		/// Reusable parameter holders, so FocusPosition allocates nothing per call; it uses the
		/// first three.
		/// </summary>
		public CScreenFloat[] commonArray = new CScreenFloat[]{new CScreenFloat(),new CScreenFloat(),new CScreenFloat(),new CScreenFloat()};
		/// <summary>
		/// 聚焦 屏幕深度效果--opengl position是属于屏幕范围的3维坐标
		/// </summary>
		public void FocusPosition(Vector3 p,float duration =1,float range =5){
			// Depth of p along includeCams[0]'s forward axis: a camera at the origin facing +z
			// with p at (3, 0, 10) gives 10. The values go to the ScreenDepth effect as toDepth,
			// duration and focusRange.
			Transform trans = includeCams[0].transform;
			Vector3 camForward = trans.forward;
			Vector3 v = p-trans.position;
			float distance = Vector3.Dot(v,camForward);
			commonArray[0]._key = "toDepth";commonArray[0]._value = distance;
			commonArray[1]._key = "duration";commonArray[1]._value = duration;
			commonArray[2]._key = "focusRange";commonArray[2]._value = range;
			SetEffectParams(CEffect.ScreenDepth,commonArray[0],commonArray[1],commonArray[2]);

			// When ScreenDepth is not showing, the stack is emptied, NoEffect base included, so
			// the push takes the empty-stack path and fades straight to ScreenDepth; otherwise the
			// running effect restarts with the new values. currentEffect must already be set,
			// which Init ensures.
			if(currentEffect.type != CEffect.ScreenDepth){
				ClearStackEffect();
				PushEffect(CEffect.ScreenDepth);
			}else{
				currentEffect.OnStart();
			}
		}

		/// <summary>
		/// Switches at once: ends the old effect, binds the shared scene texture and air inputs to
		/// the new material, puts that material on the quad, starts the effect and then picks
		/// highMesh or lowMesh. Resetting bloomEnabledTimeCount makes the next UpdateBloom move
		/// _MainTex to the bloom texture when bloom is on.
		/// </summary>
		private void ChangeEffectDirect(CEffect type,float enterTimeScale){
			Init();
			if(currentEffect !=null){
				currentEffect.OnEnd();
			}

			currentEffect = GetEffect(type);
			if(currentEffect!=null){
				if(isBloomEnabled){
					bloomEnabledTimeCount =0;
				}
				currentEffect.mat.SetTexture("_MainTex",tmpRenderTexture);
				currentEffect.mat.SetFloat("_IS_SCREEN_AIR_OPEN",isAirEffectEnable?1:0);
				if(isAirEffectEnable){
					currentEffect.mat.SetTexture("_AirEffectTex",tmpAirEffectTexture);
				}

				currentEffect.enterTimeScale = enterTimeScale;
				meshRender.sharedMaterial = currentEffect.mat;

				currentEffect.OnStart();

				if(highMeshEffect.Contains(currentEffect.type)){
					meshFilter.sharedMesh = highMesh;
				}else{
					meshFilter.sharedMesh = lowMesh;
				}
			}
		}
		/// <summary>
		/// Needs the glow component to exist and a quality other than NOMESH, and does nothing
		/// while bloom is already on. Leftover textures go back to the pool first, then two
		/// quarter-size blur targets (480x270 at 1920x1080) and one full-size target are taken.
		/// </summary>
		public void EnableBloom(){
			if(CGlowScript.INSTANCE==null){
				return;
			}
			if(quality == ScreenQuality.NOMESH){
				return;
			}
			if(isBloomEnabled == false){
				if(blurA!=null){
					RenderTexture.ReleaseTemporary(blurA);
				}
				if(blurB!=null){
					RenderTexture.ReleaseTemporary(blurB);
				}
				if(bloomEffectRenderTexture!=null){
					RenderTexture.ReleaseTemporary(bloomEffectRenderTexture);
				}
				int _w = Screen.width;
				int _h = Screen.height;
				_w /= 4;
				_h /= 4;
				RenderTextureFormat format = RenderTextureFormat.Default;
				blurA = RenderTexture.GetTemporary(_w,_h,0,format);
				blurA.wrapMode = TextureWrapMode.Clamp;
			
				blurA.isPowerOfTwo = false;
				blurA.useMipMap = false;
				blurA.filterMode = FilterMode.Trilinear;
			
				blurB = RenderTexture.GetTemporary(_w,_h,0,format);
				blurB.wrapMode = TextureWrapMode.Clamp;
			
				blurB.isPowerOfTwo = false;
				blurB.useMipMap = false;

				blurB.filterMode = FilterMode.Trilinear;

				bloomEffectRenderTexture = RenderTexture.GetTemporary(Screen.width,Screen.height,0,format);
				bloomEffectRenderTexture.wrapMode = TextureWrapMode.Clamp;
				bloomEffectRenderTexture.useMipMap =false;
				bloomEffectRenderTexture.isPowerOfTwo = false;
				bloomEffectRenderTexture.filterMode = FilterMode.Trilinear;
			
			
				isBloomEnabled = true;
				CGlowScript.INSTANCE.enabled = true;
				// The material starts on the scene texture with the counter at 0, so the next
				// UpdateBloom moves it to the bloom texture.
				currentEffect.mat.SetTexture("_MainTex",tmpRenderTexture);
				bloomEnabledTimeCount = 0;
				meshRender.sharedMaterial = currentEffect.mat;
			}
		}
	
		/// <summary>
		/// Stops every coroutine on this component even when bloom is already off; when bloom is
		/// on, the three textures are released and nulled, and the material is pointed back at the
		/// shared scene texture.
		/// </summary>
		public void DisableBloom(){
			StopAllCoroutines();

			if(isBloomEnabled == true){
				isBloomEnabled = false;
				RenderTexture.ReleaseTemporary(blurA);
				RenderTexture.ReleaseTemporary(blurB);
				RenderTexture.ReleaseTemporary(bloomEffectRenderTexture);
				blurA =null;
				blurB = null;
				bloomEffectRenderTexture = null;
				CGlowScript.INSTANCE.enabled = false;
				currentEffect.mat.SetTexture("_MainTex",tmpRenderTexture);
				meshRender.sharedMaterial = currentEffect.mat;
			}
		}
		/// <summary>
		/// Starts the fade-out of the current effect toward type, and ProcessDuration in Update
		/// finishes the switch. Leaving NoEffect always takes 0.01 s, and the 0.0001 floor keeps
		/// the later progress division finite. With no current effect nothing is scheduled; a call
		/// during a running fade restarts the timer and replaces the target.
		/// </summary>
		public void ChangeEffect(CEffect type,float fexitTime =0.1f,float fenterTimeScale=1){
			Init();
			currentExitTime = 0;
			exitTime = fexitTime;
			enterTimeScale = fenterTimeScale;
			if(currentEffect!=null && currentEffect.type == CEffect.NoEffect){
				exitTime=0.01f;//直接切换
			}
			if(exitTime<0.0001f){exitTime = 0.0001f;}//除0溢出

			bool haveAction = true;
			if(currentEffect ==null){
				haveAction = false;
			}
			if(haveAction){
				currentEffect.OnFadeOutStart();
				this.haveAction = haveAction;
				toType = type;
			}
		}
		
		/// <summary>
		/// True while a fade-out is pending.
		/// </summary>
		private bool haveAction;
		private float currentExitTime;
		private CEffect toType;
		private float exitTime = 1f;
		private float enterTimeScale = 1f;
		/// <summary>
		/// Invoked once at the end of a fade, just before the switch, then cleared.
		/// </summary>
		private System.Action popEndAction;
		/// <summary>
		/// Advances the fade in real time and feeds the effect a progress value clamped to 0..1.
		/// With exitTime 0.2 and 0.05 s frames, progress runs 0.25, 0.5, 0.75 and 1, and the switch
		/// to toType happens on the fourth frame with the stored enterTimeScale.
		/// </summary>
		private void ProcessDuration(float deltaTime){
			if(haveAction){
				currentExitTime+=deltaTime;
				float percent = currentExitTime/exitTime;
				if(percent>1){
					percent =1;
				}
				//计算当前percent的系数
				currentEffect.OnFadeOutUpdate(percent);
				if(percent>=1){
					haveAction = false;
					if(popEndAction!=null){
						popEndAction();
						popEndAction = null;
					}
					ChangeEffectDirect(toType,enterTimeScale);
				}
			}
		}
		private float startTime;
		/// <summary>
		/// Resets the real-time baseline so the first delta is near zero instead of the whole time
		/// spent inactive, then runs one Update at once.
		/// </summary>
		void OnEnable(){
			startTime = Time.realtimeSinceStartup;
			Update();
		}
		void OnDrawGizmos(){
			
		}
		/// <summary>
		/// Real seconds since the previous Update, independent of Time.timeScale.
		/// </summary>
		public float deltaTime;//系统实际时间记录
		/// <summary>
		/// Auto-disable accumulator, reset by ChangeQuality and by pops that leave one entry or
		/// none.
		/// </summary>
		private float removeTimeCount;
		void OnGUI(){

		}
		private float tmpTimeCount=0;
		/// <summary>
		/// Nothing runs while NOMESH, neither pending fades nor bloom.
		/// </summary>
		void Update(){
			if(quality == ScreenQuality.NOMESH){
				return;
			}

			// The counter grows by Time.fixedDeltaTime per rendered frame rather than by elapsed
			// time: with fixedDeltaTime 0.02, about 400 frames with the stack at one entry or
			// fewer turn the system off.
			if(autoDisable){
				if(effectList == null || effectList.Count<=1){
					removeTimeCount+=Time.fixedDeltaTime;
					if(removeTimeCount>=8){
						ChangeQuality(ScreenQuality.NOMESH);
					}
				}
			}
			// Measured with realtimeSinceStartup so effects keep animating when timeScale is 0; a
			// negative value is clamped to 0.
			deltaTime = Time.realtimeSinceStartup - startTime;
			startTime=Time.realtimeSinceStartup;
			if(deltaTime<0){deltaTime = 0;}
			if(currentEffect!=null){
				currentEffect.Update(deltaTime,Time.realtimeSinceStartup);
			}

			// The fade advances after the effect's own Update, so a switch happens after that
			// frame's effect logic.
			ProcessDuration(deltaTime);
			// tmpTimeCount is never reset, so once more than 0.1 s of scaled time has passed with
			// air effects on, the field of view is copied from includeCams[0] every frame.
			if(isAirEffectEnable){
				tmpTimeCount+=Time.deltaTime;
				if(tmpTimeCount>0.1f && airEffectCamera!=null && includeCams!=null && includeCams.Count>0 && includeCams[0]!=null){

					airEffectCamera.fieldOfView = includeCams[0].fieldOfView;
				}
			}
			UpdateBloom();
		}
		//低画质是2个三角形组合 用来做屏幕渐变效果 要求顶点少
		//高画质是一个很高例数和行数的平面 用来做强大的屏幕效果
		//注：当前屏幕特效拿OpenGL的3维坐标部分引发了一些问题。
		public Mesh CreateMesh(int width,int height){
			//初始化mesh  顶点数据
			CTriangle[] tryAgnles = new CTriangle[width*height*2];
			// Builds a flat grid of width by height cells over the quad bounds, in the local XZ
			// plane at y 0. The arguments shadow the fields and set the resolution, while left,
			// right, top and bottom set the extent, so both meshes cover the same rectangle. There
			// are (width+1)(height+1) vertices and width*height*2 triangles: 25x15 gives 416 and
			// 750, and 1x1 gives 4 and 2.
			CNode[] vertices = new CNode[(width+1) * (height+1)];
			int vertimesLength = (width+1) * (height+1);
			int triangleLength = width*height*6;

			Vector3[] listVertices = null;
			int[] triangles=null;
			Vector3[] normals =null;

			Mesh tmpMesh = new Mesh();
			float absWidth = Mathf.Abs(right-left);
			float absHeight = Mathf.Abs(top-bottom);
			// Cell size; its sign flips below when the bounds are reversed, so vertices still run
			// from left to right and from top to bottom.
			verticalDis = absHeight/(1.0f*(height));
			horizonDis = absWidth/(1.0f*(width));

			listVertices = new Vector3[vertimesLength];

			Vector2[] listUvs= new Vector2[vertimesLength];

			if(left>right){
				horizonDis =-horizonDis;
			}
			if(top<bottom){
				verticalDis =-verticalDis;
			}

			int index = 0;
			// Vertices are laid out row by row from the top edge with index i*(width+1)+j; edge
			// vertices get normal (1,0,0) and interior ones (0,1,0). UVs run 0..1 with v 1 on the
			// top row, which has the largest z.
			for(int i = 0;i<height+1;i++){
				for(int j = 0;j<width+1;j++){
					vertices[index] = new CNode();
					if((i==0)||(i==height)||(j==0)||j==width){
						vertices[index].normal.Set(1,0,0);
					}else{
						vertices[index].normal.Set(0,1,0);
					}
					vertices[index].position.x = left+j*horizonDis;
					vertices[index].position.z = top-i*verticalDis;
					vertices[index].position.y = 0;
					vertices[index].uv = new Vector2(j/(1.0f*width),(height-i)/(1.0f*height));
					vertices[index].uvReal = vertices[index].uv;
					vertices[index].x = j;
					vertices[index].y = i;
					listUvs[index] = vertices[index].uv;
					index++;
				}
			}


			// Two triangles per cell, using bp at the cell's top-left and br directly below it:
			// (bp, bp+1, br) and (br, bp+1, br+1). For width 1 the single cell uses indices 0,1,2
			// and 2,1,3.
			triangles = new int[width*height*2*3];
			int trianglesIndex=0;
			index = 0;
			for(int i = 0;i<height;i++){
				for(int j =0;j<width;j++){
					int bp = i*(width+1)+j;
					int br = bp+width+1;
					tryAgnles[(i*width+j)*2] = new CTriangle();
					tryAgnles[(i*width+j)*2].v1 = vertices[bp];
					tryAgnles[(i*width+j)*2].v2 = vertices[bp+1];
					tryAgnles[(i*width+j)*2].v3 = vertices[br];

					tryAgnles[(i*width+j)*2+1] = new CTriangle();
					tryAgnles[(i*width+j)*2+1].v1 = vertices[br];
					tryAgnles[(i*width+j)*2+1].v2 = vertices[bp+1];
					tryAgnles[(i*width+j)*2+1].v3 = vertices[br+1];

					trianglesIndex+=6;
					index++;
				}
			}
			//重新生成顶点数据
			triangles = new int[triangleLength];
			// Compaction pass: only vertices flagged isUsefull are copied, each storing its new
			// index, and only triangles whose three corners were all kept are written, so the
			// final index array refers to compacted positions.
			listVertices = new Vector3[vertimesLength];
			normals = new Vector3[vertimesLength];
			int listIndex = 0;
			for(int i = 0;i<vertimesLength;i++){
				if(i<vertimesLength && vertices[i].isUsefull){
					listVertices[listIndex] = vertices[i].position;
					normals[listIndex] = vertices[i].normal;
					vertices[i].index = listIndex;
					listIndex++;
				}
			}
			//精简顶点 同时重组 三角形数据
			int t_index = 0;
			for(int i = 0;i<tryAgnles.Length;i++){
				CTriangle tryagnle = tryAgnles[i];
				if(tryagnle.v1.isUsefull&& tryagnle.v2.isUsefull && tryagnle.v3.isUsefull){
					triangles[t_index] = tryagnle.v1.index;
					triangles[t_index+1] = tryagnle.v2.index;
					triangles[t_index+2] = tryagnle.v3.index;
					t_index+=3;
				}
			}
			// RecalculateBounds derives the mesh bounds from the final vertex list.
			tmpMesh.vertices = listVertices;
			tmpMesh.triangles = triangles;
			tmpMesh.normals = normals;
			tmpMesh.uv = listUvs;
			tmpMesh.RecalculateBounds();
			return tmpMesh;
		}

		/// <summary>
		/// Fallback chain from one channel toward wider formats: RHalf, RFloat, RInt, then the
		/// two-channel search, which falls back to three and then four channels. Returns false with
		/// Default only when render textures are unsupported or no format in the chain is.
		/// </summary>
		public static bool GetOneChannelRenderTextureType(out RenderTextureFormat type){
			if(SystemInfo.supportsRenderTextures){
				if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.RHalf)){
					type= RenderTextureFormat.RHalf;
					return true;
				}else if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.RFloat)){
					type= RenderTextureFormat.RFloat;
					return true;
				}else if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.RInt)){
					type= RenderTextureFormat.RInt;
					return true;
				}else{
					bool get = GetTwoChannelRenderTextureType(out type);
					if(get){ return true;}
					type = RenderTextureFormat.Default;
					return false;
				}
			}else{
				type = RenderTextureFormat.Default;
				return false;
			}
		}

		/// <summary>
		/// Tries RGHalf and RGInt before falling back to the three-channel search.
		/// </summary>
		public static bool GetTwoChannelRenderTextureType(out RenderTextureFormat type){
			if(SystemInfo.supportsRenderTextures){
				if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.RGHalf)){
					type= RenderTextureFormat.RGHalf;
					return true;
				}else if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.RGHalf)){
					type= RenderTextureFormat.RGHalf;
					return true;
				}else if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.RGInt)){
					type= RenderTextureFormat.RGInt;
					return true;
				}else{
					bool get = GetThreeChannelRenderTextureType(out type);
					if(get){
						return true;
					}
					type = RenderTextureFormat.Default;
					return false;
				}
			}else{
				type = RenderTextureFormat.Default;
				return false;
			}
		}
		/// <summary>
		/// Lists every RenderTextureFormat the device supports as one string, each name followed by
		/// two spaces and a comma; a device without render textures gets a fixed message.
		/// </summary>
		public string CheckSupportedRenderTexture(){
			string str = string.Empty;
			if(SystemInfo.supportsRenderTextures){
				var values = System.Enum.GetValues(typeof(RenderTextureFormat));
				int len = values.Length;
				for(int i = 0;i<len;i++){
					RenderTextureFormat type = (RenderTextureFormat)(int)values.GetValue(i);
					if(SystemInfo.SupportsRenderTextureFormat(type)){
						str=str+type;
						str=str+"  ,";
					}
				}
			}else{
				str ="no renderTexutre support";
			}
			return str;
		}
		/// <summary>
		/// RGB565, else the four-channel search.
		/// </summary>
		public static bool GetThreeChannelRenderTextureType(out RenderTextureFormat type){
			if(SystemInfo.supportsRenderTextures){
				if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.RGB565)){
					type= RenderTextureFormat.RGB565;
					return true;
				}else{
					bool get = GetFourChannelRenderTextureType(out type);
					if(get){
						return true;
					}
					type = RenderTextureFormat.Default;
					return false;
				}
			}else{
				type = RenderTextureFormat.Default;
				return false;
			}
		}
		/// <summary>
		/// Prefers the 16-bit ARGB4444 and ARGB1555, then ARGBHalf, then Default; ChangeQuality and
		/// EnableAirEffect use only its result flag, as a gate for whether screen effects can run
		/// at all.
		/// </summary>
		public static bool GetFourChannelRenderTextureType(out RenderTextureFormat type){
			if(SystemInfo.supportsRenderTextures){
				if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB4444)){
					type= RenderTextureFormat.ARGB4444;
					return true;
				}else if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB1555)){
					type= RenderTextureFormat.ARGB1555;
					return true;
				}else if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf)){
					type= RenderTextureFormat.ARGBHalf;
					return true;
				}else if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.Default)){
					type= RenderTextureFormat.Default;
					return true;
				}else{
					type = RenderTextureFormat.Default;
					return false;
				}
			}else{
				type = RenderTextureFormat.Default;
				return false;
			}
		}
		/// <summary>
		/// Prefers the widest formats first: ARGBInt, ARGBFloat and ARGBHalf, then the 16-bit ones.
		/// </summary>
		public static bool GetFourChannelRenderTextureTypeHigh(out RenderTextureFormat type){
			if(SystemInfo.supportsRenderTextures){
				if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBInt)){
					type= RenderTextureFormat.ARGBInt;
					return true;
				}else if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBFloat)){
					type= RenderTextureFormat.ARGBFloat;
					return true;
				}else if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf)){
					type= RenderTextureFormat.ARGBHalf;
					return true;
				}else if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB4444)){
					type= RenderTextureFormat.ARGB4444;
					return true;
				}else if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGB1555)){
					type= RenderTextureFormat.ARGB1555;
					return true;
				}else if(SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.ARGBHalf)){
					type= RenderTextureFormat.ARGBHalf;
					return true;
				}else{
					type = RenderTextureFormat.Default;
					return false;
				}
			}else{
				type = RenderTextureFormat.Default;
				return false;
			}
		}
	}
}
