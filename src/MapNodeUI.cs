/*
 * Drives one level node on a map. MapUI calls Init with the node's index and role, then SetState
 * and Show, and the node reports clicks back through OnNodeSelected. SetState stores the state,
 * and UpdateUI swaps the background sprite, the three challenge circles, the completed icon and
 * the connecting line to match. The node starts inactive and appears only when Show's delayed
 * callback activates it with a scale reveal. Selection enlarges it relative to the base scale
 * captured in Init, so Init must run before ShowSelected.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapNodeUI : MonoBehaviour {

    /// <summary>
    /// Per-node progress state that UpdateUI maps to visuals and that MapUI passes on with its
    /// selection event.
    /// </summary>
    public enum STATE {
        LOCKED,
        UNLOCKED,
        CHALLENGE_BLUE,
        CHALLENGE_PURPLE,
        CHALLENGE_WHITE,
        COMPLETED
    }

    private MapUI _parentUI;
    private int _idx;

    private bool _isBoss;
    private bool _isEndless;
    private bool _isTutorial;

    public GameObject glow;
    public GameObject icon;
    public GameObject completedIcon;

    public GameObject challengeUI;

    public GameObject line;

    public Image bg;
    public Image gear;

    public Image challengeBlue;
    public Image challengePurple;
    public Image challengeWhite;

    public Image completedImage;

    public Sprite regularBg;
    public Sprite blueBg;
    public Sprite purpleBg;
    public Sprite whiteBg;
    public Sprite completedBg;

    public Sprite greyCircle;
    public Sprite blueCircle;
    public Sprite purpleCircle;
    public Sprite whiteCircle;

    public Sprite boss;
    public Sprite endless;
    public Sprite completedBoss;

    private STATE currentState;
    private bool _isInitialized;
    /// <summary>
    /// Scale after the Init multiplier; ShowSelected always works from this value, so repeated
    /// selection never compounds the 1.1 factor.
    /// </summary>
    private Vector3 _baseScale;

    public void Init(MapUI parentUI, int idx, float scaleMultiplier, bool isBoss, bool isEndless, bool isTutorial) {
        _parentUI = parentUI;
        _idx = idx;

        // Hidden until Show's callback activates it.
        gameObject.SetActive(false);
        // Multiplies the prefab scale; ShowSelected scales from the result.
        transform.localScale *= scaleMultiplier;
        _baseScale = transform.localScale;
        // Starts the node unselected: glow off and scale at the base value just stored.
        ShowSelected(false);

        _isTutorial = isTutorial;
        _isBoss = isBoss;
        _isEndless = isEndless;

        // Place here so INstructions aren't broken in Editor
        if (GameManager.DEBUG_MODE) {
            SetState(STATE.UNLOCKED);
        } else {
            SetState(STATE.LOCKED);
        }

        // Boss and endless nodes replace the gear with their own icon, moved down and shrunk to
        // 0.8; only the boss also swaps its completed sprite.
        if (_isBoss) {
            gear.sprite = boss;
            gear.transform.localPosition = Vector3.down*3.5f;
            gear.transform.localScale = Vector3.one*0.8f;
            completedImage.sprite = completedBoss;
        } else if(_isEndless) { 
            gear.sprite = endless;
            gear.transform.localPosition = Vector3.down*1f;
            gear.transform.localScale = Vector3.one*0.8f;
        }
    }

    /// <summary>
    /// The reveal runs inside the delayed callback, so nodes given staggered delays pop in one
    /// after another; _isInitialized is set only once the callback has run.
    /// </summary>
    public void Show(float delay) {
        CallbackManager.Instance.doLater(()=>{
            gameObject.SetActive(true);
            ZTweenManager.Instance.ScaleReveal(transform, 0f, 1.15f);
            AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.BUTTON_REVEAL);
            _isInitialized = true;
        }, delay, false);
    }
    
    // Event Listener
    public void OnClick() {
        // Believing action if state is locked
        if(currentState == STATE.LOCKED) {
            return;
        }

        // Passes the index from Init, so MapUI can look up the level and highlight this node.
        _parentUI.OnNodeSelected(_idx);

        AudioManager.Instance.PlaySound(AudioHooks.UI_EVENT.CLICK);
    }

    public void ShowSelected(bool val) {
        // Glow is optional; the scale change applies either way.
        if(glow != null) {
            glow.SetActive(val);
        }

        // Selection is shown at 1.1 times the node's scale.
        if(val) {
            transform.localScale = _baseScale*1.1f;
        } else {
            transform.localScale = _baseScale;
        }
    }

    public STATE GetState() {
        return this.currentState;
    }

    public void SetState(STATE state) {
        this.currentState = state;
        UpdateUI();
    }

    public void SetUpLine(Vector3 pos0, Vector3 pos1) {
        // The line is drawn in world space between the two given positions; nodes without a line
        // object skip this.
        if(line != null) {
            LineRenderer lineRenderer = line.GetComponent<LineRenderer>();
            
            lineRenderer.SetPosition(0, pos0);
            lineRenderer.SetPosition(1, pos1);

            lineRenderer.useWorldSpace = true;
        }
    }

    /// <summary>
    /// The branch is chosen by currentState; the final check then hides the challenge circles for
    /// boss, endless and tutorial nodes whatever the state.
    /// </summary>
    private void UpdateUI() {
        // Locked nodes only hide their line; other visuals keep whatever was set before.
        if (currentState == STATE.LOCKED) {
            if(line != null) {
                line.SetActive(false);
            }
        } else if (currentState == STATE.UNLOCKED) {
            completedIcon.SetActive(false);
            // Boss and endless nodes keep the background they already have.
            if(!_isEndless && !_isBoss) {
                bg.sprite = regularBg;
                challengeUI.SetActive(false);
            }
            
            if(line != null) {
                line.SetActive(true);
            }
        } else if (currentState == STATE.CHALLENGE_BLUE) {
            completedIcon.SetActive(false);
            challengeUI.SetActive(true);

            bg.sprite = blueBg;
            // Filled circles count the challenges already done: CHALLENGE_BLUE leaves all three
            // grey, CHALLENGE_PURPLE fills blue, CHALLENGE_WHITE fills blue and purple.
            challengeBlue.sprite = greyCircle;
            challengePurple.sprite = greyCircle;
            challengeWhite.sprite = greyCircle;
            if(line != null) {
                line.SetActive(true);
            }
        } else if (currentState == STATE.CHALLENGE_PURPLE) {
            completedIcon.SetActive(false);
            challengeUI.SetActive(true);

            bg.sprite = purpleBg;
            challengeBlue.sprite = blueCircle;
            challengePurple.sprite = greyCircle;
            challengeWhite.sprite = greyCircle;

            if(line != null) {
                line.SetActive(true);
            }
        } else if (currentState == STATE.CHALLENGE_WHITE) {
            completedIcon.SetActive(false);
            challengeUI.SetActive(true);

            bg.sprite = whiteBg;
            challengeBlue.sprite = blueCircle;
            challengePurple.sprite = purpleCircle;
            challengeWhite.sprite = greyCircle;
            if(line != null) {
                line.SetActive(true);
            }
        } else if (currentState == STATE.COMPLETED) {
            bg.sprite = completedBg;
            completedIcon.SetActive(true);
            
            // Boss and endless nodes leave their circles as they are, since the check below hides
            // them anyway.
            if(!_isBoss && !_isEndless) {
                challengeBlue.sprite = blueCircle;
                challengePurple.sprite = purpleCircle;
                challengeWhite.sprite = whiteCircle;
            }

            if(line != null) {
                line.SetActive(true);
            }
        }

        // Runs after every branch, so these nodes never show challenge circles, even in a
        // challenge state.
        if(_isBoss || _isEndless || _isTutorial) {
            challengeUI.SetActive(false);
        }
    }
}
