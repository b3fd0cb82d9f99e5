namespace Mars.Common.Tools
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Forms;

    /// <summary>
    /// Extension methods used across the product.
    /// </summary>
    public static class Extensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static void NotNull(this object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
            {
                action(item);
            }
        }

        public static object[] ToObjectArray(this IEnumerable source)
        {
            return source.Cast<object>().ToArray();
        }

        /// <summary>
        /// Binds a property of the control to a property of the source, e.g. <c>button.AddBinding(c => c.Visible, settings, s => s.ShowButton)</c>.
        /// </summary>
        public static void AddBinding<TControl, TSource>(
            this TControl control,
            Expression<Func<TControl, object>> controlProperty,
            TSource source,
            Expression<Func<TSource, object>> sourceProperty)
            where TControl : Control
            where TSource : INotifyPropertyChanged
        {
            var sourceName = GetPropertyName(sourceProperty);
            var binding = control.DataBindings.Add(GetPropertyName(controlProperty), source, sourceName, false, DataSourceUpdateMode.OnPropertyChanged);

            // Mono's binding does not watch PropertyChanged
            source.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == sourceName)
                {
                    binding.ReadValue();
                }
            };
        }

        public static int Area(this Rectangle rectangle)
        {
            return rectangle.Width * rectangle.Height;
        }

        public static int Area(this Size size)
        {
            return size.Width * size.Height;
        }

        public static Size Scale(this Size size, double scale)
        {
            return new Size((int)Math.Round(size.Width * scale), (int)Math.Round(size.Height * scale));
        }

        public static Rectangle Scale(this Rectangle rectangle, double scale)
        {
            return new Rectangle(
                (int)Math.Round(rectangle.X * scale),
                (int)Math.Round(rectangle.Y * scale),
                (int)Math.Round(rectangle.Width * scale),
                (int)Math.Round(rectangle.Height * scale));
        }

        private static string GetPropertyName(LambdaExpression property)
        {
            var body = property.Body is UnaryExpression convert ? convert.Operand : property.Body;
            return ((MemberExpression)body).Member.Name;
        }
    }
}
