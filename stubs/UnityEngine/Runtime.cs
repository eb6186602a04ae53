// Stand-in for the UnityScript and Boo runtime libraries that the game code calls
// (not Unity's or Boo's own code): the UnityScript Array, length helpers, parse helpers and the
// few dynamic-operation helpers that compiled UnityScript calls.
using System;
using System.Collections;
using System.Globalization;

namespace Boo.Lang
{
	// The game's files say `using Boo.Lang;`; nothing in it is used.
	internal static class NamespaceAnchor { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null)
			{
				if (lhs is UnityEngine.Object o) return !o;
				if (rhs is UnityEngine.Object p) return !p;
				return lhs == null && rhs == null;
			}
			if (lhs is IConvertible && rhs is IConvertible && !(lhs is string) && !(rhs is string))
				return Convert.ToDouble(lhs, CultureInfo.InvariantCulture) == Convert.ToDouble(rhs, CultureInfo.InvariantCulture);
			return lhs.Equals(rhs);
		}

		// Every call in the game adds to a string, so the result is the joined text.
		public static string op_Addition(object lhs, object rhs)
		{
			return string.Concat(lhs, rhs);
		}
	}
}

namespace UnityScript.Lang
{
	// UnityScript's growable Array: an untyped list with push/Push/Pop/Shift and `length`.
	public class Array : CollectionBase
	{
		public Array() { }

		public Array(IEnumerable items)
		{
			if (items != null)
				foreach (object o in items) InnerList.Add(o);
		}

		public object this[int index]
		{
			get { return InnerList[index]; }
			set
			{
				while (InnerList.Count <= index) InnerList.Add(null);
				InnerList[index] = value;
			}
		}

		public int length { get { return InnerList.Count; } }

		public void Add(object value) { InnerList.Add(value); }
		public int push(object value) { InnerList.Add(value); return InnerList.Count; }
		public int Push(object value) { return push(value); }

		public object Pop()
		{
			if (InnerList.Count == 0) return null;
			object v = InnerList[InnerList.Count - 1];
			InnerList.RemoveAt(InnerList.Count - 1);
			return v;
		}

		public object Shift()
		{
			if (InnerList.Count == 0) return null;
			object v = InnerList[0];
			InnerList.RemoveAt(0);
			return v;
		}

		public void clear() { InnerList.Clear(); }

		public System.Array ToBuiltin(Type elementType)
		{
			System.Array result = System.Array.CreateInstance(elementType, InnerList.Count);
			for (int i = 0; i < InnerList.Count; i++)
				result.SetValue(InnerList[i], i);
			return result;
		}

		public override string ToString()
		{
			string[] parts = new string[InnerList.Count];
			for (int i = 0; i < parts.Length; i++) parts[i] = Convert.ToString(InnerList[i], CultureInfo.InvariantCulture);
			return string.Join(",", parts);
		}
	}

	public static class Extensions
	{
		public static int get_length(this System.Array a) { return a.Length; }
		public static int get_length(this string s) { return s.Length; }
	}

	public static class UnityBuiltins
	{
		public static int parseInt(string value) { return int.Parse(value, CultureInfo.InvariantCulture); }
		public static float parseFloat(string value) { return float.Parse(value, CultureInfo.InvariantCulture); }
	}

	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) return new object[0].GetEnumerator();
			if (obj is IEnumerable e) return e.GetEnumerator();
			return new object[] { obj }.GetEnumerator();
		}

		// UnityScript writes a changed loop variable back into value-type lists; the game only loops
		// over reference values, so there is nothing to write back.
		public static void Update(IEnumerator e, object newValue) { }

		public static Type GetTypeOf(object o) { return o == null ? null : o.GetType(); }
	}
}
