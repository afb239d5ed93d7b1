/*
 * Wraps a native spell-checking API so that every call runs against the session id `sid`, which
 * `OpenSession` sets and which also creates a temporary lexicon. Each wrapper narrows ids to
 * `short`, allocates fixed-size `StringBuilder` or byte buffers for the native side to fill, and
 * converts the filled buffers back to strings. The check overloads that take error flags return
 * the native result when no requested flag is present. Otherwise they open a correction dialog:
 * `AskUserForCorrection` or `UserCorrectSpelling` call `Suggest`, which filters candidates using
 * the score fields. Dialog position, temporary lexicon and user lexicon live in fields shared
 * across calls.
 */
namespace QuasaVan.Spell
{
    using System;
	using System.Collections;
	using System.Drawing;
	using System.Text;
	using System.Windows.Forms;

	public class SpellCheck : Ssce
	{
		private Color backColor = Color.FromArgb(255, 244, 164);
		private Color buttonColor = Color.FromArgb(255, 196, 0);
		private QuasaVan.Tools.LeerSkin skin = QuasaVan.Tools.LeerSkin.Yellow;
		/// <summary>
		/// Lowest score a suggestion may have to be kept by `Suggest`; the loop stops at the first
		/// suggestion below it.
		/// </summary>
		private int minScore = 800;
		/// <summary>
		/// Largest allowed gap between the first (top) suggestion score and any later one kept by
		/// `Suggest`.
		/// </summary>
		private int maxScoreDiff = 200;
		/// <summary>
		/// Number of suggestion slots `UserCorrectSpelling` asks `Suggest` for; it sizes both the
		/// score array and the byte buffer.
		/// </summary>
		private int suggestCount = 10;

		// Dictionaries
		private Lexicon tempLex = null;

		// users lexicon
		private Lexicon userLex = null;

		// local storage for form position
		private Point formCorrectWordLocation = new Point(-1, -1);

		/// <summary>
		/// Dialog titles chosen by `AskUserForCorrection` according to which result flag is set; a
		/// plain misspelling passes an empty title, so the dialog keeps its own caption.
		/// </summary>
		private string STR_CONDITIONALCHANGE_TITLE = "Conditional Change Suggestion";
		private string STR_DOUBLEDWORD_TITLE = "Double Word Suggestion";
		private string STR_UNCAPPEDWORD_TITLE = "Uncapped Word Suggestion";
		private string STR_MIXEDCASE_TITLE = "Mixed Case Suggestion";
		private string STR_MIXEDDIGITS_TITLE = "Mixed Digits Suggestion";

		/// <summary>
		/// Session handle returned by the native open call and passed as the first argument of
		/// almost every wrapper, so `OpenSession` must run before them.
		/// </summary>
		protected short sid;

		public int AddToLex(int lexId, string word, int action, string otherWord)
		{
			return Ssce.SSCE_AddToLex(sid, (short)lexId, word, (short)action, otherWord);
		}

