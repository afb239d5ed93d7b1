/*
 * Checks the session's word, string, option, suggestion and block calls against small main
 * lexicons that Engine.Open writes for each test. Each test opens its own SpellCheck, makes a run
 * of calls whose results build on one another, and closes the session at its end. Result codes
 * combine as bit flags. The asserts pair 1 with a misspelling, 2 with an auto change, 4 with a
 * conditional change, 8 with a missing capital, 16 with mixed case, 32 with mixed digits and 128
 * with a doubled word, and a block check gives 64 once no wrong word is left.
 */
using System.Collections.Generic;
using System.Text;
using Xunit;

namespace QuasaVan.Spell.Tests
{
	public class CheckTests
	{
		[Fact]
		public void CheckWordFollowsTheEntryThatMatches()
		{
			// Text after a tab sets the entry's action. The results below pair e with an error and
			// i with a pass. They pair a and c with auto and conditional changes whose other word
			// keeps the lexicon's case, and A and C with the forms that follow the checked word's
			// case.
			SpellCheck sc = Engine.Open("cat", "Paris", "alot\te", "teh\tathe", "thier\tctheir", "ot\tAto", "hte\tCthe", "qwerty\ti");
			string other;
			// A lower-case entry accepts its word in lower case, with a first capital or all in
			// capitals, but not with a capital inside, as cAt shows. Paris, stored capitalised,
			// refuses paris.
			Assert.Equal(0, sc.CheckWord("cat", out other));
			Assert.Equal(0, sc.CheckWord("Cat", out other));
			Assert.Equal(0, sc.CheckWord("CAT", out other));
			Assert.Equal(1, sc.CheckWord("cAt", out other));
			Assert.Equal(1, sc.CheckWord("paris", out other));
			Assert.Equal(0, sc.CheckWord("qwerty", out other));
			Assert.Equal(1, sc.CheckWord("alot", out other));
			Assert.Equal(2, sc.CheckWord("Teh", out other));
			Assert.Equal("the", other);
			Assert.Equal(4, sc.CheckWord("thier", out other));
			Assert.Equal("their", other);
			Assert.Equal(2, sc.CheckWord("Ot", out other));
			Assert.Equal("To", other);
			Assert.Equal(4, sc.CheckWord("HTE", out other));
			Assert.Equal("THE", other);
			sc.CloseSession();
		}

		[Fact]
		public void CheckStringWalksToEachReportAndThenTextEnd()
		{
			SpellCheck sc = Engine.Open("the", "cat", "sat", "on", "mat", "it", "was", "iPod", "abc123", "and");
			// ReportSpelling is already on in a new session, so these flags add capital,
			// mixed-case, mixed-digit and doubled-word reports on top of misspellings.
			sc.SetOptions(SpellCheckOptions.ReportDoubled | SpellCheckOptions.ReportUncapped | SpellCheckOptions.ReportMixedCase
				| SpellCheckOptions.ReportMixedDigits, 1);
			string text = "the cat sat on on the mat. it was iPod and abc123 and dgo";
			List<string> seen = new List<string>();
			int pos = 0;
			int result;
			string errWord, otherWord;
			// CheckString moves pos to the start of the word it reports, and the loop steps over
			// that word so that the next call starts after it.
			while ((result = sc.CheckString(text, ref pos, out errWord, out otherWord)) != (int) SpellCheckResults.TextEnd)
			{
				seen.Add(result + " " + pos + " " + errWord + " " + otherWord);
				pos += errWord.Length;
			}
			// Each entry is code, start, word and other word. The first the and the it after the
			// full stop need capitals, and the on at 15 is doubled. iPod and abc123 are reported
			// for case and digits even though the lexicon holds them, and dgo at 54 is the only
			// misspelling.
			Assert.Equal(new[] { "8 0 the The", "128 15 on ", "8 27 it It", "16 34 iPod ", "32 43 abc123 ", "1 54 dgo " }, seen);
			// At TextEnd pos stands at the text's length, 57, after the last step past dgo (54 +
			// 3).
			Assert.Equal(text.Length, pos);
			sc.CloseSession();
		}

