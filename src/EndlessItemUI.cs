/*
 * Fills each score label with PersistantDataManager's stored endless score for levelId at that
 * label's index, leaving the label blank when the score is zero or less.
 */
using UnityEngine;
using UnityEngine.UI;


public class EndlessItemUI : MonoBehaviour 
{
	public string 				levelId;
	public Text[]				scoreLabels;

	void Start()
	{
		Init();
	}

	void Init()
	{
		for (int i = 0; i < scoreLabels.Length; ++i)
		{
			SetScore(i);
		}
	}
	
	void SetScore(int i)
	{
		var score = PersistantDataManager.Instance.GetEndlessScore(levelId, i);
		if (score > 0)
		{
			scoreLabels[i].text = score.ToString();
		}
		else
		{
			scoreLabels[i].text = string.Empty;
		}
	}
}
