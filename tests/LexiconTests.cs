/*
 * Tests how a session opens its main, user and extra lexicons, and how a Lexicon file keeps words
 * with their actions. They also cover how a compressed lexicon is built and opened, and which
 * calls refuse bad files or ids. Each test opens a session through Engine.Open and writes its
 * files in a fresh folder, so no two tests share a lexicon file. Failing calls are checked only
 * for a negative result.
 */
using System.Collections;
using System.IO;
using System.Linq;
using Xunit;

namespace QuasaVan.Spell.Tests
{
	public class LexiconTests
	{
		[Fact]
		public void SessionOpensTheLexiconsThatTheSettingsAndTheListName()
		{
			// A session already open, whose main lexicon holds "yak": each SpellCheck keeps to its own.
			SpellCheck first = Engine.Open("yak");
			string dir = Engine.NewFolder();
			File.WriteAllLines(Path.Combine(dir, "a.tlx"), new[] { "cat" });
			// The #LID line gives the lexicon's language, which GetLexInfo reads back below.
			File.WriteAllLines(Path.Combine(dir, "b.tlx"), new[] { "#LID 1234", "dog" });
			File.WriteAllLines(Path.Combine(dir, "extra.tlx"), new[] { "emu" });
			SpellCheck sc = new SpellCheck();
			sc.SetMainLexPath(dir);
			// Main files are a comma-separated list under the main path. user.tlx is read back
			// from disk after the session closes.
			sc.SetMainLexFiles("a.tlx, b.tlx");
			sc.SetUserLexPath(dir);
			sc.SetUserLexFiles("user.tlx");
			Lexicon extra = new Lexicon(sc, Path.Combine(dir, "extra.tlx"));
			// A lexicon passed to OpenSession is searched along with the configured ones.
			Assert.True(sc.OpenSession(new ArrayList { extra }) >= 0);

			string other;
			Assert.Equal(0, sc.CheckWord("cat", out other));
			Assert.Equal(0, sc.CheckWord("dog", out other));
			Assert.Equal(0, sc.CheckWord("emu", out other));
			// yak is only in the other session's lexicon, so it is misspelled here.
			Assert.Equal(1, sc.CheckWord("yak", out other));
			int size = 0, format = 0, lang = 0;
			// Index 1 is b.tlx, the second main file, whose #LID line gave 1234.
			sc.GetLexInfo(1, ref size, ref format, ref lang);
			Assert.Equal(1234, lang);
			// Index 0, a main lexicon, refuses additions, while index 2, user.tlx after the two
			// main files, takes the word.
			Assert.True(sc.AddToLex(0, "yak", 0, "") < 0);
			Assert.Equal(0, sc.AddToLex(2, "yak", 0, ""));
			Assert.Equal(0, sc.CheckWord("yak", out other));
			Assert.Equal(0, sc.CloseSession());
			// Closing writes the user lexicon with a #LID line of its own and leaves a.tlx
			// unchanged.
			Assert.Equal(new[] { "#LID 24941", "yak" }, File.ReadAllLines(Path.Combine(dir, "user.tlx")));
			Assert.Equal(new[] { "cat" }, File.ReadAllLines(Path.Combine(dir, "a.tlx")));

			// A second close fails, and a session cannot open once an extra lexicon's file is
			// gone.
			Assert.True(sc.CloseSession() < 0);
			File.Delete(extra.Name);
			Assert.True(sc.OpenSession(new ArrayList { extra }) < 0);
			sc.CloseSession();
			sc.SetUserLexFiles("");
			first.CloseSession();
		}

		[Fact]
		public void LexiconKeepsEachActionThroughSyncCloseAndReopen()
		{
			SpellCheck sc = Engine.Open();
			string file = Path.Combine(Engine.NewFolder(), "user.tlx");
			Lexicon lex = new Lexicon(sc, file);
			// A new .tlx file is a text lexicon.
			Assert.True(lex.Create() >= 0);
			Assert.True(lex.IsText);
			Assert.Equal(0, lex.Add("cat", ActionCode.None, ""));
			lex.Add("plain", ActionCode.None, "");
			lex.Add("teh", ActionCode.AutoChange, "the");
			lex.Add("ot", ActionCode.AutoChangePreserveCase, "to");
			lex.Add(new LexWord("thier", "their", ActionCode.ConditionalChange));
			lex.Add("hte", ActionCode.ConditionalChangePreserveCase, "the");
			lex.Add("alot", ActionCode.Exclude, "");
			lex.Add("qwerty", ActionCode.Ignore, "");

			string other;
			Assert.Equal('a', lex.Find("teh", out other));
			Assert.Equal("the", other);
			// A word with no action is found with code 0, while a word with an action gives its
			// action letter.
			Assert.Equal(0, lex.Find("plain", out other));
			Assert.Equal(0, lex.Delete("plain"));
			// A deleted word is not found at all, which gives a negative result rather than 0.
			Assert.True(lex.Find("plain", out other) < 0);
			Assert.Equal(0, lex.Sync());
			Assert.Equal(0, lex.Close());

			Lexicon again = new Lexicon(sc, file);
			Assert.True(again.Open() >= 0);
			LexWord[] words = again.GetContents();
			// Reopened contents come back sorted by word, each with its action and other word;
			// plain entries give an empty other word.
			Assert.Equal(new[] { "alot", "cat", "hte", "ot", "qwerty", "teh", "thier" }, words.Select(w => w.Word).ToArray());
			Assert.Equal(new[] { ActionCode.Exclude, ActionCode.None, ActionCode.ConditionalChangePreserveCase, ActionCode.AutoChangePreserveCase,
				ActionCode.Ignore, ActionCode.AutoChange, ActionCode.ConditionalChange }, words.Select(w => w.Action).ToArray());
			Assert.Equal(new[] { "", "", "the", "to", "", "the", "their" }, words.Select(w => w.OtherWord).ToArray());
			Assert.Equal(0, again.Clear());
			// A cleared lexicon gives null, not an empty array.
			Assert.Null(again.GetContents());
			sc.CloseSession();
		}

