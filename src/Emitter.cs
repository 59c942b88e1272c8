/*
 * A hazard that counts TimeManager time while in SHOT state. Every emitTime seconds it fires four
 * Shot prefabs left, right, up and down from its own spot and plays a shot sound. During the last
 * flickerTime seconds before each volley it cycles its texture through emitterColors every
 * flickerInterval. Firing clears the flicker flag, which ends that cycle and brings back the first
 * color. Touching it explodes the player.
 */
using UnityEngine;
using System.Collections;

public class Emitter : MonoBehaviour {
	
	public enum EMITTER_STATE {
		STOP,
		SHOT
	}
	
	[HideInInspector]
	public EMITTER_STATE state;
	public float emitTime = 5f;
	public float flickerTime = 2f;
	float	currTime;
	public UITexture emitterTexture; 
	public float flickerInterval = 0.1f;
	bool flickered;
	public Color[] emitterColors;
	[HideInInspector]
	public Game game;

	public void SetState (EMITTER_STATE _s){
		state = _s;	
	}
	
	void Start () {
		emitterTexture.color = emitterColors[0];
	}
	
	void Update () {
		if (state == EMITTER_STATE.SHOT){
			currTime += ISingleton<TimeManager>.Instance.deltaTime;
			if (currTime > emitTime){
				Shot();
			}

			// The flickered flag stops a new coroutine from starting each frame; with emitTime 5
			// and flickerTime 2, flickering starts after 3 seconds.
			if ((currTime > (emitTime - flickerTime)) && (!flickered)){
				Flicker ();
			}
		}
	}

	void Shot () {
		flickered = false;
		currTime = 0;

		Vector3[] vs = new Vector3[]{Vector3.left, Vector3.right, Vector3.up, Vector3.down};
		ISingleton<SoundManager>.Instance.PlaySound ("shot");
		for (int i=0;i<4; i++){
			GameObject goShotPrefabObj = (GameObject)Resources.Load("Prefabs/Shot");
			GameObject goShot = Instantiate(goShotPrefabObj);
			goShot.transform.parent = transform.parent;
			goShot.transform.localScale = Vector3.one;
			goShot.transform.localPosition = transform.localPosition;
			Shot sc = goShot.GetComponent<Shot>();
			sc.dir = vs [i];
			sc.speed = 300;
			sc.game = this.game;
		}
	}

	void Flicker () {
		flickered = true;
		StartCoroutine(Flicker2());
	}
	
	IEnumerator Flicker2 () {
		int currIndex = 0;
		while (flickered){
			yield return new WaitForSeconds(flickerInterval);
			emitterTexture.color = emitterColors[currIndex++];
			currIndex %= this.emitterColors.Length;
		}
		emitterTexture.color = emitterColors[0];
	}
	
	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player"){
			ISingleton<GameManager>.Instance.PlayerExplosion (other.gameObject);
		}
	}
}