		[Fact]
		public void OptionsAreReadBackAndOneWordJoinsItsFlags()
		{
			SpellCheck sc = Engine.Open("cat");
			// A new session reports spelling and keeps split words off until told otherwise.
			Assert.Equal(1, sc.GetOption((int) SpellCheckOptions.ReportSpelling));
			Assert.Equal(0, sc.GetOption((int) SpellCheckOptions.SplitWords));
			sc.SetOptions(SpellCheckOptions.SplitWords | SpellCheckOptions.ReportMixedCase | SpellCheckOptions.ReportMixedDigits, 1);
			Assert.Equal(1, sc.GetOption((int) SpellCheckOptions.SplitWords));
			string other;
			// One word takes every flag that applies, joined with OR: dGo1 is misspelled (1),
			// mixed case (16) and mixed digits (32), 49 in all.
			Assert.Equal(1 | 16 | 32, sc.CheckWord("dGo1", out other));
			sc.SetOption((int) SpellCheckOptions.ReportSpelling, 0);
			Assert.Equal(0, sc.GetOption((int) SpellCheckOptions.ReportSpelling));
			// With ReportSpelling off an unknown word passes, since no other report applies to
			// dgo.
			Assert.Equal(0, sc.CheckWord("dgo", out other));
			sc.CloseSession();
		}

		[Theory]
		[InlineData(SpellCheckOptions.IgnoreCappedWord, "Dgo")]
		[InlineData(SpellCheckOptions.IgnoreMixedCase, "dGo")]
		[InlineData(SpellCheckOptions.IgnoreMixedDigits, "dgo1")]
		[InlineData(SpellCheckOptions.IgnoreAllCapsWord, "DGO")]
		[InlineData(SpellCheckOptions.IgnoreNonAlpha, "dgo's")]
		[InlineData(SpellCheckOptions.IgnoreDomainName, "dgo.example")]
		public void IgnoreOptionPassesItsWordOver(SpellCheckOptions option, string word)
		{
			SpellCheck sc = Engine.Open("cat");
			string other;
			// Each word is first reported as a misspelling. Once its option is set it passes,
			// while plain dgo is still reported, so the option skips only words of its own shape.
			Assert.Equal(1, sc.CheckWord(word, out other));
			sc.SetOptions(option, 1);
			Assert.Equal(0, sc.CheckWord(word, out other));
			Assert.Equal(1, sc.CheckWord("dgo", out other));
			sc.CloseSession();
		}

		[Fact]
		public void SuggestListsTheBestFirstAndCutsByScore()
		{
			SpellCheck sc = Engine.Open("the", "then", "ten", "tea", "cat", "teh\te");
			string[] words;
			int[] scores;
			int count = 10;
			// count goes in as the most suggestions wanted and comes back as the number given. The
			// suggestions take the first capital of Teh, and neither the excluded teh nor cat
			// appears.
			sc.Suggest("Teh", 50, out words, out scores, ref count);
			Assert.Equal(new[] { "The", "Tea", "Ten", "Then" }, words);
			Assert.Equal(4, count);
			// The best suggestion scores highest, Tea and Ten tie, and Then scores lowest.
			Assert.True(scores[0] > scores[1] && scores[1] == scores[2] && scores[2] > scores[3]);

			// A MinScore equal to the tied score keeps both ties but drops then, which scores
			// below it.
			sc.MinScore = scores[2];
			count = 10;
			sc.Suggest("teh", 50, out words, out scores, ref count);
			Assert.Equal(new[] { "the", "tea", "ten" }, words);

			sc.MinScore = 0;
			// A MaxScoreDiff one short of the gap between the best and the second drops everything
			// after the best. For scores 90 and 80 the limit is 9, and 80 trails by 10.
			sc.MaxScoreDiff = scores[0] - scores[1] - 1;
			count = 10;
			sc.Suggest("teh", 50, out words, out scores, ref count);
			Assert.Equal(new[] { "the" }, words);
			sc.CloseSession();
		}

