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

/// <summary>The program's string table is not part of this source: each constant holds the number of its name as text.</summary>
public static class ITypeConsts
{
    public static readonly string RALNENOR423 = "423";
    public static readonly string RALNENOR452 = "452";
    public static readonly string RALNENOR598 = "598";
    public static readonly string RALNENOR765 = "765";
    public static readonly string RALNENOR3243 = "3243";
    public static readonly string RALNENOR3476 = "3476";
    public static readonly string RALNENOR5634 = "5634";
    public static readonly string RALNENOR19249 = "19249";
    public static readonly string RALNENOR23435 = "23435";
    public static readonly string RALNENOR24324 = "24324";
    public static readonly string RALNENOR34234 = "34234";
    public static readonly string RALNENOR34534 = "34534";
    public static readonly string RALNENOR35243 = "35243";
    public static readonly string RALNENOR35424 = "35424";
    public static readonly string RALNENOR46436 = "46436";
    public static readonly string RALNENOR48763 = "48763";
    public static readonly string RALNENOR54375 = "54375";
    public static readonly string RALNENOR54534 = "54534";
    public static readonly string RALNENOR56357 = "56357";
    public static readonly string RALNENOR57346 = "57346";
    public static readonly string RALNENOR65321 = "65321";
    public static readonly string RALNENOR76354 = "76354";
    public static readonly string RALNENOR87452 = "87452";
    public static readonly string RALNENOR123144 = "123144";
    public static readonly string RALNENOR223432 = "223432";
    public static readonly string RALNENOR234226 = "234226";
    public static readonly string RALNENOR234234 = "234234";
    public static readonly string RALNENOR243543 = "243543";
    public static readonly string RALNENOR324234 = "324234";
    public static readonly string RALNENOR324438 = "324438";
    public static readonly string RALNENOR324534 = "324534";
    public static readonly string RALNENOR345634 = "345634";
    public static readonly string RALNENOR352232 = "352232";
    public static readonly string RALNENOR364647 = "364647";
    public static readonly string RALNENOR365563 = "365563";
    public static readonly string RALNENOR435325 = "435325";
    public static readonly string RALNENOR435345 = "435345";
    public static readonly string RALNENOR435354 = "435354";
    public static readonly string RALNENOR435643 = "435643";
    public static readonly string RALNENOR436436 = "436436";
    public static readonly string RALNENOR453934 = "453934";
    public static readonly string RALNENOR535325 = "535325";
    public static readonly string RALNENOR535345 = "535345";
    public static readonly string RALNENOR543243 = "543243";
    public static readonly string RALNENOR546436 = "546436";
    public static readonly string RALNENOR546546 = "546546";
    public static readonly string RALNENOR546572 = "546572";
    public static readonly string RALNENOR565467 = "565467";
    public static readonly string RALNENOR654534 = "654534";
    public static readonly string RALNENOR657547 = "657547";
    public static readonly string RALNENOR657745 = "657745";
    public static readonly string RALNENOR756765 = "756765";
    public static readonly string RALNENOR852187 = "852187";
    public static readonly string RALNENOR1243234 = "1243234";
    public static readonly string RALNENOR3254765 = "3254765";
    public static readonly string RALNENOR3432543 = "3432543";
    public static readonly string RALNENOR5436424 = "5436424";
    public static readonly string RALNENOR5765517 = "5765517";
    public static readonly string RALNENOR5892535 = "5892535";
    public static readonly string RALNENOR6542543 = "6542543";
    public static readonly string RALNENOR8654375 = "8654375";
    public static readonly string RALNENOR12312342 = "12312342";
    public static readonly string RALNENOR32748234 = "32748234";
    public static readonly string RALNENOR43245345 = "43245345";
    public static readonly string RALNENOR52343534 = "52343534";
    public static readonly string RALNENOR65436547 = "65436547";
}

/// <summary>The program's string table is not part of this source: returns its argument as it is.</summary>
public static class WWhpX6ilD2HmLwF5wa2
{
    public static string SrphmQQAaHG(string id) { return id; }
}

/// <summary>The program's string table is not part of this source: returns the number as text.</summary>
public static class Brivizo2
{
    public static string Char(int id) { return id.ToString(); }

    public static int ToInt(this int id) { return id; }
}

/// <summary>The program's string table is not part of this source: returns its argument as it is.</summary>
public static class ValueTools
{
    public static string XdmpAntJtbDmHal64Da(string id) { return id; }
}

/// <summary>The program's string table is not part of this source: each constant holds the number of its name as text.</summary>
public static class Conf
{
    public static readonly string Conf8 = "8";
    public static readonly string Conf29 = "29";
}

/// <summary>The program's string table is not part of this source: each constant holds the number of its name as text.</summary>
public static class Conf65
{
    public static readonly string Conf22 = "22";
    public static readonly string Conf111 = "111";
}
