/*
 * Moves a pooled enemy along its up axis at moveSpeed units per second. A sine term is added to
 * the heading's y before normalizing. On enable, the first child's world rotation is reset to
 * identity, so that child starts upright whatever the enemy's rotation is.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class MON_UFO : MonoBehaviour, Enemyable
{
    public float moveSpeed;
    public float cycleLength;
    public float cycleMagnitude;

    public TypeOfPooledObject enemyType
    {
        get
        {
            return TypeOfPooledObject.UFO;
        }
    }

    void OnEnable()
    {
        transform.GetChild(0).transform.rotation = Quaternion.identity;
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
