using System;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;


namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// 浮動小数点情報の座標（型：IW_DALVINIA_FIXED、左：Left、上：Top、右：Right、下：Bottom）をあらわします
    /// </summary>
    public partial class CIwDALVINIAFixedRect
    {
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");
        /// <summary>
        /// Edges in IW_DALVINIA_FIXED form. The setters store any value, so Left need not be less than
        /// Right, and Top need not be less than Bottom.
        /// </summary>
        private IW_DALVINIA_FIXED m_fxLeft;
        private IW_DALVINIA_FIXED m_fxTop;
        private IW_DALVINIA_FIXED m_fxRight;
        private IW_DALVINIA_FIXED m_fxBottom;

        /// <summary>
        ///  UnManged領域のIW_DALVINIA_FIXED_RECT情報を設定して、CIwDALVINIAFixedRectクラスを初期化する
        /// </summary>
        /// <param name="i_unmanagedDALVINIAFixedRect">IW_DALVINIA_FIXED_RECT情報</param>
        public unsafe CIwDALVINIAFixedRect(IW_DALVINIA_FIXED_RECT* i_unmanagedDALVINIAFixedRect)
        {
            string methodname = null;
            Exception logException = null;
            CIwMarshalException marshalException = null;

            methodname = "CIwDALVINIAFixedRect";

            try
            {
                // The pointer is logged as an IntPtr, so the log shows the address, not the
                // rectangle's values.
                s_logger.LogFunctionStart("CIwDALVINIAFixedRect." + methodname, "Argument1 = {0}", new object[] { new IntPtr(i_unmanagedDALVINIAFixedRect) });
                FromUnmanaged(i_unmanagedDALVINIAFixedRect);
            }
            catch (CIwMarshalException unmarshalException)
            {
                // CIwMarshalException must be caught before Exception, because the reverse order
                // does not compile. Both handlers rethrow the same object, so callers see the
                // original exception type.
                marshalException = unmarshalException;
                throw marshalException;
            }
            catch (Exception exception)
            {
                logException = exception;
                throw logException;
            }
            finally
            {
                // Runs on success and on failure, so every start entry gets a matching end entry.
                s_logger.LogFunctionEnd("CIwDALVINIAFixedRect." + methodname);
            }
        }

        /// <summary>
        /// CIwDALVINIAFixedRectクラスを初期化する
        /// </summary>        
        public CIwDALVINIAFixedRect()
        {
            string methodname = null;

            methodname = "CIwDALVINIAFixedRect";
            // All four edges keep the default value of IW_DALVINIA_FIXED.
            s_logger.LogFunctionStart("CIwDALVINIAFixedRect." + methodname);
            s_logger.LogFunctionEnd("CIwDALVINIAFixedRect." + methodname);
        }

        /// <summary>
        /// 現在の CIwDALVINIAFixedRect オブジェクトの値を文字列にして返します
        /// </summary>
        /// <returns>現在の CIwDALVINIAFixedRect オブジェクトの値を文字列</returns>
        public override string ToString()
        {
            return string.Format(
                CultureInfo.CurrentCulture,
                "Left: {0} Top: {1} Right: {2} Bottom: {3}",
                new object[4] { m_fxLeft, m_fxTop, m_fxRight, m_fxBottom });
        }

        /// <summary>
        /// Leftを設定/取得する
        /// </summary>
        /// <value>Left</value>
        public IW_DALVINIA_FIXED Left
        {
            get { return m_fxLeft; }
            set { m_fxLeft = value; }
        }

        /// <summary>
        /// Topを設定/取得する
        /// </summary>
        /// <value>Top</value>
        public IW_DALVINIA_FIXED Top
        {
            get { return m_fxTop; }
            set { m_fxTop = value; }
        }

        /// <summary>
        /// Rightを設定/取得する
        /// </summary>
        /// <value>Right</value>
        public IW_DALVINIA_FIXED Right
        {
            get { return m_fxRight; }
            set { m_fxRight = value; }
        }

        /// <summary>
        /// Bottomを設定/取得する
        /// </summary>
        /// <value>Bottom</value>
        public IW_DALVINIA_FIXED Bottom
        {
            get { return m_fxBottom; }
            set { m_fxBottom = value; }
        }
    }
}
