/*
 * Shared busy-indicator service that takes a parent Control; each Show overload returns an
 * IDisposable.
 */
using System;
using System.Windows.Forms;

namespace Mars.inPhoto.Core.Services
{
	[ServiceMeta(Shared = true)]
	public interface IBusyIndicatorService : IService
	{
		void SetParent(Control parent);
		/// <summary>
		/// The IDisposable result lets a caller wrap the busy period in a using block.
		/// </summary>
		IDisposable Show(string message);
		IDisposable Show(System.Windows.Forms.Form form);
	}
}
