using UnityEngine;

/// <summary>
/// The game scene's "no network" dialog; closing it gives back the page it covered.
/// </summary>
public class NetworkStatus : MonoBehaviour
{
	public GameObject dialog;

	GameManager.PAGE_TYPE coveredPage;

	void Start()
	{
		ISingleton<GameManager>.Instance.networkStatus = this;
	}

	public void Show()
	{
		coveredPage = ISingleton<GameManager>.Instance.currPage;
		dialog.SetActive(true);
		ISingleton<GameManager>.Instance.currPage = GameManager.PAGE_TYPE.NETWORK_STATUS;
	}

	public void OnClose()
	{
		ISingleton<SoundManager>.Instance.PlaySound("button");

		dialog.SetActive(false);
		ISingleton<GameManager>.Instance.currPage = coveredPage;
	}
}
