// The start's part of Unity's editor: builds blank objects for the scripts, as a scene or prefab would hold them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds GameObjects in code and fills their serialized fields the way saved scene data would, so
/// scripts find references in place. Prefab and Scene register builders with the host under a path
/// or scene name, and each builder calls Make. Make creates the object, adds the component, runs
/// the caller's setter, then calls Fill. Fill walks serialized fields up the type chain and passes
/// each one to FillValue. FillValue keeps values already set and recurses into arrays, lists and
/// serializable classes. Blank supplies a missing Unity object by reusing a same-type component on
/// an ancestor or by creating a child named after the field. The registered controller types and
/// the left fields change what Blank and Fill do, so the Prefab, Scene and Leave calls must come
/// before the Fill that should see them.
/// </summary>
public static class Filler {

	// Controllers of registered prefabs: a field of such a type is left for the script that loads the prefab.
	static readonly HashSet<Type> prefabControllers = new HashSet<Type>();

	public static void Prefab<T>(string path, Action<T> set = null) where T : Component {
		prefabControllers.Add(typeof(T));
		// The object is named after the last path segment, so "Prefabs/UI/Dialog" builds "Dialog".
		// A path with no slash gives LastIndexOf -1 and keeps the whole path.
		Host.RegisterResource(path, () => Make<T>(path.Substring(path.LastIndexOf('/') + 1), set).gameObject);
	}

	// Root controllers of registered scenes: a field of such a type points to the ancestor holding it, or stays null (a prefab's script finds it).
	static readonly HashSet<Type> sceneControllers = new HashSet<Type>();

	public static void Scene<T>(string name, Action<T> set = null) where T : Component {
		sceneControllers.Add(typeof(T));
		Host.RegisterScene(name, () => Make<T>(name, set));
	}

	// Fields a builder leaves empty on purpose (the scene holds none there, the script checks or finds it): the filler skips them.
	static readonly HashSet<(Component, string)> left = new HashSet<(Component, string)>();

	public static void Leave(Component component, params string[] fields) {
		foreach (string field in fields) {
			// Entries key on the component instance, and Fill removes each one as it skips the
			// field, so a mark holds for one Fill pass only.
			left.Add((component, field));
		}
	}

	public static T Make<T>(string name, Action<T> set = null, Transform parent = null) where T : Component {
		GameObject gameObject = new GameObject(name);
		if (parent != null) {
			gameObject.transform.parent = parent;
		}
		// The setter runs before Fill, so anything it assigns is kept and only the fields still
		// empty get blanks.
		T component = (T)Add(gameObject, typeof(T));
		if (set != null) {
			set(component);
		}
		Fill(component);
		return component;
	}

	public static T Child<T>(Component parent, string name, Action<T> set = null) where T : Component {
		return Make<T>(name, set, parent.transform);
	}

	public static List<T> Sized<T>(int count) {
		// The list holds count default entries, null for reference types, which FillValue later
		// replaces one by one.
		return new List<T>(new T[count]);
	}

	static Component Add(GameObject gameObject, Type type) {
		if (type == typeof(Transform)) {
			return gameObject.transform;
		}
		// Collider cannot itself be added as a component, so a BoxCollider is added for it.
		if (type == typeof(Collider)) {
			type = typeof(BoxCollider);
		}
		Component existing = gameObject.GetComponent(type);
		// Reusing a component already on the object keeps a second one off it, for example one a
		// builder added by hand.
		return existing != null ? existing : gameObject.AddComponent(type);
	}

	static bool Serialized(FieldInfo field) {
		// This follows Unity's serialization rule: fields that are public or marked
		// SerializeField, and not static, readonly or NonSerialized.
		if (field.IsStatic || field.IsInitOnly || field.IsNotSerialized) {
			return false;
		}
		return field.IsPublic || field.GetCustomAttribute<SerializeField>() != null;
	}