		[Fact]
		public void BlockIsCheckedAndEditedAsACopyOrInPlace()
		{
			SpellCheck sc = Engine.Open("the", "cat", "sat", "big");
			StringBuilder text = new StringBuilder("the cat sta", 40);
			// true makes the block work on a copy, so the StringBuilder keeps its text, as the
			// later assert on text shows.
			int blk = sc.OpenBlock(text, true);
			string errWord, otherWord, word, block;
			Assert.Equal(1, sc.CheckBlock(blk, out errWord, out otherWord));
			Assert.Equal("sta", errWord);
			int length, size, cursor, count;
			sc.GetBlockInfo(blk, out length, out size, out cursor, out count);
			// After the report the cursor sits at 8, the start of sta, and the block counts 3
			// words in 11 characters; the size is the StringBuilder's capacity.
			Assert.Equal(new[] { 11, text.Capacity, 8, 3 }, new[] { length, size, cursor, count });
			Assert.Equal(0, sc.ReplaceBlockWord(blk, "sat"));
			// With sta replaced nothing else is wrong, and the check answers 64.
			Assert.Equal(64, sc.CheckBlock(blk, out errWord, out otherWord));

			Assert.Equal(0, sc.SetBlockCursor(blk, 4));
			sc.GetBlockWord(blk, out word);
			Assert.Equal("cat", word);
			// Text goes in at the cursor, in front of cat, so the block reads the big cat sat.
			Assert.Equal(0, sc.InsertBlockText(blk, "big "));
			// The cursor, still on big, moves to cat. DelBlockWord then removes cat, returns its 3
			// characters and leaves two spaces before sat.
			Assert.Equal(0, sc.NextBlockWord(blk));
			Assert.Equal(3, sc.DelBlockWord(blk, out word));
			Assert.Equal("cat", word);
			// Deleting 1 character at the cursor removes one of the two spaces and returns the
			// count deleted.
			Assert.Equal(1, sc.DelBlockText(blk, 1));
			sc.GetBlock(blk, out block, 40);
			Assert.Equal("the big sat", block);
			// sat is the last word, so moving on reaches the end and gives 64.
			Assert.Equal(64, sc.NextBlockWord(blk));
			Assert.Equal("the cat sta", text.ToString());
			Assert.Equal(0, sc.CloseBlock(blk));

			// false edits the caller's StringBuilder itself. A cursor at 9, inside sta, is enough
			// for the word to be replaced.
			int inPlace = sc.OpenBlock(text, false);
			sc.SetBlockCursor(inPlace, 9);
			Assert.Equal(0, sc.ReplaceBlockWord(inPlace, "sat"));
			Assert.Equal("the cat sat", text.ToString());
			sc.CloseSession();
		}

		[Fact]
		public void BlockRefusesAnUnknownIdAndAnEditPastItsSize()
		{
			SpellCheck sc = Engine.Open("cat");
			int blk = sc.OpenBlock(new StringBuilder("cat", 8), true);
			int length, size, cursor, count;
			sc.GetBlockInfo(blk, out length, out size, out cursor, out count);
			// The block may grow to exactly its size. One character beyond what remains is
			// refused, and so is a replacement longer than the whole size, while filling just the
			// space that remains succeeds.
			Assert.True(sc.InsertBlockText(blk, new string('x', size - length + 1)) < 0);
			Assert.True(sc.ReplaceBlockWord(blk, new string('x', size + 1)) < 0);
			Assert.Equal(0, sc.InsertBlockText(blk, new string('x', size - length)));

			string word;
			// An id never opened and one already closed are both refused with a negative result.
			Assert.True(sc.NextBlockWord(blk + 1) < 0);
			sc.CloseBlock(blk);
			Assert.True(sc.GetBlockWord(blk, out word) < 0);
			sc.CloseSession();
		}

		[Fact]
		public void StringHelpersFindCountAndEditWords()
		{
			SpellCheck sc = Engine.Open("the", "big", "cat", "sat", "on");
			// Doubled words are reported on top of the default spelling check.
			sc.SetOptions(SpellCheckOptions.ReportDoubled, 1);
			string text = "the cta sat on on";
			string errWord, otherWord, word;
			int pos = 0;
			Assert.Equal(1, sc.CheckString(text, ref pos, out errWord, out otherWord));
			// ReplaceStringWord takes no position: it changes the word that the last CheckString
			// reported, cta at 4.
			Assert.Equal(0, sc.ReplaceStringWord(ref text, "cat"));
			Assert.Equal("the cat sat on on", text);
			Assert.Equal(0, sc.InsertStringText(ref text, 4, "big "));
			Assert.Equal("the big cat sat on on", text);
			// pos was not moved past the first report, so this call checks again from 4 and now
			// stops at the doubled on.
			Assert.Equal(128, sc.CheckString(text, ref pos, out errWord, out otherWord));
			// A blank replacement removes the doubled word together with the space before it.
			Assert.Equal(0, sc.ReplaceStringWord(ref text, ""));
			Assert.Equal("the big cat sat on", text);

			Assert.Equal(5, sc.CountStringWords(text));
			// An apostrophe, a hyphen or an inner dot keeps a word whole, while the final full
			// stop is outside it, so there are three words.
			Assert.Equal(3, sc.CountStringWords("don't e-mail example.com."));
			// A position inside a word, 8 here within e-mail (6 to 11), returns the whole word.
			Assert.Equal(0, sc.GetStringWord("don't e-mail example.com.", 8, out word));
			Assert.Equal("e-mail", word);
			// These overloads take text by value, so text stays as it was. Position 9 lies inside
			// cat, and the call returns its 3 characters.
			Assert.Equal(3, sc.DelBlockWord(text, 9, out word));
			Assert.Equal("cat", word);
			// From 16 only on remains, 2 of the 18 characters, so asking for 5 returns 2.
			Assert.Equal(2, sc.DelBlockText(text, 16, 5));
			Assert.Equal("the big cat sat on", text);
			sc.CloseSession();
		}
	}
}
