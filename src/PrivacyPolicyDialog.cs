/*
 * Shows the personalized-ads consent dialog, hiding the character while it is open. Each button
 * passes the choice to the ads manager or the no-ads flow, then closes the dialog and restores the
 * character. The privacy link opens a page chosen by the ads account in use.
 */
using Secure;
using UnityEngine;

public class PrivacyPolicyDialog : MonoBehaviour
{
	public void ShowDialog(bool isForced= false)
	{
		// A stored 0, which is also the default when nothing is saved, opens the dialog; isForced
		// opens it regardless.
		if (SecurePlayerPrefs.GetInt("personalized_ads", 0, true) == 0 || isForced)
		{
			FindObjectOfType<UIButtons>().HideCharacter();
			gameObject.SetActive(true);
		}
	}

	public void OnYesAgreeClicked()
	{
		AdsManager.SharedInstance.SetPersonalizedAds(true);
		gameObject.SetActive(false);
		FindObjectOfType<UIButtons>().showCharacter();
	}

	public void OnNoDisagreeClicked()
	{
		AdsManager.SharedInstance.SetPersonalizedAds(false);
		gameObject.SetActive(false);
		FindObjectOfType<UIButtons>().showCharacter();
	}

	public void OnProVersionClicked()
	{
		UIManager.SharedInstance.OnNoAdsClicked();
		gameObject.SetActive(false);
		FindObjectOfType<UIButtons>().showCharacter();
	}

	public void OnPrivacyPolicyClicked()
	{
		string privacyUrl = string.Empty;
		switch (AdsManager.SharedInstance.AccountUsed)
		{
			case AccountTitle.CaldaTro:
				privacyUrl = "https://policies.example/account-one/privacy"; 
				break;
			case AccountTitle.RenroVel:
				privacyUrl = "https://policies.example/account-two/privacy"; 
				break;
			case AccountTitle.DalvaRen:
				privacyUrl = "https://policies.example/account-three/privacy";
				break;
		}
		// Any account value outside the three cases leaves the string empty, so the default page
		// is used.
		if (string.IsNullOrEmpty(privacyUrl))
		{
			privacyUrl = "https://policies.example/default/privacy";
		}
		Application.OpenURL(privacyUrl);
	}
}