	static IEnumerable<FieldInfo> Fields(Type type) {
		// The walk stops at MonoBehaviour, so only the script's own classes are searched and
		// Unity's base fields are left alone.
		for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType) {
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (Serialized(field)) {
					yield return field;
				}
			}
		}
	}

	// Every component field left unset gets a blank child named after the field, as the scene would hold one.
	public static void Fill(Component component) {
		if (!(component is MonoBehaviour)) {
			return;
		}
		foreach (FieldInfo field in Fields(component.GetType())) {
			if (left.Remove((component, field.Name))) {
				continue;
			}
			object value = field.GetValue(component);
			object filled = FillValue(component, field.Name, field.FieldType, value);
			// The comparison is by reference, so a value that FillValue returned unchanged is not
			// written back.
			if (filled != value) {
				field.SetValue(component, filled);
			}
		}
	}

	static object FillValue(Component owner, string name, Type type, object value) {
		if (typeof(UnityEngine.Object).IsAssignableFrom(type)) {
			// The cast makes the test use Unity's null check, so a destroyed object counts as
			// missing and gets a blank.
			if ((value as UnityEngine.Object) != null) {
				return value;
			}
			return Blank(owner, name, type);
		}
		if (type == typeof(string)) {
			return value ?? string.Empty;
		}
		if (type.IsArray) {
			Array array = (Array)value ?? Array.CreateInstance(type.GetElementType(), 0);
			for (int i = 0; i < array.Length; i++) {
				// Elements are named after the field plus their index, so a three-entry field
				// "buttons" gets children buttons0, buttons1 and buttons2. A null array becomes
				// empty and gets no elements.
				array.SetValue(FillValue(owner, name + i, type.GetElementType(), array.GetValue(i)), i);
			}
			return array;
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
			IList list = (IList)value ?? (IList)Activator.CreateInstance(type);
			for (int i = 0; i < list.Count; i++) {
				list[i] = FillValue(owner, name + i, type.GetGenericArguments()[0], list[i]);
			}
			return list;
		}
		// Delegates are excluded because they cannot be created with a parameterless constructor.
		if (type.IsClass && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type)) {
			if (value == null) {
				value = Activator.CreateInstance(type);
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (Serialized(field)) {
					field.SetValue(value, FillValue(owner, name + "." + field.Name, field.FieldType, field.GetValue(value)));
				}
			}
		}
		return value;
	}

	static UnityEngine.Object Blank(Component owner, string name, Type type) {
		// Prefab controller types and bare Object fields stay null for the loading script to
		// supply.
		if (prefabControllers.Contains(type) || type == typeof(UnityEngine.Object)) {
			return null;
		}
		if (type == typeof(GameObject)) {
			return Child(owner, name).gameObject;
		}
		if (!typeof(Component).IsAssignableFrom(type)) {
			return type.IsAbstract ? null : (UnityEngine.Object)Activator.CreateInstance(type);
		}
		// Transform and PropertyAccessor fields always get a fresh child of their own rather than
		// an ancestor's component.
		if (type != typeof(Transform) && type != typeof(PropertyAccessor)) {
			for (Transform ancestor = owner.transform; ancestor != null; ancestor = ancestor.parent) {
				Component found = ancestor.gameObject.GetComponent(type);
				// The exact type is required and the owner itself is excluded, so a base-typed
				// field never picks up a subclass and a component never points to itself.
				if (found != null && found != owner && found.GetType() == type) {
					return found;
				}
			}
			// A scene controller not found on an ancestor stays null rather than being created.
			if (sceneControllers.Contains(type)) {
				return null;
			}
		}
		Component component = Add(Child(owner, name).gameObject, type);
		// The new component is filled in turn, so blanks nest as deep as the field types reach.
		Fill(component);
		return component;
	}

	static Transform Child(Component owner, string name) {
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = owner.transform;
		return gameObject.transform;
	}
}
