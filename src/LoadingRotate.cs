using UnityEngine;

public class LoadingRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Turns 90 degrees per second around Z, independent of frame rate.
        this.transform.Rotate(Vector3.forward * 90*Time.deltaTime);
	}
}
