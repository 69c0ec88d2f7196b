/*
 * Extension methods that copy an object's public members by reflection and cut or pad strings to a
 * display width. The three SubStringByChar methods share one width rule: a character in the range
 * U+0391 to U+FFE5 is replaced with two letters before measuring, so it counts as width 2, and any
 * other character counts as 1. Each takes characters from the start of s while the width still
 * fits len, then pads with style until the width reaches len. They differ only in where the
 * padding goes.
 */
using System;
using System.Reflection;

public static class StringExtensions
{
    //反射
    public static T Copy<T>(this Object obj)
    {
        // Unlike DeepCloneWithOutSerialize, this keeps no table of copied objects, so an object
        // reached twice is copied twice.
        if (obj == null) return default(T);
        object retval;
        Type objType = obj.GetType();
        if (objType.IsValueType)
        {
            retval = obj;
        }
        else
        {
            retval = Activator.CreateInstance(objType);

            // GetMembers() with no flags returns public members, both instance and static.
            // Non-public fields are therefore not copied. A public static field is set through the
            // copy, which writes the shared static value.
            var ms = obj.GetType().GetMembers();
            foreach (var m in ms)
            {
                if (m.MemberType == MemberTypes.Field)
                {
                    FieldInfo f = (FieldInfo)m;
                    object field = f.GetValue(obj);
                    if (field is ICloneable)
                    {
                        f.SetValue(retval, (field as ICloneable).Clone());
                    }
                    else
                    {
                        f.SetValue(retval, Copy<object>(field));
                    }
                }
                else if (m.MemberType == MemberTypes.Property)
                {
                    PropertyInfo p = (PropertyInfo)m;
                    // Only properties with a public setter and no index parameters are copied.
                    MethodInfo setter = p.GetSetMethod(false);
                    if (setter != null && p.GetIndexParameters().Length == 0)
                    {
                        object field = p.GetValue(obj, null);
                        if (field is ICloneable)
                        {
                            p.SetValue(retval, (field as ICloneable).Clone(), null);
                        }
                        else
                        {
                            p.SetValue(retval, Copy<object>(field), null);
                        }
                    }
                }
            }
        }

        return (T)retval;
    }

    /// <summary>
    /// Removes the first copy of part from s; later copies stay.
    /// </summary>
    public static string RemoveFirst(this string s, string part)
    {
        // Ordinal comparison matches exact characters. For example, "a-b-c".RemoveFirst("-") gives
        // "ab-c", and a part that is not found returns s unchanged.
        int index = s.IndexOf(part, StringComparison.Ordinal);
        return index < 0 ? s : s.Remove(index, part.Length);
    }

