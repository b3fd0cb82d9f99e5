/*
 * Declares a Bitmap frame callback delegate, a flags enum of processor modes, and a three-way
 * capture outcome.
 */
using System;
using System.Drawing;
using Emgu.CV;

namespace Mars.inPhoto.Core.Processing
{
	public delegate void WorkerResultHandler(Bitmap frame);


	/// <summary>
	/// Values are distinct powers of two, so modes combine: Preview | Capturing gives 3, and None
	/// (0) means no mode is set.
	/// </summary>
	[Flags]
	public enum ProcessorMode
	{
		None = 0x0,
		Preview = 0x1,
		Capturing = 0x2,
		CapturingPostProcess = 0x4
	}

	public enum CaptureResult
	{
		Success,
		Fail,
		CloseApp
	}
}
