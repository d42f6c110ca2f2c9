/*
 * Holds shared UI colours, published through the static current from Start on.
 */
using UnityEngine;

public class ColorPalette : MonoBehaviour {
    public static ColorPalette current;

    public Color color_ui_friendly;
    public Color color_ui_enemy;
    public Color color_ui_default;

    protected void Start()
    {
        current = this;
    }
}
