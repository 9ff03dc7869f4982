/*
 * Declares the contract for any API result that can report a Status.
 */
namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		Status getStatus();
	}
}
