/*
 * Checks a serial number against a length range fixed at construction and exposes a matching error
 * text.
 */
using System.Text.RegularExpressions;

namespace Mk5LibCom.Controller_Data
{
    public class SerialNumberRegexChecker
    {
        private int minValue;
        private int maxValue;

        public SerialNumberRegexChecker(int minValue, int maxValue)
        {
            this.minValue = minValue;
            this.maxValue = maxValue;
        }

        public bool IsMatch(string text)
        {
            // Each character must be printable ASCII 0x20–0x7E and not in the excluded set; the
            // escaped braces yield a quantifier such as {1,20} for min 1, max 20. Null text throws
            // ArgumentNullException in Regex.IsMatch.
            var pattern = $@"^((?=[\x20-\x7e])([^\/\\:*?“<>|^])){{{minValue},{maxValue}}}$";

            return Regex.IsMatch(text, pattern);
        }

        public string ErrorMessage
        {
            get
            {
                return $"SN character length should between {minValue} and {maxValue} " +
                    $"and may only contain regular ASCII characters (except the following: / \\ : * ? “ < > | ^)";
            }
        }
    }
}
