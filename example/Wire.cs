// Stands for the scene files: builds objects and wires a component's fields as the scenes and prefabs hold them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Wire
{
	// A new object under _parent with the given components
	public static GameObject Make (string _name, Transform _parent, params Type[] _components)
	{
		GameObject go = new GameObject(_name);
		if (_parent != null) go.transform.SetParent(_parent, false);
		foreach (Type type in _components) go.AddComponent(type);
		return go;
	}

	public static T Make<T> (string _name, Transform _parent) where T : Component
	{
		return Make(_name, _parent, typeof(T)).GetComponent<T>();
	}

	// Fills each empty engine-typed field (objects, UI parts, sprites, clips) of _component with a blank child
	// named after the field; arrays get the length _counts gives ("field", n), else one element.
	// The game's own classes are left for the builder to wire.
	public static T Fill<T> (T _component, params (string field, int count)[] _counts) where T : Component
	{
		Transform parent = _component.transform;
		foreach (FieldInfo field in Fields(_component.GetType())) {
			if (field.GetValue(_component) != null && !(field.FieldType.IsArray && ((Array)field.GetValue(_component)).Length == 0)) continue;
			int count = _counts.Where(c => c.field == field.Name).Select(c => c.count).DefaultIfEmpty(1).First();
			Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
			if (field.FieldType.IsArray) {
				if (!IsEngine(type) && !(type.IsPrimitive && count > 1)) continue;
				Array array = Array.CreateInstance(type, count);
				for (int i = 0; i < count; i++) array.SetValue(Blank(type, field.Name + i, parent), i);
				field.SetValue(_component, array);
			} else if (IsEngine(type)) {
				field.SetValue(_component, Blank(type, field.Name, parent));
			}
		}
		return _component;
	}

	static IEnumerable<FieldInfo> Fields (Type _type)
	{
		for (Type t = _type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
	}

	static bool IsEngine (Type _type)
	{
		return typeof(UnityEngine.Object).IsAssignableFrom(_type) && _type.Assembly == typeof(GameObject).Assembly;
	}

	static object Blank (Type _type, string _name, Transform _parent)
	{
		if (_type.IsPrimitive) return Activator.CreateInstance(_type);
		if (_type == typeof(GameObject)) return Make(_name, _parent);
		if (typeof(Component).IsAssignableFrom(_type)) {
			if (_type == typeof(Transform)) return Make(_name, _parent).transform;
			GameObject go = Make(_name, _parent);
			return go.GetComponent(_type) ?? go.AddComponent(_type);
		}
		UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(_type);
		asset.name = _name;
		return asset;
	}
}
