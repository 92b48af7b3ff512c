/*
 * A plain holder for a zombie's spawn rate, speed and health.
 */
using UnityEngine;

public class ZombieStats
{
	public int SpawnRate{get;set;}
	public float Speed{get;set;}
	public float Health{get;set;}
}
