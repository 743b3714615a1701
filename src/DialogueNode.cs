using UnityEngine;

/// <summary>
/// A step of a dialogue that an answer leads to.
/// </summary>
public class DialogueNode : ScriptableObject
{
}
