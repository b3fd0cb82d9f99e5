namespace Mars.Common
{
    /// <summary>
    /// Texts shared by the products; the product's config may customize them.
    /// </summary>
    public static class TxtRes
    {
        public static string DemoMode { get; internal set; } = "Demo mode";

        public static string DemoText { get; internal set; } = "{0} - DEMO VERSION";
    }
}
