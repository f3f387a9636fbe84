using System;
using System.Windows.Media;

namespace HTControl.Common
{
    public static class Util
    {
        /// <summary>
        /// The colour that a name or #RRGGBB / #AARRGGBB text gives; the default where the text is
        /// empty or names no colour.
        /// </summary>
        public static Color ConvertColorFromString(string text, Color defaultColor)
        {
            if (String.IsNullOrWhiteSpace(text))
                return defaultColor;
            try
            {
                return (Color)ColorConverter.ConvertFromString(text);
            }
            catch (FormatException)
            {
                return defaultColor;
            }
        }
    }
}
