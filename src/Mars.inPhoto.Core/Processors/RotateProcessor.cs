/*
 * Holds a quarter-turn rotation state and applies it to each frame's source and preview in place.
 * RotateLeft and RotateRight step the state modulo 4 from its integer value, and ResetRotation
 * returns it to None. Access to the state and to Process is guarded by SyncRoot.
 */
using System.Drawing;
using Mars.Common;
using Mars.inPhoto.Core.Processing;
namespace Mars.inPhoto.Core.Processors
{
    /// <summary>
    /// Rotates image by 90 at once
    /// </summary>
    public class RotateProcessor : ProcessorBase
    {
        /// <summary>
        /// Number of quarter-turn states that rotation steps cycle through.
        /// </summary>
        const int RotationsCount = 4;
        private Rotation rotation;
        public Rotation RotateFlip
        {
            get { lock (SyncRoot)return rotation; }
            set { lock (SyncRoot) rotation = value; }
        }
        internal Rotation Rotation { get { return rotation; } }
        public override void Process(ProcessorContext context)
        {
            lock (SyncRoot)
            {
                if (rotation == Rotation.None)
                    return;
                // Values outside the three cases keep RotateNoneFlipNone.
                var type = RotateFlipType.RotateNoneFlipNone;
                switch (rotation)
                {
                    case Rotation.Rotate90:
                        type = RotateFlipType.Rotate90FlipNone;
                        break;
                    case Rotation.Rotate180:
                        type = RotateFlipType.Rotate180FlipNone;
                        break;
                    case Rotation.Rotate270:
                        type = RotateFlipType.Rotate270FlipNone;
                        break;
                }
                // Both bitmaps are turned, so the saved source matches the preview.
                context.Source.RotateFlip(type);
                context.Preview.RotateFlip(type);
            }
        }
        public void ResetRotation()
        {
            RotateImage(RotationDirection.None);
        }
        public void RotateLeft()
        {
            RotateImage(RotationDirection.Left);
        }
        public void RotateRight()
        {
            RotateImage(RotationDirection.Right);
        }
        private void RotateImage(RotationDirection direction)
        {
            // None leaves the target at Rotation.None, which is how ResetRotation clears the
            // state.
            Rotation target = Rotation.None;
            switch (direction)
            {
                case RotationDirection.Left:
                    // Adding 4 before the modulo keeps the value non-negative, so Left from 0
                    // gives 3.
                    target = (Rotation)(((int)rotation - 1 + RotationsCount) % RotationsCount);
                    break;
                case RotationDirection.Right:
                    // Right from 3 wraps to 0.
                    target = (Rotation)(((int)rotation + 1) % RotationsCount);
                    break;
            }
            lock (SyncRoot)
            {
                rotation = target;
            }
        }
    }
}
