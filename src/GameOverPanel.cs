/*
 * Runs the end-of-run results screen. Show decides whether the promo button and free gift apply,
 * then starts StartEvaluate. StartEvaluate reveals and crosses out missions, counts earned coins
 * into the saved balance, stamps the result and plays stars, then sets isMissionAnimationDone.
 * SetStats starts PutScoreToExp, which waits on that flag before filling the experience bar. On a
 * level-up with points left over, PutScoreToExp hands off to RefreshExpBar, which starts a fresh
 * fill. SetMissions must run before Show so _missions is filled. Ad events are subscribed in
 * Awake; a viewed ad credits the run's coins again.
 */
using DALibrary;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour
{
	[SerializeField] GameObject _missionPrefab;
	[SerializeField] Text _score;
	[SerializeField] Text _currentTitle;
	[SerializeField] Text _nextTitle;
	[SerializeField] Image _expProgress;
	[SerializeField] Transform _missionHolder;
	[SerializeField] Text _result;
	[SerializeField] Slider expSlider;
	[SerializeField] ParticleSystem expParticle;
	[SerializeField] ParticleSystem particleBurst;
	[SerializeField] StarAnimator starAnimator;
	[SerializeField] CopyText goldText;
	[SerializeField] Button promoButton;

	Animator _animator;
	GameoverMissions[] _missions;
	bool _success;
	CanvasGroup _stampGroup;
    int currentScore;
    float overallTime;
    PlayerPrefsManager prefsManager;
    float currentProgress;
    float targetProgress;
    /// <summary>
    /// Set only at the end of StartEvaluate. PutScoreToExp polls it, so the bar fills after the
    /// coin, stamp and star animations.
    /// </summary>
    bool isMissionAnimationDone = false;
    public int starCount = 0;

    /// <summary>
    /// True until the "FreeGift" key has been saved. It is read in Show and again at the end of
    /// PutScoreToExp.
    /// </summary>
    bool hasFreeGift = false;

	private void Awake()
    {
		_animator = GetComponent<Animator>();
        prefsManager = PlayerPrefsManager.Instance;

        // The stamp is the parent of the result text, and its CanvasGroup drives the stamp's fade.
        _stampGroup = _result.transform.parent.GetComponent<CanvasGroup>();
        AdManager.Instance.OnAdViewed += RewardOnView;
        AdManager.Instance.OnAdShowFailed += RewardOnFail;

    }

    private void OnDestroy()
    {
        // Unsubscribing here keeps AdManager from calling the handlers of a destroyed panel.
        AdManager.Instance.OnAdViewed -= RewardOnView;
        AdManager.Instance.OnAdShowFailed -= RewardOnFail;
    }

    public void Show(bool success)
    {
        hasFreeGift = !PlayerPrefs.HasKey("FreeGift");

        // The promo button appears only when ads can show, the run earned coins, and the free gift
        // has already been claimed.
        bool isShowAd = AdManager.Instance.CanShowAds() && LootManager.Instance.coinsObtained > 0 && !hasFreeGift;
        promoButton.interactable = isShowAd;
        promoButton.gameObject.SetActive(isShowAd);

        _success = success;
		_animator.ResetTrigger ("Show");
		_animator.Play ("Show");
		StartCoroutine (StartEvaluate ());
	}

	public void SetStats(int score, float currentProgress, float targetProgress)
    {
        currentScore = score;
        this.currentProgress = currentProgress;
        this.targetProgress = targetProgress;

        _score.text = "0";
        // At or above the maximum rank score, the bar is drawn full and both titles are hidden
        // instead of animating.
        if (this.currentProgress < prefsManager.Rankings.GetMaxScore())
        {

            StartCoroutine(PutScoreToExp(currentScore, currentProgress, targetProgress));

            SetTitles((int) currentProgress);
        }
        else
        {
            _expProgress.fillAmount = 1f;
            _currentTitle.gameObject.SetActive(false);
            _nextTitle.gameObject.SetActive(false);

        }

    }

	public void SetMissions(List<string> missions)
    {
		_missions = new GameoverMissions[missions.Count];
		for (int i = 0; i < missions.Count; i++)
        {
			GameObject go = Instantiate (_missionPrefab);
			go.transform.SetParent (_missionHolder);
			_missions [i] = go.GetComponent<GameoverMissions>();
			go.transform.localScale = Vector3.one;
			_missions [i].SetText (missions [i]);
		}
	}

    void SetTitles(int score)
    {
        string currentTitle = prefsManager.Rankings.GetPlayerRank(score, false);
        string nextTitle = prefsManager.Rankings.GetNextRank(score);

        // An empty next rank means the top rank has been reached, so the slider is filled and the
        // titles are hidden.
        if (!string.IsNullOrEmpty(nextTitle))
        {
            _currentTitle.text = currentTitle;
            _nextTitle.text = nextTitle;

            prefsManager.PlayerData.PlayerInfo.RankName = currentTitle;
        }
        else
        {
            expSlider.value = 1f;
            _currentTitle.gameObject.SetActive(false);
            _nextTitle.gameObject.SetActive(false);
        }
    }

	IEnumerator StartEvaluate()
    {
        if (StageDataHolder.Instance != null && _success)
        {
            StageDataHolder.Instance.StageCompleted();
        }

		_stampGroup.alpha = 0f;
		// Random.value times a value in [-1, 1] times 30 tilts the stamp by at most 30 degrees
		// either way.
		_stampGroup.transform.localEulerAngles = Vector3.forward * Random.value * Random.Range (-1f, 1f) * 30f;
		_result.text = _success ? "S U C C E S S" : "F A I L E D";

		yield return Yielders.Get (1f);
		for(int i = 0; i < _missions.Length; i++)
			yield return StartCoroutine (_missions [i].ShowIenum ());
        yield return Yielders.Get(0.25f);
        for (int i = 0; i < _missions.Length; i++)
        {
            // Only missions whose text appears in FinishedMissions are crossed out; the others are
            // only revealed.
            if (UIManager.Instance.FinishedMissions.Contains(_missions[i].MissionText))
                yield return StartCoroutine(_missions[i].CrossOutIenum());
        }
        yield return Yielders.Get (0.25f);

		_stampGroup.transform.localScale = Vector3.one * 3f;
		float t = 0f, dur = 1f;
        // Example: 40 coins looted, a stage reward of 60 and a balance of 100. Over one second the
        // earned counter runs 0 to 100 and the balance 100 to 200, then 200 is stored.
        int coins = LootManager.Instance.coinsObtained + (StageDataHolder.Instance != null ? StageDataHolder.Instance.totalReward : 0);
        int fromCoin = prefsManager.PlayerData.CurrencyData.Coins;
        int toCoin = prefsManager.PlayerData.CurrencyData.Coins + coins;

        while (t < dur)
        {
            t += Time.deltaTime;
            yield return Yielders.EndOfFrame;
            goldText.SetText(Mathf.CeilToInt(Mathf.Lerp(0f, coins, t / dur)).ToString());
            OnScreenManager.instance.SetCoin(Mathf.CeilToInt(Mathf.Lerp(fromCoin, toCoin, t / dur)));
        }

        prefsManager.PlayerData.CurrencyData.Coins = toCoin;
        UIManager.Instance.UpdateRewardButtons();

        t = 0f; dur = 0.5f;
		static_audiomanager.getInstance.PlaySound ("AudioSFX/info_popup", transform, false, false);
		while (t < dur)
        {
			t += Time.deltaTime;
			yield return Yielders.EndOfFrame;
			_stampGroup.alpha = t / dur;
			// Lerping from the current scale each frame eases the stamp down from 3 and lands it
			// on 1 once t reaches dur.
			_stampGroup.transform.localScale = Vector3.Lerp (_stampGroup.transform.localScale, Vector3.one, t / dur);
		}
        if (starCount > 0)
        {
            yield return StartCoroutine(starAnimator.StartAnimation(starCount));
        }
        isMissionAnimationDone = true;
    }

	/// <summary>
	/// Fill values are fractions of the rank target. Example: currentProgress 40, progress 100 and
	/// additionalScore 80 give progressValue 0.4, targetValue 1.2 and excessValue 20.
	/// </summary>
	public IEnumerator PutScoreToExp(float additionalScore , float currentProgress, float progress, bool wait = true)
    {
        float progressValue = currentProgress / progress;
        float targetValue = progressValue + (additionalScore / progress);
        float excessValue = (additionalScore + currentProgress) - progress;

        float t = 0f, dur = 1f;

		_expProgress.fillAmount = progressValue;
        expSlider.value = progressValue;

        while (!isMissionAnimationDone)
        {
            yield return null;
        }


        if (additionalScore > 0)
        {
            AudioSource aSource = static_audiomanager.getInstance.GetAudioSourceFromClipsDictionary("AudioSFX/ExpBar");
            
            while (t < dur)
            {
                if (aSource != null && !aSource.isPlaying)
                {
                    aSource.Play();
                }
                t += Time.deltaTime;

                if (!expParticle.isPlaying)
                {
                    expParticle.gameObject.SetActive(true);
                    expParticle.Play();
                }

                yield return Yielders.EndOfFrame;
                // Once the fill reaches 1, the bar, slider and score text stop updating for the
                // rest of the second.
                if (_expProgress.fillAmount < 1f)
                {
                    _expProgress.fillAmount = Mathf.Lerp(progressValue, targetValue, t / dur);
                    _score.text = Mathf.FloorToInt(Mathf.Lerp(0f, this.currentScore, t / dur)).ToString();
                    expSlider.value = _expProgress.fillAmount;
                }
            }

            // On a level-up the bar is reset and the titles are updated for the reached score. If
            // points were left over, RefreshExpBar takes over and this run ends, so only the new
            // coroutine reaches the free-gift step.
            if (_expProgress.fillAmount >= 1f)
            {
                if (aSource != null)
                    aSource.Stop();
                static_audiomanager.getInstance.PlaySound("AudioSFX/Levelup", transform, false, false);
                if (!particleBurst.isPlaying)
                {
                    particleBurst.Play();
                }
                SetTitles((int)progress);
                _expProgress.fillAmount = 0f;
                if (expParticle.isPlaying)
                {
                    expParticle.gameObject.SetActive(false);
                }
                expSlider.value = 0f;
                if (excessValue > 0f)
                {
                    RefreshExpBar((int)excessValue, (int)progress);
                    yield break;
                }
            }
        }


        // Runs on a successful run with the gift still unclaimed. It shows the rewards, marks the
        // stage complete and opens the gift, then saves the "FreeGift" key and shows the promo
        // button.
        if (_success && hasFreeGift)
        {
            OnScreenManager.instance.ShowMiddleText(0.5f);
            yield return new WaitForSeconds(2f);

            OnCameraManager.instance.ShowOnCameraCanvas(true);
            OnCameraManager.instance.ShowRewards(true);
            OnCameraManager.instance.DisableButtons();

            if (StageDataHolder.Instance != null)
                StageDataHolder.Instance.StageData.IsCompleted = true;



            yield return new WaitForSeconds(1f);
            OnCameraManager.instance.OpenFreeGift();

            if (!PlayerPrefs.HasKey("FreeGift"))
            {
                promoButton.interactable = true;
                promoButton.gameObject.SetActive(true);
                PlayerPrefs.SetInt("FreeGift", 1);
                PlayerPrefs.Save();
            }
        }

        

        yield return null;
    }

    /// <summary>
    /// Restarts PutScoreToExp from an empty bar, with the saved total Score as the gain and the
    /// target point for the given score as the bar length. It does nothing at or above the maximum
    /// score.
    /// </summary>
    private void RefreshExpBar(int excessValue, int score)
    {
        int totalPoint = prefsManager.PlayerData.PlayerInfo.Score;
        if (totalPoint < prefsManager.Rankings.GetMaxScore())
        {
            StartCoroutine(PutScoreToExp(totalPoint, 0, prefsManager.Rankings.GetTargetPoint(score), false));
        }

    }


    public void Navigate(string scene)
    {
		// Resets the time scale so the next scene does not start paused or slowed.
		Time.timeScale = 1f;
        TransitionManager.instance.SceneSwitch(scene, 0.25f, 0.5f, true, "Story", "This is where we put our awesome story", "1/1");
        static_audiomanager.getInstance.PlaySound("AudioSFX/button_1", transform, false, false);
    }

    public void NavigateMenu()
    {
        Time.timeScale = 1f;
        TransitionManager.instance.SceneSwitch("StageSelect", 0.25f);
        static_audiomanager.getInstance.PlaySound("AudioSFX/button_1", transform, false, false);

    }

    public void OnPromoClicked()
    {
        AdManager.Instance.ShowAds();
        // Buttons stay blocked until AdManager reports either a view or a failure.
        OnScreenManager.instance.BlockButtons(true);

    }

    void RewardOnFail()
    {
        OnScreenManager.instance.BlockButtons(false);
    }

    void RewardOnView()
    {
        Debug.Log("Ad has been viewed");
        Debug.Log(LootManager.Instance.coinsObtained);
        OnScreenManager.instance.BlockButtons(false);

        promoButton.gameObject.SetActive(false);

        // Adds the same stage reward plus loot that StartEvaluate already added, so a viewed ad
        // pays the run's coins a second time.
        prefsManager.PlayerData.CurrencyData.Coins += (StageDataHolder.Instance != null ? StageDataHolder.Instance.totalReward : 0) + LootManager.Instance.coinsObtained;
        OnScreenManager.instance.SetCoin(prefsManager.PlayerData.CurrencyData.Coins);
    }


}
