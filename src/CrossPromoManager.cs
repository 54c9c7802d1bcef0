using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CrossPromoSDK;
using Newtonsoft.Json.Linq;
using StarterPack;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Persistent singleton that downloads the promo list, keeps the promos of the game's genres and
/// hands them to the more-games screen and to the banner, icon and exit-dialog views.
/// </summary>
public class CrossPromoManager : MonoBehaviour
{
	/// <summary>
	/// Raised once Init is done, also when the list could not be read or cross-promo is disabled.
	/// </summary>
	public UnityAction OnCrossPromosReceived;
	/// <summary>
	/// Raised when the more-games screen closes.
	/// </summary>
	public UnityAction OnMoreGamesPlayGameClicked;

	[SerializeField] private string baseURL = Constants.BASE_URL;

	private const string PROMO_LIST_FILE = "crosspromos.json";

	private static CrossPromoManager _instance;

	private List<CrossPromoModel> promos = new List<CrossPromoModel>();
	/// <summary>
	/// The promo each banner or icon view shows, so that no two views show the same game.
	/// </summary>
	private readonly Dictionary<GameObject, CrossPromoModel> heldPromos = new Dictionary<GameObject, CrossPromoModel>();
	private int nextPromo;
	private GameObject moreGamesView;

	public static CrossPromoManager SharedInstance
	{
		get { return _instance; }
	}

	public bool isCrossPromoEnabled
	{
		get { return Configuration.SharedInstance.IsCrossPromoEnabled; }
	}

	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void Init()
	{
		if (isCrossPromoEnabled)
		{
			StartCoroutine(DownloadPromos());
		}
		else if (OnCrossPromosReceived != null)
		{
			OnCrossPromosReceived();
		}
	}

	/// <summary>
	/// The downloaded list is stored, and the stored copy is used when the download fails.
	/// </summary>
	private IEnumerator DownloadPromos()
	{
		WWW www = new WWW(baseURL + PROMO_LIST_FILE);
		yield return www;
		string json = www.text;
		if (string.IsNullOrEmpty(www.error))
		{
			PlayerPrefs.SetString(Constants.LOCAL_CROSS_KEY, json);
			PlayerPrefs.SetInt(Constants.VERSION_KEY, (int)JObject.Parse(json)[Constants.VERSION_KEY]);
		}
		else
		{
			Debug.Log("CrossPromo: promo list not downloaded, using the stored copy. " + www.error);
			json = PlayerPrefs.GetString(Constants.LOCAL_CROSS_KEY, string.Empty);
		}
		ReadPromos(json);
		if (OnCrossPromosReceived != null)
		{
			OnCrossPromosReceived();
		}
	}

	/// <summary>
	/// Keeps the games of GameGenres, leaving out this game, and adds the FallbackGameGenres games
	/// when fewer than MIN_COUNT_FOR_FALLBACK_GENRES match.
	/// </summary>
	private void ReadPromos(string json)
	{
		promos.Clear();
		if (string.IsNullOrEmpty(json))
		{
			return;
		}
		List<CrossPromoModel> games = JObject.Parse(json)["games"].ToObject<List<CrossPromoModel>>()
			.FindAll(game => game.ID != Configuration.SharedInstance.CrossPromoID);
		foreach (CrossPromoModel game in games)
		{
			foreach (ImageResource image in new[] { game.BannerImage, game.IconImage, game.ListItemImage })
			{
				if (image != null)
				{
					image.Url = new System.Uri(new System.Uri(baseURL), image.Url).AbsoluteUri;
				}
			}
		}
		promos = games.FindAll(game => Configuration.SharedInstance.GameGenres.Contains(game.Genre));
		if (promos.Count < Constants.MIN_COUNT_FOR_FALLBACK_GENRES)
		{
			promos.AddRange(games.FindAll(game => !promos.Contains(game) && Configuration.SharedInstance.FallbackGameGenres.Contains(game.Genre)));
		}
	}

