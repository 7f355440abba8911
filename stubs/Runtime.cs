// Small working replacements for the Boo and UnityScript runtime libraries that the compiled
// scripts call: RuntimeServices (Boo.Lang.Runtime) and the dynamic Array (UnityScript.Lang).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		/// <summary>Any boxed number as an int.</summary>
		public static int UnboxInt32(object o) { return Convert.ToInt32(o); }

		/// <summary>Any boxed number as a float.</summary>
		public static float UnboxSingle(object o) { return Convert.ToSingle(o); }
	}
}

namespace UnityScript.Lang
{
	/// <summary>A growable list of any objects.</summary>
	public class Array : IEnumerable
	{
		List<object> items = new List<object>();

		public int length { get { return items.Count; } }
		public void Push(object item) { items.Add(item); }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}
}
