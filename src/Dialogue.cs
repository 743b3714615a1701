/*
 * Holds the data for one dialogue answer: Russian and English texts, the node it leads to, a scene
 * object name and event name to address, and integer-variable pairs for a condition and an
 * assignment, with XML type names for serialization.
 */
using UnityEngine;

public enum changeType { equals = 0, add = 1, multiply = 2 };

public enum compareTypes { equal = 0, smaller = -1, bigger = 1, bothSides = 3 }

[System.Serializable]
[System.Xml.Serialization.XmlTypeAttribute("SerializedVarialbe")]
public class SerializedVarialbe
{
    public int value;
    public string variable = string.Empty;
}

[System.Xml.Serialization.XmlTypeAttribute("DialogueAnswerNode")]
[CreateAssetMenu(menuName = "Quests/Dialogues/AnswerNode")]

public class DialogueAnswerNode : ScriptableObject
{
    [TextArea]
    public string answerRU;
    [TextArea]
    public string answerEN;
    [Space]
    public DialogueNode nextNode;
    public string targetObjectName;
    [HideInInspector]
    public MonoBehaviour targetObject { get { return GameObject.Find(targetObjectName).GetComponent<MonoBehaviour>(); } }
    public string targetObjectEvent;

    [System.Xml.Serialization.XmlElementAttribute("ConditionVariable")]
    public SerializedVarialbe condition;
    [System.Xml.Serialization.XmlElementAttribute("SetVariable")]
    public SerializedVarialbe value;
}
