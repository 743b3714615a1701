/*
 * Gives the first SpriteRenderer found on this object or its children a random sprite from
 * spriteList, and optionally a new one on each enable.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour
{
    public Sprite[] spriteList;
    public bool randomOnEnable;
    SpriteRenderer SR;
    /// <summary>
    /// Awake runs before the first OnEnable and sets SR, so a first enable with randomOnEnable
    /// picks a sprite twice.
    /// </summary>
    private void OnEnable()
    {
        if (randomOnEnable)
        {
            SR.sprite = spriteList[Random.Range(0, spriteList.Length)];
        }
    }
    private void Awake()
    {
        SR = GetComponentInChildren<SpriteRenderer>();
        SR.sprite = spriteList[Random.Range(0, spriteList.Length)];
    }
}
