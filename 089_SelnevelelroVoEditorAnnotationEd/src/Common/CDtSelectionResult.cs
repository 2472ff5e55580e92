/*
 * Records what a selection change concerns: a target type, the kind of change, and the IDs
 * involved. A new instance describes a Reset on annotations with no IDs. SetProperty validates its
 * arguments and then replaces all three values, while IsReserveOnly is a separate flag set
 * directly. Any action other than Reset requires a single declared target type and a non-empty ID
 * list, and a Reset always ends with an empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// 検索結果を保持するためのクラスです。
    /// </summary>
    internal class CDtSelectionResult
    {
        /// <summary>
        /// CIO_Loggerインスタンスを提供します。
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");

        /// <summary>
        /// 選択対象のタイププロパティです。
        /// </summary>
        internal DtTargetType Target
        {
            get;
            private set;
        }

        /// <summary>
        /// アクションのタイププロパティです。
        /// </summary>
        internal DtAnnotationSelectionChangedAction Action
        {
            get;
            private set;
        }

        /// <summary>
        /// IDのリストプロパティです。
        /// </summary>
        internal IList<uint> IDList
        {
            get;
            private set;
        }

        /// <summary>
        /// 本当に移動はしないが、親へ通知するために制御状態は動かしたいときに使います。
        /// </summary>
        internal bool IsReserveOnly
        {
            get;
            set;
        }

        /// <summary>
        /// CDtSelectionResultクラスのデフォルトコンストラクタです。
        /// </summary>
        internal CDtSelectionResult()
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                // The defaults describe a Reset on annotations with an empty, non-null list. No
                // path through SetProperty stores null either, so IDList is never null.
                this.Target = DtTargetType.Annotation;
                this.IDList = new List<uint>();
                this.Action = DtAnnotationSelectionChangedAction.Reset;
                this.IsReserveOnly = false;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// クラスの内容を文字列で提供します。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}, Target: {1}, Action: {2}, IDList: {3}, IsReserveOnly: {4}", base.ToString(), this.Target, this.Action, this.IDList, this.IsReserveOnly);
        }

        /// <summary>
        /// プロパティを決定します。
        /// </summary>
        /// <param name="i_targetType">検索対象の種別</param>
        /// <param name="i_action">検索された時の再表示種別</param>
        /// <param name="i_idList">選択されたIDリスト</param>
        internal void SetProperty(DtTargetType i_targetType, DtAnnotationSelectionChangedAction i_action, IList<uint> i_idList)
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}", i_targetType, i_action, i_idList);

                bool isIdListUse = false;

                // None is rejected for every action, Reset included.
                if (DtTargetType.None.Equals(i_targetType))
                {
                    // 引数.選択対象のタイプ
                    ArgumentException exception = new ArgumentException("DtTargetType.Noneは指定できません");
                    s_logger.LogError("{0}", exception.Message);
                    throw exception;
                }

                // The target and list checks apply only to non-Reset actions. A Reset accepts any
                // list, even null, and then discards it.
                if (!DtAnnotationSelectionChangedAction.Reset.Equals(i_action))
                {
                    // A value that is not declared as a single enum member, such as a combination
                    // of members, counts as multiple targets and is refused for non-Reset actions.
                    if (!Enum.IsDefined(typeof(DtTargetType), i_targetType))
                    {
                        // 選択対象が複数の場合
                        ArgumentException exception = new ArgumentException("対象が複数の場合、DtAnnotationSelectionChangedAction.Reset以外指定できません");
                        s_logger.LogError("{0}", exception.Message);
                        throw exception;
                    }

                    // 引数.IDリスト
                    if (i_idList == null)
                    {
                        ArgumentNullException exception = new ArgumentNullException("i_idList");
                        s_logger.LogError("{0}", exception.Message);
                        throw exception;
                    }

                    // 引数.IDリスト
                    if (i_idList.Count == 0)
                    {
                        // An empty list is rejected just like a null one when the action is not
                        // Reset.
                        ArgumentException exception = new ArgumentException("i_idListが長さ0です");
                        s_logger.LogError("{0}", exception.Message);
                        throw exception;
                    }

                    isIdListUse = true;
                }

                // Target and Action are written only after every check has passed, so an exception
                // leaves the previous state untouched.
                this.Target = i_targetType;
                this.Action = i_action;
                if (isIdListUse)
                {
                    // The caller's list object is stored as a reference, so later changes the
                    // caller makes to it show through IDList.
                    this.IDList = i_idList;
                }
                else
                {
                    // For a Reset, a fresh empty list replaces any previous IDs. For example,
                    // SetProperty(Annotation, Reset, [1, 2]) leaves IDList empty.
                    this.IDList = new List<uint>();
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }
    }
}
