/*
 * Shows one misspelled word with a list of suggested replacements and an editable replacement,
 * then records what the user chose. The caller sets ErrorWord, Suggestions, LeerSkin and the two
 * lexicons before showing the form. The Load handler then applies the skin, fills the list and
 * selects the first suggestion. Each button closes the dialog with its DialogResult. Add, Ignore
 * All and Replace All first write an entry to the user or temporary lexicon, and the caller reads
 * ReplaceWord afterwards.
 */
using System;

using QuasaVan.Tools;

namespace QuasaVan.Spell
{
	public class FormCorrectWord : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textWord;
		private System.Windows.Forms.ListBox listSuggest;
		private QuasaVan.Tools.LeerButton btnIgnore;
		private QuasaVan.Tools.LeerButton btnIgnoreAll;
		private QuasaVan.Tools.LeerButton btnAdd;
		private QuasaVan.Tools.LeerButton btnHelp;
		private System.Windows.Forms.GroupBox groupSuggestions;
		private QuasaVan.Tools.LeerButton btnOptions;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textReplace;
		private QuasaVan.Tools.LeerButton btnDictionaries;
		private QuasaVan.Tools.LeerButton btnReplace;
		private QuasaVan.Tools.LeerButton btnReplaceAll;
		private QuasaVan.Tools.LeerButton btnCancel;
		private QuasaVan.Tools.LeerSkin skin = null;

		private Lexicon tempLex = null;
		private Lexicon userLex = null;
		/// <summary>
		/// Read only in formLoaded, so it must be set before the form is shown.
		/// </summary>
		private string[] suggestions = null;

