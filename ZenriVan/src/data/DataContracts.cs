using System.Globalization;
using System.Text;

namespace data
{
	/// <summary>
	/// Helpers shared by the data contracts.
	/// </summary>
	public static class DataContracts
	{
		/// <summary>
		/// Text reduced for searching: accents dropped and upper case, so "Pompe éclairée" and
		/// "POMPE ECLAIREE" compare equal; null gives an empty string.
		/// </summary>
		public static string ToSearchString(string text)
		{
			if (string.IsNullOrEmpty(text)) return string.Empty;
			string formD = text.Normalize(NormalizationForm.FormD);
			StringBuilder sb = new StringBuilder(formD.Length);
			foreach (char c in formD)
			{
				if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark) sb.Append(c);
			}
			return sb.ToString().Normalize(NormalizationForm.FormC).ToUpperInvariant();
		}
	}
}
