using System;
using System.Windows.Forms;

/// <summary>
/// The native spelling checker (8 bytes on the low heap).
/// </summary>
internal unsafe struct SpellingChecker
{
    public long unused;

    public static void* @new(uint size) { return Module1.@new(size); }
    public static SpellingChecker* construct(SpellingChecker* checker) { return checker; }
    public static void delete(void* checker, uint size) { Module1.delete(checker, size); }
    public static void markMisspellings(SpellingChecker* checker, RichTextBox box) { throw new NotImplementedException(); }
    public static void showSuggestions(SpellingChecker* checker, RichTextBox box, int x, int y) { throw new NotImplementedException(); }
    public static void spellcheck(SpellingChecker* checker, RichTextBox box) { throw new NotImplementedException(); }
    public static void spellcheckInteractively(SpellingChecker* checker, TextBoxBase box) { throw new NotImplementedException(); }
}
