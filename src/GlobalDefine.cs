/*
 * Shared settings for stage count, life limits and string names used across the game. They are
 * static fields, not constants, so any code can change them at runtime.
 */
using UnityEngine;

public class GlobalDefine : MonoBehaviour {

	public static int STAGE_COUNT = 150;
	public static int DEFAULT_LIFE = 10;
	public static int ADD_LIFE = 15;
	public static int MAX_LIFE = 99;

	/// <summary>
	/// Pads to three digits: stage 7 formats as stg_007 and stage 150 as stg_150.
	/// </summary>
	public static string STAGE_FORMAT = "stg_{0:D3}";

	public static string CURRENT_STAGE_FORMAT = "curr_stg";
	public static string MAX_STAGE_FORMAT = "max_stg";
	public static string BGM_FORMAT = "bgm";
	public static string SOUND_FORMAT = "sound";
	public static string LR_FORMAT = "lr";
	public static string LIFE_COUNT = "lifecount";
	public static string REVIEW_CHECK = "reviewCheck";

	public static string BGM_ON = "BGM_ON";
	public static string SOUND_ON = "SOUND_ON";
}
