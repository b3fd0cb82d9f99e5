using Mars.Common.Tools;
using Mars.inPhoto.Core.Processing;
namespace Mars.inPhoto.Core.Processors
{
    /// <summary>
    /// Print text on Preview image
    /// </summary>
    /// <example>
    /// Can draw watermark
    /// </example>
    public class DemoTextProcessor : ProcessorBase
    {
        /// <summary>
        /// gets or sets text that should be drown
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Draw text on the preview's image
        /// </summary>
        public override void Process(ProcessorContext context)
        {
            // Draws only on Preview and leaves Source untouched. Text is passed as it stands.
            DrawingUtils.DrawDemoText(context.Preview, Text);
        }
    }
}
