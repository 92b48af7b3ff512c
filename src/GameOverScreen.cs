/*
 * Runs the game-over screen as a chain of tweens and coroutines started from Start. Show dims the
 * overlay, hides the map and slides the two panels apart; ChangeColor counts their completions
 * and, after both, ShowContents shrinks the two content covers. The first cover's completion leads
 * through the blood spills to the score fade-in and count-up, using kill and coin totals from
 * EnemyManager and LootManager. The second reveals the buttons, drops the rewards panel and starts
 * the endless zombie eye and head motion. iTween callbacks are named as strings, so renaming a
 * callback method breaks the chain at that step.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class GameOverScreen : MonoBehaviour {

    [SerializeField]
    private List<Transform> panels;

    [SerializeField]
    private List<GameObject> contentCovers;

	[SerializeField]
	private GUIFadeScript canvasFader;

    [SerializeField]
    private GUIFadeScript rewardsFader;

    [SerializeField]
    private GUIFadeScript rewardsButtonFader;

    [SerializeField]
    private GUIFadeScript buttonsFader;

    [SerializeField]
    private List<GameObject> scoreItems;

    [SerializeField]
    private GameObject rewardZombieBloodGameObject;

    [SerializeField]
    private Text gachaCountText;
    /// <summary>
    /// Counts finished panel slides; ShowContents fires on the second one, once both panels are in
    /// place.
    /// </summary>
    private int changeCount = 0;

    [SerializeField]
	private Text killedZombieText;

	[SerializeField]
	private Text scoreText;

	[SerializeField]
	private Text damageText;

	[SerializeField]
	private Text coinText;

	[SerializeField]
	private Image restartButton;

	[SerializeField]
	private Image mainMenuButton;

	[SerializeField]
	private List<GameObject> bloodSpills;

	[SerializeField]
	private VignetteAndChromaticAberration blurEffect;

    [SerializeField] 
	private GameObject zombieEye;

    [SerializeField]
    private List<GameObject> zombieHeads;

    [SerializeField]
    private Image vehicleImage;

    [SerializeField]
    private Image vehicleWeaponImage;

    [SerializeField]
    private GameObject dash;

    [SerializeField]
    private GameObject map;

    [SerializeField]
    private Image overlay;

	/// <summary>
	/// Every MaskableGraphic under this screen, gathered in Show and faded by Update.
	/// </summary>
	private MaskableGraphic[] mg;

	private int totalKills;
	private bool isAnimating = false;

	/// <summary>
	/// Cached in Start; Show reads it, so Show cannot run before Start has.
	/// </summary>
	private CanvasGroup gameOverGroup;

	// Use this for initialization
	private void Start () {
		gameOverGroup = GetComponent<CanvasGroup>();
		Show();
	}

    private void InitializeCar()
    {
    }

	public void Show()
	{
		// Lets the screen take clicks and block raycasts to whatever lies behind it.
		gameOverGroup.interactable = true;
		gameOverGroup.blocksRaycasts = true;

		mg = transform.GetComponentsInChildren<MaskableGraphic>();

		// The overlay coroutine runs alongside the panel slide rather than before it.
		ShowOverlay();

        map.SetActive(false);

		AnimatePanels();
        UIManager.Instance.UpdateRewardButtons();
	}

	private void AnimateZombie()
	{
        buttonsFader.gameObject.SetActive (true);
        buttonsFader.FadeIn (1f);
        rewardsButtonFader.FadeIn (1f);
        // Drops the rewards panel to local y 80 with a bounce at 1000 units per second; when it
        // lands, ScaleRewardZombieBlood pops the blood reward in from zero scale.
        iTween.MoveTo (rewardsFader.gameObject, iTween.Hash ("y", 80f, "speed", 1000f, "islocal", true, "oncomplete", "ScaleRewardZombieBlood", "oncompletetarget", gameObject,"easetype",iTween.EaseType.easeOutBounce));

        // Both motions keep running for as long as this behaviour's coroutines and tweens live.
        StartCoroutine (ZombieEye ());
        StartCoroutine (ZombieHead ());
	}

    private void ScaleRewardZombieBlood()
    {
        rewardZombieBloodGameObject.SetActive (true);
        iTween.ScaleFrom (rewardZombieBloodGameObject, Vector3.zero, 0.5f);
    }

	private IEnumerator ZombieEye()
	{
		// Picks a random local target within x 65 to 128 and y -29.5 to 45, reaches it in one
		// second, then starts a fresh copy of itself, so the eye keeps wandering.
		float xPos = UnityEngine.Random.Range (65f, 128f);
        float yPos = UnityEngine.Random.Range (-29.5f, 45f);
		iTween.MoveTo (zombieEye,iTween.Hash("position", new Vector3(xPos,yPos,0f),"islocal",true,"time", 1f));

		yield return Yielders.Get (1f);
		StartCoroutine(ZombieEye());
	}

    private IEnumerator ZombieHead()
    {
        // Needs at least two heads; they shake with opposite amounts after a 3 s delay and
        // ping-pong forever, so the coroutine itself ends after one frame.
        iTween.ShakeRotation(zombieHeads[0], iTween.Hash("amount", -Vector3.one*2, "time", 1f, "looptype", iTween.LoopType.pingPong,"delay",3f));
        iTween.ShakeRotation(zombieHeads[1], iTween.Hash("amount", Vector3.one*2, "time", 1f, "looptype", iTween.LoopType.pingPong,"delay",3f));
        yield return null;
    }

	private void Blur()
	{
		float startValue = 0f;
		float endValue = 10f;

		iTween.ValueTo (this.gameObject, iTween.Hash ("from", startValue, "to", endValue, "time", 2f, "onupdate", "SetBlurValue", "onupdatetarget", gameObject));
	}

	private void ShowOverlay()
	{
		StartCoroutine (AnimateOverlay());
	}

	private IEnumerator AnimateOverlay()
	{
		// Fades the overlay from clear to 75 % black over 2.5 s; t is advanced before the wait, so
		// at t = 1.25 the alpha is 0.375, and a last step past 2.5 is clamped by Color.Lerp to
		// 0.75.
		float t = 0f;
		float duration = 2.5f;

		Color from = new Color (0f, 0f, 0f, 0f);
		Color to = new Color (0f, 0f, 0f, 0.75f);

		overlay.gameObject.SetActive (true);

		while(t < duration)
		{
			t += Time.deltaTime;
			yield return Yielders.EndOfFrame;

			overlay.color = Color.Lerp (from, to, t / duration);
		} 
	}

	private void SetBlurValue(float val)
	{
		blurEffect.blur = val;
	}

	private void AnimateBloodSpills()
	{
		StartCoroutine (AnimateSpills());
	}

	private IEnumerator AnimateSpills()
	{
		// Turns on each spill in list order, 0.035 s apart; with 10 spills the scores start about
		// 0.35 s after the first spill.
		foreach(GameObject go in bloodSpills)
		{
			go.SetActive(true);
			yield return Yielders.Get (0.035f);
		}

		yield return null;

		// This path is what leads on to the score display.
		FadeInScores();
	}

	private void ResetTexts()
	{
		killedZombieText.text = "0";
		scoreText.text = "0";
		damageText.text = "0";
		coinText.text = "0";
	}

	private void FadeInScores()
	{
        vehicleImage.gameObject.SetActive(true);
        // Fades the vehicle image in from transparent over one second.
        iTween.FadeFrom(vehicleImage.gameObject, 0f, 1f);

		// Zeroes the texts before the canvas fades in, so no earlier numbers show.
		ResetTexts();

		canvasFader.FadeIn(1f);

		StartCoroutine(AnimateScoresDelay());	
	}

    private IEnumerator AnimateScoresDelay()
    {
        // Waits one second after the fade starts before the count-up begins.
        yield return Yielders.Get(1f);
        AnimateScores();
    }

	private void AnimateScores()
	{
		totalKills = EnemyManager.Instance.killCounter;
		int score = 200;
		int damage = 11750;
		int coins = LootManager.Instance.coinsObtained;

		StartCoroutine(Scoring(score, damage, coins));
	}

	private IEnumerator Scoring(int score, int damage, int coins)
	{
		// Counts up score, kills, damage and coins in that order, each over one second and each
		// started one second after the previous, so the whole count-up takes about four seconds.
		iTween.ValueTo(scoreText.gameObject, iTween.Hash("from", 0, "to", score, "time", 1.0f, "onupdate", "AnimateTotalScore", "onupdatetarget", gameObject));
		yield return Yielders.Get(1f);
		iTween.ValueTo(killedZombieText.gameObject, iTween.Hash("from", 0, "to", totalKills, "time", 1.0f, "onupdate", "AnimateKilledZombiesScore", "onupdatetarget", gameObject));
		yield return Yielders.Get(1f);
		iTween.ValueTo(damageText.gameObject, iTween.Hash("from", 0, "to", damage, "time", 1.0f, "onupdate", "AnimateTotalDamageScore", "onupdatetarget", gameObject));
		yield return Yielders.Get(1f);
		iTween.ValueTo(coinText.gameObject, iTween.Hash("from", 0, "to", coins, "time", 1.0f, "onupdate", "AnimateCoinScore", "onupdatetarget", gameObject));
	}
        
	/// <summary>
	/// iTween update callbacks; each writes the current tweened value into its text.
	/// </summary>
	private void AnimateKilledZombiesScore(int val)
	{
		killedZombieText.text = val.ToString ();
	}

	private void AnimateTotalScore(int val)
	{
		scoreText.text = val.ToString ();
	}

	private void AnimateTotalDamageScore(int val)
	{
		damageText.text = val.ToString ();
	}

	private void AnimateCoinScore(int val)
	{
		coinText.text = val.ToString ();
	}

	// Update is called once per frame
	private void Update () 
	{
		if (isAnimating) 
		{
			// Eases every cached graphic toward full opacity each frame while isAnimating is set.
			foreach (MaskableGraphic ui in mg) {
				FadeInUI (ui, 1f, 0.08f);
			}
			
		}
	}

	/// <summary>
	/// Moves the alpha 5 % of the remaining gap toward alphaVal per call, e.g. 0 becomes 0.05 then
	/// 0.0975, so the fade depends on frame rate and only approaches the target; null entries are
	/// skipped.
	/// </summary>
	public void FadeInUI(MaskableGraphic ui, float alphaVal, float time = 0.08f)
	{
		if(ui != null)
		{
			Color c = ui.color;
			c.a = alphaVal;

			ui.color = Color.Lerp(ui.color, c, 0.05f);
		}
	}

	public void Navigate(string scene)
	{
		// Restores normal time before the scene switch, so anything running on scaled time is not
		// left paused.
		Time.timeScale = 1;
		TransitionManager.instance.SceneSwitch (scene,0.25f,0.5f,true,"Story","This is where we put our awesome story","1/1");
		static_audiomanager.getInstance.PlaySound ("AudioSFX/button_1", transform, false, false);
	}

	private void AnimatePanels()
	{
		// Slides the two panels horizontally to local x -460 and 460 over 0.5 s, keeping their y;
		// each completion reports to ChangeColor with its panel.
		iTween.MoveTo (panels [0].gameObject, iTween.Hash ("position",new Vector3 (-460, panels [0].gameObject.transform.localPosition.y, 0),"islocal",true,"time",0.5f, "oncomplete", "ChangeColor", "oncompletetarget", gameObject,"oncompleteparams",panels[0]));
		iTween.MoveTo (panels [1].gameObject, iTween.Hash ("position",new Vector3 (460, panels [1].gameObject.transform.localPosition.y, 0),"islocal",true, "time", 0.5f,"oncomplete","ChangeColor","oncompletetarget",gameObject,"oncompleteparams",panels[1]));
	}

	private void ChangeColor(Transform t)
	{
        changeCount++;
        if (changeCount >= 2)
        {
            ShowContents();
        }
	}

    private void ShowContents()
    {
        dash.SetActive(true);
        // Each cover collapses horizontally over 1.25 s; the first leads on to the blood spills
        // and scores, the second to the buttons, rewards and zombie.
        iTween.ScaleTo(contentCovers[0], iTween.Hash("x", 0, "time", 1.25f, "oncomplete", "AnimateBloodSpills", "oncompletetarget", gameObject));
        iTween.ScaleTo(contentCovers[1], iTween.Hash("x", 0, "time", 1.25f, "oncomplete", "AnimateZombie", "oncompletetarget", gameObject));
    }


	private int GetGachaCount()
	{
		int total = PlayerPrefsManager.Instance.Rewards.RewardList.Count;
		int coin = PlayerPrefsManager.Instance.PlayerData.CurrencyData.Coins;
		int amount = 100;
		int totalDeduction = total * amount;
		int remainder = coin - totalDeduction;
		int gachaCount = 0;

		if(remainder >= 0)
		{
			gachaCount = totalDeduction / amount;
		}
		else
		{
			gachaCount = (totalDeduction + remainder) / amount;
		}



		return gachaCount;
	}
}
