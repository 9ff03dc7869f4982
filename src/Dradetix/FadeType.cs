/*
 * Lists the fade directions: in, out, and out followed by in.
 */
namespace Dradetix
{
	public enum FadeType
	{
		In,
		Out,
		OutIn
	}
}
