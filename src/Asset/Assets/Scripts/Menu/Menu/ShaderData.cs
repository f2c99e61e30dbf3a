using UnityEngine;

// The shaders the weapon loaders give the weapons' new materials, found once by name.
public class ShaderData
{
	private static Shader menuWeaponShader;
	private static Shader menuWeaponCombineShader;
	private static Shader weaponShadowShader;
	private static Shader weaponLightShader;
	private static Shader gameWeaponShader;
	private static Shader gameArmShader;
	private static Shader scopeShader;

	private static Shader Find(ref Shader shader, string name)
	{
		if (shader == null)
		{
			shader = Shader.Find(name);
		}
		return shader;
	}

	public static Shader MenuWeaponShader
	{
		get { return Find(ref menuWeaponShader, "meldarex/meldarex-Weapon-LightProbe-Outline"); }
	}

	// the menu weapon's shader blending its texture into another (_CombTex) through a dissolve map (_DissTex)
	public static Shader MenuWeaponCombineShader
	{
		get { return Find(ref menuWeaponCombineShader, "meldarex/meldarex-Weapon-LightProbe-Combine"); }
	}

	public static Shader WeaponShadowShader
	{
		get { return Find(ref weaponShadowShader, "meldarex/meldarex-Shadow"); }
	}

	public static Shader WeaponLightShader
	{
		get { return Find(ref weaponLightShader, "meldarex/meldarex-Light"); }
	}

	public static Shader GameWeaponShader
	{
		get { return Find(ref gameWeaponShader, "meldarex/meldarex-Weapon-LightProbe"); }
	}

	public static Shader GameArmShader
	{
		get { return Find(ref gameArmShader, "meldarex/meldarex-Arm-LightProbe"); }
	}

	public static Shader ScopeShader
	{
		get { return Find(ref scopeShader, "meldarex/meldarex-Scope-Cube"); }
	}
}
