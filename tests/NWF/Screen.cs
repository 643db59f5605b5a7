using System;
using System.IO;

/// <summary>
/// Opens a view from screen-file lines through the program's own start, and records the events
/// the program prints.
/// </summary>
internal sealed unsafe class Screen : IDisposable
{
    public readonly NWFView* view;
    private readonly StringWriter output = new StringWriter();
    private readonly TextWriter previous = Console.Out;

    public Screen(params string[] lines)
    {
        Console.SetOut(output);
        Program.ScreenFile screen = Program.ScreenFile.read(lines);
        NWFMapFromCDefinitions.application = screen.answer;
        view = screen.open();
    }

    public NWFMainForm form { get { return Module1.NWFViewGetForm(view); } }

    public NWFViewItem item(int id) { return Module1.NWFViewGetItem(view, id); }

    /// <summary>The events printed so far, one per line; reading them clears the record.</summary>
    public string events()
    {
        string text = output.ToString().Replace("\r", "");
        output.GetStringBuilder().Clear();
        return text.TrimEnd('\n');
    }

    /// <summary>Shows the window and lets it handle its pending messages.</summary>
    public void show()
    {
        Module1.NWFViewShow(view, true);
        System.Windows.Forms.Application.DoEvents();
    }

    public void Dispose()
    {
        Console.SetOut(previous);
        NWFMapFromCDefinitions.application = null;
        form.Dispose();
    }
}
