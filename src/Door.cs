/*
 * Switches a door between two child objects and reports player contact to the GameManager. While a
 * player is inside a door's trigger, that door is stored as doorObj. CheckDoors runs on every
 * enter and exit, whoever the collider belongs to.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    bool opened;
    public bool needKey;
    public GameObject Opened;
    public GameObject Closed;
    public AudioClip UseDoorSound;
    void Awake()
    {
        // opened starts false, so the Closed object is shown first.
        UpdateDoor();
    }
    public void UseDoor()
    {
        // A door that needs a key ignores UseDoor entirely, so nothing toggles and no sound plays.
        if (!needKey)
        {
            opened = !opened;
            UpdateDoor();
            if (UseDoorSound != null && FindObjectOfType<SFXController>())
            {
                FindObjectOfType<SFXController>().PlaySFX(UseDoorSound, FindObjectOfType<SFXController>().transform.position);
            }
        }
    }
    public void UpdateDoor()
    {
        Opened.SetActive(opened);
        Closed.SetActive(!opened);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player" && !needKey)
        {
            FindObjectOfType<GameManager>().doorObj = this;
        }
        // This runs for any collider, not only the player.
        FindObjectOfType<GameManager>().CheckDoors();
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            FindObjectOfType<GameManager>().doorObj = null;
        }
        FindObjectOfType<GameManager>().CheckDoors();
    }
}
