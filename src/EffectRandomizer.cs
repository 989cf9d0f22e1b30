/*
 * Jitters a transform around its starting local position: once at Start and then every cooldown
 * seconds, each axis gets a random offset in [-randomRange, randomRange] scaled by that axis
 * weight, so a zero axis component stays fixed.
 */
using UnityEngine;

/*
 * Helper script used to apply randomness to effects
 * 
 */

public class EffectRandomizer : MonoBehaviour
{
    public Vector3 axis;
    public float randomRange;
    public float cooldown;

    private Transform _transform;
    private Vector3 _originalPos;

    private void Start()
    {
        _transform = transform;
        _originalPos = _transform.localPosition;

        UpdatePosition();
        // Moves again every cooldown seconds.
        InvokeRepeating("UpdatePosition", cooldown, cooldown);
    }

    private void UpdatePosition()
    {
        _transform.localPosition = _originalPos + new Vector3(
            axis.x * Random.Range(-randomRange, randomRange),
            axis.y * Random.Range(-randomRange, randomRange),
            axis.z * Random.Range(-randomRange, randomRange)
        );
    }
}
