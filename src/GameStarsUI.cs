/*
 * Shows the in-level star progress bar. Start subscribes to LevelManager's initialize and reset
 * events, and Init then subscribes to the player's coin event. Each coin count sets the fill ratio
 * and lights every star whose threshold has been reached.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI that handles stars that show up in level
/// </summary>
public class GameStarsUI : MonoBehaviour
{
	public Image fill;
	public GameObject[] filledStars;

	void Start()
	{
		LevelManager.Instance.OnInitialized += Init;
		LevelManager.Instance.OnReset += Reset;
	}

	void Init()
	{
		LevelManager.Instance.playerInstance.OnCoinEarned += HandleOnScoreUpdated;
	}

	void HandleOnScoreUpdated(int val)
	{
		int[] starCount = LevelManager.Instance.levelData.starCount;
		// The last star's threshold is the full-bar value. With thresholds 5, 10 and 20, a count
		// of 10 gives a fill of 0.5 and lights the first two stars. The same index is used for
		// starCount and filledStars, so the two arrays need the same length.
		int finalStarCount = starCount[filledStars.Length - 1];
		float norm = val / (float)finalStarCount;
		fill.fillAmount = norm;

		for (int i = 0; i < starCount.Length; i++)
		{
			// The activeSelf check makes sure a star that is already lit does not run its pop
			// animation again.
			if (val >= starCount[i] && !filledStars[i].activeSelf)
			{
				ActivateStar(filledStars[i]);
			}
		}
	}


	void ActivateStar(GameObject starGO)
	{
		starGO.SetActive(true);

		Transform starT = starGO.transform;
		// Scales the star from 1.75 to 2 over 0.25 seconds.
		ZTweenVector3 zTween = new ZTweenVector3(Vector3.one * 1.75f, Vector3.one * 2f, 0.25f, EasingEquations.Ease.Linear, 0f, true);
		zTween.OnUpdateFunc = delegate (Vector3 val)
		{
			starT.localScale = val;
		};
		zTween.Start();
	}

	/// <summary>
	/// Turns off one star for each threshold entry, ready for a fresh run.
	/// </summary>
	void Reset()
	{
		int[] starCount = LevelManager.Instance.levelData.starCount;
		for (int i = 0; i < starCount.Length; i++)
		{
			filledStars[i].SetActive(false);
		}
	}
}
