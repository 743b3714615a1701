using UnityEngine;
using Xunit;

public class UsableTests
{
    [Fact]
    public void J17_UseButtonShowsIconRunsOnUseAndHides()
    {
        GameManager gm = World.Floor();
        UO_Altar altar = World.Usable<UO_Altar>(5);
        UsableObject uo = altar.GetComponent<UsableObject>();
        uo.Icon = new Sprite();
        uo.SFX_OnUse = new AudioClip();
        altar.effect = new Buff();
        Character player = World.Player(0);
        Engine.Frames(2);
        Assert.False(gm.UseButton.gameObject.activeSelf);

        World.Walk(player, 4.5f);
        Assert.True(gm.UseButton.gameObject.activeSelf);
        Assert.Same(uo.Icon, gm.UseButton.GetComponent<UnityEngine.UI.Image>().sprite);
        gm.OnUseButton();
        Assert.True(player.BuffsContains(altar.effect));
        Assert.Contains(uo.SFX_OnUse, AudioSource.Heard);
        Assert.False(gm.UseButton.gameObject.activeSelf);
    }
}
