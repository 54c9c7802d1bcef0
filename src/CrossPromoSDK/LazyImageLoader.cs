using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CrossPromoSDK
{
	/// <summary>
	/// Loads an image resource into the Image on this object and raises OnImageLoaded. The download
	/// runs on the CrossPromoManager, so it also completes while this object is inactive; only the
	/// latest request is shown.
	/// </summary>
	public class LazyImageLoader : MonoBehaviour
	{
		public UnityAction OnImageLoaded;

		private string requestedUrl;

		public void LoadImage(ImageResource resource)
		{
			// A null resource keeps the current image.
			if (resource == null)
			{
				return;
			}
			requestedUrl = resource.Url;
			CrossPromoManager.SharedInstance.StartCoroutine(Load(resource.Url));
		}

		public void ResetImage()
		{
			requestedUrl = null;
			GetComponent<Image>().sprite = null;
		}

		private IEnumerator Load(string url)
		{
			WWW www = new WWW(url);
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.Log("CrossPromo: image not loaded: " + url + " " + www.error);
				yield break;
			}
			if (this == null || url != requestedUrl)
			{
				yield break;
			}
			Texture2D texture = www.texture;
			GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.one * 0.5f);
			if (OnImageLoaded != null)
			{
				OnImageLoaded();
			}
		}
	}
}
