/*
 * While the player stands in the trigger, it shows the shop button and turns the parent Controller
 * toward the player. Joystick button 3 opens the sell screen.
 */
using UnityEngine;

public class ShopTrigger : MonoBehaviour
{
    public GameObject ShopButton;
    void FixedUpdate()
    {
    }
    public void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.tag == "Player")
        {
            ShopButton.SetActive(true);
            // The facing direction is the vector from the parent to the player, refreshed on every
            // physics step.
            GetComponentInParent<Controller>().Rotate(coll.transform.position - transform.parent.position, false);
            if (Input.GetKeyDown(KeyCode.JoystickButton3))
            {
                FindObjectOfType<GameManager>().DisplaySell();
            }
        }
    }
    public void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.tag == "Player")
        {
            // Leaving only hides the button, and the parent keeps its last facing.
            ShopButton.SetActive(false);
        }
    }
}
