/*
 * Shows the sprite renderer once the inspector-set delay has passed after Start.
 */
using UnityEngine;

public class EnableAfterDelay : MonoBehaviour {

    private SpriteRenderer _sprite;
    public float delay;

    void Awake() {
        _sprite = GetComponent<SpriteRenderer>();
    }

    void Start() {
        CallbackManager.Instance.doLater(()=> {
            _sprite.enabled = true;
        }, delay);
    }
}
