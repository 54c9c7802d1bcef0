/*
 * Asks CrossPromoManager for a banner each time it is enabled and hides itself if the request
 * fails. InitAd sets the model and loads its banner image. The shown event fires only after that
 * image has loaded, and the clicked event fires before the store page opens.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CrossPromoSDK
{
	public class CrossPromoBannerAdView : MonoBehaviour
	{
		public UnityAction<CrossPromoModel> OnCrossPromoBannerShown;
		public UnityAction<CrossPromoModel> OnCrossPromoBannerClicked;

		public CrossPromoModel Model
		{
			get;
			private set;
		}

		[SerializeField] private LazyImageLoader smartImage;

		private void OnEnable()
		{
			// SetActive(false) here also runs OnDisable, which unloads the banner and clears
			// Model.
			if (!CrossPromoManager.SharedInstance.LoadBannerAd(gameObject))
			{
				gameObject.SetActive(false);
			}
		}

		private void Start()
		{
			if (!CrossPromoManager.SharedInstance.isCrossPromoEnabled)
			{
				gameObject.SetActive(false);
			}
		}

		private void OnDisable()
		{
			CrossPromoManager.SharedInstance.UnloadBannerAd(gameObject);
			Model = null;
		}

		public void InitAd(CrossPromoModel model)
		{
			if (model == null)
			{
				gameObject.SetActive(false);
				return;
			}
			Model = model;
			// Each InitAd adds this handler once and OnImageDisplayed removes it, so each loaded
			// image produces one shown event.
			smartImage.OnImageLoaded += OnImageDisplayed;
			smartImage.ResetImage();
			smartImage.LoadImage(Model.BannerImage);
		}

		public void OnClickAd()
		{
			if (Model == null)
			{
				Debug.Log("Ad Data Null in OnClickAd");
				return;
			}
			string url = "market://details?id=" + Model.AndroidID;

			if (OnCrossPromoBannerClicked != null)
			{
				OnCrossPromoBannerClicked(Model);
			}
			Application.OpenURL(url);
		}

		private void OnImageDisplayed()
		{
			smartImage.OnImageLoaded -= OnImageDisplayed;
			Destroy(GetComponentInChildren<Text>());
			if (OnCrossPromoBannerShown != null)
			{
				OnCrossPromoBannerShown(Model);
			}
		}
	}
}
