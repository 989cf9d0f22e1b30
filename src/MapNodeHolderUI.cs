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
		// Loaded from Resources and parented here with reset position and scale so it sits at this
		// holder.
		var mapNodePRefab = Instantiate(Resources.Load("UI/MapNodeUI")) as GameObject;

		mapNodeUI = mapNodePRefab.GetComponent<MapNodeUI>();

		var t = mapNodePRefab.transform;
		t.SetParent(transform);
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
	}
}
