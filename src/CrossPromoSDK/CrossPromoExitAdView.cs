/*
 * Fills an exit-dialog promotion tile with a game's icon and title. It reports three events for
 * one model. The cached event fires when the icon finishes loading, the shown event when the
 * scene's ExitDialog raises its own shown event, and the clicked event before the store page
 * opens. The load and dialog handlers each remove themselves after running, so each fires once per
 * InitAd.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CrossPromoSDK
{
	public class CrossPromoExitAdView : MonoBehaviour
	{
		public UnityAction<CrossPromoModel> OnCrossPromoExitAdShown;
		public UnityAction<CrossPromoModel> OnCrossPromoExitAdClicked;
		public UnityAction<CrossPromoModel> OnCrossPromoExitAdCached;

		public CrossPromoModel Model
		{
			get;
			private set;
		}

		[SerializeField] private Text gameTitle;
		[SerializeField] private LazyImageLoader smartImage;

		private void Start()
		{
            if (!CrossPromoManager.SharedInstance.isCrossPromoEnabled)
            {
            	gameObject.SetActive(false);
            }
		}

		public void InitAd(CrossPromoModel model)
		{
			if (model != null)
			{
				gameObject.SetActive(true);
				Model = model;

				// FindObjectOfType returns the first active ExitDialog. If none is present this
				// line throws and the image is never loaded.
				FindObjectOfType<ExitDialog>().OnExitDialogShown += OnExitDialogDisplayedEvent;

				smartImage.OnImageLoaded += OnAdShown;
				smartImage.ResetImage();
				smartImage.LoadImage(Model.IconImage);
				gameTitle.text = Model.GameName;
			}
			else
			{
				gameObject.SetActive(false);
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

			if (OnCrossPromoExitAdClicked != null)
			{
				OnCrossPromoExitAdClicked(Model);
			}
			Application.OpenURL(url);
		}

		private void OnAdShown()
		{
			smartImage.OnImageLoaded -= OnAdShown;
			if (OnCrossPromoExitAdCached != null)
			{
				OnCrossPromoExitAdCached(Model);
			}
		}

		private void OnExitDialogDisplayedEvent()
		{
			FindObjectOfType<ExitDialog>().OnExitDialogShown -= OnExitDialogDisplayedEvent;
			if (OnCrossPromoExitAdShown != null)
			{
				OnCrossPromoExitAdShown(Model);
			}
		}
	}
}
