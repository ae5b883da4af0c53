/*
 * Enemy that walks along its up axis until delayBeforeShooting has passed since activation, then
 * stops, turns sideways toward the player and fires one laser that grows along its x scale.
 * EnemyMove starts the FirinHisLaser coroutine and returns early while isFiring is set. When the
 * coroutine ends it sets hasFired, and walking resumes. Scale and rotation saved in OnEnable are
 * restored both when the shot ends and in OnDisable, so a pooled object comes back unrotated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class MON_LaserDude : MonoBehaviour, Enemyable
{
    SpriteRenderer dudeSR;
    public Sprite[] dudeSprites;
    public GameObject laserBeam;
    public GameObject topMouthBeam;

    public float moveSpeed;
    float currentMovSpeed;

    public float laserMinScaleX;
    public float laserMaxScaleX;
    public float laserSmoother;
    /// <summary>
    /// Absolute Time.time at which the shot may begin; it is set again on each enable.
    /// </summary>
    float timeBeforeShooting;
    public float delayBeforeShooting;
    bool hasFired;
    bool isFiring;

    Vector3 scaleBK;
    Quaternion rotBK;

    public TypeOfPooledObject enemyType
    {
        get
        {
            return TypeOfPooledObject.laserDude;
        }
    }

    void OnEnable()
    {
        if (dudeSR == null)
            dudeSR = transform.GetChild(0).GetComponent<SpriteRenderer>();

        transform.GetChild(0).rotation = Quaternion.identity;
        transform.GetChild(1).rotation = Quaternion.identity;
        timeBeforeShooting = Time.time + delayBeforeShooting;
        hasFired = false;
        isFiring = false;
        scaleBK = transform.localScale;
        rotBK = transform.rotation;
    }

    public void EnemyMove()
    {
        if (!GameManagerBehavior.instance.isPlayerDead)
        {
            if (Time.time > timeBeforeShooting && !hasFired)
            {
                if (!isFiring && !hasFired)
                    StartCoroutine("FirinHisLaser");

                // This acts as an if statement: while firing, the enemy neither moves nor logs.
                while (isFiring)
                    return;

                Debug.Log("Firing !");

                return;
            }
            // Reached before the delay ends and again once hasFired is true.
            transform.Translate(Vector2.up * moveSpeed * Time.deltaTime, Space.Self);
        }
        else
            StopAllCoroutines();
    }

    IEnumerator FirinHisLaser()
    {
        isFiring = true;
        dudeSR.sprite = dudeSprites[1];
        topMouthBeam.SetActive(true);

        // Builds a look rotation toward the player, then keeps only its z and w parts, so that
        // only a rotation about the z axis is left.
        Quaternion tmpRot = Quaternion.LookRotation(GameManagerBehavior.instance.player.transform.position - transform.position, transform.TransformDirection(Vector3.up));
        tmpRot = new Quaternion(0f, 0f, tmpRot.z, tmpRot.w);
        Vector3[] points = new Vector3[2]{
            Vector3.zero, Vector3.zero
        };
        // Two points lie 2 units to either side along the right axis. Whichever is nearer the
        // player picks the extra z turn: if the right-hand point is farther (x > y), z gets -90,
        // otherwise +90.
        points[0] = transform.position + transform.right * 2f;
        points[1] = transform.position + transform.right * -2f;

        Vector2 distanceResults = new Vector2(Vector3.Distance(points[0], GameManagerBehavior.instance.player.transform.position),
            Vector3.Distance(points[1], GameManagerBehavior.instance.player.transform.position));

        tmpRot.eulerAngles = new Vector3(tmpRot.eulerAngles.x, tmpRot.eulerAngles.y, tmpRot.eulerAngles.z + ((distanceResults.x > distanceResults.y) ? -90 : 90));

        transform.rotation = tmpRot;
        // Sets the beam at 90 degrees to the body and resets the local rotations of the sprite and
        // the mouth beam, so they follow the new facing.
        laserBeam.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
        dudeSR.transform.localRotation = Quaternion.identity;
        topMouthBeam.transform.localRotation = Quaternion.identity;

        // The firing sprite and the top beam show for half a second before the laser appears.
        yield return new WaitForSeconds(0.5f);
        laserBeam.SetActive(true);

        Vector3 laserBeamScaleBackup = laserBeam.transform.localScale;
        // The beam starts at laserMinScaleX; its original scale is kept for the reset at the end.
        laserBeam.transform.localScale = new Vector3(laserMinScaleX, laserBeam.transform.localScale.y, laserBeam.transform.localScale.z);

        float timer = 0;
        while (isFiring)
        {
            if (laserBeam.transform.localScale.x >= laserMaxScaleX)
            {
                // Holds the fully grown beam for one second, then ends the loop.
                yield return new WaitForSeconds(1f);
                isFiring = false;
            }
            else
            {
                timer += Time.deltaTime;

                float currentScale = laserBeam.transform.localScale.x;
                // The t value grows with elapsed time, and Lerp clamps it at 1, so the scale
                // reaches laserMaxScaleX + 0.5. That passes the >= check above within 1 /
                // laserSmoother seconds; for example, laserSmoother 2 allows at most half a second
                // of growth.
                currentScale = Mathf.Lerp(currentScale, laserMaxScaleX + .5f, timer * laserSmoother);

                laserBeam.transform.localScale =
                    new Vector3(currentScale, laserBeam.transform.localScale.y, laserBeam.transform.localScale.z);

                yield return null;
            }
        }
        dudeSR.sprite = dudeSprites[0];
        topMouthBeam.SetActive(false);
        laserBeam.SetActive(false);
        laserBeam.transform.localScale = laserBeamScaleBackup;
        transform.rotation = rotBK;
        transform.localScale = scaleBK;
        laserBeam.transform.localRotation = Quaternion.identity;
        transform.GetChild(0).transform.rotation = Quaternion.identity;
        // Marks the single shot for this activation as used, which lets EnemyMove resume walking.
        hasFired = true;
    }

    public void EnemyDisappear()
    {
    }

    /// <summary>
    /// Stops a shot in progress when the object is pooled and resets the beam, sprite and
    /// transform; hasFired and isFiring are cleared by OnEnable instead.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
        laserBeam.SetActive(false);
        topMouthBeam.SetActive(false);
        laserBeam.transform.localScale = new Vector3(laserMinScaleX, laserBeam.transform.localScale.y, laserBeam.transform.localScale.z);
        dudeSR.sprite = dudeSprites[0];
        transform.localScale = scaleBK;
        transform.rotation = rotBK;
    }
}
