/*
 * Makes this object's rigidbody copy the velocity and angular velocity of its sibling PhysicsToken
 * on every physics step. Its own motion is zeroed on enable and disable.
 */
using UnityEngine;

public class PlayerPhysicsTransition : MonoBehaviour
{
    Rigidbody2D objectRB;
    Rigidbody2D tokenRB;

    void OnEnable()
    {
        objectRB = transform.GetComponent<Rigidbody2D>();
        objectRB.angularVelocity = 0f;
        objectRB.velocity = Vector2.zero;
        tokenRB = transform.parent.FindChild("PhysicsToken").GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        objectRB.velocity = tokenRB.velocity;
        objectRB.angularVelocity = tokenRB.angularVelocity;
    }

    void OnDisable()
    {
        objectRB.angularVelocity = 0f;
        objectRB.velocity = Vector2.zero;
    }
}
