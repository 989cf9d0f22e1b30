/*
 * Lights star images from a per-star coin array. Init picks the sprites, clears every highlight
 * through Reset, then turns on each star whose entry is positive, plus one selection highlight for
 * the coin type.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarsUI : MonoBehaviour {

    public Image[] starHighlights;
    public Image[] selectedHighlights;
    public Sprite[] coinSpriteTypes;

    // Which Level selected current
    public void Init(int[] coinsEarned, Coin.TYPE type, bool isSubStars = false) {
        int idx = (int)type;
        // The type's value indexes coinSpriteTypes; sub-stars instead take one sprite per
        // position, starting from index 1.
        Sprite coinSprite = coinSpriteTypes[idx];

        if(isSubStars) {
            for(int i =0; i < starHighlights.Length; i++) {
                starHighlights[i].sprite = coinSpriteTypes[i+1];
            }
        } else {
            for(int i =0; i < starHighlights.Length; i++) {
                starHighlights[i].sprite = coinSprite;
            }
        }
        

        Reset();
        
        // Actual Stars
        for(int i =0; i < starHighlights.Length; i++) {
            if(coinsEarned[i] > 0) {
                starHighlights[i].gameObject.SetActive(true);
            }
        }

        // Selected Highlights
        if(selectedHighlights.Length > 0 && idx > 0) {
            // A type value of 1 lights the first selected highlight; a value of 0 lights none.
            selectedHighlights[idx-1].gameObject.SetActive(true);
        }
    }

    public void Reset() {
        for(int i =0; i < starHighlights.Length; i++) {
            starHighlights[i].gameObject.SetActive(false);
        }

        for(int i =0; i < selectedHighlights.Length; i++) {
            selectedHighlights[i].gameObject.SetActive(false);
        }
    }
}
