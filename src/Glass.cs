/*
 * Glass pane that takes up to three cross-direction hits from the player before it shatters. Each
 * counted hit lowers lifeCount, swaps the crack texture, starts a short alpha flicker and plays a
 * sound. The contact that leaves lifeCount at zero bursts every monster whose CheckGlass returns
 * this pane's parent object, scatters shards along the collider, and destroys the parent. The
 * component sits on a child object, so the collider, positions and destruction all go through
 * transform.parent.
 */
using UnityEngine;
using System.Collections;

public class Glass : MonoBehaviour {

	[HideInInspector]
	public Game game;

	[HideInInspector]
	public bool isHor;

	[HideInInspector]
	public UITexture tex;

	/// <summary>
	/// Needs at least three textures, because the index formula only yields 0, 1 or 2.
	/// </summary>
	public Texture2D[] glassTex;

	[HideInInspector]
	public int lifeCount = 3;

	private float flickerTime = 0.5f;
	private float flickerInterval = 0.07f;

	void Start()
	{
		// Maps remaining hits to a texture: 3 gives 0, 2 gives 1, 1 gives 2, and 0 gives 3, which
		// Min clamps to 2.
		int texIndex = Mathf.Min (3 - lifeCount , 2);

		tex.mainTexture = glassTex [texIndex];
	}
    void OnTriggerEnter(Collider other)
    {
		if (other.tag == "Player")
		{
			Player player = other.gameObject.GetComponent<Player>();
			// Only hits across the pane count: a horizontal pane is damaged by TOP or BOTTOM
			// movement, a vertical one by LEFT or RIGHT. A side-on touch changes nothing but still
			// reaches the zero check below.
			if (isHor)
            {
				if (player.dir == Actor.ACTOR_DIR.TOP || player.dir == Actor.ACTOR_DIR.BOTTOM) {

					--lifeCount;

					int texIndex = Mathf.Min (3 - lifeCount , 2);

					tex.mainTexture = glassTex [texIndex];

					Flicker ();

					// glass1 marks a crack, glass2 the breaking hit.
					if (lifeCount > 0) {
						ISingleton<SoundManager>.Instance.PlaySound ("glass1");
					} else {
						ISingleton<SoundManager>.Instance.PlaySound ("glass2");
					}
				}
            }
            else
            {
				if (player.dir == Actor.ACTOR_DIR.LEFT || player.dir == Actor.ACTOR_DIR.RIGHT) {

					--lifeCount;

					int texIndex = Mathf.Min (3 - lifeCount , 2);

					tex.mainTexture = glassTex [texIndex];

					Flicker ();

					if (lifeCount > 0) {
						ISingleton<SoundManager>.Instance.PlaySound ("glass1");
					} else {
						ISingleton<SoundManager>.Instance.PlaySound ("glass2");
					}
				}
            }

			// Shatter step, reached on the contact that brings lifeCount to zero.
			if (lifeCount == 0) {

				float explodeForce = 30f;

				// Walks backwards so RemoveAt(i) does not shift monsters that have not been
				// visited yet.
				for (int i = game.lstMonster.Count - 1; i >= 0; i--) {
					Monster monster = game.lstMonster [i].monster;

					GameObject glassObj = monster.CheckGlass ();
					if ( glassObj != null && this.transform.parent.gameObject.GetInstanceID() == glassObj.GetInstanceID())
					{
						// Lays a 6x6 grid of pieces spaced 4 units apart, starting 14 units left
						// of and below the monster, so offsets run -14, -10 ... +6 on each axis:
						// 36 pieces per monster.
						Vector3 pos = monster.transform.localPosition;
						pos.x -= 14;
						pos.y -= 14;
						for (int k = 0; k < 6; k++) {
							for (int j = 0; j < 6; j++) {
								Vector3 newPos = pos;
								newPos.x += j*4;
								newPos.y += k*4;
							
						
								GameObject prefab = (GameObject) Resources.Load("Prefabs/MonsterExplosion");
								GameObject newExp = Instantiate(prefab);
								newExp.transform.parent = this.transform.parent.parent;
								newExp.transform.localScale = Vector3.one;
								newExp.transform.localPosition = newPos;
								
								Rigidbody rb = newExp.GetComponent<Rigidbody>();

								Vector3 posNorm = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0);
								posNorm.Normalize();

								UITexture expTex = newExp.GetComponent<UITexture>();

								expTex.color = Color.black;
								// Integer Random.Range excludes the max, so size is 8 to 15. The
								// force (16 - size + 0.1) * 6 gives 48.6 for size 8 and 6.6 for
								// size 15, so smaller pieces are pushed harder.
								int size = Random.Range(8, 16);
								expTex.width = size;
								expTex.height = size;

								rb.AddForce (posNorm * ((16-size + 0.1f) * 6));
							}
						}

						Destroy (monster.gameObject);
						game.lstMonster.RemoveAt(i);
					}
				}

				if (isHor) {
					BoxCollider bc = transform.parent.GetComponent<BoxCollider> ();
					Vector3 currPos = this.transform.parent.localPosition;

					// One shard per 8 units of collider width, stepping right from the parent's
					// position; size.x 40 gives 5 shards at x, x+8 ... x+32. The int cast
					// truncates, so a width under 8 gives none.
					int count = ((int) bc.size.x) / 8;

					for (int i = 0; i < count; i++) {
						GameObject prefab = (GameObject) Resources.Load("Prefabs/GlassExplosion");
						GameObject newExp = Instantiate(prefab);
						newExp.transform.parent = this.transform.parent.parent;
						newExp.transform.localScale = Vector3.one;
						newExp.transform.localPosition = currPos;
						newExp.name = "GlassExp";
						Rigidbody rb = newExp.GetComponent<Rigidbody>();

						Vector3 posNorm = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0);
						posNorm.Normalize();

						rb.AddForce (posNorm * explodeForce);

						currPos += new Vector3(8, 0f, 0f);

						UITexture expTex = newExp.GetComponent<UITexture>();

						expTex.color = new Color(41 / 255f, 55 / 255f, 143 / 255f, 102/255f);
					}
				}
				else {
					BoxCollider bc = transform.parent.GetComponent<BoxCollider> ();

					Vector3 currPos = this.transform.parent.localPosition;
					// Vertical panes start half the collider height below the centre; size.y 40
					// gives 5 shards at y-20, y-12, y-4, y+4 and y+12.
					currPos.y -= bc.size.y * 0.5f;

					int count = ((int) bc.size.y) / 8;

					for (int i = 0; i < count; i++) {
						GameObject prefab = (GameObject) Resources.Load("Prefabs/GlassExplosion");
						GameObject newExp = Instantiate(prefab);
						newExp.transform.parent = this.transform.parent.parent;
						newExp.transform.localScale = Vector3.one;
						newExp.transform.localPosition = currPos;
						newExp.name = "GlassExp";
						Rigidbody rb = newExp.GetComponent<Rigidbody>();

						Vector3 posNorm = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0);
						posNorm.Normalize();

						rb.AddForce (posNorm * explodeForce);

						currPos += new Vector3(0, 8f, 0f);

						UITexture expTex = newExp.GetComponent<UITexture>();

						expTex.color = new Color(41 / 255f, 55 / 255f, 143 / 255f, 102/255f);
					}
				}

				// Removing the parent also removes this child, its trigger and its running
				// flicker.
				Destroy (this.transform.parent.gameObject);
			}
		}
    }

	IEnumerator DestroyNextFrame()
	{
		yield return null;

		Destroy (transform.parent.gameObject);
	}

	void Flicker()
	{
		// Each counted hit starts its own coroutine, so hits close together run overlapping
		// flickers.
		StartCoroutine (Flicker2());
	}

	/// <summary>
	/// Alternates alpha between 0.5 and 1.0 every flickerInterval until flickerTime has passed.
	/// With 0.07 and 0.5 the loop runs 8 times (0.07 × 7 = 0.49 is still under 0.5), and then alpha
	/// is left at 1.
	/// </summary>
	IEnumerator Flicker2()
	{
		float currTime = 0;
		int currFlicker = 0;
		while (flickerTime > currTime) {

			yield return new WaitForSeconds (flickerInterval);

			currTime += flickerInterval;

			tex.alpha = 0.5f + (currFlicker * 0.5f);
			currFlicker = 1 - currFlicker;
		}

		tex.alpha = 1;
	}
}
