/*
 * Static text helpers for output: scaling a byte count to the unit in which it is below 1024, and
 * padding text to a fixed column. The private constructor keeps the class from being instantiated.
 * Both scalers divide by powers of 1024, scale the magnitude of a negative value and then restore
 * its sign, and format with the current culture.
 */
using System;
using System.Globalization;
using System.Text;

namespace LanviLor
{
    class NumericScaling
    {
        NumericScaling ()
        {
        }

        /// <summary>
        /// Scales like DisplayScaledNames but also appends the unscaled magnitude, so 1,536 gives
        /// "1.50 KB  (1,536)" in en-US; the count in parentheses carries no sign.
        /// </summary>
        public static string DisplayScaledNamesBytes (long numberToConvert)
        {
            // this will contain the result
            string result = numberToConvert.ToString ("N0", CultureInfo.CurrentCulture);
            string [] units = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB" };
            double divisor = 1024;
            // 1=positive, -1=negative
            double algebraicDirection = (numberToConvert < 0) ? -1 : 1;

            // make the working value positive
            if (algebraicDirection < 0)
                numberToConvert *= -1;

            // work through the units
            for (int index = 0; index < units.Length; index++)
                {
                // when the current number is less than the current divisor
                if (numberToConvert < divisor)
                    {
                    // the scaled number is the range 1.024 to 1023.XXX,
                    // so this must account for the less-than-1 first division
                    double number = numberToConvert / (divisor / 1024.0);
                    // reinstate the algebraic direction
                    number *= algebraicDirection;
                    // result is the range 1.02-1023.X units
                    result = number.ToString ("N", CultureInfo.CurrentCulture) + " " + units [index]
                        + "  (" + numberToConvert.ToString ("N0", CultureInfo.CurrentCulture) + ")";
                    break;
                    }
                divisor *= 1024;
                }

            return result;
        }

        /// <summary>
        /// For 1536 the first pass fails because 1536 is not below 1024, the divisor becomes
        /// 1,048,576, and 1536 / 1024 gives "1.50 KB" in en-US; 500 gives "500.00 bytes" and -2048
        /// gives "-2.00 KB". The starting result is returned only if no unit matches.
        /// </summary>
        public static string DisplayScaledNames (long numberToConvert)
        {
            string result = numberToConvert.ToString ("N0", CultureInfo.CurrentCulture);
            string [] units = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB" };
            double divisor = 1024;
            double algebraicDirection = (numberToConvert < 0) ? -1 : 1;

            if (algebraicDirection < 0)
                numberToConvert *= -1;

            for (int index = 0; index < units.Length; index++)
                {
                if (numberToConvert < divisor)
                    {
                    double number = numberToConvert / (divisor / 1024.0);
                    number *= algebraicDirection;
                    result = number.ToString ("N", CultureInfo.CurrentCulture) + " " + units [index];
                    break;
                    }
                divisor *= 1024;
                }

            return result;
        }

        /// <summary>
        /// Pads text with leading spaces to exactly width characters, so ("42", 5) gives "   42"
        /// and an empty string gives width spaces. Null text, or text longer than width, becomes
        /// width '#' marks instead, so ("123456", 4) gives "####"; a width of zero or less returns
        /// an empty string.
        /// </summary>
        public static string RightJustify (string text, int width)
        {
            if (width <= 0)
                return "";

            StringBuilder work = new StringBuilder (width);
            int nNeeded = 0;
            if (!String.IsNullOrEmpty (text))
                nNeeded = text.Length;
            if (width <= 0 || null == text || width < nNeeded)
                {
                // left justify the #'s
                nNeeded = width - nNeeded;
                if (nNeeded <= 0)
                    nNeeded = (width < text.Length) ? (width) : (text.Length);
                if (nNeeded <= 0)
                    nNeeded = 1;
                for (int index = 0; index < nNeeded; index++)
                    work.Append ("#");
                }
            else
                {
                // right justify the text
                nNeeded = width - nNeeded;
                if (nNeeded > 0)
                    for (int index = 0; index < nNeeded; index++)
                        work.Append (" ");
                work.Append (text);
                }

            return work.ToString ();
        }
    }
}
