using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the radiant quests on offer.
/// </summary>
public class QuestManager : MonoBehaviour
{
    public List<Quest> radiantQuests = new List<Quest>();

    public List<Quest> GetRadiantQuestsList()
    {
        return radiantQuests;
    }
}
