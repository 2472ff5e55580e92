/*
 * Holds the two values every external-access controller is built with: the command-line analyzer
 * and the handler that ends the import. Derived controllers read CommandLineAnalyzer for document
 * names and paths, and they invoke TerminationExternalAccessEvent to ask their owner to shut down.
 * Both values are set once in the constructor and cannot be replaced afterwards, because their
 * setters are private.
 */
using System;
using System.Reflection;
using Selnevel.elroVo.Writer.Import.Common.Utilities;

namespace Selnevel.elroVo.Writer.Import.Common.CommonClasses
{
    /// <summary>
    /// 外部連携のコントローラクラスの基底クラス
    /// </summary>
    public class CDtExternalAccessControllerBase
    {
        #region Property

        /// <summary>
        /// コマンドラインアナライザ
        /// </summary>
        public CDtCommandLineAnalyzer CommandLineAnalyzer
        {
            get;
            private set;
        }

        /// <summary>
        /// 外部アクセス終了イベント
        /// </summary>
        public EventHandler TerminationExternalAccessEvent
        {
            // A plain delegate property rather than an event, so derived classes invoke it
            // directly; it must not be null by the time they do.
            get;
            private set;
        }
        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_commandLineAnalyzer">コマンドラインアナライザ</param>
        /// <param name="i_terminationExternalAccessEvent">外部アクセス終了イベント</param>
        public CDtExternalAccessControllerBase(CDtCommandLineAnalyzer i_commandLineAnalyzer, EventHandler i_terminationExternalAccessEvent)
        {
            // The end log entry in the finally is written even if an assignment throws, so start
            // and end entries always pair.
            try
            {
                //開始ログ出力
                CDtLoggerUtilies.s_Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_commandLineAnalyzer, i_terminationExternalAccessEvent);

                //コマンドラインアナライザに対して引数を設定する
                this.CommandLineAnalyzer = i_commandLineAnalyzer;

                //外部アクセス終了イベントに対して引数を設定する
                this.TerminationExternalAccessEvent = i_terminationExternalAccessEvent;
            }
            finally
            {
                //終了ログ出力
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion
    }
}
