/*
 * Supplies the string-cutting helper that CDtTextBoxLengthLimitBehavior uses to rewrap over-long
 * lines.
 */
using System.Collections.Generic;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Behavior.TextBoxLengthLimitBehaviorExtensions
{
    /// <summary>
    /// 入力文字数制限を行うビヘイビアの拡張クラス
    /// </summary>
    internal static class CDtTextBoxLengthLimitBehaviorExtensions
    {
        /// <summary>
        /// Cuts the string into consecutive pieces of i_maxLength characters, with a shorter last
        /// piece. The piece count is the length divided by i_maxLength, rounded up: 120 and 50 give
        /// pieces of 50, 50 and 20. An empty string yields a single empty piece, so an empty line
        /// survives a rewrap.
        /// </summary>
        internal static List<string> SubstringAtCount(this string i_target, int i_maxLength)
        {
            List<string> fixStrList = new List<string>();
            int forCount = (int)System.Math.Ceiling((double)i_target.Length / (double)i_maxLength);
            if (forCount == 0)
            {
                fixStrList.Add(string.Empty);
            }
            else
            {
                for (int i = 0; i < forCount; i++)
                {
                    int start = i_maxLength * i;
                    if (i_target.Length <= start)
                    {
                        break;
                    }
                    if (i_target.Length < (start + i_maxLength))
                    {
                        fixStrList.Add(i_target.Substring(start));
                    }
                    else
                    {
                        fixStrList.Add(i_target.Substring(start, i_maxLength));
                    }
                }
            }
            return fixStrList;
        }
    }
}