		/// <summary>
		/// Maps a native check result to a dialog outcome: `AutoChange` when the user accepts,
		/// `BlockEnd` when they cancel, `OK` when they ignore, and the unchanged result when no
		/// handled flag is set (for example `AutoChange` alone or `BlockEnd`).
		/// </summary>
		public int AskUserForCorrection ( int result, string errWord, ref string otherWord, out bool fCancel )
		{
			// When `Misspelled` is combined with another flag, the mask clears bit 0 so the more
			// specific flag decides the title. Example: 0x81 (`Misspelled` | `DoubleWord`) becomes
			// 0x80, giving the double-word title.
			if ( ( result & (int) SpellCheckResults.Misspelled ) == (int) SpellCheckResults.Misspelled
				&& ( result & 0x7FFFFFE ) != 0 )
			{
				result &= 0x7FFFFFE;
			}

			fCancel = false;

			if ( ( result & (int) SpellCheckResults.Misspelled ) != 0 )
			{
				if ( UserCorrectSpelling ( errWord, ref otherWord, "", out fCancel ) ) return (int) SpellCheckResults.AutoChange;
				if ( fCancel ) return (int) SpellCheckResults.BlockEnd;
				return (int) SpellCheckResults.OK;			// user presses ignore
			}

			// Flags are tested in a fixed precedence order, and only the first match opens a
			// dialog, so a result carrying several flags shows only one prompt.
			if ( ( result & (int) SpellCheckResults.ConditionalChange ) != 0 )
			{
				if ( UserCorrectSpelling ( errWord, ref otherWord, STR_CONDITIONALCHANGE_TITLE, out fCancel ) ) return (int) SpellCheckResults.AutoChange;
				if ( fCancel ) return (int) SpellCheckResults.BlockEnd;
				return (int) SpellCheckResults.OK;			// user presses ignore
			}

			if ( ( result & (int) SpellCheckResults.DoubleWord ) != 0 )
			{
				if ( UserCorrectSpelling ( errWord, ref otherWord, STR_DOUBLEDWORD_TITLE, out fCancel ) ) return (int) SpellCheckResults.AutoChange;
				if ( fCancel ) return (int) SpellCheckResults.BlockEnd;
				return (int) SpellCheckResults.OK;			// user presses ignore
			}

			if ( ( result & (int) SpellCheckResults.Uncapped ) != 0 )
			{
				if ( UserCorrectSpelling ( errWord, ref otherWord, STR_UNCAPPEDWORD_TITLE, out fCancel ) ) return (int) SpellCheckResults.AutoChange;
				if ( fCancel ) return (int) SpellCheckResults.BlockEnd;
				return (int) SpellCheckResults.OK;			// user presses ignore
			}

			if ( ( result & (int) SpellCheckResults.MixedCase ) != 0 )
			{
				if ( UserCorrectSpelling ( errWord, ref otherWord, STR_MIXEDCASE_TITLE, out fCancel ) ) return (int) SpellCheckResults.AutoChange;
				if ( fCancel ) return (int) SpellCheckResults.BlockEnd;
				return (int) SpellCheckResults.OK;			// user presses ignore
			}

			if ( ( result & (int) SpellCheckResults.MixedDigits ) != 0 )
			{
				if ( UserCorrectSpelling ( errWord, ref otherWord, STR_MIXEDDIGITS_TITLE, out fCancel ) ) return (int) SpellCheckResults.AutoChange;
				if ( fCancel ) return (int) SpellCheckResults.BlockEnd;
				return (int) SpellCheckResults.OK;			// user presses ignore
			}

			return result;
		}

		/// <summary>
		/// The error word and the suggested replacement come back through 81-character buffers
		/// whose size is passed with them to the native call.
		/// </summary>
		public int CheckBlock(int blkId, out string errWord, out string otherWord)
		{
			short errBfrSize = 81;
			short otherBfrSize = 81;
			StringBuilder errBfr = new StringBuilder(81);
			StringBuilder otherBfr = new StringBuilder(81);

			int result = Ssce.SSCE_CheckBlock(sid, (short)blkId, errBfr, errBfrSize, otherBfr, otherBfrSize);

			errWord = errBfr.ToString();
			otherWord = otherBfr.ToString();

			return result;
		}

		public int CheckString(string str, ref int pos, out string errWord, out string otherWord)
		{
			short errBfrSize = 81;
			short otherBfrSize = 81;
			StringBuilder errBfr = new StringBuilder(81);
			StringBuilder otherBfr = new StringBuilder(81);

			int result = Ssce.SSCE_CheckString(sid, str, ref pos, errBfr, errBfrSize, otherBfr, otherBfrSize);

			errWord = errBfr.ToString();
			otherWord = otherBfr.ToString();

			return result;
		}

		/// <summary>
		///		Cheeck the string searching for the errofFlags.
		///		Able to trigger the UI when a errorFlag is found.
		/// </summary>
		public int CheckString ( string str, ref int pos, out string errWord, out string otherWord, SpellCheckResults errorFlags )
		{
			// Same native call as the plain overload; the extra step is the flag test and dialog
			// below.
			short errBfrSize = 81;
			short otherBfrSize = 81;
			StringBuilder errBfr = new StringBuilder(81);
			StringBuilder otherBfr = new StringBuilder(81);

			int result = Ssce.SSCE_CheckString ( sid, str, ref pos, errBfr, errBfrSize, otherBfr, otherBfrSize );

			errWord = errBfr.ToString();
			otherWord = otherBfr.ToString();

			// Only flags the caller asked for trigger the dialog. For example, with `errorFlags` =
			// `DoubleWord`, a result of `Misspelled` is returned unchanged.
			if ( ( (int) errorFlags & result ) == 0 ) return result;

			return AskUserForCorrection ( result, errWord, ref otherWord, out bool fCancel );
		}

