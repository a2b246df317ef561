/*
 * SemVer declares no members or behaviour.
 */
namespace TaldaRio
{
	public class SemVer
	{
	}
}
