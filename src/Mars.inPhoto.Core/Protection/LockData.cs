namespace Mars.inPhoto.Core.Protection
{
	using Mars.Common;

	/// <summary>
	/// The encrypted admin password, kept in the product's registry key.
	/// </summary>
	public static class LockData
	{
		private const string ValueName = "LockData";

		/// <summary>
		/// The value is stored exactly as given. A missing value reads as an empty string, and each
		/// access opens and closes the key.
		/// </summary>
		public static string Password
		{
			get
			{
				using (var key = AppInfo.OpenAppRegKey())
				{
					return (string)key.GetValue(ValueName, string.Empty);
				}
			}

			set
			{
				using (var key = AppInfo.OpenAppRegKey())
				{
					key.SetValue(ValueName, value);
				}
			}
		}
	}
}
