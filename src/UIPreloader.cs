/*
 * Forces sprites and fonts to load during the first frames. Each sprite is shown on one Image for
 * a frame. Each font renders two sets of characters on a Text, one frame each. Then the object and
 * its children are destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIPreloader : MonoBehaviour
{
	public Text preloaderText;
	public Image preloaderImage;
	public Sprite[] spritesToLoad;
	public Font[] fontsToLoad;
	
	/// <summary>
	/// Together the two constants hold the letters, digits, common punctuation and a space, so each
	/// font renders those glyphs.
	/// </summary>
	const string textGroup1 = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQ";
	const string textGroup2 = "RSTUVWXYZ0123456789!@#$%^&*()-_+=~`[]{}|\\:;\"'<>,.?/ ";

    private void Start()
    {
        StartCoroutine(PreloadTextures());
    }

    private IEnumerator PreloadTextures()
    {
		foreach(Sprite sprite in spritesToLoad)
		{
			preloaderImage.sprite = sprite;
			yield return null;
		}
		
		foreach(Font font in fontsToLoad)
		{
			preloaderText.font = font;
			preloaderText.text = textGroup1;
			yield return null;
			preloaderText.text = textGroup2;
			yield return null;
		}

        StartCoroutine(DestroySelf());
    }

    private IEnumerator DestroySelf()
    {
        // Waits until the end of the frame, then destroys the children and finally this object.
        yield return Yielders.EndOfFrame;

        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        Destroy(gameObject);
    }
}
