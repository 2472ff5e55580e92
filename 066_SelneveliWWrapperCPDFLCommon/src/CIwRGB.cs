using System;
using Selnevel.iW.Common.Library.Log;
using System.Globalization;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// RGBカラーの情報をあらわします
    /// </summary>
    public partial class CIwRGB
    {
        /// <summary>
        /// Channel values in IW_DALVINIA_FIXED form. The setters store any value without a range check.
        /// </summary>
        private IW_DALVINIA_FIXED m_flR;
        private IW_DALVINIA_FIXED m_flG;
        private IW_DALVINIA_FIXED m_flB;

        /// <summary>
        /// Rを設定/取得する
        /// </summary>
        /// <value>R</value>
        public IW_DALVINIA_FIXED R
        {
            get { return m_flR; }
            set { m_flR = value; }
        }

        /// <summary>
        /// Gを設定/取得する
        /// </summary>
        /// <value>G</value>
        public IW_DALVINIA_FIXED G
        {
            get { return m_flG; }
            set { m_flG = value; }
        }

        /// <summary>
        /// Bを設定/取得する
        /// </summary>
        /// <value>B</value>
        public IW_DALVINIA_FIXED B
        {
            get { return m_flB; }
            set { m_flB = value; }
        }
        /// <summary>
        /// UnManaged領域RGBを指定して、CIwRGBクラスを初期化する
        /// </summary>
        /// <param name="i_unmanaged">UnManaged領域IW_RGB</param>
        public unsafe CIwRGB(IW_RGB* i_unmanaged)
        {
            // This constructor does no logging and no null check, unlike the logged wrappers in
            // this namespace. The pointer must be one FromUnmanaged can read.
            FromUnmanaged(i_unmanaged);
        }
        /// <summary>
        /// 現在の CIwRGB オブジェクトの値を文字列にして返します
        /// </summary>
        /// <returns>現在の CIwRGB オブジェクトの値を文字列</returns>
        public override string ToString()
        {
            // Each channel prints through its own ToString, in R, G, B order.
            String str_return = string.Format(CultureInfo.CurrentCulture, "R: {0} G: {1} B: {2}",
                                                                              this.R,
                                                                              this.G,
                                                                              this.B);
            return str_return;
        }

    }
}
