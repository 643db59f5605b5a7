/*
 * Exercises spell checking of screen items built by Screen from screen-file lines: red marking in
 * the RichTextBox behind a type 10 item, replacing a word from the suggestions menu, the
 * interactive dialog stepping through a type 9 plain field, and marking on request for a whole
 * view. A word counts as marked when selecting its range reports a red SelectionColor.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public unsafe class SpellingTests
{
    private const string Window = "window kind=0 title=\"Spelling\" width=400 height=200";

    private static bool marked(RichTextBox box, int start, int length)
    {
        // Select moves the box's caret, so any test that checks the caret or selection must read
        // it before calling this again.
        box.Select(start, length);
        return box.SelectionColor == Color.Red;
    }

    [Fact]
    public void MarksMisspelledWordsAsTheTextChangesAndKeepsTheSelection()
    {
        using (Screen s = new Screen(Window, "item type=10 name=notes rect=10,10,300,80 numLines=3"))
        {
            RichTextBox box = (RichTextBox)s.item(0).getControl();
            // Setting Text triggers checking on its own: "teh" (0..3) turns red and "the" (4..7)
            // stays unmarked.
            box.Text = "teh the";
            Assert.True(marked(box, 0, 3));
            Assert.False(marked(box, 4, 3));
            // Appending gives "teh thex", so the word at 4 is now four characters long and
            // misspelled.
            box.AppendText("x");
            // The caret stays at the end of the 8-character text with nothing selected, even
            // though re-marking had to select ranges to colour them.
            Assert.Equal(new[] { 8, 0 }, new[] { box.SelectionStart, box.SelectionLength });
            Assert.True(marked(box, 0, 3));
            Assert.True(marked(box, 4, 4));
        }
    }

    [Fact]
    public void ChosenSuggestionReplacesTheWordAtThePoint()
    {
        using (Screen s = new Screen(Window, "item type=10 name=notes rect=10,10,300,80 numLines=3 itemData=\"teh cat teh\""))
        {
            s.show();
            NWFEditWithSpellcheckItem item = (NWFEditWithSpellcheckItem)s.item(0);
            RichTextBox box = (RichTextBox)item.getControl();
            // Index 9 falls inside the second "teh" (characters 8 to 10), so the right click lands
            // on that word and not on the first one.
            Point p = box.GetPositionFromCharIndex(9);
            // The item's mouse handler is called directly with a right-button event; it fills
            // SpellingChecker.suggestionsMenu for the word under the point.
            item.mouseUp(box, new MouseEventArgs(MouseButtons.Right, 1, p.X, p.Y, 0));
            ToolStripItem first = SpellingChecker.suggestionsMenu.Items[0];
            first.PerformClick();
            // Only the word at the point is replaced, so the first "teh" survives.
            Assert.Equal("teh cat " + first.Text, box.Text);
        }
    }

    [Fact]
    public void CheckSpellingStepsThroughThePlainFieldInTheDialog()
    {
        using (Screen s = new Screen(Window, "item type=9 name=plain rect=10,10,300,30 itemData=\"teh cat sat on teh mat\""))
        {
            s.show();
            int clicks = 0;
            EventHandler click = (sender, e) =>
            {
                // The open forms are copied first so that a click closing a dialog does not change
                // the collection being walked; the first press is Ignore, every later one Change.
                foreach (SpellingChecker.SpellingDialog d in Application.OpenForms.OfType<SpellingChecker.SpellingDialog>().ToList())
                {
                    (clicks++ == 0 ? d.ignore : d.change).PerformClick();
                }
            };
            Application.Idle += click;
            try
            {
                // This call blocks while the dialog runs, so the Idle handler is what answers it.
                Module1.NWFViewSpellcheckItemInteractively(s.view, 0);
            }
            finally
            {
                // Unhooked in finally so a failed check cannot leave the handler firing in later
                // tests.
                Application.Idle -= click;
            }
            // Two presses: the first "teh" is ignored and the second changed, which gives "the
            // mat".
            Assert.Equal(2, clicks);
            Assert.Equal("teh cat sat on the mat", s.item(0).getControl().Text);
        }
    }

    [Fact]
    public void CheckingTheViewMarksItsSpellCheckFields()
    {
        using (Screen s = new Screen(Window,
            "item type=9 name=plain rect=10,10,300,30 itemData=teh",
            "item type=10 name=notes rect=10,40,300,80 itemData=\"teh cat\""))
        {
            RichTextBox box = (RichTextBox)s.item(1).getControl();
            // Building the view with itemData does not mark the text; only the view-wide call
            // does.
            Assert.False(marked(box, 0, 3));
            Module1.NWFViewSpellcheck(s.view);
            Assert.True(marked(box, 0, 3));
        }
    }
}
