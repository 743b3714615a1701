/*
 * xUnit tests for traps, zones and area effects. Zone puts a body with the given component in the
 * scene, and victims and containers are placed around it with World.Body and World.Box. Because
 * deltaTime is fixedDeltaTime, each Engine frame is 0.02 s; the frame counts below turn cooldowns
 * and timers into numbers of frames. For example, 50 frames make one second.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrapTests
{
    /// <summary>
    /// The body is named after the type and takes the given radius, 1 by default. It is passed the
    /// same true flag as the other zone bodies here.
    /// </summary>
    static T Zone<T>(float radius = 1) where T : Component, new()
    {
        return World.Body<T>(typeof(T).Name, 0, 0, radius, true);
    }

    [Fact]
    public void TrapArrowFiresOnePooledArrowPerPosition()
    {
        World.Floor();
        TrapArrow trap = World.Make("Trap").AddComponent<TrapArrow>();
        trap.Arrow = World.Prefab("Arrow");
        trap.timeOffset = 0.1f;
        trap.arrowPositions = new[] { World.Make("Left", -1, 2).transform, World.Make("Right", 1, 2).transform };
        trap.arrowPositions[1].rotation = Quaternion.AngleAxis(90, Vector3.forward);
        Engine.Frames(2);
        GameObject[] arrows = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Arrow(Clone)").Select(t => t.gameObject).ToArray();
        Assert.Equal(2, arrows.Length);
        // AngleAxis(90, forward) gives a z part of sin 45° ≈ 0.71, so the arrow from the Right
        // point keeps that turn.
        Assert.Contains(arrows, a => a.transform.position.x == 1 && a.transform.rotation.z != 0);
        // Six more frames bring the total past the 0.1 s timeOffset, so a second volley adds two
        // more arrows.
        Engine.Frames(6);
        Assert.Equal(4, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Arrow(Clone)"));
    }

    [Fact]
    public void TrapDamageContinusHitsOncePerCooldown()
    {
        World.Floor();
        TrapDamageContinus trap = Zone<TrapDamageContinus>();
        trap.damage = 1;
        Creature victim = World.Body<Creature>("Victim", 0.5f);
        // 51 frames are 1.02 s, and one point per cooldown is expected to leave the victim between
        // 4 and 6 HP.
        Engine.Frames(51);
        Assert.InRange(victim.HP_cur, 4, 6);
        victim.transform.position = new Vector3(9, 0);
        Container box = World.Box(0, 5);
        Engine.Frames(30);
        // Over 30 frames, or 0.6 s, the box from World.Box with 5 hp is expected to drop to
        // between 2 and 4.
        Assert.InRange(box.hp, 2, 4);
    }

    [Fact]
    public void TrapEnableDisableKeepsTheSchedule()
    {
        World.Floor();
        // Time.time is already 2 s (100 × 0.02) when the trap is made, so the check covers a
        // schedule started late.
        Engine.Frames(100);
        TrapEnableDisable trap = World.Make("Trap").AddComponent<TrapEnableDisable>();
        trap.ActivatedGo = World.Make("Spikes");
        trap.timeEnabled = 0.1f;
        trap.timeDisabled = 0.2f;
        var states = new List<bool>();
        for (int i = 0; i < 33; i++)
        {
            Engine.Frame();
            states.Add(trap.ActivatedGo.activeSelf);
        }
        // timeDisabled 0.2 s is ten frames, so ten of the first eleven samples are off. The next
        // five, which are timeEnabled 0.1 s, are on, and sample 17 is off again.
        Assert.Equal(10, states.Take(11).Count(s => !s));
        Assert.Equal(5, states.Skip(11).Take(5).Count(s => s));
        Assert.False(states[17]);
    }

    [Fact]
    public void TrapRuneBurstsAfterTheFade()
    {
        World.Floor();
        PlayerPrefs.SetInt("realDeep", 5);
        TrapRune rune = Zone<TrapRune>(0.3f);
        rune.gameObject.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0);
        rune.activateSpeed = 10;
        rune.damage = 2;
        rune.radius = 2;
        rune.targets = -1;
        rune.DestroyParticles = World.Prefab("Sparks");
        rune.effects = new List<Debuff> { new Debuff(), new Debuff() };
        Creature victim = World.Body<Creature>("Victim", 0.5f);
        Container box = World.Box(-1.5f, 5);
        Engine.Frames(3);
        // Three frames into the fade driven by activateSpeed the rune still exists; by nine frames
        // it has burst and gone.
        Assert.True(rune);
        Engine.Frames(6);
        Assert.False(rune);
        // Damage 2 at realDeep 5 is expected to leave the victim with between 2 and 4 HP and with
        // every effect applied. The box at -1.5, inside radius 2, loses one point.
        Assert.InRange(victim.HP_cur, 2, 4);
        Assert.True(rune.effects.TrueForAll(victim.BuffsContains));
        Assert.Equal(4, box.hp);
    }

    [Fact]
    public void TrapTeleportMovesToAnotherRuneOrHurts()
    {
        foreach (bool alone in new[] { false, true })
        {
            World.Floor();
            TrapTeleport rune = Zone<TrapTeleport>(0.3f);
            if (!alone) foreach (float x in new[] { 20f, 40f }) World.Body<TrapTeleport>("Other", x, 0, 0.3f, true);
            foreach (TrapTeleport t in Object.FindObjectsOfType<TrapTeleport>())
            {
                t.gameObject.AddComponent<SpriteRenderer>().color = Color.white;
                t.targets = -1;
                t.DestroyParticles = t.UseParticles = World.Prefab("Sparks");
            }
            Creature victim = World.Body<Creature>("Victim", 0.5f), second = World.Body<Creature>("Second", 0, 0.5f);
            Container box = World.Box(-0.5f, 5);
            Engine.Frames(3);
            Assert.False(rune);
            // With other runes present, both creatures are expected to end up at the same spot,
            // unhurt, and the box is untouched. Alone, the victim stays at 0.5 and ends at -5 HP,
            // and the box loses one point.
            Assert.Equal(alone ? new Vector3(0.5f, 0) : second.transform.position, victim.transform.position);
            Assert.Equal(alone ? -5 : 10, victim.HP_cur);
            Assert.Equal(alone ? 4 : 5, box.hp);
            // One of the two other runes is used up, and the victim does not stand on the one
            // left.
            if (!alone) Assert.NotEqual(victim.transform.position, Assert.Single(Object.FindObjectsOfType<TrapTeleport>()).transform.position);
        }
    }

    [Fact]
    public void DeBuffZoneAffectsOtherFactionsInside()
    {
        World.Floor();
        DeBuffZone zone = Zone<DeBuffZone>();
        zone.parentFaction = c.Factions.neutral;
        Debuff shared = new Debuff();
        zone.effect = shared;
        zone.removeOnExit = true;
        zone.Init();
        Creature human = World.Body<Creature>("Human", 0.5f), ally = World.Body<Creature>("Ally", -0.5f);
        ally.faction = c.Factions.neutral;
        Engine.Frames(2);
        // Init is expected to give the zone its own copy of the effect, so shared itself is never
        // applied.
        Assert.NotSame(shared, zone.effect);
        Assert.True(human.BuffsContains(zone.effect));
        // The ally shares the zone's parentFaction, neutral, so it is left alone.
        Assert.False(ally.BuffsContains(zone.effect));
        World.Walk(human, 5);
        // With removeOnExit, walking 5 away strips the effect.
        Assert.False(human.BuffsContains(zone.effect));
        World.Walk(human, 1);
        // The human is walked back inside before the zone is destroyed, so the last check covers
        // removal on destroy.
        Object.Destroy(zone.gameObject);
        Engine.Frame();
        Assert.False(human.BuffsContains(zone.effect));
    }

    [Fact]
    public void PoisonTriggerPoisonsOnceByClass()
    {
        foreach (bool defaults in new[] { true, false })
        {
            World.Floor();
            PoisonTrigger cloud = Zone<PoisonTrigger>();
            cloud.AttackDebuff = new Debuff();
            cloud.Init(5, 1, defaults);
            Character player = World.Player(0.5f);
            Mob rat = World.Body<Mob>("Rat", -0.5f);
            World.Body<NPC>("Guard", 0, 0.5f);
            Engine.Frames(10);
            player.RemoveEffect(cloud.AttackDebuff);
            // RemoveEffect must clear the player's poison at once.
            Assert.False(player.BuffsContains(cloud.AttackDebuff));
            // The rat is expected to be poisoned only when Init's third argument is true.
            Assert.Equal(defaults, rat.BuffsContains(cloud.AttackDebuff));
        }
    }

    [Fact]
    public void HealthAndManaRegenInside()
    {
        World.Floor();
        Zone<HealthRegen>().speed = 5;
        World.Body<ManaRegen>("Mana", 0, 0, 1, true).speed = 2;
        Creature c = World.Body<Creature>("Hurt", 0.5f);
        Engine.Frame();
        c.SetDamage(2);
        Engine.Frames(50);
        // In 50 frames, or 1 s, HealthRegen at speed 5 is expected to restore the 2 lost HP up to
        // 10. ManaRegen at speed 2 is expected to bring ST_cur to 2, to one decimal.
        Assert.Equal(10, c.HP_cur);
        Assert.Equal(2, c.ST_cur, 1);
    }

    [Fact]
    public void RayParticleDamageHitsCreaturesAndContainers()
    {
        World.Floor();
        RayParticleDamage ray = World.Make("Ray").AddComponent<RayParticleDamage>();
        ray.damage = 4;
        Creature c = World.Body<Creature>("Hit", 3);
        Container box = World.Box(5, 5);
        Engine.Frame();
        // The particle callback is sent by name. Damage 4 takes the creature from 10 to 6, while
        // the container loses only one point.
        ray.SendMessage("OnParticleCollision", c.gameObject);
        ray.SendMessage("OnParticleCollision", box.gameObject);
        Assert.Equal(6, c.HP_cur);
        Assert.Equal(4, box.hp);
    }

    [Fact]
    public void PaladinHummerFliesHurtsAndReturns()
    {
        World.Floor();
        BossAI_Paladin boss = World.Make("Paladin").AddComponent<BossAI_Paladin>();
        boss.hummerThrown = true;
        PaladinHummer hammer = Zone<PaladinHummer>(0.5f);
        hammer.gameObject.AddComponent<Rigidbody2D>();
        hammer.hummer = World.Make("Head", 0, 0, hammer.gameObject).transform;
        hammer.parent = boss.transform;
        hammer.targetFaction = c.Factions.Human;
        hammer.timeToActive = 1;
        hammer.follow = true;
        Character player = World.Player(2.5f);
        player.HP_max = 100;
        Creature friend = World.Body<Creature>("Friend", 0, 1);
        friend.faction = c.Factions.neutral;
        Container box = World.Box(0, 5);
        box.transform.position = new Vector3(0, -1.2f);
        // The hammer is off for the first frame and switched back on once the boss, targets and
        // box are in place.
        hammer.gameObject.SetActive(false);
        Engine.Frame();
        hammer.gameObject.SetActive(true);
        Engine.Frames(45);
        Assert.True(hammer.transform.position.x > 1);
        // The player is expected at 100 - 3 - 0.5 × 2 = 96 HP, to three decimals. The neutral
        // friend keeps 10, as only targetFaction Human is hit.
        Assert.Equal(100 - 3 - 0.5f * 2, player.HP_cur, 3);
        Assert.Equal(10, friend.HP_cur);
        Assert.True(box.hp < 5);
        // In thirty more frames the hammer is expected to return, switch itself off and clear the
        // boss's hummerThrown.
        Engine.Frames(30);
        Assert.False(hammer.gameObject.activeSelf);
        Assert.False(boss.hummerThrown);
    }

    [Fact]
    public void RandomSpriteAndPlatformTool()
    {
        World.Floor();
        RandomSprite random = World.Make("Pot").AddComponent<RandomSprite>();
        World.Make("Body", 0, 0, random.gameObject).AddComponent<SpriteRenderer>();
        random.spriteList = new[] { new Sprite(), new Sprite(), new Sprite() };
        random.randomOnEnable = true;
        PlatformTool desktop = World.Make("Desktop").AddComponent<PlatformTool>(), android = World.Make("Android").AddComponent<PlatformTool>();
        android.Android = true;
        Engine.Frame();
        var seen = new HashSet<Sprite>();
        for (int i = 0; i < 10; i++)
        {
            seen.Add(random.GetComponentInChildren<SpriteRenderer>().sprite);
            random.gameObject.SetActive(false);
            random.gameObject.SetActive(true);
        }
        // With randomOnEnable, ten re-enables show more than one sprite, all taken from
        // spriteList.
        Assert.True(seen.Count > 1 && seen.IsSubsetOf(random.spriteList));
        // With Android left false the object is switched off on this run; with Android set it
        // stays on.
        Assert.False(desktop.gameObject.activeSelf);
        Assert.True(android.gameObject.activeSelf);
    }
}
