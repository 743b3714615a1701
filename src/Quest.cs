using SmartLocalization;

/// <summary>
/// A radiant quest: its type, its reward and whether it is done.
/// </summary>
[System.Serializable]
public class Quest
{
    public enum QuestTypes { KILLING_MONSTERS, KILLING_MONSTERS_CLASS, FIND_ITEM, MOVE_TO_FLOOR, TELL_WITH_NPC }
    public QuestTypes QType;
    public int rewardValue;
    public bool IsReady;

    /// <summary>
    /// The localized description of the quest's type.
    /// </summary>
    public string DescriptionID()
    {
        return LanguageManager.Instance.GetTextValue("questDescription_" + QType);
    }
}
