using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
	/// <summary>
	/// The typed commands: show, click, key, type, wait, call, alert, quit. Every command but show
	/// is followed by one frame.
	/// </summary>
	public static class Commands
	{
		public const float Step = 0.05f;

		public static void Run(string line)
		{
			var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				return;
			string rest = parts.Length > 1 ? parts[1] : string.Empty;
			switch (parts[0])
			{
				case "show":
					Console.Write(Show());
					return;
				case "click":
					Click(rest);
					break;
				case "key":
					Input.Press(Enum.Parse<KeyCode>(rest));
					break;
				case "type":
					var field = rest.Split(' ', 2);
					Find<InputField>(field[0]).text = field.Length > 1 ? field[1] : string.Empty;
					break;
				case "wait":
					for (float t = float.Parse(rest, CultureInfo.InvariantCulture); t > Step / 2; t -= Step)
						Engine.Frame(Step);
					return;
				case "call":
					Call(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries));
					break;
				case "alert":
					var alert = rest.Split(' ', 2);
					UFE.FireAlert(alert[1], new CharacterInfo { playerNum = int.Parse(alert[0]) });
					break;
				case "quit":
					Application.Quit();
					return;
				default:
					Console.WriteLine("Commands: show, click <button>, key <KeyCode>, type <field> <text>, wait <seconds>, call <Component>.<Method> [args], alert <player> <text>, quit");
					return;
			}
			Engine.Frame(Step);
		}

		private static IEnumerable<GameObject> Active() =>
			Object.FindObjectsOfType<Transform>().Select(t => t.gameObject);

		private static T Find<T>(string name) =>
			Active().Where(g => g.name == name).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null)
			?? throw new ArgumentException("No active " + typeof(T).Name + " named " + name);

		private static void Click(string name)
		{
			var button = Find<Button>(name);
			if (button.interactable)
				button.onClick.Invoke();
			else
				Console.WriteLine(name + " is not interactable");
		}

		/// <summary>Calls a method (or raises a delegate field) of the first active component of that type.</summary>
		private static void Call(string[] words)
		{
			var names = words[0].Split('.');
			var target = Active().SelectMany(g => g.GetComponents<Component>())
				.FirstOrDefault(c => c.GetType().Name == names[0]) ?? throw new ArgumentException("No active " + names[0]);
			var args = words.Skip(1).ToArray();
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
			foreach (var method in target.GetType().GetMethods(all).Where(m => m.Name == names[1]))
				if (Convert(method.GetParameters(), args) is object[] values)
				{
					var result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
					if (method.ReturnType != typeof(void))
						Console.WriteLine("= " + result);
					return;
				}
			var field = target.GetType().GetField(names[1], all);
			if (field?.GetValue(target) is Delegate d && Convert(d.Method.GetParameters(), args) is object[] fieldArgs)
				d.DynamicInvoke(fieldArgs);
			else
				throw new ArgumentException("No " + words[0] + " taking " + args.Length + " argument(s)");
		}

		private static object[] Convert(ParameterInfo[] parameters, string[] args)
		{
			if (parameters.Length != args.Length)
				return null;
			var values = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				var type = parameters[i].ParameterType;
				if (type == typeof(string))
					values[i] = args[i];
				else if (type.IsEnum && Enum.TryParse(type, args[i], out var e))
					values[i] = e;
				else if (type == typeof(int) && int.TryParse(args[i], out var n))
					values[i] = n;
				else if (type == typeof(float) && float.TryParse(args[i], NumberStyles.Float, CultureInfo.InvariantCulture, out var f))
					values[i] = f;
				else if (type == typeof(bool) && bool.TryParse(args[i], out var b))
					values[i] = b;
				else
					return null;
			}
			return values;
		}

		/// <summary>The active objects, indented by depth, with their texts, buttons, images, inputs and music.</summary>
		public static string Show()
		{
			var text = new StringBuilder();
			text.AppendLine(string.Format(CultureInfo.InvariantCulture, "[scene {0}, time {1:0.00}, timeScale {2}]",
				SceneManager.GetActiveScene().buildIndex, Time.time, Time.timeScale));
			foreach (var root in Active().Where(g => g.transform.parent == null))
				Show(root, 0, text);
			return text.ToString();
		}

		private static void Show(GameObject go, int depth, StringBuilder text)
		{
			if (!go.activeSelf)
				return;
			text.Append(' ', depth * 2).Append(go.name);
			var rect = (RectTransform)go.transform;
			if (rect.anchoredPosition.x != 0f || rect.anchoredPosition.y != 0f)
				text.Append(" pos=").Append(rect.anchoredPosition);
			if (rect.localScale.x != 1f || rect.localScale.y != 1f)
				text.Append(" scale=").Append(rect.localScale);
			if (rect.localEulerAngles.z != 0f)
				text.Append(" rotation=").Append(rect.localEulerAngles.z % 360f);
			foreach (var c in go.GetComponents<Component>())
				text.Append(c switch
				{
					Text t => " \"" + t.text + "\"",
					Button b => b.interactable ? " [button]" : " [button, not interactable]",
					Image i => " (image" + (i.enabled ? "" : " off") + (i.fillAmount < 1f ? " " + (int)(i.fillAmount * 100) + "%" : "")
						+ (i.sprite != null ? " " + i.sprite.name : "") + (i.color.a < 1f ? " alpha " + i.color.a.ToString("0.##", CultureInfo.InvariantCulture) : "") + ")",
					InputField f => " <input \"" + f.text + "\">",
					AudioSource a when a.isPlaying => " playing " + a.clip.name,
					Light l => " light " + l.color,
					_ => ""
				});
			text.AppendLine();
			foreach (Transform child in go.transform.Children())
				Show(child.gameObject, depth + 1, text);
		}

		private static IEnumerable<Transform> Children(this Transform t)
		{
			for (int i = 0; i < t.childCount; i++)
				yield return t.GetChild(i);
		}
	}
}
