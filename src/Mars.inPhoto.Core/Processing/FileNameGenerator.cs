/*
 * Builds relative file names for saved images from persisted settings: optional date folders, a
 * prefix, an optional zero-padded counter and the extension of the format's encoder.
 * Generate(format) takes a fresh Params from Settings and, when the counter is used, advances and
 * saves it. GetCurrentName uses the caller's Params, so one built with persistChanges false gives
 * a name without moving the counter. GetNewFileName separately turns a full path into one that no
 * existing file uses by appending " (n)".
 */
namespace Mars.inPhoto.Core.Processing
{
    using System;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Text.RegularExpressions;

    using global::Mars.Common;
    using global::Mars.inPhoto.Core.Properties;

    internal static class FileNameGenerator
    {
        /// <summary>
        /// Settings are reread on each call, and with UseImageCounter on the counter is also
        /// advanced and saved, so consecutive calls give different names.
        /// </summary>
        internal static string Generate(ImageFormat format)
        {
            return FileNameGenerator.Generate(format, new FileNameGenerator.Params(true));
        }

        private static string Generate(ImageFormat format, Params @params)
        {
            // Example with prefix "IMG", counter 5 and JPEG: no date flags give "IMG0005.jpg".
            // FlattenDate with SeparateYear and SeparateDay gives "yy-dd", the directory
            // separator, then "IMG0005.jpg". Without FlattenDate each date part becomes its own
            // folder. A written date part is always followed by a separator, so the prefix starts
            // a new path segment.
            string fileName = string.Empty;
            string imagePrefix = @params.ImagePrefix;
            string counterText = @params.ImageCounter.ToString();
            bool flattenDate = @params.FlattenDate;
            bool separateYear = @params.SeparateYear;
            bool separateMonth = @params.SeparateMonth;
            bool separateDay = @params.SeparateDay;
            DateTime today = DateTime.Today;
            // Day and month are padded to two digits, so 7 becomes "07"; Substring(2, 2) keeps the
            // last two digits of a four-digit year.
            string dayText = today.Day.ToString().PadLeft(2, '0');
            string monthText = today.Month.ToString().PadLeft(2, '0');
            string yearText = today.Year.ToString().Substring(2, 2);
            string separator = Path.DirectorySeparatorChar.ToString();
            // A joiner goes between parts only when an earlier part was written, so any subset of
            // year, month and day joins without a leading or doubled dash or separator.
            if (flattenDate)
            {
                if (separateYear)
                {
                    fileName = fileName + yearText;
                }
                if (separateMonth)
                {
                    if (separateYear)
                    {
                        fileName = fileName + "-";
                    }
                    fileName = fileName + monthText;
                }
                if (separateDay)
                {
                    if (separateYear || separateMonth)
                    {
                        fileName = fileName + "-";
                    }
                    fileName = fileName + dayText;
                }
            }
            else
            {
                if (separateYear)
                {
                    fileName = fileName + yearText;
                }
                if (separateMonth)
                {
                    if (separateYear)
                    {
                        fileName = fileName + separator;
                    }
                    fileName = fileName + monthText;
                }
                if (separateDay)
                {
                    if (separateYear || separateMonth)
                    {
                        fileName = fileName + separator;
                    }
                    fileName = fileName + dayText;
                }
            }
            if (!fileName.EndsWith(separator) && !string.IsNullOrEmpty(fileName))
            {
                fileName = fileName + separator;
            }
            fileName = fileName + imagePrefix;
            if (@params.UseImageCounter)
            {
                // The counter is padded to at least four digits (5 gives "0005", while 12345 stays
                // as is); counterText was read before AdvanceCounter, so the name uses the
                // pre-increment value.
                fileName = fileName + counterText.PadLeft(4, '0');
                @params.AdvanceCounter();
            }
            fileName = fileName + FileNameGenerator.GetTextExtension(format);
            return fileName;
        }

        internal static string GetCurrentName(ImageFormat format, Params @params)
        {
            return FileNameGenerator.Generate(format, @params);
        }

