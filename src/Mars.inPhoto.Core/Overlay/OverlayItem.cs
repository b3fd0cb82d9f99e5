namespace Mars.inPhoto.Core.Overlay
{
    using System.Drawing;

    /// <summary>
    /// An overlay that can be drawn onto an image.
    /// </summary>
    internal abstract class OverlayItem
    {
        /// <summary>
        /// Gets or sets the Color of the overlay.
        /// </summary>
        public Color Color
        {
            get
            {
                // The getter reads the pen color without taking the lock.
                return Pen.Color;
            }

            set
            {
                lock (LockObj)
                {
                    Pen.Color = value;
                }
            }
        }

        /// <summary>
        /// Gets the Pen used to draw the overlay.
        /// </summary>
        protected Pen Pen { get; private set; }

        /// <summary>
        /// Gets the Title of the overlay.
        /// </summary>
        public string Title { get; private set; }

        private object LockObj { get; set; }

        /// <summary>
        /// Initializes a new instance of the OverlayItem class.
        /// </summary>
        /// <param name="title">The title.</param>
        protected OverlayItem(string title)
        {
            this.Title = title;
            // Each item starts out drawn in LightGray.
            this.Pen = new Pen(Color.LightGray);
            LockObj = new object();
        }

        /// <summary>
        /// Gets the string representation.
        /// </summary>
        /// <returns>The string.</returns>
        public override string ToString()
        {
            return this.Title;
        }

        /// <summary>
        /// Draws the overlay.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="bounds">The bounds.</param>
        public void Draw(Graphics graphics, Rectangle bounds)
        {
            // Subclasses draw only through InternalDraw, which always runs under this lock.
            lock (LockObj)
            {
                this.InternalDraw(graphics, bounds);
            }
        }

        protected abstract void InternalDraw(Graphics graphics, Rectangle bounds);

        /// <summary>
        /// A None overlay.
        /// </summary>
        internal class None : OverlayItem
        {
            /// <summary>
            /// Initializes a new instance of the None class.
            /// </summary>
            public None()
                : base(Properties.Resources.NoneOverlay)
            {
            }

            /// <summary>
            /// Draws nothing, so choosing it hides the overlay.
            /// </summary>
            protected override void InternalDraw(Graphics graphics, Rectangle bounds) { }
        }
    }
}
