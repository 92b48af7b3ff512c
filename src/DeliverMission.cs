/*
 * Runs a timed delivery. Reaching the mission area shows a giver NPC and listens to every other
 * NPC's DeliverCollision. Entering this trigger starts a 100-second countdown and places NPCs as
 * delivery points on other city blocks. Each delivery removes its point, updates progress, and
 * moves the path and indicator to another remaining point. The last delivery completes the
 * mission, and the countdown reaching zero fails it. deliveryPoints and deliveryDictionary hold
 * the same NPCs and are emptied together.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

public class DeliverMission : BaseMission {

    [SerializeField]
    List<Transform> npcs;

    private int deliveryPointsCount;
    private int deliverySuccessCount;

    private List<Transform> deliveryPoints = new List<Transform>();

    private float maxTimer = 100;

    float timeLeft;
    private Dictionary<Transform, CityBlock> deliveryDictionary = new Dictionary<Transform, CityBlock>();
    private bool isDeliveryOnGoing;

    List<CityBlock> cityBlocks;
    bool timerEnabled;
    bool hasEnteredMissionBlock;
    Transform missionGiver;


    // Initialize
    void Awake()
    {
        missionName = "Rescue";
        eventPointName = "DeliveryPoints";
    }

    //Reset
    void OnEnable()
    {
        // Clears all run state and hides every NPC so a re-enabled mission starts fresh.
        timerEnabled = false;
        hasEnteredMissionBlock = false;
        isDeliveryOnGoing = false;

        timeLeft = 0;
        deliverySuccessCount = 0;
        deliveryPointsCount = 0;
        deliveryPoints.Clear();
        deliveryDictionary.Clear();
        uiIndicator = null;

        if(npcs.Count > 0)
        {
            foreach(Transform t in npcs)
            {
                t.gameObject.SetActive(false);
            }
        }
    }

	//Start mission
    void StartMission()
    {
        hasEnteredMissionBlock = true;

        

        cityBlocks = CityManager.Instance.blockList;
        // The integer Random.Range excludes its upper bound, so with 6 blocks the count falls in
        // 2..4. It is later set to the number of points actually placed.
        deliveryPointsCount = Random.Range(2, cityBlocks.Count - 1);
        Debug.Log("CityBlocks: " + cityBlocks.Count + " DeliveryPoints: " + deliveryPointsCount);
        timeLeft = maxTimer;

        missionGiver = npcs[Random.Range(0,npcs.Count - 1)];
        missionGiver.gameObject.SetActive(true);
        missionGiver.localPosition = new Vector2(0, -2);
        // The giver leaves the list so it cannot also become a delivery point; it is added back on
        // completion or failure.
        npcs.Remove(missionGiver);
        // A giver that was a delivery point in an earlier run keeps no delivery handler.
        missionGiver.GetComponent<DeliverCollision>().OnPlayerCollided -= OnDeliverySuccess;
        

        ShowProgressBar("Get the packages.", "Objective");
        // Removing first keeps a single subscription per NPC when the listeners are added again.
        RemoveNPCListener();
        AddNPCListener();

        MissionNavigator.Instance.enableUponSwitchCircle = true;
    }

    public override void OnPlayerAtMissionArea()
    {
        base.OnPlayerAtMissionArea();
        if(!hasEnteredMissionBlock)
            StartMission();
    }

    void AddNPCListener()
    {

        foreach (Transform t in npcs)
        {
            DeliverCollision deliverCollision = t.GetComponent<DeliverCollision>();
            deliverCollision.OnPlayerCollided -= OnDeliverySuccess;
            deliverCollision.OnPlayerCollided += OnDeliverySuccess;
        }
    }

    void RemoveNPCListener()
    {
        foreach (Transform t in npcs)
        {
            DeliverCollision deliverCollision = t.GetComponent<DeliverCollision>();
            deliverCollision.OnPlayerCollided -= OnDeliverySuccess;
        }
    }

    void Update()
    {
		//Keeps track of progress and time
        if (timerEnabled)
        {
            timeLeft -= Time.deltaTime;
            // Clamping keeps the shown time between zero and maxTimer.
            timeLeft = Mathf.Clamp(timeLeft, 0, maxTimer);
            missionSign.SetLabel(missionSign.trueLabel + " " + deliverySuccessCount + "/" + deliveryPointsCount + " (" + timeLeft + ")", true, false);
            if (timeLeft <= 0)
            {
                timerEnabled = false;
                // The giver goes back into the pool so a later run can pick it again.
                npcs.Add(missionGiver);
                HideProgressBar();
                VehicleHealth.Instance.Stop();
                GameEventManager.Instance.MissionFailed("You messed up!");
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        // isDeliveryOnGoing stays set until OnEnable, so each enable places delivery points only
        // once.
        if (col.CompareTag("Player") && VehicleHealth.Instance.isAlive && !isDeliveryOnGoing)
        {
            hasEnteredMissionBlock = true;
            isDeliveryOnGoing = true;
            timerEnabled = true;
            GameManager.Instance.AdvanceObjectives(missionData);

            // This relies on uiIndicator having been assigned again since OnEnable set it to null.
            uiIndicator.Show(false);
            uiIndicator = null;
            StartCoroutine(PlaceDeliveryPoints());
        }
    }

    IEnumerator PlaceDeliveryPoints()
    {
        List<CityBlock> availableBlocks = GetOtherBlocks();

        // With one block or fewer besides the current one, no points are placed.
        if(availableBlocks != null && availableBlocks.Count > 1)
        {
            // Only NPCs that are not yet active can be placed.
            List<Transform> inactiveNpcs = npcs.Where(z => !z.gameObject.activeSelf).ToList();

            for (int i = 0; i < deliveryPointsCount; i++)
            {
                CityBlock block = availableBlocks[Random.Range(0, availableBlocks.Count)];

                Transform npc = inactiveNpcs[Random.Range(0, inactiveNpcs.Count)];
                if (npc != null)
                {
                    npc.gameObject.SetActive(true);
                    deliveryPoints.Add(npc);
                    block.PlaceNPC(npc, eventPointName);
                    // Both the block and the NPC leave their pools, so no block or NPC is used
                    // twice in one placement.
                    availableBlocks.Remove(block);
                    inactiveNpcs.Remove(npc);
                    deliveryDictionary.Add(npc, block);
                    yield return Yielders.EndOfFrame;
                }
            }

            // This keeps the target equal to the number of points placed, which the success check
            // compares against.
            deliveryPointsCount = deliveryDictionary.Count;
        }

        ShowDirection();
    }

    /// <summary>
    /// Sets path and indicator to the next delivery point left. The points lie on any other block,
    /// not only on the current block's parent chain, so they are taken from the placed points.
    /// </summary>
    void ShowDirection()
    {
        // Only the first entry is used, because the loop breaks after it; an empty dictionary
        // changes nothing.
        foreach (KeyValuePair<Transform, CityBlock> point in deliveryDictionary)
        {
            CityManager.Instance.mainMissionBlock = point.Value;
            GameManager.Instance.StopPathDrawing();
            GameManager.Instance.InitializePathDrawer(point.Key);
            DisplayWorldIndicator("Delivery Point", point.Key.position);
            break;
        }
    }

    //Returns closest delivery npc
    Transform GetNearestDeliveryPoint()
    {
        // Squared distances order the same as distances without needing a square root. At least
        // one point must exist.
        float minDist = (deliveryPoints[0].position - transform.position).sqrMagnitude;
        Transform target = deliveryPoints[0];

        for (int i = 1; i < deliveryPoints.Count; i++)
        {

            float newDist = (deliveryPoints[i].position - transform.position).sqrMagnitude;

            if (newDist < minDist)
            {
                minDist = newDist;
                target = deliveryPoints[i];
            }
        }

        return target;
    }

    //Does stuff on delivery success
    void OnDeliverySuccess(Transform t)
    {
        // Ignores callbacks once no points are left.
        if (deliveryPoints.Count <= 0)
            return;

        deliverySuccessCount++;

        // The cast keeps the fraction, so one of three deliveries gives 0.33 rather than integer
        // zero.
        UpdateProgressBar((float)deliverySuccessCount / deliveryPointsCount);
        ParticleManager.instance.Play("PickupWave", t);
        deliveryPoints.Remove(t);

        deliveryDictionary.Remove(t);

        if (deliverySuccessCount == deliveryPointsCount)
        {
            timerEnabled = false;
            OnDeliveryMissionCompleted();
            // Both counts are equal here, so their order in the label makes no difference.
            missionSign.SetLabel(missionSign.trueLabel + " " + deliveryPointsCount + "/" + deliverySuccessCount + " (" + timeLeft + ")", true, false);
      
        }
        else
        {
            uiIndicator.Show(false);
            uiIndicator = null;
            ShowDirection();
            StartCoroutine(ShowDeliveryUpdate());
        }
    }

    IEnumerator ShowDeliveryUpdate()
    {
        Debug.Log("called");

        // With two left the message reads "2 deliveries to go!", and with one it reads "1 delivery
        // to go!".
        int deliveryCountLeft = deliveryPointsCount - deliverySuccessCount;

        static_audiomanager.getInstance.PlaySound("AudioSFX/info_slide", transform);
        OnScreenManager.instance.SetInfoIconSmall("Delivery Success!", "Success", true, 0.5f, deliveryCountLeft.ToString() + (deliveryCountLeft > 1 ? " deliveries to go!" : " delivery to go!"));

        yield return Yielders.Get(0.5f);

        static_audiomanager.getInstance.PlaySound("AudioSFX/info_heavy", transform);

        yield return Yielders.Get(1f);

        OnScreenManager.instance.SetInfoIconSmall(string.Empty, string.Empty, false, 1, string.Empty);
    }

    void OnDeliveryMissionCompleted()
    {
        // Returns the giver to the pool before finishing, as the timeout path does.
        npcs.Add(missionGiver);
        OnFinish(true);
        GameEventManager.Instance.MissionCompleted(missionData);
    }
  

    List<CityBlock> GetOtherBlocks()
    {
        // Builds a new list, so removals in PlaceDeliveryPoints leave the city's block list
        // unchanged.
        return cityBlocks.Where(x => x != CityManager.Instance.currentBlock).ToList<CityBlock>();
    }
}
