using UnityEngine;

/// <summary>
/// The stage list: stage 1 is always open, and each later stage opens once the one before it is
/// cleared.
/// </summary>
public class StageList : MonoBehaviour
{
	void Start()
	{
		UpdateList();
	}

	public void UpdateList()
	{
		foreach (StageListElement element in GetComponentsInChildren<StageListElement>(true))
		{
			bool open = element.stageIndex == 0 || Record.GetClear(element.stageIndex - 1) > 0;
			element.incomplete.SetActive(!open);
		}
	}
}