		public FormCorrectWord() :base()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormCorrectWord));
			this.label1 = new System.Windows.Forms.Label();
			this.textWord = new System.Windows.Forms.TextBox();
			this.listSuggest = new System.Windows.Forms.ListBox();
			this.btnIgnore = new QuasaVan.Tools.LeerButton();
			this.btnIgnoreAll = new QuasaVan.Tools.LeerButton();
			this.btnAdd = new QuasaVan.Tools.LeerButton();
			this.btnReplace = new QuasaVan.Tools.LeerButton();
			this.btnReplaceAll = new QuasaVan.Tools.LeerButton();
			this.btnHelp = new QuasaVan.Tools.LeerButton();
			this.groupSuggestions = new System.Windows.Forms.GroupBox();
			this.btnDictionaries = new QuasaVan.Tools.LeerButton();
			this.btnOptions = new QuasaVan.Tools.LeerButton();
			this.label2 = new System.Windows.Forms.Label();
			this.textReplace = new System.Windows.Forms.TextBox();
			this.btnCancel = new QuasaVan.Tools.LeerButton();
			this.groupSuggestions.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(4, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Misspelled word:";
			// 
			// textWord
			// 
			this.textWord.Location = new System.Drawing.Point(124, 4);
			this.textWord.Name = "textWord";
			this.textWord.ReadOnly = true;
			this.textWord.Size = new System.Drawing.Size(204, 22);
			this.textWord.TabIndex = 0;
			this.textWord.Text = "";
			// 
			// listSuggest
			// 
			this.listSuggest.ItemHeight = 16;
			this.listSuggest.Location = new System.Drawing.Point(8, 24);
			this.listSuggest.Name = "listSuggest";
			this.listSuggest.Size = new System.Drawing.Size(308, 132);
			this.listSuggest.TabIndex = 0;
			this.listSuggest.DoubleClick += new System.EventHandler(this.listSuggestDblClick);
			this.listSuggest.SelectedIndexChanged += new System.EventHandler(this.listSuggestChange);
			// 
			// btnIgnore
			// 
			this.btnIgnore.AccessibleDescription = "Goodbye";
			this.btnIgnore.AccessibleName = "Hello";
			this.btnIgnore.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnIgnore.BorderColor = System.Drawing.Color.Black;
			this.btnIgnore.DialogResult = System.Windows.Forms.DialogResult.Ignore;
			this.btnIgnore.DisabledColor = System.Drawing.Color.FromArgb(((System.Byte)(180)), ((System.Byte)(177)), ((System.Byte)(163)));
			this.btnIgnore.DropArrowImage = ((System.Drawing.Image)(resources.GetObject("btnIgnore.DropArrowImage")));
			this.btnIgnore.FlatStyle = QuasaVan.Tools.LeerFlatStyle.Default;
			this.btnIgnore.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.btnIgnore.HighlightColor = System.Drawing.Color.LightGray;
			this.btnIgnore.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnIgnore.Location = new System.Drawing.Point(336, 4);
			this.btnIgnore.Name = "btnIgnore";
			this.btnIgnore.Orientation = QuasaVan.Tools.Orientation.Horizontal;
			this.btnIgnore.Size = new System.Drawing.Size(80, 24);
			this.btnIgnore.Style = QuasaVan.Tools.LeerButtonStyle.Command;
			this.btnIgnore.TabIndex = 3;
			this.btnIgnore.Text = "Ignore";
			this.btnIgnore.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnIgnore.TextPadding.Bottom = 0;
			this.btnIgnore.TextPadding.Left = 0;
			this.btnIgnore.TextPadding.Right = 0;
			this.btnIgnore.TextPadding.Top = 0;
			this.btnIgnore.Click += new System.EventHandler(this.closeForm);
			// 
			// btnIgnoreAll
			// 
			this.btnIgnoreAll.AccessibleDescription = "Goodbye";
			this.btnIgnoreAll.AccessibleName = "Hello";
			this.btnIgnoreAll.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnIgnoreAll.BorderColor = System.Drawing.Color.Black;
			this.btnIgnoreAll.DialogResult = System.Windows.Forms.DialogResult.Ignore;
			this.btnIgnoreAll.DisabledColor = System.Drawing.Color.FromArgb(((System.Byte)(180)), ((System.Byte)(177)), ((System.Byte)(163)));
			this.btnIgnoreAll.DropArrowImage = ((System.Drawing.Image)(resources.GetObject("btnIgnoreAll.DropArrowImage")));
			this.btnIgnoreAll.FlatStyle = QuasaVan.Tools.LeerFlatStyle.Default;
			this.btnIgnoreAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.btnIgnoreAll.HighlightColor = System.Drawing.Color.LightGray;
			this.btnIgnoreAll.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnIgnoreAll.Location = new System.Drawing.Point(336, 36);
			this.btnIgnoreAll.Name = "btnIgnoreAll";
			this.btnIgnoreAll.Orientation = QuasaVan.Tools.Orientation.Horizontal;
			this.btnIgnoreAll.Size = new System.Drawing.Size(80, 24);
			this.btnIgnoreAll.Style = QuasaVan.Tools.LeerButtonStyle.Command;
			this.btnIgnoreAll.TabIndex = 4;
			this.btnIgnoreAll.Text = "Ignore All";
			this.btnIgnoreAll.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnIgnoreAll.TextPadding.Bottom = 0;
			this.btnIgnoreAll.TextPadding.Left = 0;
			this.btnIgnoreAll.TextPadding.Right = 0;
			this.btnIgnoreAll.TextPadding.Top = 0;
			this.btnIgnoreAll.Click += new System.EventHandler(this.btnIgnoreAll_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.AccessibleDescription = "Goodbye";
			this.btnAdd.AccessibleName = "Hello";
			this.btnAdd.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnAdd.BorderColor = System.Drawing.Color.Black;
			this.btnAdd.DialogResult = System.Windows.Forms.DialogResult.Ignore;
			this.btnAdd.DisabledColor = System.Drawing.Color.FromArgb(((System.Byte)(180)), ((System.Byte)(177)), ((System.Byte)(163)));
			this.btnAdd.DropArrowImage = ((System.Drawing.Image)(resources.GetObject("btnAdd.DropArrowImage")));
			this.btnAdd.FlatStyle = QuasaVan.Tools.LeerFlatStyle.Default;
			this.btnAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.btnAdd.HighlightColor = System.Drawing.Color.LightGray;
			this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnAdd.Location = new System.Drawing.Point(336, 68);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Orientation = QuasaVan.Tools.Orientation.Horizontal;
			this.btnAdd.Size = new System.Drawing.Size(80, 24);
			this.btnAdd.Style = QuasaVan.Tools.LeerButtonStyle.Command;
			this.btnAdd.TabIndex = 5;
			this.btnAdd.Text = "Add";
			this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnAdd.TextPadding.Bottom = 0;
			this.btnAdd.TextPadding.Left = 0;
			this.btnAdd.TextPadding.Right = 0;
			this.btnAdd.TextPadding.Top = 0;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnReplace
			// 
			this.btnReplace.AccessibleDescription = "Goodbye";
			this.btnReplace.AccessibleName = "Hello";
			this.btnReplace.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnReplace.BorderColor = System.Drawing.Color.Black;
			this.btnReplace.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnReplace.DisabledColor = System.Drawing.Color.FromArgb(((System.Byte)(180)), ((System.Byte)(177)), ((System.Byte)(163)));
			this.btnReplace.DropArrowImage = ((System.Drawing.Image)(resources.GetObject("btnReplace.DropArrowImage")));
			this.btnReplace.FlatStyle = QuasaVan.Tools.LeerFlatStyle.Default;
			this.btnReplace.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.btnReplace.HighlightColor = System.Drawing.Color.LightGray;
			this.btnReplace.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnReplace.Location = new System.Drawing.Point(336, 100);
			this.btnReplace.Name = "btnReplace";
			this.btnReplace.Orientation = QuasaVan.Tools.Orientation.Horizontal;
			this.btnReplace.Size = new System.Drawing.Size(80, 24);
			this.btnReplace.Style = QuasaVan.Tools.LeerButtonStyle.Command;
			this.btnReplace.TabIndex = 6;
			this.btnReplace.Text = "Replace";
			this.btnReplace.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnReplace.TextPadding.Bottom = 0;
			this.btnReplace.TextPadding.Left = 0;
			this.btnReplace.TextPadding.Right = 0;
			this.btnReplace.TextPadding.Top = 0;
			this.btnReplace.Click += new System.EventHandler(this.closeForm);
			// 
			// btnReplaceAll
			// 
			this.btnReplaceAll.AccessibleDescription = "Goodbye";
			this.btnReplaceAll.AccessibleName = "Hello";
			this.btnReplaceAll.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnReplaceAll.BorderColor = System.Drawing.Color.Black;
			this.btnReplaceAll.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnReplaceAll.DisabledColor = System.Drawing.Color.FromArgb(((System.Byte)(180)), ((System.Byte)(177)), ((System.Byte)(163)));
			this.btnReplaceAll.DropArrowImage = ((System.Drawing.Image)(resources.GetObject("btnReplaceAll.DropArrowImage")));
			this.btnReplaceAll.FlatStyle = QuasaVan.Tools.LeerFlatStyle.Default;
			this.btnReplaceAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.btnReplaceAll.HighlightColor = System.Drawing.Color.LightGray;
			this.btnReplaceAll.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnReplaceAll.Location = new System.Drawing.Point(336, 132);
			this.btnReplaceAll.Name = "btnReplaceAll";
			this.btnReplaceAll.Orientation = QuasaVan.Tools.Orientation.Horizontal;
			this.btnReplaceAll.Size = new System.Drawing.Size(80, 24);
			this.btnReplaceAll.Style = QuasaVan.Tools.LeerButtonStyle.Command;
			this.btnReplaceAll.TabIndex = 7;
			this.btnReplaceAll.Text = "Replace All";
			this.btnReplaceAll.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnReplaceAll.TextPadding.Bottom = 0;
			this.btnReplaceAll.TextPadding.Left = 0;
			this.btnReplaceAll.TextPadding.Right = 0;
			this.btnReplaceAll.TextPadding.Top = 0;
			this.btnReplaceAll.Click += new System.EventHandler(this.btnReplaceAll_Click);
			// 
			// btnHelp
			// 
			this.btnHelp.AccessibleDescription = "Goodbye";
			this.btnHelp.AccessibleName = "Hello";
			this.btnHelp.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnHelp.BorderColor = System.Drawing.Color.Black;
			this.btnHelp.DisabledColor = System.Drawing.Color.FromArgb(((System.Byte)(180)), ((System.Byte)(177)), ((System.Byte)(163)));
			this.btnHelp.DropArrowImage = ((System.Drawing.Image)(resources.GetObject("btnHelp.DropArrowImage")));
			this.btnHelp.FlatStyle = QuasaVan.Tools.LeerFlatStyle.Default;
			this.btnHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.btnHelp.HighlightColor = System.Drawing.Color.LightGray;
			this.btnHelp.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnHelp.Location = new System.Drawing.Point(336, 228);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Orientation = QuasaVan.Tools.Orientation.Horizontal;
			this.btnHelp.Size = new System.Drawing.Size(80, 24);
			this.btnHelp.Style = QuasaVan.Tools.LeerButtonStyle.Command;
			this.btnHelp.TabIndex = 9;
			this.btnHelp.Text = "Help";
			this.btnHelp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnHelp.TextPadding.Bottom = 0;
			this.btnHelp.TextPadding.Left = 0;
			this.btnHelp.TextPadding.Right = 0;
			this.btnHelp.TextPadding.Top = 0;
			// 
			// groupSuggestions
			// 
			this.groupSuggestions.Controls.Add(this.btnDictionaries);
			this.groupSuggestions.Controls.Add(this.btnOptions);
			this.groupSuggestions.Controls.Add(this.listSuggest);
			this.groupSuggestions.Location = new System.Drawing.Point(4, 60);
			this.groupSuggestions.Name = "groupSuggestions";
			this.groupSuggestions.Size = new System.Drawing.Size(324, 196);
			this.groupSuggestions.TabIndex = 2;
			this.groupSuggestions.TabStop = false;
			this.groupSuggestions.Text = "Suggestions";
			// 
			// btnDictionaries
			// 
			this.btnDictionaries.AccessibleDescription = "Goodbye";
			this.btnDictionaries.AccessibleName = "Hello";
			this.btnDictionaries.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnDictionaries.BorderColor = System.Drawing.Color.Black;
			this.btnDictionaries.DisabledColor = System.Drawing.Color.FromArgb(((System.Byte)(180)), ((System.Byte)(177)), ((System.Byte)(163)));
			this.btnDictionaries.DropArrowImage = ((System.Drawing.Image)(resources.GetObject("btnDictionaries.DropArrowImage")));
			this.btnDictionaries.FlatStyle = QuasaVan.Tools.LeerFlatStyle.Default;
			this.btnDictionaries.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.btnDictionaries.HighlightColor = System.Drawing.Color.LightGray;
			this.btnDictionaries.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnDictionaries.Location = new System.Drawing.Point(108, 164);
			this.btnDictionaries.Name = "btnDictionaries";
			this.btnDictionaries.Orientation = QuasaVan.Tools.Orientation.Horizontal;
			this.btnDictionaries.Size = new System.Drawing.Size(96, 24);
			this.btnDictionaries.Style = QuasaVan.Tools.LeerButtonStyle.Command;
			this.btnDictionaries.TabIndex = 2;
			this.btnDictionaries.Text = "Dictionaries...";
			this.btnDictionaries.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnDictionaries.TextPadding.Bottom = 0;
			this.btnDictionaries.TextPadding.Left = 0;
			this.btnDictionaries.TextPadding.Right = 0;
			this.btnDictionaries.TextPadding.Top = 0;
			this.btnDictionaries.Visible = false;
			// 
			// btnOptions
			// 
			this.btnOptions.AccessibleDescription = "Goodbye";
			this.btnOptions.AccessibleName = "Hello";
			this.btnOptions.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnOptions.BorderColor = System.Drawing.Color.Black;
			this.btnOptions.DisabledColor = System.Drawing.Color.FromArgb(((System.Byte)(180)), ((System.Byte)(177)), ((System.Byte)(163)));
			this.btnOptions.DropArrowImage = ((System.Drawing.Image)(resources.GetObject("btnOptions.DropArrowImage")));
			this.btnOptions.FlatStyle = QuasaVan.Tools.LeerFlatStyle.Default;
			this.btnOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.btnOptions.HighlightColor = System.Drawing.Color.LightGray;
			this.btnOptions.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnOptions.Location = new System.Drawing.Point(12, 164);
			this.btnOptions.Name = "btnOptions";
			this.btnOptions.Orientation = QuasaVan.Tools.Orientation.Horizontal;
			this.btnOptions.Size = new System.Drawing.Size(68, 24);
			this.btnOptions.Style = QuasaVan.Tools.LeerButtonStyle.Command;
			this.btnOptions.TabIndex = 1;
			this.btnOptions.Text = "Options...";
			this.btnOptions.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnOptions.TextPadding.Bottom = 0;
			this.btnOptions.TextPadding.Left = 0;
			this.btnOptions.TextPadding.Right = 0;
			this.btnOptions.TextPadding.Top = 0;
			this.btnOptions.Visible = false;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(4, 36);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(112, 20);
			this.label2.TabIndex = 14;
			this.label2.Text = "Replace with:";
			// 
			// textReplace
			// 
			this.textReplace.Location = new System.Drawing.Point(124, 32);
			this.textReplace.Name = "textReplace";
			this.textReplace.Size = new System.Drawing.Size(204, 22);
			this.textReplace.TabIndex = 1;
			this.textReplace.Text = "";
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleDescription = "Goodbye";
			this.btnCancel.AccessibleName = "Hello";
			this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnCancel.BorderColor = System.Drawing.Color.Black;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.DisabledColor = System.Drawing.Color.FromArgb(((System.Byte)(180)), ((System.Byte)(177)), ((System.Byte)(163)));
			this.btnCancel.DropArrowImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.DropArrowImage")));
			this.btnCancel.FlatStyle = QuasaVan.Tools.LeerFlatStyle.Default;
			this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
			this.btnCancel.HighlightColor = System.Drawing.Color.LightGray;
			this.btnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnCancel.Location = new System.Drawing.Point(336, 196);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Orientation = QuasaVan.Tools.Orientation.Horizontal;
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.Style = QuasaVan.Tools.LeerButtonStyle.Command;
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.btnCancel.TextPadding.Bottom = 0;
			this.btnCancel.TextPadding.Left = 0;
			this.btnCancel.TextPadding.Right = 0;
			this.btnCancel.TextPadding.Top = 0;
			// 
			// FormCorrectWord
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(428, 260);
			this.ControlBox = false;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.textReplace);
			this.Controls.Add(this.textWord);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.groupSuggestions);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.btnReplaceAll);
			this.Controls.Add(this.btnReplace);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnIgnoreAll);
			this.Controls.Add(this.btnIgnore);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormCorrectWord";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Check Word Spelling";
			this.Load += new System.EventHandler(this.formLoaded);
			this.groupSuggestions.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		private void formLoaded(object sender, System.EventArgs e)
		{
			QuasaVan.Tools.Methods.PropogateSkin(this, skin);

			if(suggestions != null && suggestions.Length > 0)
			{
				listSuggest.Items.AddRange(suggestions);
				// Selecting index 0 raises SelectedIndexChanged, so listSuggestChange overwrites
				// any caller-set ReplaceWord with the first suggestion; with null or empty
				// suggestions the caller's value stays.
				if(listSuggest.Items.Count > 0)
					listSuggest.SelectedIndex = 0;
			}
			// Selecting all lets the user's first keystroke replace the proposed text.
			textReplace.SelectAll();
			textReplace.Focus();
		}

		private void closeForm(object sender, System.EventArgs e)
		{
			// Shared by Ignore and Replace; the clicked button's DialogResult (Ignore or OK)
			// becomes the form's result.
			this.Close();
		}

		private void listSuggestChange(object sender, System.EventArgs e)
		{
			if(listSuggest.SelectedItems.Count == 1)
			{
				textReplace.Text = listSuggest.SelectedItem.ToString();
			}
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if(userLex != null)
			{
				// Stored with the Ignore action and no other word; if no user lexicon is set, the
				// word is only skipped this once.
				userLex.Add(textWord.Text, ActionCode.Ignore, "");
			}
			this.Close();
		}

		private void btnIgnoreAll_Click(object sender, System.EventArgs e)
		{
			if(tempLex != null)
			{
				tempLex.Add(textWord.Text, ActionCode.Ignore, "");
			}
			this.Close();
		}

		private void btnReplaceAll_Click(object sender, System.EventArgs e)
		{
			if(tempLex != null)
			{
				// AutoChange pairs the word with the current replacement text in the temporary
				// lexicon.
				tempLex.Add(textWord.Text, ActionCode.AutoChange, textReplace.Text);
			}
			this.Close();
		}

		private void listSuggestDblClick(object sender, System.EventArgs e)
		{
			System.Drawing.Point mpos = listSuggest.PointToClient(System.Windows.Forms.Control.MousePosition);
			int index = listSuggest.IndexFromPoint(mpos);
			// IndexFromPoint gives -1 for a double click on empty space below the items, which
			// leaves the dialog open.
			if(index >= 0)
			{
				// The click already selected the item, so textReplace holds it when the caller
				// reads ReplaceWord.
				this.DialogResult = System.Windows.Forms.DialogResult.OK;
				this.Close();
			}
		}

		[System.ComponentModel.Browsable(false)]
		public QuasaVan.Tools.LeerSkin LeerSkin
		{
			get	{	return skin;	}
			set	
			{	
				skin = value;

				// The value must be non-null because its colors and font are read at once.
				this.BackColor = skin.BackColor;
				this.Font = skin.TextFont;
				this.ForeColor = skin.TextColor;
			}
		}

		public string ReplaceWord
		{
			set	{	textReplace.Text = value;	}
			get	{	return textReplace.Text;	}
		}

		public string ErrorWord
		{
			set	{	textWord.Text = value;	}
			get	{	return textWord.Text;	}
		}

		public string[] Suggestions
		{
			set	{	suggestions = value;	}
			get	{	return suggestions;	}
		}

		public Lexicon TempLexicon
		{
			get	{	return tempLex;	}
			set	{	tempLex = value;	}
		}

		public Lexicon UserLexicon
		{
			get	{	return userLex;	}
			set	{	userLex = value;	}
		}
	}
}
