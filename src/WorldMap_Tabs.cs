/*
 * A tab strip for the world map. It switches between the location, quests and endless screens,
 * recolours the tab buttons, and sets up the four endless start-floor buttons for the current
 * location. Awake and every SelectTab call run UpdateScreen, which shows the endless tab only for
 * locations that allow it and then refreshes the floor buttons from saved progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldMap_Tabs : MonoBehaviour
{
    /// <summary>
    /// The enum values are used as indexes into buttons, so the buttons array must follow this
    /// order.
    /// </summary>
    public enum tabs { location, quests, endless };
    public tabs _tab;
    public GameObject LocationScreen, QuestsScreen, EndlessDescription, but_next;
    public AudioClip SFX_click;
    public Button[] buttons;
    public Button but5, but10, but25, but50;
    public Color but_normal, but_pressed, text_normal, text_pressed, but_en, but_dis;

    WorldManager WM;

    void Awake()
    {
        WM = GameObject.FindObjectOfType<WorldManager>();
        UpdateScreen();
    }

    public void SelectTab(int i)
    {
        // Any int is cast straight to the enum; a value outside 0 to 2 matches no tab, so all
        // three screens are hidden and no button is highlighted.
        _tab = (tabs)i;

        UpdateScreen();        

        // The click sound plays only if an SFXController exists in the scene.
        if(GameObject.FindObjectOfType<SFXController>())
            GameObject.FindObjectOfType<SFXController>().PlaySFX(SFX_click);

    }

    /// <summary>
    /// Each start-floor button is unlocked once the value saved under the location name plus
    /// Endless reaches that button's floor count; a stored 12, for example, enables the 5 and 10
    /// buttons but not 25 or 50.
    /// </summary>
    void UpdateFloors()
    {
        // 5
        but5.interactable = PlayerPrefs.GetInt(WM.locationsList[WM.locationIndex].location.ToString() + "Endless") >= 5;
        but5.GetComponentInChildren<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("floorStart_5");

        // Without Ultimate set, the label is greyed and a second localized line is appended, but
        // whether the button can be pressed still depends only on progress.
        if (PlayerPrefs.GetInt("Ultimate") == 0)
        {
            but5.GetComponentInChildren<Text>().text = "<color=Grey>" + SmartLocalization.LanguageManager.Instance.GetTextValue("floorStart_5") + "</color>" + "\n" +
                SmartLocalization.LanguageManager.Instance.GetTextValue("ui_exitSaveUltimate");
        }

        // Unlocked buttons get text_pressed and locked ones text_normal, reusing the tab label
        // colours.
        but5.GetComponentInChildren<Text>().color = (but5.interactable) ? text_pressed : text_normal;

        // 10

        but10.interactable = PlayerPrefs.GetInt(WM.locationsList[WM.locationIndex].location.ToString() + "Endless") >= 10;
        but10.GetComponentInChildren<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("floorStart_10");

        if (PlayerPrefs.GetInt("Ultimate") == 0)
        {
            but10.GetComponentInChildren<Text>().text = "<color=Grey>" + SmartLocalization.LanguageManager.Instance.GetTextValue("floorStart_10") + "</color>" + "\n" +
                SmartLocalization.LanguageManager.Instance.GetTextValue("ui_exitSaveUltimate");
        }

        but10.GetComponentInChildren<Text>().color = (but10.interactable) ? text_pressed : text_normal;

        // 25
        but25.interactable = PlayerPrefs.GetInt(WM.locationsList[WM.locationIndex].location.ToString() + "Endless") >= 25;
        but25.GetComponentInChildren<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("floorStart_25");

        if (PlayerPrefs.GetInt("Ultimate") == 0)
        {
            but25.GetComponentInChildren<Text>().text = "<color=Grey>" + SmartLocalization.LanguageManager.Instance.GetTextValue("floorStart_25") + "</color>" + "\n" +
                SmartLocalization.LanguageManager.Instance.GetTextValue("ui_exitSaveUltimate");
        }

        but25.GetComponentInChildren<Text>().color = (but25.interactable) ? text_pressed : text_normal;

        // 50
        but50.interactable = PlayerPrefs.GetInt(WM.locationsList[WM.locationIndex].location.ToString() + "Endless") >= 50;
        but50.GetComponentInChildren<Text>().text = SmartLocalization.LanguageManager.Instance.GetTextValue("floorStart_50");

        if (PlayerPrefs.GetInt("Ultimate") == 0)
        {
            but50.GetComponentInChildren<Text>().text = "<color=Grey>" + SmartLocalization.LanguageManager.Instance.GetTextValue("floorStart_50") + "</color>" + "\n" +
                SmartLocalization.LanguageManager.Instance.GetTextValue("ui_exitSaveUltimate");
        }

        but50.GetComponentInChildren<Text>().color = (but50.interactable) ? text_pressed : text_normal;
    }

    void UpdateScreen()
    {
        // WM is looked up again if it is not yet set, so UpdateScreen does not depend on Awake
        // having stored it.
        if (!WM)
            WM = GameObject.FindObjectOfType<WorldManager>();

        // endless
        buttons[(int)tabs.endless].gameObject.SetActive(WM.locationsList[WM.locationIndex].Endless);
        // The next button is disabled while the endless tab is open.
        but_next.GetComponentInChildren<Button>().interactable = !(_tab == tabs.endless);

        // The selected tab's button and label get the pressed colours and every other tab gets the
        // normal ones, so buttons and tabs must line up index for index.
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<Image>().color = (i == (int)_tab) ? but_pressed : but_normal;
            buttons[i].GetComponentInChildren<Text>(true).color = (i == (int)_tab) ? text_pressed : text_normal;
        }

        EndlessDescription.SetActive(_tab == tabs.endless);
        LocationScreen.SetActive(_tab == tabs.location);
        QuestsScreen.SetActive(_tab == tabs.quests);

        // The floor buttons are refreshed on every screen update, whichever tab is open.
        UpdateFloors();
    }
}
