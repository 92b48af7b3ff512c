/*
 * Raises OnEnemyCollided when a collider tagged Enemy enters this trigger and a handler is
 * attached.
 */
using System;
using UnityEngine;

public class EnemyDetector : MonoBehaviour
{
    public Action OnEnemyCollided;

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Enemy" &&
            OnEnemyCollided != null)
        {
            OnEnemyCollided();
        }
    }
}
