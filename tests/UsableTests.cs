using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class UsableTests
{
    static bool Shown { get { return World.GM.UseButton.gameObject.activeSelf; } }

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
        Assert.False(Shown);

        World.Walk(player, 4.5f);
        Assert.True(Shown);
        Assert.Same(uo.Icon, gm.UseButton.GetComponent<UnityEngine.UI.Image>().sprite);
        gm.OnUseButton();
        Assert.True(player.BuffsContains(altar.effect));
        Assert.Contains(uo.SFX_OnUse, AudioSource.Heard);
        Assert.False(Shown);
    }

    [Fact]
    public void UseButtonHidesOnLeavingAndRefusesTheDead()
    {
        GameManager gm = World.Floor();
        UO_Altar altar = World.Usable<UO_Altar>(5);
        altar.effect = new Buff();
        Character player = World.Player(0);
        Engine.Frames(2);
        World.Walk(player, 4.5f);
        Assert.True(Shown);
        player.HP_cur = 0;
        gm.OnUseButton();
        Assert.False(player.BuffsContains(altar.effect));
        World.Walk(player, 0);
        Assert.False(Shown);
    }

    [Fact]
    public void J18_AltarBuffsSwitchesAndWaits()
    {
        GameManager gm = World.Floor();
        UO_Altar altar = World.Usable<UO_Altar>(5);
        altar.effect = new Buff();
        altar.timeUseOffset = 1;
        altar.disableOnUse = new[] { World.Make("Flame") };
        altar.enableOnUse = new[] { World.Make("Ash") };
        altar.enableOnUse[0].SetActive(false);
        Character player = World.Player(0);
        Engine.Frames(2);
        World.Walk(player, 4.5f);
        gm.OnUseButton();
        Assert.True(player.BuffsContains(altar.effect));
        Assert.False(altar.disableOnUse[0].activeSelf);
        Assert.True(altar.enableOnUse[0].activeSelf);
        World.Walk(player, 0);
        World.Walk(player, 4.5f);
        Assert.False(Shown);
        Engine.Frames(50);
        World.Walk(player, 0);
        World.Walk(player, 4.5f);
        Assert.True(Shown);
    }

    [Fact]
    public void J19_DoorsToggleUnlessLocked()
    {
        GameManager gm = World.Floor();
        UO_Door door = World.Usable<UO_Door>(5, false);
        door.Opened = World.Make("Opened");
        door.Closed = World.Make("Closed");
        UO_Door locked = World.Usable<UO_Door>(-5);
        locked.needKey = true;
        locked.Opened = locked.Closed = World.Make("Bars");
        Door old = World.Body<Door>("OldDoor", 20, 0, 1, true);
        old.Opened = World.Make("OldOpened");
        old.Closed = World.Make("OldClosed");
        old.UseDoorSound = new AudioClip();
        Character player = World.Player(4.5f);
        Engine.Frames(2);
        gm.OnUseButton();
        Assert.True(door.Opened.activeSelf && !door.Closed.activeSelf);
        gm.OnUseButton();
        Assert.True(!door.Opened.activeSelf && door.Closed.activeSelf);
        World.Walk(player, -4.5f);
        Assert.False(Shown);

        World.Walk(player, 19.5f);
        Assert.Same(old, gm.doorObj);
        Assert.True(Shown && old.Closed.activeSelf);
        gm.OnUseButton();
        Assert.True(old.Opened.activeSelf && !old.Closed.activeSelf);
        Assert.Contains(old.UseDoorSound, AudioSource.Heard);
        World.Walk(player, 30);
        Assert.False(Shown);
    }

    static NPC Npc(float x)
    {
        NPC npc = World.Body<NPC>("Npc", x);
        npc.gameObject.AddComponent<Controller>();
        npc.gameObject.AddComponent<SpriteRenderer>();
        return npc;
    }

    static T Talk<T>(NPC npc) where T : IUO, new()
    {
        T iuo = World.Usable<T>(npc.transform.position.x, false);
        iuo.transform.SetParent(npc.transform);
        return iuo;
    }

    [Fact]
    public void J20_DialogueOpensWithTheNpcAndClosesOnLeaving()
    {
        GameManager gm = World.Floor();
        DialogueSystem ds = Object.FindObjectOfType<DialogueSystem>();
        NPC npc = Npc(5), fighter = Npc(-5);
        fighter.atFight = true;
        Talk<UO_Dialogue>(npc);
        Talk<UO_Dialogue>(fighter);
        Character player = World.Player(4.5f);
        Engine.Frames(2);
        Assert.True(npc.GetComponent<SpriteRenderer>().flipX);
        gm.OnUseButton();
        Assert.True(ds.show);
        Assert.Same(npc, ds.target);
        World.Walk(player, 0);
        Assert.False(ds.show);
        World.Walk(player, -4.5f);
        Assert.False(Shown);
        ds.show = true;
        World.Walk(player, 4.5f);
        Assert.False(Shown);
    }

    [Fact]
    public void J21_ShopSellsToFriendsAndShopTriggerOnKey()
    {
        GameManager gm = World.Floor();
        NPC trader = Npc(5);
        Talk<UO_Shop>(trader);
        Character player = World.Player(4.5f);
        Engine.Frames(2);
        gm.OnUseButton();
        Assert.True(gm.SellWindow.activeSelf);
        gm.SellWindow.SetActive(false);
        trader.faction = c.Factions.HumanNoFriendly;
        World.Walk(player, 0);
        World.Walk(player, 4.5f);
        Assert.False(Shown);

        NPC old = Npc(20);
        ShopTrigger trigger = World.Body<ShopTrigger>("Shop", 20, 0, 1, true);
        trigger.transform.SetParent(old.transform);
        trigger.ShopButton = World.Make("ShopButton");
        World.Walk(player, 19.5f);
        Assert.True(trigger.ShopButton.activeSelf);
        Assert.False(gm.SellWindow.activeSelf);
        Engine.Press(KeyCode.JoystickButton3);
        Engine.Frame();
        Assert.True(gm.SellWindow.activeSelf);
        World.Walk(player, 30);
        Assert.False(trigger.ShopButton.activeSelf);
    }

    [Fact]
    public void J22_RandomTeleportMovesAndCoolsDown()
    {
        GameManager gm = World.Floor();
        UO_RandomTeleport a = World.Usable<UO_RandomTeleport>(5, false), b = World.Usable<UO_RandomTeleport>(15, false);
        foreach (var t in new[] { a, b })
        {
            t.gameObject.AddComponent<SpriteRenderer>();
            t.particles = World.Prefab("Flash");
        }
        Character player = World.Player(4.5f);
        Engine.Frames(2);
        gm.OnUseButton();
        Assert.Equal(new Vector3(15, 0), player.transform.position);
        Assert.False(a.Condition(player) || b.Condition(player));
        Engine.Frames(700);
        Assert.True(a.Condition(player) && b.Condition(player));

        Object.Destroy(a.gameObject);
        Object.Destroy(b.gameObject);
        Engine.Frame();
        UO_RandomTeleport lone = World.Usable<UO_RandomTeleport>(30);
        lone.gameObject.AddComponent<SpriteRenderer>();
        Engine.Frames(2);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.2f), lone.GetComponent<SpriteRenderer>().color);
        Assert.False(lone.Condition(player));
    }
}
