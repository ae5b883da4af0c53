/*
 * Animates a decorative enemy on the main menu: after a random delay it glides outward along its
 * up axis, then swings its rotation back and forth forever. OnEnable records the local pose, and
 * OnDisable stops the coroutines and restores that pose. Each re-enable therefore replays the
 * animation from the same start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//This behavior will tell what to do for which type of enemies
public class EnemyBehavior_MainMenu : MonoBehaviour
{
    private Quaternion defaultRotation;
    private Vector3 defaultPosition;

    public float distanceToTravelToOut;
    public float movTheshold;

    public float movOutSpeed;

    public float moveSideSpeed;
    public float rotationMaxDistance;

    #region METHOD : Monobehaviour stuff
    // Use this for initialization
    void OnEnable()
    {
        defaultRotation = transform.localRotation;
        defaultPosition = transform.localPosition;

        StartCoroutine("MoveEnemyOut");
    }

    private IEnumerator MoveEnemyOut()
    {
        float randomStart = Random.Range(0.1f, 1.1f);
        yield return new WaitForSeconds(randomStart);

        bool isOut = false;

        // The target sits 1.2 times distanceToTravelToOut ahead, and the glide ends once it is
        // within distanceToTravelToOut of it. For example, a value of 5 gives a target 6 units
        // away and stops after about 1 unit.
        Vector3 targetPos = transform.position + (transform.up *  ( distanceToTravelToOut + (distanceToTravelToOut / 5)));

        while (!isOut)
        {
            // Each frame moves a deltaTime share of the remaining gap, so the motion slows as it
            // nears the target.
            transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime)  ;


            if (Vector3.Distance(transform.position, targetPos) < distanceToTravelToOut)
            {
                isOut = true;
            }
            else
            {
                yield return null;
            }
        }      

        StartCoroutine("MoveEnemyLeftRight");
    }

    //Going left or right
    private IEnumerator MoveEnemyLeftRight()
    {
        bool isGoingRight = true;
        // Starting at 100 makes the first right swing 150 frames, shorter than the 250-frame
        // swings that follow.
        int counter = 100;

        while (true)
        {
            counter++;

            //GOING RIGHT
            if (isGoingRight)
            {
                if (counter > 250)
                {
                    isGoingRight = false;
                    counter = 0;
                }
                else
                {
                    // Swing length counts frames while the rate is in degrees per second, so the
                    // swing angle depends on frame rate.
                    transform.Rotate(0f, 0f, Time.deltaTime * moveSideSpeed);
                }
            }
            else
            {
                if (counter > 250)
                {
                    isGoingRight = true;
                    counter = 0;
                }
                else
                {
                    transform.Rotate(0f, 0f, -Time.deltaTime * moveSideSpeed);
                }
            }

            yield return null;
        }
    }

    private void OnDisable()
    {
        StopAllCoroutines();

        transform.localRotation = defaultRotation;
        transform.localPosition = defaultPosition;
    }
    #endregion
}
