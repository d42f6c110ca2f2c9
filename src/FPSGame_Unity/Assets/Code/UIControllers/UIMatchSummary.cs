using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class is responsible for several animations in the match summary screen
/// </summary>
public class UIMatchSummary : MonoBehaviour
{
    #region Xp
    /// <summary>
    /// Sets the xp rect transform.
    /// </summary>
    [Header("Xp")]
    public RectTransform xpBar;
    public Text currentLevelText;
    public Text nextLevelText;
    public Text progressText;
    public Text earnedText;

    /// <summary>
    /// Sets the xp bar speed.
    /// </summary>
    public float xpBarSpeed;

    /// <summary>
    /// Sets the xp target scale.
    /// </summary>
    protected float xpBarTargetScale;
    #endregion

    #region Currency
    /// <summary>
    /// Sets the currency backgrounds.
    /// </summary>
    [Header("Currency")]
    public RectTransform[] currencyBackgrounds;
    /// <summary>
    /// Sets the currency backgrounds rotation speed.
    /// </summary>
    public float currencyBackgroundsRotationSpeed;

    /// <summary>
    /// Sets the count time (in seconds).
    /// </summary>
    public float countTime;
    /// <summary>
    /// Sets the initial the count delay.
    /// </summary>
    public float initialCountDelay;

    /// <summary>
    /// Sets the gems amount text.
    /// </summary>
    public Text gemsAmountText;
    /// <summary>
    /// Sets the gems icon.
    /// </summary>
    public RectTransform gemsIcon;

    /// <summary>
    /// Sets the coins amount text.
    /// </summary>
    public Text coinsAmountText;
    /// <summary>
    /// Sets the coins icon.
    /// </summary>
    public RectTransform coinsIcon;

    /// <summary>
    /// Sets the icon scale speed.
    /// </summary>
    public float iconScaleSpeed;

    /// <summary>
    /// Sets the icon large scale.
    /// </summary>
    public Vector2 iconLargeScale;
    #endregion
    #region Cards
    /// <summary>The fancy cards on the screen, that get animated</summary>
    [Header("Cards")]
    public RectTransform[] cards;
    /// <summary>The fancy card descriptions that get animated</summary>
    public RectTransform[] cardsDescriptions;

    public float initialDelay;
    public float sequenceDelay;

    public float scaleSpeed;
    public float moveSpeed;

    protected float originalPosY;
    protected float hiddenPosY;

    /// <summary>The winner text</summary>
    [Space(30)]
    public Text winnerText;

    /// <summary>Kills the player made</summary>
    public Text killsValue;
    /// <summary>The highest killstreak related to the match</summary>
    public Text killstreakValue;
    /// <summary>Score (points) of the player</summary>
    public Text scoreValue;
    /// <summary>Total damage done by the player</summary>
    public Text damageDoneValue;
    /// <summary>Deaths of the player</summary>
    public Text deathsValue;

    /// <summary>The amount of kills of the player related to his team</summary>
    [Space(10)]
    public Text killsDescription;
    /// <summary>The highest killstreak str</summary>
    public Text killstreakDescription;
    /// <summary>The player's score related to the player's team</summary>
    public Text scoreDescription;
    /// <summary>The amount of damage the player dealt related to his teammates</summary>
    public Text damageDescription;
    /// <summary>The amount of deaths the player had related to his team</summary>
    public Text deathsDescription;

    protected float killsPercentage;
    protected float scorePercentage;
    protected float damagePercentage;
    protected float deathsPercentage;
    #endregion

    protected List<Vector2> targetScales = new List<Vector2>();
    protected List<Vector2> targetPositions = new List<Vector2>();

    protected void Start()
    {
        // All descriptions use the first description's resting height as their shown position.
        originalPosY = cardsDescriptions[0].localPosition.y;
        // One screen height below the center places the descriptions off screen.
        hiddenPosY = -Screen.height;

        // Prepare targetscales
        for (int i = 0; i < cards.Length; i++)
        {
            // Cards start at zero scale and descriptions start below the screen. These lists are
            // indexed like cards, so cardsDescriptions needs at least as many entries as cards.
            targetScales.Add(Vector2.zero);
            targetPositions.Add(new Vector2(cardsDescriptions[i].localPosition.x, hiddenPosY));
        }
    }

