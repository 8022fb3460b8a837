// Stand-in for the attribute Unity provides to IL2CPP; here it only marks a method.
namespace AOT
{
	public class MonoPInvokeCallbackAttribute : System.Attribute
	{
		public MonoPInvokeCallbackAttribute(System.Type type)
		{
		}
	}
}
