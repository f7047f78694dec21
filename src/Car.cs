using UnityEngine;

public class Car : MonoBehaviour {

	//THE CAR COMES APART: EVERY PART IS LEFT WHERE IT IS
	public void FallApart() {
		transform.DetachChildren();
	}
}
