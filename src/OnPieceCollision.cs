/*
 * Raises OnCollisionStayWithCharacter on every physics step that a living CharacterInstance stays
 * inside the trigger; Init turns the collider, and with it the detection, on or off.
 */
using UnityEngine;

public class OnPieceCollision : MonoBehaviour {

    public event System.Action OnCollisionStayWithCharacter;
    public Collider2D collider;

    public void Init(bool val) {
        collider.enabled = val;
    }

    void OnTriggerStay2D(Collider2D coll) {
        CharacterInstance character = coll.GetComponent<CharacterInstance>();

        // If not dead, advance
        if (character == null || character.IsDead()) {
            return;
        }

        if (OnCollisionStayWithCharacter != null) {
            OnCollisionStayWithCharacter();
        }
    }
}
