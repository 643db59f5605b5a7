using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WeCantSpell.Hunspell;

/// <summary>
/// The native spelling checker (8 bytes on the low heap). Its bytes hold no state: the dictionary
/// is shared by all checkers and loaded on first use.
/// </summary>
internal unsafe struct SpellingChecker
{
    public long unused;

    private static WordList dictionary;
    private static readonly Regex word = new Regex(@"\p{L}+(?:'\p{L}+)*");
    private static bool marking;

    /// <summary>The suggestions menu shown last; it is disposed when the next one is shown.</summary>
    internal static ContextMenuStrip suggestionsMenu;

    public static void* @new(uint size) { return Module1.@new(size); }
    public static SpellingChecker* construct(SpellingChecker* checker) { return checker; }
    public static void delete(void* checker, uint size) { Module1.delete(checker, size); }

    private static WordList words
    {
        get
        {
            if (dictionary == null)
            {
                dictionary = WordList.CreateFromFiles("/usr/share/hunspell/en_US.dic", "/usr/share/hunspell/en_US.aff");
            }
            return dictionary;
        }
    }

    /// <summary>The misspelled words of text at or after start.</summary>
    private static IEnumerable<Match> misspellings(string text, int start)
    {
        return word.Matches(text, start).Cast<Match>().Where(m => !words.Check(m.Value));
    }

    /// <summary>
    /// Colours the misspelled words red and the rest in the box's colour, then restores the user's
    /// selection. The selection moves it makes call back here, so those calls are ignored.
    /// </summary>
    public static void markMisspellings(SpellingChecker* checker, RichTextBox box)
    {
        if (marking)
        {
            return;
        }
        marking = true;
        try
        {
            int start = box.SelectionStart, length = box.SelectionLength;
            box.SelectAll();
            box.SelectionColor = box.ForeColor;
            foreach (Match m in misspellings(box.Text, 0))
            {
                box.Select(m.Index, m.Length);
                box.SelectionColor = Color.Red;
            }
            box.Select(start, length);
        }
        finally
        {
            marking = false;
        }
    }

    /// <summary>
    /// Shows the suggestions for the misspelled word at the point (x, y) of the box as a context
    /// menu; choosing one replaces the word.
    /// </summary>
    public static void showSuggestions(SpellingChecker* checker, RichTextBox box, int x, int y)
    {
        int index = box.GetCharIndexFromPosition(new Point(x, y));
        Match m = misspellings(box.Text, 0).FirstOrDefault(w => w.Index <= index && index <= w.Index + w.Length);
        if (m == null)
        {
            return;
        }
        if (suggestionsMenu != null)
        {
            suggestionsMenu.Dispose();
        }
        suggestionsMenu = new ContextMenuStrip();
        foreach (string suggestion in words.Suggest(m.Value))
        {
            suggestionsMenu.Items.Add(suggestion, null, (sender, e) =>
            {
                box.Select(m.Index, m.Length);
                box.SelectedText = ((ToolStripItem)sender).Text;
            });
        }
        if (suggestionsMenu.Items.Count == 0)
        {
            suggestionsMenu.Items.Add("(no suggestions)").Enabled = false;
        }
        suggestionsMenu.Show(box, new Point(x, y));
    }

    public static void spellcheck(SpellingChecker* checker, RichTextBox box)
    {
        markMisspellings(checker, box);
    }

    /// <summary>
    /// Steps through the box's misspelled words in a modal dialog. Nothing is shown when there are
    /// none.
    /// </summary>
    public static void spellcheckInteractively(SpellingChecker* checker, TextBoxBase box)
    {
        using (SpellingDialog dialog = new SpellingDialog(box))
        {
            if (dialog.next(0))
            {
                dialog.ShowDialog(box.FindForm());
            }
        }
    }

    /// <summary>
    /// The dialog that shows one misspelled word of a box at a time: Change replaces it with the
    /// word in the edit field (a suggestion, or what the user typed), Ignore leaves it, and both go
    /// on to the next; the dialog closes after the last word or on Cancel.
    /// </summary>
    internal class SpellingDialog : Form
    {
        private readonly TextBoxBase box;
        private Match current;
        private readonly Label notFound = new Label();
        internal readonly TextBox changeTo = new TextBox();
        private readonly ListBox suggestions = new ListBox();
        internal readonly Button change = new Button(), ignore = new Button(), cancel = new Button();

        public SpellingDialog(TextBoxBase box)
        {
            this.box = box;
            Text = "Check Spelling";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 160);
            notFound.SetBounds(10, 10, 190, 20);
            changeTo.SetBounds(10, 35, 190, 20);
            suggestions.SetBounds(10, 60, 190, 90);
            suggestions.SelectedIndexChanged += (sender, e) => changeTo.Text = (string)suggestions.SelectedItem;
            change.Text = "Change";
            ignore.Text = "Ignore";
            cancel.Text = "Cancel";
            change.SetBounds(210, 10, 80, 25);
            ignore.SetBounds(210, 40, 80, 25);
            cancel.SetBounds(210, 70, 80, 25);
            cancel.DialogResult = DialogResult.Cancel;
            change.Click += (sender, e) =>
            {
                box.Select(current.Index, current.Length);
                box.SelectedText = changeTo.Text;
                step(current.Index + changeTo.Text.Length);
            };
            ignore.Click += (sender, e) => step(current.Index + current.Length);
            AcceptButton = change;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { notFound, changeTo, suggestions, change, ignore, cancel });
        }

        /// <summary>Shows the first misspelled word at or after start; false when there is none.</summary>
        public bool next(int start)
        {
            current = misspellings(box.Text, start).FirstOrDefault();
            if (current == null)
            {
                return false;
            }
            box.Select(current.Index, current.Length);
            notFound.Text = "Not in dictionary: " + current.Value;
            suggestions.Items.Clear();
            suggestions.Items.AddRange(words.Suggest(current.Value).ToArray());
            changeTo.Text = suggestions.Items.Count > 0 ? (string)suggestions.Items[0] : current.Value;
            return true;
        }

        private void step(int start)
        {
            if (!next(start))
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
