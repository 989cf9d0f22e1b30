/*
 * Plays game music and sound effects through one scene-wide instance. Music runs as a small state
 * machine: a public Play*Music call enters an intro state, ChangeState starts that intro on one
 * source and records when it began, and LateUpdate moves to the paired loop state once the intro's
 * length minus the fade time has passed, cross-fading onto a second source. Sound effects are
 * looked up per event enum in an AudioHooks asset loaded from Resources, then played after the
 * event's start delay on a fixed pool of sources used in turn. An on/off setting kept in
 * PlayerPrefs gates every public play call and sets the music volume.
 */
using UnityEngine;
using UnityEngine.UI;

// Uses Application tools - Audio Hooks
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Each track has an INTRO state, entered only through the public Play methods, and a LOOP
    /// state, reached only from LateUpdate; NONE is the field's default before any music is
    /// started.
    /// </summary>
    private enum MUSIC_STATES
    {
        NONE,
        MENU_INTRO,
        MENU_LOOP,
        LEVEL_1_INTRO,
        LEVEL_1_LOOP,
        BOSS_1_INTRO,
        BOSS_1_LOOP,
        LEVEL_2_INTRO,
        LEVEL_2_LOOP,
        BOSS_2_INTRO,
        BOSS_2_LOOP,
        ENDLESS_INTRO,
        ENDLESS_LOOP,
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null before the manager wakes and
    /// after it is destroyed; a second manager waking would replace the first.
    /// </summary>
    private static AudioManager _instance;
    public static AudioManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Intro and loop use separate sources so the loop can fade in while the intro fades out.
    /// </summary>
    public AudioSource musicSourceIntro;
    public AudioSource musicSourceLoop;

    private AudioHooks _audioHooks;

    public AudioClip menuIntro;
    public AudioClip menuLoop;

    public AudioClip level1Intro;
    public AudioClip level1Loop;

    public AudioClip boss1Intro;
    public AudioClip boss1Loop;

    public AudioClip level2Intro;
    public AudioClip level2Loop;

    public AudioClip boss2Intro;
    public AudioClip boss2Loop;

    public AudioClip endlessIntro;
    public AudioClip endlessLoop;

    private const string AUDIO_ON = "AUDIO_ON";
    private bool _isAudioOn;

    /// <summary>
    /// Real time at which the current intro started; -1 means no intro has started yet, which
    /// LateUpdate checks before timing anything.
    /// </summary>
    private float _musicSwitchTimer = -1;
    /// <summary>
    /// Seconds after the intro's start at which LateUpdate switches to the loop.
    /// </summary>
    private float _musicSwitchDelay;
    /// <summary>
    /// Length of the cross-fade; InitIntroMusic replaces it per track, and CrossFadeMusicToLoop
    /// reads whatever value the last intro left.
    /// </summary>
    private float _musicFadeTime = 0.05f;

    /// <summary>
    /// Size of the effect pool built in Awake; PlaySound indexes the pool directly, so it needs at
    /// least one source.
    /// </summary>
    public int numSfxSources;
    /// <summary>
    /// Next pool slot to play on; it wraps back to 0 after the last slot.
    /// </summary>
    private int _currentSfxSource;
    private AudioSource[] _sources;

    private MUSIC_STATES _currentMusicState;

    #region setup
    void Awake()
    {
        _instance = this;

        // The hooks asset is loaded and initialised before anything can look up an event in it.
        _audioHooks = Resources.Load("Sounds/AudioHooks", typeof(AudioHooks)) as AudioHooks;
        _audioHooks.Init();

        Transform holder = transform;

        //Creates sfx sources:
        _sources = new AudioSource[numSfxSources];

        // With numSfxSources = 4 this creates sfx_0 to sfx_3 as children of the manager.
        for(int i = 0; i < numSfxSources; i++)
        {
            GameObject go = new GameObject("sfx_" + i);
            _sources[i] = go.AddComponent<AudioSource>();
            go.transform.SetParent(holder);
        }

        // Runs last so the saved setting is applied to the music sources straight away.
        InitAudio();
    }

    void OnDestroy()
    {
        _instance = null;
    }

    #endregion

    #region Audio options

    private void InitAudio()
    {
        // A missing key reads as 1, so audio starts on the first run; any stored value other than
        // 1 means off.
        _isAudioOn = PlayerPrefs.GetInt(AUDIO_ON, 1) == 1;
        EnableAudio(_isAudioOn);
    }

    /// <summary>
    /// Saves the choice and sets both music volumes; music that is playing keeps running, silent or
    /// audible, and later play calls are skipped while off.
    /// </summary>
    public void EnableAudio(bool val)
    {
        _isAudioOn = val;

        PlayerPrefs.SetInt(AUDIO_ON, _isAudioOn ? 1 : 0);

        musicSourceIntro.volume = _isAudioOn ? 1 : 0.0f;
        musicSourceLoop.volume = _isAudioOn ? 1 : 0.0f;
    }

    public bool IsAudioOn()
    {
        return _isAudioOn;
    }

    #endregion

    #region Music
    public void PlayMenuMusic()
    {
        if(_isAudioOn)
        {
            ChangeState(MUSIC_STATES.MENU_INTRO);
        }
    }

    /// <summary>
    /// worldNum below 12 picks the first track set and 12 or more the second: 11 gives
    /// LEVEL_1_INTRO, 12 gives LEVEL_2_INTRO.
    /// </summary>
    public void PlayLevelMusic(int worldNum)
    {
        if(_isAudioOn)
        {
            if(worldNum < 12)
            {
                ChangeState(MUSIC_STATES.LEVEL_1_INTRO);
            }
            else
            {
                ChangeState(MUSIC_STATES.LEVEL_2_INTRO);
            }
        }
    }

    /// <summary>
    /// Uses the same split at 12 as PlayLevelMusic, picking between the two boss tracks.
    /// </summary>
    public void PlayBossMusic(int worldNum)
    {
        if(_isAudioOn)
        {
            if(worldNum < 12)
            {
                ChangeState(MUSIC_STATES.BOSS_1_INTRO);
            }
            else
            {
                ChangeState(MUSIC_STATES.BOSS_2_INTRO);
            }
        }
    }

    public void PlayEndlessMusic()
    {
        if(_isAudioOn)
        {
            ChangeState(MUSIC_STATES.ENDLESS_INTRO);
        }
    }

    #endregion

    #region Logic

    /// <summary>
    /// Only an INTRO state advances: once more than _musicSwitchDelay real seconds have passed
    /// since it began, ChangeState moves to its LOOP, which matches no branch here, so each switch
    /// happens once. realtimeSinceStartup is not scaled by Time.timeScale, so the timing ignores
    /// slow motion or a timeScale pause.
    /// </summary>
    void LateUpdate()
    {
        if(IsInState(MUSIC_STATES.MENU_INTRO))
        {
            if(_musicSwitchTimer > -1)
            {
                if (Time.realtimeSinceStartup - _musicSwitchTimer > _musicSwitchDelay)
                {
                    ChangeState(MUSIC_STATES.MENU_LOOP);
                }
            }
        }
        else if(IsInState(MUSIC_STATES.LEVEL_1_INTRO))
        {
            if (_musicSwitchTimer > -1)
            {
                if (Time.realtimeSinceStartup - _musicSwitchTimer > _musicSwitchDelay)
                {
                    ChangeState(MUSIC_STATES.LEVEL_1_LOOP);
                }
            }
        }
        else if(IsInState(MUSIC_STATES.BOSS_1_INTRO))
        {
            if (_musicSwitchTimer > -1)
            {
                if (Time.realtimeSinceStartup - _musicSwitchTimer > _musicSwitchDelay)
                {
                    ChangeState(MUSIC_STATES.BOSS_1_LOOP);
                }
            }
        }
        else if(IsInState(MUSIC_STATES.LEVEL_2_INTRO))
        {
            if (_musicSwitchTimer > -1)
            {
                if (Time.realtimeSinceStartup - _musicSwitchTimer > _musicSwitchDelay)
                {
                    ChangeState(MUSIC_STATES.LEVEL_2_LOOP);
                }
            }
        }
        else if(IsInState(MUSIC_STATES.BOSS_2_INTRO))
        {
            if (_musicSwitchTimer > -1)
            {
                if (Time.realtimeSinceStartup - _musicSwitchTimer > _musicSwitchDelay)
                {
                    ChangeState(MUSIC_STATES.BOSS_2_LOOP);
                }
            }
        }
        else if(IsInState(MUSIC_STATES.ENDLESS_INTRO))
        {
            if(_musicSwitchTimer > -1)
            {
                if(Time.realtimeSinceStartup - _musicSwitchTimer > _musicSwitchDelay)
                {
                    ChangeState(MUSIC_STATES.ENDLESS_LOOP);
                }
            }
        }
    }

    /// <summary>
    /// Each enum overload follows the same path: look the value up in its hooks table, log when
    /// nothing is hooked up, otherwise pass the event on with the enum name for log messages.
    /// </summary>
    public void PlaySound(AudioHooks.UI_EVENT eventType)
    {
        if(_isAudioOn)
        {
            AudioHooks.AudioEvent ae = _audioHooks.GetUIAudioEvent(eventType);
            if(ae != null)
            {
                PlaySound(ae, eventType.ToString());
            }
            else
            {
                Debug.Log("<color=red>[AUDIO]</color> UI Audio event " + eventType + " not hooked up in Audio Hooks tool");
            }
        }
    }

    public void PlaySound(AudioHooks.LEVEL_EVENT eventType)
    {
        if (_isAudioOn)
        {
            AudioHooks.AudioEvent ae = _audioHooks.GetLevelAudioEvent(eventType);
            if (ae != null)
            {
                PlaySound(ae, eventType.ToString());
            }
            else
            {
                Debug.Log("<color=red>[AUDIO]</color> Level Audio event " + eventType + " not hooked up in Audio Hooks tool");
            }
        }
    }

    public void PlaySound(AudioHooks.PLAYER_EVENT eventType)
    {
        if (_isAudioOn)
        {
            AudioHooks.AudioEvent ae = _audioHooks.GetPlayerAudioEvent(eventType);
            if (ae != null)
            {
                PlaySound(ae, eventType.ToString());
            }
            else
            {
                Debug.Log("<color=red>[AUDIO]</color> Player Audio event " + eventType + " not hooked up in Audio Hooks tool");
            }
        }
    }

    public void PlaySound(AudioHooks.ENEMY_EVENT eventType)
    {
        if (_isAudioOn)
        {
            AudioHooks.AudioEvent ae = _audioHooks.GetEnemyAudioEvent(eventType);
            if (ae != null)
            {
                PlaySound(ae, eventType.ToString());
            }
            else
            {
                Debug.Log("<color=red>[AUDIO]</color> Enemy Audio event " + eventType + " not hooked up in Audio Hooks tool");
            }
        }
    }

    public void PlaySound(AudioHooks.CEREBERUS_EVENT eventType)
    {
        if (_isAudioOn)
        {
            AudioHooks.AudioEvent ae = _audioHooks.GetCereberusAudioEvent(eventType);
            if (ae != null)
            {
                PlaySound(ae, eventType.ToString());
            }
            else
            {
                Debug.Log("<color=red>[AUDIO]</color> Cereberus Audio event " + eventType + " not hooked up in Audio Hooks tool");
            }
        }
    }

    public void PlaySound(AudioHooks.POSEIDON_EVENT eventType)
    {
        if (_isAudioOn)
        {
            AudioHooks.AudioEvent ae = _audioHooks.GetPoseidonAudioEvent(eventType);
            if (ae != null)
            {
                PlaySound(ae, eventType.ToString());
            }
            else
            {
                Debug.Log("<color=red>[AUDIO]</color> Poseidon Audio event " + eventType + " not hooked up in Audio Hooks tool");
            }
        }
    }

    /// <summary>
    /// The audio-on check happens at call time; the clip is chosen and played later, inside a
    /// CallbackManager callback delayed by startDelay.
    /// </summary>
    public void PlaySound(AudioHooks.AudioEvent audioEvent, string eventType)
    {
        if (_isAudioOn)
        {
            CallbackManager.Instance.doLater(() =>
            {
                if (audioEvent.audioClips != null && audioEvent.audioClips.Length > 0)
                {
                    // A random entry from audioClips is used, so one event can vary between
                    // several clips.
                    AudioClip clip = ZUtils.GetRandomEntryFromArray(audioEvent.audioClips);
                    if (clip != null)
                    {
                        // The next source in turn is taken and its current clip replaced: with 4
                        // sources the fifth sound cuts off the first. Starting at slot 3 of 4, the
                        // sound plays on slot 3, the counter reaches 4 and is reset to 0.
                        AudioSource source = _sources[_currentSfxSource];
                        source.clip = clip;
                        source.Play();
                        source.loop = audioEvent.isLooping;
                        source.volume = audioEvent.volume;
                        _currentSfxSource++;
                        if (_currentSfxSource >= numSfxSources)
                        {
                            _currentSfxSource = 0;
                        }
                    }
                    else
                    {
                        Debug.Log("<color=red>[AUDIO]</color> Audio event " + audioEvent + "-" + eventType + " not hooked up correctly in Audio Hooks tool or missing sound in folder!");
                    }
                }
                else
                {
                    Debug.Log("<color=red>[AUDIO]</color> Audio event " + audioEvent + "-" + eventType + " missing audio clips in the Audio Hooks tool");
                }
            }, audioEvent.startDelay);
        }
    }

    #endregion

    #region music switching

    bool IsInState(MUSIC_STATES state)
    {
        return _currentMusicState == state;
    }

    /// <summary>
    /// Stores the new state, then starts the matching clip: INTRO states restart the intro source
    /// with a per-track fade time (0.01 s for level 1 and endless, 0.05 s for the rest), LOOP
    /// states cross-fade to the loop clip. NONE only stores the state.
    /// </summary>
    private void ChangeState(MUSIC_STATES newState)
    {
        _currentMusicState = newState;

        if(_currentMusicState == MUSIC_STATES.MENU_INTRO)
        {
            InitIntroMusic(menuIntro, 0.05f);
        }
        else if(_currentMusicState == MUSIC_STATES.MENU_LOOP)
        {
            CrossFadeMusicToLoop(menuLoop);
        }
        else if(_currentMusicState == MUSIC_STATES.LEVEL_1_INTRO)
        {
            InitIntroMusic(level1Intro, 0.01f);
        }
        else if(_currentMusicState == MUSIC_STATES.LEVEL_1_LOOP)
        {
            CrossFadeMusicToLoop(level1Loop);
        }
        else if(_currentMusicState == MUSIC_STATES.BOSS_1_INTRO)
        {
            InitIntroMusic(boss1Intro, 0.05f);
        }
        else if(_currentMusicState == MUSIC_STATES.BOSS_1_LOOP)
        {
            CrossFadeMusicToLoop(boss1Loop);
        }
        else if(_currentMusicState == MUSIC_STATES.LEVEL_2_INTRO)
        {
            InitIntroMusic(level2Intro, 0.05f);
        }
        else if(_currentMusicState == MUSIC_STATES.LEVEL_2_LOOP)
        {
            CrossFadeMusicToLoop(level2Loop);
        }
        else if(_currentMusicState == MUSIC_STATES.BOSS_2_INTRO)
        {
            InitIntroMusic(boss2Intro, 0.05f);
        }
        else if(_currentMusicState == MUSIC_STATES.BOSS_2_LOOP)
        {
            CrossFadeMusicToLoop(boss2Loop);
        }
        else if(_currentMusicState == MUSIC_STATES.ENDLESS_INTRO)
        {
            InitIntroMusic(endlessIntro, 0.01f);
        }
        else if(_currentMusicState == MUSIC_STATES.ENDLESS_LOOP)
        {
            CrossFadeMusicToLoop(endlessLoop);
        }
    }

    /// <summary>
    /// Stops the loop source at once, so a track being replaced ends without a fade. The switch
    /// delay is the intro length minus the fade, so the cross-fade ends as the intro does: an 8 s
    /// intro with a 0.05 s fade switches after 7.95 s.
    /// </summary>
    void InitIntroMusic(AudioClip intro, float fadeTime)
    {
        musicSourceLoop.Stop();

        musicSourceIntro.clip = intro;
        _musicFadeTime = fadeTime;
        _musicSwitchDelay = intro.length - _musicFadeTime;
        _musicSwitchTimer = Time.realtimeSinceStartup;

        // The previous cross-fade left this source at volume 0, so it is raised back to full volume
        // while audio is on.
        musicSourceIntro.volume = _isAudioOn ? 1.0f : 0.0f;
        musicSourceIntro.Play();
    }

    /// <summary>
    /// The intro fades out and the loop fades in over the same _musicFadeTime, both silent while
    /// audio is off. The intro source is stopped once its fade completes.
    /// </summary>
    void CrossFadeMusicToLoop(AudioClip loop)
    {
        musicSourceLoop.clip = loop;
        
        ZTweenFloat outT = new ZTweenFloat(_isAudioOn ? 1 : 0, 0, _musicFadeTime);
        outT.onUpdateFunc = (float val) =>
        {
            musicSourceIntro.volume = val;
        };
        outT.OnCompleteFunc = () =>
        {
            musicSourceIntro.Stop();
        };

        ZTweenFloat inT = new ZTweenFloat(0, _isAudioOn ? 1 : 0, _musicFadeTime);
        inT.onUpdateFunc = (float val) =>
        {
            musicSourceLoop.volume = val;
        };

        outT.Start();
        inT.Start();

        musicSourceLoop.Play();
    }
    #endregion
}
