using System;
using System.Configuration;
using System.Text.RegularExpressions;

namespace Jaldelor
{
    /// <summary>
    /// The settings and text helpers that every page shares.
    /// </summary>
    public class JaldeloriTest
    {
        /// <summary>
        /// "1" only for a licensed copy. No licence ships with this code, so it stays "0".
        /// </summary>
        public static string cfg_hasLicence = "0";

        /// <summary>
        /// "1" when the question-bank manager's tabs and buttons are shown (web.config, qbManager).
        /// </summary>
        public static string cfg_qbManager
        {
            get { return ConfigurationManager.AppSettings["qbManager"]; }
        }

        public static string licence()
        {
            return "<p style=\"color:red;\">Bản sao phần mềm này chưa được cấp giấy phép sử dụng.</p>";
        }

        public static string PageHeaders()
        {
            return "<meta charset=\"utf-8\" /><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\" />";
        }

        /// <summary>
        /// A date as the database hands it over, written dd/MM/yyyy; any other text is unchanged.
        /// </summary>
        public static string DateToString(string s)
        {
            DateTime date;
            return DateTime.TryParse(s, out date) ? date.ToString("dd/MM/yyyy") : s;
        }

        /// <summary>
        /// Removes HTML comments.
        /// </summary>
        public static string StringSanitize(string s)
        {
            return Regex.Replace(s, "<!--.*?-->", "", RegexOptions.Singleline);
        }

        /// <summary>
        /// In an answer, {A} {B} {C} {D} name the stored answers (A the solution, B to D the mixes);
        /// each becomes the letter at which that answer is shown. Digit p of the permutation is the
        /// stored answer shown at position p.
        /// </summary>
        public static string replaceWildCard(string answer, int permutation)
        {
            string order = permutation.ToString();
            for (int p = 0; p < order.Length; p++) {
                answer = answer.Replace("{" + "ABCD"[order[p] - '1'] + "}", "ABCD"[p].ToString());
            }
            return answer;
        }

        /// <summary>
        /// "none" hides the row of an empty answer.
        /// </summary>
        public static string displayDecision(string answer)
        {
            return answer.Replace("&nbsp;", "").Trim() == "" ? "none" : "";
        }
    }
}
