/*
 * Exposes a static version string, readable without creating a Version instance.
 */
using System;

namespace PellaVik
{
    public class Version
    {
        public static string version = "10.0.162883";
    }
}
