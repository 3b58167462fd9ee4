/*
 * Holds one public, static and mutable string with a version prefix.
 */
namespace PellaVik
{
	public class Version
	{
        public static string version = "10.0.";
	}
}
