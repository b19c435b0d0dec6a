// Stand-in for Anti-Cheat Toolkit (CodeStage): obscured values convert to and from their plain types, and
// ObscuredPrefs keeps its keys apart from plain PlayerPrefs keys (stored as "obscured.<key>").
using System.Globalization;
using UnityEngine;

namespace CodeStage { }

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredLong
	{
		readonly long value;
		ObscuredLong(long value) { this.value = value; }
		public static implicit operator ObscuredLong(long v) { return new ObscuredLong(v); }
		public static implicit operator long(ObscuredLong v) { return v.value; }
		public override string ToString() { return value.ToString(); }
	}

	public sealed class ObscuredString
	{
		readonly string value;
		ObscuredString(string value) { this.value = value; }
		public static implicit operator ObscuredString(string v) { return v == null ? null : new ObscuredString(v); }
		public static implicit operator string(ObscuredString v) { return v?.value; }
		public static bool operator ==(ObscuredString a, ObscuredString b) { return (string)a == (string)b; }
		public static bool operator !=(ObscuredString a, ObscuredString b) { return !(a == b); }
		public override bool Equals(object o) { return o is ObscuredString s ? value == s.value : o is string t && value == t; }
		public override int GetHashCode() { return value.GetHashCode(); }
		public override string ToString() { return value; }
	}

	public static class ObscuredPrefs
	{
		const string Prefix = "obscured.";
		public static bool HasKey(string key) { return PlayerPrefs.HasKey(Prefix + key); }
		public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(Prefix + key); }
		public static void SetInt(string key, int value) { PlayerPrefs.SetString(Prefix + key, value.ToString()); }
		public static void SetLong(string key, long value) { PlayerPrefs.SetString(Prefix + key, value.ToString()); }
		public static void SetFloat(string key, float value) { PlayerPrefs.SetString(Prefix + key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { PlayerPrefs.SetString(Prefix + key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return int.TryParse(PlayerPrefs.GetString(Prefix + key, null), out int v) ? v : defaultValue; }
		public static long GetLong(string key, long defaultValue = 0) { return long.TryParse(PlayerPrefs.GetString(Prefix + key, null), out long v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return float.TryParse(PlayerPrefs.GetString(Prefix + key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? PlayerPrefs.GetString(Prefix + key) : defaultValue; }
		public static void Save() { PlayerPrefs.Save(); }
	}
}
