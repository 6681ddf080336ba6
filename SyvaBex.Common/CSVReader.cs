/*
 * Reads a delimited text file line by line. Each line that yields exactly NrOfColumns fields,
 * trimmed of TrimChars, goes to a callback together with the unchanged line; other lines are
 * skipped without notice. When SepString is set (by default quote-semicolon-quote), lines are
 * split on it and the trim removes the quotes left at the line's ends. When SepString is null or
 * empty, lines are split on SepChar.
 */
namespace SyvaBex.Common
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;

	public class CSVReader : IDisposable
	{
		public int NrOfColumns { get; private set; }
		public char SepChar { get; set; }
		public bool SkipFirstLine { get; set; }
		public char[] TrimChars { get; set; }
		public int LineCount { get; private set; }
		private StreamReader reader;
		public string SepString { get; set; }
		public CSVReader(string filePath, int nrOfColumns, bool skipFirstLine)
		{
			// The file is read in the system's ANSI code page unless it starts with a byte order mark.
			this.reader = new StreamReader(filePath, Encoding.Default);			
			this.NrOfColumns = nrOfColumns;
			this.SepChar = ';';
			this.SkipFirstLine = skipFirstLine;
			this.TrimChars = new char[] { '\"', ' ' };
			this.SepString = "\";\"";
		}

		public void Dispose()
		{
			try
			{
				if (this.reader != null)
					this.reader.Dispose();
			}
			catch
			{
			}
			finally
			{
				this.reader = null;
			}
		}

		public delegate void FieldConsumerDelegate(string[] fields, string originalLine);
		public void Parse(FieldConsumerDelegate fieldConsumer)
		{
			string line = null;
			this.LineCount = 0;
			while ((line = this.reader.ReadLine()) != null)
			{
				string initLine = line;
				if( line.Trim() == "" )
				{
					LineCount++;
					continue;
				}
				// The header is skipped only while LineCount is still zero, and blank lines also
				// raise LineCount, so after leading blank lines the first text line is parsed as
				// data.
				if (this.LineCount == 0 && this.SkipFirstLine)
				{
					this.LineCount++;
					continue;
				}

				if (string.IsNullOrEmpty(this.SepString))
				{
					// Split stops at NrOfColumns pieces, so extra separators stay inside the last
					// field: a;b;c with two columns gives a and b;c.
					string[] fields = line.Split(new char[] { this.SepChar }, this.NrOfColumns, StringSplitOptions.None);
					if (fields.Length == this.NrOfColumns)
						fieldConsumer(this.Trim(fields), initLine);
					
				}
				else
				{
					int i;
					List<string> words = new List<string>();
					// For three columns, "a";"b";"c" splits into "a, b and c" and the trim leaves
					// a, b and c.
					while ((i = line.IndexOf(this.SepString)) >= 0)
					{
						string w = line.Substring(0, i);
						words.Add(w);
						line = line.Substring(i + this.SepString.Length);
						// Stopping here leaves any further text in line, which is then added as
						// one more word, so a line with too many separators fails the count check.
						if (words.Count >= this.NrOfColumns)
							break;
					}
					if (!string.IsNullOrEmpty(line))
						words.Add(line);
					
					if (words.Count == this.NrOfColumns)
						fieldConsumer(this.Trim(words.ToArray()), initLine);

				}

				this.LineCount++;
			}
		}

		private string[] Trim(string[] fields)
        {
            List<string> ls = new List<string>(fields);                
            for (int i = 0; i < ls.Count; i++)
                ls[i] = ls[i].Trim(this.TrimChars);          
            
            return ls.ToArray();
        }

	}
}
