using UnityEngine;

/// <summary>
/// One stage of the stage list; incomplete is shown while the stage is locked.
/// </summary>
public class StageListElement : MonoBehaviour
{
	/// <summary>
	/// 0-based, like Record's current stage.
	/// </summary>
	public int stageIndex;

	public GameObject incomplete;

	void OnClick()
	{
		ISingleton<GameManager>.Instance.StartGame(this);
	}
}
