/*
 * xUnit tests for the top bar, the world map tabs and quest list, the save format and a dialogue
 * node's target lookup. Most tests build the UI objects by hand with World.Make and Labelled and
 * step one frame. They then drive the components through their public methods and check active
 * flags, button states, texts, colours and PlayerPrefs. The save test works on bytes alone and
 * uses no scene.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapSaveTests
{
    [Fact]
    public void TopBarTabsLocksAndMap()
    {
        GameManager gm = World.Floor();
        // With RTB_state at 0, the bar is expected to open disabled, with buttons 0 and 2 locked
        // and the fog object hidden.
        PlayerPrefs.SetInt("RTB_state", 0);
        UI_RightTopBar bar = World.Bar();
        Engine.Frame();
        Assert.Equal(UI_RightTopBar.States.disabled, bar.cur_state);
        Assert.False(bar.buttons[0].interactable || bar.buttons[2].interactable || bar.FOW_go.activeSelf);
        // Opening tab 1 shows it and stores 1 in RTB_state; calling ChangeTab(1) again later
        // closes it.
        bar.ChangeTab(1);
        Assert.True(bar.bars[1].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("RTB_state"));
        // Losing pets and then having them again is expected to leave tab 1 open.
        bar.HasPets(false);
        bar.HasPets(true);
        Assert.True(bar.bars[1].activeSelf);
        bar.ChangeTab(1);
        Assert.False(bar.bars[1].activeSelf);
        bar.ShowMapScreen(true);
        Assert.Equal(GameManager.ScreenStates.WORLD_MAP, gm.screenState);
        // One zoom step in sets the minimap zoom to 1.5.
        bar.MinimapZoom(true);
        Assert.Equal(1.5f, Object.FindObjectOfType<room.MinimapController>().zoom);
        // While the screen state is INPUT_SETTINGS, ChangeTab(3) leaves tab 3 closed.
        gm.ChangeState(GameManager.ScreenStates.INPUT_SETTINGS);
        bar.ChangeTab(3);
        Assert.False(bar.bars[3].activeSelf);

        // Each case gets a fresh floor and bar with bld_map and maxRaids set. Button 2 opens in
        // both cases; button 0 opens only away from a boss arena.
        foreach (bool boss in new[] { false, true })
        {
            World.Floor().BossArena = boss;
            PlayerPrefs.SetInt("bld_map", 1);
            PlayerPrefs.SetInt("maxRaids", 6);
            bar = World.Bar();
            Engine.Frame();
            Assert.Equal(!boss, bar.buttons[0].interactable);
            Assert.True(bar.buttons[2].interactable);
        }
    }

    /// <summary>
    /// Gives a button the Image and Text that the tabs test reads, for its colour and its label.
    /// </summary>
    static Button Labelled(string name)
    {
        Button button = World.Make(name).AddComponent<Button>();
        button.gameObject.AddComponent<Image>();
        button.gameObject.AddComponent<Text>();
        return button;
    }

    [Fact]
    public void WorldMapTabsAndEndlessFloors()
    {
        World.Floor();
        WorldManager world = World.Make("World").AddComponent<WorldManager>();
        world.locationsList.Add(new LocationsClass { location = Locations.prison, Endless = true });
        // With an endless prison location and prisonEndless at 10, the 10 start is expected to
        // open and the 25 start to stay locked. The 5 button carries the Ultimate note.
        PlayerPrefs.SetInt("prisonEndless", 10);
        WorldMap_Tabs tabs = World.Make("Tabs").AddComponent<WorldMap_Tabs>();
        tabs.buttons = new[] { Labelled("Location"), Labelled("Quests"), Labelled("Endless") };
        tabs.LocationScreen = World.Make("LocationScreen");
        tabs.QuestsScreen = World.Make("QuestsScreen");
        tabs.EndlessDescription = World.Make("EndlessDescription");
        tabs.but_next = Labelled("Next").gameObject;
        tabs.but5 = Labelled("5");
        tabs.but10 = Labelled("10");
        tabs.but25 = Labelled("25");
        tabs.but50 = Labelled("50");
        tabs.SFX_click = new AudioClip();
        tabs.but_pressed = Color.magenta;
        Engine.Frame();
        Assert.True(tabs.buttons[2].gameObject.activeSelf && tabs.LocationScreen.activeSelf);
        Assert.True(tabs.but10.interactable && !tabs.but25.interactable);
        Assert.Equal("<color=Grey>Start on floor 5</color>\nSaving on exit comes with Ultimate", tabs.but5.GetComponent<Text>().text);
        // Selecting tab 2 swaps to the endless description and locks Next. It also tints the tab
        // with but_pressed and plays SFX_click.
        tabs.SelectTab(2);
        Assert.True(tabs.EndlessDescription.activeSelf && !tabs.LocationScreen.activeSelf);
        Assert.False(tabs.but_next.GetComponent<Button>().interactable);
        Assert.Equal(Color.magenta, tabs.buttons[2].GetComponent<Image>().color);
        Assert.Contains(tabs.SFX_click, AudioSource.Heard);
        // Moving to the tomb location, which is not endless, hides the endless tab button on the
        // next selection.
        world.locationsList.Add(new LocationsClass { location = Locations.tomb });
        world.locationIndex = 1;
        tabs.SelectTab(0);
        Assert.True(!tabs.buttons[2].gameObject.activeSelf && tabs.LocationScreen.activeSelf);
    }

    [Fact]
    public void QuestListShowsQuestsNotReady()
    {
        World.Floor();
        // Only the quest that is not ready is listed. Its FIND_ITEM type picks defaultIcons[2] and
        // the Search texts, and rewardValue 30 shows as +30.
        World.Make("Quests").AddComponent<QuestManager>().radiantQuests = new List<Quest>
        {
            new Quest { QType = Quest.QuestTypes.FIND_ITEM, rewardValue = 30 }, new Quest { IsReady = true }
        };
        GameObject prefab = World.Prefab("QuestItem");
        WorldMap_QuestItem item = prefab.AddComponent<WorldMap_QuestItem>();
        item.icon = World.Make("Icon", 0, 0, prefab).AddComponent<Image>();
        item.title = prefab.AddComponent<Text>();
        item.description = World.Make("Description", 0, 0, prefab).AddComponent<Text>();
        item.reward = World.Make("Reward", 0, 0, prefab).AddComponent<Text>();
        for (int i = 0; i < 5; i++) item.defaultIcons[i] = new Sprite();
        WorldMap_QuestList list = World.Make("List").AddComponent<WorldMap_QuestList>();
        list.QuestItem_Prefab = prefab;
        list.QuestList_Parent = World.Make("Content").transform;
        // The Old child is expected to be cleared, leaving only the new item under the parent.
        World.Make("Old", 0, 0, list.QuestList_Parent.gameObject);
        Engine.Frame();
        WorldMap_QuestItem shown = Assert.Single(Object.FindObjectsOfType<WorldMap_QuestItem>());
        Assert.Equal(1, list.QuestList_Parent.childCount);
        Assert.Same(item.defaultIcons[2], shown.icon.sprite);
        Assert.Equal(new[] { "Search", "Find the item in the dungeon", "+30" }, new[] { shown.title.text, shown.description.text, shown.reward.text });
    }

    [Fact]
    public void SaveDataRoundTripsAndRefusesForeignTypes()
    {
        // Coins and gems survive the trip through ToBytes and FromBytes.
        SaveData back = SaveData.FromBytes(SaveData.ToBytes(new SaveData { coins = 12, gems = 3 }));
        Assert.Equal(12, back.coins);
        Assert.Equal(3, back.gems);
        // Graphs of other types, written with a plain BinaryFormatter, must make FromBytes throw
        // SerializationException rather than return them.
        foreach (object foreign in new object[] { new System.Version(1, 0), new List<System.Version>(), new LinkedList<int>() })
        {
            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, foreign);
            Assert.Throws<SerializationException>(() => SaveData.FromBytes(stream.ToArray()));
        }
    }

    [Fact]
    public void AnswerNodeFindsItsTargetObject()
    {
        World.Floor();
        NPC innkeeper = World.Make("Innkeeper").AddComponent<NPC>();
        DialogueAnswerNode node = ScriptableObject.CreateInstance<DialogueAnswerNode>();
        // targetObject is looked up by targetObjectName and is expected to be the NPC with that
        // name in the scene.
        node.targetObjectName = "Innkeeper";
        Assert.Same(innkeeper, node.targetObject);
    }
}
