using System;
using System.Globalization;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// 編集コマンドクラス。ドキュメントの編集状態と編集モードの状態から実行可否を判定する。
    /// </summary>
    /// <remarks>
    /// Besides the checks of <see cref="CDtIntegrateRelayCommand"/>, an edit command needs an open
    /// document. It cannot run on a document that cannot be edited (read only, not yet editable,
    /// or marked DocumentCastIsEditable) unless it only changes the display (DisplayOnly). It
    /// cannot run while an edit is in progress unless AllowEditingMode is given, nor while the view
    /// cannot be updated when CanUpdateView is given. With the reference scope All, a page command
    /// is also refused when the current editing mode disables page editing. The given can-execute
    /// method is asked last. With FixEditing the edit in progress is fixed before the command runs,
    /// and the command does not run when it cannot be fixed.
    /// </remarks>
    public class CDtEditRelayCommand : CDtIntegrateRelayCommand
    {
        #region フィールド

        /// <summary>編集対象</summary>
        private readonly DtEditSubject m_editSubject;

        /// <summary>使用不可状態提供機能</summary>
        private readonly DtEditRelayCommandFunction m_disableFunction;

        /// <summary>使用可状態参照範囲提供機能</summary>
        private readonly Func<DtCanExecuteReferenceScope> m_getCanExecuteReferenceScope;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="editSubject">編集対象</param>
        public CDtEditRelayCommand(Action<object> execute, CDtCommonStatusViewModel commonStatusVM, DtEditSubject editSubject)
            : this(execute, null, commonStatusVM, DtCanExecuteReferenceScope.All, editSubject, DtEditRelayCommandFunction.None, true)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="editSubject">編集対象</param>
        /// <param name="i_isLogCommand">コマンドの実行をログに出力するかどうか</param>
        public CDtEditRelayCommand(Action<object> execute, CDtCommonStatusViewModel commonStatusVM, DtEditSubject editSubject, bool i_isLogCommand)
            : this(execute, null, commonStatusVM, DtCanExecuteReferenceScope.All, editSubject, DtEditRelayCommandFunction.None, i_isLogCommand)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="canExecute">処理実行可不可判定メソッド</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="editSubject">編集対象</param>
        public CDtEditRelayCommand(Action<object> execute, Predicate<object> canExecute, CDtCommonStatusViewModel commonStatusVM, DtEditSubject editSubject)
            : this(execute, canExecute, commonStatusVM, DtCanExecuteReferenceScope.All, editSubject, DtEditRelayCommandFunction.None, true)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="canExecute">処理実行可不可判定メソッド</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="editSubject">編集対象</param>
        /// <param name="i_isLogCommand">コマンドの実行をログに出力するかどうか</param>
        public CDtEditRelayCommand(Action<object> execute, Predicate<object> canExecute, CDtCommonStatusViewModel commonStatusVM, DtEditSubject editSubject, bool i_isLogCommand)
            : this(execute, canExecute, commonStatusVM, DtCanExecuteReferenceScope.All, editSubject, DtEditRelayCommandFunction.None, i_isLogCommand)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="editSubject">編集対象</param>
        /// <param name="disableFunction">使用不可状態提供機能</param>
        public CDtEditRelayCommand(Action<object> execute, CDtCommonStatusViewModel commonStatusVM, DtEditSubject editSubject, DtEditRelayCommandFunction disableFunction)
            : this(execute, null, commonStatusVM, DtCanExecuteReferenceScope.All, editSubject, disableFunction, true)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="canExecute">処理実行可不可判定メソッド</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="editSubject">編集対象</param>
        /// <param name="disableFunction">使用不可状態提供機能</param>
        public CDtEditRelayCommand(Action<object> execute, Predicate<object> canExecute, CDtCommonStatusViewModel commonStatusVM, DtEditSubject editSubject, DtEditRelayCommandFunction disableFunction)
            : this(execute, canExecute, commonStatusVM, DtCanExecuteReferenceScope.All, editSubject, disableFunction, true)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="canExecute">処理実行可不可判定メソッド</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="canExecuteReferenceScope">使用可状態参照範囲</param>
        /// <param name="editSubject">編集対象</param>
        /// <param name="disableFunction">使用不可状態提供機能</param>
        public CDtEditRelayCommand(Action<object> execute, Predicate<object> canExecute, CDtCommonStatusViewModel commonStatusVM, DtCanExecuteReferenceScope canExecuteReferenceScope, DtEditSubject editSubject, DtEditRelayCommandFunction disableFunction)
            : this(execute, canExecute, commonStatusVM, canExecuteReferenceScope, editSubject, disableFunction, true)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="canExecute">処理実行可不可判定メソッド</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="canExecuteReferenceScope">使用可状態参照範囲</param>
        /// <param name="editSubject">編集対象</param>
        public CDtEditRelayCommand(Action<object> execute, Predicate<object> canExecute, CDtCommonStatusViewModel commonStatusVM, DtCanExecuteReferenceScope canExecuteReferenceScope, DtEditSubject editSubject)
            : this(execute, canExecute, commonStatusVM, canExecuteReferenceScope, editSubject, DtEditRelayCommandFunction.None, true)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="canExecute">処理実行可不可判定メソッド</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="getCanExecuteReferenceScope">使用可状態参照範囲提供機能</param>
        /// <param name="editSubject">編集対象</param>
        public CDtEditRelayCommand(Action<object> execute, Predicate<object> canExecute, CDtCommonStatusViewModel commonStatusVM, Func<DtCanExecuteReferenceScope> getCanExecuteReferenceScope, DtEditSubject editSubject)
            : base(execute, canExecute, commonStatusVM, true)
        {
            this.m_editSubject = editSubject;
            this.m_disableFunction = DtEditRelayCommandFunction.None;
            this.m_getCanExecuteReferenceScope = getCanExecuteReferenceScope ?? (() => DtCanExecuteReferenceScope.All);
        }

        /// <summary>
        /// Commandクラスを初期化する (各コンストラクタの実体)
        /// </summary>
        protected CDtEditRelayCommand(Action<object> execute, Predicate<object> canExecute, CDtCommonStatusViewModel commonStatusVM, DtCanExecuteReferenceScope canExecuteReferenceScope, DtEditSubject editSubject, DtEditRelayCommandFunction disableFunction, bool i_isLogCommand)
            : base(execute, canExecute, commonStatusVM, i_isLogCommand)
        {
            this.m_editSubject = editSubject;
            this.m_disableFunction = disableFunction;
            this.m_getCanExecuteReferenceScope = () => canExecuteReferenceScope;
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 編集対象
        /// </summary>
        public DtEditSubject EditSubject
        {
            get { return this.m_editSubject; }
        }

        /// <summary>
        /// 使用不可状態提供機能
        /// </summary>
        public DtEditRelayCommandFunction DisableFunction
        {
            get { return this.m_disableFunction; }
        }

        #endregion

        #region ICommand メンバ

        /// <summary>
        /// コマンドが実行できるかどうかを判断する。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        /// <returns>実行できる場合は true</returns>
        public override bool CanExecute(object i_parameter)
        {
            CDtCommonStatusViewModel commonStatus = this.CommonStatusViewModel;

            // 文書が開かれていない場合は実行不可
            if (commonStatus == null || commonStatus.DocumentViewModel == null || !commonStatus.DocumentViewModel.IsOpenOrCreate)
            {
                return false;
            }

            // 編集できない文書では表示のみのコマンドだけ実行可
            if (!this.hasFunction(DtEditRelayCommandFunction.DisplayOnly))
            {
                if (this.hasFunction(DtEditRelayCommandFunction.DocumentCastIsEditable) || commonStatus.ReadOnly || !commonStatus.CanEdit)
                {
                    return false;
                }
            }

            // 編集中は許可されたコマンドのみ実行可
            if (commonStatus.IsEditing && !this.hasFunction(DtEditRelayCommandFunction.AllowEditingMode))
            {
                return false;
            }

            // 画面更新可能な場合のみ使用可
            if (this.hasFunction(DtEditRelayCommandFunction.CanUpdateView) && !commonStatus.CanUpdateView)
            {
                return false;
            }

            // 編集モードの状態を参照する場合、ページ編集が無効な編集モードではページのコマンドは実行不可
            if (this.m_getCanExecuteReferenceScope() == DtCanExecuteReferenceScope.All && this.m_editSubject == DtEditSubject.Page)
            {
                var currentEditMode = commonStatus.ModeManager.CurrentEditingMode;
                if (currentEditMode != null && currentEditMode.DisableFunction.HasFlag(DtFunction.PageEdit))
                {
                    return false;
                }
            }

            return base.CanExecute(i_parameter);
        }

        /// <summary>
        /// コマンドを実行する。
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        public override void Execute(object i_parameter)
        {
            // 実行前に編集を確定する (確定できない場合は実行しない)
            if (this.hasFunction(DtEditRelayCommandFunction.FixEditing) && this.CommonStatusViewModel != null)
            {
                if (!this.CommonStatusViewModel.FixEditing())
                {
                    return;
                }
            }

            base.Execute(i_parameter);
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 文字列表現を返す。
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} EditSubject: {1} DisableFunction: {2}", base.ToString(), this.m_editSubject, this.m_disableFunction);
        }

        /// <summary>
        /// 使用不可状態提供機能が指定されているかどうか
        /// </summary>
        /// <param name="i_function">機能</param>
        /// <returns>指定されている場合 true</returns>
        private bool hasFunction(DtEditRelayCommandFunction i_function)
        {
            return (this.m_disableFunction & i_function) == i_function;
        }

        #endregion
    }
}
