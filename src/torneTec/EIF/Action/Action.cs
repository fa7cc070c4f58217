using System;
using System.Text.RegularExpressions;

namespace torneTec.EIF.Action
{
    /// <summary>
    /// An action: a text that is evaluated to a number.
    /// </summary>
    public class Action
    {
        private const string Literal = @"(0[xX][0-9a-fA-F]+|[0-9]+)";

        private string text;

        public Action(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// Returns the action's text, trimmed.
        /// </summary>
        public string GetActionString(IFFunctionProcessor fp)
        {
            return this.text.Trim();
        }

        /// <summary>
        /// Evaluates integer literals (decimal or 0x hexadecimal) joined by + and -, spaces
        /// ignored. Any other text, such as a symbol's name, gives ok = false and 0.
        /// </summary>
        public static UInt64 ProcessAction(IFFunctionProcessor fp, string text, string[] parameters, out bool ok)
        {
            string expression = Regex.Replace(text ?? string.Empty, @"\s", string.Empty);
            UInt64 value = 0;
            ok = Regex.IsMatch(expression, "^" + Literal + "([+-]" + Literal + ")*$");
            if (ok)
            {
                foreach (Match term in Regex.Matches(expression, "([+-]?)" + Literal))
                {
                    string literal = term.Groups[2].Value;
                    UInt64 number = literal.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToUInt64(literal.Substring(2), 16) : UInt64.Parse(literal);
                    value = term.Groups[1].Value == "-" ? value - number : value + number;
                }
            }

            return value;
        }
    }
}
