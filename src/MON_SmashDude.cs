/*
 * Runs two child objects through four stages in order: the little one slides out, the big one
 * follows after a wait, the big one returns, then the little one returns, and finally the enemy is
 * handed back to the pool. Each stage has a two-flag array: index 0 means its coroutine was
 * started, and index 1, set only by that coroutine, means it finished. EnemyMove checks the arrays
 * in stage order. Flags are cleared on enable and disable, and the children's local positions are
 * zeroed on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class MON_SmashDude : MonoBehaviour, Enemyable
{

    public GameObject littleSmashDude;
    public GameObject bigSmashDude;

    public float distanceThreshold;

    public float littleDudeMovSpeed;
    public float distanceLittleDudeToTravel;

    public float timeToWaitBeforeBigDude;
    public float bigDudeMovSpeed;
    public float distanceBigDudeToTravel;
    bool[] isLittleDudeOut = new bool[2];
    bool[] isBigDudeOut = new bool[2];
    bool[] isBigDudeHome = new bool[2];
    bool[] isLittleDudeHome = new bool[2];

    public TypeOfPooledObject enemyType
    {
        get
        {
            return TypeOfPooledObject.smashDude;
        }
    }

    void OnEnable()
    {
        // Each activation shifts the object 3 units along its forward axis, which is pure depth
        // while it is rotated only about z.
        transform.position += transform.forward * 3;
        for (int i = 0; i < isLittleDudeOut.Length; i++)
        {
            isLittleDudeOut[i] = false;
            isLittleDudeHome[i] = false;
            isBigDudeOut[i] = false;
            isBigDudeHome[i] = false;
        }
    }

    public void EnemyMove()
    {
        if (!GameManagerBehavior.instance.isPlayerDead)
        {
            // Every branch returns, so at most one stage starts per call; while a stage has
            // started but not finished, the call does nothing.
            if (!isLittleDudeOut[0] && !isLittleDudeOut[1])
            {
                StartCoroutine("GetLittleOneOut");
                isLittleDudeOut[0] = true;
                return;
            }
            else if (isLittleDudeOut[0] && !isLittleDudeOut[1])
                return;
            else if (!isBigDudeOut[0] && !isBigDudeOut[1])
            {
                StartCoroutine("GetBigDudeOut");
                isBigDudeOut[0] = true;
                return;
            }
            else if (isBigDudeOut[0] && !isBigDudeOut[1])
                return;
            else if (!isBigDudeHome[0] && !isBigDudeHome[1])
            {
                StartCoroutine("GetBigDudeHome");
                isBigDudeHome[0] = true;
                return;
            }
            else if (isBigDudeHome[0] && !isBigDudeHome[1])
                return;
            else if (!isLittleDudeHome[0] && !isLittleDudeHome[1])
            {
                StartCoroutine("GetLittleDudeHome");
                isLittleDudeHome[0] = true;
                return;
            }
            else if (isLittleDudeHome[0] && !isLittleDudeHome[1])
                return;
            else
                EnemyDisappear();
        }
        else
            StopAllCoroutines();
    }

    IEnumerator GetLittleOneOut()
    {
        while (!isLittleDudeOut[1])
        {
            littleSmashDude.transform.Translate(Vector2.up * littleDudeMovSpeed * Time.deltaTime, Space.Self);

            // Ends once the local y exceeds distanceLittleDudeToTravel + distanceThreshold; for
            // example, travel 2 and threshold 0.1 stop just past y = 2.1. The test runs after each
            // step, so the child can overshoot by one frame's movement.
            if (littleSmashDude.transform.localPosition.y - distanceLittleDudeToTravel > distanceThreshold)
                isLittleDudeOut[1] = true;
            else
                yield return null;
        }
    }

    IEnumerator GetBigDudeOut()
    {
        // The outward wait here and the same wait in GetBigDudeHome set how long the big child
        // stays hidden and then how long it stays extended.
        yield return new WaitForSeconds(timeToWaitBeforeBigDude);

        while (!isBigDudeOut[1])
        {
            bigSmashDude.transform.Translate(Vector2.up * bigDudeMovSpeed * Time.deltaTime, Space.Self);

            if (bigSmashDude.transform.localPosition.y - distanceBigDudeToTravel > distanceThreshold)
                isBigDudeOut[1] = true;
            else
                yield return null;
        }
    }

    IEnumerator GetBigDudeHome()
    {
        yield return new WaitForSeconds(timeToWaitBeforeBigDude);
        while (!isBigDudeHome[1])
        {
            // Returns at half the outward speed and stops once the local y drops below
            // distanceThreshold, so it ends near zero rather than exactly at it.
            bigSmashDude.transform.Translate(-Vector2.up * bigDudeMovSpeed / 2 * Time.deltaTime, Space.Self);

            if (bigSmashDude.transform.localPosition.y < distanceThreshold)
                isBigDudeHome[1] = true;
            else
                yield return null;
        }
    }

    IEnumerator GetLittleDudeHome()
    {
        while (!isLittleDudeHome[1])
        {
            // Uses the same half-speed return and threshold test as the big child.
            littleSmashDude.transform.Translate(-Vector2.up * littleDudeMovSpeed / 2 * Time.deltaTime, Space.Self);

            if (littleSmashDude.transform.localPosition.y < distanceThreshold)
                isLittleDudeHome[1] = true;
            else
                yield return null;
        }

    }

    /// <summary>
    /// Reached after all four stages finish; it stops every coroutine before handing the object to
    /// EnemyBehavior's pool call.
    /// </summary>
    public void EnemyDisappear()
    {
        StopAllCoroutines();
        GetComponent<EnemyBehavior>().SendObjectBackToPool();
    }

    void OnDisable()
    {
        // Zeroed children start the next outward run from home.
        littleSmashDude.transform.localPosition = Vector3.zero;
        bigSmashDude.transform.localPosition = Vector3.zero;
        for (int i = 0; i < isLittleDudeOut.Length; i++)
        {
            isLittleDudeOut[i] = false;
            isBigDudeOut[i] = false;
            isBigDudeHome[i] = false;
            isLittleDudeHome[i] = false;
        }
    }
}