	/// <summary>
	/// Shows the more-games list, or the interstitial when there is a single promo. False when
	/// there is nothing to show.
	/// </summary>
	public bool ShowMoreGamesIfLoaded()
	{
		if (!isCrossPromoEnabled || promos.Count == 0)
		{
			return false;
		}
		if (promos.Count >= Constants.LIST_ITEMS_MIN_THRESHOLD)
		{
			ShowMoreGamesList();
		}
		else
		{
			ShowInterstitial();
		}
		return true;
	}

	public bool IsMoreGamesDisplayed()
	{
		return moreGamesView != null;
	}

	private void ShowMoreGamesList()
	{
		moreGamesView = Instantiate(Resources.Load<GameObject>(Constants.LIST_VIEW_PREFAB_PATH), transform);
		RectTransform content = (RectTransform)moreGamesView.transform.Find("Content");
		int count = Mathf.Min(promos.Count, Constants.LIST_ITEMS_MAX_THRESHOLD);
		content.sizeDelta = new Vector2(content.sizeDelta.x, count * Constants.LIST_ITEM_HEIGHT);
		GameObject itemPrefab = Resources.Load<GameObject>(Constants.LIST_ITEM_PREFAB_PATH);
		for (int i = 0; i < count; i++)
		{
			CrossPromoListItemView item = Instantiate(itemPrefab, content).GetComponent<CrossPromoListItemView>();
			item.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -i * Constants.LIST_ITEM_HEIGHT);
			// Each item stays hidden until its image is cached.
			item.OnCrossPromoListItemCached = model => item.ShowAd();
			item.InitAd(promos[i]);
		}
		moreGamesView.transform.Find("Play").GetComponent<Button>().onClick.AddListener(CloseMoreGames);
	}

	private void ShowInterstitial()
	{
		bool isPortrait = Input.deviceOrientation == DeviceOrientation.Portrait || Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown;
		moreGamesView = Instantiate(Resources.Load<GameObject>(isPortrait ? Constants.PORTRAIT_INTER_PREFAB_PATH : Constants.LANDSCAPE_INTER_PREFAB_PATH), transform);
		CrossPromoInterstitialAdView interstitial = moreGamesView.GetComponent<CrossPromoInterstitialAdView>();
		interstitial.OnCrossPromoInterClosed = isClickedOnAd => CloseMoreGames();
		interstitial.InitAd(promos[0]);
		interstitial.ShowAd();
	}

	private void CloseMoreGames()
	{
		// Cleared before the event, so its handlers see the screen as closed.
		GameObject view = moreGamesView;
		moreGamesView = null;
		Destroy(view);
		if (OnMoreGamesPlayGameClicked != null)
		{
			OnMoreGamesPlayGameClicked();
		}
	}

	public bool LoadBannerAd(GameObject view)
	{
		return LoadAd(view, model => view.GetComponent<CrossPromoBannerAdView>().InitAd(model));
	}

	public void UnloadBannerAd(GameObject view)
	{
		heldPromos.Remove(view);
	}

	public bool LoadIconAd(GameObject view)
	{
		return LoadAd(view, model => view.GetComponent<CrossPromoIconAdView>().InitAd(model));
	}

	public void UnloadIconAd(GameObject view)
	{
		heldPromos.Remove(view);
	}

	/// <summary>
	/// Gives each exit-dialog ad its own promo; an ad with none left is hidden.
	/// </summary>
	public void CacheExitCrossPromos(List<GameObject> exitAds)
	{
		for (int i = 0; i < exitAds.Count; i++)
		{
			exitAds[i].GetComponent<CrossPromoExitAdView>().InitAd(i < promos.Count ? promos[(nextPromo + i) % promos.Count] : null);
		}
	}

	/// <summary>
	/// Replaces the view's promo with the next one that no other view holds.
	/// </summary>
	private bool LoadAd(GameObject view, UnityAction<CrossPromoModel> initAd)
	{
		heldPromos.Remove(view);
		for (int i = 0; i < promos.Count; i++)
		{
			CrossPromoModel model = promos[(nextPromo + i) % promos.Count];
			if (!heldPromos.ContainsValue(model))
			{
				nextPromo = (nextPromo + i + 1) % promos.Count;
				heldPromos[view] = model;
				initAd(model);
				return true;
			}
		}
		return false;
	}
}
