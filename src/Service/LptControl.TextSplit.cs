/*
 * Splits a string into lines no wider than a given number of bytes under Encoding.Default,
 * formatting each line by an alignment code through the SubStringByCharRight, SubStringByCharLeft
 * and SubStringByCharCenter extensions. Text that fits is formatted once, while longer text is cut
 * piece by piece, each piece being removed from the remaining text before the next cut.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using Lierda.WPFHelper;
using System.Management;
using Newtonsoft.Json;
using Dapper;

namespace ZalroDex.Service
{
    public partial class LptControl
    {
        private static List<string> SplitByWidth(string source, int width, int alignment)
        {
            string text = source;
            string chunk = "";
            string singleLine = "";
            // Width is counted in bytes of the default encoding, so a character that encodes to
            // several bytes takes up several columns.
            int length = Encoding.Default.GetBytes(text).Length;
            // Raising a width below 1 to 1 also keeps the division and remainder below from
            // dividing by zero.
            if (width < 1)
            {
                width = 1;
            }
            int lineCount = 1;
            // lineCount is the ceiling of length over width, so 25 bytes at width 10 gives 2 with
            // remainder 5, which makes 3 lines.
            if (length % width == 0)
            {
                lineCount = length / width;
            }
            else
            {
                lineCount = length / width + 1;
            }
            List<string> list = new List<string>();
            // Text that fits in one line yields a list with exactly one entry.
            if (length <= width)
            {
                switch (alignment)
                {
                    // Codes 0, 1 and 2 choose the Right, Left and Center calls, and any other code
                    // falls back to the Right call.
                    case 0:
                        singleLine = text.SubStringByCharRight(width, B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~-967877185 ^ 967840098));
                        // Only case 0 appends a further string when the result is still narrower
                        // than width in bytes.
                        if (Encoding.Default.GetBytes(singleLine).Length < width)
                        {
                            singleLine += B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(unchecked(1005210203 - -1317596438) ^ -1972140973);
                        }
                        list.Add(singleLine);
                        break;
                    case 1:
                        list.Add(text.SubStringByCharLeft(width, B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(853602643 ^ 853557873)));
                        break;
                    case 2:
                        list.Add(text.SubStringByCharCenter(width, B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1052746822 ^ 1052710756), 1));
                        break;
                    default:
                        list.Add(text.SubStringByCharRight(width, B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(-595522639 ^ -595478381)));
                        break;
                }
                return list;
            }
            // Runs `lineCount` times even when fewer lines remain, so later entries can come from text
            // that is already empty.
            for (int i = 0; i < lineCount; i++)
            {
                chunk = text.SubStringByCharRight(width, B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~152060431 ^ -152105262));
                // The trimmed piece is what gets removed later, so any trailing whitespace it had
                // stays at the front of the remaining text.
                chunk = chunk.TrimEnd();
                switch (alignment)
                {
                    case 0:
                        list.Add(chunk.SubStringByCharRight(width, B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(427746888 ^ 427709802)));
                        break;
                    case 1:
                        list.Add(chunk.SubStringByCharLeft(width, B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(427746888 ^ 427709802)));
                        break;
                    case 2:
                        list.Add(chunk.SubStringByCharCenter(width, B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(2034057018 ^ 2034076696), 1));
                        break;
                    default:
                        list.Add(chunk.SubStringByCharRight(width, B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(~1362267712 ^ -1362247011)));
                        break;
                }
                // An empty piece has nothing to remove, so it is skipped.
                if (chunk.Length > 0)
                {
                    // Only the leading copy of the piece is removed; repeated words further on
                    // are kept.
                    text = text.RemoveFirst(chunk);
                }
            }
            // Every pass adds one entry, so on this path the list holds exactly lineCount lines.
            return list;
        }
    }
}
