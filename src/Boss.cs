/*
 * Base for bosses, with empty, overridable reset and disable hooks.
 */
using UnityEngine;

public class Boss : MonoBehaviour {

    public virtual void Reset(Vector3 bossPos) {
    }
    
    public virtual void Disable(bool val) {
    }
}
