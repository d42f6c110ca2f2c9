/*
 * Drives the loadout info panel. UpdateItemInfo sets the name text and the target stat fractions.
 * Update then eases four bars toward those targets every frame, and the currency texts refresh on
 * Start and on each DBManager currency event.
 */
using SIS;
using UnityEngine;
using UnityEngine.UI;

public class LoadoutInfo : MonoBehaviour
{
	public Text coinsText;
	public Text gemsText;

	[Space(30)]
	public Text weaponName;
	public Text weaponDesc;

	[Space(10)]
	public RectTransform damageBar;
	public RectTransform fireRateBar;
	public RectTransform reloadTimeBar;
	public RectTransform clipsizeBar;

	/// <summary>
	/// Used as the Lerp factor deltaTime * barSpeed. At 60 fps with a barSpeed of 6, each frame
	/// closes about 10% of the remaining gap.
	/// </summary>
	public float barSpeed;

	protected float targetDamage;
	protected float targetFireRate;
	protected float targetReloadSpeed;
	protected float targetClipsize;

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the handler from firing while the
	/// panel is inactive.
	/// </summary>
	private void OnEnable()
	{
		//Subscribe to currency event
		DBManager.onCurrencyUpdated += OnCurrencyUpdated;
	}

	private void OnDisable()
	{
		//Make sure you unsubscribe to currency event while not in use
		DBManager.onCurrencyUpdated -= OnCurrencyUpdated;
	}

	private void Start()
	{
		// Shows the current funds once, because no currency event may arrive before the panel
		// first appears.
		OnCurrencyUpdated();
	}

	public void UpdateItemInfo(Item _item)
	{
		//Get info
		weaponName.text = _item.name;
		weaponDesc.text = "Type:\n" + _item.description;

		// For skins the targets are left unchanged, so the bars keep showing the last weapon
		// selected.
		if (_item.type == Item.Type.weapon)
		{
			//Get weapon info
			targetDamage = (float)_item.weapon.damageStat / 100f;
			targetFireRate = (float)_item.weapon.firerateStat / 100f;
			targetReloadSpeed = (float)_item.weapon.reloadStat / 100f;
			targetClipsize = (float)_item.weapon.clipsizeStat / 100f;
		}
	}

	protected void Update()
	{
		//UI Effect
		damageBar.localScale = Vector2.Lerp(damageBar.localScale, new Vector2(targetDamage, 1), Time.deltaTime * barSpeed);
		fireRateBar.localScale = Vector2.Lerp(fireRateBar.localScale, new Vector2(targetFireRate, 1), Time.deltaTime * barSpeed);
		reloadTimeBar.localScale = Vector2.Lerp(reloadTimeBar.localScale, new Vector2(targetReloadSpeed, 1), Time.deltaTime * barSpeed);
		clipsizeBar.localScale = Vector2.Lerp(clipsizeBar.localScale, new Vector2(targetClipsize, 1), Time.deltaTime * barSpeed);
	}

	private void OnCurrencyUpdated()
	{
		//Display currency
		coinsText.text = DBManager.GetFunds(LoadoutList.currency_coins_name).ToString();
		gemsText.text = DBManager.GetFunds(LoadoutList.currency_gems_name).ToString();
	}
}
