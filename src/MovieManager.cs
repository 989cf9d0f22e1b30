/*
 * Plays the intro movie or a given cutscene full screen through Handheld.PlayFullScreenMovie and
 * then runs the stored end callback. The coroutine waits two end-of-frame yields after starting
 * playback before finishing. Only one callback is held, so a new play replaces a pending one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovieManager : MonoBehaviour
{
    private static MovieManager _instance;
    
    public static MovieManager Instance { get { return _instance; } }

    bool _isPlaying;
    public string introMovie;
    System.Action _endFunc;

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public void PlayIntroVideo(System.Action endFunc)
    {
        _endFunc = endFunc;
        StartCoroutine(PlayVideoCoroutine(introMovie));
    }

    public void PlayCutsceneVideo(string cutscenePath, System.Action endFunc)
    {
        _endFunc = endFunc;
        StartCoroutine(PlayVideoCoroutine(cutscenePath));
    }

    IEnumerator PlayVideoCoroutine(string videoPath)
    {
        // CancelOnInput lets a touch stop playback.
        Handheld.PlayFullScreenMovie(videoPath, Color.black, FullScreenMovieControlMode.CancelOnInput);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        OnFinishedMovie();
    }

    void Update()
    {
        if (_isPlaying && Input.GetMouseButton(0))
        {
            OnFinishedMovie();
        }
    }

    void OnFinishedMovie()
    {
        _isPlaying = false;
        if (_endFunc != null)
        {
            // Cleared before the call so a second finish cannot run the callback again, and a
            // callback that plays another video keeps that video's callback.
            System.Action endFunc = _endFunc;
            _endFunc = null;
            endFunc();
        }
    }
}
