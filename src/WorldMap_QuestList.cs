/*
 * Rebuilds the world-map quest list: it fetches the radiant quests, destroys the existing rows and
 * adds a row for each quest that is not ready.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldMap_QuestList : MonoBehaviour
{
    public GameObject QuestItem_Prefab;
    public Transform QuestList_Parent;

    List<Quest> quests;

    public void Start()
    {
            Initialize();
    }

    public void Initialize()
    {
        quests = GameObject.FindObjectOfType<QuestManager>().GetRadiantQuestsList();

       // Children are destroyed from the last index to the first; Destroy takes effect at the end
       // of the frame, so the indices stay valid throughout the loop.
       if(QuestList_Parent.childCount > 0)
            for (int i = QuestList_Parent.childCount - 1; i >= 0; i--)
                Destroy(QuestList_Parent.GetChild(i).gameObject);

       foreach (var q in quests)
           if (!q.IsReady)
               Instantiate(QuestItem_Prefab, QuestList_Parent).GetComponent<WorldMap_QuestItem>().Set(q);

    }
}
