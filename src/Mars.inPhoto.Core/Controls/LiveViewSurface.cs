using System;
using System.Drawing;
using System.Windows.Forms;
using Mars.Common.Controls;
using Mars.Common.Tools;

namespace Mars.inPhoto.Core.Controls
{
	/// <summary>
	/// Shows the live view frame fitted to its size, keeping its proportions, with an overlay drawn on it.
	/// </summary>
	public class LiveViewSurface : Control
	{
		private Bitmap image;
		private DrawOverlay overlay;

		public LiveViewSurface()
		{
			// All painting is done in WM_PAINT with double buffering, to avoid flicker as frames
			// arrive; ResizeRedraw repaints so the fit follows the size.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}

		/// <summary>
		/// Gets or sets whether the surface takes the size of each frame.
		/// </summary>
		public bool IsAutoresizable { get; set; }

		/// <summary>
		/// Gets or sets the frame shown; the surface owns it and disposes it when the next one comes.
		/// </summary>
		public Bitmap Image
		{
			get
			{
				return this.image;
			}

			set
			{
				// The old frame is disposed only when a different one replaces it; setting the
				// same bitmap again keeps it alive.
				if (this.image != value)
				{
					this.image?.Dispose();
				}

				this.image = value;
				if (this.IsAutoresizable && value != null)
				{
					// The surface then matches the frame's pixel size, so the frame is drawn
					// unscaled.
					this.Size = value.Size;
				}

				this.Invalidate();
			}
		}

		public void SetOverlay(DrawOverlay overlay)
		{
			this.overlay = overlay;
			this.Invalidate();
		}

		/// <summary>
		/// Gets the largest rectangle of the frame's proportions centred in the surface.
		/// </summary>
		internal Rectangle GetPictureBounds()
		{
			// Requires a frame: throws when Image is null.
			return ResizingUtils.StretchTo(this.image.Size, this.ClientSize);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (this.image == null)
			{
				return;
			}

			var bounds = this.GetPictureBounds();
			e.Graphics.DrawImage(this.image, bounds);
			if (this.overlay != null)
			{
				// Clipping keeps the overlay off the bars around the fitted frame.
				e.Graphics.SetClip(bounds);
				this.overlay(e.Graphics, bounds);
			}
		}
	}
}