    protected void Update()
    {
        // Scale everything towards the target scale
        for (int i = 0; i < cards.Length; i++)
        {
            // Cards and descriptions ease toward their targets every frame, so changing a target
            // animates the move.
            cards[i].localScale = Vector2.Lerp(cards[i].localScale, targetScales[i], Time.deltaTime * scaleSpeed);
            cardsDescriptions[i].localPosition = Vector2.Lerp(cardsDescriptions[i].localPosition, targetPositions[i], Time.deltaTime * moveSpeed);
        }

        // Mask
        xpBar.localScale = Vector2.Lerp(xpBar.localScale, new Vector2(xpBarTargetScale, 1f), Time.deltaTime * xpBarSpeed);

        // Coin and gem background rotation
        foreach (RectTransform bg in currencyBackgrounds)
        {
            // Rotates about the z axis, at currencyBackgroundsRotationSpeed degrees per second.
            bg.Rotate(0f, 0f, Time.deltaTime * currencyBackgroundsRotationSpeed);
        }

        // Icon scales
        gemsIcon.transform.localScale = Vector2.Lerp(gemsIcon.transform.localScale, Vector2.one, Time.deltaTime * iconScaleSpeed);
        coinsIcon.transform.localScale = Vector2.Lerp(coinsIcon.transform.localScale, Vector2.one, Time.deltaTime * iconScaleSpeed);
    }

    /// <summary>
    /// Show the different card boxes one-by-one
    /// </summary>
    public void ShowCards()
    {
        for (int i = 0; i < cards.Length; i++)
        {
            // Everything snaps back to the hidden state first, so the sequence can be replayed.
            cards[i].localScale = Vector2.zero;
            cardsDescriptions[i].localPosition = new Vector2(cardsDescriptions[i].localPosition.x, hiddenPosY);
            targetPositions[i] = new Vector2(targetPositions[i].x, hiddenPosY);
            targetScales[i] = Vector2.zero;
        }

        StartCoroutine(CardsSequence());
    }

    /// <summary>
    /// Quick 'n dirty sequence for showing
    /// </summary>
    protected IEnumerator CardsSequence()
    {
        yield return new WaitForSeconds(initialDelay);

        // The loop runs one step past the last card. Step i grows card i and raises the
        // description of card i - 1, so each description rises one sequenceDelay after its card.
        // Example with 3 cards: steps 0 to 3, with descriptions rising at steps 1, 2 and 3.
        for (int i = 0; i < cards.Length + 1; i++)
        {
            // Show the cards
            if (i < cards.Length)
            {
                targetScales[i] = new Vector2(1f, 1f);
            }

            // Move the values up like they're reflecting from it
            if (i - 1 >= 0 && i <= targetPositions.Count)
            {
                targetPositions[i - 1] = new Vector2(cardsDescriptions[i - 1].localPosition.x, originalPosY);
            }

            yield return new WaitForSeconds(sequenceDelay);
        }

        yield return null;
    }

    /// <summary>
    /// Updates the player stats.
    /// </summary>
    public void UpdatePlayerStats(bool _winner, int _kills, int _killstreak, int _score, int _damageDone, int _deaths)
    {
        // Set winner text
        if (_winner)
        {
            winnerText.text = List.text_result_winning;
            winnerText.color = ColorPalette.current.color_ui_friendly;
        }
        else
        {
            winnerText.text = List.text_result_loss;
            winnerText.color = ColorPalette.current.color_ui_enemy;
        }

        // Set values
        killsValue.text = _kills.ToString();
        killstreakValue.text = _killstreak.ToString();
        scoreValue.text = _score.ToString();
        damageDoneValue.text = _damageDone.ToString();
        deathsValue.text = _deaths.ToString();
    }

    /// <summary>
    /// Updates the team percentages.
    /// </summary>
    /// <param name="_killPercentage">_kill percentage.</param>
    /// <param name="_scorePercentage">_score percentage.</param>
    /// <param name="_damagePercentage">_damage percentage.</param>
    /// <param name="_deathsPercentage">_deaths percentage.</param>
    public void UpdateTeamPercentages(float _killPercentage, float _scorePercentage, float _damagePercentage, float _deathsPercentage)
    {
        killsPercentage = _killPercentage;
        scorePercentage = _scorePercentage;
        damagePercentage = _damagePercentage;
        deathsPercentage = _deathsPercentage;

        // Set the team percentages in the cards
        ConstructStrings();
    }

    /// <summary>
    /// Updates the player averages.
    /// </summary>
    public void UpdatePlayerAverages()
    {

    }

