// The scene's part of a level: makes its objects with the game's components on them and sets their fields the way
// Unity's scene would hold them. A field that points at another part of the scene gets a child object named after
// the field with that component (or the shared part of that type, where the level has one); arrays, lists and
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

	// Wires every part made so far, then wakes the level as Unity does: all objects made first, then activated.
	public void Finish()
	{
		foreach (GameObject root in roots)
		{
			foreach (Component part in root.GetComponentsInChildren<Component>(true))
			{
				Wire(part, 0, new HashSet<Type>());
			}
		}
		foreach (GameObject root in roots)
		{
			root.SetActive(true);
		}
		roots.Clear();
	}

	private void Wire(Component part, int depth, HashSet<Type> path)
	{
		Type type = part.GetType();
		if (type.Assembly != typeof(SceneBuilder).Assembly && type.Assembly != GameAssembly || !path.Add(type))
		{
			return;
		}
		for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(Fields))
			{
				if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && f.GetValue(part) == null)
				{
					object value = Make(f.FieldType, f.Name, part.gameObject, depth, path);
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
			return Array.CreateInstance(type.GetElementType(), 0);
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
			Component made = Child(name, owner).AddComponent(type);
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
