using System;
using System.IO;
using Xunit;

// Windows Forms under Mono wants one UI thread, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuasaVan.Spell.Tests
{
	/// <summary>
	/// A folder of its own for each test, and a session over a main lexicon written there.
	/// </summary>
	static class Engine
	{
		public static string NewFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "spell-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>
		/// Opens a session whose main lexicon holds these lines, with no user lexicon files.
		/// </summary>
		public static SpellCheck Open(params string[] mainLines)
		{
			string dir = NewFolder();
			File.WriteAllLines(Path.Combine(dir, "main.tlx"), mainLines);
			SpellCheck sc = new SpellCheck();
			sc.SetMainLexPath(dir);
			sc.SetMainLexFiles("main.tlx");
			sc.SetUserLexPath("");
			sc.SetUserLexFiles("");
			Assert.True(sc.OpenSession() >= 0);
			return sc;
		}
	}
}
