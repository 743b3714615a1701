using UnityEngine;

/// <summary>
/// The dialogue window: show is set while a dialogue with target is open.
/// </summary>
public class DialogueSystem : MonoBehaviour
{
    [HideInInspector] public bool show;
    [HideInInspector] public NPC target;

    public void StartDialogue()
    {
        show = true;
    }

    /// <summary>
    /// Closes the dialogue when it is the one with npc.
    /// </summary>
    public void CloseDialog(NPC npc)
    {
        if (target != npc)
            return;
        show = false;
        target = null;
    }
}
