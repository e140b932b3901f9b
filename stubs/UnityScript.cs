// Stand-in for the outside piece the scripts name: UnityScript's Array.
namespace UnityScript.Lang
{
	public class Array
	{
	}
}
