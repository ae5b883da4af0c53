/*
 * Turns end-of-game statistics into achievement unlocks sent through PlayServiceBehavior. Start
 * fills parallel arrays of achievement keys and thresholds. GetEndgameResults, called by
 * GameManagerBehavior when a run ends, checks survival time, per-mob death counts and total deaths
 * against them. A single instance is kept across scene loads: Awake keeps the first one and
 * destroys later copies, and the instance property finds one in the scene if Awake has not run
 * yet. Each call sends every threshold that is met, not only the ones reached for the first time.
 */
using System;
using UnityEngine;

public class AchievementManagerBehavior : MonoBehaviour
{
    //VARIABLES
    private static AchievementManagerBehavior _instance;

    //ARRAYS
    private string[] deathByMobAchievementKeys;

    private string[] survivalTimeAchievementKeys;
    /// <summary>
    /// Parallel to survivalTimeAchievementKeys. Values use the units of
    /// GameManagerBehavior.survivalTime, which counts hundredths of a second, so 1000 means 10
    /// seconds.
    /// </summary>
    private float[] survivalTimeAchievementRequiredTime;

    private string[] characterUnlockAchievementKeys;

    private string[] playerDeathsAchievementKeys;
    /// <summary>
    /// Parallel to playerDeathsAchievementKeys: index i holds the death total needed for key i,
    /// rising from 5 to 1000.
    /// </summary>
    private int[] playerDeathsAchievementRequiredQuantity;

    //PROPERTIES
    public static AchievementManagerBehavior instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AchievementManagerBehavior>();
                DontDestroyOnLoad(_instance);
            }

            return _instance;
        }
    }

    //METHODS
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != instance)
            {
                Destroy(gameObject);
            }
        }
    }

    // Use this for initialization
    private void Start()
    {
        ///SURVIVAL TIME ACHIEVEMENTS
        survivalTimeAchievementKeys = new string[5];
        survivalTimeAchievementRequiredTime = new float[5];
        //key[0]
        survivalTimeAchievementKeys[0] = "YOUR_SURVIVAL_ACHIEVEMENT_ID_1";
        survivalTimeAchievementRequiredTime[0] = 1000;
        //key[1]
        survivalTimeAchievementKeys[1] = "YOUR_SURVIVAL_ACHIEVEMENT_ID_2";
        survivalTimeAchievementRequiredTime[1] = 1500;
        //key[2]
        survivalTimeAchievementKeys[2] = "YOUR_SURVIVAL_ACHIEVEMENT_ID_3";
        survivalTimeAchievementRequiredTime[2] = 1900;
        //key[3]
        survivalTimeAchievementKeys[3] = "YOUR_SURVIVAL_ACHIEVEMENT_ID_4";
        survivalTimeAchievementRequiredTime[3] = 2500;
        //key[4]
        survivalTimeAchievementKeys[4] = "YOUR_SURVIVAL_ACHIEVEMENT_ID_5";
        survivalTimeAchievementRequiredTime[4] = 3000;

        ///DEATH BY MOB ACHIEVEMENTS
        deathByMobAchievementKeys = new string[System.Enum.GetNames(typeof(TypeOfPooledObject)).Length - 2];
        //key[0]
        deathByMobAchievementKeys[0] = "YOUR_MOB_DEATH_ACHIEVEMENT_ID_1";
        //key[1]
        deathByMobAchievementKeys[1] = "YOUR_MOB_DEATH_ACHIEVEMENT_ID_2";
        //key[2]
        deathByMobAchievementKeys[2] = "YOUR_MOB_DEATH_ACHIEVEMENT_ID_3";
        //key[3]
        deathByMobAchievementKeys[3] = "YOUR_MOB_DEATH_ACHIEVEMENT_ID_4";
        //key[4]
        deathByMobAchievementKeys[4] = "YOUR_MOB_DEATH_ACHIEVEMENT_ID_5";
        //key[5]
        deathByMobAchievementKeys[5] = "YOUR_MOB_DEATH_ACHIEVEMENT_ID_6";


        ///PLAYER DEATH ACHIEVEMENTS
        playerDeathsAchievementKeys = new string[5];
        playerDeathsAchievementRequiredQuantity = new int[5];
        //key[0]
        playerDeathsAchievementKeys[0] = "YOUR_PLAYER_DEATHS_ACHIEVEMENT_ID_1";
        playerDeathsAchievementRequiredQuantity[0] = 5;
        //key[1]
        playerDeathsAchievementKeys[1] = "YOUR_PLAYER_DEATHS_ACHIEVEMENT_ID_2";
        playerDeathsAchievementRequiredQuantity[1] = 30;
        //key[2]
        playerDeathsAchievementKeys[2] = "YOUR_PLAYER_DEATHS_ACHIEVEMENT_ID_3";
        playerDeathsAchievementRequiredQuantity[2] = 75;
        //key[3]
        playerDeathsAchievementKeys[3] = "YOUR_PLAYER_DEATHS_ACHIEVEMENT_ID_4";
        playerDeathsAchievementRequiredQuantity[3] = 250;
        //key[4]
        playerDeathsAchievementKeys[4] = "YOUR_PLAYER_DEATHS_ACHIEVEMENT_ID_5";
        playerDeathsAchievementRequiredQuantity[4] = 1000;
    }

    public void GetEndgameResults(int playerDeaths, float survivalTime, int[] deathByMobsCount)
    {
        // GameManagerBehavior passes its best survival time here, so the time tiers follow the
        // record rather than the run that just ended.
        CheckTimeAchievement(survivalTime);

        // A mob's achievement unlocks once more than 10 deaths are counted for it, so the 11th
        // death is the first that qualifies. Index i of the counts maps to
        // deathByMobAchievementKeys[i], so that array must be at least as long as the counts.
        for (int i = 0; i < deathByMobsCount.Length; i++)
        {
            if (deathByMobsCount[i] > 10)
            {
                PlayServiceBehavior.instance.UnlockNewAchievement(deathByMobAchievementKeys[i]);
            }
        }

        CheckDeathAchievement(playerDeaths);
    }

    private void CheckTimeAchievement(float survivalTime)
    {
        // Walks the tiers from the highest down and unlocks every one the time reaches, not just
        // the best. For example, 1600 unlocks index 1 (1500) and index 0 (1000).
        for (int i = survivalTimeAchievementKeys.Length; i > 0; i--)
        {
            if (survivalTime >= survivalTimeAchievementRequiredTime[i-1])
            {
                PlayServiceBehavior.instance.UnlockNewAchievement(survivalTimeAchievementKeys[i-1]);
            }
        }
    }

    private void CheckDeathAchievement(int deathCount)
    {
        // Same top-down walk as CheckTimeAchievement: 80 deaths unlocks the 75, 30 and 5 tiers.
        for (int i = playerDeathsAchievementKeys.Length; i > 0; i--)
        {
            if (deathCount >= playerDeathsAchievementRequiredQuantity[i-1])
            {
                PlayServiceBehavior.instance.UnlockNewAchievement(playerDeathsAchievementKeys[i-1]);
            }
        }
    }
}
