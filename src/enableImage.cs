/*
 * At start, activates this object's second child, which must exist.
 */
using UnityEngine;

public class enableImage : MonoBehaviour {

	// Use this for initialization
	void Start () {
        ImageEnable(transform.GetChild(1).gameObject);
	}
    public void ImageEnable(GameObject obj)
    {
        obj.gameObject.SetActive(true);
    }
}
