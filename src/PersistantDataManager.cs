/*
 * Wraps PlayerPrefs with typed accessors for the last map and level played, a top-three endless
 * score table per level, and three tutorial-seen flags. Instance is set by the most recent Awake
 * and cleared on destroy. SeenTutorial is the only method that calls PlayerPrefs.Save. ClearAll
 * deletes every PlayerPrefs key, not just the ones named here.
 */
using UnityEngine;
using static Platform;
using UnityEngine.SceneManagement;

public class PersistantDataManager : MonoBehaviour {

  static PersistantDataManager _instance;
  static string LAST_PLAYED_MAP = "LAST_PLAYED_MAP";
  static string LAST_PLAYED_LEVEL = "LAST_PLAYED_LEVEL";
  static string ENDLESS_SCORE = "ENDLESS_SCORE";
  static string TUTORIAL_ONE_SEEN = "TUTORIAL_ONE_SEEN";
  static string TUTORIAL_TWO_SEEN = "TUTORIAL_TWO_SEEN";
  static string TUTORIAL_THREE_SEEN = "TUTORIAL_THREE_SEEN";

  public static PersistantDataManager Instance {
    get { return _instance; }
  }
  
	void Awake () {
    _instance = this;
	}

  void OnDestroy() {
    _instance = null;
  }

  public void ClearAll() {
    PlayerPrefs.DeleteAll();
  }

	// ╔════════════════════════════════════════════╗
	// ║ LAST MAP PLAYED                            ║
	// ╚════════════════════════════════════════════╝
  public void SetLastMapPlayed(int mapNum) {
    PlayerPrefs.SetInt(LAST_PLAYED_MAP, mapNum);
  }

  public bool HasLastMapPlayedBeenSet() {
    return PlayerPrefs.HasKey(LAST_PLAYED_MAP);
  }

  public int GetLastMapPlayed() {
    // Returns 0 when unset, so check HasLastMapPlayedBeenSet to tell a stored 0 from no value.
    return PlayerPrefs.GetInt(LAST_PLAYED_MAP);
  }

	// ╔════════════════════════════════════════════╗
	// ║ LAST LEVEL PLAYED                          ║
	// ╚════════════════════════════════════════════╝
  public void SetLastLevelPlayed(int levelNum) {
    PlayerPrefs.SetInt(LAST_PLAYED_LEVEL, levelNum);
  }

  public bool HasLastLevelPlayedBeenSet() {
    return PlayerPrefs.HasKey(LAST_PLAYED_LEVEL);
  }

  public int GetLastLevelPlayed() {
    return PlayerPrefs.GetInt(LAST_PLAYED_LEVEL);
  }

	// ╔════════════════════════════════════════════╗
	// ║ Endless Score                              ║
	// ╚════════════════════════════════════════════╝
  // save top 3 results
  public void SetEndlessScore(string levelId, int score) {
    // Keys run from ENDLESS_SCORE_<levelId>_0 to _2, with slot 0 holding the best score.
    string rootKey = ENDLESS_SCORE + "_" + levelId + "_";
    string firstKey = rootKey + "0";
    string secondKey = rootKey + "1";
    string thirdKey = rootKey + "2";

    // Missing keys read as 0, so an empty table accepts any positive score, and scores of 0 or
    // less are never stored.
    int firstVal = PlayerPrefs.GetInt(firstKey);
    int secondVal = PlayerPrefs.GetInt(secondKey);
    int thirdVal = PlayerPrefs.GetInt(thirdKey);

    // Example: stored 50, 30, 10 and a score of 40; it beats 10 and 30 but not 50, so slot 1
    // becomes 40 and slot 2 becomes 30, giving 50, 40, 30. A tie is placed below the equal entry,
    // or dropped if it ties slot 2.
    if(score > thirdVal) {
      if(score > secondVal) {
        if(score > firstVal) {
          PlayerPrefs.SetInt(firstKey, score);
          PlayerPrefs.SetInt(secondKey, firstVal);
          PlayerPrefs.SetInt(thirdKey, secondVal);
        } else {
          PlayerPrefs.SetInt(secondKey, score);
          PlayerPrefs.SetInt(thirdKey, secondVal);
        }
      } else {
        PlayerPrefs.SetInt(thirdKey, score);
      }
    } else {
      // do nothing
    }
  }

  /// <summary>
  /// i is the rank from 0 to 2; any other value reads an absent key and returns 0.
  /// </summary>
  public int GetEndlessScore(string levelId, int i) {
    string rootKey = ENDLESS_SCORE + "_" + levelId + "_";
    return PlayerPrefs.GetInt(rootKey + i.ToString());
  }

	// ╔════════════════════════════════════════════╗
	// ║ Tutorial                                   ║
	// ╚════════════════════════════════════════════╝
  public void SeenTutorial(int tutorialNum) {
    if(tutorialNum == 1) {
      PlayerPrefs.SetInt(TUTORIAL_ONE_SEEN, 1);
    } else if(tutorialNum == 2) {
      PlayerPrefs.SetInt(TUTORIAL_TWO_SEEN, 1);
    } else if(tutorialNum == 3) {
      PlayerPrefs.SetInt(TUTORIAL_THREE_SEEN, 1);
    }
    // Writes to disk immediately, even when tutorialNum matched none of the flags.
    PlayerPrefs.Save();
  }

  public bool HasTutorialBeenSeen(int tutorialNum) {
    if(tutorialNum == 1) {
      return (PlayerPrefs.GetInt(TUTORIAL_ONE_SEEN) == 1);
    } else if(tutorialNum == 2) {
      return (PlayerPrefs.GetInt(TUTORIAL_TWO_SEEN) == 1);
    } else if(tutorialNum == 3) {
      return (PlayerPrefs.GetInt(TUTORIAL_THREE_SEEN) == 1);
    }
    // Any number other than 1, 2 or 3 is never stored and always reads as not seen.
    return false;
  }
}
