using System.Text;

namespace VELMELIN.RTK.Validation.SQLite.BoundFunctions.ISIN
{
    public class IsinValidator
    {
        /// <summary>
        /// Luhn check over the ISIN with its letters turned into numbers: from the right, every
        /// second digit is doubled (the check digit itself is not) and the digit sum must end in 0.
        /// </summary>
        public bool Validate(string isin)
        {
            var digits = ReplaceLetters(isin);
            var sum = 0;
            var doubleIt = false;

            for (int i = digits.Length - 1; i >= 0; i--)
            {
                if (!char.IsDigit(digits[i]))
                    return false;

                var digit = digits[i] - '0';
                if (doubleIt)
                {
                    digit *= 2;
                    if (digit > 9)
                        digit -= 9;
                }

                sum += digit;
                doubleIt = !doubleIt;
            }

            return digits.Length > 0 && sum % 10 == 0;
        }

        // A-Z => 10-35
        string ReplaceLetters(string alphanumericInput)
        {
            StringBuilder result = new StringBuilder();

            foreach (char c in alphanumericInput)
            {
                if (char.IsLetter(c))
                    result.Append(((int)c - 55).ToString());
                else
                    result.Append(c);
            }
            return result.ToString();
        }
    }
}
