/*
 * A table that shows a help entry when used; if tutorialID is empty, one entry from
 * randomTutorials is picked at start and kept.
 */
using UnityEngine;

public class UO_TableTutorial : IUO
{
    public string tutorialID;
    GameManager GM;
    public string[] randomTutorials;

    bool inRange;

    public override void Initialize()
    {
        GM = FindObjectOfType<GameManager>();
        if (tutorialID == string.Empty)
            tutorialID = randomTutorials[Random.Range(0, randomTutorials.Length)];
    }

    public override void OnUse()
    {
        GM.HelpShow(tutorialID);
    }
}
