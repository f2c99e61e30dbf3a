// The scene's part of a level: makes its objects with the game's components on them and sets their fields the way
// Unity's scene would hold them. A field of a game class that points at another part of the scene gets a child
// object named after the field with that component (or the shared part of that type, where the level has one; fields
// hidden from the inspector and those of the engine's and NGUI's own classes stay as they are); arrays, lists and
// strings are never null, as Unity serializes them; and each screen's public "...Click" handler gets a button child
// named after it, whose click reaches the handler as NGUI's UIButtonMessage sends it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class SceneBuilder
{
	private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
	private const int MaxDepth = 6;

	private static readonly Assembly GameAssembly = typeof(GameSplash).Assembly;

	private readonly Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
	private readonly List<GameObject> roots = new List<GameObject>();
	private readonly HashSet<Component> wired = new HashSet<Component>();

	// Types (or field names) that a part holds on its own object, not on a child: a screen's panel, the tween that
	// fades it, the tween that moves it.
	public readonly HashSet<string> OwnObject = new HashSet<string>();

	// Parts of the level that other parts point at: a field of this type gets this part, not a new one.
	public void Share(Component part)
	{
		shared[part.GetType()] = part;
	}

	public GameObject Root(string name)
	{
		GameObject root = new GameObject(name);
		root.SetActive(false);
		roots.Add(root);
		return root;
	}

	public static GameObject Child(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	public T Add<T>(GameObject go) where T : Component
	{
		T part = go.GetComponent<T>() ?? go.AddComponent<T>();
		Share(part);
		return part;
	}

	public T Make<T>(string name, GameObject parent) where T : Component
	{
		return Add<T>(Child(name, parent));
	}

	// An array field that the code indexes: count parts of its element type, on children named after the field.
	public static void Fill(Component part, string field, int count)
	{
		FieldInfo f = part.GetType().GetField(field);
		Type type = f.FieldType.GetElementType();
		Array array = Array.CreateInstance(type, count);
		for (int i = 0; i < count; i++)
		{
			array.SetValue(Child(field + i, part.gameObject).AddComponent(type), i);
		}
		f.SetValue(part, array);
	}

	// A hidden sample that the code copies and takes a T from.
	public static void Sample<T>(Transform sample) where T : Component
	{
		sample.gameObject.AddComponent<T>();
		sample.gameObject.SetActive(false);
	}

	// Wires every part made so far (and not yet wired); a level may then set what its scene holds beyond that.
	public void Wire()
	{
		foreach (GameObject root in roots)
		{
			foreach (Component part in root.GetComponentsInChildren<Component>(true))
			{
				if (!wired.Contains(part))
				{
					Wire(part, 0, new HashSet<Type>());
				}
			}
		}
		foreach (GameObject root in roots)
		{
			wired.UnionWith(root.GetComponentsInChildren<Component>(true));
		}
	}

	// Wires, then wakes the level as Unity does: all objects made first, then activated.
	public void Finish()
	{
		Wire();
		foreach (GameObject root in roots)
		{
			root.SetActive(true);
		}
		roots.Clear();
		wired.Clear();
	}

	private void Wire(Component part, int depth, HashSet<Type> path)
	{
		Type type = part.GetType();
		if (type.Assembly != typeof(SceneBuilder).Assembly && type.Assembly != GameAssembly || !path.Add(type))
		{
			return;
		}
		for (Type t = type; t != null && (t.Assembly == GameAssembly || t.Assembly == typeof(SceneBuilder).Assembly); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(Fields))
			{
				if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && f.GetValue(part) == null)
				{
					// a field hidden from the inspector is set by the code, not by the scene
					object value = Make(f.FieldType, f.Name, part.gameObject, f.IsDefined(typeof(HideInInspector), true) ? MaxDepth : depth, path);
					if (value != null)
					{
						f.SetValue(part, value);
					}
				}
			}
		}
		if (part is MonoBehaviour && !(part is UIButtonMessage))
		{
			AddButtons((MonoBehaviour)part);
		}
		path.Remove(type);
	}

	private object Make(Type type, string name, GameObject owner, int depth, HashSet<Type> path)
	{
		if (type == typeof(string))
		{
			return string.Empty;
		}
		if (type.IsArray)
		{
			return Array.CreateInstance(type.GetElementType(), new int[type.GetArrayRank()]);
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
		{
			return Activator.CreateInstance(type);
		}
		if (depth >= MaxDepth)
		{
			return null;
		}
		if (type == typeof(GameObject))
		{
			return Child(name, owner);
		}
		if (type == typeof(Transform))
		{
			return Child(name, owner).transform;
		}
		if (typeof(Component).IsAssignableFrom(type))
		{
			Component sharedPart;
			if (shared.TryGetValue(type, out sharedPart) && sharedPart != null)
			{
				return sharedPart;
			}
			if (type.IsAbstract || path.Contains(type))
			{
				return null;
			}
			bool own = OwnObject.Contains(type.Name) || OwnObject.Contains(name);
			Component made = own ? owner.GetComponent(type) : null;
			if (made != null)
			{
				return made;
			}
			made = (own ? owner : Child(name, owner)).AddComponent(type);
			Wire(made, depth + 1, path);
			return made;
		}
		return null;
	}

	private static void AddButtons(MonoBehaviour screen)
	{
		foreach (MethodInfo m in screen.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
		{
			if (m.Name.EndsWith("Click") && m.GetParameters().Length == 0 && m.ReturnType == typeof(void) && m.DeclaringType.Assembly == GameAssembly && screen.transform.Find(m.Name) == null)
			{
				UIButtonMessage button = Child(m.Name, screen.gameObject).AddComponent<UIButtonMessage>();
				button.target = screen.gameObject;
				button.functionName = m.Name;
			}
		}
	}
}
