/*
 * Keeps hero unlock state in a singleton that survives scene loads. Serialized per-hero metadata
 * says whether a hero starts locked and how it can be unlocked, and a PlayerPrefs flag keyed by
 * "_isHeroUnlocked" plus the hero index records unlocks made at runtime. UnlockUserHero checks the
 * criteria and either spends cash or starts an IAP purchase. On success it calls
 * OnUserHeroUnlockedSuccessfully, which writes the flag, refreshes any UserHeroSelection in the
 * scene and notifies UIManager once every hero counts as unlocked. Hero indexes are positions in
 * the metadata array.
 */
using UnityEngine;
using Secure;

[System.Serializable]
public class UserHeroStats
{

}

[System.Serializable]
public class UserHeroMetadata
{
    public bool isLocked;

    public HeroUnlockCriteria unlockCriteria;

    public int primaryUnlockValue;

    public int secondaryUnlockValue;
}

public class UserHeroController : MonoBehaviour
{

    private static UserHeroController _controller;

    [SerializeField] private UserHeroStats[] userStats;

    [SerializeField] private UserHeroMetadata[] userHeroUnlockMeta;
   
    public static UserHeroController SharedInstance
    {
        get
        {
            return _controller;
        }
    }

    /// <summary>
    /// The first instance becomes the shared one and persists across scenes; any later copy is
    /// destroyed at once, so the serialized arrays come from the first scene that had one.
    /// </summary>
    private void Awake()
    {
        if (_controller == null)
        {
            _controller = this;
            DontDestroyOnLoad(gameObject);
        }
        else
            DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Returns null rather than throwing for an index outside the array, such as -1 or Length.
    /// </summary>
    public UserHeroStats GetUserStats(int index)
    {
        if (index >= 0 && index < userStats.Length)
            return userStats[index];
        return null;
    }

    public UserHeroMetadata GetUserUnlockMeta(int index)
    {
        if (index >= 0 && index < userHeroUnlockMeta.Length)
            return userHeroUnlockMeta[index];
        return null;
    }

    /// <summary>
    /// A hero counts as unlocked if its metadata never marked it locked or its PlayerPrefs flag
    /// equals 1; out-of-range indexes are reported as locked.
    /// </summary>
    public bool IsUserHeroUnlocked(int index)
    {
        if (index >= 0 && index < userHeroUnlockMeta.Length)
            return !userHeroUnlockMeta[index].isLocked || PlayerPrefs.GetInt("_isHeroUnlocked" + index, 0) == 1;
        return false;
    }

    public int GetUnlockedHeroCount()
    {
        int count = 0;
        for (int i = 0; i < userHeroUnlockMeta.Length; i++)
        {
            if (IsUserHeroUnlocked(i))
                count++;
        }
        return count;
    }

    /// <summary>
    /// Returns true only when the unlock completes right now. For the four handled criteria
    /// failedCriteria is the hero's own criteria, even on success; for an out-of-range index or an
    /// already unlocked hero it is HeroUnlockCriteria.Both.
    /// </summary>
    public bool UnlockUserHero(int index, out HeroUnlockCriteria failedCriteria)
    {
        if (index >= 0 && index < userHeroUnlockMeta.Length)
        {
            UserHeroMetadata unlockMeta = userHeroUnlockMeta[index];
            if (unlockMeta.isLocked && !IsUserHeroUnlocked(index))
            {
                failedCriteria = unlockMeta.unlockCriteria;
                switch (unlockMeta.unlockCriteria)
                {
                    case HeroUnlockCriteria.VirtualCurrency:
                        {
                            // Example: a price of 500 with 700 cash leaves 200 and unlocks; with
                            // 400 cash it returns false so the caller can show the shortfall.
                            if (unlockMeta.primaryUnlockValue <= UIManager.SharedInstance.PlayerCash)
                            {
                                UIManager.SharedInstance.PlayerCash -= unlockMeta.primaryUnlockValue;
                                OnUserHeroUnlockedSuccessfully(index);
                                return true;
                            }
                            else
                                return false;
                        }
                    // Only starts a purchase, with primaryUnlockValue as the product index, and
                    // returns false; the unlock flag is not written here.
                    case HeroUnlockCriteria.IAP:
                        {
                            IAPController.SharedInstance.PurchaseNonConsumableProduct(unlockMeta.primaryUnlockValue);
                            return false;
                        }
                    // Tries cash first and falls back to buying the product at
                    // secondaryUnlockValue when cash is short; returns true only if cash paid.
                    case HeroUnlockCriteria.Both:
                        {
                            if (unlockMeta.primaryUnlockValue <= UIManager.SharedInstance.PlayerCash)
                            {
                                UIManager.SharedInstance.PlayerCash -= unlockMeta.primaryUnlockValue;
                                OnUserHeroUnlockedSuccessfully(index);
                                return true;
                            }
                            else
                            {
                                IAPController.SharedInstance.PurchaseNonConsumableProduct(unlockMeta.secondaryUnlockValue);
                            }
                            return false;
                        }
                    // Compares primaryUnlockValue with the player's unlocked level number and
                    // spends nothing.
                    case HeroUnlockCriteria.LevelBased:
                        {
                            if (unlockMeta.primaryUnlockValue <= UIManager.SharedInstance.UnlockedLevelNumber)
                            {
                                OnUserHeroUnlockedSuccessfully(index);
                                return true;
                            }
                            return false;
                        }
                }
            }
        }

        failedCriteria = HeroUnlockCriteria.Both;
        return false;
    }

    /// <summary>
    /// Persists the flag and redraws the selection screen if one is present; the all-unlocked check
    /// runs even when the index is out of range.
    /// </summary>
    public void OnUserHeroUnlockedSuccessfully(int index)
    {
        if (index >= 0 && index < userHeroUnlockMeta.Length)
        {
            PlayerPrefs.SetInt("_isHeroUnlocked" + index, 1);
            UserHeroSelection selection = FindObjectOfType <UserHeroSelection>();
            if (selection != null)
                selection.ShowSelectedHero();
        }

        if (IsAllHeroesUnlocked())
            UIManager.SharedInstance.OnAllHereosUnlocked();
    }

    /// <summary>
    /// Sets the flag for every hero regardless of metadata, then refreshes the selection and
    /// notifies UIManager without checking the count.
    /// </summary>
    public void UnlockAllHeroes()
    {
        for (int i = 0; i < userHeroUnlockMeta.Length; i++)
            PlayerPrefs.SetInt("_isHeroUnlocked" + i, 1);

        UserHeroSelection selection = FindObjectOfType<UserHeroSelection>();
        if (selection != null)
            selection.ShowSelectedHero();

        UIManager.SharedInstance.OnAllHereosUnlocked();
    }

    public bool IsAllHeroesUnlocked()
    {
        // With an empty metadata array the count is 0, so this returns true.
        return GetUnlockedHeroCount() >= userHeroUnlockMeta.Length;
    }
}
