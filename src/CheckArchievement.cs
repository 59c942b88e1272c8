/*
 * Marks stages as cleared from a score, then refreshes the stage list and hides the loading
 * indicator when they exist.
 */
using UnityEngine;

public class CheckArchievement : MonoBehaviour
{

	public static void LoadAchievement(int score)
	{
		// Integer division: a score of 37 clears stages 0 to 2.
		int clear = score / 10;

		Debug.Log("clear count: "+clear);

		for (int i = 0; i < clear; i++)
		{
			Record.SetClear(i, 1, false);
		}

		Main2 main = GameManager.Instance.main;
		if (main != null)
		{
			StageList sl = main.stageList.GetComponent<StageList>();
			if (sl != null)
			{
				sl.UpdateList();
			}
		}

		if (GameManager.Instance.loading != null)
		{
			GameManager.Instance.loading.SetActive(false);
		}
	}
}
