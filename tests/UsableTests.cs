/*
 * xUnit tests drive each kind of usable object on a small floor that World builds. Each test
 * places a trigger object and moves the player into or out of its reach with World.Walk or Reach.
 * It then presses the use button through GameManager.OnUseButton and checks what became visible,
 * active or stored. Engine.Frames and Engine.Frame let game time pass between steps. Every test
 * starts with World.Floor, which also sets the World.GM that Shown reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class UsableTests
{
    /// <summary>
    /// True while the shared use button is active; it reads World.GM, so it is only meaningful
    /// after World.Floor has run in the current test.
    /// </summary>
    static bool Shown { get { return World.GM.UseButton.gameObject.activeSelf; } }

    /// <summary>
    /// The altar's trigger has radius 1 and the player body has radius 0.5. At x 4.5 the gap of 0.5
    /// is under their 1.5 sum, so the button appears; at x 0 the gap of 5 keeps it hidden.
    /// </summary>
    [Fact]
    public void UseButtonShowsIconRunsOnUseAndHides()
    {
        GameManager gm = World.Floor();
        UO_Altar altar = World.Usable<UO_Altar>(5);
        UsableObject uo = altar.GetComponent<UsableObject>();
        uo.Icon = new Sprite();
        uo.SFX_OnUse = new AudioClip();
        altar.effect = new Buff();
        Character player = World.Player(0);
        // After two frames with the player at 0, out of reach, the button must still be hidden.
        Engine.Frames(2);
        Assert.False(Shown);

        World.Walk(player, 4.5f);
        Assert.True(Shown);
        Assert.Same(uo.Icon, gm.UseButton.GetComponent<UnityEngine.UI.Image>().sprite);
        // Using the altar must add its buff, play its sound and hide the button, since Usable
        // leaves disableButtonOnUse at true.
        gm.OnUseButton();
        Assert.True(player.BuffsContains(altar.effect));
        Assert.Contains(uo.SFX_OnUse, AudioSource.Heard);
        Assert.False(Shown);
        // The player leaves and comes back into reach. With HP_cur set to 0, a fresh effect must
        // then not be applied.
        World.Walk(player, 0);
        Assert.False(Shown);
        World.Walk(player, 4.5f);
        player.HP_cur = 0;
        altar.effect = new Buff();
        gm.OnUseButton();
        Assert.False(player.BuffsContains(altar.effect));
    }

    /// <summary>
    /// Places a player at 0 and runs two frames, then walks to x minus 0.5. This puts the
    /// 0.5-radius body inside a radius-1 trigger centred at x, so Reach(5) leaves the player at
    /// 4.5.
    /// </summary>
    static Character Reach(float x)
    {
        Character player = World.Player(0);
        Engine.Frames(2);
        World.Walk(player, x - 0.5f);
        return player;
    }

    [Fact]
    public void StairsSaveAndMoveOn()
    {
        // Each row gives the location and the starting curDeep and Endless values. Then come the
        // expected requested scene, the PlayerPrefs key that must read 1 (clearsList when null),
        // the expected curDeep and realDeep, and whether boss music plays. For example, catacombs
        // at floor 5 with Endless 0 must load floor_catacombsBoss with curDeep 1 and realDeep 0.
        // The same floor with Endless 1 must stay on floor_catacombs and go to curDeep 6.
        var cases = new (Locations loc, int floor, int endless, string scene, string key, int deep, int realDeep, bool boss)[]
        {
            (Locations.tutorial, 1, 0, "floor_catacombs", "tutorialComplete", 1, 1, false),
            (Locations.catacombs, 2, 0, "floor_catacombs", null, 3, 1, false),
            (Locations.catacombs, 5, 0, "floor_catacombsBoss", "catacombsBoss", 1, 0, true),
            (Locations.catacombs, 5, 1, "floor_catacombs", null, 6, 1, false),
            (Locations.crypt, 3, 0, "floor_crypt", null, 4, 1, false),
            (Locations.catacombsBoss, 1, 0, "floor_prison", "catacombsEndless", 1, 1, false),
            (Locations.prison, 5, 0, "floor_prisonBoss", "prisonBoss", 1, 0, true),
            (Locations.prisonBoss, 1, 0, "floor_waterDung", "tomb", 1, 1, false),
            (Locations.tomb, 2, 0, "floor_tomb", null, 3, 1, false),
            (Locations.waterDung, 5, 0, "floor_waterDungBoss", "waterDungBoss", 1, 0, true),
            (Locations.waterDungBoss, 1, 0, "floor_ruins", "ruins", 1, 1, false),
            (Locations.ruins, 5, 0, "floor_ruins", "altarOfLight", 6, 0, false),
            (Locations._shop, 3, 0, "floor_prison", null, 3, 0, false),
            (Locations._treasury, 3, 0, "floor_prison", null, 3, 1, false),
        };
        foreach (var k in cases)
        {
            // The floor is rebuilt for every row before that row's prefs are set.
            GameManager gm = World.Floor();
            // The local user is authenticated with an empty callback; every row but the shop one
            // then expects an entry in Social.reported.
            Social.localUser.Authenticate(ok => { });
            // Only the shop row adds a box at x 20 and a mob count of 1; for it the key check
            // expects 0 and no reported achievement.
            bool full = k.loc == Locations._shop;
            if (full)
            {
                World.Make("Box", 20).AddComponent<Container>().itemsList = new List<GameObject>();
                gm.mobsCount = 1;
            }
            PlayerPrefs.SetInt("curDeep", k.floor);
            PlayerPrefs.SetInt("Endless", k.endless);
            // loc is set to floor_prison, the scene the shop and treasury rows expect to be
            // requested.
            PlayerPrefs.SetString("loc", "floor_prison");
            gm.location = k.loc;
            World.Usable<UO_Stairs>(5);
            Reach(5);
            gm.OnUseButton();
            Assert.Equal(k.scene, SceneManager.requestedScene);
            Assert.Equal(k.deep, PlayerPrefs.GetInt("curDeep"));
            Assert.Equal(k.realDeep, PlayerPrefs.GetInt("realDeep"));
            Assert.Equal(full ? 0 : 1, PlayerPrefs.GetInt(k.key ?? "clearsList"));
            Assert.Equal(!full, Social.reported.ContainsKey("ACHIEVEMENT_ID_PLACEHOLDER"));
            // Boss music is read from the MusicController that World.Floor attached.
            Assert.Equal(k.boss, Object.FindObjectOfType<MusicController>().state == MusicController.MUSIC_STATE.BOSS);
        }
    }

    /// <summary>
    /// The map table and the first tutorial table keep the button on use. The random table has an
    /// empty tutorialID and a one-entry list, so tutorial_move is the only ID it can take.
    /// </summary>
    [Fact]
    public void TablesOpenTheMapAndShowHelp()
    {
        GameManager gm = World.Floor();
        UI_RightTopBar bar = World.Bar();
        PlayerPrefs.SetInt("bld_map", 1);
        World.Usable<UO_TableMap>(5, false);
        UO_TableTutorial tutorial = World.Usable<UO_TableTutorial>(10, false), random = World.Usable<UO_TableTutorial>(20);
        tutorial.tutorialID = "tutorial_use";
        random.tutorialID = "";
        random.randomTutorials = new[] { "tutorial_move" };
        Reach(5);
        gm.OnUseButton();
        // Using the map table must show the full map, hide the fog object and switch the screen
        // state to WORLD_MAP.
        Assert.True(bar.MapFullscreen.activeSelf);
        Assert.False(bar.FOW_go.activeSelf);
        Assert.Equal(GameManager.ScreenStates.WORLD_MAP, gm.screenState);
        Assert.Equal("tutorial_move", random.tutorialID);
        // The player is the only Character, so FindObjectOfType returns it; at 9.5 it reaches the
        // tutorial table, whose use must write help text.
        World.Walk(Object.FindObjectOfType<Character>(), 9.5f);
        gm.OnUseButton();
        Assert.Equal("Stand at an object and press the use button", gm.HelpText.text);
    }

    /// <summary>
    /// The lit torch has activateChance 1 and the unlit one has 0. Both share one Item, as
    /// torchItem and as the equipItem of their drop prefab.
    /// </summary>
    [Fact]
    public void TorchDropsOrLights()
    {
        GameManager gm = World.Floor();
        Item torchItem = ScriptableObject.CreateInstance<Item>();
        UO_Torch lit = World.Usable<UO_Torch>(5), unlit = World.Usable<UO_Torch>(10, false);
        lit.activateChance = 1;
        unlit.activateChance = 0;
        foreach (UO_Torch t in new[] { lit, unlit })
        {
            // activeTorch is a Fire child of each torch, so its activeSelf tells whether that
            // torch burns.
            t.activeTorch = World.Make("Fire", 0, 0, t.gameObject);
            t.torchDrop = World.Prefab("TorchDrop");
            t.torchDrop.AddComponent<ItemDrop>().equipItem = t.torchItem = torchItem;
        }
        Character player = Reach(5);
        // Using the lit torch must put out its fire and leave one ItemDrop in the scene.
        gm.OnUseButton();
        Assert.False(lit.activeTorch.activeSelf);
        Assert.Single(Object.FindObjectsOfType<ItemDrop>());
        // With an empty inventory, the unlit torch must not offer the button.
        World.Walk(player, 9.5f);
        Assert.False(Shown);
        player.inventory.Add(torchItem);
        // After taking the item the player leaves and returns, so reach is checked again with the
        // torch in the inventory.
        World.Walk(player, 0);
        World.Walk(player, 9.5f);
        // Lighting must use up the item and show a popup made from the Popup prefab.
        gm.OnUseButton();
        Assert.True(unlit.activeTorch.activeSelf);
        Assert.Empty(player.inventory);
        Assert.Equal("The torch is lit", GameObject.Find("Popup(Clone)").GetComponent<UnityEngine.UI.Text>().text);
    }

    /// <summary>
    /// timeUseOffset is 1. Leaving and re-entering right after use must keep the button hidden, and
    /// after 50 more frames the same walk must show it again.
    /// </summary>
    [Fact]
    public void AltarBuffsSwitchesAndWaits()
    {
        GameManager gm = World.Floor();
        UO_Altar altar = World.Usable<UO_Altar>(5);
        altar.effect = new Buff();
        altar.timeUseOffset = 1;
        // The use must switch one object off and switch on another that starts inactive.
        altar.disableOnUse = new[] { World.Make("Flame") };
        altar.enableOnUse = new[] { World.Make("Ash") };
        altar.enableOnUse[0].SetActive(false);
        Character player = Reach(5);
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

    /// <summary>
    /// The plain door keeps the button on use, so it can be toggled twice without leaving. The
    /// locked door needs a key the player never holds, so it offers no button.
    /// </summary>
    [Fact]
    public void DoorsToggleUnlessLocked()
    {
        GameManager gm = World.Floor();
        UO_Door door = World.Usable<UO_Door>(5, false);
        door.Opened = World.Make("Opened");
        door.Closed = World.Make("Closed");
        UO_Door locked = World.Usable<UO_Door>(-5);
        locked.needKey = true;
        // On the locked door, Opened and Closed are the same Bars object.
        locked.Opened = locked.Closed = World.Make("Bars");
        // The Door type is a plain trigger body with no UsableObject. Reaching it must still store
        // it in gm.doorObj and show the button.
        Door old = World.Body<Door>("OldDoor", 20, 0, 1, true);
        old.Opened = World.Make("OldOpened");
        old.Closed = World.Make("OldClosed");
        old.UseDoorSound = new AudioClip();
        Character player = Reach(5);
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
        // At x 30 the player is clear of every trigger, so the button must go.
        World.Walk(player, 30);
        Assert.False(Shown);
    }

    /// <summary>
    /// Builds an NPC with a solid 0.5-radius body, a Controller and the SpriteRenderer whose flipX
    /// the dialogue test reads.
    /// </summary>
    static NPC Npc(float x)
    {
        NPC npc = World.Body<NPC>("Npc", x);
        npc.gameObject.AddComponent<Controller>();
        npc.gameObject.AddComponent<SpriteRenderer>();
        return npc;
    }

    /// <summary>
    /// Places a usable of type T at the NPC's x, with the button kept on use, and parents it to
    /// that NPC.
    /// </summary>
    static T Talk<T>(NPC npc) where T : IUO, new()
    {
        T iuo = World.Usable<T>(npc.transform.position.x, false);
        iuo.transform.SetParent(npc.transform);
        return iuo;
    }

    /// <summary>
    /// The fighter is marked atFight, and the player standing beside it must get no button.
    /// </summary>
    [Fact]
    public void DialogueOpensWithTheNpcAndClosesOnLeaving()
    {
        GameManager gm = World.Floor();
        DialogueSystem ds = Object.FindObjectOfType<DialogueSystem>();
        NPC npc = Npc(5), fighter = Npc(-5);
        fighter.atFight = true;
        Talk<UO_Dialogue>(npc);
        Talk<UO_Dialogue>(fighter);
        Character player = Reach(5);
        // Merely entering the NPC's reach must already set flipX on its sprite.
        Assert.True(npc.GetComponent<SpriteRenderer>().flipX);
        gm.OnUseButton();
        Assert.True(ds.show);
        Assert.Same(npc, ds.target);
        // Walking out of reach must close the open dialogue.
        World.Walk(player, 0);
        Assert.False(ds.show);
        World.Walk(player, -4.5f);
        Assert.False(Shown);
    }

    [Fact]
    public void ShopSellsToFriendsAndShopTriggerOnKey()
    {
        GameManager gm = World.Floor();
        NPC trader = Npc(5);
        Talk<UO_Shop>(trader);
        Character player = Reach(5);
        gm.OnUseButton();
        Assert.True(gm.SellWindow.activeSelf);
        gm.SellWindow.SetActive(false);
        // Turning the trader to HumanNoFriendly and re-entering must hide the button.
        trader.faction = c.Factions.HumanNoFriendly;
        World.Walk(player, 0);
        World.Walk(player, 4.5f);
        Assert.False(Shown);

        NPC old = Npc(20);
        // The ShopTrigger is a radius-1 trigger parented to the second NPC, and it shows its own
        // ShopButton rather than the use button. The sell window opens only after JoystickButton3
        // is pressed and a frame runs.
        ShopTrigger trigger = World.Body<ShopTrigger>("Shop", 20, 0, 1, true);
        trigger.transform.SetParent(old.transform);
        trigger.ShopButton = World.Make("ShopButton");
        World.Walk(player, 19.5f);
        Assert.True(trigger.ShopButton.activeSelf);
        Assert.False(gm.SellWindow.activeSelf);
        Engine.Press(KeyCode.JoystickButton3);
        Engine.Frame();
        Assert.True(gm.SellWindow.activeSelf);
        // Leaving the trigger must hide ShopButton again.
        World.Walk(player, 30);
        Assert.False(trigger.ShopButton.activeSelf);
    }

    /// <summary>
    /// With teleports at 5 and 15, using the one at 5 must move the player to (15, 0). After that
    /// neither passes Condition until 700 frames have run.
    /// </summary>
    [Fact]
    public void RandomTeleportMovesAndCoolsDown()
    {
        GameManager gm = World.Floor();
        UO_RandomTeleport a = World.Usable<UO_RandomTeleport>(5, false), b = World.Usable<UO_RandomTeleport>(15, false);
        foreach (var t in new[] { a, b })
        {
            t.gameObject.AddComponent<SpriteRenderer>();
            t.particles = World.Prefab("Flash");
        }
        Character player = Reach(5);
        gm.OnUseButton();
        Assert.Equal(new Vector3(15, 0), player.transform.position);
        Assert.False(a.Condition(player) || b.Condition(player));
        Engine.Frames(700);
        Assert.True(a.Condition(player) && b.Condition(player));

        // Unity's Object.Destroy takes effect at the end of a frame, so a frame runs before the
        // lone teleport is made.
        Object.Destroy(a.gameObject);
        Object.Destroy(b.gameObject);
        Engine.Frame();
        UO_RandomTeleport lone = World.Usable<UO_RandomTeleport>(30);
        lone.gameObject.AddComponent<SpriteRenderer>();
        Engine.Frames(2);
        // A teleport with no partner must set its sprite to this colour and fail Condition.
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.2f), lone.GetComponent<SpriteRenderer>().color);
        Assert.False(lone.Condition(player));
    }
}
