/*
 * StartGame copies a stage name, four speeds and the coin explosion toggle from UI fields into the
 * GameManager singleton. It then changes the background and loads the game scene, so every value
 * is set before loading starts.
 */
using UnityEngine;

public class Main : MonoBehaviour {

	public UILabel stageName;
	public UILabel playerSpeed;
	public UILabel dynamicObjectSpeed;
	public UILabel snakeSpeed;
	public UILabel moveSpeed;
    public UIToggle coinExpType;
    public void StartGame()
	{
		ISingleton<GameManager>.Instance.stageName = stageName.text;
		// float.Parse throws FormatException on non-numeric text, which aborts before the scene
		// loads.
		ISingleton<GameManager>.Instance.playerSpeed = float.Parse(playerSpeed.text);
		ISingleton<GameManager>.Instance.dynamicObjectSpeed = float.Parse(dynamicObjectSpeed.text);
		ISingleton<GameManager>.Instance.snakeSpeed = float.Parse(snakeSpeed.text);
		ISingleton<GameManager>.Instance.moveSpeed = float.Parse(moveSpeed.text);
        ISingleton<GameManager>.Instance.coinExpType = coinExpType.value;

		ISingleton<GameManager> .Instance.ChangeBackground();

		ISingleton<GameManager> .Instance.LoadGameScene();
	}
}
