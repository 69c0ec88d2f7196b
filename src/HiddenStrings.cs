// The holders of the program's hidden strings. The program's string table is not part of this
// source, so each holder below only returns its number argument(s) as text; the members that use
// them fail or show that text.

/// <summary>The program's string table is not part of this source: returns the number as text.</summary>
public static class StringPool
{
    public static string Get(int id) { return id.ToString(); }

    /// <summary>The program's string table is not part of this source: returns the number as text.</summary>
    public static class Table
    {
        public static string Get(int id) { return id.ToString(); }
    }
}

/// <summary>The program's string table is not part of this source: returns the number as text.</summary>
public static class StringRes
{
    /// <summary>The program's string table is not part of this source: returns the number as text.</summary>
    public static class Table
    {
        public static string Get(int id) { return id.ToString(); }
    }
}

/// <summary>The program's string table is not part of this source: returns the number as text.</summary>
public static class StringResource
{
    public static string Get(int id) { return id.ToString(); }
}

/// <summary>The program's string table is not part of this source: returns the number as text.</summary>
public static class EncodedStrings
{
    public static string Get(int id) { return id.ToString(); }
}

/// <summary>The program's string table is not part of this source: returns the number as text.</summary>
public static class StringCipher
{
    public static string Decode(int id) { return id.ToString(); }
}

/// <summary>The program's string table is not part of this source: returns the numbers as text.</summary>
public static class StringUtils
{
    public static string getString(int id, int key) { return id + "," + key; }
}

/// <summary>The program's string table is not part of this source: returns the number as text.</summary>
public class StringDecoder
{
    public static readonly StringDecoder Instance = new StringDecoder();

    public string Decode(int id) { return id.ToString(); }
}

/// <summary>The program's string table is not part of this source: returns the number as text.</summary>
public static class StringTable
{
    public static string Get(int id) { return id.ToString(); }

    /// <summary>The program's string table is not part of this source: returns the number as text.</summary>
    public static class StringLookup
    {
        public static string hheRtKlwyHj(long id) { return id.ToString(); }

        public static string GetString(int id) { return id.ToString(); }
    }
}

/// <summary>The program's string table is not part of this source: returns its argument as it is.</summary>
public static class EncoderUtil
{
    public static string Decode(string id) { return id; }
}

/// <summary>The program's string table is not part of this source: returns its argument as it is.</summary>
public static class TransForUTF
{
    public static string DecodeString(string text) { return text; }
}

namespace B6YFPfRtS1hAsCAfxAkk
{
    /// <summary>The program's string table is not part of this source: returns the number as text.</summary>
    public static class XSaEpiRtULsnce8VTKTU
    {
        public static string hheRtKlwyHj(long id) { return id.ToString(); }
    }
}

/// <summary>The program's string table is not part of this source: returns its text as it is.</summary>
public static class LCommon
{
    public static string DecryptFString(string text, int key) { return text; }
}
