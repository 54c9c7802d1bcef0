/*
 * Main-menu click handlers: Start takes the first child of the MainCamera-tagged object as the
 * character and activates it, and looks up an ExitDialog; the other public methods forward clicks
 * to the purchase, ads and rate singletons, open a page, show the exit dialog or toggle the
 * character.
 */
using UnityEngine;


public class UIButtons : MonoBehaviour
{


	[SerializeField]
	private ExitDialog exitPopup;

	[SerializeField]
	private PrivacyPolicyDialog privacyPopup;

    public GameObject character;

	// Use this for initialization
	void Start ()
    {
        // Throws if no object has the MainCamera tag or it has no children.
        character = GameObject.FindGameObjectWithTag("MainCamera").transform.GetChild(0).gameObject;
        character.SetActive(true);
        Debug.Log("character");


        // Replaces any dialog assigned in the Inspector.
        exitPopup = FindObjectOfType<ExitDialog>();

        privacyPopup.ShowDialog(false);
    }

    void showprivacy()
	{
		privacyPopup.ShowDialog (false);
	}


	public void OnNoAdsClicked()
	{
		IAPController.SharedInstance.PurchaseNonConsumableProduct (GameProductType.NO_ADS);	
	}
	
	public void OnRestoreClicked()
	{
		IAPController.SharedInstance.RestorePurchases ();	
	}



	public void OnMainMenuMoreGamesClicked()
	{
		print ("exit");
		AdsManager.SharedInstance.ShowMoreGames ();
    }


	public void OnMainMenuRateUsClicked()
	{
		RateUs.SharedInstance.ShowRateUs (true);
    }

	public void OnMainMenuLikeUsClicked() {
		string url = string.Empty;
		switch (AdsManager.SharedInstance.AccountUsed) {
		// Only CaldaTro sets a link; other accounts open the initial value.
		case AccountTitle.CaldaTro:
			url = "https://www.facebook.com/examplegamestudio/";
			break;
		}
		Application.OpenURL (url);
	}

	public void OnMainMenuExitClicked()
	{
		exitPopup.ShowDialog();
	}

    public void HideCharacter()
    {
        Debug.Log("HideCharacter");
        // Needs character set, which Start does.
        character.gameObject.SetActive(false);
    }
    public void showCharacter()
    {
        character.gameObject.SetActive(true);
    }
}
