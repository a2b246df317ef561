namespace TaldaRio
{
	/// <summary>A semantic version (named by IIntegrationProxy).</summary>
	public class SemVer
	{
	}
}
