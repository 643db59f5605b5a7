using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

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

/// <summary>Raises a control's events the way Windows Forms does, through its protected On* methods.</summary>
internal static class FormsHelp
{
    public static void on(object target, string method, object e)
    {
        Type t = target.GetType();
        while (t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) == null)
            t = t.BaseType;
        t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Invoke(target, new[] { e });
    }

    /// <summary>The popup menu on screen (Mono keeps every tool strip in ToolStripManager.toolstrips).</summary>
    public static NWFContextMenuStrip openPopup()
    {
        var strips = (List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        return strips.Select(w => w.Target).OfType<NWFContextMenuStrip>().Last(m => m.Visible);
    }

    public static unsafe std.wstring* strings(params string[] texts)
    {
        std.wstring* s = (std.wstring*)Module1.calloc((uint)texts.Length, (uint)sizeof(std.wstring));
        for (int i = 0; i < texts.Length; i++)
        {
            StringConverter.assign(s + i, texts[i]);
        }
        return s;
    }

    public static unsafe int[] rect(NWFViewItem item)
    {
        tagRECT r;
        item.getRect(&r);
        return new[] { r.left, r.top, r.right, r.bottom };
    }
}
