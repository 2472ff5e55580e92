/*
 * Holds the settings for calling a callback from plug-in code: an int Interval and a pointer-sized
 * data value. One constructor fills them from an IW_CALLBACK_FUNC_INFO block through FromUnmanaged
 * and writes start and end entries to the shared "PCM" logger around that work. The other
 * constructor builds an empty instance and writes only those two log entries. ToString prints both
 * values.
 */
using System;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// Plugin内部でコールバック関数を呼び出す情報をあらわします
    /// </summary>
    public partial class CIwCallBackFuncInfo
    {
        /// <summary>
        /// This logger is static, so every instance shares it, and each constructor writes one
        /// start entry and one end entry to it.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");
        private int _interval;
        /// <summary>
        /// Stored as a raw address. This class neither allocates nor frees what it points to, and
        /// ToString prints the address as a number.
        /// </summary>
        private IntPtr _dataForCallBackFunction;

        /// <summary>
        ///  UnManged領域のIW_CALLBACK_FUNC_INFO情報を設定して、CIwCallBackFuncInfoクラスを初期化する
        /// </summary>
        /// <param name="i_unmanagedCallBackFuncInfo">IW_CALLBACK_FUNC_INFO情報</param>
        public unsafe CIwCallBackFuncInfo(IW_CALLBACK_FUNC_INFO* i_unmanagedCallBackFuncInfo)
        {
            string methodname = null;
            Exception logException = null;
            CIwMarshalException marshalException = null;
            ArgumentException argumentException = null;

            methodname = "CIwCallBackFuncInfo";

            try
            {
                // The argument is logged as an IntPtr, so the log shows the address, not the
                // contents of the struct. Logging comes before FromUnmanaged, so a failure still
                // leaves a start entry, and the finally block adds the matching end entry.
                s_logger.LogFunctionStart("CIwCallBackFuncInfo." + methodname, "Argument1 = {0}", new object[] { new IntPtr(i_unmanagedCallBackFuncInfo) });
                FromUnmanaged(i_unmanagedCallBackFuncInfo);
            }
            catch (ArgumentException aExcep)
            {
                // Each catch rethrows the same exception object. The branches differ only in the
                // type they catch, so no exception is wrapped or changed in type here.
                argumentException = aExcep;
                throw argumentException;
            }
            catch (CIwMarshalException unmarshalException)
            {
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
                s_logger.LogFunctionEnd("CIwCallBackFuncInfo." + methodname);
            }
        }

        /// <summary>
        /// CIwCallBackFuncInfoクラスを初期化する
        /// </summary>
        public CIwCallBackFuncInfo()
        {
            string methodname = null;

            // The parameterless constructor leaves Interval at 0 and DataForCallBackFunction at
            // IntPtr.Zero.
            methodname = "CIwCallBackFuncInfo";
            s_logger.LogFunctionStart("CIwCallBackFuncInfo." + methodname);
            s_logger.LogFunctionEnd("CIwCallBackFuncInfo." + methodname);
        }

        /// <summary>
        /// 現在の CIwCallBackFuncInfo オブジェクトの値を文字列にして返します
        /// </summary>
        /// <returns>現在の CIwCallBackFuncInfo オブジェクトの値を文字列</returns>
        public override string ToString()
        {
            // The array order must match placeholders {0} and {1}. Interval is formatted with the
            // current culture, and the pointer prints as its numeric address.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Interval: {0} DataForCallBackFunction: {1}",
                new object[2] { _interval, _dataForCallBackFunction });
        }

        /// <summary>
        /// Intervalを設定/取得する
        /// </summary>
        /// <value>Interval</value>
        public int Interval
        {
            get { return _interval; }
            set { _interval = value; }
        }

        /// <summary>
        /// DataForCallBackFunctionを設定/取得する
        /// </summary>
        /// <value>DataForCallBackFunction</value>
        public IntPtr DataForCallBackFunction
        {
            get { return _dataForCallBackFunction; }
            set { _dataForCallBackFunction = value; }
        }
    }
}
