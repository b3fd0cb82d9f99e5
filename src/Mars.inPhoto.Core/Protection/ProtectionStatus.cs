namespace Mars.inPhoto.Core.Protection
{
	/// <summary>
	/// The licence state of the running program.
	/// </summary>
	public static class ProtectionStatus
	{
		/// <summary>
		/// The product code passed to the licence query; it must be set before
		/// ActivationCheck.Handle.
		/// </summary>
		public static byte AppCode { get; set; }

		/// <summary>
		/// Set by ActivationCheck.Handle: true when no licence was found.
		/// </summary>
		public static bool DemoMode { get; set; }
	}
}
