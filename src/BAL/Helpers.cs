using System;
using System.Linq;

namespace mCourier_BAL
{
    public static class Extension
    {
        // The digits of a C.Note ("M100234" -> "100234"); what is left is its prefix.
        public static string ToNumber(this string s)
        {
            return new string((s ?? "").Where(char.IsDigit).ToArray());
        }

        // A date filter as the app sends it: its day, or null ("" means no limit).
        internal static DateTime? ToDay(this string s)
        {
            return string.IsNullOrWhiteSpace(s) ? (DateTime?)null : Convert.ToDateTime(s).Date;
        }

        // The financial year (April to March) that manifest and DRS numbers begin with: "2627" from April 2026 to March 2027.
        public static string ToFinancialYear(this DateTime d)
        {
            return d.AddMonths(-3).ToString("yy") + d.AddMonths(9).ToString("yy");
        }
    }

    public enum ENMOutForDeliveryGetType
    {
        GetOutForDelivery,
        GetOutForDeliveryNotInDRS
    }

    // An amount in words, Indian style (lakh, crore), as rupees and paise.
    public class convertRstoWords
    {
        static readonly string[] Ones = { "", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten",
            "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
        static readonly string[] Tens = { "", "", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };

        public string changeCurrencyToWords(double amount)
        {
            long rupees = (long)Math.Floor(amount);
            int paise = (int)Math.Round((amount - rupees) * 100);
            if (paise == 100) { rupees++; paise = 0; }
            string words = (rupees == 0 ? "Zero" : InWords(rupees)) + " Rupees";
            if (paise > 0)
            {
                words += " and " + InWords(paise) + " Paise";
            }
            return words + " Only";
        }

        static string InWords(long n)
        {
            if (n >= 10000000) return Join(InWords(n / 10000000) + " Crore", n % 10000000);
            if (n >= 100000) return Join(InWords(n / 100000) + " Lakh", n % 100000);
            if (n >= 1000) return Join(InWords(n / 1000) + " Thousand", n % 1000);
            if (n >= 100) return Join(Ones[n / 100] + " Hundred", n % 100);
            if (n >= 20) return Join(Tens[n / 10], n % 10);
            return Ones[n];
        }

        static string Join(string head, long rest)
        {
            return rest == 0 ? head : head + " " + InWords(rest);
        }
    }
}
