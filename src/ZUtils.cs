using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Small helpers; the random ones draw from UnityEngine.Random, so its seed fixes them.
/// </summary>
public static class ZUtils
{
	/// <summary>
	/// Shuffles the list in place (Fisher-Yates).
	/// </summary>
	public static void RandomizeList<T>(ref List<T> list)
	{
		for (int i = list.Count - 1; i > 0; --i)
		{
			int j = Random.Range(0, i + 1);
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}

	/// <summary>
	/// Destroys every child object of parent.
	/// </summary>
	public static void RemoveAllChildren(Transform parent)
	{
		for (int i = parent.childCount - 1; i >= 0; --i)
		{
			Object.Destroy(parent.GetChild(i).gameObject);
		}
	}

	public static T GetRandomEntryFromArray<T>(T[] array)
	{
		return array[Random.Range(0, array.Length)];
	}

	/// <summary>
	/// True with the given chance in percent (0 to 100), e.g. EvaluateChance(50f) for even odds.
	/// </summary>
	public static bool EvaluateChance(float percent)
	{
		return Random.Range(0f, 100f) < percent;
	}
}
