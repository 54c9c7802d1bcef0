/*
 * Drives the splash screen. It starts cross-promotion and ads setup, fills a loading bar, and
 * opens scene 1 once the bar is full and cross-promotion data has arrived. Two flags gate the
 * scene load. LoadScene is called from both the data callback and the end of the bar coroutine, so
 * whichever finishes last triggers the load.
 */
using System.Collections;
using AdsSDK;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AdsSDK
{
    internal class SplashLoader : MonoBehaviour
    {

        [SerializeField] private Text versionTxt;
        [SerializeField] private Image loadingBar;

        private bool isDataLoaded;
        private bool isAnimationCompleted;
        private bool isMoreGamesShown;

        void Start()
        {
	        // For application version 1.2 this shows "v1.2b2".
	        versionTxt.text = $"v{Application.version}" + "b" + 2;
	        
            // Assigned with =, so any earlier handler is replaced. It is set before Init so it is
            // in place when Init's result comes back.
            CrossPromoManager.SharedInstance.OnCrossPromosReceived = () =>
            {
	            isDataLoaded = true;
	            LoadScene();
            };
            CrossPromoManager.SharedInstance.Init();
            
            AdsManager.SharedInstance.Init();
	        
            StartLoading();
        }

        public void StartLoading()
        {
            StartCoroutine(Loader());
        }

        private void LoadScene()
        {
            ShowMoreGames();
            
            if (isAnimationCompleted && isDataLoaded)
            {
                SceneManager.LoadSceneAsync(1);
                Destroy(this);
            }
        }

        /// <summary>
        /// Animates the loading bar until the ads data is available. Once the data is available
        /// the rate of the animation is doubled and the game scene will be opened as soon as animation completed.
        /// </summary>
        private IEnumerator Loader()
        {
            // The bar fills at 0.1 per second until data arrives, then at 0.2 per second. If data
            // arrives at 4 s, the bar is at 0.4 and the remaining 0.6 takes 3 s, so 7 s in all.
            while (loadingBar.fillAmount < 1)
            {
                yield return null;
                if (!isDataLoaded)
                {
                    loadingBar.fillAmount += Time.deltaTime / 10;
                }
                else
                {
                    loadingBar.fillAmount += Time.deltaTime / 5;
                }
            }
            isAnimationCompleted = true;
            LoadScene();
        }

        private void ShowMoreGames()
        {
            if (!isMoreGamesShown)
            {
                // Retried on each LoadScene call until the manager reports that the games list was
                // shown.
                isMoreGamesShown = CrossPromoManager.SharedInstance.ShowMoreGamesIfLoaded();
            }
        }
    }
}
