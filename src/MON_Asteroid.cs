/*
 * Moves an asteroid enemy straight along its local up axis at moveSpeed units per second.
 * EnemyBehavior, which RequireComponent adds, calls EnemyMove each physics step, and movement
 * halts once the player is dead.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class MON_Asteroid : MonoBehaviour, Enemyable
{
    public float moveSpeed;

    public TypeOfPooledObject enemyType
    {
        get
        {
            return TypeOfPooledObject.asteroid;
        }
    }

    public void EnemyMove()
    {
        if (!GameManagerBehavior.instance.isPlayerDead)
        {
            transform.position += transform.up * moveSpeed * Time.deltaTime;
        }
    }
    public void EnemyDisappear()
    {

    }
}
