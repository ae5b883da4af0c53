/*
 * Keeps the HUD's three texts. The survival time is refreshed every frame while the HUD panel is
 * active, but currency and best time change only when EnableHUD or UpdateStaticHUDInfo runs. Times
 * are cast to int, which cuts the fraction: 1234.9 shows as 1234.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Persistent singleton for the HUD: the survival time while it is on, and the currency and best
/// time, which only change when UpdateStaticHUDInfo is called.
/// </summary>
public class UserInterfaceManagerBehavior_IngameUI : MonoBehaviour
{
    //VARIABLES
    public GameObject hudPanel;
    public Text survivalTimeText;
    public Text currencyText;
    public Text bestTimeText;

    private static UserInterfaceManagerBehavior_IngameUI _instance;

    //PROPERTIES
    public static UserInterfaceManagerBehavior_IngameUI instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UserInterfaceManagerBehavior_IngameUI>();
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

    private void Update()
    {
        // activeSelf checks only the panel's own flag, so the time keeps updating while that flag
        // is on, even if a parent is hidden.
        if (hudPanel.activeSelf)
        {
            survivalTimeText.text = ((int)GameManagerBehavior.instance.survivalTime).ToString();
        }
    }

    #region HUD
    public void EnableHUD()
    {
        hudPanel.SetActive(true);
        // Refreshes currency and best time each time the HUD is shown, because Update only
        // refreshes the survival time.
        UpdateStaticHUDInfo();
    }

    public void DisableHUD()
    {
        hudPanel.SetActive(false);
    }

    public void UpdateStaticHUDInfo()
    {
        currencyText.text = GameManagerBehavior.instance.playerCurrency.ToString();
        bestTimeText.text = ((int)GameManagerBehavior.instance.bestSurvivalTime).ToString();
    }
    #endregion
}
