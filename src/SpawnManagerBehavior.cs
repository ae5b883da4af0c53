using UnityEngine;

/// <summary>
/// While a run is on and its player lives, takes a random monster from the pool every spawnDelay
/// seconds at a random point on the edge of the screen limits, its up facing the game zone center,
/// and now and then a coin.
/// </summary>
public class SpawnManagerBehavior : MonoBehaviour
{
    //VARIABLES
    public float spawnDelay;
    /// <summary>
    /// One spawn in coinChance also brings a coin.
    /// </summary>
    public int coinChance;

    private float spawnTimer;

    //METHODS
    private void Update()
    {
        GameManagerBehavior gameManager = GameManagerBehavior.instance;
        if (gameManager.gameState != GameManagerBehavior.GameState.Game || gameManager.player == null || gameManager.isPlayerDead)
        {
            spawnTimer = 0f;
            return;
        }

        spawnTimer += Time.deltaTime;
        if (spawnTimer < spawnDelay)
        {
            return;
        }
        spawnTimer = 0f;

        SpawnMonster(gameManager);

        if (Random.Range(0, coinChance) == 0)
        {
            PoolManagerBehavior.instance.GetPooledObject(TypeOfPooledObject.coin, gameManager.gameZoneCenter.transform.position, Quaternion.identity);
        }
    }

    private void SpawnMonster(GameManagerBehavior gameManager)
    {
        Vector2 horizontal = gameManager.horizontalScreenLimits;
        Vector2 vertical = gameManager.verticalScreenLimits;

        // Edges 0 and 1 are the bottom and the top, 2 and 3 the left and the right.
        int edge = Random.Range(0, 4);
        Vector3 spawnPos = edge < 2
            ? new Vector3(Random.Range(horizontal.x, horizontal.y), edge == 0 ? vertical.x : vertical.y, 0f)
            : new Vector3(edge == 2 ? horizontal.x : horizontal.y, Random.Range(vertical.x, vertical.y), 0f);

        // Turning by z degrees takes up to (-sin z, cos z), so this angle points it at the center.
        Vector3 toCenter = gameManager.gameZoneCenter.transform.position - spawnPos;
        Quaternion spawnRot = Quaternion.Euler(0f, 0f, Mathf.Atan2(-toCenter.x, toCenter.y) * Mathf.Rad2Deg);

        TypeOfPooledObject monster = (TypeOfPooledObject)Random.Range((int)TypeOfPooledObject.asteroid, (int)TypeOfPooledObject.UFO + 1);
        PoolManagerBehavior.instance.GetPooledObject(monster, spawnPos, spawnRot);
    }
}