    /// <summary>
    /// Contruct the description strings
    /// </summary>
    protected void ConstructStrings()
    {
        string killsStr = string.Empty;

        if (killsPercentage > 0f)
        {
            // Example: 0.25 becomes "25" followed by the suffix. F0 rounds to a whole percent.
            // Zero or less shows nothing.
            killsStr += (killsPercentage * 100f).ToString("F0") + List.ui_kills_percentage;
        }
        killsDescription.text = killsStr;

        string killstreakStr = string.Empty;
        // The killstreak description is always cleared.
        killstreakDescription.text = killstreakStr;

        string scoreStr = string.Empty;
        if (scorePercentage > 0f)
        {
            scoreStr += (scorePercentage * 100f).ToString("F0") + List.ui_score_percentage;
        }
        scoreDescription.text = scoreStr;

        string damageStr = string.Empty;
        if (damagePercentage > 0f)
        {
            damageStr += (damagePercentage * 100f).ToString("F0") + List.ui_damage_percentage;
        }
        damageDescription.text = damageStr;

        string deathstr = string.Empty;

        if (deathsPercentage > 0f)
        {
            deathstr += (deathsPercentage * 100f).ToString("F0") + List.ui_deaths_percentage;
        }
        deathsDescription.text = deathstr;
    }

    /// <summary>
    /// Shows the xp progress.
    /// </summary>
    public void ShowXpProgress(int _earnedXp, int _oldLevel, int _oldLevelXpDone, int _oldLevelXpLeft, int _newLevel, int _newLevelXpDone, int _newLevelXpLeft)
    {
        earnedText.enabled = false;

        // Set current level (when the mask moves up, then change the level)
        currentLevelText.text = _oldLevel.ToString();
        // The next level shown is always the current level plus one.
        nextLevelText.text = (_oldLevel + 1).ToString();
        // The #,##0.## format adds group separators, e.g. 12500 shows as 12,500 in an English
        // culture. Ints never show decimals.
        progressText.text = string.Format("{0:#,##0.##}", _oldLevelXpDone) + "/" + string.Format("{0:#,##0.##}", _oldLevelXpDone + _oldLevelXpLeft);
        // The bar target is the fraction of the level done, e.g. 300 done and 700 left gives 0.3.
        xpBarTargetScale = (float)_oldLevelXpDone / (float)(_oldLevelXpDone + _oldLevelXpLeft);

        // Set the new amounts after the old values were lerped
        StartCoroutine(ShowNewXp(_earnedXp, _newLevel, _newLevelXpDone, _newLevelXpLeft));
    }

    protected IEnumerator ShowNewXp(int _earnedXp, int _newLevel, int _newLevelXpDone, int _newLevelXpLeft)
    {
        // The fixed five second wait lets the bar ease toward the old fraction before the new
        // values replace it.
        yield return new WaitForSeconds(5f);
        earnedText.enabled = true;

        // Set the new amounts after the old values were lerped
        earnedText.text = _earnedXp.ToString() + " XP";
        currentLevelText.text = _newLevel.ToString();
        nextLevelText.text = (_newLevel + 1).ToString();
        progressText.text = string.Format("{0:#,##0.##}", _newLevelXpDone) + "/" + string.Format("{0:#,##0.##}", _newLevelXpDone + _newLevelXpLeft);
        // The bar then eases from the old fraction to the new one, even when the level changed in
        // between.
        xpBarTargetScale = (float)_newLevelXpDone / (float)(_newLevelXpDone + _newLevelXpLeft);
    }

    public void UpdateGemRewardForMatch(int _gems)
    {
        StartCoroutine(CountGems(_gems));
    }

    public void UpdateCoinRewardForMatch(int _coins)
    {
        StartCoroutine(CountCoins(_coins));
    }

    /// <summary>
    /// Counts the gems.
    /// </summary>
    protected IEnumerator CountGems(int _gems)
    {
        // The text is reset to "+0" before the delay, so a previous count is not shown while
        // waiting.
        gemsAmountText.text = "+" + 0;
        yield return new WaitForSeconds(initialCountDelay);

        // Counts from 1 up to the total, showing each value and pulsing the icon. The total time
        // is about countTime after the delay, e.g. 10 gems over 2 s takes 0.2 s each. With 0 gems
        // the loop is skipped and "+0" stays.
        for (int i = 1; i < _gems + 1; i++)
        {
            gemsAmountText.text = "+" + i.ToString();
            gemsIcon.transform.localScale = iconLargeScale;
            yield return new WaitForSeconds(countTime / _gems);
        }

        yield return null;
    }

    /// <summary>
    /// Counts the coins.
    /// </summary>
    protected IEnumerator CountCoins(int _coins)
    {
        coinsAmountText.text = "+" + 0;
        yield return new WaitForSeconds(initialCountDelay);

        // Same counting as the gems: about countTime in total, split evenly across every coin.
        for (int i = 1; i < _coins + 1; i++)
        {
            coinsAmountText.text = "+" + i.ToString();
            coinsIcon.transform.localScale = iconLargeScale;
            yield return new WaitForSeconds(countTime / _coins);
        }

        yield return null;
    }
}
