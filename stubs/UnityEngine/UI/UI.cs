// Stand-in for the game engine's UI: Graphic and the Text and Image components (data only).
namespace UnityEngine.UI {

  /// <summary>A UI element with a colour; its object gets a RectTransform.</summary>
  [RequireComponent(typeof(RectTransform))]
  public class Graphic : Behaviour {

    public Color color = Color.white;

    public RectTransform rectTransform { get { return transform as RectTransform; } }
  }

  public class Text : Graphic {

    public string text = "";
  }

  public class Image : Graphic {

    public Sprite sprite;
    float _fillAmount = 1f;
    /// <summary>Kept between 0 and 1, as the engine does.</summary>
    public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
  }
}
