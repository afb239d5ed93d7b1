/*
 * Stand-in for the native spell-check engine that SpellCheck inherits as its SSCE_ calls; the
 * engine itself can't be had. It keeps sessions, lexicons and blocks in memory and does the work
 * behind each call in plain C#: text lexicon files (an optional "#LID <language>" first line, then
 * a word, or a word, a TAB, an action letter and the other word, a line), its own compressed
 * format (the same text through GZipStream), word checks and option reports, suggestions scored
 * by edit distance, and block and string edits. Errors are negative return codes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace QuasaVan.Spell
{
	/// <summary>
	/// The engine's calls, with the parameter types that SpellCheck passes.
	/// </summary>
	public class Ssce
	{
		// Error codes
		const short ErrSession = -1;	// no open session has this id
		const short ErrId = -2;			// no open lexicon or block has this id
		const short ErrFile = -3;		// a file is missing, unreadable, already there or has a bad line
		const short ErrNotFound = -4;	// no such word
		const short ErrRefused = -5;	// read-only lexicon, edit past the block size, bad position, any key

		// SpellCheckOptions bits that act
		const int IgnoreCappedWord = 0x1, IgnoreMixedCase = 0x2, IgnoreMixedDigits = 0x4, IgnoreAllCapsWord = 0x8;
		const int ReportUncapped = 0x10, ReportMixedCase = 0x20, ReportMixedDigits = 0x40, ReportSpelling = 0x80;
		const int ReportDoubled = 0x100, IgnoreNonAlpha = 0x20000, IgnoreDomainName = 0x40000;

		// SpellCheckResults bits
		const int Misspelled = 0x1, AutoChange = 0x2, ConditionalChange = 0x4, Uncapped = 0x8;
		const int MixedCase = 0x10, MixedDigits = 0x20, TextEnd = 0x40, DoubleWord = 0x80;

		const short DefaultLang = 24941;
		const string ActionLetters = "aAcCei";

		/// <summary>
		/// Each entry maps a word to "" for a plain word, or to its action letter followed by the
		/// other word.
		/// </summary>
		class Lex
		{
			public string File = "";	// empty for a temporary lexicon, which is never saved
			public bool ReadOnly;
			public bool Compressed;
			public short Lang = DefaultLang;
			public bool Changed;
			public SortedDictionary<string, string> Entries = new SortedDictionary<string, string>(StringComparer.Ordinal);
		}

		class Block
		{
			public StringBuilder Text;
			public int Size;
			public int Cursor;
		}

		class Session
		{
			public int Options = ReportSpelling;
			public List<Lex> Lexicons = new List<Lex>();	// index is the lexicon id; null once closed
			public List<Block> Blocks = new List<Block>();	// index is the block id; null once closed
			public SortedDictionary<string, string> Build;	// compressed lexicon being built
			public string BuildFile;
			public short BuildLang;
			public int LastStart;							// the word that CheckString last reported
			public int LastLength;
		}

		static Dictionary<short, Session> sessions = new Dictionary<short, Session>();
		static short nextSession;
		static string mainLexPath = "", mainLexFiles = "", userLexPath = "", userLexFiles = "";
		static string debugFile = "";
		static int charSet;

		////////////////////////////////////////////////////////////////
		///
		/// Sessions and settings
		///
		////////////////////////////////////////////////////////////////

		/// <summary>
		/// Opens a session with the main lexicons (read-only) and the user lexicons (created empty
		/// when missing) that the settings name.
		/// </summary>
		public static short SSCE_OpenSession()
		{
			Session s = new Session();
			foreach (string file in Files(mainLexPath, mainLexFiles))
			{
				Lex lex = Load(file);
				if (lex == null)
					return ErrFile;
				lex.ReadOnly = true;
				s.Lexicons.Add(lex);
			}
			foreach (string file in Files(userLexPath, userLexFiles))
			{
				Lex lex = File.Exists(file) ? Load(file) : new Lex { File = file, Changed = true };
				if (lex == null)
					return ErrFile;
				s.Lexicons.Add(lex);
			}
			sessions[nextSession] = s;
			return nextSession++;
		}

		/// <summary>
		/// Saves the session's changed lexicons and frees the session with its blocks.
		/// </summary>
		public static short SSCE_CloseSession(short sid)
		{
			Session s = Get(sid);
			if (s == null)
				return ErrSession;
			short result = 0;
			foreach (Lex lex in s.Lexicons)
			{
				if (lex != null && Save(lex) < 0)
					result = ErrFile;
			}
			sessions.Remove(sid);
			return result;
		}

		public static void SSCE_SetMainLexPath(string path)
		{
			mainLexPath = path ?? "";
		}

		public static void SSCE_SetMainLexFiles(string files)
		{
			mainLexFiles = files ?? "";
		}

		public static void SSCE_SetUserLexPath(string path)
		{
			userLexPath = path ?? "";
		}

		public static void SSCE_SetUserLexFiles(string files)
		{
			userLexFiles = files ?? "";
		}

		public static int SSCE_SetOption(short sid, int option, int onoff)
		{
			Session s = Get(sid);
			if (s == null)
				return ErrSession;
			s.Options = onoff != 0 ? s.Options | option : s.Options & ~option;
			return 0;
		}

		public static int SSCE_GetOption(short sid, int option)
		{
			Session s = Get(sid);
			if (s == null)
				return ErrSession;
			return (s.Options & option) == option ? 1 : 0;
		}

		/// <summary>
		/// The replacement's version, taken from its assembly.
		/// </summary>
		public static int SSCE_Version(StringBuilder buf, int size)
		{
			Put(buf, size, typeof(Ssce).Assembly.GetName().Version.ToString());
			return 0;
		}

		public static int SSCE_SetCharSet(int value)
		{
			charSet = value;
			return 0;
		}

		public static int SSCE_GetCharSet()
		{
			return charSet;
		}

		/// <summary>
		/// While a name is set, each check and suggestion appends a line to that file; an empty
		/// name stops it.
		/// </summary>
		public static void SSCE_SetDebugFile(string fileName)
		{
			debugFile = fileName ?? "";
		}

		/// <summary>
		/// No key exists for this replacement: every key is refused.
		/// </summary>
		public static int SSCE_SetKey(uint key)
		{
			return ErrRefused;
		}

		////////////////////////////////////////////////////////////////
		///
		/// Lexicons
		///
		////////////////////////////////////////////////////////////////

		/// <summary>
		/// A new empty text lexicon: temporary when the name is empty, else saved to that file, which
		/// must not exist yet.
		/// </summary>
		public static short SSCE_CreateLex(short sid, string fileName, short langId)
		{
			Session s = Get(sid);
			if (s == null)
				return ErrSession;
			if (fileName.Length > 0 && File.Exists(fileName))
				return ErrFile;
			return AddLex(s, new Lex { File = fileName, Lang = langId, Changed = true });
		}

		/// <summary>
		/// Opens a text lexicon, or a compressed one read-only.
		/// </summary>
		public static short SSCE_OpenLex(short sid, string fileName, short mode)
		{
			Session s = Get(sid);
			if (s == null)
				return ErrSession;
			Lex lex = Load(fileName);
			return lex == null ? ErrFile : AddLex(s, lex);
		}

		public static short SSCE_AddToLex(short sid, short lexId, string word, short action, string otherWord)
		{
			Lex lex;
			short err = FindLex(sid, lexId, out lex, true);
			if (err < 0)
				return err;
			if (action != 0 && ActionLetters.IndexOf((char) action) < 0)
				return ErrRefused;
			lex.Entries[word] = action == 0 ? "" : (char) action + otherWord;
			lex.Changed = true;
			return 0;
		}

		public static short SSCE_DelFromLex(short sid, short lexId, string word)
		{
			Lex lex;
			short err = FindLex(sid, lexId, out lex, true);
			if (err < 0)
				return err;
			if (!lex.Entries.Remove(word))
				return ErrNotFound;
			lex.Changed = true;
			return 0;
		}

		public static short SSCE_ClearLex(short sid, short lexId)
		{
			Lex lex;
			short err = FindLex(sid, lexId, out lex, true);
			if (err < 0)
				return err;
			lex.Entries.Clear();
			lex.Changed = true;
			return 0;
		}

		/// <summary>
		/// Returns the entry's action code (0 for a plain word) and fills its other word.
		/// </summary>
		public static short SSCE_FindLexWord(short sid, short lexId, string word, StringBuilder otherWord, short size)
		{
			Lex lex;
			string entry;
			short err = FindLex(sid, lexId, out lex, false);
			if (err < 0)
				return err;
			if (!lex.Entries.TryGetValue(word, out entry))
				return ErrNotFound;
			Put(otherWord, size, entry.Length > 0 ? entry.Substring(1) : "");
			return (short) (entry.Length > 0 ? entry[0] : 0);
		}

		/// <summary>
		/// Size is the number of bytes that SSCE_GetLex needs; format is 1 for text, 0 for
		/// compressed.
		/// </summary>
		public static short SSCE_GetLexInfo(short sid, short lexId, ref int size, ref short format, ref short lang)
		{
			Lex lex;
			short err = FindLex(sid, lexId, out lex, false);
			if (err < 0)
				return err;
			size = Contents(lex).Length;
			format = (short) (lex.Compressed ? 0 : 1);
			lang = lex.Lang;
			return 0;
		}

		/// <summary>
		/// Fills the buffer with the entries, each ended by a NUL, and one more NUL.
		/// </summary>
		public static short SSCE_GetLex(short sid, short lexId, byte[] lexBfr, int lexBfrSize)
		{
			Lex lex;
			short err = FindLex(sid, lexId, out lex, false);
			if (err < 0)
				return err;
			byte[] contents = Contents(lex);
			if (contents.Length > Math.Min(lexBfrSize, lexBfr.Length))
				return ErrRefused;
			contents.CopyTo(lexBfr, 0);
			return 0;
		}

		public static short SSCE_SyncLex(short sid, short lexId)
		{
			Lex lex;
			short err = FindLex(sid, lexId, out lex, false);
			return err < 0 ? err : Save(lex);
		}

		public static short SSCE_CloseLex(short sid, short lexId)
		{
			Lex lex;
			short err = FindLex(sid, lexId, out lex, false);
			if (err < 0)
				return err;
			sessions[sid].Lexicons[lexId] = null;
			return Save(lex);
		}

		/// <summary>
		/// Starts building a compressed lexicon. The suffix file serves the native engine's own
		/// format; this replacement does not use it.
		/// </summary>
		public static short SSCE_CompressLexInit(short sid, string newFileName, string suffixFileName, short langId, ref uint errLine)
		{
			Session s = Get(sid);
			if (s == null)
				return ErrSession;
			s.Build = new SortedDictionary<string, string>(StringComparer.Ordinal);
			s.BuildFile = newFileName;
			s.BuildLang = langId;
			errLine = 0;
			return 0;
		}

		/// <summary>
		/// Adds a text lexicon's entries to the build; a bad line stops it, its number in errLine.
		/// </summary>
		public static short SSCE_CompressLexFile(short sid, string fileName, ref uint errLine)
		{
			Session s = Get(sid);
			if (s == null)
				return ErrSession;
			if (s.Build == null)
				return ErrRefused;
			short lang = s.BuildLang;
			try
			{
				using (StreamReader reader = new StreamReader(fileName))
					return Parse(reader, s.Build, ref lang, ref errLine);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				return ErrFile;
			}
		}

		public static short SSCE_CompressLexEnd(short sid)
		{
			Session s = Get(sid);
			if (s == null)
				return ErrSession;
			if (s.Build == null)
				return ErrRefused;
			try
			{
				using (GZipStream zip = new GZipStream(File.Create(s.BuildFile), CompressionMode.Compress))
					Write(zip, s.BuildLang, s.Build);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				return ErrFile;
			}
			finally
			{
				s.Build = null;
			}
			return 0;
		}

		public static short SSCE_CompressLexAbort(short sid)
		{
			Session s = Get(sid);
			if (s == null)
				return ErrSession;
			s.Build = null;
			return 0;
		}

		////////////////////////////////////////////////////////////////
		///
		/// Checking and suggestions
		///
		////////////////////////////////////////////////////////////////

		/// <summary>
		/// The result for one word; the doubled and uncapped reports need the text around a word
		/// and do not apply.
		/// </summary>
		public static int SSCE_CheckWord(short sid, string word, StringBuilder otherWord, short size)
		{
			Session s = Get(sid);
			if (s == null)
				return ErrSession;
			string other;
			int result = Check(s, word, out other);
			Put(otherWord, size, other);
			return Debug("CheckWord", word, result);
		}

		/// <summary>
		/// From pos, the first word whose result is not OK: pos becomes its start. TextEnd, with
		/// pos at the text's end, when none is left.
		/// </summary>
		public static int SSCE_CheckString(short sid, string str, ref int pos, StringBuilder errWord, short errSize, StringBuilder otherWord, short otherSize)
		{
			Session s = Get(sid);
			if (s == null)
				return ErrSession;
			string word, other;
			int result = CheckText(s, str, ref pos, out word, out other);
			Put(errWord, errSize, word);
			Put(otherWord, otherSize, other);
			return Debug("CheckString", word, result);
		}

		/// <summary>
		/// As SSCE_CheckString, from the block's cursor, which is left on the reported word.
		/// </summary>
		public static int SSCE_CheckBlock(short sid, short blkId, StringBuilder errWord, short errSize, StringBuilder otherWord, short otherSize)
		{
			Block b;
			short err = FindBlock(sid, blkId, out b);
			if (err < 0)
				return err;
			string word, other;
			int result = CheckText(sessions[sid], b.Text.ToString(), ref b.Cursor, out word, out other);
			Put(errWord, errSize, word);
			Put(otherWord, otherSize, other);
			return Debug("CheckBlock", word, result);
		}

		/// <summary>
		/// Writes the best candidates first as NUL-ended words, then one more NUL, and their scores
		/// from 0 to 100; returns how many it wrote. Candidates are the plain and Ignore entries of
		/// the session's lexicons (the others mark words to change or exclude), up to 1 + depth / 50
		/// edits away.
		/// </summary>
		public static int SSCE_Suggest(short sid, string word, short depth, byte[] bfr, int bfrSize, short[] scores, short scoreCount)
		{
			Session s = Get(sid);
			if (s == null)
				return ErrSession;
			int most = 1 + depth / 50;
			string lower = word.ToLowerInvariant();
			Dictionary<string, int> found = new Dictionary<string, int>();
			foreach (Lex lex in s.Lexicons.Where(l => l != null))
			{
				foreach (KeyValuePair<string, string> entry in lex.Entries)
				{
					if (entry.Value.Length > 0 && entry.Value[0] != 'i' || Math.Abs(entry.Key.Length - word.Length) > most)
						continue;
					int halves = Distance(lower, entry.Key.ToLowerInvariant());
					if (halves > 2 * most)
						continue;
					string candidate = Cased(entry.Key, word);
					int score = 100 - 50 * halves / Math.Max(1, Math.Max(word.Length, entry.Key.Length));
					if (!found.ContainsKey(candidate) || found[candidate] < score)
						found[candidate] = score;
				}
			}

			int pos = 0;
			int count = 0;
			foreach (KeyValuePair<string, int> c in found.OrderByDescending(c => c.Value).ThenBy(c => c.Key, StringComparer.Ordinal))
			{
				byte[] bytes = Encoding.Default.GetBytes(c.Key);
				if (count >= scoreCount || pos + bytes.Length + 2 > bfrSize)
					break;
				bytes.CopyTo(bfr, pos);
				pos += bytes.Length;
				bfr[pos++] = 0;
				scores[count++] = (short) c.Value;
			}
			if (pos < bfrSize)
				bfr[pos] = 0;
			return Debug("Suggest", word, count);
		}

		////////////////////////////////////////////////////////////////
		///
		/// Blocks
		///
		////////////////////////////////////////////////////////////////

		/// <summary>
		/// With copy 1 the engine keeps its own copy of the text; with copy 0 its edits go into the
		/// caller's builder.
		/// </summary>
		public static short SSCE_OpenBlock(short sid, StringBuilder text, int textLen, int blkSize, short copy)
		{
			Session s = Get(sid);
			if (s == null)
				return ErrSession;
			s.Blocks.Add(new Block { Text = copy != 0 ? new StringBuilder(text.ToString(0, textLen), blkSize) : text, Size = blkSize });
			return (short) (s.Blocks.Count - 1);
		}

		public static short SSCE_CloseBlock(short sid, short blkId)
		{
			Block b;
			short err = FindBlock(sid, blkId, out b);
			if (err < 0)
				return err;
			sessions[sid].Blocks[blkId] = null;
			return 0;
		}

		/// <summary>
		/// Copies up to textLen characters of the block out; returns how many.
		/// </summary>
		public static int SSCE_GetBlock(short sid, short blkId, StringBuilder text, int textLen)
		{
			Block b;
			short err = FindBlock(sid, blkId, out b);
			if (err < 0)
				return err;
			text.Length = 0;
			text.Append(b.Text.ToString(0, Math.Min(textLen, b.Text.Length)));
			return text.Length;
		}

		public static short SSCE_GetBlockInfo(short sid, short blkId, ref int textLen, ref int blkSize, ref int cursor, ref int wordCount)
		{
			Block b;
			short err = FindBlock(sid, blkId, out b);
			if (err < 0)
				return err;
			textLen = b.Text.Length;
			blkSize = b.Size;
			cursor = b.Cursor;
			wordCount = Words(b.Text.ToString()).Count;
			return 0;
		}

		public static short SSCE_GetBlockWord(short sid, short blkId, StringBuilder word, short size)
		{
			Block b;
			short err = FindBlock(sid, blkId, out b);
			if (err < 0)
				return err;
			return GetWord(b.Text.ToString(), b.Cursor, word, size);
		}

		/// <summary>
		/// Moves the cursor to the next word's start; BlockEnd, with the cursor at the end, when
		/// there is none.
		/// </summary>
		public static short SSCE_NextBlockWord(short sid, short blkId)
		{
			Block b;
			short err = FindBlock(sid, blkId, out b);
			if (err < 0)
				return err;
			int[] next = Words(b.Text.ToString()).FirstOrDefault(w => w[0] > b.Cursor);
			b.Cursor = next != null ? next[0] : b.Text.Length;
			return (short) (next != null ? 0 : TextEnd);
		}

		public static short SSCE_SetBlockCursor(short sid, short blkId, int cursor)
		{
			Block b;
			short err = FindBlock(sid, blkId, out b);
			if (err < 0)
				return err;
			if (cursor < 0 || cursor > b.Text.Length)
				return ErrRefused;
			b.Cursor = cursor;
			return 0;
		}

		public static short SSCE_ReplaceBlockWord(short sid, short blkId, string word)
		{
			Block b;
			short err = FindBlock(sid, blkId, out b);
			if (err < 0)
				return err;
			int[] span = WordAt(b.Text.ToString(), b.Cursor);
			return span == null ? ErrNotFound : Edit(b, span[0], span[1] - span[0], word);
		}

		public static short SSCE_InsertBlockText(short sid, short blkId, string text)
		{
			Block b;
			short err = FindBlock(sid, blkId, out b);
			return err < 0 ? err : Edit(b, b.Cursor, 0, text);
		}

		/// <summary>
		/// Deletes numChars at the cursor; returns how many it deleted.
		/// </summary>
		public static int SSCE_DelBlockText(short sid, short blkId, int numChars)
		{
			Block b;
			short err = FindBlock(sid, blkId, out b);
			if (err < 0)
				return err;
			int count = Math.Max(0, Math.Min(numChars, b.Text.Length - b.Cursor));
			Edit(b, b.Cursor, count, "");
			return count;
		}

		/// <summary>
		/// Deletes the word at the cursor, handed back in the buffer; returns its length.
		/// </summary>
		public static int SSCE_DelBlockWord(short sid, short blkId, StringBuilder delText, short size)
		{
			Block b;
			short err = FindBlock(sid, blkId, out b);
			if (err < 0)
				return err;
			int[] span = WordAt(b.Text.ToString(), b.Cursor);
			if (span == null)
				return ErrNotFound;
			Put(delText, size, b.Text.ToString(span[0], span[1] - span[0]));
			Edit(b, span[0], span[1] - span[0], "");
			return span[1] - span[0];
		}

		////////////////////////////////////////////////////////////////
		///
		/// Strings
		///
		////////////////////////////////////////////////////////////////

		public static short SSCE_GetStringWord(short sid, string str, int cursor, StringBuilder word, short size)
		{
			return Get(sid) == null ? ErrSession : GetWord(str, cursor, word, size);
		}

		public static int SSCE_CountStringWords(short sid, string str)
		{
			return Get(sid) == null ? ErrSession : Words(str).Count;
		}

		public static short SSCE_InsertStringText(short sid, StringBuilder str, int size, int cursor, string text)
		{
			if (Get(sid) == null)
				return ErrSession;
			if (cursor < 0 || cursor > str.Length || str.Length + text.Length > size)
				return ErrRefused;
			str.Insert(cursor, text);
			return 0;
		}

		/// <summary>
		/// Replaces the word that CheckString last reported in this session; an empty word also
		/// takes away one space before it, so that a doubled word can be deleted.
		/// </summary>
		public static short SSCE_ReplaceStringWord(short sid, StringBuilder str, int size, string word)
		{
			Session s = Get(sid);
			if (s == null)
				return ErrSession;
			int start = s.LastStart;
			int length = s.LastLength;
			if (length == 0 || start + length > str.Length)
				return ErrNotFound;
			if (word.Length == 0 && start > 0 && str[start - 1] == ' ')
			{
				start--;
				length++;
			}
			if (str.Length - length + word.Length > size)
				return ErrRefused;
			str.Remove(start, length).Insert(start, word);
			s.LastStart = start;
			s.LastLength = word.Length;
			return 0;
		}

		/// <summary>
		/// The string comes by value and stays as it is; returns how many characters the deletion
		/// takes away.
		/// </summary>
		public static int SSCE_DelStringText(short sid, string str, int pos, int numChars)
		{
			if (Get(sid) == null)
				return ErrSession;
			if (pos < 0 || pos > str.Length)
				return ErrRefused;
			return Math.Max(0, Math.Min(numChars, str.Length - pos));
		}

		/// <summary>
		/// The string comes by value and stays as it is; the word at pos, which the deletion takes
		/// away, goes into the buffer and its length is returned.
		/// </summary>
		public static int SSCE_DelBlockWord(short sid, string str, int pos, StringBuilder delText, short size)
		{
			if (Get(sid) == null)
				return ErrSession;
			short err = GetWord(str, pos, delText, size);
			return err < 0 ? err : delText.Length;
		}

		////////////////////////////////////////////////////////////////
		///
		/// Helpers
		///
		////////////////////////////////////////////////////////////////

		static Session Get(short sid)
		{
			Session s;
			sessions.TryGetValue(sid, out s);
			return s;
		}

		/// <summary>
		/// Finds an open lexicon; one that is to be changed must not be read-only.
		/// </summary>
		static short FindLex(short sid, short lexId, out Lex lex, bool change)
		{
			Session s = Get(sid);
			lex = s != null && lexId >= 0 && lexId < s.Lexicons.Count ? s.Lexicons[lexId] : null;
			if (lex == null)
				return s == null ? ErrSession : ErrId;
			return change && lex.ReadOnly ? ErrRefused : (short) 0;
		}

		static short FindBlock(short sid, short blkId, out Block b)
		{
			Session s = Get(sid);
			b = s != null && blkId >= 0 && blkId < s.Blocks.Count ? s.Blocks[blkId] : null;
			return b != null ? (short) 0 : s == null ? ErrSession : ErrId;
		}

		static short AddLex(Session s, Lex lex)
		{
			s.Lexicons.Add(lex);
			return (short) (s.Lexicons.Count - 1);
		}

		/// <summary>
		/// The names of a comma-separated files setting, in the folder that the path setting gives.
		/// </summary>
		static IEnumerable<string> Files(string path, string files)
		{
			return files.Split(',').Select(f => f.Trim()).Where(f => f.Length > 0).Select(f => Path.Combine(path, f));
		}

		/// <summary>
		/// Reads a text or compressed lexicon file; null when it is missing, unreadable or has a bad
		/// line.
		/// </summary>
		static Lex Load(string file)
		{
			try
			{
				byte[] data = File.ReadAllBytes(file);
				Lex lex = new Lex { File = file };
				lex.Compressed = lex.ReadOnly = data.Length > 1 && data[0] == 0x1f && data[1] == 0x8b;
				Stream stream = new MemoryStream(data);
				if (lex.Compressed)
					stream = new GZipStream(stream, CompressionMode.Decompress);
				uint line = 0;
				using (StreamReader reader = new StreamReader(stream))
					return Parse(reader, lex.Entries, ref lex.Lang, ref line) < 0 ? null : lex;
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is InvalidDataException)
			{
				return null;
			}
		}

		/// <summary>
		/// Reads the lines of a text lexicon into entries. A bad line (a TAB followed by no action
		/// letter) stops it with ErrFile and its number in errLine.
		/// </summary>
		static short Parse(TextReader reader, SortedDictionary<string, string> entries, ref short lang, ref uint errLine)
		{
			string text;
			uint number = 0;
			while ((text = reader.ReadLine()) != null)
			{
				short id;
				if (++number == 1 && text.StartsWith("#LID ") && short.TryParse(text.Substring(5), out id))
				{
					lang = id;
					continue;
				}
				int tab = text.IndexOf('\t');
				if (tab < 0 && text.Length > 0)
					entries[text] = "";
				else if (tab > 0 && tab + 1 < text.Length && ActionLetters.IndexOf(text[tab + 1]) >= 0)
					entries[text.Substring(0, tab)] = text.Substring(tab + 1);
				else if (tab >= 0)
				{
					errLine = number;
					return ErrFile;
				}
			}
			return 0;
		}

		/// <summary>
		/// Writes a "#LID" line and the entries, one a line.
		/// </summary>
		static void Write(Stream stream, short lang, SortedDictionary<string, string> entries)
		{
			using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)))
			{
				writer.Write("#LID " + lang + "\n");
				foreach (KeyValuePair<string, string> entry in entries)
					writer.Write(Line(entry) + "\n");
			}
		}

		/// <summary>
		/// Writes a changed, named text lexicon to its file.
		/// </summary>
		static short Save(Lex lex)
		{
			if (lex.File.Length == 0 || lex.ReadOnly || !lex.Changed)
				return 0;
			try
			{
				Write(File.Create(lex.File), lex.Lang, lex.Entries);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
			{
				return ErrFile;
			}
			lex.Changed = false;
			return 0;
		}

		/// <summary>
		/// An entry as a lexicon file and SSCE_GetLex write it: the word, or the word, a TAB, the
		/// action letter and the other word.
		/// </summary>
		static string Line(KeyValuePair<string, string> entry)
		{
			return entry.Value.Length > 0 ? entry.Key + "\t" + entry.Value : entry.Key;
		}

		/// <summary>
		/// The entries as SSCE_GetLex hands them out, in Encoding.Default.
		/// </summary>
		static byte[] Contents(Lex lex)
		{
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, string> entry in lex.Entries)
				text.Append(Line(entry)).Append('\0');
			return Encoding.Default.GetBytes(text.Append('\0').ToString());
		}

		/// <summary>
		/// Sets a buffer to text, cut to size - 1 characters as the NUL-ended native buffers are.
		/// </summary>
		static void Put(StringBuilder buf, int size, string text)
		{
			buf.Length = 0;
			buf.Append(text.Length < size ? text : text.Substring(0, Math.Max(0, size - 1)));
		}

		static int Debug(string call, string word, int result)
		{
			if (debugFile.Length > 0)
				File.AppendAllText(debugFile, call + "\t" + word + "\t" + result + Environment.NewLine);
			return result;
		}

		/// <summary>
		/// The words of a text as start and end pairs: runs of letters and digits, with an
		/// apostrophe, hyphen or period allowed between two of them.
		/// </summary>
		static List<int[]> Words(string text)
		{
			List<int[]> words = new List<int[]>();
			int i = 0;
			while (i < text.Length)
			{
				if (!char.IsLetterOrDigit(text[i]))
				{
					i++;
					continue;
				}
				int start = i;
				while (i < text.Length && (char.IsLetterOrDigit(text[i]) || "'-.".IndexOf(text[i]) >= 0 && i + 1 < text.Length && char.IsLetterOrDigit(text[i + 1])))
					i++;
				words.Add(new int[] { start, i });
			}
			return words;
		}

		static int[] WordAt(string text, int cursor)
		{
			return Words(text).FirstOrDefault(w => w[0] <= cursor && cursor < w[1]);
		}

		/// <summary>
		/// Puts the word at the cursor into the buffer; ErrNotFound when there is none.
		/// </summary>
		static short GetWord(string text, int cursor, StringBuilder word, short size)
		{
			int[] span = WordAt(text, cursor);
			Put(word, size, span == null ? "" : text.Substring(span[0], span[1] - span[0]));
			return span == null ? ErrNotFound : (short) 0;
		}

		/// <summary>
		/// Replaces length characters at start with text, unless the block would outgrow its size.
		/// </summary>
		static short Edit(Block b, int start, int length, string text)
		{
			if (b.Text.Length - length + text.Length > b.Size)
				return ErrRefused;
			b.Text.Remove(start, length).Insert(start, text);
			return 0;
		}

		/// <summary>
		/// Gives text the case of the occurrence: all capitals, or a capital first letter.
		/// </summary>
		static string Cased(string text, string occurrence)
		{
			if (text.Length == 0 || occurrence.Length == 0)
				return text;
			if (occurrence.Length > 1 && occurrence.Any(char.IsUpper) && !occurrence.Any(char.IsLower))
				return text.ToUpperInvariant();
			return char.IsUpper(occurrence[0]) ? char.ToUpperInvariant(text[0]) + text.Substring(1) : text;
		}

		/// <summary>
		/// The entry that decides for a word in the session's lexicons: the first one with an
		/// action, else a plain one (""), else null. An entry in lower case also matches the word
		/// capitalised or in capitals.
		/// </summary>
		static string Lookup(Session s, string word)
		{
			string lower = word.ToLowerInvariant();
			bool folds = lower != word && Cased(lower, word) == word;
			string found = null;
			foreach (Lex lex in s.Lexicons.Where(l => l != null))
			{
				string entry;
				if (lex.Entries.TryGetValue(word, out entry) || folds && lex.Entries.TryGetValue(lower, out entry))
				{
					if (entry.Length > 0)
						return entry;
					found = entry;
				}
			}
			return found;
		}

		/// <summary>
		/// The result for one word without the text around it, and the other word.
		/// </summary>
		static int Check(Session s, string word, out string other)
		{
			other = "";
			int o = s.Options;
			bool letters = word.Any(char.IsLetter);
			bool digits = word.Any(char.IsDigit);
			bool allCaps = word.Any(char.IsUpper) && !word.Any(char.IsLower);
			bool mixedCase = Enumerable.Range(1, Math.Max(0, word.Length - 1)).Any(i => char.IsUpper(word[i]) && char.IsLower(word[i - 1]));
			if (word.Length == 0
				|| (o & IgnoreCappedWord) != 0 && char.IsUpper(word[0])
				|| (o & IgnoreMixedCase) != 0 && mixedCase
				|| (o & IgnoreMixedDigits) != 0 && letters && digits
				|| (o & IgnoreAllCapsWord) != 0 && allCaps
				|| (o & IgnoreNonAlpha) != 0 && !word.All(char.IsLetter)
				|| (o & IgnoreDomainName) != 0 && word.Contains('.'))
				return 0;

			int result = 0;
			string entry = Lookup(s, word);
			if (entry == null)
				result = (o & ReportSpelling) != 0 ? Misspelled : 0;
			else if (entry.Length > 0)
			{
				if (entry[0] == 'i')
					return 0;
				other = char.IsUpper(entry[0]) ? Cased(entry.Substring(1), word) : entry.Substring(1);
				result = entry[0] == 'e' ? Misspelled : char.ToLower(entry[0]) == 'a' ? AutoChange : ConditionalChange;
			}
			if ((o & ReportMixedCase) != 0 && mixedCase)
				result |= MixedCase;
			if ((o & ReportMixedDigits) != 0 && letters && digits)
				result |= MixedDigits;
			return result;
		}

		/// <summary>
		/// From pos, the first word whose result is not OK, with the doubled and uncapped reports
		/// that the text around it gives: pos becomes its start and the session remembers it.
		/// TextEnd, with pos at the text's end, when none is left.
		/// </summary>
		static int CheckText(Session s, string text, ref int pos, out string word, out string other)
		{
			List<int[]> words = Words(text);
			for (int n = 0; n < words.Count; n++)
			{
				int start = words[n][0];
				if (start < pos)
					continue;
				word = text.Substring(start, words[n][1] - start);
				int result = Check(s, word, out other);

				// The last character before the word that is not white space
				int before = start - 1;
				while (before >= 0 && char.IsWhiteSpace(text[before]))
					before--;
				if ((s.Options & ReportUncapped) != 0 && char.IsLower(word[0]) && (before < 0 || ".!?".IndexOf(text[before]) >= 0))
				{
					result |= Uncapped;
					other = Cased(other.Length > 0 ? other : word, "A");
				}
				if ((s.Options & ReportDoubled) != 0 && n > 0 && before == words[n - 1][1] - 1
					&& string.Equals(word, text.Substring(words[n - 1][0], words[n - 1][1] - words[n - 1][0]), StringComparison.OrdinalIgnoreCase))
				{
					result |= DoubleWord;
					other = "";
				}
				if (result != 0)
				{
					pos = start;
					s.LastStart = start;
					s.LastLength = word.Length;
					return result;
				}
			}
			pos = text.Length;
			word = other = "";
			return TextEnd;
		}

		/// <summary>
		/// Edits between two words in halves: an insert, delete or change counts 2, and a swap of
		/// two neighbours, the commonest slip, counts 1.
		/// </summary>
		static int Distance(string a, string b)
		{
			int[,] d = new int[a.Length + 1, b.Length + 1];
			for (int i = 0; i <= a.Length; i++)
				d[i, 0] = 2 * i;
			for (int j = 0; j <= b.Length; j++)
				d[0, j] = 2 * j;
			for (int i = 1; i <= a.Length; i++)
			{
				for (int j = 1; j <= b.Length; j++)
				{
					d[i, j] = Math.Min(Math.Min(d[i - 1, j] + 2, d[i, j - 1] + 2), d[i - 1, j - 1] + (a[i - 1] == b[j - 1] ? 0 : 2));
					if (i > 1 && j > 1 && a[i - 1] == b[j - 2] && a[i - 2] == b[j - 1])
						d[i, j] = Math.Min(d[i, j], d[i - 2, j - 2] + 1);
				}
			}
			return d[a.Length, b.Length];
		}
	}
}
