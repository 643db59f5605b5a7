/*
 * Reads a screen file into a zeroed native ScreenTemplate, with each item's lines and names kept
 * apart, then opens that template as a view through a view manager and runs it. read must come
 * before open, because open uses the template and the per-item lines it fills in. answer is
 * installed as the application callback. It serves lines and names by item index, which is the
 * same number open passes to NWFViewGetItem as the item id. Exit codes are 2 for a wrong argument
 * count, 1 for a malformed file, and otherwise whatever NWFViewRun returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// The start: NWF.exe &lt;screen file&gt; builds the file's window through the view manager, adds
/// the File and Edit menus, shows it and prints one line per event until the window closes.
/// </summary>
internal static unsafe class Program
{
    /// <summary>
    /// Edit commands get ids 5101 plus their index, so Undo is 5101 and Check Spelling is 5107,
    /// matching the cases in answer.
    /// </summary>
    private const int FileMenu = 5000, Quit = 5001, EditMenu = 5100;
    /// <summary>
    /// The order fixes each command's id, and the last entry gets a separator placed above it.
    /// </summary>
    private static readonly string[] editCommands = { "Undo", "Cut", "Copy", "Paste", "Clear", "Select All", "Check Spelling" };

    [STAThread]
    private static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: NWF.exe <screen file>");
            return 2;
        }
        ScreenFile screen;
        try
        {
            screen = ScreenFile.read(File.ReadAllLines(args[0]));
        }
        catch (FormatException e)
        {
            Console.Error.WriteLine(args[0] + ": " + e.Message);
            return 1;
        }
        // Installed before open, so notifications raised while the view is built and its lines are
        // appended already reach answer.
        NWFMapFromCDefinitions.application = screen.answer;
        NWFView* view = screen.open();
        Module1.NWFViewShow(view, true);
        return Module1.NWFViewRun(view);
    }

    /// <summary>
    /// A screen file: one window line, then one item line per item. Each line holds key=value
    /// pairs; keys are ScreenTemplate and ScreenTemplateItem field names (nested ones dotted), plus
    /// lines= and names= for what the application gives an item. A value may be quoted, and \n,
    /// \r, \t, \" and \\ stand for themselves.
    /// </summary>
    internal class ScreenFile
    {
        /// <summary>
        /// Allocated with calloc, so any field the file leaves unset stays zero.
        /// </summary>
        internal ScreenTemplate* template;
        /// <summary>
        /// Both lists get one entry per item line, in file order and null where the line has no
        /// lines= or names= pair, so index i always belongs to item i.
        /// </summary>
        private readonly List<string[]> itemLines = new List<string[]>();
        private readonly List<string[]> itemNames = new List<string[]>();

        public static ScreenFile read(string[] text)
        {
            ScreenFile screen = new ScreenFile();
            List<List<KeyValuePair<string, string>>> items = new List<List<KeyValuePair<string, string>>>();
            List<int> itemLineNumbers = new List<int>();
            screen.template = (ScreenTemplate*)Module1.calloc(1, (uint)sizeof(ScreenTemplate));
            bool windowSeen = false;
            for (int n = 0; n < text.Length; n++)
            {
                // Blank and # lines are skipped, but n still counts raw lines, so error messages
                // cite the line number in the file.
                string line = text[n].Trim();
                if (line.Length == 0 || line[0] == '#')
                {
                    continue;
                }
                List<string> words = split(line, n + 1);
                List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
                for (int i = 1; i < words.Count; i++)
                {
                    int equals = words[i].IndexOf('=');
                    // A result of 0 or less rejects both a word with no '=' and an empty key such
                    // as "=5"; an empty value such as "text=" is allowed.
                    if (equals <= 0)
                    {
                        throw new FormatException("line " + (n + 1) + ": expected key=value, found " + words[i]);
                    }
                    pairs.Add(new KeyValuePair<string, string>(words[i].Substring(0, equals), words[i].Substring(equals + 1)));
                }
                // Only the first window line is accepted, and only before any item; a window line
                // that comes later is an error. A file with no window line at all leaves the
                // template zeroed.
                if (words[0] == "window" && !windowSeen && items.Count == 0)
                {
                    windowSeen = true;
                    foreach (KeyValuePair<string, string> pair in pairs)
                    {
                        set((byte*)screen.template, typeof(ScreenTemplate), pair.Key, pair.Value, n + 1);
                    }
                }
                else if (words[0] == "item")
                {
                    // Item pairs are stored rather than applied, because the item array cannot be
                    // allocated until the item count is known.
                    items.Add(pairs);
                    itemLineNumbers.Add(n + 1);
                }
                else
                {
                    throw new FormatException("line " + (n + 1) + ": expected one window line, then item lines");
                }
            }
            int size = sizeof(ScreenTemplateItem);
            // Math.Max makes a file with no items still allocate one block, while last stays equal
            // to first, so the vector is empty.
            byte* first = (byte*)Module1.calloc((uint)Math.Max(items.Count, 1), (uint)size);
            screen.template->items.first = (int)first;
            // Three items give last = end = first + 3 × 1452 = first + 4356.
            screen.template->items.last = screen.template->items.end = (int)(first + items.Count * size);
            screen.template->itemCount = (short)items.Count;
            for (int i = 0; i < items.Count; i++)
            {
                string[] lines = null, names = null;
                foreach (KeyValuePair<string, string> pair in items[i])
                {
                    if (pair.Key == "lines")
                    {
                        // "a|b|c" gives three lines. Pairs are applied in file order, so a
                        // repeated key overwrites the earlier one.
                        lines = pair.Value.Split('|');
                    }
                    else if (pair.Key == "names")
                    {
                        names = pair.Value.Split('|');
                    }
                    else if (pair.Key == "type")
                    {
                        EScreenItemType type;
                        // TryParse ignores case and also accepts numerals; IsDefined then rejects
                        // numbers with no member, such as 23.
                        if (!Enum.TryParse(pair.Value, true, out type) || !Enum.IsDefined(typeof(EScreenItemType), type))
                        {
                            throw new FormatException("line " + itemLineNumbers[i] + ": unknown item type " + pair.Value);
                        }
                        ((ScreenTemplateItem*)(first + i * size))->type = (int)type;
                    }
                    else
                    {
                        set(first + i * size, typeof(ScreenTemplateItem), pair.Key, pair.Value, itemLineNumbers[i]);
                    }
                }
                screen.itemLines.Add(lines);
                screen.itemNames.Add(names);
            }
            return screen;
        }

        /// <summary>Builds the view through a view manager, adds the menus and appends each item's lines.</summary>
        public NWFView* open()
        {
            NWFViewManager* manager = (NWFViewManager*)Module1.calloc(1, (uint)sizeof(NWFViewManager));
            manager->builder = (int)Module1.@new(1);
            short error = 0;
            // The created View is pushed onto the manager's view stack and then read as an
            // NWFView, whose View base sits at offset 0.
            View* created = Module1.NWFViewManagerCreateView(manager, template, &error);
            Module1.ViewVectorPushBack(&manager->views, &created);
            NWFView* view = (NWFView*)created;
            // Two scratch strings are reused for every native string. Each call consumes its text
            // before the next assign overwrites it.
            std.wstring* text = (std.wstring*)Module1.calloc(2, (uint)sizeof(std.wstring));
            Module1.NWFViewAddMenu(view, native(text, "File"), FileMenu);
            Module1.NWFViewAddMenuItem(view, FileMenu, native(text, "Quit"), Quit);
            Module1.NWFViewAddMenu(view, native(text, "Edit"), EditMenu);
            for (int i = 0; i < editCommands.Length; i++)
            {
                // Placing the separator before the last command sets Check Spelling apart from the
                // editing commands.
                if (i == editCommands.Length - 1)
                {
                    Module1.NWFViewAddMenuSeparator(view, EditMenu);
                }
                Module1.NWFViewAddMenuItem(view, EditMenu, native(text, editCommands[i]), 5101 + i);
            }
            for (int id = 0; id < itemLines.Count; id++)
            {
                if (itemLines[id] != null)
                {
                    // The list index serves as the item id, matching the way answer looks up
                    // lines.
                    appendLines(Module1.NWFViewGetItem(view, id), itemLines[id], text);
                }
            }
            Module1.TidyWideString(text);
            Module1.TidyWideString(text + 1);
            return view;
        }

        /// <summary>Gives an item its lines the way the application would for its kind.</summary>
        private static void appendLines(NWFViewItem item, string[] lines, std.wstring* text)
        {
            // The fraction list needs two strings at once; passing text for both would make them
            // the same string.
            std.wstring* second = text + 1;
            if (item is NWFGuidebookItem)
            {
                // Each line is split at its first '=' into topic name and content; "Intro" with no
                // '=' gets empty content. The vector is not freed, because the item keeps the
                // pointer in helpTopics and reads content from it when a topic opens.
                std.tab_info_vector* topics = (std.tab_info_vector*)Module1.calloc(1, (uint)sizeof(std.tab_info_vector));
                GuidebookTabControlCreationInfo* info = (GuidebookTabControlCreationInfo*)Module1.calloc((uint)lines.Length, (uint)sizeof(GuidebookTabControlCreationInfo));
                topics->first = (int)info;
                topics->last = topics->end = (int)(info + lines.Length);
                for (int i = 0; i < lines.Length; i++)
                {
                    int equals = lines[i].IndexOf('=');
                    native(&info[i].name, equals < 0 ? lines[i] : lines[i].Substring(0, equals));
                    native(&info[i].content, equals < 0 ? "" : lines[i].Substring(equals + 1));
                }
                item.setGuideHelpTabContent(topics);
                return;
            }
            if (item is NWFPaigeItem)
            {
                // Paige items get all their lines at once, joined by newlines into a single
                // string.
                item.setPML(native(text, string.Join("\n", lines)), false);
                return;
            }
            if (item is NWFPaigeTextItem)
            {
                item.setScreenField(native(text, string.Join("\n", lines)));
                return;
            }
            if (item is NWFComboBoxItem || item is NWFPopupMenuItem)
            {
                // Combo boxes and popup menus get nothing here; answer hands the same lines to a
                // dropdown request.
                return;
            }
            foreach (string line in lines)
            {
                // "Apples=3" gives text Apples and number 3. Without '=' the checklist number
                // defaults to 0 and the add-list number to -1. int.Parse throws on a non-number
                // here.
                string[] parts = line.Split('=');
                if (item is NWFChecklistItem)
                {
                    ((NWFChecklistItem)item).appendLine(native(text, parts[0]), parts.Length > 1 ? int.Parse(parts[1]) : 0);
                }
                else if (item is NWFAddListItem)
                {
                    ((NWFAddListItem)item).appendLine(native(text, parts[0]), parts.Length > 1 ? int.Parse(parts[1]) : -1);
                }
                else if (item is NWFDocChoicesItem)
                {
                    item.appendDocChoicesLine(native(text, parts[0]), 0, 0);
                }
                else if (item is NWFFractionListItem)
                {
                    // "1 cup=1/2" puts the text in the first scratch string and the fraction in
                    // the second.
                    item.appendFractionListLine(native(text, parts[0]), native(second, parts.Length > 1 ? parts[1] : ""), -1);
                }
                else if (item is NWFSelectListItem && line.Contains(";"))
                {
                    // A line such as "a;b;c" becomes three cells, each copied into a freshly
                    // allocated wstring array.
                    string[] columns = line.Split(';');
                    std.wstring* cells = (std.wstring*)Module1.calloc((uint)columns.Length, (uint)sizeof(std.wstring));
                    for (int c = 0; c < columns.Length; c++)
                    {
                        native(cells + c, columns[c]);
                    }
                    item.appendColumnarLine(cells, columns.Length, -1);
                }
                else
                {
                    item.appendLine(native(text, line));
                }
            }
        }

        /// <summary>Prints each event; answers drop-down and name requests with the item's lines and
        /// names; carries out File > Quit and sends Edit commands to the current item.</summary>
        public string[] answer(NWFView* view, string what, int id, string detail)
        {
            // Drop-down and name requests are answered without printing anything; an id past the
            // file's items gets null.
            if (what == "dropdown")
            {
                return id < itemLines.Count ? itemLines[id] : null;
            }
            if (what == "names")
            {
                return id < itemNames.Count ? itemNames[id] : null;
            }
            // Prints what, then the detail if any, then the id, for example "selected Red 2" or
            // "changed 3".
            Console.WriteLine(what + (detail != null ? " " + detail : "") + " " + id);
            if (what == "menu")
            {
                NWFViewItem current = Module1.NWFViewGetCurrentItem(view);
                switch (id)
                {
                    // Closing the view is what lets NWFViewRun return and Main exit.
                    case Quit: Module1.NWFViewClose(view); break;
                    case 5101: current.undo(); break;
                    case 5102: current.cut(); break;
                    case 5103: current.copy(); break;
                    case 5104: current.paste(); break;
                    case 5105: current.clear(); break;
                    case 5106: current.selectAll(); break;
                    case 5107: Module1.NWFViewSpellcheckItemInteractively(view, current.getItemID()); break;
                }
            }
            return null;
        }

        private static std.wstring* native(std.wstring* s, string text)
        {
            StringConverter.assign(s, text);
            return s;
        }

        /// <summary>Sets the field named key (dotted for nested fields) of the struct at p.</summary>
        private static void set(byte* p, Type type, string key, string value, int lineNumber)
        {
            // Each dotted segment adds that field's offset, so "legacyPrompt.field.fontPointSize"
            // lands at 400 + 0 + 24 = 424.
            foreach (string name in key.Split('.'))
            {
                System.Reflection.FieldInfo field = type.GetField(name);
                // Only public instance fields are found; an unknown segment is reported with the
                // whole key.
                if (field == null || field.IsStatic)
                {
                    throw new FormatException("line " + lineNumber + ": unknown key " + key);
                }
                p += (int)Marshal.OffsetOf(type, name);
                type = field.FieldType;
            }
            try
            {
                if (type == typeof(std.wstring))
                {
                    native((std.wstring*)p, value);
                }
                else if (type == typeof(tagRECT))
                {
                    // A rect is written as four comma-separated numbers, for example
                    // "10,20,110,40". Fewer than four raise IndexOutOfRangeException, which is
                    // reported below as a bad value.
                    string[] r = value.Split(',');
                    ((tagRECT*)p)->left = number(r[0]);
                    ((tagRECT*)p)->top = number(r[1]);
                    ((tagRECT*)p)->right = number(r[2]);
                    ((tagRECT*)p)->bottom = number(r[3]);
                }
                else if (type == typeof(float))
                {
                    *(float*)p = float.Parse(value, CultureInfo.InvariantCulture);
                }
                else if (type == typeof(bool))
                {
                    *(bool*)p = bool.Parse(value);
                }
                else if (type == typeof(short))
                {
                    *(short*)p = checked((short)number(value));
                }
                else if (type == typeof(int) || type == typeof(uint))
                {
                    *(int*)p = number(value);
                }
                else
                {
                    // A key that stops at a struct, such as "legacyPrompt" on its own, is
                    // rejected.
                    throw new FormatException();
                }
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException)
            {
                // Every parse, range and count failure becomes a single message giving the line,
                // the key and the value.
                throw new FormatException("line " + lineNumber + ": bad value for " + key + ": " + value);
            }
        }

        private static int number(string value)
        {
            // Only lowercase "0x" means hex. "0xFF" is 255 and "0xFFFFFFFF" is -1, which is how
            // uint values above int.MaxValue must be written.
            return value.StartsWith("0x") ? int.Parse(value.Substring(2), NumberStyles.HexNumber) : int.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>Splits a line into words at spaces outside quotes, unescaping as it goes.</summary>
        private static List<string> split(string line, int lineNumber)
        {
            List<string> words = new List<string>();
            StringBuilder word = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                // \n, \r and \t become control characters, and any other escaped character is kept
                // as written, so \" adds a quote without toggling quoting. A backslash at the end
                // of the line is kept as is.
                if (c == '\\' && i + 1 < line.Length)
                {
                    char e = line[++i];
                    word.Append(e == 'n' ? '\n' : e == 'r' ? '\r' : e == 't' ? '\t' : e);
                }
                else if (c == '"')
                {
                    // Quotes are dropped and can sit mid-word, so title="My window" yields the
                    // single word title=My window.
                    quoted = !quoted;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    // Runs of spaces yield no empty words, because a word is emitted only when it
                    // has characters.
                    if (word.Length > 0)
                    {
                        words.Add(word.ToString());
                        word.Clear();
                    }
                }
                else
                {
                    word.Append(c);
                }
            }
            if (quoted)
            {
                throw new FormatException("line " + lineNumber + ": unterminated quote");
            }
            // The last word is always added, so words[0] exists for every line that read looks at.
            words.Add(word.ToString());
            return words;
        }
    }
}
