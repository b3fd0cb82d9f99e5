/*
 * Parses arguments into a name-to-value map that ignores case, and throws on any argument not
 * shaped as a slash option.
 */
namespace Mars.Common.CommandLineParsing
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    /// <summary>
    /// The options of a command line: "/name" and "/name:value" (a value may be quoted).
    /// </summary>
    public class CommandLineDictionary : Dictionary<string, string>
    {
        /// <summary>
        /// The name ends at the first colon or quote, and everything after the colon is the value.
        /// Example: /Mode:"Fast" gives Mode and Fast after trimming, while /Debug gives an empty
        /// value.
        /// </summary>
        private static readonly Regex option = new Regex("^/(?<name>[^:\"]+)(:(?<value>.*))?$");

        public CommandLineDictionary() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public static CommandLineDictionary FromArguments(IEnumerable<string> args)
        {
            var result = new CommandLineDictionary();
            foreach (var arg in args)
            {
                var match = option.Match(arg);
                if (!match.Success)
                {
                    throw new ArgumentException(string.Format("Invalid command line argument: '{0}'", arg));
                }

                // A repeated name, in any case, overwrites the earlier value; Trim removes quotes
                // only at the two ends.
                result[match.Groups["name"].Value] = match.Groups["value"].Value.Trim('"');
            }

            return result;
        }
    }
}
