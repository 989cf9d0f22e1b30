/*
 * Level-select entry: Init stores a LevelData and shows its name, and a click passes that data to
 * MainMenuUI. MainMenuUI then calls HasLevelData and IsSelected on every button to highlight the
 * match.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectButtonUI : MonoBehaviour
{
    public Text label;
    public Image border;

    LevelData _levelData;

    public void Init(LevelData levelData)
    {
        label.text = levelData.levelName;
        _levelData = levelData;
    }

    public void IsSelected(bool val)
    {
        // Selected buttons get a cyan border and all others white.
        border.color = val ? Color.cyan : Color.white;
    }

    public void OnSelected()
    {
        MainMenuUI.Instance.OnLevelButtonSelected(_levelData);
    }

    public bool HasLevelData(LevelData levelData)
    {
        return _levelData == levelData;
    }

    public LevelData GetLevelData()
    {
        return _levelData;
    }
}
