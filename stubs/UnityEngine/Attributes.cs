// Stand-in for the game engine: the attributes the scripts carry for the engine's editor and
// serializer (SerializeField and RequireComponent are honoured by AddComponent and Instantiate).
using System;

namespace UnityEngine {

  [AttributeUsage(AttributeTargets.Field)]
  public sealed class SerializeField : Attribute { }

  [AttributeUsage(AttributeTargets.Field)]
  public sealed class HideInInspector : Attribute { }

  [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
  public sealed class HeaderAttribute : Attribute {
    public readonly string header;
    public HeaderAttribute(string header) { this.header = header; }
  }

  [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
  public sealed class SpaceAttribute : Attribute {
    public SpaceAttribute() { }
  }

  [AttributeUsage(AttributeTargets.Class)]
  public sealed class ExecuteInEditMode : Attribute { }

  [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
  public sealed class ContextMenu : Attribute {
    public readonly string menuItem;
    public ContextMenu(string itemName) { menuItem = itemName; }
  }

  /// <summary>AddComponent adds the named components first when the object lacks them.</summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
  public sealed class RequireComponent : Attribute {
    public Type m_Type0, m_Type1, m_Type2;
    public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
    public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
  }
}
