/// <summary>
/// Turns a native wide string into a managed one, and back.
/// </summary>
internal static class StringConverter
{
    public static unsafe string convert(std.wstring* s)
    {
        return new string(Module1.WideStringData(s), 0, (int)s->_Mysize);
    }

    /// <summary>Assigns text to a native wide string (which must lie in the low native heap).</summary>
    public static unsafe void assign(std.wstring* s, string text)
    {
        fixed (char* p = text)
        {
            Module1.AssignWideStringChars(s, p, (uint)text.Length);
        }
    }
}
