/*
 * Spells a decimal amount in Chinese numerals for voice output. The integer part is split into
 * four-digit groups from the lowest, each group is spelled with 十百千 and given its 万 or 亿 suffix,
 * and zeros between digits or groups become a single 零; the fractional digits are then read one by
 * one.
 */
using System;
using System.Text;

namespace ZalroDex.Service
{
    /// <summary>
    /// 金额转中文读法（语音播报用），如 1203.5 转为“一千二百零三.五”
    /// </summary>
    public class NumberConvertHelper
    {
        private const string Digits = "零一二三四五六七八九";
        private static readonly string[] Units = { "", "十", "百", "千" };
        private static readonly string[] Sections = { "", "万", "亿" };
        private readonly decimal number;

        public NumberConvertHelper(decimal number)
        {
            this.number = number;
        }

        public override string ToString()
        {
            // Rounds to at most two decimals with no trailing zeros, e.g. 1203.456 gives 1203.46
            // and 5.50 gives 5.5.
            string[] parts = Math.Abs(number).ToString("0.##").Split('.');
            long integer = long.Parse(parts[0]);
            StringBuilder sb = new StringBuilder();
            if (integer == 0)
            {
                sb.Append(Digits[0]);
            }
            int lower = -1;
            // Sections has three entries, so the integer part must stay below 10^12.
            for (int section = 0; integer > 0; section++, integer /= 10000)
            {
                int value = (int)(integer % 10000);
                StringBuilder part = new StringBuilder();
                bool zero = false;
                for (int i = 0, v = value; i < 4 && v > 0; i++, v /= 10)
                {
                    int d = v % 10;
                    if (d == 0)
                    {
                        // A zero only counts when a nonzero digit already sits to its right, so
                        // 1200 gives 一千二百 and 1203 gives 一千二百零三.
                        zero = part.Length > 0;
                        continue;
                    }
                    part.Insert(0, zero ? Digits[d] + Units[i] + Digits[0] : Digits[d] + Units[i]);
                    zero = false;
                }
                if (part.Length > 0)
                {
                    // 低一节不足千（如 10005 的 0005）时补“零”
                    if (lower >= 0 && lower < 1000 && sb.Length > 0)
                    {
                        sb.Insert(0, Digits[0]);
                    }
                    sb.Insert(0, part.ToString() + Sections[section]);
                }
                lower = value;
            }
            if (parts.Length > 1)
            {
                sb.Append('.');
                foreach (char c in parts[1])
                {
                    sb.Append(Digits[c - '0']);
                }
            }
            return (number < 0 ? "负" : "") + sb.ToString();
        }
    }
}
