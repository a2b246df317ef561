namespace TaldaRio
{
	/// <summary>SDK versions of an integration (named by IIntegrationProxy).</summary>
	public class IntegrationVersions
	{
	}
}
