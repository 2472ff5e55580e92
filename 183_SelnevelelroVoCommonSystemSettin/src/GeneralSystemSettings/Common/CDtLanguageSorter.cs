/*
 * Orders CIwLocaleData items by their LocaleString for non-generic sorts such as ArrayList.Sort,
 * using the current culture and ignoring case.
 */
using System;
using System.Collections;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.ViewModel;

namespace Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common
{
    /// <summary>
    /// Custom class that implements the IComparer interface.
    /// </summary>
    public class CDtLanguageSorter : IComparer
    {
        /// <summary>
        /// 文字列同士を比較して、順序を返す
        /// </summary>
        /// <param name="x">1つめのオブジェクト</param>
        /// <param name="y">2つめのオブジェクト</param>
        /// <returns>比較結果</returns>
        public int Compare(object x, object y)
        {
            CIwLocaleData val1 = x as CIwLocaleData;
            CIwLocaleData val2 = y as CIwLocaleData;
            if(val1 != null && val2 != null)
            {
                // A null LocaleString sorts after any set string. When both are null, this first
                // check still returns 1.
                if(val1.LocaleString == null)
                {
                    return 1;
                }

                if(val2.LocaleString == null)
                {
                    return -1;
                }

                string s1 = val1.LocaleString;
                string s2 = val2.LocaleString;
                // Case is ignored, so "english" and "English" compare as 0.
                return string.Compare(s1, s2, StringComparison.CurrentCultureIgnoreCase);
            }
            // If either argument is not a CIwLocaleData, including null, the pair compares as
            // equal.
            return 0;
        }
    }
}
