using System;
using UnityEngine;
using UnityEngine.UI;
using SIS;

public class RatingController : MonoBehaviour
{
    private MenuScreensController screensController;

    public RectTransform spinningBg;
    public int spinningSpeed;

    public RectTransform[] starIcons;
    public int starIconScaleSpeed;

    public GameObject bg;
    public GameObject starsScreen;
    public GameObject rewardScreen;
    public GameObject improvementScreen;

    private bool isReviewing;
    private DateTime reviewStartTime;

    private int lowestStarForReward = 5;
    private double minReviewTime = 3 * 1;

    // Use this for initialization
    void Start()
    {
        // Setup runs half a second after Start. Invoke finds LateStart by its name string.
        Invoke("LateStart", 0.5f);
    }

    void LateStart()
    {
        screensController = GetComponentInChildren<MenuScreensController>();

        // Hide all screens
        starsScreen.SetActive(false);
        rewardScreen.SetActive(false);
        improvementScreen.SetActive(false);

        // Count menu openings until the review prompt
        int _menuCount = Prefs.GetInt(LoadoutList.menu_count_key);
        // Once the counter passes menu_count_for_review it stops counting. With a review count of
        // 3, the prompt shows on the third opening, the counter stops at 4, and it never shows
        // again.
        if (_menuCount > LoadoutList.menu_count_for_review)
        {
            return;
        }

        // Add 1 as user opened menu
        Prefs.SetInt(LoadoutList.menu_count_key, _menuCount + 1);

        if (Prefs.GetInt(LoadoutList.menu_count_key) == LoadoutList.menu_count_for_review)
        {
            screensController.OpenReviewScreen();
            ShowReviewScreen();
        }
    }

    void Update()
    {
        if (!starsScreen.activeInHierarchy)
            return;

        spinningBg.Rotate(new Vector3(0, 0, Time.deltaTime * spinningSpeed));

        // (sin + 5) / 6 keeps the pulse between 4/6 and 1, so the stars never shrink below about
        // two thirds size.
        float _iconRatio = (Mathf.Sin(Time.time * starIconScaleSpeed) + 5) / 6;
        for (int i = 0; i < starIcons.Length; i++)
        {
            starIcons[i].localScale = new Vector2(_iconRatio, _iconRatio);
        }
    }

    void ShowReviewScreen()
    {
        bg.SetActive(true);
        starsScreen.SetActive(true);
    }

    /// <summary>
    /// With lowestStarForReward at 5, only an index of 5 or more leads to the reward screen.
    /// </summary>
    public void SelectStar(int _index)
    {
        // Hide previously seen screen
        starsScreen.SetActive(false);

        // Is a badge given
        if (_index < lowestStarForReward)
        {
            // Show screen telling user should know they don't like it, and could have improved it
            improvementScreen.SetActive(true);
        }
        else
        {
            // Show screen review if they like it
            rewardScreen.SetActive(true);
        }
    }

    public void GiveReview()
    {
        Close();

        // Assume user is in the app store app now
        reviewStartTime = DateTime.Now;
        isReviewing = true;
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.brivovex.rag");
    }

    public void Close()
    {
        starsScreen.SetActive(false);
        rewardScreen.SetActive(false);
        improvementScreen.SetActive(false);

        screensController.CloseReviewScreen();
    }

    void OnApplicationPause(bool _pause)
    {
        // Left device (hopefully to app store - ignore Back on orientation flip)
        // !isReviewing is necessary as OnApplicationPause is changed when app started
        if (!_pause && isReviewing)
        {
            // Cleared first so a single GiveReview grants at most one reward.
            isReviewing = false;

            // In return to app
            DateTime endReviewTime = DateTime.Now;

            // Calculate total time in umm app store~
            TimeSpan reviewTime = endReviewTime.Subtract(reviewStartTime);
            double _totalSeconds = reviewTime.TotalSeconds;

            // Gems are only added if the app was away longer than minReviewTime, which is 3
            // seconds. Both times come from DateTime.Now.
            if (_totalSeconds > minReviewTime)
            {
                DBManager.IncreaseFunds(LoadoutList.currency_gems_name, LoadoutList.gems_for_review);
                GameMessage.current.AddMsgToQueue(LoadoutList.gems_for_review.ToString() + " gems were added to your balance!", GameMessage.current.standardShowTime);
            }
        }
    }
}