		[Fact]
		public void CompressedLexiconOpensReadOnlyAndABadLineStopsTheBuild()
		{
			SpellCheck sc = Engine.Open();
			string dir = Engine.NewFolder();
			string text = Path.Combine(dir, "words.tlx");
			string packed = Path.Combine(dir, "words.clx");
			File.WriteAllLines(text, new[] { "#LID 24941", "colour", "teh\tathe" });
			uint errLine;
			// A build takes three steps: Init names the output and the language, File adds a text
			// lexicon, and End finishes the file.
			Assert.Equal(0, sc.CompressLexInit(packed, "", 24941, out errLine));
			Assert.Equal(0, sc.CompressLexFile(text, out errLine));
			Assert.Equal(0, sc.CompressLexEnd());

			Lexicon lex = new Lexicon(sc, packed);
			Assert.True(lex.Open() >= 0);
			// The built file opens as a non-text lexicon; the session uses its words, and it
			// refuses additions.
			Assert.False(lex.IsText);
			string other;
			Assert.Equal('a', lex.Find("teh", out other));
			Assert.Equal("the", other);
			Assert.Equal(0, sc.CheckWord("colour", out other));
			Assert.True(lex.Add("color", ActionCode.None, "") < 0);

			File.WriteAllLines(text, new[] { "good", "bad\txoops", "later" });
			string aborted = Path.Combine(dir, "aborted.clx");
			sc.CompressLexInit(aborted, "", 24941, out errLine);
			Assert.True(sc.CompressLexFile(text, out errLine) < 0);
			// Lines are counted from 1, so the bad second line gives 2.
			Assert.Equal(2u, errLine);
			// Abort removes the unfinished output, after which End has no build to finish.
			Assert.Equal(0, sc.CompressLexAbort());
			Assert.True(sc.CompressLexEnd() < 0);
			Assert.False(File.Exists(aborted));
			sc.CloseSession();
		}

		[Fact]
		public void LexiconCallsFailOnAnExistingOrMissingFileAndAClosedId()
		{
			SpellCheck sc = Engine.Open();
			string dir = Engine.NewFolder();
			string file = Path.Combine(dir, "exists.tlx");
			File.WriteAllLines(file, new[] { "word" });
			Lexicon lex = new Lexicon(sc, file);
			Assert.True(lex.Create() < 0);
			// A failed Create leaves id at -1.
			Assert.Equal(-1, lex.id);
			Assert.True(new Lexicon(sc, Path.Combine(dir, "missing.tlx")).Open() < 0);

			Assert.True(lex.Open() >= 0);
			Assert.Equal(0, lex.Close());
			string other;
			// After Close the same object refuses Find, Add and a second Close.
			Assert.True(lex.Find("word", out other) < 0);
			Assert.True(lex.Add("more", ActionCode.None, "") < 0);
			Assert.True(lex.Close() < 0);
			sc.CloseSession();
		}

		[Fact]
		public void EngineSettingsAreReadBackAndEveryKeyIsRefused()
		{
			SpellCheck sc = Engine.Open("cat");
			// Version reports the assembly version of Ssce.
			Assert.Equal(typeof(Ssce).Assembly.GetName().Version.ToString(), sc.Version());
			Assert.Equal(0, sc.SetCharSet(3));
			Assert.Equal(3, sc.GetCharSet());
			Assert.True(sc.SetKey(0) < 0);
			// SetKey refuses both 0 and uint.MaxValue.
			Assert.True(sc.SetKey(uint.MaxValue) < 0);

			string file = Path.Combine(Engine.NewFolder(), "debug.txt");
			sc.SetDebugFile(file);
			string other;
			sc.CheckWord("dgo", out other);
			sc.SetDebugFile("");
			sc.CheckWord("cat", out other);
			// Only the check made while the debug file was set is logged, as call, word and result
			// separated by tabs.
			Assert.Equal(new[] { "CheckWord\tdgo\t1" }, File.ReadAllLines(file));
			sc.CloseSession();
		}
	}
}