		public int CheckWord(string word, out string otherWord)
		{
			short otherBfrSize = 81;
			StringBuilder otherBfr = new StringBuilder(81);

			int result = Ssce.SSCE_CheckWord(sid, word, otherBfr, otherBfrSize);

			otherWord = otherBfr.ToString();

			return result;
		}

		/// <summary>
		///		Check the word searching for the specified erorFlags.
		///		Able to trigger the UI when a errorFlag is found.
		/// </summary>
		public int CheckWord ( string word, out string otherWord, SpellCheckResults errorFlags )
		{
			short otherBfrSize = 81;
			StringBuilder otherBfr = new StringBuilder ( 81 );

			int result = Ssce.SSCE_CheckWord ( sid, word, otherBfr, otherBfrSize );

			otherWord = otherBfr.ToString();

			// Unlike `AskUserForCorrection`, accepting a correction here returns `Misspelled`, not
			// `AutoChange`; cancel and ignore map to `BlockEnd` and `OK` as there.
			if ( ( (int) errorFlags & result ) == 0 ) return result;

			// Show the results dialog
			if ( UserCorrectSpelling ( word, ref otherWord, "", out bool fCancel ) ) return (int) SpellCheckResults.Misspelled;
			if ( fCancel ) return (int) SpellCheckResults.BlockEnd;
			return (int) SpellCheckResults.OK;			// user presses ignore
		}

		public int ClearLex(int lexId)
		{
			return Ssce.SSCE_ClearLex(sid, (short)lexId);
		}

		public int CloseBlock(int blkId)
		{
			return Ssce.SSCE_CloseBlock(sid, (short)blkId);
		}

		public int CloseLex(int lexId)
		{
			return Ssce.SSCE_CloseLex(sid, (short)lexId);
		}

		public int CloseSession()
		{
			return Ssce.SSCE_CloseSession(sid);
		}

		public int CompressLexAbort()
		{
			return Ssce.SSCE_CompressLexAbort(sid);
		}

		public int CompressLexEnd()
		{
			return Ssce.SSCE_CompressLexEnd(sid);
		}

		/// <summary>
		/// `errLine` is zeroed before being passed by reference so the out parameter is always
		/// assigned.
		/// </summary>
		public int CompressLexFile(string fileName, out uint errLine)
		{
			errLine = 0;
			return Ssce.SSCE_CompressLexFile(sid, fileName, ref errLine);
		}

		public int CompressLexInit(string newFileName, string suffixFileName, int langId, out uint errLine)
		{
			errLine = 0;
			return Ssce.SSCE_CompressLexInit(sid, newFileName, suffixFileName, (short)langId, ref errLine);
		}

		public int CountStringWords(string str)
		{
			return Ssce.SSCE_CountStringWords(sid, str);
		}

		public int CreateLex(string fileName, int langId)
		{
			return Ssce.SSCE_CreateLex(sid, fileName, (short)langId);
		}

		public int DelBlockText(int blkId, int numChars)
		{
			return Ssce.SSCE_DelBlockText(sid, (short)blkId, numChars);
		}

		public int DelBlockWord(int blkId, out string delText)
		{
			StringBuilder delBfr = new StringBuilder(81);

			int result = Ssce.SSCE_DelBlockWord(sid, (short)blkId, delBfr, 81);
			
			delText = delBfr.ToString();

			return result;
		}

		public int DelFromLex(int lexId, string word)
		{
			return Ssce.SSCE_DelFromLex(sid, (short)lexId, word);
		}

		/// <summary>
		/// This string overload reaches the native string-text deletion, not the block one.
		/// </summary>
		public int DelBlockText(string str, int pos, int numChars)
		{
			return Ssce.SSCE_DelStringText(sid, str, pos, numChars);
		}

		public int DelBlockWord(string str, int pos, out string delText)
		{
			StringBuilder delBfr = new StringBuilder(81);

			int result = Ssce.SSCE_DelBlockWord(sid, str, pos, delBfr, 81);

			delText = delBfr.ToString();

			return result;
		}

		public int FindLexWord(int lexId, string word, out string otherWord)
		{
			StringBuilder otherBfr = new StringBuilder(81);

			int result = Ssce.SSCE_FindLexWord(sid, (short)lexId, word, otherBfr, 81);

			otherWord = otherBfr.ToString();

			return result;
		}

