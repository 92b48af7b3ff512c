/*
 * Shows an info panel's title, description and page texts, fades it through its CanvasGroup alpha
 * either at once or over unscaled real time, and passes clicks to OnScreenManager's OnInfoBoxClick
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class InfoBox : MonoBehaviour
{
	[SerializeField]
	private Text title;
	[SerializeField]
	private Text description;
	[SerializeField]
	private Text pages;
	[SerializeField]
	private Image icon;


	private CanvasGroup group;

	private void Awake()
	{
		group = GetComponent<CanvasGroup>();
	}

	public void IsShown(bool value, float duration)
	{
		// The group can still be null if IsShown runs before Awake, for example while the object
		// is inactive.
		if (group == null)
		{
			group = GetComponent<CanvasGroup>();
		}

		// A zero or negative duration sets alpha at once and, unlike a timed fade-out, leaves the
		// object active.
		if (duration <= 0f)
		{
			group.alpha = value ? 1f : 0f;
		}
		else
		{
			StartCoroutine(SetActiveIEnum(value, duration));
		}
	}

	public void SetTitle(string text)
	{
		title.text = text;
	}

	public void SetDescription(string text)
	{
		description.text = text;
	}

	public void SetPages(string text)
	{
		pages.text = text;
	}

	public void OnInfoBoxClick()
	{
		// Invoking an unassigned delegate would throw, so the click is dropped when no handler is
		// set.
		if (OnScreenManager.instance.OnInfoBoxClick != null)
		{
			OnScreenManager.instance.OnInfoBoxClick();
		}
	}

	private IEnumerator SetActiveIEnum(bool value, float duration)
	{
		// Real time ignores Time.timeScale, so fades still run while the game is paused.
		float endTime = duration + Time.realtimeSinceStartup;
		float startTime = Time.realtimeSinceStartup;
		float from = value ? 0 : 1;
		float to = value ? 1 : 0;

		while (Time.realtimeSinceStartup < endTime)
		{
			yield return Yielders.EndOfFrame;

			// Lerp clamps t at 1, so the last step lands exactly on the target; for example,
			// showing with duration 0.5 gives alpha 0.5 after 0.25 s.
			group.alpha = Mathf.Lerp(from, to, (Time.realtimeSinceStartup-startTime) / duration);
		}

		// Only hiding deactivates the object; showing never reactivates it.
		if (value == false)
			gameObject.SetActive(false);
	}
}
