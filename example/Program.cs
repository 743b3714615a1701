// The start: does the engine's part for one floor. It builds the floor in code as its scene would
// hold it, runs frames through the stand-in's loop, and prints what the game's classes did.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Makes a root object at (x, 0), or a child of parent. SetParent keeps the world position, so
    /// a child made at x still sits at x in world space.
    /// </summary>
    static GameObject Make(string name, float x, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, 0);
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    /// <summary>
    /// Built like any other object, then marked as a prefab. It stays out of the scene, gets no
    /// messages and is not found by the Find calls, so only its Instantiate copies take part.
    /// </summary>
    static GameObject Prefab(string name)
    {
        GameObject go = Make(name, 0);
        Engine.Prefab(go);
        return go;
    }

    /// <summary>
    /// Gives the usable object a trigger collider so the player's collider can overlap it, adds a
    /// UsableObject, and returns the added T component.
    /// </summary>
    static T Usable<T>(string name, float x) where T : IUO, new()
    {
        GameObject go = Make(name, x);
        go.AddComponent<CircleCollider2D>().isTrigger = true;
        go.AddComponent<UsableObject>().disableButtonOnUse = false;
        return go.AddComponent<T>();
    }

    static void Walk(Rigidbody2D player, float x)
    {
        // Moves the player right at 5 units per second, one Frame at a time, until x is reached.
        // It then stops the player and runs one more frame at rest. A target at or left of the
        // player runs no moving frame.
        player.velocity = new Vector2(5, 0);
        while (player.transform.position.x < x) Engine.Frame();
        player.velocity = Vector2.zero;
        Engine.Frame();
    }

    static void Main()
    {
        // Seed 1 makes Random give the same numbers on every run. Reset also empties PlayerPrefs,
        // so the saved floor must be written after it.
        Engine.Reset(1);
        // A saved run: the player is on floor 2 of the catacombs.
        PlayerPrefs.SetInt("curDeep", 2);

        // Nothing built here gets Awake, OnEnable or Start before the first Engine.Frame, so every
        // reference can be wired first. The tag lets FindGameObjectWithTag reach this object.
        GameObject gc = Make("GameController", 0);
        gc.tag = "GameController";
        GameManager gm = gc.AddComponent<GameManager>();
        gm.location = Locations.catacombs;
        gm.UseButton = Make("UseButton", 0, gc.transform).AddComponent<Button>();
        gm.UseButton.gameObject.AddComponent<Image>();
        // Starts hidden; the prints after each walk read activeSelf to show whether the game
        // turned it on.
        gm.UseButton.gameObject.SetActive(false);
        gc.AddComponent<SFXController>();
        gc.AddComponent<MusicController>();
        gc.AddComponent<AudioSource>();
        gc.AddComponent<PopupTextManager>().PopupTextPrefab = Prefab("PopupText").AddComponent<Text>();
        gc.AddComponent<DialogueSystem>();
        UI_RightTopBar bar = Make("RightTopBar", 0, gc.transform).AddComponent<UI_RightTopBar>();
        bar.MinimapPrefab = Prefab("Minimap");
        bar.MinimapPrefab.AddComponent<room.MinimapController>();
        bar.buttons = new Button[4];
        bar.bars = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            bar.buttons[i] = Make("Tab" + i, 0, bar.transform).AddComponent<Button>();
            bar.buttons[i].gameObject.AddComponent<Image>();
            bar.bars[i] = Make("Bar" + i, 0, bar.transform);
        }
        bar.MapFullscreen = Make("MapFullscreen", 0, bar.transform);
        bar.FOW_go = Make("FogOfWar", 0, bar.transform);
        GameObject mainCamera = Make("Main Camera", 0);
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<CameraController>();

        GameObject player = Make("Player", 0);
        player.tag = "Player";
        player.AddComponent<Character>().HP_max = 20;
        player.AddComponent<PlayerController>();
        player.AddComponent<CircleCollider2D>().radius = 0.4f;
        Rigidbody2D body = player.AddComponent<Rigidbody2D>();

        // The chest has 2 hp, so it takes two SetDamage(1) hits. It stands at x=2, between the
        // player's start at 0 and the door at 6.
        Container chest = Make("Chest", 2).AddComponent<Container>();
        chest.gameObject.AddComponent<CircleCollider2D>();
        chest.hp = 2;
        chest.price = 10;
        GameObject coins = Prefab("Coins");
        coins.AddComponent<ItemDrop>().PricePerUnit = 5;
        // The loot print gives PricePerUnit * Value, here 5 × 2 = 10, for each copy found in the
        // scene.
        coins.GetComponent<ItemDrop>().Value = 2;
        chest.itemsList = new System.Collections.Generic.List<GameObject> { coins };
        chest.DestroyedParticles = Prefab("ChestDebris");

        UO_Door door = Usable<UO_Door>("Door", 6);
        door.Opened = Make("DoorOpened", 6, door.transform);
        door.Closed = Make("DoorClosed", 6, door.transform);
        // The door starts closed, and the print after pressing it reads Opened.activeSelf.
        door.Opened.SetActive(false);
        Usable<UO_Stairs>("Stairs", 12);

        // The first frame sends Awake, OnEnable and Start before FixedUpdate and Update; the
        // second runs the updates again once every Start has run.
        Engine.Frames(2);
        Console.WriteLine("Floor " + gm.curDungLvl + " of " + gm.location + ", player at " + player.transform.position);

        // The player's weapon sends SetDamage to what it hits.
        for (int hit = 1; chest; hit++)
        {
            chest.SendMessage("SetDamage", 1f);
            Console.WriteLine("Hit " + hit + ": chest hp " + chest.hp);
            // A Destroy takes effect only at the end of Frame. Only after that can the loop's test
            // of chest, through Object's bool conversion, turn false, and the loop goes on while
            // the chest remains.
            Engine.Frame();
        }
        Console.WriteLine("The chest is " + (chest ? "still there" : "broken"));
        // The Coins prefab itself is out of the scene, so only the copies placed by Instantiate
        // are listed.
        foreach (ItemDrop loot in UnityEngine.Object.FindObjectsOfType<ItemDrop>())
            Console.WriteLine("Loot: " + loot.name + " worth " + loot.PricePerUnit * loot.Value + " at " + loot.transform.position);

        Walk(body, 6);
        Console.WriteLine("At the door the use button is " + (gm.UseButton.gameObject.activeSelf ? "shown" : "hidden"));
        // Stands in for a click on the use button.
        gm.OnUseButton();
        Console.WriteLine("Door pressed: " + (door.Opened.activeSelf ? "open" : "closed"));

        Walk(body, 12);
        Console.WriteLine("At the stairs the use button is " + (gm.UseButton.gameObject.activeSelf ? "shown" : "hidden"));
        gm.OnUseButton();
        // Reset cleared requestedScene, so any value printed here was asked for after pressing the
        // stairs.
        Console.WriteLine("Stairs pressed: scene asked for " + SceneManager.requestedScene
            + ", curDeep " + PlayerPrefs.GetInt("curDeep") + ", realDeep " + PlayerPrefs.GetInt("realDeep"));
    }
}
