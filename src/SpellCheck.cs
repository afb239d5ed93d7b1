/*
 * Wraps a native spell-check engine, inherited as the SSCE_ methods, in int-returning calls and
 * adds an interactive correction dialog on top. Every session-scoped call passes the stored
 * session id, and methods that return words give the engine 81-character StringBuilder buffers
 * that are converted to strings afterwards. Check results are bit flags: AskUserForCorrection
 * picks a dialog title from them, and UserCorrectSpelling gathers filtered suggestions from
 * Suggest and shows the dialog. Lexicon objects hold a lexicon id obtained from Create or Open and
 * forward each operation through their SpellCheck instance. GetContents parses the raw lexicon
 * buffer into LexWord records.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Collections;
using System.Drawing;

using QuasaVan.Tools;

namespace QuasaVan.Spell
{

	/// <summary>
	/// Provides both low-level access to QuasaVan's Spell Check Engine (SpellCheckEngine) and
	/// high-level user interaction with spell checking.
	/// </summary>
	public class SpellCheck : Ssce
	{
		/// <summary>
		/// Passed to Methods.ShowDialog whenever the correction dialog is shown.
		/// </summary>
		LeerSkin skin;			// Store Skin object
		/// <summary>
		/// Suggest stops at the first suggestion whose score is below this value.
		/// </summary>
		int minScore = 0;		// SSCE score when suggestions are discarded
		/// <summary>
		/// Suggest stops once the top score minus a suggestion's score exceeds this. With a top
		/// score of 90 and the default 100, any score down to -10 passes this test.
		/// </summary>
		int maxScoreDiff = 100;	// SSCE maximum difference in scores allowed when selecting suggestions
		/// <summary>
		/// Created with an empty name by OpenSession and handed to the dialog as its TempLexicon.
		/// </summary>
		Lexicon tempLex;		// Internal lexicon
		/// <summary>
		/// Handed to the dialog as its UserLexicon. It is only set through the UserLexicon
		/// property.
		/// </summary>
		Lexicon userLex;		// User lexicon
		/// <summary>
		/// Starting request size that UserCorrectSpelling passes to Suggest.
		/// </summary>
		int suggestCount = 10;	// Maximum number of suggestions to request from SSCE
		/// <summary>
		/// First argument of every session-scoped engine call in this class.
		/// </summary>
		protected short sid;	// SSCE session id

		// Store standard error prompts
		string STR_CONDITIONALCHANGE_TITLE = "Verify Misspelling Correction";
		/// <summary>
		/// Each title replaces the dialog caption for the matching result bit in
		/// AskUserForCorrection.
		/// </summary>
		string STR_DOUBLEDWORD_TITLE = "Delete Doubled Word (Replace With Blank)";
		string STR_UNCAPPEDWORD_TITLE = "Verify Capitalization";
		string STR_MIXEDCASE_TITLE = "Verify Mixed Case Within Word";
		string STR_MIXEDDIGITS_TITLE = "Verify AlphaNumeric Mixing";

		// Default UI settings
		Color backColor = SystemColors.Control;
		Color buttonColor = SystemColors.Control;

		// Remember last window position
		Point formCorrectWordLocation = new Point(-1, -1);

		/// <summary>
		/// Creates a SpellCheck object.
		/// </summary>
		public SpellCheck()
		{
		}

		/// <summary>
		/// Marks a word with an action code within a lexicon.
		/// </summary>
		public int AddToLex(int lexId, string word, int action, string otherWord)
		{
			// The lexicon id and action are narrowed to short, so values outside the short range
			// wrap in the default unchecked context.
			return SSCE_AddToLex(sid, (short) lexId, word, (short) action, otherWord);
		}

		/// <summary>
		/// Maps an engine result to a user decision. It returns AutoChange when a replacement was
		/// accepted and is now in otherWord, BlockEnd when the user cancelled, and OK when the word
		/// was ignored. Flags are tested in the order Misspelled, ConditionalChange, DoubleWord,
		/// Uncapped, MixedCase, MixedDigits, and the first match decides the title.
		/// </summary>
		public int AskUserForCorrection(int result, string errWord, ref string otherWord, out bool fCancel)
		{
			// When Misspelled comes with any other masked bit, the result is reduced to the mask.
			// Because the mask is even, this clears Misspelled, and the more specific branch below
			// is chosen.
			if ((result & (int) SpellCheckResults.Misspelled) == (int) SpellCheckResults.Misspelled &&
				(result & 0x7FFFFFE) != 0)
			{
				// Mask off upper part because they are warnings not errors
				result &= 0x7FFFFFE;
			}

			// The out parameter must be assigned before the fall-through return, which never
			// reaches the dialog.
			fCancel = false;

			if ((result & (int) SpellCheckResults.Misspelled) != 0) 
			{
				// Misspelled word (ignored, or simple correction suggested)
				if (UserCorrectSpelling(errWord, ref otherWord, "", out fCancel))
					return (int) SpellCheckResults.AutoChange;
				else if (fCancel)
					return (int) SpellCheckResults.BlockEnd;
				else
					return (int) SpellCheckResults.OK;
			}
			else if ((result & (int) SpellCheckResults.ConditionalChange) != 0)
			{
				// Misspelled word with otherWord required as replacement
				if (UserCorrectSpelling(errWord, ref otherWord, STR_CONDITIONALCHANGE_TITLE, out fCancel))
					return (int) SpellCheckResults.AutoChange;
				else if (fCancel)
					return (int) SpellCheckResults.BlockEnd;
				else
					return (int) SpellCheckResults.OK;
			}
			else if ((result & (int) SpellCheckResults.DoubleWord) != 0)
			{
				// Doubled word found
				if (UserCorrectSpelling(errWord, ref otherWord, STR_DOUBLEDWORD_TITLE, out fCancel))
					return (int) SpellCheckResults.AutoChange;
				else if (fCancel)
					return (int) SpellCheckResults.BlockEnd;
				else
					return (int) SpellCheckResults.OK;
			}
			else if ((result & (int) SpellCheckResults.Uncapped) != 0)
			{
				// Uncapped word found
				if (UserCorrectSpelling(errWord, ref otherWord, STR_UNCAPPEDWORD_TITLE, out fCancel))
					return (int) SpellCheckResults.AutoChange;
				else if (fCancel)
					return (int) SpellCheckResults.BlockEnd;
				else
					return (int) SpellCheckResults.OK;
			}
			else if ((result & (int) SpellCheckResults.MixedCase) != 0)
			{
				// Mixed case word found
				if (UserCorrectSpelling(errWord, ref otherWord, STR_MIXEDCASE_TITLE, out fCancel))
					return (int) SpellCheckResults.AutoChange;
				else if (fCancel)
					return (int) SpellCheckResults.BlockEnd;
				else
					return (int) SpellCheckResults.OK;
			}
			else if ((result & (int) SpellCheckResults.MixedDigits) != 0)
			{
				// Mixed digits found in word
				if (UserCorrectSpelling(errWord, ref otherWord, STR_MIXEDDIGITS_TITLE, out fCancel))
					return (int) SpellCheckResults.AutoChange;
				else if (fCancel)
					return (int) SpellCheckResults.BlockEnd;
				else
					return (int) SpellCheckResults.OK;
			}

			// Reached only when none of the six tested bits is set; the engine code is returned
			// unchanged.
			return result;
		}


		/// <summary>
		/// Spell check a block of text.
		/// </summary>
		public int CheckBlock(int blkId, out string errWord, out string otherWord)
		{
			// The output words are capped by 81-character buffers, and the same size is passed to
			// the engine as their length limit.
			short errBfrSize = 81;
			short otherBfrSize = 81;
			StringBuilder errBfr = new StringBuilder(81);
			StringBuilder otherBfr = new StringBuilder(81);

			int result = SSCE_CheckBlock(sid, (short) blkId, errBfr, errBfrSize, otherBfr, otherBfrSize);

			errWord = errBfr.ToString();
			otherWord = otherBfr.ToString();

			return result;
		}

		/// <summary>
		/// pos is passed by reference so the engine can report a position back to the caller.
		/// </summary>
		public int CheckString(string str, ref int pos, out string errWord, out string otherWord)
		{
			short errBfrSize = 81;
			short otherBfrSize = 81;
			StringBuilder errBfr = new StringBuilder(81);
			StringBuilder otherBfr = new StringBuilder(81);

			int result = SSCE_CheckString(sid, str, ref pos, errBfr, errBfrSize, otherBfr, otherBfrSize);

			errWord = errBfr.ToString();
			otherWord = otherBfr.ToString();

			return result;
		}

		/// <summary>
		/// When the result shares a bit with errorFlags, the dialog is shown and the OK, AutoChange
		/// or BlockEnd code from AskUserForCorrection replaces the engine result. The accepted
		/// replacement reaches the caller through otherWord. The cancel flag itself is discarded,
		/// so a cancel is visible only as BlockEnd.
		/// </summary>
		public int CheckString(string str, ref int pos, out string errWord, out string otherWord, SpellCheckResults errorFlags)
		{
			short errBfrSize = 81;
			short otherBfrSize = 81;
			StringBuilder errBfr = new StringBuilder(81);
			StringBuilder otherBfr = new StringBuilder(81);

			int result = SSCE_CheckString(sid, str, ref pos, errBfr, errBfrSize, otherBfr, otherBfrSize);

			errWord = errBfr.ToString();
			otherWord = otherBfr.ToString();

			// For example, a result of 0 never prompts, whatever flags are given.
			if (((int) errorFlags & result) != 0)
			{
				// Error type is one the user cares about = ask user how to proceed
				bool fCancel = false;
				return AskUserForCorrection(result, errWord, ref otherWord, out fCancel);

			}
			else
				return result;
		}

		public int CheckWord(string word, out string otherWord)
		{
			short otherBfrSize = 81;
			StringBuilder otherBfr = new StringBuilder(81);
			int result = SSCE_CheckWord(sid, word, otherBfr, otherBfrSize);
			otherWord = otherBfr.ToString();
			return result;
		}

		/// <summary>
		/// On a flagged result, this returns Misspelled if the user accepted a correction, BlockEnd
		/// if they cancelled and OK if they ignored. The accepted code differs from the CheckString
		/// overload's AutoChange.
		/// </summary>
		public int CheckWord(string word, out string otherWord, SpellCheckResults errorFlags)
		{
			bool fCancel = false;
			short otherBfrSize = 81;
			StringBuilder otherBfr = new StringBuilder(81);
			int result = SSCE_CheckWord(sid, word, otherBfr, otherBfrSize);
			otherWord = otherBfr.ToString();

			if (((int) errorFlags & result) != 0)
			{
				// Error type is one the user cares about = ask user how to proceed
				if (UserCorrectSpelling(word, ref otherWord, "", out fCancel))
					return (int) SpellCheckResults.Misspelled;
				else if (fCancel)
					return (int) SpellCheckResults.BlockEnd;
				else
					return (int) SpellCheckResults.OK;
			}
			else
				return result;
		}

		public int ClearLex(int lexId)
		{
			return SSCE_ClearLex(sid, (short) lexId);
		}

		public int CloseBlock(int blkId)
		{
			return SSCE_CloseBlock(sid, (short) blkId);
		}

		public int CloseLex(int lexId)
		{
			return SSCE_CloseLex(sid, (short) lexId);
		}

		public int CloseSession()
		{
			return SSCE_CloseSession(sid);
		}
		public int CompressLexAbort()
		{
			return SSCE_CompressLexAbort(sid);
		}

		public int CompressLexEnd()
		{
			return SSCE_CompressLexEnd(sid);
		}

		/// <summary>
		/// errLine is zeroed first so the out parameter holds 0 unless the engine writes a line
		/// number.
		/// </summary>
		public int CompressLexFile(string fileName, out uint errLine)
		{
			errLine = 0;
			return SSCE_CompressLexFile(sid, fileName, ref errLine);
		}

		/// <summary>
		/// Same zero-then-by-reference pattern as CompressLexFile.
		/// </summary>
		public int CompressLexInit(string newFileName, string suffixFileName, int langId, out uint errLine)
		{
			errLine = 0;
			return SSCE_CompressLexInit(sid, newFileName, suffixFileName, (short) langId, ref errLine);
		}

		public int CountStringWords(string str)
		{
			return SSCE_CountStringWords(sid, str);
		}

		public int CreateLex(string fileName, int langId)
		{
			return SSCE_CreateLex(sid, fileName, (short) langId);
		}

		public int DelBlockText(int blkId, int numChars)
		{
			return SSCE_DelBlockText(sid, (short) blkId, numChars);
		}

		/// <summary>
		/// The deleted text comes back through an 81-character buffer.
		/// </summary>
		public int DelBlockWord(int blkId, out string delText)
		{
			short delBfrSize = 81;
			StringBuilder delBfr = new StringBuilder(81);
			int result = SSCE_DelBlockWord(sid, (short) blkId, delBfr, delBfrSize);
			delText = delBfr.ToString();
			return result;
		}

		/// <summary>
		/// Deletes specified word from lexicon.
		/// </summary>
		public int DelFromLex(int lexId, string word)
		{
			return SSCE_DelFromLex(sid, (short) lexId, word);
		}

		/// <summary>
		/// String variant that shares the block method's name but calls the string-deletion entry
		/// point.
		/// </summary>
		public int DelBlockText(string str, int pos, int numChars)
		{
			return SSCE_DelStringText(sid, str, pos, numChars);
		}

		public int DelBlockWord(string str, int pos, out string delText)
		{
			short delBfrSize = 81;
			StringBuilder delBfr = new StringBuilder(81);
			int result = SSCE_DelBlockWord(sid, str, pos, delBfr, delBfrSize);
			delText = delBfr.ToString();
			return result;
		}

		public int FindLexWord(int lexId, string word, out string otherWord)
		{
			short otherBfrSize = 81;
			StringBuilder otherBfr = new StringBuilder(81);
			int result = SSCE_FindLexWord(sid, (short) lexId, word, otherBfr, otherBfrSize);
			otherWord = otherBfr.ToString();
			return result;
		}

		/// <summary>
		/// The caller chooses textLen, which sizes the buffer and is also passed to the engine as
		/// its limit.
		/// </summary>
		public int GetBlock(int blkId, out string text, int textLen)
		{
			StringBuilder textBfr = new StringBuilder(textLen);
			int result = SSCE_GetBlock(sid, (short) blkId, textBfr, textLen);
			text = textBfr.ToString();
			return result;
		}

		/// <summary>
		/// Gets text length, block size, cursor position, and word count for block specified
		/// </summary>
		public int GetBlockInfo(int blkId, out int textLen, out int blkSize, out int curpos, out int wordCount)
		{
			// The outs are zeroed so they are assigned even if the engine call writes nothing.
			textLen = 0;
			blkSize = 0;
			curpos = 0;
			wordCount = 0;
			return SSCE_GetBlockInfo(sid, (short) blkId, ref textLen, ref blkSize, ref curpos, ref wordCount);
		}

		public int GetBlockWord(int blkId, out string word)
		{
			short wordBfrSize = 81;
			StringBuilder wordBfr = new StringBuilder(81);
			int result = SSCE_GetBlockWord(sid, (short) blkId, wordBfr, wordBfrSize);
			word = wordBfr.ToString();
			return result;
		}

		public int GetCharSet()
		{
			return SSCE_GetCharSet();
		}

		/// <summary>
		/// Allocates exactly lexBfrSize bytes for the engine to fill; Lexicon.GetContents takes
		/// this size from GetInfo.
		/// </summary>
		public int GetLex(int lexId, out byte[] lexBfr, int lexBfrSize)
		{
			lexBfr = new byte[lexBfrSize];
			return SSCE_GetLex(sid, (short) lexId, lexBfr, lexBfrSize);
		}

		/// <summary>
		/// Gets lexicon size, format, and language id
		/// </summary>
		public int GetLexInfo(int lexId, ref int size, ref int format, ref int langCode)
		{
			// The engine reports format and language as shorts, which are widened into the int ref
			// parameters.
			short lexFormat = 0;
			short lexLangCode = 0;
			int result = SSCE_GetLexInfo(sid, (short) lexId, ref size, ref lexFormat, ref lexLangCode);
			format = lexFormat;
			langCode = lexLangCode;
			return result;
		}

		public int GetOption(int option)
		{
			return SSCE_GetOption(sid, option);
		}

		public int GetStringWord(string str, int cursor, out string word)
		{
			short wordBfrSize = 81;
			StringBuilder wordBfr = new StringBuilder(81);
			int result = SSCE_GetStringWord(sid, str, cursor, wordBfr, wordBfrSize);
			word = wordBfr.ToString();
			return result;
		}

		public int InsertBlockText(int blkId, string text)
		{
			return SSCE_InsertBlockText(sid, (short) blkId, text);
		}

		public int InsertStringText(ref string str, int cursor, string text)
		{
			int strBfrSize = str.Length + text.Length + 1;
			StringBuilder strBfr = new StringBuilder(str, strBfrSize);
			int result = SSCE_InsertStringText(sid, strBfr, strBfrSize, cursor, text);
			str = strBfr.ToString();
			return result;
		}

		public int NextBlockWord(int blkId)
		{
			return SSCE_NextBlockWord(sid, (short) blkId);
		}

		public int OpenBlock(StringBuilder text, bool copyBlock)
		{
			// Passes the builder's current length and its capacity separately, and sends copyBlock
			// as 1 or 0.
			return SSCE_OpenBlock(sid, text, text.Length, text.Capacity, (short) (copyBlock ? 1 : 0));
		}

		public int OpenLex(string lexFile)
		{
			return SSCE_OpenLex(sid, lexFile, 0);
		}

		public int OpenSession()
		{
			// Opens the engine session first, because creating the temporary lexicon below goes
			// through engine calls.
			short res = sid = SSCE_OpenSession();
			tempLex = new Lexicon(this, "");
			// Create already stores the id on success; this assignment also stores a negative
			// error code when Create fails.
			tempLex.id = tempLex.Create();
			return res;
		}

		/// <summary>
		/// Opens SSCE session and the lexicons specified.
		/// </summary>
		public int OpenSession(ArrayList lex)
		{
			// Lexicons open in list order, and the first negative result is returned at once. The
			// session and any earlier lexicons stay open. Elements that are not Lexicon throw
			// InvalidCastException in the foreach cast.
			int res = OpenSession();
			foreach (Lexicon l in lex)
			{
				int result;
				if ((result = l.Open()) < 0)
					return result;
			}

			return res;
		}

		public int ReplaceBlockWord(int blkId, string word)
		{
			return SSCE_ReplaceBlockWord(sid, (short) blkId, word);
		}

		public int ReplaceStringWord(ref string str, string word)
		{
			StringBuilder strBfr = new StringBuilder(str, str.Length + word.Length + 1);
			int result = SSCE_ReplaceStringWord(sid, strBfr, strBfr.Capacity, word);
			str = strBfr.ToString();
			return result;
		}

		public int SetBlockCursor(int blkId, int cursor)
		{
			return SSCE_SetBlockCursor(sid, (short) blkId, cursor);
		}

		public int SetCharSet(int charSet)
		{
			return SSCE_SetCharSet(charSet);
		}

		public void SetDebugFile(string fileName)
		{
			SSCE_SetDebugFile(fileName);
		}

		public int SetKey(uint key)
		{
			return SSCE_SetKey(key);
		}

		public int SetOption(int option, int onoff)
		{
			return SSCE_SetOption(sid, option, onoff);
		}

		public void SetOptions(SpellCheckOptions options, int onoff)
		{
			// Walks powers of two from 1 and sends each set bit as its own SetOption call, so
			// options 5 becomes SetOption(1) then SetOption(4). The bound stops the loop after
			// 1048576, so bits above that are never sent.
			for (int i = 1; i <= 2000000; i <<= 1)
			{
				if ((i & (int) options) != 0)
					SetOption(i & (int) options, onoff);
			}
		}

		/// <summary>
		/// Get array of suggestions for SSCE.
		/// Uses MinScore and MaxScoreDiff to only consider higher confident suggestions.
		/// Returns the result code of the spell check engine.
		/// </summary>
		public int Suggest(string word, int depth, out string[] suggestions, out int[] scores, ref int count)
		{
			// count is both the number requested and, on return, the number kept. The buffer
			// reserves 80 bytes per suggestion, and scores go into scoreBfr in step with the
			// zero-terminated strings parsed below.
			short[] scoreBfr = new short[count];
			byte[] suggestBfr = new byte[count * 80];
			// Depths outside 0 to 100 become 50; UserCorrectSpelling passes -1 to get that
			// default.
			if (depth < 0 || depth > 100)
				depth = 50;

			int result = SSCE_Suggest(sid, word, (short) depth, suggestBfr, suggestBfr.Length, scoreBfr, (short) scoreBfr.Length);

			// Requesting zero suggestions yields null arrays rather than empty ones.
			if (count == 0)
			{
				suggestions = null;
				scores = null;
				return result;
			}

			Encoding encoding = Encoding.Default;
			string[] words = new string[count];
			count = 0;

			int pos = 0;
			int nextpos = 0;
			// Filtering is relative to the first score returned.
			int topScore = scoreBfr[0];

			// The walk ends at an empty entry, at a missing terminator, or at the first suggestion
			// failing a score test, and later suggestions are never examined. With scores 95, 90,
			// 40, minScore 0 and maxScoreDiff 50, it keeps 95 and 90 and stops at 40 because 95 -
			// 40 = 55 > 50.
			while (suggestBfr[pos] != 0)
			{
				if ((nextpos = Array.IndexOf(suggestBfr, (byte) 0, pos)) < 0)
					break;

				if (scoreBfr[count] < minScore || topScore - scoreBfr[count] > maxScoreDiff)
					break;

				words[count++] = encoding.GetString(suggestBfr, pos, nextpos - pos);
				pos = nextpos + 1;
			}

			// Trims the working arrays to the kept count.
			suggestions = new string[count];
			Array.Copy(words, suggestions, count);
			scores = new int[count];
			for (int i = 0; i < count; i++)
				scores[i] = scoreBfr[i];

			return result;
		}

		public int SyncLex(int lexId)
		{
			return SSCE_SyncLex(sid, (short) lexId);
		}

		public string Version()
		{
			// The version text is capped by a 20-character buffer.
			StringBuilder bfr = new StringBuilder(20);
			SSCE_Version(bfr, 20);
			return bfr.ToString();
		}

		public void SetMainLexFiles(string files)
		{
			SSCE_SetMainLexFiles(files);
		}

		public void SetMainLexPath(string path)
		{
			SSCE_SetMainLexPath(path);
		}

		public void SetUserLexFiles(string files)
		{
			SSCE_SetUserLexFiles(files);
		}

		public void SetUserLexPath(string path)
		{
			SSCE_SetUserLexPath(path);
		}

		/// <summary>
		/// Asks user how to spell correct misspelled word.
		/// Returns true if word is being corrected.  fCancel is true if the user canceled.
		/// </summary>
		bool UserCorrectSpelling(string errWord, ref string replaceWord, string dlgTitle, out bool fCancel)
		{
			// Builds the dialog's list with the engine's replacement first, then the filtered
			// suggestions. It shows the dialog at the last used position and maps the dialog
			// result to a bool plus the cancel flag.
			fCancel = false;
			string otherWord = replaceWord ?? "";
			// Cleared so that Ignore, Cancel and early failure all leave replaceWord empty.
			replaceWord = "";
			string[] suggestions = null;
			int count = suggestCount;
			int[] scores = null;
			// A negative engine result means no dialog is shown, and false is returned with
			// fCancel still false.
			if (Suggest(errWord, -1, out suggestions, out scores, ref count) < 0)
				return false;

			// With no suggestions, the list holds only the engine's replacement, which may be an
			// empty string.
			if (suggestions == null || suggestions.Length == 0)
				suggestions = new string[] {otherWord};
			else if (!otherWord.Equals(""))
			{
				string[] allSuggestions = new string[suggestions.Length + 1];
				allSuggestions[0] = otherWord;
				Array.Copy(suggestions, 0, allSuggestions, 1, suggestions.Length);
				suggestions = allSuggestions;
			}

			FormCorrectWord dlg = new FormCorrectWord();
			// (-1, -1) means the dialog has not been shown yet, so the form keeps its default
			// start position.
			if (formCorrectWordLocation.X != -1 || formCorrectWordLocation.Y != -1) 
			{
				dlg.Location = formCorrectWordLocation;
				dlg.StartPosition = FormStartPosition.Manual;
			}

			dlg.Suggestions = suggestions;
			dlg.ErrorWord = errWord;
			dlg.TempLexicon = tempLex;
			dlg.UserLexicon = userLex;
			if (!dlgTitle.Equals(""))
				dlg.Text = dlgTitle;
			DialogResult result = Methods.ShowDialog(dlg, skin);

			// Save last position
			formCorrectWordLocation = dlg.Location;
			// The form is disposed of once its position and replacement are read.
			string dlgReplaceWord = dlg.ReplaceWord;
			dlg.Dispose();

			// Cancel and Ignore both return false, and only Cancel sets fCancel. OK copies the
			// dialog's ReplaceWord. Any other dialog result returns true with replaceWord left
			// empty.
			if (result == DialogResult.Cancel)
			{
				fCancel = true;
				return false;
			}
			else if (result == DialogResult.Ignore)
				return false;
			else if (result == DialogResult.OK)
				replaceWord = dlgReplaceWord;

			return true;
		}

		/// <summary>
		/// Gets/sets the LeerSkin object to be used for creating spell check windows.
		/// </summary>
		public LeerSkin LeerSkin
		{
			get { return skin; }
			set { skin = value; }
		}

		/// <summary>
		/// Gets/sets the minimum SSCE score to accept.
		/// </summary>
		public int MinScore
		{
			set { minScore = value; }
			get { return minScore; }
		}

		/// <summary>
		/// Gets/set the maximum allowed difference between scores of suggestions.
		/// </summary>
		public int MaxScoreDiff
		{
			set { maxScoreDiff = value; }
			get { return maxScoreDiff; }
		}

		/// <summary>
		/// Gets or sets the number of suggestions to request from spell check engine.
		/// </summary>
		/// <remarks>
		/// <para>Sets maximum number of suggestions to return to Suggest function.  Note that the
		/// more suggestions requested, the more time the Suggestion function must process.
		/// </para>
		/// </remarks>
		public int SuggestCount
		{
			set { suggestCount = value; }
			get { return suggestCount; }
		}

		/// <summary>
		/// Gets or sets the user lexicon used by SSCE.
		/// </summary>
		public Lexicon UserLexicon
		{
			set { userLex = value; }
			get { return userLex; }
		}
	}

	/// <summary>
	/// Provides access to lexicon structure.
	/// </summary>
	public class Lexicon
	{
		/// <summary>
		/// Every lexicon operation goes through this instance, passing the stored id.
		/// </summary>
		SpellCheck sc;				// Store SpellCheck object reference
		/// <summary>
		/// Set when the engine reports format code 1.
		/// </summary>
		public bool IsText = false;	// True if opened in text format
		/// <summary>
		/// Holds name of the lexicon
		/// </summary>
		public string Name = "";	// File name of lexicon
		/// <summary>
		/// Gets the lexicon id. 
		/// </summary>
		public int id = -1;			// Lexicon id
		/// <summary>
		/// Gets the lexicon language id.
		/// </summary>
		public int LangCode = 24941;

		/// <summary>
		/// Creates a lexicon object using the spell check engine object
		/// specified and the lexicon name.
		/// </summary>
		public Lexicon(SpellCheck s, string lexName)
		{
			// No engine call is made here; id stays -1 until Create or Open succeeds.
			Name = lexName;
			sc = s;
		}

		/// <summary>
		/// Marks a word in the lexicon with an action code.
		/// </summary>
		public int Add(string word, ActionCode ac, string otherWord)
		{
			// The enum is cast to int here and narrowed again to short inside AddToLex.
			return sc.AddToLex(id, word, (int) ac, otherWord);
		}
		public int Add(LexWord lw)
		{
			return Add(lw.Word, lw.Action, lw.OtherWord);
		}

		/// <summary>
		/// Removes all words from the lexicon.
		/// </summary>
		public int Clear()
		{
			return sc.ClearLex(id);
		}

		/// <summary>
		/// Closes the lexicon.
		/// </summary>
		public int Close()
		{
			return sc.CloseLex(id);
		}

		/// <summary>
		/// Creates the lexicon if it does not already exist.
		/// </summary>
		public int Create()
		{
			// On a nonnegative result, stores the id and refreshes IsText and LangCode from the
			// engine, discarding the size. On failure, id is left unchanged.
			int res = sc.CreateLex(Name, LangCode);
			if (res >= 0) 
			{
				id = res;
				int size = 0;
				GetInfo(out size, out IsText, out LangCode);
			}
			return res;
		}

		public int Delete(string word)
		{
			return sc.DelFromLex(id, word);
		}

		public int Find(string word, out string otherWord)
		{
			return sc.FindLexWord(id, word, out otherWord);
		}

		public LexWord[] GetContents()
		{
			int size = 0;
			bool isText = true;
			int langCode = 0;
			GetInfo(out size, out isText, out langCode);

			byte[] bfr;
			if (sc.GetLex(id, out bfr, size) < 0)
			{
				return null;
			}

			// Each entry is zero-terminated. It is either a plain word, or a word, a tab, one
			// action character and the other word. For example, "teh\taTHE" gives Word "teh",
			// AutoChange and OtherWord "THE".
			ArrayList lexWords = new ArrayList(1000);
			Encoding encoding = Encoding.Default;
			int pos = 0;
			int nextpos = 0;
			while (bfr[pos] != 0)
			{
				if ((nextpos = Array.IndexOf(bfr, (byte) 0, pos)) < 0)
					break;

				LexWord lw = new LexWord();

				// The tab search is limited to the current entry's length, so a tab in a later
				// entry is not picked up.
				if ((nextpos = Array.IndexOf(bfr, (byte) '\t', pos, nextpos - pos)) >= 0)
				{
					// Read word and action format
					lw.Word = encoding.GetString(bfr, pos, nextpos - pos);
					pos = nextpos + 1;

					// Parse action code
					switch ((char) bfr[pos++]) 
					{
						// An unrecognised action character leaves Action at the enum's default
						// value.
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
					}

					nextpos = Array.IndexOf(bfr, (byte) 0, pos);
					lw.OtherWord = encoding.GetString(bfr, pos, nextpos - pos);
					pos = nextpos + 1;
				}
				else
				{
					// Read word
					nextpos = Array.IndexOf(bfr, (byte) 0, pos);
					lw.Word = encoding.GetString(bfr, pos, nextpos - pos);
					pos = nextpos + 1;
				}

				lexWords.Add(lw);
			}
			
			// An empty lexicon returns null, the same as a failed read, rather than an empty
			// array.
			if (lexWords.Count > 0)
			{
				LexWord[] lexWordsArray = new LexWord[lexWords.Count];
				lexWords.CopyTo(lexWordsArray);
				return lexWordsArray;
			}
			else
				return null;
		}

		public int GetInfo(out int size, out bool isText, out int lang)
		{
			int fmt = 0;
			size = 0;
			lang = 0;
			int res = sc.GetLexInfo(id, ref size, ref fmt, ref lang);
			// Format 1 marks a text lexicon; any other format value gives false.
			isText = (fmt == 1);
			return res;
		}

		public int Open()
		{
			// On success, the language code is written straight into LangCode. If the info call
			// fails, IsText keeps its previous value but id is still recorded.
			int res = sc.OpenLex(Name);
			if (res >= 0)
			{
				int lexSize = 0;
				int lexFormat = 0;
				if (sc.GetLexInfo(res, ref lexSize, ref lexFormat, ref LangCode) >= 0)
				{
					IsText = (lexFormat == 1);
				}
				id = res;
			}

			return res;
		}

		/// <summary>
		/// Updates word marks changed since lexicon was opened and saves if modified, unless the
		/// lexicon is read only.
		/// </summary>
		public int Sync()
		{
			return sc.SyncLex(id);
		}
	}

	/// <summary>
	/// Holds information about a word in a lexicon.
	/// </summary>
	public class LexWord
	{
		/// <summary>
		/// Left at the enum default unless set by the constructor or by GetContents.
		/// </summary>
		public ActionCode Action;
		public string Word = "";
		public string OtherWord = "";

		public LexWord() {}

		public LexWord(string word, string otherWord, ActionCode ac)
		{
			Word = word;
			OtherWord = otherWord;
			Action = ac;
		}
	}

}
