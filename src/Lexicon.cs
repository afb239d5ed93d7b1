using System;
using System.Collections;
using System.Text;

namespace QuasaVan.Spell
{
	/// <summary>
	/// Summary description for Lexicon.
	/// </summary>
	public class Lexicon 
	{
		SpellCheck sc = null;

		/// <summary>
		/// The name of the Lexicon object
		/// </summary>
		public string Name = "";

		/// <summary>
		/// The DLL handle for the lexion object
		/// </summary>
		public int id = -1;

		/// <summary>
		/// The language code of the Lexicon
		/// </summary>
		public int LangCode = 24941;

		/// <summary>
		/// Flag indicating whether the Lexicon is text or binary
		/// FALSE = binary; TRUE = Text
		/// </summary>
		public bool IsText = false;

		/// <summary>
		/// Constructor
		/// </summary>
		public Lexicon(SpellCheck s, string lexName)
		{
			this.Name = lexName;
			sc = s;

		}

		/// <summary>
		/// Add the word to the Lexicon
		/// </summary>
		public int Add(string word, ActionCode ac, string otherWord)
		{
			// The word goes to the handle in id, which stays -1 until Create or Open succeeds.
			return sc.AddToLex(this.id, word, (int)ac, otherWord);
		}

		public int Add(LexWord lw)
		{
			return this.Add(lw.Word, lw.Action, lw.OtherWord);
		}

		public int Clear()
		{
			return sc.ClearLex(this.id);
		}

		public int Close()
		{
			return sc.CloseLex(this.id);
		}


		/// <summary>
		/// Create a new Lexicon object file
		/// </summary>
		public int Create()
		{
			// A negative result is an error code, and id and the other fields are then left
			// unchanged.
			int res = sc.CreateLex(this.Name, this.LangCode);
			if(res >= 0)
			{
				this.id = res;
				int size = 0;
				// Reads back the size, text flag and language that the new handle reports,
				// replacing the requested LangCode.
				this.GetInfo(out size, out this.IsText, out this.LangCode);
			}

			return res;
		}

		public int Delete(string word)
		{
			return sc.DelFromLex(this.id, word);
		}

		public int Find(string word, out string otherWord)
		{
			return sc.FindLexWord(this.id, word, out otherWord);
		}


		/// <summary>
		/// The buffer holds entries that each end in a NUL. An entry is either a bare word, or a
		/// word, a tab, one action letter and the other word. For example, "teh\tathe\0" gives Word
		/// "teh", AutoChange, OtherWord "the". The method returns null when the read fails or no
		/// entries are found.
		/// </summary>
		public LexWord[] GetContents()
		{
			int size = 0;
			bool isText = false;
			int lang = 0;
			this.GetInfo(out size, out isText, out lang);

			byte[] buf;

			if(sc.GetLex(this.id, out buf, size) < 0)
			{
				return null;
			}

			ArrayList lexWords = new ArrayList(1000);
			System.Text.Encoding encoding = System.Text.Encoding.Default;

			int start = 0;
			int tab = 0;

			// loop until we have no more data
			while(start < buf.Length &&
				  buf[start] != 0 &&
				  Array.IndexOf(buf, (byte)0, start) >= 0)
			{
				LexWord lw = new LexWord();

				// find the tab character within this entry, before its NUL
				if((tab = Array.IndexOf(buf, (byte)'\t', start, Array.IndexOf(buf, (byte)0, start) - start)) >= 0)
				{
					lw.Word = encoding.GetString(buf, start, tab - start);
					start = tab + 1;

					switch((char)buf[start++])
					{
						case 'a':
							lw.Action = ActionCode.AutoChange;
							break;

						case 'A':
							lw.Action = ActionCode.AutoChangePreserveCase;
							break;

						case 'c':
							lw.Action = ActionCode.ConditionalChange;
							break;

						case 'C':
							lw.Action = ActionCode.ConditionalChangePreserveCase;
							break;

						case 'e':
							lw.Action = ActionCode.Exclude;
							break;

						case 'i':
							lw.Action = ActionCode.Ignore;
							break;

						case 'b':
						case 'B':
						case 'd':
						case 'D':
						// Unknown letters leave Action at its default value.
						default:
							break;
					}

					// The loop only runs while a NUL exists at or after start, so this index is
					// not negative on the first pass.
					tab = Array.IndexOf(buf, (byte)0, start);
					lw.OtherWord = encoding.GetString(buf, start, tab - start);
					start = tab + 1;
				}
				else
				{
					tab = Array.IndexOf(buf, (byte)0, start);
					lw.Word = encoding.GetString(buf, start, tab - start);
					start = tab + 1;
				}

				lexWords.Add(lw);
			}

			if(lexWords.Count > 0)
			{
				LexWord[] ret = new LexWord[lexWords.Count];
				lexWords.CopyTo(ret);
				return ret;
			}

			return null;
		}


		public int GetInfo(out int size, out bool isText, out int lang)
		{
			int fmt = 0;
			size = 0;
			lang = 0;

			// The format comes back as an int, and only 1 counts as text.
			int res = sc.GetLexInfo(this.id, ref size, ref fmt, ref lang);

			isText = (fmt == 1);
			return res;
		}

		/// <summary>
		/// Open the lexicon file
		/// </summary>
		public int Open()
		{
			int res = sc.OpenLex(this.Name);
			if(res >= 0)
			{
				this.id = res;
				int size = 0;
				int lexFormat = 0;
				// If the info call fails, LangCode and IsText keep their earlier values even
				// though id is set.
				if(sc.GetLexInfo(this.id, ref size, ref lexFormat, ref this.LangCode) >= 0)
				{
					this.IsText = (lexFormat == 1);
				}
			}
			return res;
		}

		public int	Sync()
		{
			return sc.SyncLex(this.id);
		}
	}
}
