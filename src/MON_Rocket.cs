/*
 * Moves a pooled enemy along its up axis at moveSpeed units per second. Before normalizing, it
 * adds a sine term to the heading's y component, so the path weaves while the step length stays
 * the same. It does nothing while the player is dead.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class MON_Rocket : MonoBehaviour, Enemyable
{
    public float moveSpeed;
    public float cycleLength;
    public float cycleMagnitude;

    public TypeOfPooledObject enemyType
    {
        get
        {
            return TypeOfPooledObject.rocket;
        }
    }

    public void EnemyMove()
    {
        if (!GameManagerBehavior.instance.isPlayerDead)
        {
            Vector3 currentDirection = transform.up;
            currentDirection.y += Mathf.Sin(Time.time * cycleLength) * cycleMagnitude;
            currentDirection.Normalize();

            currentDirection *= Time.deltaTime * moveSpeed;

            transform.position += currentDirection;
        }
    }

    public void EnemyDisappear()
    {
    }
}
