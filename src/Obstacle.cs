using UnityEngine;



public class Obstacle : MonoBehaviour {

	//if there is a collision detected, game over
	GameManager manager;	//a reference to the game manager

	// Use this for initialization
	void Start () {
		manager = FindObjectOfType<GameManager> ();
	}
	
	void OnCollisionEnter (Collision other) {
		//Detecta se o player colidiu com algo
		if (other.gameObject.transform.root.CompareTag("Player")) {	
			manager.GameOver();
		}
	}

}
