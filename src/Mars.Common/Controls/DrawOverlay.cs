namespace Mars.Common.Controls
{
    using System.Drawing;

    /// <summary>
    /// Draws an overlay over a picture that fills the given bounds.
    /// </summary>
    public delegate void DrawOverlay(Graphics graphics, Rectangle bounds);
}
