/*
 * Represents one entry of the more-games list. InitAd names the game object after the model's ID
 * and loads its list image, reporting cached once the image is ready. The Image stays hidden from
 * Awake until ShowAd enables it and reports shown, so caching and display are separate steps that
 * the caller sequences.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CrossPromoSDK
{
	public class CrossPromoListItemView : MonoBehaviour
	{
		public UnityAction<CrossPromoModel> OnCrossPromoListItemCached;
		public UnityAction<CrossPromoModel> OnCrossPromoListItemShown;
		public UnityAction<CrossPromoModel> OnCrossPromoListItemClicked;

        public CrossPromoModel Model
        {
            get;
            private set;
        }

        private LazyImageLoader smartImage;
		private Image image;

        private void Awake()
        {
	        // Both components must be on this same game object. A missing Image makes the next
	        // line throw.
	        image = GetComponent<Image>();
	        image.enabled = false;
            smartImage = GetComponent<LazyImageLoader>();
        }

		public void InitAd(CrossPromoModel model)
        {
	        // For example, a model with ID 42 produces an object named "42".
	        gameObject.name = model.ID.ToString();
	        Model = model;
            smartImage.OnImageLoaded += OnImageLoadedHandler;
            smartImage.ResetImage();
	        smartImage.LoadImage(model.ListItemImage);
        }

        public void ShowAd()
        {
            image.enabled = true;    
            if (OnCrossPromoListItemShown != null)
            {
                OnCrossPromoListItemShown(Model);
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

			if (OnCrossPromoListItemClicked != null)
			{
				OnCrossPromoListItemClicked(Model);
			}
			Application.OpenURL(url);
		}

		private void OnImageLoadedHandler()
		{
			smartImage.OnImageLoaded -= OnImageLoadedHandler;
			if (OnCrossPromoListItemCached != null)
			{
				OnCrossPromoListItemCached(Model);
			}
		}
	}
}
