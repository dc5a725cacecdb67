// Stand-in for the Boo runtime that ships with the Unity engine (not the engine): the helpers compiled UnityScript calls.
using System;

namespace Boo.Lang
{
	public static class Builtins { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(string lhs, object rhs) => lhs + rhs;

		public static object Coerce(object value, Type toType) =>
			value == null || toType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, toType);
	}
}
