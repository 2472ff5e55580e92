using System;
using System.Globalization;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// 特定の文字列範囲をあらわします
    /// </summary>
    public class CIwCharRange
    {
        private int m_Start;
        private int m_End;

        /// <summary>
        /// Startを指定して、文字列範囲を初期化する
        /// </summary>
        /// <param name="i_Start">文字列の開始位置</param>
        /// <param name="i_End">文字列の終了位置</param>
        /// 
        public CIwCharRange(int i_Start, int i_End)
        {
            // Both positions are stored as given. Nothing checks that i_End is at least i_Start,
            // or that either one is non-negative.
            m_Start = i_Start;
            m_End = i_End;
        }

        /// <summary>
        /// 文字列範囲を初期化する
        /// </summary>
        public CIwCharRange()
        {
            // The default range is Start 0 and End -1, so End is below Start.
            m_Start = 0;
            m_End = -1;
        }

        /// <summary>
        /// 現在の CIwCharRange オブジェクトの値を文字列にして返します
        /// </summary>
        /// <returns>現在の CIwCharRange オブジェクトの値を文字列</returns>
        public override string ToString()
        {
            String result = string.Format(CultureInfo.CurrentCulture, "Start: {0} End: {1}",
                                                                     m_Start, m_End);
            return result;
        }

        /// <summary>
        /// Startを設定/取得する
        /// </summary>
        /// <value>Start</value>
        public int Start
        {
            get { return m_Start; }
            set { m_Start = value; }
        }

        /// <summary>
        /// Endを設定/取得する
        /// </summary>
        /// <value>End</value>
        public int End
        {
            get { return m_End; }
            set { m_End = value; }
        }
    }
}
