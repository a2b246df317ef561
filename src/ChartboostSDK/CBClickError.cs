/*
 * Names four causes of a click error: invalid or unrecognized URI, age-gate failure, or an
 * internal error.
 */
namespace ChartboostSDK
{
	public enum CBClickError
	{
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}
}
