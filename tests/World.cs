/*
 * Helpers build a minimal floor for the tests out of plain GameObjects. Floor resets the engine
 * and assembles the GameController with GameManager and its UI, audio, popup and dialogue parts,
 * plus a main camera. Make, Prefab and Body create the objects tests place on it. Floor also sets
 * the static GM that Bar and the tests read, so it must run first, and parallel test runs are
 * turned off because every test shares that state and the Engine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the parts of a floor that the tests share, as a scene would hold them.</summary>
static class World
{
    public static GameManager GM;

    public static GameManager Floor()
    {
        Engine.Reset();
        GameObject gc = Make("GameController");
        gc.tag = "GameController";
        GM = gc.AddComponent<GameManager>();
        GM.UseButton = Make("UseButton", 0, 0, gc).AddComponent<Button>();
        GM.UseButton.gameObject.AddComponent<Image>();
        // The button starts inactive; tests expect it to appear only once the player overlaps a
        // usable object.
        GM.UseButton.gameObject.SetActive(false);
        GM.SellWindow = Make("SellWindow", 0, 0, gc);
        GM.SellWindow.SetActive(false);
        GM.HelpText = Make("HelpText", 0, 0, gc).AddComponent<Text>();
        gc.AddComponent<SFXController>();
        gc.AddComponent<MusicController>();
        gc.AddComponent<AudioSource>();
        // Tests later find popups as Popup(Clone), the name Unity gives an instantiated copy.
        gc.AddComponent<PopupTextManager>().PopupTextPrefab = Prefab("Popup").AddComponent<Text>();
        gc.AddComponent<DialogueSystem>();
        // The MainCamera tag is what lets Camera.main on the next line find this camera.
        Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        Camera.main.gameObject.AddComponent<CameraController>();
        return GM;
    }

    public static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    public static GameObject Prefab(string name)
    {
        GameObject go = Make(name);
        Engine.Prefab(go);
        return go;
    }

    /// <summary>
    /// Bodies default to a solid 0.5-radius circle. Usable and the Door body use radius-1 triggers,
    /// and two circles overlap when their centre gap is under the radius sum, 0.5 + 1 = 1.5.
    /// </summary>
    public static T Body<T>(string name, float x, float y = 0, float radius = 0.5f, bool trigger = false) where T : Component, new()
    {
        GameObject go = Make(name, x, y);
        CircleCollider2D coll = go.AddComponent<CircleCollider2D>();
        coll.radius = radius;
        coll.isTrigger = trigger;
        return go.AddComponent<T>();
    }

    public static Container Box(float x, float hp)
    {
        Container box = Body<Container>("Box", x);
        box.hp = hp;
        box.itemsList = new List<GameObject>();
        box.DestroyedParticles = Prefab("Debris");
        return box;
    }

    public static Character Player(float x, float y = 0)
    {
        Character player = Body<Character>("Player", x, y);
        player.tag = "Player";
        player.gameObject.AddComponent<PlayerController>();
        return player;
    }

    /// <summary>
    /// The object is named after T. disableButtonOnUse defaults to true, and callers pass false
    /// where an object must stay usable without the player leaving.
    /// </summary>
    public static T Usable<T>(float x, bool disableButtonOnUse = true) where T : IUO, new()
    {
        T iuo = Body<T>(typeof(T).Name, x, 0, 1, true);
        iuo.gameObject.AddComponent<UsableObject>().disableButtonOnUse = disableButtonOnUse;
        return iuo;
    }

    /// <summary>
    /// Changes only x, keeps y, then runs two frames before the caller checks the result.
    /// </summary>
    public static void Walk(Creature player, float x)
    {
        player.transform.position = new Vector3(x, player.transform.position.y);
        Engine.Frames(2);
    }

    /// <summary>
    /// The bar is made under GM, so Floor must run first. MapFullscreen and FOW_go start active, as
    /// new GameObjects do.
    /// </summary>
    public static UI_RightTopBar Bar()
    {
        UI_RightTopBar bar = Make("RightTopBar", 0, 0, GM.gameObject).AddComponent<UI_RightTopBar>();
        bar.MinimapPrefab = Prefab("Minimap");
        bar.MinimapPrefab.AddComponent<room.MinimapController>();
        bar.buttons = new Button[4];
        bar.bars = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            bar.buttons[i] = Make("Tab", 0, 0, bar.gameObject).AddComponent<Button>();
            bar.buttons[i].gameObject.AddComponent<Image>();
            bar.bars[i] = Make("Bar", 0, 0, bar.gameObject);
        }
        bar.MapFullscreen = Make("Map", 0, 0, bar.gameObject);
        bar.FOW_go = Make("Fog", 0, 0, bar.gameObject);
        return bar;
    }
}
