/*
 * Carries the outcome of an annotation selection: whether and how a ChangeSelected event should be
 * raised, the data that goes with it, the active and popup flags, and the target annotation ID. A
 * new instance holds the defaults for "no call". Callers then use one of the SetProperty
 * overloads. Each overload checks that the user data's runtime type fits the requested call mode
 * and only then stores all five values together. A rejected combination throws ArgumentException
 * and leaves the earlier values as they were, and the private setters mean SetProperty is the only
 * way to change values after construction.
 */
using System;
using System.Globalization;
using System.Reflection;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
#pragma warning disable SA1206

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    /// <summary>
    /// Annotation選択完了イベントの引数格納用クラス
    /// </summary>
    internal class CDtAnnotationSelectionCompletedEventArgs : EventArgs
    {
        #region メンバ変数
        /// <summary>
        /// ログファイル出力用インスタンス
        /// </summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("ANO");
        #endregion

        #region プロパティ定義
        /// <summary>
        /// ChangedSelectedイベント呼出指示
        /// </summary>
        internal DtChangeSelectedEventCallRequest ChangeSelectedEventCallRequest
        {
            get;
            private set;
        }

        /// <summary>
        /// ChangeSelectedイベント用アプリケーション定義データ
        /// </summary>
        internal object ChangeSelectedEventUserData
        {
            // Its expected type depends on ChangeSelectedEventCallRequest: null for None, a boxed
            // AnnotationTypes for Synchronous/Asynchronous, and a boxed bool for the ForThumb
            // variants, as SetProperty enforces.
            get;
            private set;
        }

        /// <summary>
        /// Active状態フラグ
        /// </summary>
        internal bool IsAnnotationActive
        {
            get;
            private set;
        }

        /// <summary>
        /// 呼び出し元がPopupかどうかのフラグ
        /// </summary>
        /// <remarks>
        /// sPDFviewerまたはThumbViewerの動作状態が取得できない場所で使用されるので、
        /// ISPopupではエディータ自身で動作状態を取得する
        /// フラグは Thumbの動作状態がnon-Activeなら null がセットされる
        /// </remarks>
        internal bool? IsPopupActive
        {
            // Three-state: true, false, or null when no state is known.
            get;
            private set;
        }

        /// <summary>
        /// 対象アノテーションのID
        /// </summary>
        /// <value>対象アノテーションのID</value>
        internal uint? TargetAnnotationID
        {
            // Null means no specific annotation is targeted; the short SetProperty overload always
            // leaves it null.
            get;
            private set;
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtAnnotationSelectionCompletedEventArgs()
        {
            // The start and end log entries are paired through try/finally so the end entry is
            // written even if an exception escapes.
            try
            {
                s_logger.LogFunctionStart(
                    this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty);

                // These defaults form the one combination SetProperty accepts for None: no call
                // request and null user data.
                this.ChangeSelectedEventCallRequest = DtChangeSelectedEventCallRequest.None;
                this.ChangeSelectedEventUserData = null;
                this.IsAnnotationActive = false;
                this.IsPopupActive = null;
                this.TargetAnnotationID = null;
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty);
            }
        }
        #endregion

        /// <summary>
        /// <see cref="System.Object.ToString"/>をオーバーライド
        /// </summary>
        /// <returns>オブジェクトデータの文字列</returns>
        public override string ToString()
        {
            // Null properties appear as empty text in the result, and the user data appears
            // through its own ToString.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0} ChangeSelectedEventCallRequest: {1} ChangeSelectedEventUserData: {2} IsAnnotationActive: {3} IsPopupActive: {4} TargetAnnotationID: {5}",
                base.ToString(),
                this.ChangeSelectedEventCallRequest,
                this.ChangeSelectedEventUserData,
                this.IsAnnotationActive,
                this.IsPopupActive,
                this.TargetAnnotationID);
        }

        /// <summary>
        /// プロパティ設定
        /// </summary>
        /// <param name="i_callRequest">ChangedSelectedイベント呼出指示</param>
        /// <param name="i_userData">ChangeSelectedイベント用アプリケーション定義データ</param>
        internal void SetProperty(DtChangeSelectedEventCallRequest i_callRequest, object i_userData)
        {
            try
            {
                s_logger.LogFunctionStart(
                this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1}",
                i_callRequest,
                i_userData);

                // Delegates with inactive, null popup state and null target ID, so calling this
                // overload also clears those three values from any earlier call.
                SetProperty(i_callRequest, i_userData, false, null, null);
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// プロパティ設定
        /// </summary>
        /// <param name="i_callRequest">ChangedSelectedイベント呼出指示</param>
        /// <param name="i_userData">ChangeSelectedイベント用アプリケーション定義データ</param>
        /// <param name="i_isAnnotationActive">Active状態フラグ</param>
        /// <param name="i_isPopupActive">呼び出し元がPopupかどうかのフラグ</param>
        /// <param name="i_targetAnnotationID">対象アノテーションのID</param>
        internal void SetProperty(
            DtChangeSelectedEventCallRequest i_callRequest,
            object i_userData,
            bool i_isAnnotationActive,
            bool? i_isPopupActive,
            uint? i_targetAnnotationID)
        {
            try
            {
                s_logger.LogFunctionStart(
                this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                i_callRequest,
                i_userData,
                i_isAnnotationActive,
                i_isPopupActive,
                i_targetAnnotationID);

                // The switch has no default branch, so any enum value not listed keeps this false
                // and is rejected.
                bool checkResult = false;

                switch (i_callRequest)
                {
                    case DtChangeSelectedEventCallRequest.None:

                        // None is valid only with no user data; passing any object with None
                        // throws.
                        if (i_userData == null)
                        {
                            checkResult = true;
                        }

                        break;
                    case DtChangeSelectedEventCallRequest.Synchronous:
                    case DtChangeSelectedEventCallRequest.Asynchronous:

                        // The exact runtime type is compared, so an int holding the same numeric
                        // value as an AnnotationTypes member is rejected.
                        if ((i_userData != null)
                            && (i_userData.GetType().Equals(typeof(AnnotationTypes))))
                        {
                            checkResult = true;
                        }

                        break;
                    case DtChangeSelectedEventCallRequest.SynchronousForThumb:
                    case DtChangeSelectedEventCallRequest.AsynchronousForThumb:

                        // A bool? that has a value boxes to bool and passes; a null one fails the
                        // first test.
                        if ((i_userData != null)
                            && (i_userData.GetType().Equals(typeof(bool))))
                        {
                            checkResult = true;
                        }

                        break;
                }

                // All five values are assigned together only after validation, so a failed call
                // never leaves the instance half-updated.
                if (checkResult)
                {
                    this.ChangeSelectedEventCallRequest = i_callRequest;
                    this.ChangeSelectedEventUserData = i_userData;
                    this.IsAnnotationActive = i_isAnnotationActive;
                    this.IsPopupActive = i_isPopupActive;
                    this.TargetAnnotationID = i_targetAnnotationID;
                }
                else
                {
                    // The error is logged before the throw, and the finally block still writes the
                    // end log entry.
                    ArgumentException e = new ArgumentException("パラメータの組み合わせが不正");
                    s_logger.LogError("{0}", e.Message);
                    throw e;
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(
                    this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Empty);
            }
        }
    }
}
