using System;
using System.IO;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Starts the game in the host's scenes, from cleared preferences unless kept, and drives it by
	/// the host's typed commands.
	/// </summary>
	public static class Play
	{
		private static readonly string promoUrl = Scenes.PromoUrl;
		private static StringWriter output = new StringWriter();

		/// <summary>Starts the splash scene and returns what the start printed.</summary>
		public static string Start(string promos = null, bool keepPrefs = false)
		{
			Console.SetOut(output = new StringWriter());
			Engine.Reset();
			PlayerPrefs.path = null;
			if (!keepPrefs)
				PlayerPrefs.DeleteAll();
			// A new start of the player clears the game's static state too.
			foreach (var name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
				typeof(ThirdParty.IAP.IAPManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			Scenes.PromoUrl = promos ?? promoUrl;
			Scenes.Start();
			return output.ToString();
		}

		/// <summary>Starts, waits for scene 1 and closes the more-games list.</summary>
		public static string ToMainMenu(bool keepPrefs = false)
		{
			return Start(null, keepPrefs) + Run("wait 6", "click Play");
		}

		/// <summary>From the main menu to level 1.</summary>
		public static string ToLevel(int level = 1) => Run("click Play", "click Next", "click " + level, "wait 0.1");

		/// <summary>Runs the commands and returns what they printed.</summary>
		public static string Run(params string[] commands) => Capture(() =>
		{
			foreach (var command in commands)
				Commands.Run(command);
		});

		/// <summary>Runs the action and returns what it printed.</summary>
		public static string Capture(Action action)
		{
			int from = output.GetStringBuilder().Length;
			action();
			return output.ToString().Substring(from);
		}

		public static bool IsActive(string name) => GameObject.Find(name) != null;

		public static T Component<T>(string name) => GameObject.Find(name).GetComponent<T>();

		public static T Get<T>(object target, string field) => (T)FieldOf(target, field).GetValue(target);

		public static void Set(object target, string field, object value) => FieldOf(target, field).SetValue(target, value);

		public static object Call(object target, string method, params object[] args) =>
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);

		private static FieldInfo FieldOf(object target, string field) =>
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
	}
}
