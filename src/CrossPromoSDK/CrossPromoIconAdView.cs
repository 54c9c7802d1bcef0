/*
 * Rotates cross-promotion icons. While enabled it asks CrossPromoManager for an icon right away
 * and then every 5 seconds. It also pulses its scale toward 1.1 in a 0.75-second linear ping-pong.
 * The manager's answer decides whether the view stays active. InitAd fills the icon and title, and
 * the shown event fires after each icon image loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CrossPromoSDK
{
	public class CrossPromoIconAdView : MonoBehaviour
	{
		public UnityAction<CrossPromoModel> OnCrossPromoIconShown;
		public UnityAction<CrossPromoModel> OnCrossPromoIconClicked;

		public CrossPromoModel Model
		{
			get;
			private set;
		}

		[SerializeField] private Text gameTitle;
		[SerializeField] private LazyImageLoader smartImage;
		[SerializeField] private GameObject loadingText;

		private void OnEnable()
		{
			// The method is found by its name string, so renaming ChangeAd stops the rotation
			// without any compile error.
			InvokeRepeating("ChangeAd", 0.0f, 5.0f);
			iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one * 1.1f, "time", 0.75f,
				"looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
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
			CancelInvoke("ChangeAd");
			CrossPromoManager.SharedInstance.UnloadIconAd(gameObject);
		}

		private void ChangeAd()
		{
			// Deactivating runs OnDisable, which cancels the repeat and unloads the icon.
			if (!CrossPromoManager.SharedInstance.LoadIconAd(gameObject))
			{
				gameObject.SetActive(false);
			}
		}

		public void InitAd(CrossPromoModel model)
		{
			if (model == null)
			{
				gameObject.SetActive(false);
				return;
			}
			Model = model;

			smartImage.OnImageLoaded += OnImageDisplayed;
			smartImage.ResetImage();
			smartImage.LoadImage(Model.IconImage);
			// The title is set at once, while the icon arrives later through OnImageDisplayed.
			gameTitle.text = Model.GameName;
		}

		public void OnClickAd()
		{
			if (Model == null)
			{
				Debug.Log("Ad Data Null in OnClickAd");
				return;
			}
			string url = "market://details?id=" + Model.AndroidID;

			if (OnCrossPromoIconClicked != null)
			{
				OnCrossPromoIconClicked(Model);
			}
			Application.OpenURL(url);
		}

		private void OnImageDisplayed()
		{
			smartImage.OnImageLoaded -= OnImageDisplayed;

			Destroy(loadingText);

			if (OnCrossPromoIconShown != null)
			{
				OnCrossPromoIconShown(Model);
			}
		}
	}
}