		/// <summary>
		/// The caller chooses the buffer size; `textLen` is both the `StringBuilder` capacity and
		/// the size passed to the native call.
		/// </summary>
		public int GetBlock(int blkId, out string text, int textLen)
		{
			StringBuilder textBfr = new StringBuilder(textLen);

			int result = Ssce.SSCE_GetBlock(sid, (short)blkId, textBfr, textLen);

			text = textBfr.ToString();

			return result;
		}

		/// <summary>
		/// All four outputs are zeroed first because the native signature takes them by `ref`.
		/// </summary>
		public int GetBlockInfo(int blkId, out int textLen, out int blkSize, out int curpos, out int wordCount)
		{
			textLen = 0; blkSize = 0; curpos = 0; wordCount = 0;
			return Ssce.SSCE_GetBlockInfo(sid, (short)blkId, ref textLen, ref blkSize, ref curpos, ref wordCount);
		}

		public int GetBlockWord(int blkId, out string word)
		{
			StringBuilder wordBfr = new StringBuilder(81);

			int result = Ssce.SSCE_GetBlockWord(sid, (short)blkId, wordBfr, 81);

			word = wordBfr.ToString();

			return result;
		}

		public int GetCharSet()
		{
			return Ssce.SSCE_GetCharSet();
		}

		/// <summary>
		/// A new byte array of the requested size is allocated on every call and handed to the
		/// native side to fill.
		/// </summary>
		public int GetLex(int lexId, out byte[] lexBfr, int lexBfrSize)
		{
			lexBfr = new byte[lexBfrSize];

			return Ssce.SSCE_GetLex(sid, (short)lexId, lexBfr, lexBfrSize);
		}

		/// <summary>
		/// The native call reports format and language as `short`; they are widened into the
		/// caller's `int` references afterwards.
		/// </summary>
		public int GetLexInfo(int lexId, ref int size, ref int format, ref int langCode)
		{
			short shFormat = 0;
			short shLangCode = 0;

			int result = Ssce.SSCE_GetLexInfo(sid, (short)lexId, ref size, ref shFormat, ref shLangCode);
			format = shFormat;
			langCode = shLangCode;
			return result;
		}

		public int GetOption(int option)
		{
			return Ssce.SSCE_GetOption(sid, option);
		}

		public int GetStringWord(string str, int cursor, out string word)
		{
			StringBuilder wordBfr = new StringBuilder(81);

			int result = Ssce.SSCE_GetStringWord(sid, str, cursor, wordBfr, 81);

			word = wordBfr.ToString();

			return result;
		}

		public int InsertBlockText(int blkId, string text)
		{
			return Ssce.SSCE_InsertBlockText(sid, (short)blkId, text);
		}

		public int InsertStringText(ref string str, int cursor, string text)
		{
			// The capacity holds the original text, the inserted text and one terminator slot. For
			// example, "abc" plus "de" gives 6. The native call edits the builder in place, and
			// the result is copied back into `str`.
			int strBfrSize = str.Length + text.Length + 1;
			StringBuilder strBfr = new StringBuilder(str, strBfrSize);

			int result = Ssce.SSCE_InsertStringText(sid, strBfr, strBfrSize, cursor, text);

			str = strBfr.ToString();

			return result;
		}

		///<summary>
		///	Moves to the next word in the text.
		///</summary>
		public int NextBlockWord(int blkId)
		{
			return Ssce.SSCE_NextBlockWord(sid, (short)blkId);
		}

		public int OpenBlock(StringBuilder text, bool copyBlock)
		{
			// The builder's current length is passed as the text length and its capacity as the
			// block size, and `copyBlock` is sent as 1 or 0.
			return Ssce.SSCE_OpenBlock(sid, text, text.Length, text.Capacity, (short)(copyBlock ? 1 : 0));
		}

		public int OpenLex(string lexFile)
		{
			return Ssce.SSCE_OpenLex(sid, lexFile, 0);
		}

		/// <summary>
		/// Open the Session
		/// </summary>
		public int OpenSession()
		{
			// `sid` is set before the temporary lexicon is created, because `Lexicon.Create`
			// receives this instance and runs within the new session.
			short ret = sid = Ssce.SSCE_OpenSession();

			// open Temporary dictionary
			tempLex = new Lexicon ( this, "" );
			// The temporary lexicon is later handed to every correction dialog.
			tempLex.id = tempLex.Create();

			return ret;
		}

		public int OpenSession(ArrayList lex)
		{
			int ret = OpenSession();
			int r;

			foreach (Lexicon l in lex)
			{
				// Lexicons are opened in list order; the first negative result is returned at
				// once, so any lexicons after it are not opened. Each element must be a `Lexicon`,
				// or the `foreach` cast throws.
				if ( ( r = l.Open()) < 0 ) return r;
			}

			return ret;
		}

