using UnityEngine;

public class Main : MonoBehaviour {

	public UILabel stageName;
	public UILabel playerSpeed;
	public UILabel dynamicObjectSpeed;
	public UILabel snakeSpeed;
	public UILabel moveSpeed;
    public UIToggle coinExpType;
    /// <summary>
    /// Copies the typed test values into GameManager and loads the game scene; float.Parse throws
    /// on empty or non-numeric label text.
    /// </summary>
    public void StartGame()
	{
		string stageNameText = stageName.text;
		string playerSpeedText = playerSpeed.text;
		string dynamicObjectSpeedText = dynamicObjectSpeed.text;
		string snakeSpeedText = snakeSpeed.text;
		string moveSpeedText = moveSpeed.text;

		ISingleton<GameManager>.Instance.stageName = stageNameText;
		ISingleton<GameManager>.Instance.playerSpeed = float.Parse(playerSpeedText);
		ISingleton<GameManager>.Instance.dynamicObjectSpeed = float.Parse(dynamicObjectSpeedText);
		ISingleton<GameManager>.Instance.snakeSpeed = float.Parse(snakeSpeedText);
		ISingleton<GameManager>.Instance.moveSpeed = float.Parse(moveSpeedText);
        ISingleton<GameManager>.Instance.coinExpType = coinExpType.value;

		ISingleton<GameManager> .Instance.ChangeBackground();

		ISingleton<GameManager> .Instance.LoadGameScene();
	}
}
