using UnityEngine;

/// <summary>
/// The game clock that the movers run on.
/// </summary>
public class TimeManager : ISingleton<TimeManager>
{
	public float deltaTime
	{
		get { return Time.deltaTime; }
	}
}
