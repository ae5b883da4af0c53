using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//This behavior will tell what to do for which type of enemies
public class EnemyBehavior : MonoBehaviour
{
    /// <summary>
    /// Resolved from the same object in OnEnable; any enemy using this needs an Enemyable
    /// component.
    /// </summary>
    public Enemyable enemyScript;
    private bool canEnemyMove;

    //Used in FixedUpdate() to see if we can send back to pool enemy objects that got out of screen
    [HideInInspector]
    public float exitScreenBorderThreshold = 6f;
    
    #region METHOD : Monobehaviour stuff
    // Use this for initialization
    void OnEnable ()
    {
        GameManagerBehavior.instance.onGameEnds += OnGameEnds;

        //Getting corresponding script
        enemyScript = GetComponent<Enemyable>();

        canEnemyMove = true;
    }

    // FixedUpdate is called once per physics step
    private void FixedUpdate()
    {
        if (canEnemyMove)
        {
            // Movement runs in FixedUpdate, so the mob's EnemyMove uses physics step timing.
            enemyScript.EnemyMove();
        }

        if (hasExitScreen())
        {
            SendObjectBackToPool();
        }
    }

    private bool hasExitScreen()
    {
        if (this.transform.position.x < GameManagerBehavior.instance.horizontalScreenLimits.x - exitScreenBorderThreshold ||
            this.transform.position.x > GameManagerBehavior.instance.horizontalScreenLimits.y + exitScreenBorderThreshold ||
            this.transform.position.y < GameManagerBehavior.instance.verticalScreenLimits.x - exitScreenBorderThreshold ||
            this.transform.position.y > GameManagerBehavior.instance.verticalScreenLimits.y + exitScreenBorderThreshold)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region METHOD : Collisions with player related stuff
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.transform.CompareTag("Player"))
        {
            // Enemy type is passed on so the death is counted against that mob.
            GameManagerBehavior.instance.PlayerKilled(enemyScript.enemyType);
        }
    }

    //Child collision
    private void ChildCollision(Collider2D other)
    {
        if (other.transform.CompareTag("Player"))
        {
            GameManagerBehavior.instance.PlayerKilled(enemyScript.enemyType);
        }
    }
    #endregion

    #region METHOD : On game End de/registering method
    private void OnGameEnds()
    {
        canEnemyMove = false;
        StartCoroutine(ToDoOnGameEnds());
    }

    private IEnumerator ToDoOnGameEnds()
    {
        // Waits a frame so pooling does not happen while the onGameEnds event is still being
        // raised.
        yield return new WaitForSeconds(0f);
        
        SendObjectBackToPool();
    }

    private void OnDisable()
    {
        // Unsubscribed on disable so pooled enemies do not react to later game ends.
        GameManagerBehavior.instance.onGameEnds -= OnGameEnds;
    }
    #endregion

    #region METHOD : Taking care of sending back objects to pool, etc.
    //Will send the gameobject back to the pool
    public void SendObjectBackToPool()
    {
        //Send it back to the pool
        PoolManagerBehavior.instance.ReturnPooledObject(this.gameObject);
    } 
    #endregion
}
