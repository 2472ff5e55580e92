using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using System;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// ドキュメント全体関連のCommandクラス
    /// </summary>
    public class CDtEditDocumentRelayCommand : CDtEditRelayCommand
    {
        #region コンストラクタ

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="commonStatusVM">共通データ</param>
        public CDtEditDocumentRelayCommand(Action<object> execute, CDtCommonStatusViewModel commonStatusVM)
            : base(execute, commonStatusVM, DtEditSubject.Document)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="canExecute">処理実行可不可判定メソッド</param>
        /// <param name="commonStatusVM">共通データ</param>
        public CDtEditDocumentRelayCommand(Action<object> execute, Predicate<object> canExecute, CDtCommonStatusViewModel commonStatusVM)
            : base(execute, canExecute, commonStatusVM, DtEditSubject.Document)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="disableFunction">使用不可状態提供機能</param>
        public CDtEditDocumentRelayCommand(
            Action<object> execute, 
            CDtCommonStatusViewModel commonStatusVM, 
            DtEditRelayCommandFunction disableFunction)
            : base(execute, commonStatusVM, DtEditSubject.Document, disableFunction)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="canExecute">処理実行可不可判定メソッド</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="disableFunction">使用不可状態提供機能</param>
        public CDtEditDocumentRelayCommand(
            Action<object> execute, 
            Predicate<object> canExecute, 
            CDtCommonStatusViewModel commonStatusVM, 
            DtEditRelayCommandFunction disableFunction)
            : base(execute, canExecute, commonStatusVM, DtEditSubject.Document, disableFunction)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="canExecute">処理実行可不可判定メソッド</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="canExecuteReferenceScope">使用可状態参照範囲</param>
        /// <param name="disableFunction">使用不可状態提供機能</param>
        public CDtEditDocumentRelayCommand(
            Action<object> execute,
            Predicate<object> canExecute,
            CDtCommonStatusViewModel commonStatusVM,
            DtCanExecuteReferenceScope canExecuteReferenceScope,
            DtEditRelayCommandFunction disableFunction)
            : base(execute, canExecute, commonStatusVM, canExecuteReferenceScope, DtEditSubject.Document, disableFunction)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="canExecute">処理実行可不可判定メソッド</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="canExecuteReferenceScope">使用可状態参照範囲</param>
        public CDtEditDocumentRelayCommand(
            Action<object> execute,
            Predicate<object> canExecute,
            CDtCommonStatusViewModel commonStatusVM,
            DtCanExecuteReferenceScope canExecuteReferenceScope)
            : base(execute, canExecute, commonStatusVM, canExecuteReferenceScope, DtEditSubject.Document)
        {
        }

        /// <summary>
        /// Commandクラスを初期化する
        /// </summary>
        /// <param name="execute">実行する処理</param>
        /// <param name="canExecute">処理実行可不可判定メソッド</param>
        /// <param name="commonStatusVM">共通データ</param>
        /// <param name="getCanExecuteReferenceScope">使用可状態参照範囲提供機能</param>
        public CDtEditDocumentRelayCommand(
            Action<object> execute,
            Predicate<object> canExecute,
            CDtCommonStatusViewModel commonStatusVM,
            Func<DtCanExecuteReferenceScope> getCanExecuteReferenceScope)
            : base(execute, canExecute, commonStatusVM, getCanExecuteReferenceScope, DtEditSubject.Document)
        {
        }

        #endregion
    }
}
