// Stand-in for the two outside pieces the scripts name: Boo's string join and UnityScript's Array.
namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static string op_Addition(object left, object right) => string.Concat(left, right);
	}
}

namespace UnityScript.Lang
{
	public class Array
	{
	}
}
