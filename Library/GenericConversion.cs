using System;
using System.Globalization;

namespace CeaseFireLibrary
{
    public static class GenericConversion
    {
        /// <summary>
        /// The Guid in the text, or Guid.Empty where the text is not one.
        /// </summary>
        public static Guid ConvertToGUID(string value)
        {
            Guid result;
            return Guid.TryParse(value, out result) ? result : Guid.Empty;
        }

        /// <summary>
        /// A date typed as dd/MM/yyyy, the format in which the lists show dates.
        /// </summary>
        public static DateTime ConvertToDateTime(string value)
        {
            return DateTime.ParseExact(value.Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture);
        }
    }
}
