// Stand-in for the game engine: Instantiate's copying. A GameObject is cloned with its children and
// components; a script's public and [SerializeField] fields (of types the engine saves) are copied,
// a stand-in component's fields all are; references into the cloned hierarchy point at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

  internal static class Cloner {

    const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly Assembly StandIn = typeof(Object).Assembly;
    static readonly HashSet<Type> Bases = new HashSet<Type> {
      typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(Transform),
      typeof(RectTransform), typeof(GameObject)
    };

    internal static Object Instantiate(Object original) {
      if (original == null) { throw new ArgumentException("The Object you want to instantiate is null."); }
      // Only a GameObject can be cloned in this stub, since any other Object fails this cast, such
      // as a component or a ScriptableObject. Unity instead clones a component's whole GameObject
      // and returns the copied component, and copies a ScriptableObject by itself.
      GameObject source = (GameObject)original;

      var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
      var pairs = new List<KeyValuePair<Component, Component>>();
      GameObject root;
      Runtime.Suppress++;
      try {
        root = CloneTree(source, map, pairs);
        root.name = source.name + "(Clone)";
        if (source._transform._parent != null) {
          root._transform.position = source._transform.position;
          root._transform.rotation = source._transform.rotation;
        }
        foreach (var pair in pairs) {
          CopyFields(pair.Key, pair.Value, map, 0);
          if (pair.Key is Behaviour from) { ((Behaviour)pair.Value)._enabled = from._enabled; }
        }
        foreach (var pair in pairs) { pair.Value.OnAttached(); }
      } finally {
        Runtime.Suppress--;
      }
      Runtime.RefreshTree(root);
      return root;
    }

    static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs) {
      GameObject go = new GameObject(src.name);
      go._activeSelf = src._activeSelf;
      go.layer = src.layer;
      go.tag = src.tag;
      if (src._transform is RectTransform srcRect) { go.MakeRectTransform().sizeDelta = srcRect.sizeDelta; }
      Transform t = go._transform;
      t._localPosition = src._transform._localPosition;
      t._localRotation = src._transform._localRotation;
      t._localScale = src._transform._localScale;
      map[src] = go;
      map[src._transform] = t;
      foreach (Component c in src._components) {
        if (c is Transform || c._destroyed) { continue; }
        Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
        go.Attach(copy);
        map[c] = copy;
        pairs.Add(new KeyValuePair<Component, Component>(c, copy));
      }
      foreach (Transform child in src._transform._children) {
        GameObject childCopy = CloneTree(child._gameObject, map, pairs);
        childCopy._transform._parent = t;
        t._children.Add(childCopy._transform);
      }
      return go;
    }

    static object New(Type type) {
      return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
        ? Activator.CreateInstance(type, true)
        : RuntimeHelpers.GetUninitializedObject(type);
    }

    static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth) {
      for (Type t = src.GetType(); t != null && !Bases.Contains(t); t = t.BaseType) {
        bool standIn = t.Assembly == StandIn;
        foreach (FieldInfo f in t.GetFields(Fields)) {
          if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) { continue; }
          if (!standIn && (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Saved(f.FieldType))) { continue; }
          f.SetValue(dst, Copy(f.GetValue(src), map, depth));
        }
      }
    }

    /// <summary>The value for the clone: objects remapped, arrays, lists and [Serializable] game
    /// classes and structs copied, the rest as is.</summary>
    static object Copy(object v, Dictionary<Object, Object> map, int depth) {
      if (v == null) { return null; }
      if (v is Object o) { return map.TryGetValue(o, out Object mapped) ? mapped : o; }
      Type t = v.GetType();
      if (t.IsPrimitive || t.IsEnum || v is string) { return v; }
      if (v is Array array && array.Rank == 1) {
        Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
        for (int i = 0; i < array.Length; i++) { copy.SetValue(Copy(array.GetValue(i), map, depth), i); }
        return copy;
      }
      if (IsList(t)) {
        IList copy = (IList)Activator.CreateInstance(t);
        foreach (object item in (IList)v) { copy.Add(Copy(item, map, depth)); }
        return copy;
      }
      if (depth < 10 && IsGameSerializable(t)) {
        object copy = New(t);
        CopyFields(v, copy, map, depth + 1);
        return copy;
      }
      return v;
    }

    static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

    /// <summary>A [Serializable] class or struct of the game's own.</summary>
    static bool IsGameSerializable(Type t) {
      return (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != StandIn && !t.IsAbstract && !t.IsGenericType
        && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
    }

    /// <summary>Whether the engine saves a script field of that type (so Instantiate copies it).</summary>
    static bool Saved(Type t) {
      if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) { return true; }
      if (typeof(Delegate).IsAssignableFrom(t)) { return false; }
      if (t.IsArray || IsList(t)) {
        Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
        return (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !IsList(e) && Saved(e);
      }
      return t.Assembly == StandIn || IsGameSerializable(t);
    }
  }
}
