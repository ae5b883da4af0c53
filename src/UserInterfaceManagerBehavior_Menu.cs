using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Persistent singleton for the menu screens: the main menu with the stored best time and currency,
/// the game over screen with the run's results, and the about us screen.
/// </summary>
public class UserInterfaceManagerBehavior_Menu : MonoBehaviour
{
    //VARIABLES
    public GameObject mainMenuPanel;
    public Text mainMenuBestTimeText;
    public Text mainMenuCurrencyText;

    public GameObject gameOverPanel;
    public Text gameOverTimeText;
    public Text gameOverBestTimeText;
    public GameObject newBestScoreMark;
    public Text murdererText;

    public GameObject aboutUsPanel;
    [HideInInspector] public bool isAboutUsDisplayed;

    private static UserInterfaceManagerBehavior_Menu _instance;

    //PROPERTIES
    public static UserInterfaceManagerBehavior_Menu instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UserInterfaceManagerBehavior_Menu>();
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

    #region SCREENS
    public void DisplayMainMenu(bool isDisplayed)
    {
        mainMenuPanel.SetActive(isDisplayed);

        if (isDisplayed)
        {
            // Survival times show in their own units, 100 a second.
            mainMenuBestTimeText.text = ((int)GameManagerBehavior.instance.bestSurvivalTime).ToString();
            mainMenuCurrencyText.text = GameManagerBehavior.instance.playerCurrency.ToString();
        }
    }

    public void DisplayGameOverScreen(bool isDisplayed)
    {
        gameOverPanel.SetActive(isDisplayed);

        if (isDisplayed)
        {
            gameOverTimeText.text = ((int)GameManagerBehavior.instance.survivalTime).ToString();
            gameOverBestTimeText.text = ((int)GameManagerBehavior.instance.bestSurvivalTime).ToString();
            newBestScoreMark.SetActive(GameManagerBehavior.instance.isNewBestScore);
            murdererText.text = GameManagerBehavior.instance.murderer.ToString();
        }
    }

    //Shows the about us screen in place of the main menu, or closes it when it is displayed
    public void DisplayAboutUsScreen()
    {
        isAboutUsDisplayed = !isAboutUsDisplayed;

        aboutUsPanel.SetActive(isAboutUsDisplayed);
        mainMenuPanel.SetActive(!isAboutUsDisplayed);
    }
    #endregion
}
