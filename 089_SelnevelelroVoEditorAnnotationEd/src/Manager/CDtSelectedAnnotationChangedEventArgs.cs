/*
 * Holds the data sent when the annotation editor's state changes: the list of selection results,
 * optional lists of annotation and group view models, and the active and popup flags. All values
 * are fixed by the internal constructor and exposed only through getters. Each list getter wraps
 * the stored list in a new ReadOnlyCollection on every read, so consumers cannot change the list
 * through it but still see any later change the owner makes to the underlying list. The private
 * parameterless constructor chains to the main one with an empty selection list, null view-model
 * lists and both flags false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Manager
{
    /// <summary>
    /// Annotationエディタの状態が変更された時に通知するイベントの引数格納用クラス
    /// </summary>
    internal class CDtSelectedAnnotationChangedEventArgs : EventArgs
    {
        #region メンバ変数

        /// <summary>
        /// ログファイル出力用インスタンス
        /// </summary>
        private static readonly CIwLogger s_logger = CIwLogManager.GetLogger("ANO");

        /// <summary>
        /// 変更されたAnnotationの選択結果
        /// </summary>
        private IList<CDtSelectionResult> _changedDataList;

        /// <summary>
        /// アノテーションのViewModelのリスト
        /// </summary>
        private IList<CDtAbstractAnnotationViewModel> _annotationViewModelList;

        /// <summary>
        /// グループのViewModelのリスト
        /// </summary>
        private IList<CDtAnnotationGroupViewModel> _groupViewModelList;

        /// <summary>
        /// アノテーションエディタのアクティブ状態フラグ
        /// </summary>
        private bool _isAnnotationActive;

        /// <summary>
        /// ポップアップからの呼出しかを表すフラグ
        /// </summary>
        private bool? _isPopupActive;
        #endregion

        #region プロパティ
        /// <summary>
        /// 変更されたAnnotationの選択結果
        /// </summary>
        /// <value>変更されたAnnotationの選択結果</value>
        internal ReadOnlyCollection<CDtSelectionResult> ChangedDataList
        {
            get
            {
                // No null check here, unlike the two view-model getters; the parameterless
                // constructor guarantees an empty list for that path.
                return new ReadOnlyCollection<CDtSelectionResult>(this._changedDataList);
            }
        }

        /// <summary>
        /// アノテーションのViewModelのリスト
        /// </summary>
        public ReadOnlyCollection<CDtAbstractAnnotationViewModel> AnnotationViewModelList
        {
            get
            {
                // A null list is returned as null, not as an empty collection, so consumers must
                // tell "not supplied" apart from "empty".
                if (this._annotationViewModelList != null)
                {
                    return new ReadOnlyCollection<CDtAbstractAnnotationViewModel>(this._annotationViewModelList);
                }

                return null;
            }
        }

        /// <summary>
        /// グループのViewModelのリスト
        /// </summary>
        public ReadOnlyCollection<CDtAnnotationGroupViewModel> GroupViewModelList
        {
            // Same pattern as AnnotationViewModelList: a new wrapper on each read, or null when no
            // list was given.
            get
            {
                if (this._groupViewModelList != null)
                {
                    return new ReadOnlyCollection<CDtAnnotationGroupViewModel>(this._groupViewModelList);
                }

                return null;
            }
        }

        /// <summary>
        /// AnnotationがActive状態であるかどうか
        /// </summary>
        /// <value>AnnotationがActive状態であるかどうか</value>
        public bool IsAnnotationActive
        {
            get { return this._isAnnotationActive; }
        }

        /// <summary>
        /// ポップアップからの呼出しかを表すフラグ
        /// </summary>
        /// <value>ポップアップからの呼出しかを表すフラグ</value>
        /// <remarks>
        /// sPDFviewerまたはThumbViewerの動作状態が取得できない場所で使用されるので、
        /// IsPopupではエディータ自身で動作状態を取得する
        /// フラグは Thumbの動作状態がnon-Activeなら「null」がセットされる
        /// </remarks>
        public bool? IsPopupActive
        {
            get { return this._isPopupActive; }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// 全ての情報を初期化する
        /// </summary>
        private CDtSelectedAnnotationChangedEventArgs()
            : this(
                new List<CDtSelectionResult>(),
                null,
                null,
                false,
                false)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// イベント引数を初期化する
        /// </summary>
        /// <param name="i_changedDataList">変更されたAnnotationの選択結果</param>
        /// <param name="i_annotationViewModelList">アノテーションのViewModelのリスト</param>
        /// <param name="i_groupViewModelList">グループのViewModelのリスト</param>
        /// <param name="i_isAnnotationActive">アノテーションエディタのアクティブ状態フラグ</param>
        /// <param name="i_isPopupActive">ポップアップからの呼出しかを表すフラグ</param>
        internal CDtSelectedAnnotationChangedEventArgs(
            IList<CDtSelectionResult> i_changedDataList,
            IList<CDtAbstractAnnotationViewModel> i_annotationViewModelList,
            IList<CDtAnnotationGroupViewModel> i_groupViewModelList,
            bool i_isAnnotationActive,
            bool? i_isPopupActive)
        {
            try
            {
                s_logger.LogFunctionStart(
                                    this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                                    i_changedDataList,
                                    i_annotationViewModelList,
                                    i_groupViewModelList,
                                    i_isAnnotationActive);

                // The lists are stored by reference, not copied; changes the caller makes
                // afterwards show through the read-only properties.
                this._changedDataList = i_changedDataList;
                this._annotationViewModelList = i_annotationViewModelList;
                this._groupViewModelList = i_groupViewModelList;
                this._isAnnotationActive = i_isAnnotationActive;
                this._isPopupActive = i_isPopupActive;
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
            // The string is fully concatenated before Format sees it, so there are no format
            // items. The collection properties print as their type names rather than their
            // contents, and null lists or a null popup flag print as empty text.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: " + base.ToString()
                + " ChangedDataList: " + this.ChangedDataList
                + " AnnotationViewModelList: " + this.AnnotationViewModelList
                + " GroupViewModelList: " + this.GroupViewModelList
                + " IsAnnotationActive: " + this.IsAnnotationActive
                + " IsPopupActive: " + this.IsPopupActive);
        }
    }
}
