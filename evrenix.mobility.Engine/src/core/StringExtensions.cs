/*
 * String helpers that change the case of only the first character, strip accents, and test that a
 * text holds every space-separated keyword.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using tools;

namespace core
{
    public static class StringExtensions
    {
        /// <summary>
        /// Remove(1) keeps only the first character, which is uppercased and joined to the rest;
        /// null or empty is returned unchanged.
        /// </summary>
        public static string UpperFirstChar(this string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            else if (text.Length == 1) return text.ToUpper();
            else return text.Remove(1).ToUpper() + text.Substring(1);
        }
        public static string LowerFirstChar(this string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            else if (text.Length == 1) return text.ToLower();
            else return text.Remove(1).ToLower() + text.Substring(1);
        }

        public static string RemoveDiacritics(this string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            else
            {
                // FormD splits "é" into "e" plus a combining accent, which is a NonSpacingMark and
                // is skipped. FormC then recomposes, so "Élève" gives "Eleve".
                var stFormD = text.Normalize(NormalizationForm.FormD);
                var sb = new StringBuilder();

                for (int ich = 0; ich < stFormD.Length; ich++)
                {
                    UnicodeCategory uc = CharUnicodeInfo.GetUnicodeCategory(stFormD[ich]);
                    if (uc != UnicodeCategory.NonSpacingMark)
                    {
                        sb.Append(stFormD[ich]);
                    }
                }

                string res = (sb.ToString().Normalize(NormalizationForm.FormC));

                return res;
            }
        }

        public static bool ContainsAllWords(this string text, string keyWords)
        {

            // Splits on single spaces. Each keyword goes through ToSearchString but text does not,
            // and the first missing keyword returns false.
            foreach (string keyWord in keyWords.Split(' '))
            {
                if (!text.Contains(keyWord.ToSearchString()))
                    return false;
            }

            return true;
        }
    }
}
