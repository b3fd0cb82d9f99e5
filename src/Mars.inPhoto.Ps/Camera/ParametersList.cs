namespace Mars.inPhoto.Ps.Camera
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The texts shown for a camera parameter and the camera values they stand for.
    /// </summary>
    public class ParametersList
    {
        private readonly List<int> values;

        /// <summary>
        /// Parameters and values stay index-aligned: text i stands for value i.
        /// </summary>
        public ParametersList(params (string Text, int Value)[] items)
        {
            this.Parameters = items.Select(i => i.Text).ToList();
            this.values = items.Select(i => i.Value).ToList();
        }

        public List<string> Parameters { get; }

        public int GetValue(string text)
        {
            // An exact, case-sensitive match.
            var index = this.Parameters.IndexOf(text);
            if (index < 0)
            {
                // An unknown text throws instead of sending any value to the camera.
                throw new ArgumentException("Unknown camera parameter: " + text);
            }

            return this.values[index];
        }

        /// <summary>
        /// Gets the text shown for a camera value, null for a value that has none.
        /// </summary>
        public string GetText(int value)
        {
            var index = this.values.IndexOf(value);
            return index < 0 ? null : this.Parameters[index];
        }
    }
}
