/*
 * Chooses between inch and millimetre display from a resource string, and supplies the matching
 * step, decimal places and limits for a numeric edit box. It also converts between points and the
 * display unit. The constructor sets the unit once. The limits start at zero and are filled by
 * SetMinValue and SetMaxValue, which store both unit variants so that MinValue and MaxValue can
 * pick by the current unit. Display values are rounded one place finer than the box shows, and
 * conversions back to points yield integers.
 */
namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    using System;
    using System.Globalization;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Editor.Binder.Editor.Resources;
    using Selnevel.elroVo.Editor.Integrate.CommonUI;

    /// <summary>
    /// タブカスタム設定画面の数値エディットボックス入力に関する機能を提供します。
    /// </summary>
    public class CDtLengthUnitUtility
    {
        #region 定数

        /// <summary>
        ///  インチの増加値
        /// </summary>
        private const double INCREMENT_FOR_INCH = 0.01;

        /// <summary>
        /// インチのテキストボックスの小数点以下の桁数
        /// </summary>
        private const uint DECIMAL_PLACE_FOR_INCH = 2;

        /// <summary>
        /// mmの増加値
        /// </summary>
        private const double INCREMENT_FOR_MM = 0.1;

        /// <summary>
        /// mmのテキストボックスの小数点以下の桁数
        /// </summary>
        private const uint DECIMAL_PLACE_FOR_MM = 1;

        /// <summary>
        /// mm単位を表す文字列
        /// </summary>
        private const string LENGTH_UNIT_MM = "mm";

        /// <summary>
        /// インチ単位を表す文字列
        /// </summary>
        private const string LENGTH_UNIT_INCH = "inch";
        #endregion

        #region フィールド

        /// <summary>
        /// インチ単位の場合の最小値
        /// </summary>
        private double m_inchMinValue = 0;

        /// <summary>
        /// インチ単位の場合の最大値
        /// </summary>
        private double m_inchMaxValue = 0;

        /// <summary>
        /// mm単位の場合の最小値
        /// </summary>
        private double m_mmMinValue = 0;

        /// <summary>
        /// mm単位の場合の最大値
        /// </summary>
        private double m_mmMaxValue = 0;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// <see cref="CDtLengthUnitUtility"/>の新しいインスタンスを初期化します。
        /// </summary>
        private CDtLengthUnitUtility()
        {
        }

        /// <summary>
        /// <see cref="CDtLengthUnitUtility"/>の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_resourceManager">リソース管理</param>
        public CDtLengthUnitUtility(CDtResourceManager i_resourceManager)
        {
            var methodName = this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor");
            try
            {
                // The start entry is written before the null check, so a null manager is logged
                // and then rejected.
                CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", i_resourceManager);

                if (i_resourceManager == null)
                {
                    throw new ArgumentNullException("i_resourceManager");
                }

                // A resource of "inch" in any letter case selects Inch, and any other string
                // selects Mm. When the resource is missing or not a string, LengthUnit keeps the
                // enum's default value.
                string resource = i_resourceManager.FindResource("GL_UNT_0001_0001") as string;

                if (resource != null)
                {
                    if (string.Compare(LENGTH_UNIT_INCH, resource, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        this.LengthUnit = DtLengthUnit.Inch;
                    }
                    else
                    {
                        this.LengthUnit = DtLengthUnit.Mm;
                    }
                }

                // 最小、最大値
                this.m_inchMinValue = 0;
                // All limits start at zero, so MinValue and MaxValue both return 0 until the
                // setters are called.
                this.m_inchMaxValue = 0;
                this.m_mmMinValue = 0;
                this.m_mmMaxValue = 0;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }
        #endregion

        #region パブリックメソッド

        /// <summary>
        /// オブジェクトのデバッグ情報を表す文字列を返します。
        /// </summary>
        /// <returns>オブジェクトのデバッグ情報を表す文字列</returns>
        public override string ToString()
        {
            // The computed properties are read here, so the output follows the current unit.
            return CIwToStringFormatter.Format(
                 CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "LengthUnit", this.LengthUnit,
                "IncrimentValue", this.IncrimentValue,
                "DecimalPlace", this.DecimalPlace,
                "MinValue", this.MinValue,
                "MaxValue", this.MaxValue);
        }

        /// <summary>
        /// 設定に使用している単位系を取得します。
        /// </summary>
        public DtLengthUnit LengthUnit { get; private set; }

        /// <summary>
        /// 設定に使用している単位の増加値を取得します。
        /// </summary>
        public double IncrimentValue
        {
            get
            {
                // The step falls back to 1 when the unit is neither Inch nor Mm.
                double result = 1;

                if (DtLengthUnit.Inch.Equals(this.LengthUnit))
                {
                    result = INCREMENT_FOR_INCH;
                }
                else if (DtLengthUnit.Mm.Equals(this.LengthUnit))
                {
                    result = INCREMENT_FOR_MM;
                }

                return result;
            }
        }

        /// <summary>
        /// 設定に使用している単位の小数点以下の桁数を取得します。
        /// </summary>
        public uint DecimalPlace
        {
            get
            {
                // The count falls back to 0 decimal places for any other unit.
                uint result = 0;

                if (DtLengthUnit.Inch.Equals(this.LengthUnit))
                {
                    result = DECIMAL_PLACE_FOR_INCH;
                }
                else if (DtLengthUnit.Mm.Equals(this.LengthUnit))
                {
                    result = DECIMAL_PLACE_FOR_MM;
                }

                return result;
            }
        }

        /// <summary>
        /// 設定に使用している単位の最小値を取得します。
        /// </summary>
        public double MinValue
        {
            get
            {
                // Any unit other than Inch, including an unrecognised one, reads the millimetre
                // limit.
                double result = this.m_mmMinValue;

                if (this.LengthUnit.Equals(DtLengthUnit.Inch))
                {
                    result = this.m_inchMinValue;
                }

                return result;
            }
        }

        /// <summary>
        /// 設定に使用している単位の最大値を取得します。
        /// </summary>
        public double MaxValue
        {
            get
            {
                // The maximum follows the same rule as MinValue and uses the millimetre value
                // unless the unit is Inch.
                double result = this.m_mmMaxValue;

                if (this.LengthUnit.Equals(DtLengthUnit.Inch))
                {
                    result = this.m_inchMaxValue;
                }

                return result;
            }
        }

        /// <summary>
        /// 最小値を設定します。
        /// </summary>
        /// <param name="i_mmValue">最小値</param>
        /// <param name="i_inchiValue">最小値</param>
        public void SetMinValue(double i_mmValue, double i_inchiValue)
        {
            // Both unit values are stored, so a unit switch needs no conversion here. Nothing
            // checks that the minimum stays below the maximum.
            this.m_mmMinValue = i_mmValue;
            this.m_inchMinValue = i_inchiValue;
        }
        
        /// <summary>
        /// 最大値を設定します。
        /// </summary>
        /// <param name="i_mmValue">最大値</param>
        /// <param name="i_inchiValue">最大値</param>
        public void SetMaxValue(double i_mmValue, double i_inchiValue)
        {
            this.m_mmMaxValue = i_mmValue;
            this.m_inchMaxValue = i_inchiValue;
        }

        /// <summary>
        /// 値をポイントから指定した単位に変換します。
        /// </summary>
        /// <param name="i_value">値</param>
        /// <returns>指定した単位の値</returns>
        public double ConvertPointToDisplayValue(int i_value)
        {
            var methodName = this.GetType().Name + "." + CIwLogger.GetMethodName("ConvertPointToDisplayValue");

            // The unconverted value is used when the unit is neither Inch nor Mm.
            double result = (double)i_value;

            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", i_value);

                if (DtLengthUnit.Inch.Equals(this.LengthUnit))
                {
                    result = CIwUnitConverter.PtToInch(i_value);
                }
                else if (DtLengthUnit.Mm.Equals(this.LengthUnit))
                {
                    result = CIwUnitConverter.PtToMm(i_value);
                }

                // 丸め処理を行う
                result = System.Math.Round(result, Convert.ToInt32(this.DecimalPlace + 1), MidpointRounding.AwayFromZero);
            }
            finally
            {
                // The finally logs whatever result has been reached, even if the conversion
                // throws.
                CDtDefines.Logger.LogFunctionEnd(methodName, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 指定した単位の値をポイントの単位値に変換します。
        /// </summary>
        /// <param name="i_value">指定した単位の値</param>
        /// <returns>変換した値</returns>
        public int ConvertDisplayValueToPoint(double i_value)
        {
            var methodName = this.GetType().Name + "." + CIwLogger.GetMethodName("ConvertDisplayValueToPoint");

            // Convert.ToInt32 rounds to the nearest integer with ties to even (2.5 gives 2), and
            // this value is kept only for an unrecognised unit. It runs before the try, so an
            // out-of-range value throws OverflowException before the start entry is logged.
            int result = Convert.ToInt32(i_value);

            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", i_value);

                if (DtLengthUnit.Inch.Equals(this.LengthUnit))
                {
                    result = CIwUnitConverter.InchToPt(i_value);
                }
                else if (DtLengthUnit.Mm.Equals(this.LengthUnit))
                {
                    result = CIwUnitConverter.MmToPt(i_value);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName, "Return = {0}", result);
            }

            return result;
        }
        #endregion
    }
}
