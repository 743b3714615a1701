/*
 * Holds a tutorial ID, random tutorial IDs, a GameManager reference and a range flag, with no
 * behaviour.
 */
using SmartLocalization;
using UnityEngine;

public class HelpTable : MonoBehaviour
{
    public string tutorialID;
   GameManager GM;
    public string[] randomTutorials;
    bool inRange;
}
