// Stand-in for CodeStage Anti-Cheat Toolkit's obscured types: each value is kept xor-ed with a random key of its own.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	/// <summary>
	/// In this stub the obscured types have only their implicit conversions and ToString, with no
	/// cheating detection, unlike CodeStage Anti-Cheat Toolkit, whose obscured types can report
	/// altered values to its detector.
	/// </summary>
	public struct ObscuredInt
	{
		int key, hidden;
		public static implicit operator ObscuredInt(int v) { int k = Random.Shared.Next(); return new ObscuredInt { key = k, hidden = v ^ k }; }
		public static implicit operator int(ObscuredInt o) { return o.hidden ^ o.key; }
		public override string ToString() { return ((int)this).ToString(); }
	}

	public struct ObscuredFloat
	{
		int key, hidden;
		public static implicit operator ObscuredFloat(float v) { int k = Random.Shared.Next(); return new ObscuredFloat { key = k, hidden = BitConverter.SingleToInt32Bits(v) ^ k }; }
		public static implicit operator float(ObscuredFloat o) { return BitConverter.Int32BitsToSingle(o.hidden ^ o.key); }
		public override string ToString() { return ((float)this).ToString(); }
	}

	public struct ObscuredBool
	{
		int key, hidden;
		public static implicit operator ObscuredBool(bool v) { int k = Random.Shared.Next(); return new ObscuredBool { key = k, hidden = (v ? 1 : 0) ^ k }; }
		public static implicit operator bool(ObscuredBool o) { return (o.hidden ^ o.key) != 0; }
		public override string ToString() { return ((bool)this).ToString(); }
	}

	public class ObscuredString
	{
		int key;
		char[] hidden;
		static char[] Xor(char[] s, int k)
		{
			char[] r = new char[s.Length];
			for (int i = 0; i < s.Length; i++) r[i] = (char)(s[i] ^ (k + i));
			return r;
		}
		public static implicit operator ObscuredString(string v)
		{
			if (v == null) return null;
			ObscuredString o = new ObscuredString { key = Random.Shared.Next() };
			o.hidden = Xor(v.ToCharArray(), o.key);
			return o;
		}
		public static implicit operator string(ObscuredString o) { return o == null ? null : new string(Xor(o.hidden, o.key)); }
		public override string ToString() { return this; }
	}
}
