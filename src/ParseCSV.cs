/*
 * Turns CSV text into one string-valued dictionary per data row, keyed by the header row's names.
 * Fields split on commas outside double quotes, then lose their surrounding quotes and every
 * backslash.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParseCSV {
	/// <summary>
	/// Matches a comma only when an even number of quotes follows it, so commas inside quoted
	/// fields don't split.
	/// </summary>
	private static string SPLIT_RE = @",(?=(?:[^""]*""[^""]*"")*(?![^""]*""))";
	private static string LINE_SPLIT_RE = @"\r\n|\n\r|\n|\r";
	private static char[] TRIM_CHARS = { '\"' };

	public static List<Dictionary<string, object>> parse(string text) {
		var list = new List<Dictionary<string, object>>();
		string[] lines = System.Text.RegularExpressions.Regex.Split (text, LINE_SPLIT_RE);

		if (lines.Length <= 1) return list;

		string[] header = System.Text.RegularExpressions.Regex.Split (lines[0], SPLIT_RE);
		for(int i=1; i < lines.Length; i++) {

			string[] values = System.Text.RegularExpressions.Regex.Split (lines[i], SPLIT_RE);
			// Rows with an empty first field are skipped, which also drops blank lines such as a
			// trailing newline.
			if (values.Length == 0 || values[0] == "") continue;

			var entry = new Dictionary<string, object>();
			// A row shorter than the header lacks the later keys, and a row's extra fields are
			// dropped.
			for(int j=0; j < header.Length && j < values.Length; j++ ) {
				string value = values[j];
				value = value.TrimStart(TRIM_CHARS).TrimEnd(TRIM_CHARS).Replace("\\", "");
				entry[header[j]] = value;
			}
			list.Add (entry);
		}
		return list;
	}

}
