// Stand-in for Photon PUN classic (no server): ExitGames' Hashtable, a dictionary whose missing keys read as null
using System.Collections.Generic;

namespace ExitGames.Client.Photon {
	public class Hashtable : Dictionary<object, object> {
		public new object this[object key] {
			get => TryGetValue(key, out object value) ? value : null;
			set => base[key] = value;
		}
	}
}
