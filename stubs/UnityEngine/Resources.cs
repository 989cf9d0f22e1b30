// Stand-in for the game engine: Resources.Load (assets from the host's registered builders, else
// files under Engine.ResourcesPath as TextAssets) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

  public static class Resources {

    internal static readonly Dictionary<string, Func<Object>> Builders = new Dictionary<string, Func<Object>>();
    internal static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();

    /// <summary>The asset at path (without extension), or null; a prefab is its GameObject.</summary>
    public static Object Load(string path) {
      if (Cache.TryGetValue(path, out Object cached) && cached != null) { return cached; }
      Object asset = Builders.TryGetValue(path, out Func<Object> build) ? Runtime.BuildAsset(build) : LoadFile(path);
      if (asset != null) {
        if (string.IsNullOrEmpty(asset.name)) { asset.name = Path.GetFileName(path); }
        Cache[path] = asset;
      }
      return asset;
    }

    public static Object Load(string path, Type systemTypeInstance) {
      Object asset = Load(path);
      if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) {
        return go.GetComponent(systemTypeInstance);
      }
      return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
    }

    public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

    static Object LoadFile(string path) {
      if (string.IsNullOrEmpty(Engine.ResourcesPath)) { return null; }
      string dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? "");
      string file = Path.GetFileName(path);
      if (!Directory.Exists(dir)) { return null; }
      string[] matches = Directory.GetFiles(dir, file + ".*");
      Array.Sort(matches, StringComparer.Ordinal);
      foreach (string match in matches) {
        if (Path.GetFileNameWithoutExtension(match) == file) {
          // Every matching file comes back as a TextAsset of its text, whatever its extension;
          // Unity imports only text types (.txt, .json, .bytes and the like) as TextAsset, and
          // images as textures.
          return new TextAsset(File.ReadAllText(match)) { name = file };
        }
      }
      return null;
    }
  }

  public class TextAsset : Object {
    readonly string _text;
    public TextAsset(string text) { _text = text; }
    public string text { get { return _text; } }
    public override string ToString() { return _text; }
  }
}
