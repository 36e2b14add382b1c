/*
 * Picks a light pattern for four child light lines (up, right, down, left) from the GameObject's
 * name. HOUSE alternates its bulbs, FaceBook reruns a single sweep every second, and Cloth or any
 * other name blinks all bulbs together.
 */
using System.Collections;
using UnityEngine;

public class LightEvent : MonoBehaviour {

	/// <summary>
	/// Awake fills this in the fixed order up, right, down, left.
	/// </summary>
	Light_line[] L_LIGHT = new Light_line[4];

	void Awake() {
		L_LIGHT[0] = this.transform.FindChild("Light_UP").GetComponent<Light_line>();
		L_LIGHT[1] = this.transform.FindChild("Light_RIGHT").GetComponent<Light_line>();
		L_LIGHT[2] = this.transform.FindChild("Light_DOWN").GetComponent<Light_line>();
		L_LIGHT[3] = this.transform.FindChild("Light_LEFT").GetComponent<Light_line>();
	}

	void Start () {
		if(this.gameObject.name == "Cloth") {
			StartAction3();
		}
		else if(this.gameObject.name == "HOUSE") {
			StartAction2();
		}
		else if(this.gameObject.name == "FaceBook") {
			StartCoroutine("StartAction");
		}
		else {
			StartAction3();
		}
	}

	IEnumerator StartAction() {
		int rndStart = Random.Range(0, 2);

		// Each second starts a new sweep on all four lines. One sweep takes about 0.55 s, so
		// sweeps normally do not overlap.
		while(true) {
			for(int i = 0; i < L_LIGHT.Length; i++) {
				L_LIGHT[i].LightPlay();
			}
			yield return new WaitForSeconds(1f);
		}
	}

	private void StartAction2() {
		for(int a = 0; a < L_LIGHT.Length; a++) {
			L_LIGHT[a].LightPlay2();
		}
	}

	private void StartAction3() {
		for(int a = 0; a < L_LIGHT.Length; a++) {
			L_LIGHT[a].LightPlay3();
		}
	}
}
