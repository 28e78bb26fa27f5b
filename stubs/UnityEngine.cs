// Stand-in for the Unity engine, which can't be had here: the members that src/ calls, no more.
using System.Collections.Generic;
using System.Diagnostics;

namespace UnityEngine
{
		public class MonoBehaviour
		{
				// The engine would remove the component; nothing here holds it.
				public static void Destroy (MonoBehaviour component)
				{
				}
		}

		public class RangeAttribute: System.Attribute
		{
				public RangeAttribute (float min, float max)
				{
				}
		}

		public class HideInInspectorAttribute: System.Attribute
		{
		}

		public static class Time
		{
				static readonly Stopwatch clock = Stopwatch.StartNew ();

				public static float timeSinceLevelLoad => (float)clock.Elapsed.TotalSeconds;
		}

		public static class Random
		{
				static readonly System.Random random = new System.Random ();

				public static float Range (float min, float max)
				{
						return min + (max - min) * (float)random.NextDouble ();
				}
		}

		// Kept in memory for the run.
		public static class PlayerPrefs
		{
				static readonly Dictionary<string, object> prefs = new Dictionary<string, object> ();

				public static int GetInt (string key, int defaultValue)
				{
						return prefs.TryGetValue (key, out object value) ? (int)value : defaultValue;
				}

				public static string GetString (string key, string defaultValue)
				{
						return prefs.TryGetValue (key, out object value) ? (string)value : defaultValue;
				}

				public static void SetInt (string key, int value)
				{
						prefs [key] = value;
				}

				public static void SetString (string key, string value)
				{
						prefs [key] = value;
				}

				public static void Save ()
				{
				}
		}
}
