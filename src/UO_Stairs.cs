/*
 * Stairs that advance the run when used. They clear the saved level seed, save prefs, update the
 * depth and clear-streak counters, may report an achievement, and then load the next scene, chosen
 * by the current location and floor. In catacombs, prison and waterDung each use goes one floor
 * deeper until floor 5 outside Endless mode, where the boss scene loads instead; stairs in a boss
 * scene unlock the next location and load it. Shop, ambush and treasury return to the scene name
 * saved under loc.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
public class UO_Stairs : IUO
{
	static System.Action<bool> ary;

    public override void OnUse ()
	{
		GameManager GM = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameManager> ();

		//clear deep
		PlayerPrefs.DeleteKey ("SeedJSON");

		// Saving happens after the seed key is deleted and before any of the counters below
		// change.
		GM.SavePrefs ();

        // On floor 5 outside Endless mode realDeep is not raised; in every other case it rises by
        // one, for example from 7 to 8, unless the player is leaving a shop or an ambush.
        if (PlayerPrefs.GetInt("Endless") == 0 && GM.curDungLvl == 5)
		{
			// not save deep
		}
		else
		{
            if (GM.location != Locations._shop && GM.location != Locations._ambush)
            {
                // increase real deep
                PlayerPrefs.SetInt("realDeep", PlayerPrefs.GetInt("realDeep") + 1);
            }
        }

        PlayerPrefs.SetInt ("FirstAwake", 1);

        // Unlock Claustrophobia
        if(Social.localUser.authenticated && !GM.BossArena)
        {
            // Progress of 100 is reported only when the user is signed in, the scene is not a boss
            // arena and it holds no Container objects; the result callback is ignored.
            var containers = FindObjectsOfType<Container>();

            if(containers.Length == 0)
                Social.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER",100,success =>   {});
        }


        // clearsList counts floors left cleared in a row, either flagged by thisIsClear or with
        // mobsCount at 0; leaving any floor with enemies still on it resets the count, so three
        // cleared floors followed by one uncleared floor give 0.
        if (PlayerPrefs.GetInt("thisIsClear") == 1 || GM.mobsCount == 0)
        {
            // ACHIEVEMENT: Airbender & Magic-Basher
            PlayerPrefs.SetInt("clearsList", PlayerPrefs.GetInt("clearsList") + 1);
        }
        else
            PlayerPrefs.SetInt("clearsList", 0);

        // TUTORIAL
        if (GM.location == Locations.tutorial)
        {
            // The tutorial returns before the location switch and always goes on to the catacombs
            // scene.
            PlayerPrefs.SetInt("tutorialComplete", 1);
            Fading.LoadScene("floor_catacombs",false);
            return;
        }

		switch (GM.location)
		{
			#region Dungeon
			case Locations.catacombs:
				{
                    // For example, on catacombs floor 3 curDeep becomes 4 and the same scene
                    // reloads; on floor 5 outside Endless mode curDeep resets to 1 and the boss
                    // scene loads.
                    if (GM.curDungLvl < 5 || PlayerPrefs.GetInt("Endless") == 1)
                    {
                        PlayerPrefs.SetInt("curDeep", GM.curDungLvl + 1);
                        Fading.LoadScene("floor_catacombs",false);                       
                    }
                    else
                    {
                        PlayerPrefs.SetInt("clearFloors", 0);
                        PlayerPrefs.SetInt("curDeep", 1);

                        // Unlock flags here only move from 0 to 1, so a higher stored value is
                        // kept.
                        if (PlayerPrefs.GetInt("catacombsBoss") == 0)
                            PlayerPrefs.SetInt("catacombsBoss", 1);

                        // The music switches to the boss track before the boss scene starts
                        // loading.
                        FindObjectOfType<MusicController>().ChangeState(MusicController.MUSIC_STATE.BOSS);
                        Fading.LoadScene("floor_catacombsBoss",false);
                    }
                }
				break;
            // crypt and tomb have no floor cap here: each use raises curDeep by one and reloads
            // the same scene.
            case Locations.crypt:
                {
                    PlayerPrefs.SetInt("curDeep", GM.curDungLvl + 1);
                    Fading.LoadScene("floor_crypt",false);
                }
                break;
            case Locations.catacombsBoss:
                {
                    PlayerPrefs.SetInt("clearFloors", 0);

                    FindObjectOfType<MusicController>().ChangeState(MusicController.MUSIC_STATE.DUNGEON);

                    if (PlayerPrefs.GetInt("prison") == 0)
                        PlayerPrefs.SetInt("prison", 1);

                    if (PlayerPrefs.GetInt("catacombsEndless") == 0)
                        PlayerPrefs.SetInt("catacombsEndless", 1);

                    Fading.LoadScene("floor_prison", true);

                }
                break;
            case Locations.prison:
                {
                    if (GM.curDungLvl < 5 || PlayerPrefs.GetInt("Endless") == 1)
                    {
                        PlayerPrefs.SetInt("curDeep", GM.curDungLvl + 1);
                        Fading.LoadScene("floor_prison",false);                       
                    }
                    else
                    {
                        PlayerPrefs.SetInt("clearFloors", 0);

                        FindObjectOfType<MusicController>().ChangeState(MusicController.MUSIC_STATE.BOSS);

                        PlayerPrefs.SetInt("curDeep", 1);

                        if (PlayerPrefs.GetInt("prisonBoss") == 0)
                            PlayerPrefs.SetInt("prisonBoss", 1);

                        Fading.LoadScene("floor_prisonBoss",false);
                    }
                }
                break;
			case Locations.prisonBoss:
				{
                    PlayerPrefs.SetInt("clearFloors", 0);

                    FindObjectOfType<MusicController>().ChangeState(MusicController.MUSIC_STATE.DUNGEON);

                    // tomb is unlocked only if neither it nor its endless flag has already been
                    // set.
                    if (PlayerPrefs.GetInt("tomb") == 0 && PlayerPrefs.GetInt("tombEndless") == 0)
                        PlayerPrefs.SetInt("tomb", 1);

                    if (PlayerPrefs.GetInt("prisonEndless") == 0)
                        PlayerPrefs.SetInt("prisonEndless", 1);

                    Fading.LoadScene("floor_waterDung", true);

                }
				break;
			case Locations.tomb:
				{
                    PlayerPrefs.SetInt("curDeep", GM.curDungLvl + 1);
                    Fading.LoadScene("floor_tomb", false);
                }
				break;
			case Locations.waterDung:
				{
                    if (GM.curDungLvl < 5 || PlayerPrefs.GetInt("Endless") == 1)
                    {
                        PlayerPrefs.SetInt("curDeep", GM.curDungLvl + 1);
                        Fading.LoadScene("floor_waterDung",false);                      
                    }
                    else
                    {
                        PlayerPrefs.SetInt("clearFloors", 0);

                        FindObjectOfType<MusicController>().ChangeState(MusicController.MUSIC_STATE.BOSS);

                        PlayerPrefs.SetInt("curDeep", 1);

                        if (PlayerPrefs.GetInt("waterDungBoss") == 0)
                            PlayerPrefs.SetInt("waterDungBoss", 1);

                        Fading.LoadScene("floor_waterDungBoss",false);
                    }
                }
				break;
			case Locations.waterDungBoss:
				{
                    PlayerPrefs.SetInt("clearFloors", 0);

                    FindObjectOfType<MusicController>().ChangeState(MusicController.MUSIC_STATE.DUNGEON);

                    if (PlayerPrefs.GetInt("ruins") == 0 && PlayerPrefs.GetInt("ruinsEndless") == 0)
                        PlayerPrefs.SetInt("ruins", 1);

                    if (PlayerPrefs.GetInt("waterDungEndless") == 0)
                        PlayerPrefs.SetInt("waterDungEndless", 1);

                    Fading.LoadScene("floor_ruins", false);

                }
				break;
			case Locations.ruins:
				{
                    if (GM.curDungLvl < 5 || PlayerPrefs.GetInt("Endless") == 1)
                    {
                        PlayerPrefs.SetInt("curDeep", GM.curDungLvl + 1);
                        Fading.LoadScene("floor_ruins",false);
                    }
                    else
                    {
                        // Save game/loc
                        PlayerPrefs.SetInt("curDeep", GM.curDungLvl + 1);
                        PlayerPrefs.SetInt("clearFloors", 0);

                        if (PlayerPrefs.GetInt("altarOfLight") == 0)
                            PlayerPrefs.SetInt("altarOfLight", 1);

                        if (PlayerPrefs.GetInt("ruinsEndless") == 0)
                            PlayerPrefs.SetInt("ruinsEndless", 1);

                        // The ruins have no boss scene: finishing floor 5 turns Endless mode on
                        // and reloads the ruins one floor deeper, so floor 5 becomes curDeep 6.
                        PlayerPrefs.SetInt("Endless", 1);
                        Fading.LoadScene("floor_ruins", false);

                    }
				}
				break;
			#endregion

			#region Special locations
			// Special locations reload whatever scene name is stored under loc; a location that
			// matches no case loads no scene at all.
			case Locations._shop:
			case Locations._ambush:
			case Locations._treasury:
				{
					Fading.LoadScene (PlayerPrefs.GetString ("loc"), false);
				}
				break;
			#endregion
		}
	} 
}
