using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using System;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// ページ関連のCommandクラス
    /// </summary>
    public class CDtEditPageRelayCommand : CDtEditRelayCommand
    {
        #region コンストラクタ

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="commonStatusVM">共通データ</param>
        public CDtEditPageRelayCommand(Action<object> execute, CDtCommonStatusViewModel commonStatusVM)
            : base(execute, commonStatusVM, DtEditSubject.Page)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="i_isLogCommand">操作ログ出力要否</param>
        public CDtEditPageRelayCommand(Action<object> execute, CDtCommonStatusViewModel commonStatusVM, bool i_isLogCommand)
            : base(execute, commonStatusVM, DtEditSubject.Page, i_isLogCommand)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="canExecute">処理実行可不可判定メソッド</param>
        /// <param name="commonStatusVM">共通データ</param>
        public CDtEditPageRelayCommand(Action<object> execute, Predicate<object> canExecute, CDtCommonStatusViewModel commonStatusVM)
            : base(execute, canExecute, commonStatusVM, DtEditSubject.Page)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="canExecute">処理実行可不可判定メソッド</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="i_isLogCommand">操作ログ出力要否</param>
        public CDtEditPageRelayCommand(Action<object> execute, Predicate<object> canExecute, CDtCommonStatusViewModel commonStatusVM, bool i_isLogCommand)
            : base(execute, canExecute, commonStatusVM, DtEditSubject.Page, i_isLogCommand)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="disableFunction">使用不可状態提供機能</param>
        public CDtEditPageRelayCommand(
            Action<object> execute, 
            CDtCommonStatusViewModel commonStatusVM, 
            DtEditRelayCommandFunction disableFunction)
            : base(execute, commonStatusVM, DtEditSubject.Page, disableFunction)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="canExecute">処理実行可不可判定メソッド</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="disableFunction">使用不可状態提供機能</param>
        public CDtEditPageRelayCommand(
            Action<object> execute, 
            Predicate<object> canExecute, 
            CDtCommonStatusViewModel commonStatusVM, 
            DtEditRelayCommandFunction disableFunction)
            : base(execute, canExecute, commonStatusVM, DtEditSubject.Page, disableFunction)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="canExecute">処理実行可不可判定メソッド</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="disableFunction">使用不可状態提供機能</param>
        /// <param name="i_isLogCommand">操作ログ出力要否</param>
        public CDtEditPageRelayCommand(
            Action<object> execute,
            Predicate<object> canExecute,
            CDtCommonStatusViewModel commonStatusVM,
            DtEditRelayCommandFunction disableFunction,
            bool i_isLogCommand)
            : base(execute, canExecute, commonStatusVM, DtCanExecuteReferenceScope.All, DtEditSubject.Page, disableFunction, i_isLogCommand)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="canExecute">処理実行可不可判定メソッド</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="i_CanExecuteReferenceScope">使用可状態参照範囲</param>
        public CDtEditPageRelayCommand(
            Action<object> execute,
            Predicate<object> canExecute,
            CDtCommonStatusViewModel commonStatusVM,
            DtCanExecuteReferenceScope i_CanExecuteReferenceScope)
            : base(execute, canExecute, commonStatusVM, i_CanExecuteReferenceScope, DtEditSubject.Page)
       {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="canExecute">処理実行可不可判定メソッド</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="getCanExecuteReferenceScope">使用可状態参照範囲提供機能</param>
        public CDtEditPageRelayCommand(
            Action<object> execute,
            Predicate<object> canExecute,
            CDtCommonStatusViewModel commonStatusVM,
            Func<DtCanExecuteReferenceScope> getCanExecuteReferenceScope)
            : base(execute, canExecute, commonStatusVM, getCanExecuteReferenceScope, DtEditSubject.Page)
        {
        }

        #endregion
    }
}
