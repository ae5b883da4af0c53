/*
 * Forwards a child trigger's first contact with the Player to the root object's ChildCollision
 * method, once per enable; OnEnable re-arms it for pooled reuse.
 */
using UnityEngine;

public class Enemy_ColliderOnChild : MonoBehaviour
{
    private bool hasSentYet;

    private void OnEnable()
    {
        hasSentYet = false;
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (!hasSentYet && other.CompareTag("Player"))
        {
            transform.root.SendMessage("ChildCollision", other);
            hasSentYet = true;
        }
    }
}
