/*
 * Persistent full-screen fader: the first instance becomes the global Instance and survives scene
 * loads. FadeIn darkens the background to black over about half a second, shows the label and
 * waits 0.25 s. FadeOut starts at black, waits 0.25 s, then clears the background over the same
 * steps and hides it. Each fade stores the caller's callback and invokes it once at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScreenFader : MonoBehaviour {

    private static ScreenFader _instance;
    public static ScreenFader Instance {
        get {return _instance;}
    }
    
    public Image bg;
    public GameObject label;
    private System.Action _endFunc;

    void Awake() {
        
        // Later instances return without registering, so the first one stays in charge.
        if (Instance != null) {
            return;
        }

        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Only one callback is kept, so starting a second fade before the first ends replaces it. The
    /// first fade to end calls it once.
    /// </summary>
    public void FadeIn(System.Action endFunc) {
        _endFunc = endFunc;
        StartCoroutine(FadeInFunc());
    }

    public void FadeOut(System.Action endFunc) {
        _endFunc = endFunc;
        StartCoroutine(FadeOutFunc());
    }

    IEnumerator FadeInFunc() {
        bg.gameObject.SetActive(true);
        label.SetActive(false);

        Color startColor = bg.color;

        float t = 0;
        // Steps of 0.1 every 0.05 s; Lerp clamps t, so any overshoot still ends at black.
        while (t <= 1f) {
            t += 0.1f;
            bg.color = Color.Lerp(startColor, Color.black, t);

            yield return new WaitForSeconds(0.05f);
        }

        label.SetActive(true);
        yield return new WaitForSeconds(0.25f);

        if(_endFunc != null) {
            // Cleared before the call, so a fade started from inside the callback keeps its own
            // callback.
            System.Action endFunc = _endFunc;
            _endFunc = null;
            endFunc();
        }
    }

    IEnumerator FadeOutFunc() {
        bg.gameObject.SetActive(true);

        label.SetActive(false);

        Color startColor = Color.black;
        Color destColor = new Color(0, 0, 0, 0);
        float t = 0;

        bg.color = startColor;
        yield return new WaitForSeconds(0.25f);

        while (t <= 1f) {
            t += 0.1f;
            bg.color = Color.Lerp(startColor, destColor, t);

            yield return new WaitForSeconds(0.05f);
        }

        bg.gameObject.SetActive(false);
        if(_endFunc != null) {
            System.Action endFunc = _endFunc;
            _endFunc = null;
            endFunc();
        }
    }
}