		public int ReplaceBlockWord(int blkId, string word)
		{
			return Ssce.SSCE_ReplaceBlockWord(sid, (short)blkId, word);
		}

		public int ReplaceStringWord(ref string str, string word)
		{
			// Sized like `InsertStringText`, old text plus new word plus one, and the builder's
			// capacity is passed as the buffer size.
			StringBuilder strBfr = new StringBuilder(str, str.Length + word.Length + 1);

			int result = Ssce.SSCE_ReplaceStringWord(sid, strBfr, strBfr.Capacity, word);

			str = strBfr.ToString();

			return result;
		}

		public int SetBlockCursor(int blkId, int cursor)
		{
			return Ssce.SSCE_SetBlockCursor(sid, (short)blkId, cursor);
		}

		public int SetCharSet(int charSet)
		{
			return Ssce.SSCE_SetCharSet(charSet);
		}

		public void SetDebugFile(string fileName)
		{
			Ssce.SSCE_SetDebugFile(fileName);
		}

		public int SetKey(uint key)
		{
		    return Ssce.SSCE_SetKey(key);
		}

		public int SetOption(int option, int onoff)
		{
			return Ssce.SSCE_SetOption(sid, option, onoff);
		}

		///<summary>
		///	Set Options for Spellchecking
		///</summary>
		public void SetOptions(SpellCheckOptions options, int onoff)
		{
			// Now find out how many bits should be set in option
			for (int i = 1; i <= 2000000; i <<= 1)
			{
				// Each power of two from 1 up to 2,000,000 is tested against the mask, and each
				// set bit is sent to `SetOption` as its own call with the same on/off value.
				if ( ( i & (int) options ) != 0 ) SetOption(i & (int)options, onoff);
			}
		}

		/// <summary>
		/// `count` is read as the number of slots to request and is overwritten with the number of
		/// suggestions actually kept.
		/// </summary>
		public int Suggest(string word, int depth, out string[] suggestions, out int[] scores, ref int count)
		{
			// One short score and 80 bytes of word text are reserved per requested slot.
			short[] scr = new short[count];
			byte[] suggestBfr = new byte[count * 80];

			// A depth outside 0 to 100, such as the -1 that `UserCorrectSpelling` passes, is
			// replaced with 50.
			if (depth < 0 || depth > 100) depth = 50;

			int result = Ssce.SSCE_Suggest(sid, word, (short)depth, suggestBfr, suggestBfr.Length, scr, (short)scr.Length);

			// With zero slots requested, both output arrays are null rather than empty.
			if (count == 0)
			{
				suggestions = null;
				scores = null;
				return result;
			}

			Encoding	enc = Encoding.Default;
			string[]	strs = new string[count];
			int			pos = 0;
			int			end = 0;
			int			i;
			// The first score is treated as the best and is the reference for `maxScoreDiff`.
			int			top = scr[0];

			//	Extract suggestion words from suggestion buffer
			for (count = 0; suggestBfr[pos] != 0 && (end = Array.IndexOf(suggestBfr, (byte)0, pos)) >= 0 && scr[count] >= minScore && ( top - scr[count] <= maxScoreDiff ); count++)
			{
				// Words sit back to back in the buffer, each ended by a zero byte and decoded with
				// the system default encoding. The loop stops at an empty entry, a score under
				// `minScore`, or a score more than `maxScoreDiff` below the top. Example with 800
				// and 200: scores 950, 820, 740 keep two words, because 740 is under 800.
				strs[count] = enc.GetString(suggestBfr, pos, end - pos);
				pos = end + 1;
			}

			// The oversized working array is trimmed to the kept count, and the short scores are
			// widened to `int` in the same order.
			suggestions = new string[count];
			Array.Copy(strs, suggestions, count);
			scores = new int[count];

			for (i = 0; i < count; i++)
			{
				scores[i] = scr[i];
			}

			return result;
		}

		public int SyncLex(int lexId)
		{
			return Ssce.SSCE_SyncLex(sid, (short)lexId);
		}

		public string Version()
		{
			// The version text is read through a 20-character buffer.
			StringBuilder bfr = new StringBuilder(20);
			Ssce.SSCE_Version(bfr, 20);

			return bfr.ToString();
		}

