/*
 * Drives the stage-select popup. It fills in a stage's name, time limit, total reward, quests and
 * stars, and animates the popup in or out through the parent Animator's "isShow" flag.
 * SetPopupData stores the stage data and starts DelayedShow. That coroutine waits, refreshes the
 * UI, and calls Show only when the camera is zoomed in past midFocus. Ride, next and menu buttons
 * hand the data to StageDataHolder or switch scenes via TransitionManager.
 */
using Pathfinding;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class StageSelectPopup : MonoBehaviour
{
	private static StageSelectPopup _instance = null;
	public static StageSelectPopup Instance
	{
		get{
			// Searches the scene again when no instance is cached or the cached one's GameObject
			// is gone. Awake also assigns it directly.
			if(_instance == null || _instance.gameObject == null)
			{
				_instance = (StageSelectPopup)FindObjectOfType(typeof(StageSelectPopup));
			}
			return _instance;
		}
	}
	
	[SerializeField] Text stageNameText;
	[SerializeField] Text rewardText;
	[SerializeField] RectTransform backButton;
	[SerializeField] RectTransform nextButton;
	[SerializeField] CanvasGroup popup;
	[SerializeField] StageQuestUI mainQuest;
	[SerializeField] Text stageTime;
	[SerializeField] StageQuestUI[] sideQuests;
	[SerializeField] List<GameObject> stars;



	Canvas canvas;
	public Action OnHide;
	private StageSelectManager stageManager;

	bool backButtonOn;
	bool forMenu = true;
	ShareProjectionSize sharedCameras;
	CameraPan camPan;
	Animator animator;
	
	// Stage stats
	StageData stageData;
	List<MissionsData> missions;
	List<ZombieData> zombies;
	bool _isCameraFocused;
	float midFocus;

	PlayerPrefsManager prefsManager;

	
	void Awake()
	{
		canvas = transform.parent.GetComponent<Canvas>();
		camPan = CameraHolder.instance.worldCamera.GetComponent<CameraPan>();
		animator = transform.parent.GetComponent<Animator>();
		sharedCameras = CameraHolder.instance.worldCamera.GetComponent<ShareProjectionSize>();
		// This is the size halfway between the camera's min and max. With min 5 and max 15 it is
		// 10, and any focus size below it counts as focused.
		midFocus = Mathf.Lerp(sharedCameras.minSize, sharedCameras.maxSize, .5f);
		_isCameraFocused = false;

		OnScreenManager.instance.ShowNavigationBar(true);
		// OnDestroy removes this handler again, so a destroyed popup is not called on later scene
		// changes.
		TransitionManager.instance.onNewSceneShow += OnLoadLevel;

		_instance = this;
	}

	void Start ()
	{
		stageManager = StageSelectManager.Instance;
		
		prefsManager = PlayerPrefsManager.Instance;
	}	

	void OnEnable()
	{
		stageManager = StageSelectManager.Instance;
	}
	
	void OnDestroy()
	{
		TransitionManager.instance.onNewSceneShow -= OnLoadLevel;
	}

	public void SetPopupData(StageData stageData, List<MissionsData> missions, List<ZombieData> zombies, float delayShow = 0)
	{
		if(gameObject.activeSelf)
		{
			// DelayedShow runs only up to its first yield here. It reads the three fields below
			// after that yield, so assigning them after this call still works. If the object is
			// inactive, the data is only stored.
			StartCoroutine( DelayedShow(delayShow) );
		}
		
		// Delayed as camera pans
		this.stageData = stageData;
		this.missions = missions;
		this.zombies = zombies;
	}
	
	// Called at onclick for now
	public void Show()
	{
		animator.SetBool("isShow", true);

		DisplayStars();
		
		// LerpOrthSize
		StopCoroutine("LerpSize");
		forMenu = false;
		nextButton.gameObject.SetActive(false);
	}

	public void Hide(bool isUiButton = false)
	{
		if(OnHide != null) OnHide();
		nextButton.gameObject.SetActive(true);
		
		// When the popup is open (forMenu false), or the call is not from a UI button, it closes
		// and resets to menu state. A UI back button while already closed leaves for the main menu
		// instead.
		if(!isUiButton || !forMenu)
		{
			animator.SetBool("isShow", false);
			forMenu = true;
		}
		else if(forMenu)
		{		
			TransitionManager.instance.SceneSwitch("MainMenu", .25f, 2);
			gameObject.SetActive(false);

		}
	}

	public void GoToMenu()
	{		
		TransitionManager.instance.SceneSwitch("MainMenu", .25f, 2);
		gameObject.SetActive(false);
	}
	
	public void SetCameraFocus(Transform p0, Transform p1, float size)
	{
		camPan.SetCameraFocus(p0, p1, size);
		_isCameraFocused = size < midFocus;
	}

	public void NextButton()
	{
		static_audiomanager.getInstance.PlaySound("AudioSFX/button_1",transform,false,false);
		// Builds the stage name from currentStage + 2. For example, currentStage 3 gives "Stage
		// 5".
		int stageNum = stageManager.currentStage + 2;
		stageManager.OnClickStage("Stage " + stageNum);
	}

	IEnumerator DelayedShow(float delay)
	{
		// An open popup is closed first, so new data is shown only after the delay.
		if(animator.GetBool("isShow"))
			Hide();
		
		yield return Yielders.Get(delay);
		
		// Get Total Reward
		float sum = 0;
		for (int i = 0; i < missions.Count; i++)
		{
			sum += missions[i].Reward;
		}
		
		// Refresh
		// This is the title text	
		stageNameText.text = (stageData.Name).ToUpper();

		if(stageData.StageType == "Endless")
		{
			stageTime.text = "--:--";
		}
		else
		{
			// TimeLimit is multiplied by 60 before formatting. A limit of 2.5 gives 150 seconds,
			// shown as "02:30".
			stageTime.text = TimeToString(stageData.TimeLimit*60);
		}


		// This is the reward money text	
		string rewardtemp = "+" + sum.ToString();
		// Inserts a space after every character except the last. For example, "+150" becomes "+ 1
		// 5 0".
		rewardText.text = Regex.Replace(rewardtemp, "(?<=.)(?!$)", " ");
		stageNameText.transform.GetChild(0).GetComponent<Text>().text = stageNameText.text;
		
		// Set the quests in stages: mainquest and sidequest
		for (int i = 0; i < sideQuests.Length+1; i++) 
		{
			if (missions.Count == i) 
			{
				break;
			}
			// Enum.Parse throws if the mission's type string matches no ZombieCityMissionType
			// name.
			ZombieCityMissionType missionType = (ZombieCityMissionType)System.Enum.Parse (typeof(ZombieCityMissionType), missions [i].MissionType);
			// Entry 0 fills the main quest and hides every side quest. Entries 1 and up fill side
			// quest i - 1. With 2 missions and 3 side quests, only side quest 0 is shown.
			if (i == 0) 
			{
				mainQuest.SetStageQuestUIInfo(missionType, missions[i].Description[i], missions[i].RequiredKills, true);
				for (int j = 0; j < sideQuests.Length; j++)
				{
					sideQuests[j].gameObject.SetActive(false);
				}
				if(missions.Count <= 1)
				{
					break;
				}
			}
			else 
			{
				sideQuests[i-1].gameObject.SetActive (i - 1 < missions.Count);
				sideQuests [i-1].SetStageQuestUIInfo (missionType, missions [i].Description[0], missions [i].RequiredKills, false);
			}
		}
		
		// Shows the popup only if it is not already shown and the last SetCameraFocus zoomed in.
		if(!animator.GetBool("isShow") && _isCameraFocused)
		{
			Show();
		}
	}
	
	IEnumerator ShowBack(RectTransform button, bool value, Vector2 showPos)
	{
		float t = 0;
		float d = .2f;
		
		Vector2 pos2D = (value) ? showPos : new Vector2(0, 0);

		// Moves the button over 0.2 seconds. backButtonOn is set only once the move ends.
		while(t < d)
		{
			t += Time.deltaTime;
			
			button.anchoredPosition = Vector2.Lerp(backButton.anchoredPosition, pos2D, t/d);

			yield return Yielders.EndOfFrame;
		}
		
		backButtonOn = value;
	}	

	public void OnClickRide()
	{
		static_audiomanager.getInstance.PlaySound("AudioSFX/car_rev2",transform,false,false);
		
		// The stage data is handed over before the scene switch, so the Game scene can read it.
		// Clearing OnHide keeps the following Hide from firing that callback.
		StageDataHolder.Instance.SetDatas(stageData, missions, zombies);
		OnHide = null;
		Hide();
		TransitionManager.instance.SceneSwitch("Game", .25f, .5f, true, 
		                                       "Story", "This is where we put our awesome story", "1/1");
		OnScreenManager.instance.ShowNavigationBar(false);
		gameObject.SetActive(false);
		
	}
	
	void OnLoadLevel(string lastSceneName)
	{
		// Reacts only to loads that come from the StageSelect scene.
		if(lastSceneName != "StageSelect") return;
		
		CameraHolder.instance.SwitchSetup(isMenu: false);
		NextButton();
	}

	void DisplayStars()
	{
		foreach(GameObject star in stars)
		{
			star.SetActive(false);
		}

		StageProgress stageProg = prefsManager.PlayerData.StageProgress;

		string currentStage = stageData.Name;

		if(stageProg.Progress.ContainsKey(currentStage))
		{
			StageProgressData progressData = stageProg.Progress[currentStage];

			// Stars are turned off first, then the first StarCount are turned on. Stages with no
			// saved progress show none.
			for(int i = 0; i < progressData.StarCount; i++)
			{
				stars[i].SetActive(true);
			}
		}
	}

	public string TimeToString(float sec)
	{
		// For example, 125 seconds gives mins 2 and secs 5. Each part is zero-padded to "02:05".
		int mins = Mathf.FloorToInt(sec/60);
		int secs = Mathf.FloorToInt(sec) % 60;

		StringBuilder strBuilder = new StringBuilder(string.Empty);
		
		if(mins<10)
			strBuilder.Append(0);

		strBuilder.Append(mins);
		strBuilder.Append(":");		

		if(secs<10)
			strBuilder.Append(0);	

		strBuilder.Append(secs);

		return strBuilder.ToString();
	}
}
