// Stand-in for the UnityScript runtime that ships with the Unity engine (not the engine): the enumeration helpers of compiled UnityScript.
using System.Collections;

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		public static IEnumerator GetEnumerator(object obj) => ((IEnumerable)obj).GetEnumerator();

		public static void Update(IEnumerator e, object value) { }
	}
}
