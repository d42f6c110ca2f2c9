/*
 * Lets the player spend gems on levels of four perks (health, jump, damage and points) at one gem
 * per level, keeping the combined levels within the gem balance. Each perk's level shows as a row
 * of CanvasGroup blocks: the Upgrade methods set their target alphas and Update fades the blocks
 * toward them. Saved defaults in Prefs seed the picks through SetToDefault. Ready hands the picks
 * to the parent PerksController, switches UIScreensController to the waiting screen and clears the
 * picks. Start fills the target-alpha lists, so SetToDefault and the Upgrade methods need Start to
 * have run first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UIScreensController))]
public class UIPerks : MonoBehaviour
{
    public Text gemsBalanceText;
    public Text totalCostText;

    public Text infoText;

    public CanvasGroup infoGroup;
    protected float targetAlphaInfoGroup;

    public float blockFadeSpeed;

    protected List<float> targetAlphaHealthBlocks = new List<float>();
    public CanvasGroup[] healthBlocks;

    /// <summary>
    /// These are positions in LoadoutList.upgradesDescriptions for each perk's text; healthIndex
    /// keeps the default 0.
    /// </summary>
    protected int healthIndex;
    protected int jumpIndex = 1;
    protected int damageIndex = 2;
    protected int pointsIndex = 3;

    protected List<float> targetAlphaJumpBlocks = new List<float>();
    public CanvasGroup[] jumpBlocks;

    protected List<float> targetAlphaDamageBlocks = new List<float>();
    public CanvasGroup[] damageBlocks;

    protected List<float> targetAlphaPointsBlocks = new List<float>();
    public CanvasGroup[] pointsBlocks;

    protected PerksController perksController;
    protected UIScreensController screensController;

    protected int chosenHealthLevel;
    protected int chosenJumpLevel;
    protected int chosenDamageLevel;
    protected int chosenPointsLevel;

    protected int currentCost;

    // Use this for initialization
    protected void Start ()
    {
        // Defaults are seeded to 2 each only when all four read 0. As a result, a default saved
        // through SetDefault with every perk at 0 is replaced by 2s on the next Start.
        if(Prefs.GetInt(LoadoutList.upgrade_health_default_key) == 0 &&
            Prefs.GetInt(LoadoutList.upgrade_jump_default_key) == 0 &&
            Prefs.GetInt(LoadoutList.upgrade_damage_default_key) == 0 &&
            Prefs.GetInt(LoadoutList.upgrade_points_default_key) == 0)
        {
            Prefs.SetInt(LoadoutList.upgrade_health_default_key, 2);
            Prefs.SetInt(LoadoutList.upgrade_jump_default_key, 2);
            Prefs.SetInt(LoadoutList.upgrade_damage_default_key, 2);
            Prefs.SetInt(LoadoutList.upgrade_points_default_key, 2);
        }

        // Each block gets one target alpha, starting hidden, so each list lines up index for index
        // with its block array.
        for (int i = 0; i < healthBlocks.Length; i++)
        {
            targetAlphaHealthBlocks.Add(0);
        }

        for (int i = 0; i < jumpBlocks.Length; i++)
        {
            targetAlphaJumpBlocks.Add(0);
        }

        for (int i = 0; i < damageBlocks.Length; i++)
        {
            targetAlphaDamageBlocks.Add(0);
        }

        for (int i = 0; i < pointsBlocks.Length; i++)
        {
            targetAlphaPointsBlocks.Add(0);
        }

        perksController = GetComponentInParent<PerksController>();
        screensController = GetComponent<UIScreensController>();

        targetAlphaInfoGroup = 0;
        infoGroup.blocksRaycasts = false;

        // Fills the balance text once here, because the currency event only reports later changes.
        OnCurrencyUpdated();
    }

    private void OnEnable()
    {
        SIS.DBManager.onCurrencyUpdated += OnCurrencyUpdated;
    }

    private void OnDisable()
    {
        SIS.DBManager.onCurrencyUpdated -= OnCurrencyUpdated;
    }

    private void OnCurrencyUpdated()
    {
        gemsBalanceText.text = SIS.DBManager.GetFunds(LoadoutList.currency_gems_name).ToString();
    }

    // Update is called once per frame
    protected void Update ()
    {
        infoGroup.alpha = Mathf.Lerp(infoGroup.alpha, targetAlphaInfoGroup, Time.deltaTime * blockFadeSpeed);

        // The cost is recomputed every frame from the picks at one gem per level, so the total
        // shown follows the latest accepted upgrade.
        currentCost = chosenHealthLevel + chosenJumpLevel + chosenDamageLevel + chosenPointsLevel;

        totalCostText.text = currentCost.ToString();

        for (int i = 0; i < healthBlocks.Length; i++)
        {
            healthBlocks[i].alpha = Mathf.Lerp(healthBlocks[i].alpha, targetAlphaHealthBlocks[i], Time.deltaTime * blockFadeSpeed);
        }

        for (int i = 0; i < jumpBlocks.Length; i++)
        {
            jumpBlocks[i].alpha = Mathf.Lerp(jumpBlocks[i].alpha, targetAlphaJumpBlocks[i], Time.deltaTime * blockFadeSpeed);
        }

        for (int i = 0; i < damageBlocks.Length; i++)
        {
            damageBlocks[i].alpha = Mathf.Lerp(damageBlocks[i].alpha, targetAlphaDamageBlocks[i], Time.deltaTime * blockFadeSpeed);
        }

        for (int i = 0; i < pointsBlocks.Length; i++)
        {
            pointsBlocks[i].alpha = Mathf.Lerp(pointsBlocks[i].alpha, targetAlphaPointsBlocks[i], Time.deltaTime * blockFadeSpeed);
        }
    }

    public void SetToDefault()
    {
        // The defaults go through the same affordability check, one perk at a time in this order.
        // Worked example: with 5 gems, all picks at 0 and defaults of 2 each, health totals 2 and
        // jump totals 4 (both accepted), damage would total 6 and is refused, and points would
        // also total 6 and is refused.
        UpgradeHealth(Prefs.GetInt(LoadoutList.upgrade_health_default_key));
        UpgradeJump(Prefs.GetInt(LoadoutList.upgrade_jump_default_key));
        UpgradeDamage(Prefs.GetInt(LoadoutList.upgrade_damage_default_key));
        UpgradePoints(Prefs.GetInt(LoadoutList.upgrade_points_default_key));
    }

    public void Ready()
    {
        // The screen switches before the picks are sent. A missing PerksController only logs an
        // error, and the picks are cleared either way.
        screensController.ShowWaitingScreen();

        if(perksController != null)
        {
            perksController.SetHealthLevel(chosenHealthLevel);
            perksController.SetJumpLevel(chosenJumpLevel);
            perksController.SetDamageLevel(chosenDamageLevel);
            perksController.SetPointsLevel(chosenPointsLevel);
        }
        else
        {
            Debug.LogError("perk controller cannot be found");
        }

        chosenHealthLevel = 0;
        chosenJumpLevel = 0;
        chosenDamageLevel = 0;
        chosenPointsLevel = 0;

        // Running the Upgrade methods with 0 hides every block and leaves the points description
        // showing.
        UpgradeHealth(chosenHealthLevel);
        UpgradeJump(chosenJumpLevel);
        UpgradeDamage(chosenDamageLevel);
        UpgradePoints(chosenPointsLevel);
    }

    public void SetDefault()
    {
        Prefs.SetInt(LoadoutList.upgrade_health_default_key, chosenHealthLevel);
        Prefs.SetInt(LoadoutList.upgrade_jump_default_key, chosenJumpLevel);
        Prefs.SetInt(LoadoutList.upgrade_damage_default_key, chosenDamageLevel);
        Prefs.SetInt(LoadoutList.upgrade_points_default_key, chosenPointsLevel);
    }

    protected int GetFunds()
    {
        return SIS.DBManager.GetFunds(LoadoutList.currency_gems_name);
    }

    protected void UpdateDescription(int _index)
    {
        infoText.text = LoadoutList.upgradesDescriptions[_index];
    }

    public void ToggleInfoScreen()
    {
        // Raycast blocking switches at once while the alpha fades. The panel therefore catches
        // clicks as soon as it starts to appear and stops catching them as soon as it starts to
        // fade.
        if(targetAlphaInfoGroup == 0)
        {
            targetAlphaInfoGroup = 1;
            infoGroup.blocksRaycasts = true;
        }
        else
        {
            targetAlphaInfoGroup = 0;
            infoGroup.blocksRaycasts = false;
        }
    }

    public void UpgradeHealth(int _level)
    {
        // The description changes even when the upgrade is then refused.
        UpdateDescription(healthIndex);

        // The cost is the other three picks plus the requested level. With 5 gems and jump 2,
        // damage 1, points 0, a request of 3 totals 6 and is refused, leaving the level and blocks
        // unchanged; a request of 2 totals 5 and is accepted.
        if (chosenJumpLevel + chosenDamageLevel + chosenPointsLevel + _level > GetFunds()) { return; }

        chosenHealthLevel = _level;

        // All blocks are cleared before the first _level are lit, so lowering a level hides the
        // extra blocks. _level must not exceed the block count, because it indexes the target
        // list.
        for (int i = 0; i < healthBlocks.Length; i++)
        {
            targetAlphaHealthBlocks[i] = 0;
        }

        for (int i = 0; i < chosenHealthLevel; i++)
        {
            targetAlphaHealthBlocks[i] = 1;
        }
    }

    public void UpgradeJump(int _level)
    {
        UpdateDescription(jumpIndex);

        // Same check as for health, with this perk's own current pick left out of the sum.
        if (chosenHealthLevel + chosenDamageLevel + chosenPointsLevel + _level > GetFunds()) { return; }

        chosenJumpLevel = _level;

        for (int i = 0; i < jumpBlocks.Length; i++)
        {
            targetAlphaJumpBlocks[i] = 0;
        }

        for (int i = 0; i < chosenJumpLevel; i++)
        {
            targetAlphaJumpBlocks[i] = 1;
        }
    }

    public void UpgradeDamage(int _level)
    {
        UpdateDescription(damageIndex);

        if (chosenJumpLevel + chosenHealthLevel + chosenPointsLevel + _level > GetFunds()) { return; }

        chosenDamageLevel = _level;

        for (int i = 0; i < damageBlocks.Length; i++)
        {
            targetAlphaDamageBlocks[i] = 0;
        }

        for (int i = 0; i < chosenDamageLevel; i++)
        {
            targetAlphaDamageBlocks[i] = 1;
        }
    }

    public void UpgradePoints(int _level)
    {
        UpdateDescription(pointsIndex);

        if (chosenJumpLevel + chosenDamageLevel + chosenHealthLevel + _level > GetFunds()) { return; }

        chosenPointsLevel = _level;

        for (int i = 0; i < pointsBlocks.Length; i++)
        {
            targetAlphaPointsBlocks[i] = 0;
        }

        for (int i = 0; i < chosenPointsLevel; i++)
        {
            targetAlphaPointsBlocks[i] = 1;
        }
    }
}
