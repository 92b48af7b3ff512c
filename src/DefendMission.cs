/*
 * Guards a randomly chosen model whose health starts at 100 and drops by one per enemy hit: once
 * on contact, and every 3 seconds for each enemy still touching it. The first arrival at the
 * mission area draws all zombies to this object and starts the repeating damage coroutine. Update
 * then counts the 30-second timer on the sign and the progress bar. Health reaching zero fails the
 * mission; once OnEnded has marked it completed, Update stops and later hits no longer fail it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DefendMission : BaseMission
{
    private const int maxHealth = 100;

  
    [SerializeField] private Transform[] models;
    [SerializeField] private HpBar _hpBar;

    private float safetyDuration = 30f;
    private float currentHealth;

    private float ticker;

    private List<GameObject> attackerList;
    private bool hasAttacker;
    private bool hasStarted;


    private bool completed;


    private int _delayedAutoHideInstances = 0;

    void Awake()
    {
        missionName = "Defend";
        eventPointName = "DefendPoints";

        // GetComponentsInChildren includes the Models object itself at index 0, so the copy starts
        // at 1. With three child models the call returns four transforms and models gets three.
        // The true argument includes inactive children.
        Transform[] containedModels = transform.FindChild("Models").GetComponentsInChildren<Transform>(true);
        models = new Transform[containedModels.Length - 1];
        for (int i = 1; i < containedModels.Length; i++)
        {
            models[i - 1] = containedModels[i];
        }

        attackerList = new List<GameObject>();
        Reset();
    }

    protected override void OnEnable()
    {
        Reset();
        // Reset runs first and removes OnEnded, so the add below leaves one subscription however
        // often the object is enabled.
        base.OnEnable();
        OnFinished += OnEnded;
        // The integer Random.Range excludes its upper bound, so ind is always a valid index and
        // exactly one model stays active.
        int ind = Random.Range(0, models.Length);
        for (int i = 0; i < models.Length; i++)
        {
            models[i].gameObject.SetActive(i == ind);
        }
        currentHealth = maxHealth;
        uiIndicator = null;
        hasStarted = false;
    }

    private void OnDisable()
    {
        Reset();
    }

    public override void OnPlayerAtMissionArea()
    {
        if (!hasStarted)
        {
            GameManager.Instance.AdvanceObjectives(missionData);
            DisplayWorldIndicator("Defend", transform.position);
            hasStarted = true;
            TargetSurvivors();

            // The coroutine is started by name so that DecreaseSurvivorHealth can stop it by the
            // same name.
            StartCoroutine("GradualDamage");
        }

    }

    public override void ResetMissionState()
    {
        base.ResetMissionState();
       Reset();
    }

    IEnumerator GradualDamage()
    {
       
        // Damage per cycle equals the number of enemies in the list; with two in contact, health
        // falls by two every 3 seconds.
        for (int i = 0; i < attackerList.Count; i++)
        {
            DecreaseSurvivorHealth();
        }
        yield return Yielders.Get(3f);
        TargetSurvivors();

        StartCoroutine("GradualDamage");
    }

    void TargetSurvivors()
    {
        foreach(BaseZombie baseZombie in EnemyManager.Instance.AllZombies)
        {
            if (baseZombie.AI != null)
            {
                baseZombie.AI.TargetPlayer(true, transform);
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Enemy"))
        {
            DecreaseSurvivorHealth();
            attackerList.Add(collision.gameObject);
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.CompareTag("Enemy"))
            DecreaseSurvivorHealth();
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.CompareTag("Enemy"))
        {
            attackerList.Remove(collision.gameObject);
        }
    }

    void DecreaseSurvivorHealth()
    {
        currentHealth--;
        // currentHealth is a float, so the division keeps the fraction: 99 / 100 gives 0.99.
        ShowHealth(currentHealth / maxHealth);
        // The completed check keeps a finished mission from failing again on later hits.
        if(currentHealth <=0 && !completed)
        {
            OnFinish(false);
            StopCoroutine("GradualDamage");
            ParticleManager.instance.Play("Nuke", transform, transform);
        }
    }

    void OnZombieDeath(GameObject g)
    {
        if (attackerList.Count == 0)
            hasAttacker = false;

        for (int i = 0; i < attackerList.Count; i++)
        {
            if (attackerList[i] == g)
                attackerList.RemoveAt(i);
        }

        g.GetComponent<BaseZombie>().AI.trueTarget = null;
    }

    void Update()
    {
        if (!hasStarted || completed)
            return;
        ticker += Time.deltaTime;
        float progress = ticker / safetyDuration;
        // The shown seconds are clamped to 0..60. After 12 seconds the label shows 18, and from 30
        // seconds on it shows 0.
        missionSign.SetLabel(missionSign.trueLabel + ": (" + Mathf.Clamp(safetyDuration - ticker,0,60) + ")", true, true);
        UpdateProgress(progress, 1);

    }

    void OnEnded(bool success)
    {
        completed = true;
        if (success)
            GameEventManager.Instance.MissionCompleted(missionData);
    }

    void Reset()
    {
        OnFinished -= OnEnded;
        hasAttacker = false;
        hasStarted = false;
        completed = false;
        attackerList.Clear();
        ticker = 0;
        currentHealth = maxHealth;
        _delayedAutoHideInstances = 0;
    }

    public void ShowHealth(float t)
    {
        StartCoroutine(DelayedAutoHideHP(1));
        _hpBar.ChangeValue(t);
    }

    /// <summary>
    /// The counter makes only the last pending hide close the bar. With hits at 0 and 0.5 seconds,
    /// the first wait ends at 1 second and just decrements, and the second wait hides the bar at
    /// 1.5 seconds.
    /// </summary>
    IEnumerator DelayedAutoHideHP(float delay)
    {
        _hpBar.isActive = true;
        _hpBar.gameObject.SetActive(true);
        _delayedAutoHideInstances++;

        yield return Yielders.Get(delay);

        if (_delayedAutoHideInstances > 1)
        {
            _delayedAutoHideInstances--;
            yield break;
        }

        _hpBar.isActive = false;
        _hpBar.gameObject.SetActive(false);
        _delayedAutoHideInstances--;
    }
}
