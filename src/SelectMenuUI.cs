/*
 * Shows the details of the level chosen on any registered map. RegisterMap subscribes UpdateUI to
 * a map's selection event, and each selection fills in the title, the start button, the stars or
 * completion label, and the mode label. The panel activates on the first selection and fades in
 * only that first time. StartLevel fades the screen to black, then either loads the selected level
 * or enters endless mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectMenuUI : MonoBehaviour {

    public Text title;
    public StarsUI starsUI;
    public StarsUI subStarsUI;
    public GameObject unlockedLabel;
    public GameObject completedLabel;
    public CanvasGroup canvasGroup;
    public GameObject startBtn;
    public GameObject brackets; // between the stars

    /// <summary>
    /// Set after the first fade-in, so later selections don't replay it.
    /// </summary>
    private bool _isFirstAlpha;
    private LevelData _selectedLevelData;
    private Text _unlockedLabelText;
    private string _originalText;

    void Awake() {
        // Caches the label's default text, which is restored for ordinary levels. Awake runs when
        // the first selection activates the panel, before UpdateUI reads the label.
        _unlockedLabelText = unlockedLabel.GetComponent<Text>();
        _originalText = _unlockedLabelText.text;
    }

    public void RegisterMap(MapUI parent) {
        parent.OnNodeSelectedEvent += UpdateUI;
    }

    // Since all maps are on, only need to update once
    private void UpdateUI(LevelData levelData, MapNodeUI.STATE state) {
        _selectedLevelData = levelData;
        

        if(!gameObject.activeSelf) {
            gameObject.SetActive(true);
        }

        title.text = _selectedLevelData.levelName;

        // Locked levels can be viewed but not started.
        startBtn.SetActive(state != MapNodeUI.STATE.LOCKED);

        if(!_isFirstAlpha) {
            ZTweenManager.Instance.AlphaReveal(canvasGroup, 0, 0.5f);
            _isFirstAlpha = true;
        }

        // Stars
        if(levelData.UnlocksChallengeModes() && GameManager.Instance.Player.HasLevelProgress(levelData.levelId) &&  
           GameManager.Instance.Player.GetLevelCompletion(levelData.levelId) != Coin.TYPE.NONE) {

            
            // Reached only for challenge levels with a coin earned; ALL replaces the stars with
            // the completed label.
            Coin.TYPE type = GameManager.Instance.Player.GetLevelCompletion(levelData.levelId);
            // All stars have been finished
            if(type == Coin.TYPE.ALL) {
                starsUI.gameObject.SetActive(false);
                subStarsUI.gameObject.SetActive(false);
                brackets.SetActive(false);
                unlockedLabel.SetActive(false);
                completedLabel.SetActive(true);

            } else {
                starsUI.gameObject.SetActive(true);
                starsUI.Init(GameManager.Instance.Player.GetLastLevelCoinCollected(levelData.levelId), type);

                unlockedLabel.SetActive(false);
                completedLabel.SetActive(false);

                // Substars
                subStarsUI.gameObject.SetActive(true);
                // The coin type's value counts the filled sub-stars; for example, a value of 2
                // gives stars {1, 1, 0}.
                int levelNumber = (int)GameManager.Instance.Player.GetLevelCompletion(levelData.levelId);
                int[] stars = new int[3];
                for (int i = 0; i < levelNumber; ++i) {
                    stars[i] = 1;
                }
                subStarsUI.Init(stars, type, true);
                brackets.SetActive(true);
            }
            
        } else {
            // Locked
            starsUI.gameObject.SetActive(false);
            subStarsUI.gameObject.SetActive(false);
            brackets.SetActive(false);
            completedLabel.SetActive(false);
            unlockedLabel.SetActive(true);
        }

        // Set last and from the level data alone, so the mode text is correct even while the label
        // is hidden.
        if(levelData.isBossLevel) {
            _unlockedLabelText.text = "Boss";   
        } else if(levelData.isEndlessLevel) {
            _unlockedLabelText.text = "Infinity Mode";
        } else if(!levelData.UnlocksChallengeModes()) {
            _unlockedLabelText.text = "Tutorial";
        } else {
            _unlockedLabelText.text = _originalText;
        }
    }

    private bool HasAllStarsBeenCompleted(int[] coinsCollected) {
        for(int i =0; i < coinsCollected.Length; i++) {
            if(coinsCollected[i] == 0) {
                return false;
            }
        }

        return true;
    }

    // Game Events
    // =========== 

    public void StartLevel() {
        AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.START_LEVEL);

        // The level loads only after the screen is fully black; the two endless IDs enter endless
        // mode instead.
        ScreenFader.Instance.FadeIn(delegate {
            if(_selectedLevelData.levelId == "ENDLESS" || _selectedLevelData.levelId == "ENDLESS_WHALER") {
                GameManager.Instance.EnterEndlessMode();
            } else {
                GameManager.Instance.LoadLevel(_selectedLevelData);
            }   
        });
    }

}
