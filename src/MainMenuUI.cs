/*
 * World map and level selection. After the screen fades in, Init builds one button per GameManager
 * level and selects the first. Selecting a level highlights its button and returns the mode to
 * story; the play button fades out and then loads the selected level or enters endless mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Main UI for the world map / level selection
/// </summary>
public class MainMenuUI : MonoBehaviour
{
    static MainMenuUI _instance;
    public static MainMenuUI Instance
    {
        get { return _instance; }
    }

    public Transform levelButtonParent;

    List<LevelSelectButtonUI> _listOfLevelButtons;

    LevelData _selectedLevelData;

	public Image storyModeImage;
	public Image endlessModeImage;

    bool _isStoryMode = true;

    void Awake() 
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {
        ScreenFader.Instance.FadeOut(Init);
    }

    void Init()
    {
        _listOfLevelButtons = new List<LevelSelectButtonUI>();
        for (int i = 0; i < GameManager.Instance.listOfLevelData.Count; i++)
        {
            CreateLevelButton(GameManager.Instance.listOfLevelData[i]);
        }

        // Indexing element 0 needs GameManager to hold at least one level.
        OnLevelButtonSelected(_listOfLevelButtons[0].GetLevelData());
    }


    void CreateLevelButton(LevelData levelData)
    {
        // The button prefab is loaded by path from Resources, parented under levelButtonParent and
        // given zero position and unit scale.
        var go = Instantiate(Resources.Load("UI/LevelSelectButton")) as GameObject;
        var t = go.transform;
        t.SetParent(levelButtonParent);
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
        LevelSelectButtonUI levelSelectButtonUI = go.GetComponent<LevelSelectButtonUI>();
        levelSelectButtonUI.Init(levelData);
        _listOfLevelButtons.Add(levelSelectButtonUI);
    }

    public void OnLevelButtonSelected(LevelData levelData)
    {
        for (int i = 0; i < _listOfLevelButtons.Count; i++)
        {
            // Buttons are matched on their stored LevelData, which highlights the chosen one and
            // clears the rest.
            _listOfLevelButtons[i].IsSelected(_listOfLevelButtons[i].HasLevelData(levelData));
        }
        _selectedLevelData = levelData;

        // reset to story mode, if selecting a new level
		_isStoryMode = true;
		// Picking a level always returns the mode to story, so endless must be chosen again
		// afterward.
		UpdateUI();
    }

    /// <summary>
    /// On Play button
    /// </summary>
    public void OnPlayButtonSelected()
    {
        ScreenFader.Instance.FadeIn(delegate
        {
            // The mode is read when the fade finishes, not when the button is pressed.
            if (_isStoryMode)
            {
                GameManager.Instance.LoadLevel(_selectedLevelData,false);
            }
            else
            {
                GameManager.Instance.EnterEndlessMode();
            }
        });
    }


    public void OnStoryModeSelected()
    {
		_isStoryMode = true;
		UpdateUI();
    }

    public void OnEndlessModeSelected()
    {
		_isStoryMode = false;
		UpdateUI();
    }

	void UpdateUI()
	{
        // The active mode's image is cyan and the other white.
        storyModeImage.color = _isStoryMode ? Color.cyan : Color.white;
        endlessModeImage.color= _isStoryMode ? Color.white : Color.cyan;
	}
}
