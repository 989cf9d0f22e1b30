using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// A pool of copies of one original GameObject. Idle copies are
/// inactive under the pool's parent; the pool grows by one copy when every copy is out.
/// </summary>
public class PoolingSystem<T> where T : Object
{
	T				_original;
	Transform		_parent;
	List<T>			_elements = new List<T>();

	public PoolingSystem(T original, int count, Transform parent)
	{
		_original	= original;
		_parent		= parent;

		for (int i = 0; i < count; ++i)
		{
			ReleaseElement(Object.Instantiate(_original) as T);
		}
	}

	/// <summary>
	/// Hands out an idle (inactive) copy, made active.
	/// </summary>
	public T GetElement()
	{
		T element = _elements.Find(e => e != null && !GameObjectOf(e).activeSelf);
		if (element == null)
		{
			element = Object.Instantiate(_original) as T;
			ReleaseElement(element);
		}
		GameObjectOf(element).SetActive(true);
		return element;
	}

	/// <summary>
	/// Deactivates the element and takes it back under the pool's parent.
	/// </summary>
	public void ReleaseElement(T element)
	{
		GameObject go = GameObjectOf(element);
		go.SetActive(false);
		go.transform.SetParent(_parent);
		if (!_elements.Contains(element))
		{
			_elements.Add(element);
		}
	}

	static GameObject GameObjectOf(T element)
	{
		return element as GameObject;
	}
}
