/*
 * Internal contract for types that render themselves as a string through Print.
 */
namespace com.nova.core.debug
{
	internal interface IPrint
	{
		string Print ();
	}
}
