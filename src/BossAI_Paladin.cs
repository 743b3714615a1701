using UnityEngine;

/// <summary>
/// The paladin boss; its hammer skill lasts until the thrown hammer is back.
/// </summary>
public class BossAI_Paladin : MonoBehaviour
{
    [HideInInspector] public bool hummerThrown;

    /// <summary>
    /// Called by the hammer when it is back: the skill is over.
    /// </summary>
    public void HummerSkillEvent()
    {
        hummerThrown = false;
    }
}
