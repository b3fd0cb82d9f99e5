namespace Mars.inPhoto.Core
{
    public class CameraInfoBase : ICameraInfo
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// Gets the ID.
        /// </summary>
        public string ID { get; protected set; }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> representing this instance.
        /// </summary>
        public override string ToString()
        {
            // ToString returns Name, so lists show the camera name. It returns null if Name was
            // never set.
            return Name;
        }
    }
}
