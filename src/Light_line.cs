/*
 * Drives eleven child bulbs with one of three coroutine patterns. The public LightPlay methods
 * start these by name.
 */
using System.Collections;
using UnityEngine;

public class Light_line : MonoBehaviour {
	/// <summary>
	/// Awake needs children named "0" to "10". A missing child makes FindChild return null, so
	/// reading .gameObject then throws.
	/// </summary>
	GameObject[] LightObject = new GameObject[11];

	void Awake() {
		for(int a = 0; a < LightObject.Length; a++) {
			LightObject[a] = this.transform.FindChild(a.ToString()).gameObject;
		}
	}

	/// <summary>
	/// This makes one pass, lighting each bulb for 0.05 s in index order.
	/// </summary>
	IEnumerator ActionLight() {
		for(int i = 0; i < LightObject.Length; i++) {
			LightObject[i].SetActive(true);
			yield return new WaitForSeconds(0.05f);
			LightObject[i].SetActive(false);
		}
	}

	/// <summary>
	/// This loops forever, swapping the even and the odd bulbs every 0.2 s.
	/// </summary>
	IEnumerator ActionLight2() {
		while(true) {
			for(int i = 0; i < LightObject.Length; i++) {
				if(i%2 == 0) {
					LightObject[i].SetActive(true);
				}
				else {
					LightObject[i].SetActive(false);
				}
			}
			yield return new WaitForSeconds(0.2f);
			for(int i = 0; i < LightObject.Length; i++) {
				if(i%2 == 1) {
					LightObject[i].SetActive(true);
				}
				else {
					LightObject[i].SetActive(false);
				}
			}
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// This loops forever: all bulbs on for 0.4 s, then all off for 0.2 s.
	/// </summary>
	IEnumerator ActionLight3() {
		while(true) {
			for(int i = 0; i < LightObject.Length; i++) {
				LightObject[i].SetActive(true);
			}
			yield return new WaitForSeconds(0.4f);
			for(int i = 0; i < LightObject.Length; i++) {
				LightObject[i].SetActive(false);
			}
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Each call starts another coroutine, so calling twice runs two copies at once.
	/// </summary>
	public void LightPlay() {
		StartCoroutine("ActionLight");
	}

	public void LightPlay2() {
		StartCoroutine("ActionLight2");
	}

	public void LightPlay3() {
		StartCoroutine("ActionLight3");
	}
}
