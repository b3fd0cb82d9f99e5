/*
 * Lets the user move and resize a crop frame over a captured picture in a modal window. SelectCrop
 * stores the picture and the frame, then shows the dialog. Painting and mouse handling convert
 * between picture coordinates, kept in crop, and screen coordinates, using the scale of the
 * stretched picture bounds. The window's last normal bounds are kept in a static field, so later
 * windows open in the same place until ResetStartPosition clears it.
 */
using Mars.Common.Tools;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ImageProcessorModule
{
  /// <summary>
  /// Shows a captured picture with the crop frame: drag the frame to move it, drag its lower right corner
  /// to resize it in proportion; OK takes the frame, Cancel drops the capture.
  /// </summary>
  public class ImageProcessorForm : Form
  {
    /// <summary>
    /// Side of the filled corner handle in screen pixels; also the smallest frame width, in picture
    /// pixels, when resizing.
    /// </summary>
    private const int CornerSize = 10;
    /// <summary>
    /// Shared by every instance. It is written on close only in the normal window state, so closing
    /// maximized or minimized keeps the earlier place.
    /// </summary>
    private static Rectangle? savedBounds;

    private readonly Panel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
    private Bitmap image;
    private RectangleF crop;
    /// <summary>
    /// Last mouse position during a drag, or null when no drag is under way; each move applies only
    /// the change since this point.
    /// </summary>
    private Point? dragPoint;
    private bool resizing;

    public ImageProcessorForm()
    {
      var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
      var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
      buttons.Controls.AddRange(new Control[] { cancel, ok });
      Controls.Add(buttons);
      AcceptButton = ok;
      CancelButton = cancel;
      Text = "Crop frame";
      Size = new Size(800, 640);
      StartPosition = FormStartPosition.CenterScreen;
      DoubleBuffered = true;
      ResizeRedraw = true;
    }

    /// <summary>
    /// Forgets the place where the window was last shown.
    /// </summary>
    public static void ResetStartPosition()
    {
      savedBounds = null;
    }

    /// <summary>
    /// Shows the picture with the crop frame.
    /// </summary>
    /// <returns>The frame the user took, null on Cancel.</returns>
    public Rectangle? SelectCrop(Bitmap picture, Rectangle cropRectangle)
    {
      image = picture;
      crop = cropRectangle;
      // The frame stays in floats while dragging and is rounded only here, so many small moves add
      // up without rounding loss.
      return ShowDialog() == DialogResult.OK ? Rectangle.Round(crop) : (Rectangle?)null;
    }

    private Rectangle ImageBounds
    {
      // The area above the button strip that the picture is stretched into; its width over the
      // picture width is the scale used for painting and dragging.
      get { return ResizingUtils.StretchTo(image.Size, new Size(ClientSize.Width, ClientSize.Height - buttons.Height)); }
    }

    private RectangleF FrameOnScreen
    {
      get
      {
        Rectangle bounds = ImageBounds;
        // Example: a 2000-pixel-wide picture shown 800 pixels wide gives a scale of 0.4, so a crop
        // X of 500 is drawn 200 pixels right of the picture's left edge.
        float scale = (float)bounds.Width / image.Width;
        return new RectangleF(bounds.X + crop.X * scale, bounds.Y + crop.Y * scale, crop.Width * scale, crop.Height * scale);
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      if (savedBounds.HasValue)
      {
        // Manual start position is needed, or the saved bounds would be replaced by centring on
        // screen.
        StartPosition = FormStartPosition.Manual;
        Bounds = savedBounds.Value;
      }
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      if (WindowState == FormWindowState.Normal)
        savedBounds = Bounds;
      base.OnFormClosed(e);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      e.Graphics.DrawImage(image, ImageBounds);
      RectangleF frame = FrameOnScreen;
      // The frame is drawn green when it lies wholly inside the picture and red when any part
      // leaves it.
      Color color = new RectangleF(PointF.Empty, image.Size).Contains(crop) ? Color.Lime : Color.Red;
      using (var pen = new Pen(color, 2))
      using (var brush = new SolidBrush(color))
      {
        e.Graphics.DrawRectangle(pen, frame.X, frame.Y, frame.Width, frame.Height);
        e.Graphics.FillRectangle(brush, frame.Right - CornerSize, frame.Bottom - CornerSize, CornerSize, CornerSize);
      }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      RectangleF frame = FrameOnScreen;
      // The resize zone is twice the handle size and reaches past the frame's corner, so a press
      // just outside the corner still resizes; it is tested first, so resizing wins where both
      // zones overlap.
      resizing = new RectangleF(frame.Right - CornerSize, frame.Bottom - CornerSize, 2 * CornerSize, 2 * CornerSize).Contains(e.Location);
      if (resizing || frame.Contains(e.Location))
        dragPoint = e.Location;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      if (dragPoint == null)
        return;
      float scale = (float)ImageBounds.Width / image.Width;
      // Screen movement is divided by the scale to get picture pixels.
      float dx = (e.X - dragPoint.Value.X) / scale, dy = (e.Y - dragPoint.Value.Y) / scale;
      if (resizing)
      {
        // Taking the larger of the horizontal move and the vertical move converted to width keeps
        // the proportion. Example: a 400x300 frame with dx 10 and dy 20 grows by max(10, 26.7) to
        // a width of 426.7 and a height of 320.
        float width = Math.Max(CornerSize, crop.Width + Math.Max(dx, dy * crop.Width / crop.Height));
        crop.Size = new SizeF(width, width * crop.Height / crop.Width);
      }
      else
      {
        crop.Offset(dx, dy);
      }
      // Resetting the reference point makes the next move relative to this one.
      dragPoint = e.Location;
      Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      dragPoint = null;
    }
  }
}
