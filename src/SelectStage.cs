/*
 * Swaps which stage graphic is active when a stage is chosen.
 */
using UnityEngine;

public class SelectStage : MonoBehaviour {
	[HideInInspector]
	public int stage_selected;
	public GameObject[] graphic;

	public void OnStageSelection(int stageselect){

		// stage_selected starts at 0, so the first call hides graphic[0].
		graphic[stage_selected].gameObject.SetActive(false);
		stage_selected = stageselect;
		graphic [stage_selected].gameObject.SetActive (true);
		Debug.Log (stageselect + " stage_selected 2 " + stage_selected);
	}

}
