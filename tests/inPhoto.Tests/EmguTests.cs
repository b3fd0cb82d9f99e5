/*
 * Tests BoundingBox.FindObject on synthetic pictures. A large dark rectangle with a white hole
 * must be framed to within 4 pixels, despite two small squares, both at normal width and above
 * 4000 pixels. A picture of one colour must give Rectangle.Empty.
 */
using System.Drawing;
using Emgu.CV;
using Emgu.CV.Structure;
using ImageProcessorModule;
using Xunit;

namespace inPhoto.Tests
{
    public class EmguTests
    {
        [Theory]
        [InlineData(400)]
        [InlineData(4400)] // wider than 4000: found on a scaled-down copy
        public void BoundingBoxFindsTheLargestShapeOnAPlainBackground(int width)
        {
            var shape = new Rectangle(100, 100, 150, 100);
            using (var bitmap = new Bitmap(width, 300))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    graphics.FillRectangle(Brushes.Black, shape);
                    // A white hole inside the shape and two small black squares elsewhere must not
                    // shrink or move the frame around the largest shape.
                    graphics.FillEllipse(Brushes.White, 150, 130, 40, 40);
                    graphics.FillRectangle(Brushes.Black, 20, 20, 30, 30);
                    graphics.FillRectangle(Brushes.Black, 300, 250, 30, 30);
                }

                Rectangle found = BoundingBox.FindObject(new Image<Bgr, byte>(bitmap));

                // Passes when the found frame holds the whole shape and lies inside the shape
                // grown by 4 pixels on every side.
                Assert.True(found.Contains(shape) && Rectangle.Inflate(shape, 4, 4).Contains(found), found.ToString());
            }
        }

        [Fact]
        public void BoundingBoxFindsNothingOnAPlainPicture()
        {
            using (var bitmap = new Bitmap(400, 300))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.SteelBlue);
                }

                // A picture of one uniform colour has no shape to find.
                Assert.Equal(Rectangle.Empty, BoundingBox.FindObject(new Image<Bgr, byte>(bitmap)));
            }
        }
    }
}
