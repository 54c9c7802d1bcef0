// Stand-in for Unity's UI, events, event system and scene management (UnityEngine.UI,
// UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.SceneManagement).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Image : Behaviour
	{
		public Color color = new Color(1f, 1f, 1f);
		public float fillAmount = 1f;
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();
	}

	public class InputField : Behaviour
	{
		public string text = string.Empty;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		internal readonly List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call) => calls.Add(call);

		public void Invoke()
		{
			foreach (var call in calls.ToArray())
				call();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; private set; }

		private GameObject selected;

		private void OnEnable() => current = this;

		public void SetSelectedGameObject(GameObject selected) => this.selected = selected;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}

	/// <summary>Scenes are registered by host/ with Engine.AddScene and load on the next frame.</summary>
	public static class SceneManager
	{
		/// <summary>
		/// The scene is built whole at the start of the next Engine.Frame, where Unity loads it
		/// over later frames.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
		public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoad(Engine.SceneIndex(sceneName));
		public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
	}
}
