using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Converter
{
    ///<summary>
    ///<para>機 能 : BOOLEAN値を反転するコンバータクラス 
    /// </para>
    ///<para>備 考 :　
    /// .
    ///</para>
    ///</summary>
    ///<hisotory><para>履  歴:.</para></hisotory> 
    public class CDtBooleanNegativeConverter : IValueConverter
    {
        #region constructor

        /// <summary>
        /// オブジェクトの初期化を行う
        /// </summary>
        public CDtBooleanNegativeConverter()
        {
        }
        #endregion

        #region Operation from parent ojbect inheritance
        /// <summary>
        /// 機 能		: オブジェクトを文字列形式に変換します
        /// <para>備 考		: 無し
        /// </para>
        /// </summary>
        /// <returns>
        /// オブジェクトを表現する文字列
        /// </returns>
        /// <history>履  歴</history>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture,
                                 "Base: {0}",
                                 base.ToString());
        }
        #endregion

        #region  IValueConverter member

        ///<summary>
        /// <para>機 能 : 値を、source typeからtarget typeに変換する。
        /// </para>
        ///<para>備 考 : BOOLEAN値を反転して返す.
        /// </para>
        ///<param name="value">source bindingが生成する値</param>
        ///<param name="targetType">バインド ターゲットのプロパティのタイプ</param>
        ///<param name="parameter">コンバーターによって使われる Parameter</param>
        ///<param name="culture">コンバーターで使うカルチャー</param>
        ///<returns>変換された値。 メソッドが nullを返す場合、有効な変換された値は、 null です。</returns>
        ///</summary>
        /// <history>履  歴：.</history> 
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object retval = null;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}",
                                         value, targetType, parameter, culture);
                // retval stays null if reverseBoolean throws, so the end log shows null before the
                // exception propagates.
                retval = reverseBoolean(value);
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result = {0}", retval);
            }
            return retval;
        }

        ///<summary>
        /// <para>機 能 : 値を、target typeからsource typeに変換する。
        /// </para>
        ///<para>備 考 :無し
        /// </para>
        ///<param name="value">source bindingが生成する値</param>
        ///<param name="targetType">バインド ターゲットのプロパティのタイプ</param>
        ///<param name="parameter">コンバーターによって使われる Parameter</param>
        ///<param name="culture">コンバーターで使うカルチャー</param>
        ///<returns>変換された値。 メソッドが nullを返す場合、有効な変換された値は、 null です。</returns>
        ///</summary>
        /// <history>履  歴：.</history> 
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object retval = null;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}",
                                         value, targetType, parameter, culture);
                // ConvertBack also negates, because negation is its own inverse. A TwoWay binding
                // through this converter therefore writes back the original value.
                retval = reverseBoolean(value);
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Result = {0}", retval);
            }
            return retval;
        }
        #endregion

        #region private methods
        /// <summary>
        /// <para>機 能　 : 逆のBOOLEANを返します
        /// </para>
        /// <para>備 考  : なし
        /// </para>
        /// </summary>
        /// <param name="i_value">変換するBOOLEAN値</param>
        /// <returns>変換されたObjectを返します</returns>
        private static object reverseBoolean(object i_value)
        {
            // The null start value only reaches the end log when the check or negation throws.
            // Every normal path assigns either a bool or UnsetValue.
            object retVal = null;
            try
            {
                s_logger.LogLocalFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name,
                   "Argument = {0}", i_value);

                // The exact-type check accepts only a boxed bool. A bool? arrives either as a
                // boxed bool or as null, so its null case also goes to UnsetValue.
                if (i_value != null && i_value.GetType().Equals(typeof(bool)))
                {
                    retVal = !((bool)i_value);
                }
                else
                {
                    // Null and any non-bool value give UnsetValue. WPF treats this as "no value"
                    // and uses the binding's fallback or the property default instead of failing.
                    retVal = DependencyProperty.UnsetValue;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Result = {0}", retVal);
            }
            return retVal;
        }
        #endregion

        #region Member Variables
        /// <summary>
        /// ロガー：<see cref="Selnevel.iW.Common.Library.Log.CIwLogger"/>
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");
        #endregion
    }
}
