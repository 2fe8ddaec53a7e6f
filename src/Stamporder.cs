using UnityEngine;

public class Stamporder : MonoBehaviour {


	/// <summary>
	/// Fixed display order of stamp sprites. The flower, heart and smiley stamps come first,
	/// followed by the common_sheet sprites. The numbers in the names skip values, so the entries
	/// cannot be generated from a counter. Each name must match a sprite name exactly.
	/// </summary>
	public static string[] sortedStamps = new string[] {
		"General stamps_flowers_1",
		"General stamps_flowers_2",
		"General stamps_flowers_3",
		"General stamps_flowers_4",
		"General stamps_flowers_5",
		"General stamps_flowers_6",
		"General stamps_flowers_7",
		"General stamps_flowers_8",
		"General stamps_flowers_9",
		"General stamps_flowers_10",
		"General stamps_flowers_12",
		"General stamps_hearts_1",
		"General stamps_hearts_2",
		"General stamps_hearts_4",
		"General stamps_smileys_1",
		"General stamps_smileys_2",
		"General stamps_smileys_3",
		"General stamps_smileys_4",
		"General stamps_smileys_5",
		"General stamps_smileys_7",
		"General stamps_smileys_8",
		"General stamps_smileys_10",
		
		"common_sheet_0",
		"common_sheet_1",
		"common_sheet_2",
		"common_sheet_3",
		"common_sheet_4",
		"common_sheet_5",
		"common_sheet_6",
		"common_sheet_7",
		"common_sheet_8",
		"common_sheet_10",
		"common_sheet_11",
		"common_sheet_12",
		"common_sheet_13",
		"common_sheet_14",
		"common_sheet_15",
		"common_sheet_16"
	};

}
