// Stand-in replacement for the third-party WyrmTale JSON class (not that library itself): only the
// members the game calls, written on System.Text.Json. A JSON is one JSON object; a missing key
// reads as null, 0, false or an empty array.
using System;
using System.Text.Json.Nodes;

namespace WyrmTale {

  public class JSON {

    JsonObject _node;

    public JSON() {
      _node = new JsonObject();
    }

    JSON(JsonObject node) {
      _node = node;
    }

    /// <summary>Get writes the object as JSON text; set parses JSON text into it.</summary>
    public string serialized {
      get { return _node.ToJsonString(); }
      set { _node = JsonNode.Parse(value).AsObject(); }
    }

    /// <summary>Sets a value: int, string, JSON, JSON[] or int[]. A JSON is held, not copied, so
    /// later changes to it show in this one.</summary>
    public object this[string key] {
      set { _node[key] = ToNode(value); }
    }

    static JsonNode ToNode(object value) {
      switch (value) {
        case null: return null;
        case int i: return JsonValue.Create(i);
        case string s: return JsonValue.Create(s);
        case JSON js: return js._node.Parent == null ? js._node : js._node.DeepClone();
        case JSON[] list: {
          var array = new JsonArray();
          foreach (JSON js in list) {
            array.Add(ToNode(js));
          }
          return array;
        }
        case int[] ints: {
          var array = new JsonArray();
          foreach (int i in ints) {
            array.Add(JsonValue.Create(i));
          }
          return array;
        }
        default: throw new NotSupportedException("JSON value of type " + value.GetType());
      }
    }

    public string ToString(string key) {
      JsonNode node = _node[key];
      if (node == null) {
        return null;
      }
      return node.GetValueKind() == System.Text.Json.JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString();
    }

    public int ToInt(string key) {
      JsonNode node = _node[key];
      return node == null ? 0 : node.GetValue<int>();
    }

    public bool ToBoolean(string key) {
      JsonNode node = _node[key];
      return node != null && node.GetValue<bool>();
    }

    public JSON ToJSON(string key) {
      JsonNode node = _node[key];
      return node == null ? null : new JSON(node.AsObject());
    }

    /// <summary>T is JSON for an array of objects, else the element type (int...).</summary>
    public T[] ToArray<T>(string key) {
      JsonArray array = _node[key] as JsonArray;
      if (array == null) {
        return new T[0];
      }
      var result = new T[array.Count];
      for (int i = 0; i < array.Count; i++) {
        if (typeof(T) == typeof(JSON)) {
          result[i] = (T)(object)new JSON(array[i].AsObject());
        } else {
          result[i] = array[i].GetValue<T>();
        }
      }
      return result;
    }
  }
}
