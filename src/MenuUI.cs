/*
 * Runs the level-select menu. After the screen fader clears, it slides in the map background,
 * builds the two map pages under uiParentNode, picks which node to preselect and which page to
 * show, and schedules the arrows and first-time tutorial panels. Both maps register with the
 * select menu, so a node click on either one updates it. Paging moves uiParentNode sideways by
 * 1700 units through TweenTo, and UpdateArrows shows only the arrow pointing at the other page.
 * The character card toggles between the two player types, and the audio buttons mirror
 * AudioManager's state.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuUI : MonoBehaviour {

    private static string SPARTA_MAP_NAME = "UI/SpartaMapUI";
    private static string SKY_MAP_NAME = "UI/SkyMapUI";

    public Transform uiParentNode;
    public SelectMenuUI selectMenu;

    public GameObject leftArrow;
    public GameObject rightArrow;
    private int _currentMapNum;

    /// <summary>
    /// When true, UpdateArrows returns early and both arrows stay hidden as Awake left them.
    /// </summary>
    private static bool HIDE_ARROWS = false;

    // Characters
    public Transform characterParent;
    public Animation characterAnim;
    public AnimationClip rotateIn;
    public AnimationClip rotateOut;

    // Tutorial
    public GameObject tutorial1;
    public GameObject tutorial1a;
    public GameObject tutorial1b;

    public GameObject tutorial2;
    public GameObject tutorial3;

    // audio
    public GameObject audioOn;
    public GameObject audioOff;

    /// <summary>
    /// Which side of the character card is showing; each click flips it.
    /// </summary>
    private bool _isOrion;
    /// <summary>
    /// Latest page tween, kept so that a new page turn can finish it first.
    /// </summary>
    private ZTweenVector3 _pageTween;

    void Awake() {
        // Both arrows stay hidden until UpdateArrows runs, 1.5 s after the nodes are built.
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);
        
        InitAudio();
    }

    // Use this for initialization
    void Start() {   
        // Init runs as the fade-out's end callback, so the menu is built once the screen has
        // cleared.
        ScreenFader.Instance.FadeOut(Init);
    }

    void CleanUp() {
        // Removes everything built under uiParentNode and hides the select panel.
        ZUtils.RemoveAllChildren(uiParentNode);

        selectMenu.gameObject.SetActive(false);
    }

    void Init() {
        // TWEEN EFFECT
        float offset = 800f;
        // The background starts 800 units to the right. On first entry it slides back over 0.5 s
        // before the nodes are built; on later entries it snaps into place and the nodes are built
        // at once.
        GameObject mapImageGO = Instantiate(Resources.Load("UI/MapImage")) as GameObject;       
        mapImageGO.transform.SetParent(uiParentNode, false);
        mapImageGO.transform.localPosition += Vector3.right*offset;

        if(GameManager.Instance.isFirstTimeInMenu) {
            AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.MAP_MENU_TRANSTION);
            ZTweenVector3 tween = new ZTweenVector3(mapImageGO.transform.localPosition, 
                                                    mapImageGO.transform.localPosition - Vector3.right*offset, 0.5f, 
                                                    EasingEquations.Ease.EaseOutExpo);         
            tween.OnUpdateFunc = delegate(Vector3 pos) {
                mapImageGO.transform.localPosition = pos;
            };
      
            // Nodes are built only after the slide ends.
            tween.OnCompleteFunc = ShowNodes;
            tween.Start();
        } else {
            mapImageGO.transform.localPosition -= Vector3.right*offset;
            ShowNodes();
        }

        // Init Character Display
        InitCharacterCard();
    }

    // Default Map
    private void ShowNodes() {
        PlayerData _playerData = GameManager.Instance.Player;

        ////////////////////////////////////
        // Default Map
        GameObject mapGO = Instantiate(Resources.Load(SPARTA_MAP_NAME)) as GameObject;

        MapUI mapUI;

        mapGO.transform.SetParent(uiParentNode, false);
        mapUI = mapGO.GetComponent<MapUI>();
        mapUI.Init(0);
        if(!GameManager.Instance.isFirstTimeInMenu) {
            mapUI.ignoreAnimation = true;
        }
        // Registration makes node clicks on this map update the select panel.
        selectMenu.RegisterMap(mapUI);

        // Update Map State
        int lastMapPlayed = 0;
        // Defaults to 0 when nothing has been saved; the value is used below as a node index.
        if(PersistantDataManager.Instance.HasLastLevelPlayedBeenSet()) {
            lastMapPlayed = PersistantDataManager.Instance.GetLastLevelPlayed();
        }

        int lastUnlockedLevel = GameManager.Instance.Player.lastUnlockedLevel;
        int lastSeenLevel = GameManager.Instance.Player.lastSeenLevel;

        // Picks the node to preselect: normally the last unlocked level, but if the player has
        // progress on it or has already seen it, the choice falls back to lastMapPlayed. Example:
        // unlocked 5, last played 3, no progress and last seen 4 selects 5; with last seen 5 it
        // selects 3.
        int currentLevelPlayed = lastUnlockedLevel;
        if(currentLevelPlayed > lastMapPlayed) {
            LevelData data = GameManager.Instance.listOfLevelData[currentLevelPlayed];
            if(GameManager.Instance.Player.HasLevelProgress(data.levelId) || lastSeenLevel >= lastUnlockedLevel) {
                // If user has level progress, let next unlocked 
                // pass through and display next locked level
                currentLevelPlayed = lastMapPlayed;
            }
        }

        // Update last Seen Level
        if(lastUnlockedLevel > lastSeenLevel) {
            // Recording the unlock here means the next visit takes the lastMapPlayed fallback
            // above.
            GameManager.Instance.Player.SetLastSeenLevel(lastUnlockedLevel);
        }
        
        // Values below 11 are nodes on the first map; 11 and above belong to the sky map.
        if(currentLevelPlayed < 11) {
            mapUI.OnNodeSelected(currentLevelPlayed);
        }

        ///////////////////////////////////
        // Sky Map
        mapGO = Instantiate(Resources.Load(SKY_MAP_NAME)) as GameObject;
        mapGO.transform.SetParent(uiParentNode, false);
        // Places the sky page beside the first one, to the right.
        mapGO.transform.localPosition= new Vector3(1677f, -57f, 0f);

        // Set Level data
        mapUI = mapGO.GetComponent<MapUI>();
        mapUI.Init(1);
        if(!GameManager.Instance.isFirstTimeInMenu) {
            mapUI.ignoreAnimation = true;
        }
        selectMenu.RegisterMap(mapUI);
        // Starts on the first page; the automatic right turn below may change this.
        _currentMapNum = 0;

        // Check if second map has been played
        if(currentLevelPlayed >= 11) {
            // Ugly lerping hack - level 11 unlocks 2 levels (next level & WH)
            // Since level 12 / 0 is skipped, lerp to 0
            if(currentLevelPlayed == 11) {
                currentLevelPlayed = 0;
            } else {
                // Example: 14 becomes node 2 of the sky map.
                currentLevelPlayed -= 12;
            }
            mapUI.OnNodeSelected(currentLevelPlayed);
            // Turns the page right without input. It animates on first entry, or when
            // lastSeenLevel is 10, and jumps straight there otherwise.
            OnRightArrow(true, lastSeenLevel == 10);
        }

        // Delay cause there are onDestory Bugs with mapnodeui - this way
        // even if there are quick, consevative taps, the game will still function properly
        CallbackManager.Instance.doLater(UpdateArrows, 1.5f);

        // Tutorial UI
        CallbackManager.Instance.doLater(()=>{
            // Opens at most one tutorial per visit, strictly in order: tutorial 1 with no
            // condition, tutorial 2 once level 3 has a blue coin, tutorial 3 once level 4 has one.
            // A later tutorial waits until every earlier one has been seen, and each is marked
            // seen as it opens.
            if(!PersistantDataManager.Instance.HasTutorialBeenSeen(1)) {
                tutorial1.SetActive(true);
                PersistantDataManager.Instance.SeenTutorial(1);
            } else if(!PersistantDataManager.Instance.HasTutorialBeenSeen(2)) {
                if(GameManager.Instance.Player.HasLevelProgress("ID_LEVEL3") &&
                 GameManager.Instance.Player.GetLevelCompletion("ID_LEVEL3") == Coin.TYPE.BLUE) {
                    tutorial2.SetActive(true);
                    PersistantDataManager.Instance.SeenTutorial(2);
                }
            } else if(!PersistantDataManager.Instance.HasTutorialBeenSeen(3)) {
                if(GameManager.Instance.Player.HasLevelProgress("ID_LEVEL4") &&
                 GameManager.Instance.Player.GetLevelCompletion("ID_LEVEL4") == Coin.TYPE.BLUE) {
                    tutorial3.SetActive(true);
                    PersistantDataManager.Instance.SeenTutorial(3);
                }
            }
        }, 0.5f);

        // Cleared last, so later visits snap the background into place and set ignoreAnimation on
        // both maps.
        GameManager.Instance.isFirstTimeInMenu = false;
    }

    // Arrows
    // ======

    public void OnLeftArrow() {
        // Pages back to the left; the arrows swap at once.
        TweenTo(uiParentNode.transform.localPosition + Vector3.right*1700);
        _currentMapNum = 0;
        UpdateArrows();
    }

    public void OnRightArrow() {
        OnRightArrow(false, false);
    }
    
    /// <summary>
    /// The automatic page turn during menu setup passes true; it then tweens after a 1.25 s wait
    /// when animation is wanted, and jumps otherwise.
    /// </summary>
    public void OnRightArrow(bool isFromSelectedNodeOnRightMap = false, bool forceTween = false) {

        // Make transition smooth on level load
        if(isFromSelectedNodeOnRightMap) {
            if(GameManager.Instance.isFirstTimeInMenu || forceTween) {
                TweenTo(uiParentNode.transform.localPosition - Vector3.right*1700, 1.25f);
            } else {
                uiParentNode.transform.localPosition -= Vector3.right*1700;
            }
        } else {
            TweenTo(uiParentNode.transform.localPosition - Vector3.right*1700);
        }
        
        _currentMapNum = 1;

        if(isFromSelectedNodeOnRightMap) {
            // Delay cause there are onDestory Bugs with mapnodeui - this way
            // even if there are quick, consevative taps, the game will still function properly
            CallbackManager.Instance.doLater(UpdateArrows, 1.5f);
        } else {
            UpdateArrows();
        }
        
    }

    /// <summary>
    /// Only the arrow toward the other page shows: page 0 shows the right arrow, page 1 the left.
    /// </summary>
    private void UpdateArrows() {
        if(HIDE_ARROWS) {
            return;
        }

        leftArrow.SetActive(_currentMapNum == 1);
        rightArrow.SetActive(_currentMapNum == 0);
    }

    // ==================

    private void TweenTo(Vector3 pos, float startDelay = 0) {
        // A page turn still running first ends on its page, and the new one starts from there.
        if(_pageTween != null && !_pageTween.hasEnded) {
            // Example: heading for x -1700 but now at -900, a left turn targets -900 + 1700 = 800;
            // the shift of -800 gives 0, exactly one page from -1700.
            pos += _pageTween.tweenEndVal - uiParentNode.transform.localPosition;
            _pageTween.End();
        }
        // 0.35 s ease-in-out slide that starts after startDelay.
        ZTweenVector3 tween = new ZTweenVector3(uiParentNode.transform.localPosition, pos, 0.35f, EasingEquations.Ease.EaseInOutSine, startDelay);
        tween.OnUpdateFunc = delegate(Vector3 val) {
            uiParentNode.transform.localPosition = val;
        };
        tween.Start();
        _pageTween = tween;

        AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.MAP_MENU_TRANSTION);
    }

    // Characters
    // ==========

    private void InitCharacterCard() {
        // Orion flips the default false state once through the click handler, which rotates the
        // card and saves the type; Raven keeps the default.
        LevelManager.PLAYER_TYPE type = GameManager.Instance.Player.GetPlayerType();

        if(type == LevelManager.PLAYER_TYPE.RAVEN) {
            _isOrion = false;
        } else if(type == LevelManager.PLAYER_TYPE.ORION) {
            OnCharacterCardClicked();
        }
    }

    public void OnCharacterCardClicked() {
        // Toggles first, so the clip and the saved type both follow the new side.
        _isOrion = !_isOrion;

        AnimationClip clip = null;

        if(_isOrion) {
            clip = rotateIn;
        } else {
            clip = rotateOut;
        }

        characterAnim.clip = clip;
        characterAnim.Play();

        AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.CHARACTER_SWITCH);

        // Delay to spawn character
        CallbackManager.Instance.doLater(()=> {
            // Reads _isOrion when the callback fires, so several quick clicks all save the final
            // side.
            if(!_isOrion) {
                GameManager.Instance.Player.SetPlayerType(LevelManager.PLAYER_TYPE.RAVEN);
            } else {
                GameManager.Instance.Player.SetPlayerType(LevelManager.PLAYER_TYPE.ORION);
            }
        }, 0.25f);
    }

    // Tutorial
    // ========

    public void CloseTutorial() {
        // Hides every tutorial panel; the 1a and 1b parts keep their current state.
        tutorial1.SetActive(false);
        tutorial2.SetActive(false);
        tutorial3.SetActive(false);
    }

    /// <summary>
    /// Steps through tutorial 1: val 1 swaps part a for part b, val 2 hides part b, and any other
    /// value does nothing.
    /// </summary>
    public void AdvanceTutorial1(int val) {
        if(val == 1) {
            tutorial1a.SetActive(false);
            tutorial1b.SetActive(true);
        } else if(val == 2) {
            tutorial1b.SetActive(false);
        }
    }

    // Audio
    // =====
    private void InitAudio() {
        UpdateAudio();
    }

    public void AudioOn(bool val) {
        // Applies the setting, then refreshes the on/off icons from AudioManager.
        AudioManager.Instance.EnableAudio(val);
        UpdateAudio();        
    }

    private void UpdateAudio() {
        // Exactly one of the two icons is active at a time.
        audioOn.SetActive(AudioManager.Instance.IsAudioOn());
        audioOff.SetActive(!AudioManager.Instance.IsAudioOn());
    }
}
