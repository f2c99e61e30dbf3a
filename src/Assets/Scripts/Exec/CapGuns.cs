/*
 * Steps through the assault-rifle names from ProfileGunConfigs.ARifleArray on key presses. Each S
 * press hides the previous weapon, instantiates the next weapon's "_Shop" prefab, and gives its
 * "gun" renderers a new Diffuse material carrying texture variant 1. Each T press puts variant 2,
 * then variant 3, onto the weapon on screen. `current` counts the weapons shown so far, so
 * `current - 1` names the one on screen, and `offset` tracks its variant.
 */
using UnityEngine;
using ZS.AI;

public class CapGuns : MonoBehaviour {

	string[] weaponNames;
	/// <summary>
	/// Index of the next weapon S will show; after a show it is one past the visible weapon.
	/// </summary>
	int current = 0;

	Transform objTrans;
	
	/// <summary>
	/// Texture variant suffix ("_1" to "_3"); S resets it to 1 and T raises it by one up to 3.
	/// </summary>
	int offset = 1;

	public Vector3 angles = new Vector3(3,340,2);

	void OnEnable(){
		weaponNames = ProfileGunConfigs.ARifleArray;
	}

	void Update(){
		if(Input.GetKeyDown(KeyCode.S)){
			// Once every name has been shown, S does nothing and the last weapon stays visible.
			if(current >= weaponNames.Length){
				return;
			}
			
			if(objTrans != null){
				// The previous instance is only deactivated, so every shown weapon stays in the
				// scene.
				objTrans.gameObject.SetActive(false);
			}
			
			Transform prefab = Resources.LoadAssetAtPath<Transform>("Assets/_R/_Weapons/"+weaponNames[current]+"/"+weaponNames[current]+"_Shop.prefab");
			objTrans = Transform.Instantiate(prefab) as Transform;
			// The prefab asset's own local position becomes the instance's world position.
			objTrans.position = prefab.localPosition;
			objTrans.localEulerAngles = angles;
			
			
			offset = 1;
			// Lookup tries .tga, then .psd, then .jpg; e.g. weapon "X" at offset 1 tries
			// "Assets/_R/_Weapons/X/X_1.tga" first. If none exists, the material gets a null main
			// texture.
			Texture texture = Resources.LoadAssetAtPath<Texture>("Assets/_R/_Weapons/"+weaponNames[current]+"/"+weaponNames[current]+"_" + offset +".tga");
			if(texture == null){
				texture = Resources.LoadAssetAtPath<Texture>("Assets/_R/_Weapons/"+weaponNames[current]+"/"+weaponNames[current]+"_" + offset +".psd");
			}
			if(texture == null){
				texture = Resources.LoadAssetAtPath<Texture>("Assets/_R/_Weapons/"+weaponNames[current]+"/"+weaponNames[current]+"_" + offset +".jpg");
			}
			
			
			Material mat = Resources.LoadAssetAtPath<Material>("Assets/_R/_Weapons/"+weaponNames[current]+"/Res/Materials/game.mat");
			
			
			Material mat2 = new Material(Shader.Find("Diffuse"));
			mat2.SetTexture("_MainTex",texture);
			
			Material[] newMat = new Material[1];
			newMat[0] = mat2;
			
			// Passing true includes inactive child renderers.
			Renderer[] allRender = objTrans.GetComponentsInChildren<Renderer>(true);
			for(int j = 0;j < allRender.Length;j++){
				// The lowercase comparison matches names such as "Gun" or "GUN_body".
				if(allRender[j].gameObject.name.ToLower().StartsWith("gun")){
					allRender[j].materials = newMat;
				}
			}
			
			
			objTrans.gameObject.SetActive(true);
			
			current ++;
		}

		if(Input.GetKeyDown(KeyCode.T)){
			// Variants stop at 3; further T presses are ignored until S resets the offset.
			if(offset >= 3){
				return;
			}
			
			// Incremented before loading, so the first T after S loads variant 2.
			offset ++;
			
			Texture texture = Resources.LoadAssetAtPath<Texture>("Assets/_R/_Weapons/"+weaponNames[current - 1]+"/"+weaponNames[current - 1]+"_" + offset +".tga");
			if(texture == null){
				texture = Resources.LoadAssetAtPath<Texture>("Assets/_R/_Weapons/"+weaponNames[current - 1]+"/"+weaponNames[current - 1]+"_" + offset +".psd");
			}
			if(texture == null){
				texture = Resources.LoadAssetAtPath<Texture>("Assets/_R/_Weapons/"+weaponNames[current - 1]+"/"+weaponNames[current - 1]+"_" + offset +".jpg");
			}
			
			
			Material mat = Resources.LoadAssetAtPath<Material>("Assets/_R/_Weapons/"+weaponNames[current - 1]+"/Res/Materials/game.mat");
			
			
			Material mat2 = new Material(Shader.Find("Diffuse"));
			mat2.SetTexture("_MainTex",texture);
			
			Material[] newMat = new Material[1];
			newMat[0] = mat2;
			
			Renderer[] allRender = objTrans.GetComponentsInChildren<Renderer>(true);
			for(int j = 0;j < allRender.Length;j++){
				if(allRender[j].gameObject.name.ToLower().StartsWith("gun")){
					allRender[j].materials = newMat;
				}
			}
			
			
		}
	}
}
