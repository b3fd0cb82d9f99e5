namespace Mars.Common
{
    /// <summary>
    /// Texts shared by the products.
    /// </summary>
    public static class TxtRes
    {
        public static string DemoMode { get; } = "Demo mode";

        /// <summary>
        /// Format string; {0} takes the product name.
        /// </summary>
        public static string DemoText { get; } = "{0} - DEMO VERSION";
    }
}
