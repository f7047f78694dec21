using UnityEngine;



public class Gate : MonoBehaviour {

	
	public AudioSource scoreAudio;

	GameManager manager;			//a reference to the game manager

	/// <summary>
	/// Triggers can fire several times as different colliders of the car pass, so the point is only
	/// given once.
	/// </summary>
	bool addedScore = false;		//so that a player can only get one point per gate
			

	void Start () {
		manager = FindObjectOfType<GameManager> ();
	}
	
	void OnTriggerEnter (Collider other) {
		//Indica que o player passou pelo portal de pontos
		if (other.gameObject.transform.root.CompareTag("Player") && !addedScore) {	
			addedScore = true;
			
			manager.UpdateScore(1); 				//update the score
			scoreAudio.Play();						//play the score audio
		}
	}
}
