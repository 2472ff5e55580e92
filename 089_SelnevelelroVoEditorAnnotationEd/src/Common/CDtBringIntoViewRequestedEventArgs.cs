/*
 * Event data that asks the editor to bring a selected annotation or group into view. It names
 * which views to scroll, which kinds of object are targeted, the internal ID of the target and
 * what triggered the request. The constructor copies its four arguments into settable properties
 * and logs entry and exit. The parameterless constructor chains to it with no views, no targets,
 * ID 0 and a user-select trigger. TargetType is not stored; it is recomputed from the Targets
 * flags on each read, and ToString lists all values, the derived one included, for logging.
 */
using System;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// アノテーション選択時の参照ページ位置変更のEventArgsクラス
    /// </summary>
    internal class CDtBringIntoViewRequestedEventArgs : System.EventArgs
    {
        #region ログ用プロパティ

        /// <summary>
        /// ログ出力クラス名。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBringIntoViewRequestedEventArgs";

        #endregion (ログ用プロパティ)

        #region プロパティ

        /// <summary>
        /// 対象ビュー取得設定
        /// </summary>
        internal DtBringIntoViewTypes TargetViews
        {
            get;
            set;
        }

        /// <summary>
        /// 対象オブジェクト
        /// </summary>
        internal DtBringIntoViewTargets Targets
        {
            get;
            set;
        }

        internal DtTargetType TargetType
        {
            get
            {
                // Starts from None and adds a value for each target kind found in Targets. For
                // example, Targets holding both Annotation and Group gives Annotation first, then
                // Annotation OR Group.
                DtTargetType targetType = DtTargetType.None;
                if (this.Targets.HasFlag(DtBringIntoViewTargets.Annotation))
                {
                    targetType = DtTargetType.Annotation;
                }
                if (this.Targets.HasFlag(DtBringIntoViewTargets.Group))
                {
                    // OR rather than plain assignment keeps Annotation when both flags are set.
                    // With only Group set, the result is None combined with Group.
                    targetType |= DtTargetType.Group;
                }

                return targetType;
            }
        }

        /// <summary>
        /// 選択対象の内部管理用ID
        /// </summary>
        internal uint TargetID
        {
            get;
            set;
        }

        /// <summary>
        /// 選択トリガー
        /// </summary>
        internal DtBringIntoViewTrigger Trigger
        {
            get;
            set;
        }
        #endregion (プロパティ)

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtBringIntoViewRequestedEventArgs()
            : this(DtBringIntoViewTypes.None, DtBringIntoViewTargets.None, 0, DtBringIntoViewTrigger.UserSelect)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_targetViews">選択対象ビュー</param>
        /// <param name="i_targetType">選択対象アノテーションのアノテーションタイプ</param>
        /// <param name="i_targetID">選択対象アノテーションの内部管理用ID</param>
        /// <param name="i_trigger">選択処理トリガー</param>
        public CDtBringIntoViewRequestedEventArgs(DtBringIntoViewTypes i_targetViews, DtBringIntoViewTargets i_targetType, uint i_targetID, DtBringIntoViewTrigger i_trigger)
        {
            try
            {
                // The log name repeats the class name because the entry being logged is the
                // constructor.
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + LOG_CLASS_NAME, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_targetViews, i_targetType, i_targetID, i_trigger);

                this.TargetViews = i_targetViews;
                // The parameter named i_targetType fills Targets, not TargetType, and TargetType
                // is always derived from it.
                this.Targets = i_targetType;
                this.TargetID = i_targetID;
                this.Trigger = i_trigger;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + LOG_CLASS_NAME);
            }
        }

        #endregion (コンストラクタ)

        #region public メソッド

        /// <summary>
        /// ストリング変換
        /// </summary>
        /// <returns>
        /// ストリング
        /// </returns>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // EventArgs does not override ToString, so base.ToString comes from object and prints
            // the full type name.
            builder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            builder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", TargetViews: {0}", this.TargetViews);
            builder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", Targets: {0}", this.Targets);
            builder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", TargetType: {0}", this.TargetType);
            builder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", TargetID: {0}", this.TargetID);
            builder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", Trigger: {0}", this.Trigger);

            return builder.ToString();
        }

        #endregion (public メソッド)
    }
}
