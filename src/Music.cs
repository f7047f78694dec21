/*
 * Keeps one music object across scene loads: Awake registers the first instance and destroys any
 * later copy.
 */
using UnityEngine;

public class Music : MonoBehaviour {

	static Music instance = null;


    // Use this for initialization
	void Awake () {
		if (instance == null) {
			instance = this;
		} else {
			Destroy(this.gameObject);
		}
		DontDestroyOnLoad (this.gameObject);
	}
}
