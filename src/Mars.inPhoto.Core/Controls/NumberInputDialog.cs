using System;
using System.Windows.Forms;

namespace Mars.inPhoto.Core.Controls
{
	/// <summary>
	/// Asks the user for a whole number between a minimum and a maximum.
	/// </summary>
	public static class NumberInputDialog
	{
		public static bool ShowDialog(string title, string description, int min, int max, ref int value)
		{
			// NumericUpDown rejects values outside its range, so value is clamped first: 150 with
			// range 0..100 starts at 100.
			using (var input = new NumericUpDown { Minimum = min, Maximum = max, Value = Math.Max(min, Math.Min(max, value)) })
			using (var dialog = new InputDialog(title, description, input))
			{
				if (dialog.ShowDialog() != DialogResult.OK)
				{
					// On cancel, value is left unchanged.
					return false;
				}

				value = (int)input.Value;
				return true;
			}
		}
	}
}
