/*
 * Keeps one object pool per string name. Awake creates a pool of numTotalPools (4) objects for
 * each prefab in platforms, keyed by the prefab's name, and CreatePool adds a pool built from a
 * Resources asset. GetFromPool and ReleaseToPool forward to the named pool and throw
 * KeyNotFoundException for an unknown name.
 */
using UnityEngine;

using System.Collections.Generic;

public class PoolingManager: MonoBehaviour 
{
	static PoolingManager _instance;
	public static PoolingManager Instance{ get { return _instance; } }

	const int		numTotalPools 	= 4;
	
	public GameObject[] 				platforms;
	Dictionary<string, PoolingSystem<GameObject>>	_dictOfPools;

	void Awake()
	{
		_instance 	= this;

		_dictOfPools = new Dictionary<string, PoolingSystem<GameObject>>();

		// Prefab based pool system
		if (platforms != null)
		{
			for (int i = 0; i < platforms.Length; ++i)
			{
				var pool = new PoolingSystem<GameObject>(platforms[i], numTotalPools, transform);
				_dictOfPools.Add(platforms[i].name, pool);
			}
		}
	}

	void OnDestroy()
	{
		_instance 	= null;
	}

	//initial pool and game objects
	public void CreatePool( string name , int totalPool) 
	{
		var go 	= new GameObject(name + "_Pool");
		go.transform.SetParent( transform );
		// The new pool parent and its template are parked far off-screen at (-10000, -10000).
		go.transform.position	= Vector3.left*10000 + Vector3.down*10000;

		var tempGo	= Instantiate( Resources.Load( name ) ) as GameObject;
		tempGo.transform.position	= Vector3.left*10000 + Vector3.down*10000;

		var pool	= new PoolingSystem<GameObject>(tempGo, totalPool, go.transform);
		_dictOfPools.Add(name, pool);
	}

	public GameObject GetFromPool(string type)
	{
		return _dictOfPools[type].GetElement();
	}

	public void ReleaseToPool(string type, GameObject obj)
	{
		_dictOfPools[type].ReleaseElement(obj);
	}
}
