/*
 * Drives the hero selection screen: it takes the hero models from the children of the object
 * tagged "UserHeroesRepo", shows only the one at selectedHero, and enables the select or unlock
 * button depending on whether UserHeroController reports that hero unlocked. Child order must
 * match the controller's metadata indexes, since the same selectedHero is used for both. An
 * unlocked hero becomes UIManager's CurrentSelectedHero as soon as it is shown; a locked one goes
 * through UnlockUserHero, with a popup offering a rewarded video when cash is short.
 */
using UnityEngine;
using UnityEngine.UI;
using Secure;

public class UserHeroSelection : MonoBehaviour
{
    /// <summary>
    /// Filled from the repo's children; stays null if no object carries the tag.
    /// </summary>
    private GameObject[] userHeroes;

    [SerializeField] private GameObject unlockButton;

    [SerializeField] private Button selectButton;

    private int selectedHero;

    private void Awake()
    {
        InitHeroReferences();
    }

    /// <summary>
    /// Restores the last chosen hero, shows the repo object while this screen is active, and points
    /// the root canvas at the main camera.
    /// </summary>
    private void OnEnable()
    {
        selectedHero = UIManager.SharedInstance.CurrentSelectedHero;
        ShowSelectedHero();

        if(userHeroes[0] != null)
            userHeroes[0].transform.parent.gameObject.SetActive(true);

        transform.root.GetComponent<Canvas>().worldCamera = Camera.main;
    }

    private void OnDisable()
    {
        // Hides the repo again so the models are not left visible.
        if (userHeroes[0] != null)
            userHeroes[0].transform.parent.gameObject.SetActive(false);
    }

    public void OnNextHeroClicked()
    {
        selectedHero++;
        // Wraps around: with 4 heroes, index 3 goes to 0.
        if (selectedHero >= userHeroes.Length)
            selectedHero = 0;

        ShowSelectedHero();
    }

    public void OnPreviousHeroClicked()
    {
        selectedHero--;
        // Wraps around: with 4 heroes, index 0 goes to 3.
        if (selectedHero < 0)
            selectedHero = userHeroes.Length - 1;

        ShowSelectedHero();
        if (UserHeroController.SharedInstance.IsUserHeroUnlocked(selectedHero))
            UIManager.SharedInstance.CurrentSelectedHero = selectedHero;
    }
    
    public void OnHeroUnlockClicked()
    {
        HeroUnlockCriteria unlockCriteria;
        // On failure only VirtualCurrency and LevelBased get feedback here; IAP and Both have
        // already handed off to a purchase.
        if (UserHeroController.SharedInstance.UnlockUserHero(selectedHero, out unlockCriteria) == false)
        {
            if (unlockCriteria == HeroUnlockCriteria.VirtualCurrency)
            {
                // Shortfall is price minus cash, for example 500 - 320 = 180.
                int amountToCollect = UserHeroController.SharedInstance.GetUserUnlockMeta(selectedHero).primaryUnlockValue - UIManager.SharedInstance.PlayerCash;
                GenericPopup.SharedInstance.Create("Not Enough Cash!", "You require further <b>" + amountToCollect + "</b> cash to unlock it!",
                    "Cancel", (popup) =>
                    {
                        Destroy(popup);
                    },
                    "Watch Video", (popup) =>
                    {

                        AdsManager.SharedInstance.OnRewardedVideoCompleted = (reward) =>
                        {
                            UIManager.SharedInstance.PlayerCash = UIManager.SharedInstance.PlayerCash + reward;
                        };
                        // The popup closes only if ShowRewardedVideo returns true; otherwise it
                        // stays open so the player can try again.
                        if (AdsManager.SharedInstance.ShowRewardedVideo())
                            Destroy(popup);
                    }
                );
            }
            else if (unlockCriteria == HeroUnlockCriteria.LevelBased)
            {
                print("Level Based Error Message!!!");
            }
        }
    }

    private void InitHeroReferences()
    {
        GameObject heroRepo = GameObject.FindGameObjectWithTag("UserHeroesRepo");
        if (heroRepo != null)
        {
            Transform t = heroRepo.transform;
            userHeroes = new GameObject[t.childCount];
            for (int i = 0; i < userHeroes.Length; i++)
                userHeroes[i] = t.transform.GetChild(i).gameObject;
        }
    }

    public void ShowSelectedHero()
    {
        // Unity's == null is also true for a destroyed object, so references are gathered again if
        // the first cached hero is gone.
        if (userHeroes[0] == null)
            InitHeroReferences();

        for (int i = 0; i < userHeroes.Length; i++)
        {
            if (selectedHero == i)
            {
                userHeroes[i].SetActive(true);
            }
            else
            {
                userHeroes[i].SetActive(false);
            }
        }

        if (UserHeroController.SharedInstance.IsUserHeroUnlocked(selectedHero))
        {
            selectButton.interactable = true;
            unlockButton.gameObject.SetActive(false);
            // Storing the index here means browsing onto an unlocked hero makes it the current
            // selection.
            UIManager.SharedInstance.CurrentSelectedHero = selectedHero;
        }
        else
        {
            selectButton.interactable = false;
            unlockButton.gameObject.SetActive(true);
        }    
    }
}
