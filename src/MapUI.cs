/*
 * Builds one map page of level nodes and sets each node's state from the player's saved progress.
 * Init sets up every node with its index and role: the second-to-last is the boss, the last is the
 * endless node, and the first two of map 0 are tutorials. It then compares each level's number
 * with the last unlocked level to reveal, lock or mark progress on each node. A click routes back
 * to OnNodeSelected, which highlights the node, raises OnNodeSelectedEvent for the select menu and
 * hands this map to GameManager.SelectMap.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapUI : MonoBehaviour {

    public MapNodeHolderUI[] mapNodeHolders;
    public LevelData selectedLevelData;
    public Color selectedColor;
    public bool ignoreAnimation;

    [Header("Map Specific")]
    public string mapName;
    /// <summary>
    /// Index in GameManager's level list of this map's first node; node i uses entry levelStartNum
    /// + i.
    /// </summary>
    public int levelStartNum;
    public float delayPerNode = 0.1f;

    public event System.Action<LevelData, MapNodeUI.STATE> OnNodeSelectedEvent;

    /// <summary>
    /// Node index of the level whose number equals the unlocked number, set during Init; stays 0 if
    /// no level matches.
    /// </summary>
    private int _lastUnlockedNode;
    public int lastUnlockedNode {
        get {return _lastUnlockedNode;}
    }

    private int _index;


    public void Init(int index) {
        _index = index;
        
        for (int i = 0; i < mapNodeHolders.Length; ++i) {
            // Example with 13 holders: node 12 is endless and scaled by 1.2, node 11 is the boss.
            mapNodeHolders[i].mapNodeUI.Init(this, i, i == mapNodeHolders.Length-1 ? 1.2f : 1f,
                                             i == mapNodeHolders.Length-2, i == mapNodeHolders.Length-1, _index == 0 && i < 2
            );
        }

        // First Level is always unlocked
        mapNodeHolders[0].mapNodeUI.SetState(MapNodeUI.STATE.UNLOCKED);

        // Show Unlocked levels
        int unlockedLevelNum = GameManager.Instance.Player.lastUnlockedLevel;

        if(GameManager.DEBUG_MODE) {
            // Debug mode unlocks the whole map: with levelStartNum 0 and 13 holders,
            // unlockedLevelNum becomes 12.
            unlockedLevelNum = levelStartNum + mapNodeHolders.Length-1;
        }

        // Extra wasted card space, just lerp 11 -> 12 cause both endless and WH
        // can only be unlocked by completing 11th card
        if(unlockedLevelNum == 11) {
            unlockedLevelNum += 1;
        }

        for (int i = 0; i < mapNodeHolders.Length; ++i) {
            // Requires the level list to hold at least levelStartNum plus the holder count
            // entries.
            LevelData levelData = GameManager.Instance.listOfLevelData[levelStartNum + i];

            // Levels below the unlocked number are revealed and get a line to the next node.
            if(levelData.levelNumber < unlockedLevelNum) {

                // Staggered reveal: with delayPerNode 0.1, node 3 appears at 0.3 s, and the last
                // node gets an extra 0.1 s.
                if(ignoreAnimation) {
                    // Show with no delay
                    mapNodeHolders[i].mapNodeUI.Show(0);
                } else {
                    // Show with a delay
                    mapNodeHolders[i].mapNodeUI.Show(i*delayPerNode+(i == mapNodeHolders.Length-1 ? 0.1f : 0));
                }

                // The last node has no successor, so it gets no line.
                if(i < mapNodeHolders.Length-1) {
                    mapNodeHolders[i].mapNodeUI.SetUpLine(mapNodeHolders[i].transform.position, mapNodeHolders[i+1].transform.position);
                }

                // Levels without challenge modes only go between unlocked and completed, and a
                // single blue coin counts as completed.
                if(!levelData.UnlocksChallengeModes()) {
                    // Never bothered to beat level
                    Coin.TYPE level = GameManager.Instance.Player.GetLevelCompletion(levelData.levelId);

                    // Levels that have star deducitons (eg. WH, Cylone)
                    if(level == Coin.TYPE.BLUE) {
                        mapNodeHolders[i].mapNodeUI.SetState(MapNodeUI.STATE.COMPLETED);
                    } else {
                        mapNodeHolders[i].mapNodeUI.SetState(MapNodeUI.STATE.UNLOCKED);
                    }
                    
                } else {
                    // Coin types map to states: no coin stays unlocked, BLUE through WHITE name
                    // the next challenge, and ALL completes the node.
                    if(GameManager.Instance.Player.HasLevelProgress(levelData.levelId)) {
                        Coin.TYPE level = GameManager.Instance.Player.GetLevelCompletion(levelData.levelId);

                        // Set State
                        if(level == Coin.TYPE.NONE) {
                            mapNodeHolders[i].mapNodeUI.SetState(MapNodeUI.STATE.UNLOCKED);
                        } else if(level == Coin.TYPE.BLUE) {
                            mapNodeHolders[i].mapNodeUI.SetState(MapNodeUI.STATE.CHALLENGE_BLUE);
                        } else if(level == Coin.TYPE.PURPLE) {
                            mapNodeHolders[i].mapNodeUI.SetState(MapNodeUI.STATE.CHALLENGE_PURPLE);
                        } else if(level == Coin.TYPE.WHITE) {
                            mapNodeHolders[i].mapNodeUI.SetState(MapNodeUI.STATE.CHALLENGE_WHITE);
                        }  else if(level == Coin.TYPE.ALL) {
                            mapNodeHolders[i].mapNodeUI.SetState(MapNodeUI.STATE.COMPLETED);
                        }
                    } else {
                        // Show level unlocked
                        mapNodeHolders[i].mapNodeUI.SetState(MapNodeUI.STATE.UNLOCKED);
                    }
                }
            } else if(levelData.levelNumber == unlockedLevelNum) {
                // This is the newest unlocked level: it is revealed but draws no line, and with
                // ignoreAnimation it still waits 0.1 s.
                mapNodeHolders[i].mapNodeUI.SetState(MapNodeUI.STATE.UNLOCKED);

                if(ignoreAnimation) {
                    mapNodeHolders[i].mapNodeUI.Show(0.1f);
                } else {
                    mapNodeHolders[i].mapNodeUI.Show(i*delayPerNode+(i == mapNodeHolders.Length-1 ? 0.1f : 0));
                }

                // Save Location - used by savemgr to set to appropraite map...
                _lastUnlockedNode = i;
            } else {
                // Not unlocked, have to wait
                mapNodeHolders[i].mapNodeUI.SetState(MapNodeUI.STATE.LOCKED);
            }
        }
        
        // Every map listens, so each selection lets the other maps clear their highlights.
        GameManager.Instance.OnMapSelected += OnMapSelected;
    }

    // Node Selection
    // ==============

    private void OnMapSelected(MapUI mapUI) {
        // Other maps drop their highlight; the selected map records its index as the last map
        // played.
        if(mapUI != this) {
            for (int i = 0; i < mapNodeHolders.Length; ++i) {
                mapNodeHolders[i].mapNodeUI.ShowSelected(false);
            }
        } else {
            PersistantDataManager.Instance.SetLastMapPlayed(_index);
        }
    }

    /// <summary>
    /// The order is: highlight the clicked node, raise the event with its current state, then hand
    /// this map to GameManager.
    /// </summary>
    public void OnNodeSelected(int idx) {
        for (int i = 0; i < mapNodeHolders.Length; ++i) {
            mapNodeHolders[i].mapNodeUI.ShowSelected(i == idx);
        }

        selectedLevelData = GameManager.Instance.listOfLevelData[levelStartNum+idx];

        // The null check covers a map that no select menu has registered with.
        if(OnNodeSelectedEvent != null) {
            OnNodeSelectedEvent(selectedLevelData, mapNodeHolders[idx].mapNodeUI.GetState());
        }

        GameManager.Instance.SelectMap(this);
    }
}
