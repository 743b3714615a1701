/*
 * Toggles ActivatedGo, keeping it active for timeEnabled and inactive for timeDisabled.
 */
using UnityEngine;

public class TrapEnableDisable : MonoBehaviour
{
    public float timeEnabled;
    public float timeDisabled;
    public GameObject ActivatedGo;
    float time;

    void Start()
    {
        time = Time.time;
    }

    void FixedUpdate()
    {
        if (Time.time > time)
        {
            ActivatedGo.SetActive(!ActivatedGo.activeInHierarchy);
            // Adding to time rather than resetting it from Time.time keeps the schedule from
            // drifting.
            time += ActivatedGo.activeInHierarchy? timeEnabled: timeDisabled;
        }
    }
}
