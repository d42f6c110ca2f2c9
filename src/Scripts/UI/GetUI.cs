using UnityEngine;

// Hands out the UI sprites: item icons by SKU, weapon icons by index, health bars by max health
public class GetUI : MonoBehaviour
{
    public static GetUI current;

    public string[] itemSkus;
    public Sprite[] itemIcons;
    public Sprite[] weaponIcons;
    public Sprite[] healthbars;

    protected void Awake ()
    {
        current = this;
    }

    public Sprite ItemIcon (string _sku)
    {
        int index = System.Array.IndexOf(itemSkus, _sku);
        return index < 0 ? null : itemIcons[index];
    }

    public Sprite WeaponIcon (int _index)
    {
        return weaponIcons[_index];
    }

    // One bar for the standard health and one more per health upgrade
    public Sprite Healthbar (int _maxHealth)
    {
        int index = (_maxHealth - 100) / List.healtpoints_per_upgrade;
        return healthbars[Mathf.Clamp(index, 0, healthbars.Length - 1)];
    }
}
