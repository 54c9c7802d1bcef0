/*
 * Shows a one-time welcome reward: ShowDialog opens it only while the configuration offers the
 * reward and the secure "is_welcome" flag is 0, and OnClaimClicked pays the reward and notifies
 * any listener.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class WelcomeDialog : MonoBehaviour
{
    public UnityAction onDialogClosedEvent;

    [SerializeField] private Text welcomeText;
    
    public bool ShowDialog()
    {
        if(StarterPack.Configuration.SharedInstance.IsWelcomeRewardAvailable && Secure.SecurePlayerPrefs.GetInt("is_welcome", 0, true) == 0)
        {
            // welcomeText must hold {0} for the product name and {1} for the reward.
            welcomeText.text = string.Format(welcomeText.text, Application.productName, StarterPack.Configuration.SharedInstance.WelcomeReward);
            gameObject.SetActive(true);
            // Set on showing, not on claiming.
            Secure.SecurePlayerPrefs.SetInt("is_welcome", 1, true);
            return true;
        }
        return false;
    }

    public void OnClaimClicked()
    {
        UIManager.SharedInstance.PlayerCash += StarterPack.Configuration.SharedInstance.WelcomeReward;
        gameObject.SetActive(false);
        if (onDialogClosedEvent != null)
            onDialogClosedEvent();
    }
}
