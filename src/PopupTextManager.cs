/*
 * Makes each popup text as a copy of the prefab under this object, placed at the given screen
 * point, scaled by size and coloured, then destroyed after lifeTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows short texts over the game for lifeTime seconds.
/// </summary>
public class PopupTextManager : MonoBehaviour
{
    public Text PopupTextPrefab;
    public float lifeTime = 1;

    public void CreatePopupText(Vector3 screenPosition, string text, Color color, float size)
    {
        Text popup = Instantiate(PopupTextPrefab, transform);
        popup.transform.position = screenPosition;
        popup.transform.localScale = Vector3.one * size;
        popup.text = text;
        popup.color = color;
        // The delayed Destroy removes the popup's whole object, and nothing here keeps a reference
        // to it.
        Destroy(popup.gameObject, lifeTime);
    }
}
