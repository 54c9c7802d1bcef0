// Stand-in for the fighting engine UFE: its alerts, game mode, the AI types the AI data names and
// CloneObject. host/ plays the fight and raises the alerts.
using System;
using System.Reflection;

public enum GameMode { VersusMode, TrainingRoom }

public class CharacterInfo
{
	public int playerNum;
}

public static class UFE
{
	public static GameMode gameMode;

	public static event Action<string, CharacterInfo> OnNewAlert;

	public static void FireAlert(string alertMessage, CharacterInfo player) => OnNewAlert?.Invoke(alertMessage, player);
}

public enum AIBoolean { And, Or }

[Serializable]
public class AICondition { }

public enum AIDesirability { TheWorstOption, VeryUndesirable, Undesirable, NotBad, Desirable, VeryDesirable, TheBestOption }

public enum AIAttackDesirabilityCalculation { Average, Max }

public static class CloneObject
{
	/// <summary>A copy of obj; when deep, its arrays and nested objects are copied too. Engine objects are shared.</summary>
	public static object Clone(object obj, bool deep)
	{
		if (obj == null || obj is string || obj.GetType().IsValueType || obj is UnityEngine.Object)
			return obj;
		if (obj is Array array)
		{
			var arrayCopy = (Array)array.Clone();
			if (deep)
				for (int i = 0; i < arrayCopy.Length; i++)
					arrayCopy.SetValue(Clone(array.GetValue(i), true), i);
			return arrayCopy;
		}
		var copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(obj, null);
		if (deep)
			for (var t = obj.GetType(); t != null; t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, Clone(f.GetValue(obj), true));
		return copy;
	}
}
