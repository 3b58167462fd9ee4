/*
 * Holds a public static, writable version prefix string that any code may read.
 */
using System;

namespace PellaVik
{
    public class Version
    {
        public static string version = "10.0.";
    }
}
