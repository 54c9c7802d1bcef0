/*
 * Runs a persistent, single-instance rating popup. ShowRateUsAtLevel compares the play counter
 * GamePlayNumber with the given trigger values, unless the stored "isRated" flag is already 1.
 * ShowRateUs resets the popup and reveals the cancel button after 1.5 seconds. OnRatingSelected
 * lights the stars and switches between rating mode and feedback mode. OnRateClicked opens either
 * a mail draft or the store page. Cancel and Rate both set "isRated", which stops later
 * level-triggered prompts, while Later only hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RateUs : MonoBehaviour {

	[HideInInspector]
	public int GamePlayNumber;

	[SerializeField]
	private GameObject popup;
	[SerializeField]
	private RectTransform bg;
	[SerializeField]
	private GameObject cancelButton;
	[SerializeField]
	private GameObject rateButton;
	[SerializeField]
	private GameObject[] filledStars;
	[SerializeField]
	private InputField feebackText;

	private int starsRated;

	private static RateUs _instance;

	public static RateUs SharedInstance { get { return _instance; } }

	/// <summary>
	/// The first instance survives scene loads, and any later copy is destroyed at once, so
	/// SharedInstance keeps pointing at one object.
	/// </summary>
	void Awake() {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad (this.gameObject);
		} else {
			DestroyImmediate (this.gameObject);
		}
	}

	void OnDisable() {
		// Drops the EnableCancel call that ShowRateUs may still have pending.
		CancelInvoke ("EnableCancel");
	}

	/// <summary>
	/// Example: with GamePlayNumber 3, a call with (3, 5) shows the popup and returns true, while a
	/// call with (2) returns false.
	/// </summary>
	public bool ShowRateUsAtLevel(params int[] levelNumbers) {
		if (PlayerPrefs.GetInt ("isRated", 0) == 1) {
			return false;
		}
		for (int i = 0; i < levelNumbers.Length; i++) {
			if (GamePlayNumber == levelNumbers[i]) {
				ShowRateUs ();
				return true;
			}
		}
		return false;
	}

	public void ShowRateUs(bool showForced = false) {
		
		// Clears the previous session's stars, buttons and feedback text, so each showing starts
		// unrated.
		cancelButton.SetActive (false);
		rateButton.SetActive (false);
		for (int i = 0; i < filledStars.Length; i++) {
			filledStars[i].SetActive(false);
		}
		feebackText.text = string.Empty;
		feebackText.gameObject.SetActive (false);

		// 300 is the collapsed height, and OnRatingSelected grows it to 409 when the feedback
		// field is shown.
		bg.sizeDelta = new Vector2 (687f, 300f);

		popup.SetActive (true);
		GetComponent<Canvas> ().sortingOrder = 5000;
		
		// The cancel button only appears after 1.5 seconds, through Invoke.
		Invoke ("EnableCancel", 1.5f);
	}

	void EnableCancel() {
		cancelButton.SetActive (true);
	}

	public void OnRatingSelected(int starCount) {
		rateButton.SetActive (true);
		cancelButton.SetActive (true);
		starsRated = starCount;
		// A rating of zero or less switches to feedback mode, with the field focused. Example:
		// starCount 3 turns stars 0 to 2 on and the rest off.
		if (starsRated <= 0) {
			feebackText.gameObject.SetActive (true);
			EventSystem.current.SetSelectedGameObject (feebackText.gameObject);
			bg.sizeDelta = new Vector2 (687f, 409f);
			rateButton.GetComponentInChildren<Text> ().text = "Feedback";
		} else {
			feebackText.gameObject.SetActive (false);
			bg.sizeDelta = new Vector2 (687f, 300f);
			rateButton.GetComponentInChildren<Text> ().text = "Rate";
		}
		for (int i = 0; i < filledStars.Length; i++) {
			if (i < starsRated) {
				filledStars [i].SetActive (true);
			} else {
				filledStars [i].SetActive (false);
			}
		}
	}

	public void OnLaterClicked() {
		popup.SetActive (false);
	}

	public void OnCancelClicked() {
		popup.SetActive (false);
		PlayerPrefs.SetInt ("isRated", 1);
	}

	public void OnRateClicked() {
		if (starsRated <= 0) {
			string subject = MyEscapeURL ("Feedback - " + Application.productName);
			string body = MyEscapeURL ("Review: " + starsRated + " Stars\r\n\r\n" + feebackText.text + "\r\n\r\n");
			Application.OpenURL ("mailto:" + StarterPack.Configuration.SharedInstance.SupportEmail +"?subject=" + subject + "&body=" + body);
		} else {
			string url = "market://details?id=" + Application.identifier;
			Application.OpenURL (url);
		}
		popup.SetActive (false);
		PlayerPrefs.SetInt ("isRated", 1);
	}

	string MyEscapeURL (string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}
}
