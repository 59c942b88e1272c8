/*
 * Loads the current background's two textures from Resources and places them on opposite sides
 * according to Record.GetLR().
 */
using UnityEngine;

public class Background : MonoBehaviour
{
	public UITexture tex;
	public UITexture tex2;

	// Use this for initialization
	void Start()
	{
		// With currBackground 0 this gives "01", so the paths are bg/bg_01 and bg/bg_01a.
		string s = string.Format("{0:00}", GameManager.Instance.currBackground + 1);
		tex.mainTexture = Resources.Load<Texture2D>("bg/bg_" + s);

		s += "a";
		tex2.mainTexture = Resources.Load<Texture2D>("bg/bg_" + s);

		if (Record.GetLR() > 0)
		{
			tex.transform.localPosition = new Vector3(52f, 0f, 0f);
			tex2.transform.localPosition = new Vector3(-640f, 0f, 0f);
		} else
		{
			tex.transform.localPosition = new Vector3(-52f, 0f, 0f);
			tex2.transform.localPosition = new Vector3(640f, 0f, 0f);
		}
	}
}
