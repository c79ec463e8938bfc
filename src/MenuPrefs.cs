/*
 * Seeds the game's saved settings in PlayerPrefs. On Awake it writes one level-4 value every time,
 * then writes the full default table only when no highestLevel key exists, so an existing save
 * keeps its progress. The table covers global flags and, for each of 20 levels, a name, an unlock
 * flag, a score and a block of per-level limits.
 */
using UnityEngine;

public class MenuPrefs : MonoBehaviour 
{
	void Awake()
	{
		// This runs before the HasKey check, so the value is rewritten on every load, even over an
		// existing save. The level 4 block in WriteDefaults sets no minBorderMexies, so this is
		// the only place shown that supplies it.
		PlayerPrefs.SetInt("lvl4_minBorderMexies", 18);

		// highestLevel marks a seeded save. Deleting it, or clearing all PlayerPrefs, causes every
		// default below to be written again, which resets unlocks and scores.
		if( PlayerPrefs.HasKey("highestLevel") == false )
			WriteDefaults();
	}

	/// <summary>
	/// Each SetInt or SetString call overwrites any earlier value for its key. No PlayerPrefs.Save
	/// call is made here, so Unity stores the values at its normal save points, such as application
	/// quit.
	/// </summary>
	void WriteDefaults()
	{
		#region OVERALL
		// Progress starts at level 1 out of a maximum of 20, matching the twenty level blocks
		// below.
		PlayerPrefs.SetInt("highestLevel", 1);
		PlayerPrefs.SetInt("maximumLevel", 20);

		// PlayerPrefs has no boolean type, so flags are stored as ints, with 0 meaning off and 1
		// meaning on.
		PlayerPrefs.SetInt("gameFinished", 0);
		PlayerPrefs.SetInt("tutorialPlayed", 0);

		// Music and sound effects both default to enabled.
		PlayerPrefs.SetInt("music", 1);
		PlayerPrefs.SetInt("sfx", 1);

		PlayerPrefs.SetInt("bonusLevel", 0);
		// bonusLevel starts at 0 and bonus at the single letter X; the per-level adBonus values
		// below use M, L or T instead.
		PlayerPrefs.SetString("bonus", "X");

		#endregion

		#region LEVEL NAMES
		// Display names follow the key pattern lvl<N>_name for N from 1 to 20, the same numbering
		// used by every per-level key.
		PlayerPrefs.SetString("lvl1_name", "Brownsville, TX");
		PlayerPrefs.SetString("lvl2_name", "McAllen, TX");
		PlayerPrefs.SetString("lvl3_name", "Rio Grande City, TX");
		PlayerPrefs.SetString("lvl4_name", "Laredo, TX");
		PlayerPrefs.SetString("lvl5_name", "Eagle Pass, TX");
		PlayerPrefs.SetString("lvl6_name", "Del Rio, TX");
		PlayerPrefs.SetString("lvl7_name", "Terlingua, TX");
		PlayerPrefs.SetString("lvl8_name", "Fort Hancock, TX");
		PlayerPrefs.SetString("lvl9_name", "El Paso, TX");
		PlayerPrefs.SetString("lvl10_name", "Columbus, NM");
		PlayerPrefs.SetString("lvl11_name", "Antelope Wells, NM");
		PlayerPrefs.SetString("lvl12_name", "Douglas, AZ");
		PlayerPrefs.SetString("lvl13_name", "Sierra Vista, AZ");
		PlayerPrefs.SetString("lvl14_name", "Nogales, AZ");
		PlayerPrefs.SetString("lvl15_name", "Sasabe, AZ");
		PlayerPrefs.SetString("lvl16_name", "Lukeville, AZ");
		PlayerPrefs.SetString("lvl17_name", "Yuma, AZ");
		PlayerPrefs.SetString("lvl18_name", "Calexico, CA");
		PlayerPrefs.SetString("lvl19_name", "Pine Valley, CA");
		PlayerPrefs.SetString("lvl20_name", "San Diego, CA");
		#endregion

		#region UNLOCK
		// Only level 1 is unlocked on a fresh save; levels 2 to 20 start locked at 0.
		PlayerPrefs.SetInt("lvl1_unlock", 1);
		PlayerPrefs.SetInt("lvl2_unlock", 0);
		PlayerPrefs.SetInt("lvl3_unlock", 0);
		PlayerPrefs.SetInt("lvl4_unlock", 0);
		PlayerPrefs.SetInt("lvl5_unlock", 0);
		PlayerPrefs.SetInt("lvl6_unlock", 0);
		PlayerPrefs.SetInt("lvl7_unlock", 0);
		PlayerPrefs.SetInt("lvl8_unlock", 0);
		PlayerPrefs.SetInt("lvl9_unlock", 0);
		PlayerPrefs.SetInt("lvl10_unlock", 0);
		PlayerPrefs.SetInt("lvl11_unlock", 0);
		PlayerPrefs.SetInt("lvl12_unlock", 0);
		PlayerPrefs.SetInt("lvl13_unlock", 0);
		PlayerPrefs.SetInt("lvl14_unlock", 0);
		PlayerPrefs.SetInt("lvl15_unlock", 0);
		PlayerPrefs.SetInt("lvl16_unlock", 0);
		PlayerPrefs.SetInt("lvl17_unlock", 0);
		PlayerPrefs.SetInt("lvl18_unlock", 0);
		PlayerPrefs.SetInt("lvl19_unlock", 0);
		PlayerPrefs.SetInt("lvl20_unlock", 0);
		#endregion

		#region SCORE
		// Every level's score starts at 0.
		PlayerPrefs.SetInt("lvl1_score", 0);
		PlayerPrefs.SetInt("lvl2_score", 0);
		PlayerPrefs.SetInt("lvl3_score", 0);
		PlayerPrefs.SetInt("lvl4_score", 0);
		PlayerPrefs.SetInt("lvl5_score", 0);
		PlayerPrefs.SetInt("lvl6_score", 0);
		PlayerPrefs.SetInt("lvl7_score", 0);
		PlayerPrefs.SetInt("lvl8_score", 0);
		PlayerPrefs.SetInt("lvl9_score", 0);
		PlayerPrefs.SetInt("lvl10_score", 0);
		PlayerPrefs.SetInt("lvl11_score", 0);
		PlayerPrefs.SetInt("lvl12_score", 0);
		PlayerPrefs.SetInt("lvl13_score", 0);
		PlayerPrefs.SetInt("lvl14_score", 0);
		PlayerPrefs.SetInt("lvl15_score", 0);
		PlayerPrefs.SetInt("lvl16_score", 0);
		PlayerPrefs.SetInt("lvl17_score", 0);
		PlayerPrefs.SetInt("lvl18_score", 0);
		PlayerPrefs.SetInt("lvl19_score", 0);
		PlayerPrefs.SetInt("lvl20_score", 0);
		#endregion

		#region LVL 1
		// Each level block sets how many Mexies, Luchadors and TacoVans are available, the
		// minBorderMexies count, copsTime, copsNumber and an adBonus letter. Level 1 offers 3
		// Mexies and needs 3, so every one of them must reach the border.
		PlayerPrefs.SetInt("lvl1_availableMexies", 3);
		PlayerPrefs.SetInt("lvl1_availableLuchadors", 0);
		PlayerPrefs.SetInt("lvl1_availableTacoVans", 0);
		PlayerPrefs.SetInt("lvl1_minBorderMexies", 3);	//Min border mexies necessary
		// Across the table copsTime ranges from 12 in level 9 to 180 in level 19.
		PlayerPrefs.SetInt("lvl1_copsTime", 30);
		// copsNumber is 1 or 2 in every level of this table.
		PlayerPrefs.SetInt("lvl1_copsNumber", 1);
		// adBonus is M, L or T in every level; T appears only in levels 5 and 10.
		PlayerPrefs.SetString("lvl1_adBonus", "M");


		#endregion

		#region LVL 2
		// Level 2 adds one Luchador and needs 4 of its 5 Mexies.
		PlayerPrefs.SetInt("lvl2_availableMexies", 5);
		PlayerPrefs.SetInt("lvl2_availableLuchadors", 1);
		PlayerPrefs.SetInt("lvl2_availableTacoVans", 0);
		PlayerPrefs.SetInt("lvl2_minBorderMexies", 4);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl2_copsTime", 60);
		PlayerPrefs.SetInt("lvl2_copsNumber", 1);
		PlayerPrefs.SetString("lvl2_adBonus", "L");

		#endregion

		#region LVL 3
		// Level 3 gives 8 Mexies against a requirement of 5.
		PlayerPrefs.SetInt("lvl3_availableMexies", 8);
		PlayerPrefs.SetInt("lvl3_availableLuchadors", 1);
		PlayerPrefs.SetInt("lvl3_availableTacoVans", 0);
		PlayerPrefs.SetInt("lvl3_minBorderMexies", 5);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl3_copsTime", 60);
		PlayerPrefs.SetInt("lvl3_copsNumber", 1);
		PlayerPrefs.SetString("lvl3_adBonus", "L");


		#endregion

		#region LVL 4
		// Level 4 has no minBorderMexies line here; its value of 18 comes from Awake, so 18 of
		// these 40 Mexies are needed.
		PlayerPrefs.SetInt("lvl4_availableMexies", 40);
		PlayerPrefs.SetInt("lvl4_availableLuchadors", 0);
		PlayerPrefs.SetInt("lvl4_availableTacoVans", 0);
		PlayerPrefs.SetInt("lvl4_copsTime", 30);
		PlayerPrefs.SetInt("lvl4_copsNumber", 2);
		PlayerPrefs.SetString("lvl4_adBonus", "M");

		#endregion

		#region LVL 5
		// Level 5 is the first to offer a TacoVan and needs all 5 of its Mexies.
		PlayerPrefs.SetInt("lvl5_availableMexies", 5);
		PlayerPrefs.SetInt("lvl5_availableLuchadors", 1);
		PlayerPrefs.SetInt("lvl5_availableTacoVans", 1);
		PlayerPrefs.SetInt("lvl5_minBorderMexies", 5);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl5_copsTime", 90);
		PlayerPrefs.SetInt("lvl5_copsNumber", 2);
		PlayerPrefs.SetString("lvl5_adBonus", "T");

		#endregion

		#region LVL 6
		// Level 6 drops Luchadors to 0 and gives 2 TacoVans, needing all 3 Mexies.
		PlayerPrefs.SetInt("lvl6_availableMexies", 3);
		PlayerPrefs.SetInt("lvl6_availableLuchadors", 0);
		PlayerPrefs.SetInt("lvl6_availableTacoVans", 2);
		PlayerPrefs.SetInt("lvl6_minBorderMexies", 3);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl6_copsTime", 90);
		PlayerPrefs.SetInt("lvl6_copsNumber", 2);
		PlayerPrefs.SetString("lvl6_adBonus", "M");

		#endregion

		#region LVL 7
		// A vehicles key is written only for levels 7, 10, 12, 16, 17 and 20, each set to 1; the
		// other levels have no such key in the defaults.
		PlayerPrefs.SetInt("lvl7_vehicles", 1);
		PlayerPrefs.SetInt("lvl7_availableMexies", 5);
		PlayerPrefs.SetInt("lvl7_availableLuchadors", 1);
		PlayerPrefs.SetInt("lvl7_availableTacoVans", 2);
		PlayerPrefs.SetInt("lvl7_minBorderMexies", 5);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl7_copsTime", 120);
		PlayerPrefs.SetInt("lvl7_copsNumber", 2);
		PlayerPrefs.SetString("lvl7_adBonus", "M");

		#endregion

		#region LVL 8
		PlayerPrefs.SetInt("lvl8_availableMexies", 3);
		PlayerPrefs.SetInt("lvl8_availableLuchadors", 2);
		PlayerPrefs.SetInt("lvl8_availableTacoVans", 1);
		PlayerPrefs.SetInt("lvl8_minBorderMexies", 4);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl8_copsTime", 90);
		PlayerPrefs.SetInt("lvl8_copsNumber", 2);
		PlayerPrefs.SetString("lvl8_adBonus", "L");

		#endregion

		#region LVL 9
		PlayerPrefs.SetInt("lvl9_availableMexies", 5);
		PlayerPrefs.SetInt("lvl9_availableLuchadors", 3);
		PlayerPrefs.SetInt("lvl9_availableTacoVans", 1);
		PlayerPrefs.SetInt("lvl9_minBorderMexies", 6);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl9_copsTime", 12);
		PlayerPrefs.SetInt("lvl9_copsNumber", 1);
		PlayerPrefs.SetString("lvl9_adBonus", "L");

		#endregion

		#region LVL 10
		PlayerPrefs.SetInt("lvl10_vehicles", 1);
		PlayerPrefs.SetInt("lvl10_availableMexies", 1);
		PlayerPrefs.SetInt("lvl10_availableLuchadors", 0);
		PlayerPrefs.SetInt("lvl10_availableTacoVans", 0);
		PlayerPrefs.SetInt("lvl10_minBorderMexies", 6);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl10_copsTime", 90);
		PlayerPrefs.SetInt("lvl10_copsNumber", 2);
		PlayerPrefs.SetString("lvl10_adBonus", "T");

		#endregion

		#region LVL 11
		// Level 11 gives 3 Luchadors, the highest Luchador count in the table, shared only with
		// level 9.
		PlayerPrefs.SetInt("lvl11_availableMexies", 5);
		PlayerPrefs.SetInt("lvl11_availableLuchadors", 3);
		PlayerPrefs.SetInt("lvl11_availableTacoVans", 0);
		PlayerPrefs.SetInt("lvl11_minBorderMexies", 6);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl11_copsTime", 100);
		PlayerPrefs.SetInt("lvl11_copsNumber", 2);
		PlayerPrefs.SetString("lvl11_adBonus", "L");

		#endregion

		#region LVL 12
		PlayerPrefs.SetInt("lvl12_vehicles", 1);
		PlayerPrefs.SetInt("lvl12_availableMexies", 4);
		PlayerPrefs.SetInt("lvl12_availableLuchadors", 0);
		PlayerPrefs.SetInt("lvl12_availableTacoVans", 0);
		PlayerPrefs.SetInt("lvl12_minBorderMexies", 3);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl12_copsTime", 18);
		PlayerPrefs.SetInt("lvl12_copsNumber", 1);
		PlayerPrefs.SetString("lvl12_adBonus", "M");

		#endregion

		#region LVL 13
		PlayerPrefs.SetInt("lvl13_availableMexies", 2);
		PlayerPrefs.SetInt("lvl13_availableLuchadors", 1);
		PlayerPrefs.SetInt("lvl13_availableTacoVans", 0);
		PlayerPrefs.SetInt("lvl13_minBorderMexies", 3);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl13_copsTime", 90);
		PlayerPrefs.SetInt("lvl13_copsNumber", 2);
		PlayerPrefs.SetString("lvl13_adBonus", "M");

		#endregion

		#region LVL 14
		PlayerPrefs.SetInt("lvl14_availableMexies", 1);
		PlayerPrefs.SetInt("lvl14_availableLuchadors", 1);
		PlayerPrefs.SetInt("lvl14_availableTacoVans", 1);
		PlayerPrefs.SetInt("lvl14_minBorderMexies", 2);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl14_copsTime", 45);
		PlayerPrefs.SetInt("lvl14_copsNumber", 1);
		PlayerPrefs.SetString("lvl14_adBonus", "L");

		#endregion

		#region LVL 15
		// Levels 15 and 16 each offer 20 Mexies; level 16 raises the requirement from 3 to 18.
		PlayerPrefs.SetInt("lvl15_availableMexies", 20);
		PlayerPrefs.SetInt("lvl15_availableLuchadors", 0);
		PlayerPrefs.SetInt("lvl15_availableTacoVans", 1);
		PlayerPrefs.SetInt("lvl15_minBorderMexies", 3);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl15_copsTime", 60);
		PlayerPrefs.SetInt("lvl15_copsNumber", 2);
		PlayerPrefs.SetString("lvl15_adBonus", "M");

		#endregion

		#region LVL 16
		PlayerPrefs.SetInt("lvl16_vehicles", 1);
		PlayerPrefs.SetInt("lvl16_availableMexies", 20);
		PlayerPrefs.SetInt("lvl16_availableLuchadors", 0);
		PlayerPrefs.SetInt("lvl16_availableTacoVans", 1);
		PlayerPrefs.SetInt("lvl16_minBorderMexies", 18);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl16_copsTime", 60);
		PlayerPrefs.SetInt("lvl16_copsNumber", 1);
		PlayerPrefs.SetString("lvl16_adBonus", "M");

		#endregion

		#region LVL 17
		PlayerPrefs.SetInt("lvl17_vehicles", 1);
		PlayerPrefs.SetInt("lvl17_availableMexies", 5);
		PlayerPrefs.SetInt("lvl17_availableLuchadors", 2);
		PlayerPrefs.SetInt("lvl17_availableTacoVans", 2);
		PlayerPrefs.SetInt("lvl17_minBorderMexies", 6);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl17_copsTime", 70);
		PlayerPrefs.SetInt("lvl17_copsNumber", 2);
		PlayerPrefs.SetString("lvl17_adBonus", "L");

		#endregion

		#region LVL 18
		PlayerPrefs.SetInt("lvl18_availableMexies", 2);
		PlayerPrefs.SetInt("lvl18_availableLuchadors", 0);
		PlayerPrefs.SetInt("lvl18_availableTacoVans", 1);
		PlayerPrefs.SetInt("lvl18_minBorderMexies", 8);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl18_copsTime", 100);
		PlayerPrefs.SetInt("lvl18_copsNumber", 2);
		PlayerPrefs.SetString("lvl18_adBonus", "L");

		#endregion

		#region LVL 19
		// Level 19 offers 1 Mexie and needs 1, and it has both the most TacoVans of any level, 4,
		// and the longest copsTime, 180.
		PlayerPrefs.SetInt("lvl19_availableMexies", 1);
		PlayerPrefs.SetInt("lvl19_availableLuchadors", 0);
		PlayerPrefs.SetInt("lvl19_availableTacoVans", 4);
		PlayerPrefs.SetInt("lvl19_minBorderMexies", 1);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl19_copsTime", 180);
		PlayerPrefs.SetInt("lvl19_copsNumber", 1);
		PlayerPrefs.SetString("lvl19_adBonus", "M");

		#endregion

		#region LVL 20
		PlayerPrefs.SetInt("lvl20_vehicles", 1);
		PlayerPrefs.SetInt("lvl20_availableMexies", 3);
		PlayerPrefs.SetInt("lvl20_availableLuchadors", 1);
		PlayerPrefs.SetInt("lvl20_availableTacoVans", 1);
		PlayerPrefs.SetInt("lvl20_minBorderMexies", 6);	//Min border mexies necessary
		PlayerPrefs.SetInt("lvl20_copsTime", 120);
		PlayerPrefs.SetInt("lvl20_copsNumber", 2);
		PlayerPrefs.SetString("lvl20_adBonus", "L");

		#endregion
	}
}
