/*
 * Persistent singleton that loads the level list, holds the player's save data and switches
 * scenes. Awake claims the singleton and keeps it across scene loads. Start then reads
 * GameData/LevelData into both an ordered list and a dictionary keyed by id, creates PlayerData,
 * and fills it from a file under the persistent data path if that file exists. The scene-loading
 * methods clear tweens and pending callbacks before switching. Save data is written on quit and on
 * every pause change, and ResetData deletes both the file and all PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using static Platform;
using WyrmTale;

public class GameManager : MonoBehaviour {

  static GameManager _instance = null;
  public static GameManager Instance {
    get { return _instance; }
  }

  bool _isInitialized;
  public Dictionary<string, LevelData> dictOfLevelData;
  public List<LevelData> listOfLevelData;
  bool _isRealInstance;

  public LevelData currentLevelSelected;

  PlayerData _playerData;

  public event Action<MapUI> OnMapSelected;

	public static bool DEBUG_MODE = false;

  public PlayerData Player { get { return _playerData; } }

  public bool isFromTitleScene;
  public bool isFirstTimeInMenu;
	
  /// <summary>
  /// A duplicate removes itself, so it neither loads nor saves; _isRealInstance keeps its OnDestroy
  /// from clearing the singleton.
  /// </summary>
  void Awake () {
    if (Instance != null) {
      // Only this component is destroyed, not its GameObject.
      Destroy(this);
      return;
    }
    _instance = this;
    _isRealInstance = true;
    DontDestroyOnLoad(gameObject);
	}

	void Start () {
      Init();
	}

  void OnDestroy() {
    if(_isRealInstance) {
      _instance = null;
    }
  }

  void Init() {
    LoadLevelData();

    _playerData = new PlayerData();
    LoadPersistantData();


    isFirstTimeInMenu = true;
  }
  
  void LoadLevelData() {
    string levelDataPath = "GameData/LevelData";
    TextAsset levelData = Resources.Load(levelDataPath) as TextAsset;
    JSON json = new JSON();
    json.serialized = levelData.text;

    dictOfLevelData = new Dictionary<string, LevelData>();
    listOfLevelData = new List<LevelData>();

    // The order of the JSON array sets both levelNumber and list position; a repeated levelId
    // makes Dictionary.Add throw, so loading stops partway through.
    var levelArray = json.ToArray<JSON>("levels");
    LevelData pData = null;
    for(int i = 0; i < levelArray.Length; i++) {
      pData = new LevelData(i, levelArray[i]);
      listOfLevelData.Add(pData);
      dictOfLevelData.Add(pData.levelId, pData);
    }
  }
  
  public void LoadNextLevel(LevelData levelData) {
    CallbackManager.Instance.clearAll();
    ZTweenManager.Instance.CleanUp();
    int nextLevelIndex;
    // Linear search by reference. With 12 levels, finishing index 10 loads index 11, while
    // finishing index 11 goes to the menu; a level not in the list leaves the index at Count,
    // which also goes to the menu.
    for(nextLevelIndex = 0; nextLevelIndex < listOfLevelData.Count; nextLevelIndex++) {
      if(listOfLevelData[nextLevelIndex] == levelData) {
        break;
      }
    }
    
    // if last level, go to menu
    if(nextLevelIndex >= listOfLevelData.Count - 1) {
      LoadMenuScene();
    } else {
      SceneManager.LoadScene(listOfLevelData[nextLevelIndex+1].sceneName);
    }
  }

  public void LoadMenuScene() {
    // Clears all map-selection subscribers, so SelectMap invokes nothing until new handlers
    // subscribe.
    Instance.OnMapSelected = null;
    ZTweenManager.Instance.CleanUp();
    CallbackManager.Instance.clearAll();
    AudioManager.Instance.PlayMenuMusic();
    SceneManager.LoadScene("MenuScene");
  }

  public void LoadEndlessScene() {
    ZTweenManager.Instance.CleanUp();
    CallbackManager.Instance.clearAll();
    AudioManager.Instance.PlayMenuMusic();
    SceneManager.LoadScene("EndlessScene");
  }

  public void LoadLevel(LevelData levelData, bool isRestart = false) {
    ZTweenManager.Instance.CleanUp();
    CallbackManager.Instance.clearAll();
    OnMapSelected = null;
    currentLevelSelected = levelData;
    // With a cutscene path, the level scene loads only from the video's completion callback;
    // currentLevelSelected is set beforehand in both cases.
    if(!String.IsNullOrEmpty(levelData.moviePath) ) {
      MovieManager.Instance.PlayCutsceneVideo(levelData.moviePath, () => {
        SceneManager.LoadScene(levelData.sceneName);
      });
    } else {
      SceneManager.LoadScene(levelData.sceneName);
    }
  }

  public void EnterStoryMode() {
    // Outside debug mode, a player whose lastUnlockedLevel is 0 goes straight into the first level
    // instead of the menu.
    if(!DEBUG_MODE && _playerData.lastUnlockedLevel == 0) {
      StartTutorial();
    } else {
      SceneManager.LoadScene("MenuScene");
    }
  }

  public void EnterEndlessMode() {
    SceneManager.LoadScene("EndlessScene");
  }

  public void EnterEndlessLevel(int idx) {
    if(idx == 0) {
      // Needs at least 12 loaded levels, or the indexer throws; any idx other than 0 selects the
      // final entry.
      LoadLevel(listOfLevelData[11]); // 12th level
    } else {
      LoadLevel(listOfLevelData[listOfLevelData.Count - 1]); // last level
    }
  }

  void StartTutorial() {
    LoadLevel(listOfLevelData[0]);
  }

  public void SelectMap(MapUI mapUI) {
    if(OnMapSelected != null) {
      OnMapSelected(mapUI);
    }
  }

  // ╔════════════════════════════════════════════╗
  // ║ PLAYER'S PERSISTANT DATA                   ║
  // ╚════════════════════════════════════════════╝
  void LoadPersistantData() {
    // With no save file, the fresh PlayerData created in Init is kept unchanged.
    if(!System.IO.File.Exists(GetPersistantFilePath())) {
      Debug.Log("save file doesn't exist");
      return;
    }

    string data = System.IO.File.ReadAllText(GetPersistantFilePath());
    JSON json = new JSON();
    json.serialized = data;
    _playerData.Deserialize(json);
  }

  public void SavePersistantData() {
    // Returns without writing while PlayerData is unset, as it is before Init runs.
    if(_playerData == null) { return; }

    JSON json = _playerData.Serialize();
    string data = json.serialized;
    System.IO.File.WriteAllText(GetPersistantFilePath(), data);
  }

  string GetPersistantFilePath() {
    return Application.persistentDataPath + "/" + "playerData";
  }

  void OnApplicationQuit() {
    SavePersistantData();
  }

  /// <summary>
  /// Runs for both true and false, so the file is saved on pausing and on resuming alike.
  /// </summary>
  void OnApplicationPause(bool isPaused) {
    SavePersistantData();
  }


	public void ResetData() {
		if(System.IO.File.Exists(GetPersistantFilePath())) {
			System.IO.File.Delete(GetPersistantFilePath());
		}

		// Also wipes every PlayerPrefs key, including the tutorial flags and endless scores kept
		// by PersistantDataManager.
		PersistantDataManager.Instance.ClearAll ();
		
		// The new empty PlayerData is written to disk only at the next save.
		_playerData = new PlayerData();
	}
}
