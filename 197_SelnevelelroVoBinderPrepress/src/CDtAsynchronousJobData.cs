/*
 * Defines two plain data carriers: CDtAsynchronousJobData, the item queued with
 * CDtAsynchronousController.PushJob and taken back with PopJob, and CDtAsynchronousResponseData,
 * the base type that SendResponse passes to the callback. Each records a kind that starts at None
 * when it is built without arguments.
 */
using Selnevel.elroVo.Binder.Common;
using System;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// A job has no synchronization of its own, and all of its properties are settable, so a queued
    /// instance can still be changed by anyone who holds a reference to it.
    /// </summary>
    public class CDtAsynchronousJobData
    {
        /// <summary>
        /// ログ出力で使用するクラス名。
        /// </summary>
        private const String LOG_CLASS_NAME = "CDtAsynchronousJobData";

        /// <summary>
        /// ジョブ種別。
        /// </summary>
        public DtAsynchronousJobKind Kind { get; set; }

        /// <summary>
        /// 親子ツリーの情報。
        /// </summary>
        public CDtTreePosition TreePosition { get; set; }

        /// <summary>
        /// ジョブ依存データ。
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtAsynchronousJobData()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAsynchronousJobData.CDtAsynchronousJobData");

                // By default a job has kind None and no tree position or data, so it is filled in
                // through the setters.
                Kind          = DtAsynchronousJobKind.None;
                TreePosition  = null;
                Data          = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAsynchronousJobData.CDtAsynchronousJobData");
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtAsynchronousJobData(DtAsynchronousJobKind i_kind, CDtTreePosition i_treePosition, object i_data)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAsynchronousJobData.CDtAsynchronousJobData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_kind, i_treePosition, i_data);

                // The arguments are stored as given, with no null or range checks.
                Kind          = i_kind;
                TreePosition  = i_treePosition;
                Data          = i_data;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAsynchronousJobData.CDtAsynchronousJobData");
            }
        }

        /// <summary>
        /// ダンプ用の文字列を生成します。
        /// </summary>
        /// <returns>ダンプ用の文字列。</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} Kind: {1} TreePosition: {2} Data: {3}", base.ToString(), Kind, TreePosition, Data);
        }
    }

    /// <summary>
    /// The parameterless constructor sets None; each derived constructor runs after it and then
    /// overwrites Kind with its own value.
    /// </summary>
    public class CDtAsynchronousResponseData
    {
        /// <summary>
        /// 応答の種別。
        /// </summary>
        public DtAsynchronousResponseKind Kind { get; set; }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtAsynchronousResponseData()
        {
            Kind = DtAsynchronousResponseKind.None;
        }

        /// <summary>
        /// ダンプ用の文字列を生成します。
        /// </summary>
        /// <returns>ダンプ用の文字列。</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0} Kind: {1}", base.ToString(), Kind);
        }
    }
}
