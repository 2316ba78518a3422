// Stand-in for the UnityScript runtime (Boo.Lang.Runtime, UnityScript.Lang): the helpers that EndGame's converted loop calls.
using System;
using System.Collections;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static int UnboxInt32(object value) { return Convert.ToInt32(value); }

		public static object Coerce(object value, Type toType)
		{
			return value == null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);
		}
	}
}

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object value) { return ((IEnumerable)value).GetEnumerator(); }

		// Writes a loop variable back to its collection; the items EndGame loops over are references, changed in place.
		public static void Update(IEnumerator enumerator, object newValue) { }
	}
}
