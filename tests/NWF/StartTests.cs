/*
 * Covers the program's start from three sides: NWF.exe is run under mono as a separate process
 * with a temporary screen file and its redirected output is read, the screen-file parser is called
 * directly to check its rules and error messages, and menu commands are driven in-process through
 * Screen. Process tests depend on NWF.exe sitting in the test output directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

/// <summary>The start: NWF.exe reads a screen file, runs its window and prints its events.</summary>
public unsafe class StartTests
{
    private static Process start(string screenFile)
    {
        // Each call writes the screen text to a new temporary file whose path becomes the
        // program's one argument.
        string file = Path.GetTempFileName();
        File.WriteAllText(file, screenFile);
        ProcessStartInfo info = new ProcessStartInfo("mono", "NWF.exe " + file);
        // Redirecting standard output and error requires UseShellExecute to be false.
        info.UseShellExecute = false;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        // The test output directory holds NWF.exe, so the relative name in the arguments resolves
        // there.
        info.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
        return Process.Start(info);
    }

    [Fact]
    public void ProgramShowsTheScreenFileAndPrintsItsEvents()
    {
        using (Process p = start("window kind=0 title=Start width=300 height=200\n"
            + "item type=9 name=field rect=10,10,200,30 itemData=hi flags=4096\n"))
        {
            // The item with flag 4096 takes the initial focus, so "entered 0" is the first line
            // printed; the window keeps running, hence the Kill.
            string first = p.StandardOutput.ReadLine();
            p.Kill();
            Assert.Equal("entered 0", first);
        }
    }

    [Fact]
    public void ProgramRefusesAnUnreadableLineByNumber()
    {
        using (Process p = start("window kind=0\n\nitem type=NoSuchType rect=0,0,1,1\n"))
        {
            // Reading error to the end before waiting avoids blocking on a full pipe.
            string error = p.StandardError.ReadToEnd();
            p.WaitForExit();
            Assert.Equal(1, p.ExitCode);
            Assert.Contains("line 3: unknown item type NoSuchType", error);
        }
    }

    [Fact]
    public void ScreenFileRulesAreKeptLineByLine()
    {
        // Parser errors carry the 1-based number of the offending line.
        Assert.Contains("line 2: unknown key colour",
            Assert.Throws<FormatException>(() => Program.ScreenFile.read(new[] { "window", "item type=2 colour=red" })).Message);
        Assert.Contains("line 1: bad value for width",
            Assert.Throws<FormatException>(() => Program.ScreenFile.read(new[] { "window width=wide" })).Message);
        Assert.Contains("line 2: unterminated quote",
            Assert.Throws<FormatException>(() => Program.ScreenFile.read(new[] { "window", "item mText=\"open" })).Message);
        Assert.Contains("line 2: expected one window line",
            Assert.Throws<FormatException>(() => Program.ScreenFile.read(new[] { "item type=2", "window" })).Message);
        // One valid file shows '#' lines skipped, quoted values with spaces, hex numbers (0x20 is
        // 32), a type given by constant name (here 12), dotted keys reaching nested fields, and
        // the escapes \n and \\ in values.
        Program.ScreenFile screen = Program.ScreenFile.read(new[] {
            "# comment", "window title=\"Two words\" height=0x20",
            "item type=NWFPOPUPMENUITEM_TYPE legacyDisplayList.field.appendType=1 mText=a\\nb\\\\ rect=1,2,3,4 mChecked=true" });
        ScreenTemplateItem* item = (ScreenTemplateItem*)screen.template->items.first;
        Assert.Equal("Two words", StringConverter.convert(&screen.template->title));
        Assert.Equal(32, screen.template->height);
        Assert.Equal(1u, item->legacyDisplayList.field.appendType);
        Assert.Equal("a\nb\\", StringConverter.convert(&item->mText));
        Assert.True(item->mChecked && item->rect.bottom == 4 && item->type == 12);
    }

    [Fact]
    public void EditCommandsGoToTheCurrentItemAndQuitClosesTheWindow()
    {
        using (Screen s = new Screen("window kind=0 width=300 height=200",
            "item type=9 name=field rect=10,10,200,30 itemData=hello flags=4096"))
        {
            TextBox box = (TextBox)s.item(0).getControl();
            s.form.getMenu().getMenuStrip().Items[1].Enabled = true;
            ((ToolStripMenuItem)s.form.getMenu().getItemById(5106)).PerformClick();
            // Command 5106 selects all five characters of "hello"; command 5105 then removes them.
            Assert.Equal(5, box.SelectionLength);
            ((ToolStripMenuItem)s.form.getMenu().getItemById(5105)).PerformClick();
            Assert.Equal("", box.Text);
            // Discards the events recorded so far, so the final check starts with the quit
            // command's output.
            s.events();
            // The window is shown first so that command 5001 can be seen to hide it.
            s.show();
            ((ToolStripMenuItem)s.form.getMenu().getItemById(5001)).PerformClick();
            Assert.False(s.form.Visible);
            Assert.StartsWith("menu 5001", s.events());
        }
    }
}
