/*
 * xUnit tests that build small scenes through the World helpers and check breakable containers,
 * mob spawners, spawn-on-destroy eggs and random mob placement. Each test starts from World.Floor,
 * whose GameManager tracks spawned mobs in mobsGo and mobsCount. Frames are stepped with
 * Engine.Frame or Engine.Frames between setup, hits and checks. The results are then read back
 * through FindObjectsOfType, PlayerPrefs and the objects' own fields.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ContainerSpawnTests
{
    /// <summary>
    /// Every chest gets the same price of 10; a parent is attached only when given, so
    /// DestroyParent can be tested.
    /// </summary>
    static Container Chest(float hp, GameObject parent = null)
    {
        Container chest = World.Box(0, hp);
        if (parent != null) chest.transform.SetParent(parent.transform);
        chest.price = 10;
        return chest;
    }

    /// <summary>
    /// Human is the default faction; the collider, Mob and AIController make up the prefab that the
    /// spawner, egg and random-mob tests instantiate.
    /// </summary>
    static GameObject MobPrefab(string name, c.Factions faction = c.Factions.Human)
    {
        GameObject prefab = World.Prefab(name);
        prefab.AddComponent<CircleCollider2D>();
        Mob mob = prefab.AddComponent<Mob>();
        mob.faction = faction;
        prefab.AddComponent<AIController>();
        return prefab;
    }

    [Fact]
    public void BreakContainer()
    {
        World.Floor();
        GameObject parent = World.Make("ChestRoot");
        Container chest = Chest(3, parent);
        chest.DestroyParent = true;
        GameObject sword = World.Prefab("Sword");
        Item swordItem = ScriptableObject.CreateInstance<Item>();
        swordItem.Icon = new Sprite();
        swordItem.Price = 1;
        swordItem.UpChance(2);
        sword.AddComponent<ItemDrop>().equipItem = swordItem;
        chest.itemsList.Add(sword);
        chest.ShowItemsSRs = new[] { World.Make("Preview").AddComponent<SpriteRenderer>() };
        chest.explRange = 2;
        chest.AttackDebuff = new Debuff();
        Creature near = World.Body<Creature>("Near", 1.5f), far = World.Body<Creature>("Far", 5);
        // After the first frame the sword shows only as the preview sprite; no ItemDrop exists
        // until the chest breaks.
        Engine.Frame();
        Assert.Empty(Object.FindObjectsOfType<ItemDrop>());
        Assert.Same(swordItem.Icon, chest.ShowItemsSRs[0].sprite);

        // A hit of 5 still takes only one point, so hp goes from 3 to 2. The chest and the main
        // camera are both expected to have moved off the origin.
        chest.SetDamage(5);
        Assert.Equal(2, chest.hp);
        Assert.NotEqual(Vector3.zero, chest.transform.position);
        Assert.NotEqual(Vector3.zero, Camera.main.transform.position);
        Engine.Frames(5);
        chest.SetDamage();
        // The position is read between the second and the third hit, and the dropped sword must
        // land exactly there.
        Vector3 at = chest.transform.position;
        chest.SetDamage();
        Engine.Frame();
        ItemDrop[] loot = Object.FindObjectsOfType<ItemDrop>();
        Assert.Equal(at, Assert.Single(loot, l => l.equipItem == swordItem).transform.position);
        // Near stands at 1.5, inside explRange 2, so it receives the AttackDebuff; Far at 5 is
        // outside the range.
        Assert.True(near.BuffsContains(chest.AttackDebuff));
        Assert.False(far.BuffsContains(chest.AttackDebuff));
        Assert.NotNull(GameObject.Find("Debris(Clone)"));
        // With DestroyParent set, the parent goes with the chest, and both are expected to compare
        // equal to null afterwards.
        Assert.True(parent == null && chest == null);
    }

    [Fact]
    public void CountersAchievementsAndMaster()
    {
        World.Floor();
        Container coffinPrefab = World.Prefab("SpawnerCoffin").AddComponent<Container>();
        coffinPrefab.hp = 1;
        coffinPrefab.itemsList = new List<GameObject>();
        coffinPrefab.DestroyedParticles = World.Prefab("Debris");
        Container hidden = Chest(1);
        hidden.hide = true;
        // Both counters start one below 50, so a single break takes each of them to 50. The
        // coffins achievement is then expected in Social.reported.
        PlayerPrefs.SetInt("coffins", 49);
        PlayerPrefs.SetInt("hiddenDesr", 49);
        Social.localUser.Authenticate(ok => { });
        Container coffin = Object.Instantiate(coffinPrefab);
        Engine.Frames(2);
        coffin.SetDamage();
        Assert.Equal(50, PlayerPrefs.GetInt("coffins"));
        Assert.True(Social.reported.ContainsKey("ACHIEVEMENT_ID_COFFINS"));

        hidden.SetDamage();
        Assert.Equal("Hidden object!", GameObject.Find("Popup(Clone)").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(50, PlayerPrefs.GetInt("hiddenDesr"));
        // miner starts unset and so reads 0; one hidden break takes it to 1.
        Assert.Equal(1, PlayerPrefs.GetInt("miner"));

        NPC master = World.Body<NPC>("Merchant", 0);
        master.gameObject.AddComponent<AIController>();
        master.gameObject.AddComponent<Rigidbody2D>().mass = 50;
        // The usable is parented to the merchant; after the attack the use button is expected to
        // be hidden.
        World.Usable<IUO>(0).transform.SetParent(master.transform);
        Container goods = Chest(1);
        goods.Master = master;
        Character player = World.Player(0.5f);
        Engine.Frames(2);
        goods.SetDamage();
        Engine.Frame();
        // Breaking goods whose Master is the merchant is expected to turn it on the player. Its
        // faction, fight flag, AI target and Rigidbody2D mass (from 50 down to 1) are all checked.
        Assert.Equal(c.Factions.HumanNoFriendly, master.faction);
        Assert.True(master.atFight);
        Assert.Same(player.transform, master.GetComponent<AIController>().target);
        Assert.Equal(1, master.GetComponent<Rigidbody2D>().mass);
        Assert.False(World.GM.UseButton.gameObject.activeSelf);
    }

    [Fact]
    public void SpawnerSpawnsWithinCapsAndKillsOnDestroy()
    {
        GameManager gm = World.Floor();
        Spawner spawner = World.Make("Spawner", 3).AddComponent<Spawner>();
        GameObject prefab = MobPrefab("Rat");
        prefab.GetComponent<Mob>().HP_max = 10;
        spawner.mobs = new[] { prefab };
        spawner.timer = 0.1f;
        spawner.range = 1;
        spawner.spawnChance = 1;
        spawner.maxCreatures_OneTime = 2;
        spawner.maxCreatures_All = 3;
        spawner.killAllOnDestroy = true;
        // The player starts at 30, far from the spawner at 3, and ten frames at that distance are
        // expected to spawn nothing.
        Character player = World.Player(30);
        Engine.Frames(10);
        Assert.Empty(Object.FindObjectsOfType<Mob>());
        player.transform.position = Vector3.zero;
        // Filling mobsGo with 35 tracked objects makes the floor look crowded, and the spawner is
        // expected to hold off even with the player beside it.
        for (int i = 0; i < 35; i++) gm.mobsGo.Add(World.Make("Tracked"));
        Engine.Frames(10);
        Assert.Empty(Object.FindObjectsOfType<Mob>());
        gm.mobsGo.Clear();
        Engine.Frames(30);
        Mob[] mobs = Object.FindObjectsOfType<Mob>();
        // Only maxCreatures_OneTime, which is 2, may be alive at once. Each mob is expected at 7
        // of its 10 HP and within 1.5 of the spawner, whose range is 1.
        Assert.Equal(2, mobs.Length);
        Assert.All(mobs, m => Assert.Equal(7, m.HP_cur, 3));
        Assert.All(mobs, m => Assert.True(Vector2.Distance(m.transform.position, spawner.transform.position) <= 1.5f));
        Assert.Equal(2, gm.mobsCount);

        // Killing one lets a third spawn, which reaches maxCreatures_All of 3. After the second
        // kill nothing replaces it, so one mob remains.
        mobs[0].SetDamage(100);
        Engine.Frames(30);
        Assert.Equal(2, Object.FindObjectsOfType<Mob>().Length);
        mobs[1].SetDamage(100);
        Engine.Frames(30);
        Assert.Single(Object.FindObjectsOfType<Mob>());
        Assert.Equal(1, gm.mobsCount);

        // killAllOnDestroy removes the last mob, and the GameManager's list and count are expected
        // to empty with it.
        Object.Destroy(spawner.gameObject);
        Engine.Frames(2);
        Assert.Empty(Object.FindObjectsOfType<Mob>());
        Assert.Empty(gm.mobsGo);
        Assert.Equal(0, gm.mobsCount);
    }

    [Fact]
    public void SpawnOnDestroyRevealsHiddenMobs()
    {
        GameManager gm = World.Floor();
        gm.mobsGo.Add(World.Make("Tracked"));
        SpawnOnDestroy egg = World.Make("Egg").AddComponent<SpawnOnDestroy>();
        egg.obj = new[] { MobPrefab("Spider") };
        egg.minMobsCount = 2;
        egg.maxMobsCount = 3;
        egg.range = 1;
        Engine.Frames(2);
        // While the egg exists it spawns nothing.
        Assert.Empty(Object.FindObjectsOfType<Mob>());

        Object.Destroy(egg.gameObject);
        Engine.Frame();
        // The two spawned mobs join the one tracked object already in mobsGo, so its count is 1 +
        // 2 = 3. mobsCount counts only the spawned pair.
        Assert.Equal(2, Object.FindObjectsOfType<Mob>().Length);
        Assert.Equal(3, gm.mobsGo.Count);
        Assert.Equal(2, gm.mobsCount);
    }

    [Fact]
    public void RandomMobSpawnsTheFloorsMobForThePlayer()
    {
        // Each floor is paired with the index of the mob list expected for it; the two boss floors
        // use the catacombs and prison lists.
        string[] floors = { "floor_catacombs", "floor_crypt", "floor_prison", "floor_tomb", "floor_waterDung", "floor_ruins", "floor_catacombsBoss", "floor_prisonBoss" };
        int[] lists = { 0, 1, 2, 3, 4, 5, 0, 2 };
        GameManager gm = World.Floor();
        Character player = World.Player(3);
        // With realDeep at 10, each mob's lvl is expected to land between 9 and 13.
        PlayerPrefs.SetInt("realDeep", 10);
        GameObject[] prefabs = Enumerable.Range(0, 6).Select(i => MobPrefab("Mob" + i)).ToArray();
        Engine.Frame();
        for (int f = 0; f < floors.Length; f++)
        {
            RandomMob place = World.Make("Place").AddComponent<RandomMob>();
            place.catacombsMobs = new List<GameObject> { prefabs[0] };
            place.cryptMobs = new List<GameObject> { prefabs[1] };
            place.prisonMobs = new List<GameObject> { prefabs[2] };
            place.tombMobs = new List<GameObject> { prefabs[3] };
            place.waterDungMobs = new List<GameObject> { prefabs[4] };
            place.ruinsMobs = new List<GameObject> { prefabs[5] };
            place.next = floors[f];
            place.Init();
            Engine.Frame();
            // The place removes itself once its mob is made.
            Assert.True(place == null);
            // mobsGo gains one entry per place, in order, so the f-th entry belongs to this floor.
            GameObject mob = gm.mobsGo[f];
            Assert.Equal("Mob" + lists[f] + "(Clone)", mob.name);
            Assert.InRange(mob.GetComponent<Mob>().lvl, 9, 13);
            Assert.Same(player.transform, mob.GetComponent<AIController>().target);
        }
        Assert.Equal(floors.Length, gm.mobsCount);
    }
}
