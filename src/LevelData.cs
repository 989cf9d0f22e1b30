/*
 * Holds one level's settings read from a JSON object. levelNumber is supplied by the caller rather
 * than read from the JSON; GameManager passes the array index.
 */
using UnityEngine;
using static Platform;
using WyrmTale;

public class LevelData {

  public int levelNumber;
  public string levelId;
  public string levelName;
  public string levelImage;
  public string sceneName;
  public int[] starCount;
  public string moviePath;
  public string endMoviePath;
  public bool isBossLevel;
  public bool isEndlessLevel;
  public bool isTutorialLevel;

  public LevelData(int levelNum, JSON js) {
    this.levelNumber = levelNum;
    this.levelId = js.ToString("levelId");
    this.levelName = js.ToString("levelName");
    this.levelImage = js.ToString("levelImage");
    this.sceneName = js.ToString("sceneName");
    // Read as an int array whose length comes from the JSON itself.
    this.starCount = js.ToArray<int>("starCount");
    this.moviePath = js.ToString("moviePath");
    this.endMoviePath = js.ToString("endMoviePath");
    this.isBossLevel = js.ToBoolean("isBossLevel");
    this.isEndlessLevel = js.ToBoolean("isEndlessLevel");
    this.isTutorialLevel = js.ToBoolean("isTutorialLevel");
  }

  public bool UnlocksChallengeModes() {
    // True only for ordinary levels; any one of the tutorial, boss or endless flags rules a level
    // out.
    return !this.isTutorialLevel && !this.isBossLevel && !this.isEndlessLevel;
  }
}