        /// <summary>
        /// Takes the first encoder whose FormatID equals the format's Guid and returns the first
        /// pattern of its semicolon-separated FilenameExtension, lowercased and with a leading '*'
        /// removed, so "*.JPG;*.JPEG" gives ".jpg". With no matching encoder it returns an empty
        /// string, and the name gets no extension.
        /// </summary>
        [CanBeNull]
        private static string GetTextExtension(ImageFormat format)
        {
            string extension;
            ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
            int index = 0;
            while (index < imageEncoders.Length)
            {
                ImageCodecInfo encoder = imageEncoders[index];
                if (!(encoder.FormatID != format.Guid))
                {
                    string[] extensions = encoder.FilenameExtension.Split(new char[] { ';' });
                    if (extensions.Length == 0)
                    {
                        extension = string.Empty;
                    }
                    else
                    {
                        string firstExtension = extensions[0].ToLowerInvariant();
                        if (firstExtension.StartsWith("*"))
                        {
                            firstExtension = firstExtension.Remove(0, 1);
                        }
                        extension = firstExtension;
                    }
                    return extension;
                }
                else
                {
                    index++;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// When a file is in the way, any " (n)" markers are stripped from the name, and "name
        /// (1).ext", "name (2).ext" and so on are tried until one is free. For example, if "photo
        /// (3).jpg" exists, the first candidate is "photo (1).jpg".
        /// </summary>
        internal static string GetNewFileName(string filePathName, bool overwrite)
        {
            if (overwrite || !File.Exists(filePathName))
            {
                return filePathName;
            }
            else
            {
                int counter = 1;
                string directoryName = Path.GetDirectoryName(filePathName);
                string originalFileName = FileNameGenerator.GetOriginalFileName(Path.GetFileNameWithoutExtension(filePathName));
                string extension = Path.GetExtension(filePathName);
                string candidate;
                do
                {
                    string basePath = Path.Combine(directoryName, originalFileName);
                    candidate = string.Format("{0} ({1}){2}", basePath, counter++, extension);
                }
                while (File.Exists(candidate));
                return candidate;
            }
        }

        /// <summary>
        /// Removes every whitespace-plus-parenthesized-digits group, not only a trailing one, so "a
        /// (1) b (2)" becomes "a b".
        /// </summary>
        private static string GetOriginalFileName(string fileName)
        {
            return Regex.Replace(fileName, "\\s\\(\\d+\\)", "");
        }

        internal class Params
        {
            internal string ImagePrefix
            {
                get;
                set;
            }

            internal bool UseImageCounter
            {
                get;
                set;
            }

            internal int ImageCounter
            {
                get;
                set;
            }

            internal bool FlattenDate
            {
                get;
                set;
            }

            internal bool SeparateYear
            {
                get;
                set;
            }

            internal bool SeparateMonth
            {
                get;
                set;
            }

            internal bool SeparateDay
            {
                get;
                set;
            }
            
            private bool ShouldAdvanceCounter
            {
                get;
                set;
            }

            /// <summary>
            /// This is a no-op unless persistChanges is true, in which case the constructor
            /// replaces it with a writer of the counter to Settings.
            /// </summary>
            private readonly Action save = () =>
            {
                return;
            };

            public Params(bool persistChanges)
            {
                ImagePrefix = Settings.Default.ImagePrefix;
                UseImageCounter = Settings.Default.UseImageCounter;
                ImageCounter = Settings.Default.ImageCounter;
                FlattenDate = Settings.Default.FlattenDate;
                SeparateYear = Settings.Default.SeparateYear;
                SeparateMonth = Settings.Default.SeparateMonth;
                SeparateDay = Settings.Default.SeparateDay;

                this.ShouldAdvanceCounter = persistChanges;
                if (this.ShouldAdvanceCounter)
                {
                    this.save = () =>
                        {
                            Settings.Default.ImageCounter = ImageCounter; 
                            Settings.Default.Save();
                        };
                }
            }
            
            /// <summary>
            /// With persistChanges false nothing happens, not even the in-memory increment; with
            /// true the counter is incremented and Settings saved at once.
            /// </summary>
            public void AdvanceCounter()
            {
                if (this.ShouldAdvanceCounter)
                {
                    ImageCounter++;
                    this.save();
                }
            }
        }
    }
}
