/*
 * Holds a point as two IW_DALVINIA_FIXED coordinates, X and Y. It is built either empty or from an
 * IW_DALVINIA_FIXED_POINT pointer passed to FromUnmanaged, and each constructor writes start and
 * end entries to the shared "PCM" log. CIwCharState keeps several of these for its baseline and
 * line end points, and this ToString supplies their text in CIwCharState.ToString.
 */
using System;
using Selnevel.iW.Common.Library.Log;
using System.Globalization;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// 浮動小数点情報の座標（型:IW_DALVINIA_FIXED、X軸：X、Y軸:Y）をあらわします
    /// </summary>
    public partial class CIwDALVINIAFixedPoint
    {
        /// <summary>
        /// This logger is static and shared by every point. Each construction writes two log
        /// entries.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");
        /// <summary>
        /// Coordinates are stored without checks. A default-constructed point keeps both at the
        /// default value of IW_DALVINIA_FIXED.
        /// </summary>
        private IW_DALVINIA_FIXED m_fxX;
        private IW_DALVINIA_FIXED m_fxY;

        /// <summary>
        /// UnManged領域のIW_DALVINIA_FIXED_POINT情報を設定して、CIwDALVINIAFixedPointクラスを初期化する
        /// </summary>
        /// <param name="i_unmanagedDALVINIAFixedPoint">IW_DALVINIA_FIXED_POINT情報</param>
        /// <exception cref="Selnevel.iW.Wrapper.CPDFL.Common.CIwMarshalException">CIwMarshalExceptionをスローする</exception>
        public unsafe CIwDALVINIAFixedPoint(IW_DALVINIA_FIXED_POINT* i_unmanagedDALVINIAFixedPoint)
        {
            string methodname = null;
            Exception logException = null;
            CIwMarshalException marshalException = null;

            methodname = "CIwDALVINIAFixedPoint";
            try
            {
                // The pointer is logged as its address, and the logging happens before
                // FromUnmanaged, so a failure still leaves a start entry.
                s_logger.LogFunctionStart("CIwDALVINIAFixedPoint." + methodname, "Argument1 = {0}", new object[] { new IntPtr(i_unmanagedDALVINIAFixedPoint) });
                FromUnmanaged(i_unmanagedDALVINIAFixedPoint);
            }
            catch (CIwMarshalException unmarshalException)
            {
                // Both catches rethrow the original exception object, so callers see its own type,
                // not a wrapper.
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
                // The end entry is written whether FromUnmanaged succeeds or throws.
                s_logger.LogFunctionEnd("CIwDALVINIAFixedPoint." + methodname);
            }
        }

        /// <summary>
        /// CIwDALVINIAFixedPointクラスを初期化する
        /// </summary>        
        public CIwDALVINIAFixedPoint()
        {
            string methodname = null;

            // This constructor sets no coordinates; it only logs entry and exit.
            methodname = "CIwDALVINIAFixedPoint";
            s_logger.LogFunctionStart("CIwDALVINIAFixedPoint." + methodname);
            s_logger.LogFunctionEnd("CIwDALVINIAFixedPoint." + methodname);
        }

        /// <summary>
        /// 現在の CIwDALVINIAFixedPoint オブジェクトの値を文字列にして返します
        /// </summary>
        /// <returns>現在の CIwDALVINIAFixedPoint オブジェクトの値を文字列</returns>
        public override string ToString()
        {
            // The labels are fxX and fxY, which are not the property names X and Y. Values are
            // formatted with the current culture.
            return string.Format(CultureInfo.CurrentCulture, "fxX: {0} fxY: {1}", m_fxX, m_fxY);
        }

        /// <summary>
        /// Xを設定/取得する
        /// </summary>
        /// <value>X</value>
        public IW_DALVINIA_FIXED X
        {
            // The accessors store and return the value as it is, with no conversion.
            get { return m_fxX; }
            set { m_fxX = value; }
        }

        /// <summary>
        /// Yを設定/取得する
        /// </summary>
        /// <value>Y</value>
        public IW_DALVINIA_FIXED Y
        {
            get { return m_fxY; }
            set { m_fxY = value; }
        }
    }
}
