namespace PellaVik
{
    public class Version
    {
        /// <summary>
        /// Static field, not const, so any code can reassign it.
        /// </summary>
        public static string version = "10.0.";
    }
}
