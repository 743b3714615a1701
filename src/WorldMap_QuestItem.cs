/*
 * A quest list row that shows a quest's type icon and localized type title, its description, and
 * its reward prefixed with a plus sign.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldMap_QuestItem : MonoBehaviour
{
    public Image icon;
    public Text title, description, reward;

    [Tooltip("KILLING_MONSTERS, KILLING_MONSTERS_CLASS, FIND_ITEM, MOVE_TO_FLOOR, TELL_WITH_NPC")]
    public Sprite[] defaultIcons = new Sprite[5];

    public void Set(Quest quest)
    {
        // The icon index is the QType enum value, so defaultIcons needs one sprite per type, in
        // the order given by the tooltip.
        icon.sprite = defaultIcons[(int)quest.QType];
        title.text = SmartLocalization.LanguageManager.Instance.GetTextValue("questType_" + quest.QType.ToString());
        description.text = quest.DescriptionID();
        reward.text = "+" + quest.rewardValue.ToString();
    }
}
