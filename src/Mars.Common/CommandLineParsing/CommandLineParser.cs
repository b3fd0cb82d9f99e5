/*
 * Matches each parsed option to a public instance property of the target and converts its text to
 * the property's type. Options are applied one by one, so an exception leaves the earlier
 * properties already set.
 */
namespace Mars.Common.CommandLineParsing
{
    using System;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Sets a target's properties from command line options.
    /// </summary>
    public static class CommandLineParser
    {
        /// <summary>
        /// Sets the property of each option by its name, ignoring case; an unknown name or a bad value throws <see cref="ArgumentException"/>.
        /// </summary>
        public static void ParseArguments(object target, CommandLineDictionary arguments)
        {
            foreach (var argument in arguments)
            {
                var property = target.GetType().GetProperty(argument.Key, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property == null)
                {
                    throw new ArgumentException(string.Format("Unknown command line option: '{0}'", argument.Key));
                }

                property.SetValue(target, ParseValue(property.PropertyType, argument.Key, argument.Value));
            }
        }

        private static object ParseValue(Type type, string name, string value)
        {
            try
            {
                if (type == typeof(bool))
                {
                    // A flag with no value means true; otherwise only true or false, in any case,
                    // is accepted. Example: /Verbose gives true, while /Verbose:no ends as an
                    // ArgumentException.
                    return value.Length == 0 || bool.Parse(value);
                }

                if (type.IsEnum)
                {
                    // Names are checked first because Enum.Parse also accepts numbers and comma
                    // lists, which would let values through that name no member.
                    if (!Enum.GetNames(type).Contains(value, StringComparer.OrdinalIgnoreCase))
                    {
                        throw new FormatException();
                    }

                    return Enum.Parse(type, value, true);
                }

                // Convert.ChangeType reads numbers in the current culture. A target type it can't
                // convert to raises InvalidCastException, which the catch turns into an
                // ArgumentException.
                return Convert.ChangeType(value, type);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is InvalidCastException)
            {
                throw new ArgumentException(string.Format("Invalid value of the command line option '{0}': '{1}'", name, value));
            }
        }
    }
}
