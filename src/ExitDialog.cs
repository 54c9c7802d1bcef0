/*
 * Shows and hides a quit-confirmation dialog by enabling its images and activating its objects
 * together. The first image's enabled state serves as the open flag. Its ad slots are handed to
 * the cross-promo manager at start and again each time the dialog hides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class ExitDialog : MonoBehaviour
{
    public Action OnExitDialogShown;

    [SerializeField] private Image[] imagesRef;
    [SerializeField] private GameObject[] gameObjectsRef;
    [SerializeField] private List<GameObject> adsGameObjects;

    private void Start()
    {
        CrossPromoManager.SharedInstance.CacheExitCrossPromos(adsGameObjects);
    }

    public void ToggleExitDialog()
    {
        // The dialog counts as open when the first image is enabled, so imagesRef needs at least
        // one entry.
        if (imagesRef[0].enabled)
        {
            HideExitDialog();
        }
        else
        {
            ShowDialog();
        }
    }

    public void ShowDialog()
    {
        for (int i = 0; i < imagesRef.Length; i++)
        {
            imagesRef[i].enabled = true;
        }

        for (int i = 0; i < gameObjectsRef.Length; i++)
        {
            gameObjectsRef[i].SetActive(true);
        }

        if (OnExitDialogShown != null)
        {
            OnExitDialogShown();
        }

        // Raises the parent canvas to sorting order 50 so the dialog draws over lower-ordered
        // canvases; hiding does not restore it.
        GetComponentInParent<Canvas>().sortingOrder = 50;
    }

    void HideExitDialog()
    {
        for (int i = 0; i < imagesRef.Length; i++)
        {
            imagesRef[i].enabled = false;
        }

        for (int i = 0; i < gameObjectsRef.Length; i++)
        {
            gameObjectsRef[i].SetActive(false);
        }

        CrossPromoManager.SharedInstance.CacheExitCrossPromos(adsGameObjects);
    }

    public void OnYesClicked()
    {
        Application.Quit();
    }

    public void OnNoClicked()
    {
        HideExitDialog();
    }

    public void OnMoreGamesClicked()
    {
        AdsManager.SharedInstance.ShowMoreGames();
    }
}
