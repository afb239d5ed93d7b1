/*
 * The library's start: checks a text against a main lexicon file, asks about each flagged word in
 * the correction dialog, and prints the corrected text. The user lexicon user.tlx in the current
 * folder is created on the first run and opened after; Add puts words into it.
 * Usage: Example <main lexicon file> "<text>"
 */
using System;
using System.Collections;
using System.IO;

namespace QuasaVan.Spell.Example
{
	class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			if (args.Length != 2)
			{
				Console.Error.WriteLine("usage: Example <main lexicon file> \"<text>\"");
				return 1;
			}

			SpellCheck sc = new SpellCheck();
			sc.SetMainLexPath(Path.GetDirectoryName(Path.GetFullPath(args[0])));
			sc.SetMainLexFiles(Path.GetFileName(args[0]));

			Lexicon user = new Lexicon(sc, Path.GetFullPath("user.tlx"));
			bool exists = File.Exists(user.Name);
			if ((exists ? sc.OpenSession(new ArrayList { user }) : sc.OpenSession()) < 0 || !exists && user.Create() < 0)
			{
				Console.Error.WriteLine("cannot open the session with " + args[0] + " and " + user.Name);
				return 1;
			}
			sc.UserLexicon = user;
			sc.SetOptions(SpellCheckOptions.ReportSpelling | SpellCheckOptions.ReportDoubled | SpellCheckOptions.ReportUncapped
				| SpellCheckOptions.ReportMixedCase | SpellCheckOptions.ReportMixedDigits, 1);

			// Every flag but AutoChange asks the user; an auto-change comes back as 2 with no dialog,
			// like an accepted replacement. Cancel (64) stops the walk as TextEnd does.
			SpellCheckResults ask = SpellCheckResults.Misspelled | SpellCheckResults.ConditionalChange | SpellCheckResults.Uncapped
				| SpellCheckResults.MixedCase | SpellCheckResults.MixedDigits | SpellCheckResults.DoubleWord;
			string text = args[1];
			string errWord, otherWord;
			int pos = 0;
			int result;
			while ((result = sc.CheckString(text, ref pos, out errWord, out otherWord, ask)) >= 0 && result != (int) SpellCheckResults.TextEnd)
			{
				if (result == 2)
				{
					sc.ReplaceStringWord(ref text, otherWord);
					pos += otherWord.Length;
				}
				else
					pos += errWord.Length;
			}

			Console.WriteLine(text);
			user.Sync();
			sc.CloseSession();
			return 0;
		}
	}
}