    public static string SubStringByCharLeft(this string s, int len, string style = " ")
    {
        string temp = s;
        string tempstr = string.Empty;
        int index = 0;
        // Example: "ab中" with len 3. "a" and "ab" fit, but "ab中" would have width 4, so one space
        // is put in front, giving " ab" of width 3. A len of 0 or less returns the empty string.
        while (System.Text.RegularExpressions.Regex.Replace(tempstr, @"[\u0391-\uFFE5]", "aa", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Length < len)
        {
            if (index < temp.Length && (System.Text.RegularExpressions.Regex.Replace(tempstr + temp.Substring(index, 1), @"[\u0391-\uFFE5]", "aa", System.Text.RegularExpressions.RegexOptions.IgnoreCase)).Length <= len)
            {
                tempstr += temp.Substring(index, 1);
                index++;
            }
            else
            {
                // The "DKP" branch fires only when exactly 3 width units remain and style is wider
                // than that, so with the default one-space style it never fires. A style of width
                // 2 with 1 unit left is still added, so the result can end one unit over len.
                if ((System.Text.RegularExpressions.Regex.Replace(tempstr + style, @"[\u0391-\uFFE5]", "aa", System.Text.RegularExpressions.RegexOptions.IgnoreCase)).Length > len
                    && System.Text.RegularExpressions.Regex.Replace(tempstr + "DKP", @"[\u0391-\uFFE5]", "aa", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Length == len)
                {
                    tempstr = "DKP" + tempstr;
                    break;
                }
                else
                    tempstr = style + tempstr;
            }
        }

        return tempstr;
    }

    /// <summary>
    /// 根据长度截取字符串右部分
    /// </summary>
    /// <param name="s"></param>
    /// <param name="len"></param>
    /// <returns></returns>
    public static string SubStringByCharRight(this string s, int len, string style = " ")
    {
        string temp = s;
        string tempstr = string.Empty;
        int index = 0;
        // Same walk as SubStringByCharLeft, but the padding and the "DKP" marker go after the
        // taken text, so "ab中" with len 3 gives "ab ".
        while (System.Text.RegularExpressions.Regex.Replace(tempstr, @"[\u0391-\uFFE5]", "aa", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Length < len)
        {
            if (index < temp.Length && (System.Text.RegularExpressions.Regex.Replace(tempstr + temp.Substring(index, 1), @"[\u0391-\uFFE5]", "aa", System.Text.RegularExpressions.RegexOptions.IgnoreCase)).Length <= len)
            {
                tempstr = tempstr + temp.Substring(index, 1);
                index++;
            }
            else
            {
                if ((System.Text.RegularExpressions.Regex.Replace(tempstr + style, @"[\u0391-\uFFE5]", "aa", System.Text.RegularExpressions.RegexOptions.IgnoreCase)).Length > len
                    && (System.Text.RegularExpressions.Regex.Replace(tempstr + "DKP", @"[\u0391-\uFFE5]", "aa", System.Text.RegularExpressions.RegexOptions.IgnoreCase)).Length == len)
                {
                    tempstr = tempstr + "DKP";
                    break;
                }
                else
                    tempstr = tempstr + style;
            }
        }

        return tempstr;
    }

    /// <summary>
    /// 根据长度截取字符串中间部分
    /// </summary>
    /// <param name="s"></param>
    /// <param name="len"></param>
    /// <returns></returns>
    public static string SubStringByCharCenter(this string s, int len, string style = " ", int num = 1)
    {
        string temp = s;
        // Integer division: len 10 with num 3 becomes 3, and num 0 throws DivideByZeroException.
        len = len / num;
        string tempstr = string.Empty;
        // left starts true and flips after each pad, so padding alternates right then left. For
        // "ab" with len 5 the steps are "ab ", then " ab ", then " ab  ".
        bool left = true;
        int index = 0;
        while (System.Text.RegularExpressions.Regex.Replace(tempstr, @"[\u0391-\uFFE5]", "aa", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Length < len)
        {
            if (index < temp.Length && (System.Text.RegularExpressions.Regex.Replace(tempstr + temp.Substring(index, 1), @"[\u0391-\uFFE5]", "aa", System.Text.RegularExpressions.RegexOptions.IgnoreCase)).Length <= len)
            {
                tempstr = tempstr + temp.Substring(index, 1);
                index++;
            }
            else
            {

                if ((System.Text.RegularExpressions.Regex.Replace(tempstr + style, @"[\u0391-\uFFE5]", "aa", System.Text.RegularExpressions.RegexOptions.IgnoreCase)).Length > len
                    && System.Text.RegularExpressions.Regex.Replace(tempstr + "DKP", @"[\u0391-\uFFE5]", "aa", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Length == len)
                {
                    // The marker goes on the side whose turn it is, the same side the next pad
                    // would have used.
                    if (left)
                    {
                        tempstr = tempstr + "DKP";
                    }
                    else
                    {
                        tempstr = "DKP" + tempstr;
                    }
                    break;
                }
                else
                {
                    if (left)
                        tempstr = tempstr + style;
                    else
                        tempstr = style + tempstr;
                }
                left = !left;
            }
        }

        return tempstr;
    }
}
