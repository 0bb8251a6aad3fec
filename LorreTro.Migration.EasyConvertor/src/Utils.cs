using System;
using System.Globalization;

namespace LorreTro.Migration.EasyConvertor
{
    /// <summary>
    /// Small helpers shared by the pages and the file browser.
    /// </summary>
    internal static class Utils
    {
        /// <summary>
        /// Returns the entity's property of that name, or null when the entity or the property is
        /// missing.
        /// </summary>
        public static object GetManagedEntityProperty(ManagedEntity entity, string name)
        {
            object value;
            if (entity == null || entity.Properties == null || !entity.Properties.TryGetValue(name, out value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Formats a size given in unit uom in the largest unit up to GB that keeps it at 1 or
        /// more: (3145728, KB) gives "3 GB", (1536, KB) gives "1.5 MB".
        /// </summary>
        public static string FormatSize(ulong size, UOM uom)
        {
            double value = size;
            while (value >= 1024 && uom < UOM.GB)
            {
                value /= 1024;
                uom++;
            }

            return string.Format(CultureInfo.CurrentCulture, "{0:#,0.##} {1}", value, uom);
        }

        /// <summary>
        /// Formats a time as short date and time in the current culture.
        /// </summary>
        public static string FormatDateTime(DateTime time)
        {
            return time.ToString("g", CultureInfo.CurrentCulture);
        }
    }
}
