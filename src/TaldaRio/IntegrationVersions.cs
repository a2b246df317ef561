/*
 * Declares an empty class with no members.
 */
namespace TaldaRio
{
	public class IntegrationVersions
	{
	}
}
