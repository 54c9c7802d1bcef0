using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Makes popups from an inactive template beside it: a title, a message and two labelled buttons,
/// each calling its action with the popup's GameObject. The callers destroy the popup.
/// </summary>
public class GenericPopup : MonoBehaviour
{
	[SerializeField] private GameObject template;

	private static GenericPopup _instance;

	public static GenericPopup SharedInstance { get { return _instance; } }

	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
	}

	public void Create(string title, string message, string button1Text, UnityAction<GameObject> action1, string button2Text, UnityAction<GameObject> action2)
	{
		GameObject popup = Instantiate(template, template.transform.parent);
		popup.SetActive(true);
		popup.transform.Find("Title").GetComponent<Text>().text = title;
		popup.transform.Find("Message").GetComponent<Text>().text = message;
		SetButton(popup, "Button1", button1Text, action1);
		SetButton(popup, "Button2", button2Text, action2);
	}

	private void SetButton(GameObject popup, string buttonName, string label, UnityAction<GameObject> action)
	{
		Transform button = popup.transform.Find(buttonName);
		button.GetComponentInChildren<Text>().text = label;
		button.GetComponent<Button>().onClick.AddListener(() => action(popup));
	}
}
