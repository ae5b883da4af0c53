/*
 * Persistent singleton that copies progress between the game manager and PlayerPrefs. SaveData
 * pulls currency, deaths, best time and per-mob death counts and writes them; LoadData reads them
 * back and pushes them into the game manager. The per-mob counts use one key for each
 * TypeOfPooledObject value from index 2 onward.
 */
using UnityEngine;

public class PlayerPrefsBehavior : MonoBehaviour
{
	public int playerCurrency;
    public float bestSurvivalTime;
    public int deathAmount;
	public int[] deathByMobsCount;

	private static PlayerPrefsBehavior _instance;

    public static PlayerPrefsBehavior instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayerPrefsBehavior>();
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

    void UpdateSaveData()
    {
        playerCurrency = GameManagerBehavior.instance.playerCurrency;
        deathAmount = GameManagerBehavior.instance.playerDeaths;
        bestSurvivalTime = GameManagerBehavior.instance.bestSurvivalTime;
        // The array reference is shared, so later changes to the game manager's array also show
        // here.
        deathByMobsCount = GameManagerBehavior.instance.deathCountByMob;
    }

    public void SaveData()
    {
        UpdateSaveData();
        PlayerPrefs.SetInt("PlayerCurrency", playerCurrency);
        PlayerPrefs.SetFloat("BestTime", bestSurvivalTime);
        PlayerPrefs.SetInt("Death", deathAmount);
        SetMonsterDeathCount();
        PlayerPrefs.Save();
    }

    public void LoadData()
    {
        // GetInt returns 0 for a missing key, so a first run saves the game manager's current
        // values before reading them back.
        if (PlayerPrefs.GetInt("Death") == 0)
            SaveData();

        playerCurrency = PlayerPrefs.GetInt("PlayerCurrency");
        bestSurvivalTime = PlayerPrefs.GetFloat("BestTime");
        deathAmount = PlayerPrefs.GetInt("Death");
        deathByMobsCount = GetMonsterDeathCount();
        UpdateLoadData();
    }

    void UpdateLoadData()
    {
        GameManagerBehavior.instance.playerCurrency = playerCurrency;
        GameManagerBehavior.instance.bestSurvivalTime = bestSurvivalTime;
        GameManagerBehavior.instance.playerDeaths = deathAmount;
        GameManagerBehavior.instance.deathCountByMob = deathByMobsCount;
    }

	void SetMonsterDeathCount()
	{
		for (int i = 0; i < deathByMobsCount.Length; i++)
		{
			// Slot i maps to enum value i + 2, so the first two enum members get no key; slot 0
			// writes a key named after the third member.
			string key = "Deaths_" + ((TypeOfPooledObject)(i + 2)).ToString();
			PlayerPrefs.SetInt(key, deathByMobsCount[i]);
		}
		Debug.Log("Monster Murder Data Saved");
	}

    int[] GetMonsterDeathCount()
    {
        // The loop runs over deathByMobsCount's current length, so that array must be no longer
        // than output, whose length is the enum count minus two. Each value read goes into both
        // output and the field.
        int[] output = new int[System.Enum.GetNames(typeof(TypeOfPooledObject)).Length - 2];
        for (int i = 0; i < deathByMobsCount.Length; i++)
        {
            string key = "Deaths_" + ((TypeOfPooledObject)(i + 2)).ToString();
            output[i] = deathByMobsCount[i] = PlayerPrefs.GetInt(key);
        }
        Debug.Log("Monster Murder Data Loaded");
        return output;
    }
}
