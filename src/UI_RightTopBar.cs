using UnityEngine;
using UnityEngine.UI;
using room;

public class UI_RightTopBar : MonoBehaviour
{
    public enum States { minimap, logs, quests, chat, disabled } public States cur_state;
    public GameObject MinimapPrefab;
    public Button[] buttons;
    public GameObject[] bars;
    public GameObject MapFullscreen, FOW_go;
    private int canShowMapIndex;
    private PlayerInputManager PIM;
    private MinimapController minimap;
    private GameManager GM;

    private void Awake()
    {
        // instantiate minimap
        minimap = Instantiate(MinimapPrefab).GetComponent<MinimapController>();

        GM = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManager>();

        // The saved tab defaults to States.disabled, so a first run opens with no bar shown.
        cur_state = (States)PlayerPrefs.GetInt("RTB_state", (int)States.disabled);
        // get map level
        canShowMapIndex = PlayerPrefs.GetInt("bld_map", 0);

        // In a boss arena the map is treated as unavailable, whatever "bld_map" holds.
        if (GM.BossArena)
			canShowMapIndex = 0;

		// disable minimap button
		if (canShowMapIndex == 0)
        {
            // With no map level the tab also falls back to disabled so a saved minimap state
            // cannot reopen it.
            buttons[(int)States.minimap].interactable = false;
            FOW_go.SetActive(false);
            if (cur_state == States.minimap)
                cur_state = States.disabled;
        }

        // disable quest button
        if (PlayerPrefs.GetInt("maxRaids") <= 5)
        {
            // The quest tab needs more than 5 "maxRaids"; a missing key reads as 0 and keeps it
            // locked.
            buttons[(int)States.quests].interactable = false;
            if (cur_state == States.quests)
                cur_state = States.disabled;
        }

        UpdateTabs();
        ShowMapScreen(false);
    }

    /// <summary>
    /// "OldPetsTab" remembers that the logs tab was closed only because pets were missing, so it
    /// reopens when pets return, but only if no other tab was chosen meanwhile.
    /// </summary>
    public void HasPets(bool has)
    {
        if (has)
        {
            buttons[(int)States.logs].interactable = true;
            if (PlayerPrefs.GetInt("OldPetsTab") == 1 && cur_state == States.disabled)
            {
                cur_state = States.logs;
                UpdateTabs();
            }
            else
                PlayerPrefs.SetInt("OldPetsTab", 0);
        }
        else
        {
            buttons[(int)States.logs].interactable = false;
            // if cur state is logs, switch to disabled
            if (cur_state == States.logs)
            {
                cur_state = States.disabled;
                UpdateTabs();
                PlayerPrefs.SetInt("OldPetsTab", 1);
            }
        }
    }

    public void ChangeTab(int index)
    {
        // in input settings, prevent change tabs
        if (GM.screenState == GameManager.ScreenStates.INPUT_SETTINGS)
            return;

		// if map level is 0, disabled state to
		if (index == (int)States.minimap && canShowMapIndex == 0)
			index = (int)States.disabled;

		// Pressing the active tab again closes it; otherwise the pressed tab opens.
		if ((int)cur_state == index)
            cur_state = States.disabled;
        else
            cur_state = (States)index;

        // save RTB state
        PlayerPrefs.SetInt("RTB_state", (int)cur_state);
        // reset old tab value
        PlayerPrefs.SetInt("OldPetsTab", 0);

        UpdateTabs();

        // Any tab change also closes the fullscreen map and returns the game state to GAME.
        ShowMapScreen(false);
    }

    /// <summary>
    /// Bars and buttons are matched to cur_state by array index, so both arrays must follow the
    /// States order; disabled (4) matches no bar when there are four.
    /// </summary>
    private void UpdateTabs()
    {
        // update tabs states
        for (int i = 0; i < bars.Length; i++)
            bars[i].SetActive(i == (int)cur_state);

        // update buttons
        for (int i = 0; i < buttons.Length; i++)
            buttons[i].GetComponentInChildren<Image>().color = (i == (int)cur_state) ? Color.white : Color.grey;
    }

    public void ShowMapScreen(bool show)
    {
        MapFullscreen.SetActive(show);

        // Opening or closing the map always switches the game screen state, so callers must not
        // call this while in another screen they want kept.
        GM.ChangeState(show ? GameManager.ScreenStates.WORLD_MAP : GameManager.ScreenStates.GAME);
    }

    public void MinimapZoom(bool zoomIn)
    {
        if (zoomIn)
            minimap.ButtonZoomIn();
        else
            minimap.ButtonZoomOut();
    }

    public void ClearMapFog()
    {
        FOW_go.SetActive(false);
    }
}
