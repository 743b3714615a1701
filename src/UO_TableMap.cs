/*
 * A map table that, when used, clears the minimap fog and opens the fullscreen world map through
 * the UI_RightTopBar found under the game controller.
 */
using UnityEngine;

public class UO_TableMap : IUO
{
    UI_RightTopBar bar;

    public override void Initialize()
    {
        bar = GameObject.FindGameObjectWithTag("GameController").GetComponentInChildren<UI_RightTopBar>();
    }

    public override void OnUse()
    {
        bar.ClearMapFog();
        bar.ShowMapScreen(true);
    }
}
