/*
 * Connects the game to a third-party purchase manager. It starts the manager with the configured
 * product list, forwards purchase and restore requests by product ID, and grants rewards when the
 * manager reports a successful purchase. Index-based overloads resolve the product ID by its
 * position in that configured list. Handlers are attached on enable and removed on disable, so
 * rewards are granted only while this object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPController : MonoBehaviour
{

    private static IAPController _controller;
    public static IAPController SharedInstance
    {
        get
        {
            return _controller;
        }
    }

    /// <summary>
    /// Asks the manager on every access rather than storing the result the init callback receives.
    /// </summary>
    public bool IsIAPInitialized
    {
        get
        {
            return ThirdParty.IAP.IAPManager.SharedInstance.IsInitialized();
        }
    }

    private void Awake()
    {
        if (_controller == null)
        {
            _controller = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// OnEnable runs before Start, so these handlers are attached before InitializePurchasing is
    /// called and the init result is not missed.
    /// </summary>
    private void OnEnable()
    {
        ThirdParty.IAP.IAPManager.SharedInstance.OnInAppPurchaseInitialized += OnIAPInitCompleted;
        ThirdParty.IAP.IAPManager.SharedInstance.OnInAppPurchaseSuccessful += OnProductPurchased;
        ThirdParty.IAP.IAPManager.SharedInstance.OnInAppPurchaseFailed += OnProductFailed;
    }

    // Use this for initialization
    void Start()
    {
        // Prepare all non-consumable products
        ThirdParty.IAP.IAPManager.SharedInstance.InitializePurchasing(StarterPack.Configuration.SharedInstance.AndroidIAPs);
    }

    private void OnDisable()
    {
        ThirdParty.IAP.IAPManager.SharedInstance.OnInAppPurchaseInitialized -= OnIAPInitCompleted;
        ThirdParty.IAP.IAPManager.SharedInstance.OnInAppPurchaseSuccessful -= OnProductPurchased;
        ThirdParty.IAP.IAPManager.SharedInstance.OnInAppPurchaseFailed -= OnProductFailed;
    }

    public List<ThirdParty.IAP.IAPManager.IAPProduct> GetAllProducts()
    {
        return StarterPack.Configuration.SharedInstance.AndroidIAPs;
    }

    #region PRODUCT_DETAILS

    /// <summary>
    /// An index outside the configured list throws an out-of-range exception from the list indexer.
    /// </summary>
    public string GetProductID(int index)
    {        
        var lst = GetAllProducts();
        return lst[index].productID;
    }

    public string GetProductLocalPrice(int index)
    {
        return GetProductLocalPrice(GetProductID(index));
    }

    public string GetProductLocalPrice(string productID)
    {
        return ThirdParty.IAP.IAPManager.SharedInstance.GetProductLocalizedPriceString(productID);
    }
    #endregion // PRODUCT_DETAILS
    
    #region IAP_Management

    public void PurchaseConsumableProduct(int index)
    {
        PurchaseConsumableProduct(GetProductID(index));
    }

    /// <summary>
    /// The consumable and non-consumable overloads make the same Purchase call; nothing here treats
    /// the two kinds differently.
    /// </summary>
    public void PurchaseConsumableProduct(string productID)
    {        
        ThirdParty.IAP.IAPManager.SharedInstance.Purchase(productID);
    }

    public void PurchaseNonConsumableProduct(int index)
    {
        PurchaseNonConsumableProduct(GetProductID(index));
    }

    public void PurchaseNonConsumableProduct(string productID)
    {
        ThirdParty.IAP.IAPManager.SharedInstance.Purchase(productID);
    }

    public void RestorePurchases()
    {
        ThirdParty.IAP.IAPManager.SharedInstance.RestoreNonConsumableItems();
    }
    #endregion // IAP_MANAGEMENT


    #region CALLBACKS

    void OnIAPInitCompleted(bool result)
    {
        Debug.Log("STARTER PACK: In App Purchase Manger Initialized = " + result);
    }

    /// <summary>
    /// The consumable flag is not used; the reward depends on the product ID alone.
    /// </summary>
    void OnProductPurchased(string productID, bool isConsumable)
    {
        AwardIAP(productID);
    }

    void OnProductFailed(string errorMessage)
    {
        Debug.Log("STARTER PACK: InApp Purchase Failed. Reason = " + errorMessage);
    }

    #endregion // CALLBACKS

    #region AWARD_IAP

    void AwardIAP(string purchasedProduct)
    {
        Debug.Log("STARTER PACK: Award user against purchased item.");
        
        var iaplst = GetAllProducts();
        // Fixed products are found by casting an Instance_IAPs value to a position in the
        // configured list, so the list order must match that enum.
        if (purchasedProduct.Equals(iaplst[(int)StarterPack.Configuration.Instance_IAPs.remove_all_ads].productID))
        {
            AdsManager.SharedInstance.DisableAllAds();            
        }
        else if (purchasedProduct.Equals(iaplst[(int)StarterPack.Configuration.Instance_IAPs.unlock_all_levels].productID))
        {
            UIManager.SharedInstance.UnlockAllLevels();            
        }
        else if (purchasedProduct.Equals(iaplst[(int)StarterPack.Configuration.Instance_IAPs.unlock_all_skins].productID))
        {
            UserHeroController.SharedInstance.UnlockAllHeroes();            
        }
        else if (purchasedProduct.Equals(iaplst[(int)StarterPack.Configuration.Instance_IAPs.all_access].productID))
        {
            // The all-access product grants all three rewards above in a single purchase.
            AdsManager.SharedInstance.DisableAllAds();
            UIManager.SharedInstance.UnlockAllLevels();            
            UserHeroController.SharedInstance.UnlockAllHeroes();            
        }
        else
        {
            // A hero's own product (primaryUnlockValue for IAP, secondaryUnlockValue for Both) unlocks that hero.
            UserHeroMetadata meta;
            // Walks hero indexes from 0 until GetUserUnlockMeta returns null, so the loop stops at
            // the first gap in hero numbering.
            for (int i = 0; (meta = UserHeroController.SharedInstance.GetUserUnlockMeta(i)) != null; i++)
            {
                // For example, a hero with IAP criteria and primaryUnlockValue 4 is compared
                // against the product at list position 4; Both criteria use secondaryUnlockValue
                // instead. If several heroes match the same product, each of them is unlocked.
                if ((meta.unlockCriteria == HeroUnlockCriteria.IAP && purchasedProduct.Equals(GetProductID(meta.primaryUnlockValue)))
                    || (meta.unlockCriteria == HeroUnlockCriteria.Both && purchasedProduct.Equals(GetProductID(meta.secondaryUnlockValue))))
                    UserHeroController.SharedInstance.OnUserHeroUnlockedSuccessfully(i);
            }
        }
    }
    #endregion // AWARD_IAP
}
