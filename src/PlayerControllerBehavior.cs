/*
 * Persistent singleton that, on every physics step, clamps the player to the game manager's screen
 * limits and pushes the child PhysicsToken rigidbody against the player's last movement.
 * SetVariables finds and resets the token and has to run before FixedUpdate sees a non-null
 * player. previousPos carries the position from one step to the next.
 */
using UnityEngine;

public class PlayerControllerBehavior : MonoBehaviour
{
    Rigidbody2D physicsToken;

	private Vector2 previousPos;

    private static PlayerControllerBehavior _instance;

    public static PlayerControllerBehavior instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayerControllerBehavior>();
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != instance)
            Destroy(this.gameObject);
    }

    public void SetVariables()
    {
        physicsToken = GameManagerBehavior.instance.player.transform.FindChild("PhysicsToken").GetComponent<Rigidbody2D>();
        // Zeroing the token's position and velocities puts it back on the player at rest.
        physicsToken.transform.localPosition = Vector2.zero;
        physicsToken.angularVelocity = 0f;
        physicsToken.velocity = Vector2.zero;
    }

    void FixedUpdate()
    {
        if (GameManagerBehavior.instance.player != null)
        {
            // Each limits vector holds a (min, max) pair in its x and y.
            GameManagerBehavior.instance.player.transform.position = new Vector3(
                Mathf.Clamp(GameManagerBehavior.instance.player.transform.position.x, 
                GameManagerBehavior.instance.horizontalScreenLimits.x, 
                GameManagerBehavior.instance.horizontalScreenLimits.y),
                Mathf.Clamp(GameManagerBehavior.instance.player.transform.position.y, 
                GameManagerBehavior.instance.verticalScreenLimits.x,
                GameManagerBehavior.instance.verticalScreenLimits.y),
                GameManagerBehavior.instance.player.transform.position.z);
            // The impulse is the unit direction of travel times -1.2, so its strength is fixed
            // whatever the speed; moving right gives (-1.2, 0). With no movement, Normalize
            // returns zero and no force is applied.
            physicsToken.AddForce((Vector3.Normalize((Vector2)GameManagerBehavior.instance.player.transform.position - previousPos)) * (-1.2f), ForceMode2D.Impulse);

            previousPos = GameManagerBehavior.instance.player.transform.position;
        }
    }
}
