using System;
using System.Text;

namespace CalmeVik.GBMMS.Common
{
    /// <summary>
    /// Padding to a width in printed columns: an ASCII character takes one column, any other
    /// (Chinese) takes two.
    /// </summary>
    public class Tool
    {
        private static int GetWidth(char ch)
        {
            return ch > 127 ? 2 : 1;
        }

        private static int GetWidth(string text)
        {
            int width = 0;
            foreach (char ch in text)
                width += GetWidth(ch);
            return width;
        }

        public static string PadLeftString(string text, int width, char padChar)
        {
            return text.PadLeft(Math.Max(0, text.Length + width - GetWidth(text)), padChar);
        }

        public static string PadRightString(string text, int width, char padChar)
        {
            return text.PadRight(Math.Max(0, text.Length + width - GetWidth(text)), padChar);
        }

        /// <summary>
        /// Pads to exactly the width, cutting a longer text without splitting a character.
        /// </summary>
        public static string PadRightFaxed(string text, int width, char padChar)
        {
            StringBuilder cut = new StringBuilder();
            int used = 0;
            foreach (char ch in text)
            {
                if (used + GetWidth(ch) > width)
                    break;
                cut.Append(ch);
                used += GetWidth(ch);
            }
            return PadRightString(cut.ToString(), width, padChar);
        }

        public static string StrPadRight(string text, int width, char padChar)
        {
            return PadRightString(text, width, padChar);
        }
    }
}
