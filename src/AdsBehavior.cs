/*
 * Shows a full-screen ad once a countdown of player deaths runs out. When isAdsEnable is set,
 * GameManagerBehavior decrements playerDeathsAds after each death. The setter re-checks
 * CanDisplayAds on every assignment, so reaching zero starts an ad and resets the countdown. The
 * static isAdDoneDisplaying flag blocks a second ad until the ad service reports a result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsBehavior : MonoBehaviour
{
    //VARIABLES
    private int _playerDeathAds;
    public bool isAdsEnable;

    public static bool isAdDoneDisplaying;

    private static AdsBehavior _instance;

    //PROPERTIES
    public int playerDeathsAds
    {
        get { return _playerDeathAds; }
        // Every write calls CanDisplayAds, including the reset inside DisplayAds. The reset value
        // is above zero, so that nested check returns false.
        set
        {
            _playerDeathAds = value;
            instance.CanDisplayAds();
        }

    }
    public static AdsBehavior instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AdsBehavior>();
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
        playerDeathsAds = 10;
        isAdDoneDisplaying = true;
    }

    public bool CanDisplayAds()
    {
        if (!isAdDoneDisplaying)
            return false;

        // Zero or below both trigger. A countdown that reached zero while an ad was still showing
        // therefore fires on the next decrement after that ad finishes.
        if (playerDeathsAds <= 0)
        {
            DisplayAds();
            return true;
        }
        else
        {
            return false;
        }
    }

    private void DisplayAds()
    {
        // The int overload excludes the upper bound, so the next ad comes after 10 to 19 more
        // deaths.
        playerDeathsAds = Random.Range(10, 20);
        StartCoroutine("ShowAdsWhenReady");
    }

    private IEnumerator ShowAdsWhenReady()
    {
        isAdDoneDisplaying = false;
        // Polls once per frame until the ad service is ready. isAdDoneDisplaying stays false
        // meanwhile, which keeps new ads from starting.
        while (!Advertisement.IsReady())
        {
            yield return null;
        }

        ShowOptions displayState = new ShowOptions();
        displayState.resultCallback = ShowResultCallback;

        Advertisement.Show(null, displayState);
    }

    private void ShowResultCallback(ShowResult result)
    {
        // All three results re-enable ads, so a failed or skipped ad still restarts the cycle.
        switch (result)
        {
            case ShowResult.Failed:
                isAdDoneDisplaying = true;
                break;
            case ShowResult.Skipped:
                isAdDoneDisplaying = true;
                break;
            case ShowResult.Finished:
                isAdDoneDisplaying = true;
                break;
        }
    }
}
