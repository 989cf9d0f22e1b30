/*
 * Spawns totalSpawns copies of a prefab as children of this object when it wakes, each with its
 * own random offset and uniform random scale.
 */
using UnityEngine;

// Used to place random background elements like graves and tree trunks randomly in the scene.
public class BackgroundPlacer : MonoBehaviour
{
    public GameObject elementToSpawn;

    public int totalSpawns;
    public float xMinOffset;
    public float xMaxOffset;
    public float yMinOffset;
    public float yMaxOffset;
    public float minScale;
    public float maxScale;

    private Transform _transform;

    void Awake()
    {
        _transform = transform;
        PlaceEntities();
    }

    private void PlaceEntities()
    {
        float lastSpawnX = 0.0f;

        for(int i = 0; i < totalSpawns; i++)
        {
            // x adds to the previous spawn's x while y is drawn fresh: with xMinOffset 2 and
            // xMaxOffset 4 each element lands 2 to 4 units right of the last.
            Vector3 offset = new Vector3(lastSpawnX + Random.Range(xMinOffset, xMaxOffset), Random.Range(yMinOffset, yMaxOffset), 0.0f);
            Vector3 scale = Vector3.one * Random.Range(minScale, maxScale);
            GameObject newEntity = Instantiate(elementToSpawn);

            Transform goT = newEntity.transform;            
            goT.SetParent(_transform);
            goT.localPosition = offset;
            goT.localScale = scale;

            lastSpawnX = offset.x;
        }
    }
}
