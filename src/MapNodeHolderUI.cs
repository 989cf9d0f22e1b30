/*
 * Creates the map node prefab from Resources in Awake, parents it at this transform's origin at
 * unit scale, and keeps its MapNodeUI component.
 */
using UnityEngine;

public class MapNodeHolderUI : MonoBehaviour
{
    public MapNodeUI mapNodeUI;

	void Awake()
	{
		Initialize();
	}

	void Initialize()
	{
		var mapNodePrefab = Instantiate(Resources.Load("UI/MapNodeUI")) as GameObject;

		mapNodeUI = mapNodePrefab.GetComponent<MapNodeUI>();

		var t = mapNodePrefab.transform;
		t.SetParent(transform);
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
	}
}
