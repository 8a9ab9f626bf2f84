/*
 * Records edits as quoted CSV rows in one temporary file per process and later copies those rows
 * into a database table. The file path is fixed once, when the class is first used, from the temp
 * folder, a timestamp and a new GUID. Log, SaveLog and DeleteFile all work on that same file. Log
 * writes only when its pfm_Modus flag is set, and SaveLog reads the file back through ParseCsvLine
 * and inserts each well-formed row.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace PFM_5.Helpers
{
	public static class CsvLogger
	{
		private static readonly string LogPath = Path.Combine(Path.GetTempPath()+ @"Mk5\");
		/// <summary>
		/// Timestamp plus GUID keeps two processes started in the same second from sharing a file.
		/// </summary>
		private static readonly string LogFilePath = $"{LogPath}dbChanges{DateTime.Now:yyyyMMddHHmmss}_{Guid.NewGuid()}.csv";

		public static void Log(string timeStamp, string editor, string sdoName, string index, string valueName, string oldValue, string newValue, string type, bool pfm_Modus)
		{
			if (!pfm_Modus) return;
			if (!Directory.Exists(LogPath))
			{
				Directory.CreateDirectory(LogPath);
			}

			// Log line
			var phrases = new[] { timeStamp, editor, sdoName, index, valueName, oldValue, newValue, type };
			// Every field is wrapped in quotes with inner quotes doubled, so a"b becomes "a""b"; a
			// null argument makes Replace throw.
			string csvLine = string.Join(",", phrases.Select(v => $"\"{v.Replace("\"", "\"\"")}\""));
			File.AppendAllText(LogFilePath, $"{csvLine}{Environment.NewLine}");
		}

		internal static void DeleteFile()
		{
			if(File.Exists(LogFilePath)) File.Delete(LogFilePath);
		}

		internal static void SaveLog(telvedor.sql.ClsSQL sql)
		{
			if (!File.Exists(LogFilePath)) return;

			var lines = File.ReadAllLines(LogFilePath, Encoding.UTF8);
			// A first line containing timestamp in any letter case is treated as a header and
			// skipped.
			int readStartLine = (lines.Length > 0 && lines[0].ToLower().Contains("timestamp")) ? 1 : 0;

			// add rows to sqlite database
			for (int i = readStartLine; i < lines.Length; i++)
			{
				var columns = ParseCsvLine(lines[i]);

				// Rows that do not split into exactly eight fields are skipped instead of
				// inserted.
				if (columns.Length != 8) continue;

				sql.AddRow("csvLog", new string[] { columns[0], columns[1], columns[2], columns[3], columns[4], columns[5], columns[6], columns[7] });
			}
		}

		/// <summary>
		/// Splits on commas outside quotes; a doubled quote inside quotes yields one literal quote,
		/// and the enclosing quotes are dropped, so "x,y","c""d" gives x,y and c"d.
		/// </summary>
		private static string[] ParseCsvLine(string line)
		{
			var result = new List<string>();
			bool inQuotes = false;
			var sb = new StringBuilder();

			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];

				if (c == '"')
				{
					if (inQuotes && i + 1 < line.Length && line[i + 1] == '"')
					{
						sb.Append('"');
						i++;
					}
					else
					{
						inQuotes = !inQuotes;
					}
				}
				else if (c == ',' && !inQuotes)
				{
					result.Add(sb.ToString());
					sb.Clear();
				}
				else
				{
					sb.Append(c);
				}
			}

			result.Add(sb.ToString());
			return result.ToArray();
		}
	}
}
