/*
 * Handles store button clicks: free coins plays a click sound and shows a rewarded video whose
 * reward is added to the player's cash, while the other buttons start non-consumable purchases
 * through IAPController by product index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class StoreView : MonoBehaviour
{
    public void OnFreeCoinsClicked()
    {
        AudioManager.SharedInstance.PlayButtonClickedSound();
        // Assigning with = replaces any earlier handler, so only this callback pays out, and it is
        // set before the video starts so the reward is not missed.
        AdsManager.SharedInstance.OnRewardedVideoCompleted = (reward) =>
        {
            UIManager.SharedInstance.PlayerCash = UIManager.SharedInstance.PlayerCash + reward;
        };
        AdsManager.SharedInstance.ShowRewardedVideo();
    }

    public void OnNoAdsClicked()
    {
        PurchaseNonConsumableItem(GameProductType.NO_ADS);
    }

    public void OnUnlockLevelsClickedClicked()
    {
        // The enum value is cast to int because purchases are identified by index.
        PurchaseNonConsumableItem((int)StarterPack.Configuration.Instance_IAPs.unlock_all_levels);
    }

    public void OnUnlockHeroesClickedClicked()
    {
        PurchaseNonConsumableItem((int)StarterPack.Configuration.Instance_IAPs.unlock_all_skins);
    }

    public void OnGetAllClicked()
    {
        PurchaseNonConsumableItem((int)StarterPack.Configuration.Instance_IAPs.all_access);
    }

    void PurchaseNonConsumableItem(int index)
    {
        IAPController.SharedInstance.PurchaseNonConsumableProduct(index);
    }
}
