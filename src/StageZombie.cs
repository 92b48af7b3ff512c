/*
 * Shows one child model according to zombieType and loops its animation. Awake hides every child
 * and caches their Animation components, and Start picks one, activates it and plays it. Children
 * 0 to 2 are fixed to Brute, Ranged and Suicide. Every child from index 3 up forms a random pool
 * for the other types.
 */
using UnityEngine;

public class StageZombie : MonoBehaviour
{

	#region public variables

	public ZombieType zombieType;


	#endregion

	#region Private variables

	private GameObject[] zombies;
	private Animation[] animations;
	private GameObject activeZombie;
	private Animation activeAnimate;
    const string Walk = "Walk";
    const string Idle = "Zombie_Idle";
    const string Run = "Zombie_Walk";
    const string Eat = "Zombie_Eating";
	#endregion

	#region Monobehavior Functions

	private void Awake()
	{
		// A component disabled in the scene skips setup here; its Start does it once it is enabled.
		if (!enabled)
		{
			return;
		}
		zombies = new GameObject[transform.childCount];
		animations = new Animation[zombies.Length];
		for ( int i = 0; i < transform.childCount; i++)
		{
			zombies[i] = transform.GetChild(i).gameObject;
			if(zombies[i].activeSelf)
			{
				zombies[i].SetActive(false);
			}
			animations[i] = transform.GetChild(i).GetComponent<Animation>();
		}
	}

	void Start()
	{
		if (zombies == null)
		{
			Awake();
		}
		GetZombieObject().SetActive(true);
		activeAnimate.Play();
	}

	#endregion


	private GameObject GetZombieObject()
	{
        // Integer Random.Range excludes the upper bound, so this picks from index 3 to the last
        // child, which needs at least four children.
        var randIndex = Random.Range(3, zombies.Length);
		switch(zombieType)
		{
			case ZombieType.Brute:
				activeZombie = zombies[0];
				activeAnimate = animations[0];
				break;
			case ZombieType.Ranged:
				activeZombie = zombies[1];
				activeAnimate = animations[1];
				break;
			case ZombieType.Suicide:
				activeZombie = zombies[2];
				activeAnimate = animations[2];
				break;
            case ZombieType.Speedy:
                activeZombie = zombies[randIndex];
                activeAnimate = animations[randIndex];
                // Speedy chooses between the Eat and Run clips with even odds.
                activeAnimate.clip = activeAnimate.GetClip(Random.value > 0.5f ? Eat : Run);
				break;
            case ZombieType.Wanderer:
                randIndex = Random.Range(3, zombies.Length);
                activeZombie = zombies[randIndex];
				activeAnimate = animations[randIndex];
                activeAnimate.clip = activeAnimate.GetClip(Random.value > 0.5f ? Walk : Run);
				break;
			default:
                randIndex = Random.Range(3, zombies.Length);
				activeZombie = zombies[randIndex];
                activeAnimate = animations[randIndex];
                activeAnimate.clip = activeAnimate.GetClip(Random.value > 0.5f ? Eat : Idle);
				break;
		}
		// Whichever clip is active repeats endlessly, whether it was picked above or was the
		// component's default clip for the fixed types.
		activeAnimate.clip.wrapMode = WrapMode.Loop;
		return activeZombie;
	}
}
