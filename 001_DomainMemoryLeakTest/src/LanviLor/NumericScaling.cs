/*
 * Formats signed byte counts as scaled values with unit names and right-justifies text to a fixed
 * width. Both formatting methods strip the sign, step through powers of 1024 until the magnitude
 * fits, then divide by the previous power and reapply the sign.
 */
using System.Text;
using System.Globalization;


namespace LanviLor  // this version compiles in .NET 4
{
    internal class NumericScaling
    {

        #region Class Constructors.

        /// <summary>
        /// A private constructor stops instances, so callers use only the static methods.
        /// </summary>
        private NumericScaling() {}

        #endregion

        #region Methods

        /// <summary>
        /// Returns quantity of memory indicating bytes, KB, MB, GB etc, with number in brackets
        /// showing full precision numeric amount.
        /// </summary>
        /// <param name="numberToConvert">Number to convert.</param>
        /// <returns>String.</returns>
        public static string DisplayScaledNamesBytes(long numberToConvert)
        {
            // Plain grouped digits, returned only if the loop never finds a fitting unit.
            string strText = numberToConvert.ToString("N0", CultureInfo.CurrentCulture);
            string[] Names = new[] { "bytes", "KB", "MB", "GB", "TB", "PB", "EB" };
            double Exp = 1024;
            double signum;
            int i;
            double d;

            // The sign is stored apart so that the comparisons against positive powers of 1024
            // work on the magnitude.
            signum = (numberToConvert < 0) ? -1 : 1;
            if (signum < 0)
            {  // deal with sign separately.
                numberToConvert *= -1;
            }

            for (i = 0; i < Names.Length; i++)
            {
                // expd is the divisor for unit Names[i], one power of 1024 below the bound Exp.
                double expd = Exp / 1024.0d;

                // Example: 1536 fails against 1024, then passes against 1048576 with expd 1024,
                // giving "1.50 KB  (1,536)" in a culture using N with two decimals.
                if (numberToConvert < Exp)
                {
                    d = numberToConvert / expd;
                    d = d * signum;

                    // The bracketed figure comes from numberToConvert after the sign was removed
                    // above.
                    strText = d.ToString("N", CultureInfo.CurrentCulture) + " " +
                              Names[i]
                              + "  (" + numberToConvert.ToString("N0", CultureInfo.CurrentCulture) + ")";

                    break;
                }
                Exp *= 1024;
            }

            return strText;
        }


        /// <summary>
        /// Returns quantity of memory indicating bytes, KB, MB, GB etc.
        /// </summary>
        /// <param name="numberToConvert">Number to convert.</param>
        /// <returns>String.</returns>
        public static string DisplayScaledNames(long numberToConvert)
        {
            string strText = numberToConvert.ToString("N0", CultureInfo.CurrentCulture);
            string[] Names = new[] { "bytes", "KB", "MB", "GB", "TB", "PB", "EB" };
            double Exp = 1024;
            double signum;
            int i;
            double d;

            signum = (numberToConvert < 0) ? -1 : 1;
            if (signum < 0)
            {  // deal with sign separately.
                numberToConvert *= -1;
            }

            for (i = 0; i < Names.Length; i++)
            {
                // Same scaling as DisplayScaledNamesBytes without the bracketed exact count; e.g.
                // 500 gives "500.00 bytes".
                if (numberToConvert < Exp)
                {
                    double expd = Exp/1024.0d;

                    d = numberToConvert/expd;
                    d = d*signum;

                    strText = d.ToString("N", CultureInfo.CurrentCulture) +
                              " " + Names[i];

                    break;
                }
                Exp *= 1024;
            }

            return strText;
        }

        /// <summary>
        /// Right justify string.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="width">Width of display.</param>
        /// <returns>String.</returns>
        public static string RightJustify(string text, int width)
        {
            // Zero or negative width yields an empty string before any buffer is built.
            if (width <= 0)
            {
                return "";
            }

            StringBuilder sbw = new StringBuilder(width);
            int iTLen = 0;
            if (!string.IsNullOrEmpty(text))
            {
                iTLen = text.Length;
            }
            // A null text or a text longer than width fills the whole width with '#' instead of
            // truncating; e.g. "12345" at width 3 gives "###".
            if ((width <= 0) || (text == null) || (width < iTLen))
            {
                int iPass = (width - iTLen);
                if (iPass <= 0)
                {
                    // Width is positive here, so this picks width when the text is too long and
                    // leaves at least one mark.
                    iPass = (width < iTLen) ? width : iTLen;
                }
                if (iPass <= 0)
                {
                    iPass = 1;
                }

                do
                {
                    sbw.Append("#");
                    iPass--;
                } while (iPass != 0);
            }
            else
            {
                // The padding is width minus length; e.g. "ab" at width 5 gives three spaces then
                // "ab", and an empty text gives width spaces.
                int i = (width - iTLen);

                if (i > 0)
                {
                    do
                    {
                        sbw.Append(" ");
                        i--;
                    } while (i != 0);
                }
                sbw.Append(text);
            }

            return sbw.ToString();
        }

        #endregion
    }
}
