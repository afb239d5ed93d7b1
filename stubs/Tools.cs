/*
 * Stand-in for the QuasaVan.Tools control library, which can't be had. It holds only what
 * src/Spell.cs and src/SpellCheck.cs use: a plain Button that carries the designer's extra
 * properties, the skin, and the two helpers that apply a skin and show a dialog.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QuasaVan.Tools
{
	public enum LeerFlatStyle
	{
		Normal
	}

	public enum Orientation
	{
		Horizontal
	}

	public enum LeerButtonStyle
	{
		Image
	}

	/// <summary>
	/// A class, so that the designer code can set each side in place.
	/// </summary>
	public class TextPadding
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}

	/// <summary>
	/// A Button, so that its DialogResult and Click act as the form expects; the other properties
	/// are held for the designer code and change nothing drawn.
	/// </summary>
	public class LeerButton : Button
	{
		public Color BorderColor { get; set; }
		public Color DisabledColor { get; set; }
		public Image DropArrowImage { get; set; }
		public new LeerFlatStyle FlatStyle { get; set; }
		public Color HighlightColor { get; set; }
		public Orientation Orientation { get; set; }
		public LeerButtonStyle Style { get; set; }
		public TextPadding TextPadding { get; } = new TextPadding();
	}

	/// <summary>
	/// The colours and font that PropogateSkin gives a window and its controls.
	/// </summary>
	public class LeerSkin
	{
		public Color BackColor { get; set; } = SystemColors.Control;
		public Font TextFont { get; set; } = Control.DefaultFont;
		public Color TextColor { get; set; } = SystemColors.ControlText;
	}

	public static class Methods
	{
		/// <summary>
		/// Gives the control and all its children the skin's colours and font; a null skin
		/// changes nothing.
		/// </summary>
		public static void PropogateSkin(Control control, LeerSkin skin)
		{
			if (skin == null)
				return;

			control.BackColor = skin.BackColor;
			control.ForeColor = skin.TextColor;
			control.Font = skin.TextFont;
			foreach (Control child in control.Controls)
				PropogateSkin(child, skin);
		}

		/// <summary>
		/// Applies the skin, shows the form modally and returns its DialogResult.
		/// </summary>
		public static DialogResult ShowDialog(Form form, LeerSkin skin)
		{
			PropogateSkin(form, skin);
			return form.ShowDialog();
		}
	}
}
