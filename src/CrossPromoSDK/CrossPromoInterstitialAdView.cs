/*
 * Shows a full-screen cross-promotion interstitial. InitAd loads the banner image, and ShowAd
 * switches on every child Image and reports the ad as shown. Closing by the cross, the Escape key
 * or a click on the ad reports whether the ad was clicked, then destroys the view's game object at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CrossPromoSDK
{
	public class CrossPromoInterstitialAdView : MonoBehaviour
	{
		public UnityAction OnCrossPromoInterCached;
		public UnityAction OnCrossPromoInterShown;
		public UnityAction<bool> OnCrossPromoInterClosed;

        public CrossPromoModel Model
        {
            get;
            private set;
        }

        [SerializeField] private LazyImageLoader smartImage;

        private void Awake()
        {
            // Adds the delegate value held at this moment. A handler assigned to
            // OnCrossPromoInterCached after Awake is not subscribed, and a null value adds
            // nothing.
            smartImage.OnImageLoaded += OnCrossPromoInterCached;
        }

		public void InitAd(CrossPromoModel model)
        {
	        Model = model;
            smartImage.LoadImage(model.BannerImage);
        }

        public void ShowAd()
        {
	        if (!CrossPromoManager.SharedInstance.isCrossPromoEnabled)
	        {
	        	return;
	        }
            // GetComponentsInChildren skips inactive objects, so only Images on active children
            // are switched on.
            Image[] renderersInChildren = GetComponentsInChildren<Image>();
            for (var i = 0; i < renderersInChildren.Length; i++)
            {
                renderersInChildren[i].enabled = true;
            }

            if (OnCrossPromoInterShown != null)
            {
                OnCrossPromoInterShown();
            }
        }

		public void OnClickAd()
		{
			if (Model == null)
			{
				Debug.Log("Ad Data Null in OnClickAd");
				return;
			}
			string url = "market://details?id=" + Model.AndroidID;

			// The close event gets true here, while the cross and the Escape key send false.
			CloseCrossPromo(true);

			Application.OpenURL(url);
		}

		public void OnCrossClicked()
		{
			CloseCrossPromo(false);
		}

		private void CloseCrossPromo(bool isClickedOnAd)
		{
			if (OnCrossPromoInterClosed != null)
			{
				OnCrossPromoInterClosed(isClickedOnAd);
			}
			DestroyImmediate(gameObject);
		}

		private void Update()
		{
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnCrossClicked();
            }
		}
	}
}
