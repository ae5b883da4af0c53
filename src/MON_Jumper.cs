/*
 * Moves a pooled enemy along its own up axis with a speed that decays on every call. When the
 * speed falls to minSpeed, it turns the enemy 90 degrees once and relaunches it at maxspeed.
 * EnemyMove does the per-step work: FindCurrentDir sorts the facing into one of four Dir values,
 * and IsRotatingClockwise picks the sign of the turn from that value. OnEnable resets the bounce
 * flag, the timer and the speed, so a reused object starts again at full speed. Nothing moves
 * while the game manager reports the player dead.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyBehavior))]
public class MON_Jumper : MonoBehaviour, Enemyable
{
    enum Dir
    {
        up,
        right,
        down,
        left
    };
    /// <summary>
    /// Minimum seconds after enabling, or after the bounce, before either speed check below can
    /// fire.
    /// </summary>
    float bounceDelay = 0.25f;
    bool hasBounced;
    float bounceTimer;
    float currentSpeed;

    public float maxspeed;
    public float minSpeed;
    public float slowDownRate;
    public float speedSmoother;

    public TypeOfPooledObject enemyType
    {
        get
        {
            return TypeOfPooledObject.jumper;
        }
    }

    void OnEnable()
    {
        hasBounced = false;
        bounceTimer = Time.time;
        currentSpeed = 0f;
        // The zero assignment above is overwritten, so the enemy starts every activation at
        // maxspeed.
        currentSpeed = maxspeed;
    }

    public void EnemyMove()
    {
        if (!GameManagerBehavior.instance.isPlayerDead)
        {
            transform.Translate(Vector2.up * currentSpeed * Time.deltaTime * speedSmoother, Space.Self);
            // Speed decays geometrically and is checked after the decay, so slowDownRate must be
            // below 1 for a bounce to happen. For example, maxspeed 10, rate 0.9 and minSpeed 1
            // reach the threshold on the 22nd call, since 0.9^22 is about 0.098.
            currentSpeed *= slowDownRate;

            // Bounce changes
            if (currentSpeed <= minSpeed && !hasBounced && Time.time > bounceTimer + bounceDelay)
            {
                // The bounce happens only once per activation, because hasBounced is cleared only
                // in OnEnable.
                currentSpeed = 0f;

                Dir currentDir = FindCurrentDir(transform.up);

                Vector3 newDir = transform.rotation.eulerAngles;
                // Subtracting from z turns the object clockwise as seen in the usual 2D camera
                // view; adding to z turns it counterclockwise.
                if (IsRotatingClockwise(currentDir, transform.up))
                    newDir.z -= 90f;
                else
                    newDir.z += 90f;

                transform.rotation = Quaternion.Euler(newDir);

                currentSpeed = maxspeed;

                // These two fields together gate both speed checks, so the refill branch below
                // waits another bounceDelay after the turn.
                hasBounced = true;
                bounceTimer = Time.time;
            }
            // Crazy shit coming back happened, need to reset current Speed
            if (currentSpeed <= minSpeed && hasBounced && Time.time > bounceTimer + bounceDelay)
            {
                // After the bounce, speed keeps decaying and is refilled to maxspeed each time it
                // reaches minSpeed, so the enemy moves in pulses along its new heading.
                currentSpeed = maxspeed;
            }
        }
    }

    public void EnemyDisappear()
    {
    }

    /// <summary>
    /// Picks a Dir by the quadrant of the facing vector, then by which component is larger in size;
    /// a zero component counts as non-negative. For example, (0.8, -0.6) gives left, (-0.6, 0.8)
    /// gives down, and (0, 0) gives up.
    /// </summary>
    Dir FindCurrentDir(Vector2 currentDirection)
    {
        Dir currentDir = Dir.up;
        // Première quadrant
        if (currentDirection.x >= 0 && currentDirection.y >= 0)
        {
            if (currentDirection.x > currentDirection.y)
                currentDir = Dir.right;

            else
                currentDir = Dir.up;
        }
        // Deuxième quadrant
        if (currentDirection.x >= 0 && currentDirection.y < 0)
        {
            if (currentDirection.x > Mathf.Abs(currentDirection.y))
                currentDir = Dir.left;

            else
                currentDir = Dir.up;
        }
        // Troisième quadrant
        if (currentDirection.x < 0 && currentDirection.y >= 0)
        {
            if (Mathf.Abs(currentDirection.x) > currentDirection.y)
                currentDir = Dir.right;

            else
                currentDir = Dir.down;
        }
        // Quatrième quadrant
        if (currentDirection.x < 0 && currentDirection.y < 0)
        {
            if (Mathf.Abs(currentDirection.x) > Mathf.Abs(currentDirection.y))
                currentDir = Dir.left;

            else
                currentDir = Dir.down;
        }
        return currentDir;
    }

    /// <summary>
    /// For up and down, a positive x means clockwise; for right and left, a positive y means
    /// counterclockwise. A zero component falls to the else branch, so up with x = 0 turns
    /// counterclockwise.
    /// </summary>
    bool IsRotatingClockwise(Dir currentDir, Vector2 currentDirection)
    {
        // We need to know if we go clockwiser or roundabouter
        bool isClockwise = true;
        switch (currentDir)
        {
            case Dir.up:
                if (currentDirection.x > 0)
                    isClockwise = true;
                else
                    isClockwise = false;
                break;
            case Dir.right:
                if (currentDirection.y > 0)
                    isClockwise = false;
                else
                    isClockwise = true;
                break;
            case Dir.down:
                if (currentDirection.x > 0)
                    isClockwise = true;
                else
                    isClockwise = false;
                break;
            case Dir.left:
                if (currentDirection.y > 0)
                    isClockwise = false;
                else
                    isClockwise = true;
                break;
            default:
                Debug.LogError("Sheet happened in the jumper find new direction!");
                break;
        }
        return isClockwise;
    }
}
