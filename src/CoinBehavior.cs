/*
 * Drives a pooled coin pickup that drifts around its spawn point and adds one to the player's
 * currency when touched. OnEnable subscribes to the game-end event and starts the drift coroutine.
 * OnDisable undoes both, so a coin reused from the pool never holds two handlers. The coin goes
 * back to the pool either when it is picked up or when the game ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinBehavior : MonoBehaviour, Enemyable
{
    private Vector2 startPos;

    public float coinSpeed;
    public float coinMaxDistance;

    public TypeOfPooledObject enemyType
    {
        get
        {
            return TypeOfPooledObject.coin;
        }
    }

    #region METHOD : Monobehaviour
    // Use this for initialization
    private void OnEnable ()
    {
        GameManagerBehavior.instance.onGameEnds += OnGameEnds;

        // The coin wanders around the position the pool placed it at.
        startPos = transform.position;
        StartCoroutine("CoinMovement");
    }

    private IEnumerator CoinMovement()
    {
        Vector2 aimPos = transform.position;
        // Starting at 100 means the first frame moves toward the current position, a zero
        // direction, and the next frame picks a target. After that a new target is chosen every
        // 101 frames, counted in frames rather than seconds.
        int counter = 100;

        while (true)
        {
            if (counter > 100)
            {
                aimPos = new Vector2(Random.Range(startPos.x - coinMaxDistance, startPos.x + coinMaxDistance),
                                     Random.Range(startPos.y - coinMaxDistance, startPos.y + coinMaxDistance));
                counter = 0;
            }
            else
            {
                // Moves at a constant speed toward the target in the coin's local space and does
                // not stop on arrival; it keeps moving until the next target is picked.
                transform.Translate(Vector3.Normalize(aimPos - (Vector2)transform.position) * coinSpeed * Time.deltaTime);
            }
            counter++;
            yield return null;
        }
    }
    #endregion

    #region METHOD : Enemyable
    public void EnemyMove()
    {

    }

    public void EnemyDisappear()
    {

    }
    #endregion

    #region METHOD : Collisions
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            GameManagerBehavior.instance.playerCurrency++;

            PoolManagerBehavior.instance.ReturnPooledObject(TypeOfPooledObject.coin, gameObject);
        }
    }
    #endregion

    #region METHOD : Event related
    private void OnGameEnds()
    {
        PoolManagerBehavior.instance.ReturnPooledObject(TypeOfPooledObject.coin, gameObject);
    }

    private void OnDisable()
    {
        GameManagerBehavior.instance.onGameEnds -= OnGameEnds;
        StopAllCoroutines();
    }
    #endregion
}