		public void SetMainLexFiles(string files)
		{
			Ssce.SSCE_SetMainLexFiles(files);
		}

		public void SetMainLexPath(string path)
		{
			Ssce.SSCE_SetMainLexPath(path);
		}

		public void SetUserLexFiles(string files)
		{
			Ssce.SSCE_SetUserLexFiles(files);
		}

		public void SetUserLexPath(string path)
		{
			Ssce.SSCE_SetUserLexPath(path);
		}

		/// <summary>
		/// Custom Message Box to give the user a chance to accept or reject spelling suggestions and concdel-checked options.
		/// </summary>
		private bool UserCorrectSpelling ( string errWord, ref string replaceWord,
											string dlgTitle, out bool fCancel )
		{
			// Both outputs are reset first. Every path that returns false leaves `replaceWord`
			// empty, and only Cancel sets `fCancel`.
			fCancel = false;
			// The caller's proposed replacement, with null treated as empty, is kept so it can be
			// offered in the list.
			string substituteWord = replaceWord ?? "";
			replaceWord = "";

			// Get suggestions
			string[]	suggestions = null;
			int			count = suggestCount;
			int			depth = -1;
			int[]		scores = null;

			// A failing suggestion call returns false with `fCancel` unset, which callers treat
			// the same as Ignore.
			if (Suggest(errWord, depth, out suggestions, out scores, ref count) < 0) return false;

			// If no suggestions, make substitute word the suggestion
			if (suggestions == null || suggestions.Length == 0)
			{
				// With no suggestions, the list holds only the caller's word, which may be empty.
				suggestions = new string [ ] { substituteWord };
			}

			// If substitute word different from misspelled word,
			// Add substitute as suggestion
			else if (!substituteWord.Equals(""))
			{
				// A non-empty caller word is placed first, ahead of the engine's suggestions.
				string[] sugg = new string[suggestions.Length + 1];
				sugg[0] = substituteWord;
				Array.Copy(suggestions, 0, sugg, 1, suggestions.Length);
				suggestions = sugg;
			}

			FormCorrectWord dlg = new FormCorrectWord();

			// (-1, -1) marks that no dialog has been shown yet; after the first dialog, later ones
			// reopen where the previous one was left.
			if (formCorrectWordLocation.X != -1 || formCorrectWordLocation.Y != -1)
			{
				dlg.Location = formCorrectWordLocation;
				dlg.StartPosition = FormStartPosition.Manual;
			}

			dlg.Suggestions = suggestions;
			dlg.ErrorWord = errWord;
			// The dialog receives both lexicons; `userLex` stays null unless `UserLexicon` has
			// been set.
			dlg.TempLexicon = tempLex;
			dlg.UserLexicon = userLex;

			if (!dlgTitle.Equals(""))
			{
				dlg.Text = dlgTitle;
			}

			DialogResult res = QuasaVan.Tools.Methods.ShowDialog(dlg, skin);
			// Location and replacement are read before `Dispose` so they remain available
			// afterwards.
			formCorrectWordLocation = dlg.Location;
			// The form is disposed of once its position and replacement are read.
			string dlgReplaceWord = dlg.ReplaceWord;
			dlg.Dispose();

			// Cancel pressed
			if (res == DialogResult.Cancel)
			{
				fCancel = true;
				return false;
			}

			// Ignore pressed
			if (res == DialogResult.Ignore)
			{
				return false;
			}

			// Okay pressed
			else if (res == DialogResult.OK)
			{
				replaceWord = dlgReplaceWord;
			}

			// OK returns true with the chosen word. Any other dialog result besides Cancel and
			// Ignore also returns true, but with `replaceWord` left empty.
			return true;
		}

		public QuasaVan.Tools.LeerSkin LeerSkin
		{
			get { return skin; }
			set { skin = value; }
		}

		/// <summary>
		/// Read only in `Suggest`, so a change here applies from the next suggestion request
		/// onward.
		/// </summary>
		public int MinScore
		{
			get { return minScore; }
			set { minScore = value; }
		}

		public int MaxScoreDiff
		{
			get { return maxScoreDiff; }
			set { maxScoreDiff = value; }
		}

		/// <summary>
		/// Used only for the dialog path; direct `Suggest` callers pass their own count.
		/// </summary>
		public int SuggestCount
		{
			get { return suggestCount; }
			set { suggestCount = value; }
		}

		public Lexicon UserLexicon
		{
			get { return userLex; }
			set { userLex = value; }
		}
	}
}
