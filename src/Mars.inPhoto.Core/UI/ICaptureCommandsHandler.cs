/*
 * Capture commands to file, TWAIN and clipboard, with enabled flags for the first two, an
 * observable IsCapturing state and a CaptureCompleted signal.
 */
using System;
using System.Reactive;

namespace Mars.inPhoto.Core.UI
{
	public interface ICaptureCommandsHandler
	{
		IObservable<bool> IsCapturing { get; }
		/// <summary>
		/// Unit carries no data, so subscribers learn only that a capture finished.
		/// </summary>
		IObservable<Unit> CaptureCompleted { get; }
		void CaptureToFile();
		bool IsCaptureToFileEnabled { get; }
		void CaptureToTwain();
		bool IsCaptureToTwainEnabled { get; }		
		void CaptureToClipboard();
	}
}
