using System.Data;
using System.Text.RegularExpressions;

namespace CeaseFireLibrary
{
    public static class Helper
    {
        private const string kGSTINCharacters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// "SUCCESS" for a valid GST number of the state with that code, otherwise what is wrong.
        /// A GSTIN is the state code (two digits), a PAN (five letters, four digits, a letter), an
        /// entity character, Z and a check character.
        /// </summary>
        public static string ValidateGSTIN(string gstin, string stateCode)
        {
            if (gstin.Length != 15)
            {
                return "GST Number must have 15 characters !";
            }
            if (!Regex.IsMatch(gstin, "^[0-9]{2}[A-Z]{5}[0-9]{4}[A-Z][1-9A-Z]Z[0-9A-Z]$"))
            {
                return "GST Number is not in the valid format !";
            }
            if (gstin.Substring(0, 2) != stateCode)
            {
                return "GST Number does not belong to State Code " + stateCode + " !";
            }
            // The first 14 characters, weighted 1, 2, 1, 2, ...; each product adds its quotient
            // and remainder by 36.
            int sum = 0;
            for (int i = 0; i < 14; i++)
            {
                int product = kGSTINCharacters.IndexOf(gstin[i]) * (i % 2 == 0 ? 1 : 2);
                sum += product / 36 + product % 36;
            }
            if (gstin[14] != kGSTINCharacters[(36 - sum % 36) % 36])
            {
                return "GST Number has a wrong check character !";
            }
            return "SUCCESS";
        }

        /// <summary>
        /// The code inside the last [ ] of "NAME [CODE]", or the trimmed text where it has none.
        /// </summary>
        public static string GetCode(string text)
        {
            int start = text.LastIndexOf('[');
            int end = text.LastIndexOf(']');
            if (start >= 0 && end > start)
            {
                return text.Substring(start + 1, end - start - 1).Trim();
            }
            return text.Trim();
        }

        public static void DeleteColumn(DataTable table, string columnName)
        {
            table.Columns.Remove(columnName);
        }
    }
}
