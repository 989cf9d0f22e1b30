/*
 * On mobile platforms, plays the clip at streamingAssetsPath full screen, cancellable by input.
 * Elsewhere it is treated as finished at once. The outcome is recorded only in _isPlaying, which
 * is cleared by finishing or by a mouse press.
 */
using UnityEngine;
using System.Collections;

public class MovieTool : MonoBehaviour
{
    private bool _isPlaying;
    public string streamingAssetsPath;
    void Start()
    {
        _isPlaying = true;
        if (Application.isMobilePlatform)
        {
            PlayVideo(streamingAssetsPath);
        }
        else
        {
            OnFinishedMovie();
        }
    }

    void PlayVideo(string videoPath)
    {
        StartCoroutine(PlayVideoCoroutine(videoPath));
    }

    IEnumerator PlayVideoCoroutine(string videoPath)
    {
        Handheld.PlayFullScreenMovie(videoPath, Color.black, FullScreenMovieControlMode.CancelOnInput);

        // Two end-of-frame yields pass after playback is requested before the movie counts as
        // finished.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        OnFinishedMovie();
    }

    void Update()
    {
        // Holding the primary mouse button also ends it, and the flag check stops repeat calls.
        if (_isPlaying && Input.GetMouseButton(0))
        {
            OnFinishedMovie ();
        }
    }

    void OnFinishedMovie()
    {
        _isPlaying = false;
    }
}
