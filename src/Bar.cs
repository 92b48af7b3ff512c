/*
 * Animates a stat slider from zero up to a given value over 0.2 seconds, with iTween feeding each
 * step to AddValue.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Bar : MonoBehaviour 
{
	[SerializeField]
	private Slider statSlider;
	private float delay = 0.2f;
	/// <summary>
	/// Cleared only when a tween starts, so calls during the 0.2 s window are ignored until Reset
	/// runs.
	/// </summary>
	private bool canSwitch = true;

	public void Animate(float count)
	{
		if(canSwitch)
		{
			statSlider.value = 0;

            if (statSlider.gameObject.activeSelf)
            {
                StartCoroutine(TurnOn(count));
            }

			Invoke ("Reset", delay);
		}
	}		

	private void Reset()
	{
		canSwitch = true;
	}

	private IEnumerator TurnOn(float count)
	{
		canSwitch = false;
		iTween.ValueTo (gameObject, iTween.Hash ("from", 0, "to", count, "time", 0.2f, "onupdate", "AddValue", "onupdatetarget", gameObject));
		yield return null;
	}


	private void AddValue(float val)
	{
		statSlider.value = val;
	}
}
