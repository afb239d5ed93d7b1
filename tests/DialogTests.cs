/*
 * Runs the correction dialog that a check raises for a reported word, and answers it from inside
 * the test. WhenShown must be called before the blocking check. Its Windows Forms timer ticks
 * inside the dialog's modal message loop, finds the visible FormCorrectWord and hands it to an
 * answer that reads controls and presses a button. Ask wraps this around a CheckString of the cta
 * sentence. The asserts then compare the code and other word the check returns with the choice
 * made in the dialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuasaVan.Tools;
using Xunit;

namespace QuasaVan.Spell.Tests
{
	/// <summary>
	/// Drives the real correction dialog: a timer started before the call finds the open form and
	/// answers it by pressing its buttons.
	/// </summary>
	public class DialogTests
	{
		static void WhenShown(Action<FormCorrectWord> answer)
		{
			// The timer ticks every 20 ms until such a form is visible, so each test queues one
			// answer before each dialog it expects.
			Timer timer = new Timer { Interval = 20 };
			timer.Tick += delegate
			{
				FormCorrectWord form = Application.OpenForms.OfType<FormCorrectWord>().FirstOrDefault(f => f.Visible);
				if (form != null)
				{
					// Disposing before answering stops further ticks, so a later dialog waits for
					// its own WhenShown.
					timer.Dispose();
					answer(form);
				}
			};
			timer.Start();
		}

		static T Find<T>(Form form, string name) where T : Control
		{
			// Searches all nested controls by name; a missing name throws rather than returning
			// null.
			return (T) form.Controls.Find(name, true)[0];
		}

		static void Press(Form form, string name)
		{
			// PerformClick raises the button's Click as a user's press would; controls of types
			// derived from Button are found too.
			Find<Button>(form, name).PerformClick();
		}

		/// <summary>
		/// Checks "the cta sat" so that the dialog asks about "cta", and answers it.
		/// </summary>
		static int Ask(SpellCheck sc, Action<FormCorrectWord> answer, out string otherWord)
		{
			string errWord;
			int pos = 0;
			WhenShown(answer);
			// Passing Misspelled makes the check show the dialog for that result, and the value
			// returned follows the dialog's answer.
			return sc.CheckString("the cta sat", ref pos, out errWord, out otherWord, SpellCheckResults.Misspelled);
		}

		static int Ask(SpellCheck sc, string button, out string otherWord)
		{
			return Ask(sc, form => Press(form, button), out otherWord);
		}

		[Fact]
		public void ReplaceReturnsTheChosenSuggestion()
		{
			SpellCheck sc = Engine.Open("the", "cat", "act", "sat");
			string otherWord;
			string[] items = null;
			Assert.Equal(2, Ask(sc, form =>
			{
				ListBox list = Find<ListBox>(form, "listSuggest");
				// Items are read inside the answer, while the form is still open.
				items = list.Items.Cast<string>().ToArray();
				list.SelectedIndex = 1;
				Press(form, "btnReplace");
			}, out otherWord));
			// The suggestions for cta come in this order, and choosing the second returns 2 with
			// sat.
			Assert.Equal(new[] { "cat", "sat", "act" }, items);
			Assert.Equal("sat", otherWord);
			sc.CloseSession();
		}

		[Fact]
		public void IgnoreReturnsZeroAndCancelReturns64()
		{
			SpellCheck sc = Engine.Open("the", "cat", "sat");
			string otherWord;
			Assert.Equal(0, Ask(sc, "btnIgnore", out otherWord));
			Assert.Equal("", otherWord);
			// Cancel stops the check with 64. Neither Ignore nor Cancel keeps the word, so cta is
			// still misspelled afterwards.
			Assert.Equal(64, Ask(sc, "btnCancel", out otherWord));
			Assert.Equal(1, sc.CheckWord("cta", out otherWord));
			sc.CloseSession();
		}

		[Fact]
		public void ReplaceAllMakesLaterOccurrencesAutoChange()
		{
			SpellCheck sc = Engine.Open("the", "cat", "sat");
			string otherWord;
			Assert.Equal(2, Ask(sc, "btnReplaceAll", out otherWord));
			Assert.Equal("cat", otherWord);
			// Replace All with the first suggestion selected turns later checks of cta into an
			// auto change to cat.
			Assert.Equal(2, sc.CheckWord("cta", out otherWord));
			Assert.Equal("cat", otherWord);
			sc.CloseSession();
		}

		[Fact]
		public void IgnoreAllMakesLaterOccurrencesOk()
		{
			SpellCheck sc = Engine.Open("the", "cat", "sat");
			string otherWord;
			Assert.Equal(0, Ask(sc, "btnIgnoreAll", out otherWord));
			// Ignore All makes later checks of cta pass.
			Assert.Equal(0, sc.CheckWord("cta", out otherWord));
			sc.CloseSession();
		}

		[Fact]
		public void AddPutsTheWordIntoTheUserLexicon()
		{
			SpellCheck sc = Engine.Open("the", "cat", "sat");
			// Add needs a user lexicon, so one is created in a fresh folder.
			sc.UserLexicon = new Lexicon(sc, Path.Combine(Engine.NewFolder(), "user.tlx"));
			sc.UserLexicon.Create();
			string otherWord;
			Assert.Equal(0, Ask(sc, "btnAdd", out otherWord));
			// The added word is stored with action i, and checks then pass it.
			Assert.Equal('i', sc.UserLexicon.Find("cta", out otherWord));
			Assert.Equal(0, sc.CheckWord("cta", out otherWord));
			sc.CloseSession();
		}

		[Theory]
		[InlineData("thier", SpellCheckOptions.ReportSpelling, "Verify Misspelling Correction", "their")]
		[InlineData("cat cat", SpellCheckOptions.ReportDoubled, "Delete Doubled Word (Replace With Blank)", "cat")]
		[InlineData("cat", SpellCheckOptions.ReportUncapped, "Verify Capitalization", "Cat")]
		[InlineData("cAt", SpellCheckOptions.ReportMixedCase, "Verify Mixed Case Within Word", "cat")]
		[InlineData("cat1", SpellCheckOptions.ReportMixedDigits, "Verify AlphaNumeric Mixing", "cat")]
		[InlineData("cta", SpellCheckOptions.ReportSpelling, "Check Word Spelling", "cat")]
		public void DialogTitleFollowsTheProblem(string text, SpellCheckOptions option, string title, string first)
		{
			SpellCheck sc = Engine.Open("cat", "their", "thier\tctheir");
			// Each option adds one report to the default spelling check. 0xff asks for the dialog
			// on any of these results, so the title names the problem found.
			sc.SetOptions(option, 1);
			string shownTitle = null, shownFirst = null;
			WhenShown(form =>
			{
				shownTitle = form.Text;
				shownFirst = Find<ListBox>(form, "listSuggest").Items[0].ToString();
				Press(form, "btnCancel");
			});
			string errWord, otherWord;
			int pos = 0;
			// Cancel ends each run with 64; the title and the first suggestion are read before the
			// form closes.
			Assert.Equal(64, sc.CheckString(text, ref pos, out errWord, out otherWord, (SpellCheckResults) 0xff));
			Assert.Equal(title, shownTitle);
			Assert.Equal(first, shownFirst);
			sc.CloseSession();
		}

		[Fact]
		public void CheckWordReturnsOneWhenCorrected()
		{
			SpellCheck sc = Engine.Open("the", "cat", "sat");
			string otherWord;
			WhenShown(form => Press(form, "btnReplace"));
			// A CheckWord that goes through the dialog returns 1 once a replacement is chosen and
			// 0 when the word is ignored.
			Assert.Equal(1, sc.CheckWord("cta", out otherWord, SpellCheckResults.Misspelled));
			Assert.Equal("cat", otherWord);
			WhenShown(form => Press(form, "btnIgnore"));
			Assert.Equal(0, sc.CheckWord("cta", out otherWord, SpellCheckResults.Misspelled));
			// No answer is queued here, so a correct word must not raise the dialog.
			Assert.Equal(0, sc.CheckWord("cat", out otherWord, SpellCheckResults.Misspelled));
			sc.CloseSession();
		}

		[Fact]
		public void DoubleClickOnASuggestionReplacesWithIt()
		{
			SpellCheck sc = Engine.Open("the", "cat", "sat");
			string otherWord;
			Assert.Equal(2, Ask(sc, form =>
			{
				ListBox list = Find<ListBox>(form, "listSuggest");
				list.SelectedIndex = 1;
				Rectangle item = list.GetItemRectangle(1);
				// Both the selection and the pointer are placed on item 1 before the protected
				// OnDoubleClick is called through reflection.
				Cursor.Position = list.PointToScreen(new Point(item.X + 5, item.Y + item.Height / 2));
				typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { EventArgs.Empty });
			}, out otherWord));
			Assert.Equal("sat", otherWord);
			sc.CloseSession();
		}

		[Fact]
		public void DialogKeepsItsLastPositionAndTheSkinColours()
		{
			SpellCheck sc = Engine.Open("the", "cat", "sat");
			// PropogateSkin gives these colours to the form and each nested control, and
			// SuggestCount 1 cuts the list to one item.
			sc.LeerSkin = new LeerSkin { BackColor = Color.Red, TextColor = Color.Blue };
			sc.SuggestCount = 1;
			Point moved = new Point(123, 45);
			Point shownAt = Point.Empty;
			Color formColour = Color.Empty, buttonColour = Color.Empty;
			int items = 0;
			WhenShown(form =>
			{
				formColour = form.BackColor;
				buttonColour = Find<Button>(form, "btnIgnore").ForeColor;
				items = Find<ListBox>(form, "listSuggest").Items.Count;
				// The form is moved in the first showing and read back in the second, which shows
				// that the position is kept between dialogs.
				form.Location = moved;
				Press(form, "btnIgnore");
			});
			string otherWord;
			sc.CheckWord("cta", out otherWord, SpellCheckResults.Misspelled);
			WhenShown(form =>
			{
				shownAt = form.Location;
				Press(form, "btnIgnore");
			});
			sc.CheckWord("cta", out otherWord, SpellCheckResults.Misspelled);
			// The asserts wait until both checks have returned, since the answers only record
			// values.
			Assert.Equal(Color.Red, formColour);
			Assert.Equal(Color.Blue, buttonColour);
			Assert.Equal(1, items);
			Assert.Equal(moved, shownAt);
			sc.CloseSession();
		}
	}
}
