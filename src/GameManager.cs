using SmartLocalization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Floor controller on the GameController object: floor state, registered mobs, loot, screen state
/// and the use button shared by usable objects and doors.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum ScreenStates { GAME, WORLD_MAP, INPUT_SETTINGS }
    public ScreenStates screenState;
    public Locations location;
    public bool BossArena;
    public Button UseButton;
    public GameObject SellWindow;
    public Text HelpText;
    [HideInInspector] public int curDungLvl;
    [HideInInspector] public int mobsCount;
    [HideInInspector] public List<GameObject> mobsGo = new List<GameObject>();
    [HideInInspector] public Door doorObj;
    [HideInInspector] public CameraController CC;
    [HideInInspector] public SFXController SFX;

    UsableObject currentUO;

    void Awake()
    {
        // The floor number UO_Stairs saved under "curDeep"; a new run starts on floor 1.
        curDungLvl = PlayerPrefs.GetInt("curDeep", 1);
        CC = FindObjectOfType<CameraController>();
        SFX = FindObjectOfType<SFXController>();
    }

    /// <summary>
    /// Shows the use button with the icon of the object the player stands at.
    /// </summary>
    public void SetIUO(UsableObject uo)
    {
        currentUO = uo;
        UseButton.GetComponent<Image>().sprite = uo.Icon;
        UseButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Drops uo when it is the current object; the button stays only for a door.
    /// </summary>
    public void CheckIUO(UsableObject uo)
    {
        if (currentUO == uo)
        {
            currentUO = null;
            CheckDoors();
        }
    }

    public void CheckDoors()
    {
        UseButton.gameObject.SetActive(currentUO != null || doorObj != null);
    }

    /// <summary>
    /// Handler of the use button: uses the current object, or else the door the player stands at.
    /// </summary>
    public void OnUseButton()
    {
        if (currentUO != null)
        {
            UsableObject uo = currentUO;
            uo.OnUse();
            if (uo.disableButtonOnUse)
                CheckIUO(uo);
        }
        else if (doorObj != null)
        {
            doorObj.UseDoor();
        }
    }

    /// <summary>
    /// Puts the loot, made inactive beforehand, at position and shows it.
    /// </summary>
    public void CreateLoot(List<GameObject> loot, Vector3 position)
    {
        foreach (var item in loot)
        {
            item.transform.position = position;
            item.SetActive(true);
        }
    }

    public void DisplaySell()
    {
        SellWindow.SetActive(true);
    }

    public void SavePrefs()
    {
        PlayerPrefs.Save();
    }

    public void ChangeState(ScreenStates state)
    {
        screenState = state;
    }

    /// <summary>
    /// Shows the localized help text with the given ID.
    /// </summary>
    public void HelpShow(string id)
    {
        HelpText.text = LanguageManager.Instance.GetTextValue(id);
        HelpText.gameObject.SetActive(true);
    }
}
