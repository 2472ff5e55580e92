/*
 * Relay command whose CanExecute first checks that a document is usable and only then asks the
 * base class. It returns false when the status view model or its document view model is missing,
 * when the page count is zero or less, or when IsOpenOrCreate is false; otherwise the base result
 * decides. Constructors given no can-execute predicate pass null in its place.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
    using System;

    /// <summary>
    /// アノテーションの各コマンドに紐づけるクラス
    /// </summary>
    internal class CDtPageRelayCommand : CDtIntegrateRelayCommand
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_execute">実効メソッド</param>
        /// <param name="i_commonStatusVM">提供するステータスVMクラス</param>
        public CDtPageRelayCommand(Action<object> i_execute, CDtCommonStatusViewModel i_commonStatusVM)
            : base(i_execute, null, i_commonStatusVM)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_execute">実効メソッド</param>
        /// <param name="i_canExecute">実効可能判定メソッド</param>
        /// <param name="i_commonStatusVM">提供するステータスVMクラス</param>
        public CDtPageRelayCommand(Action<object> i_execute, Predicate<object> i_canExecute, CDtCommonStatusViewModel i_commonStatusVM)
            : base(i_execute, i_canExecute, i_commonStatusVM)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_execute">実効メソッド</param>
        /// <param name="i_commonStatusVM">提供するステータスVMクラス</param>
        /// <param name="i_isLogCommand">ログ出力のコマンドかどうか</param>
        public CDtPageRelayCommand(Action<object> i_execute, CDtCommonStatusViewModel i_commonStatusVM, bool i_isLogCommand)
            : base(i_execute, null, i_commonStatusVM, i_isLogCommand)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_execute">実効メソッド</param>
        /// <param name="i_canExecute">実効可能判定メソッド</param>
        /// <param name="i_commonStatusVM">提供するステータスVMクラス</param>
        /// <param name="i_isLogCommand">ログ出力のコマンドかどうか</param>
        public CDtPageRelayCommand(Action<object> i_execute, Predicate<object> i_canExecute, CDtCommonStatusViewModel i_commonStatusVM, bool i_isLogCommand)
            : base(i_execute, i_canExecute, i_commonStatusVM, i_isLogCommand)
        {
        }

        /// <summary>
        /// コマンドが、現在のコマンド ターゲットで実行できるかどうかを判断します。 
        /// </summary>
        /// <param name="i_parameter">コマンドによって使用されるデータ。 コマンドでデータが必要とされない場合は、このオブジェクトを null に設定できます。 </param>
        /// <returns>呼び出し元がこのコマンドを実行できる場合は true。それ以外の場合は false。</returns>
        public override bool CanExecute(object i_parameter)
        {
            bool result = true;

            // ドキュメントが開かれていない場合はfalseを返す
            if (this.CommonStatusViewModel == null)
            {
                // This early exit must come before canEdit, which reads CommonStatusViewModel
                // without a null check.
                return false;
            }

            // 操作できない場合はfalseを返す
            if (!this.canEdit())
            {
                // When editing is blocked, base.CanExecute is not called at all, so nothing it
                // checks runs for an unusable document.
                result = false;
            }
            else
            {
                // With a usable document, the result is whatever base.CanExecute returns.
                result = base.CanExecute(i_parameter);
            }

            return result;
        }

        /// <summary>
        /// 操作できるかどうか
        /// </summary>
        /// <returns>true:操作できる、false:操作できない</returns>
        private bool canEdit()
        {
            bool result = true;

            // Checks run in order (document view model present, page count above zero, then
            // IsOpenOrCreate), and the first failure gives false.
            if (this.CommonStatusViewModel.DocumentViewModel != null)
            {
                // ページが0以下の場合はfalseを返す
                if (this.CommonStatusViewModel.DocumentViewModel.PageCount <= 0)
                {
                    // Example: PageCount 0 gives false here without reading IsOpenOrCreate;
                    // PageCount 3 with IsOpenOrCreate false gives false below; PageCount 3 with it
                    // true leaves result true.
                    result = false;
                }
                else
                {
                    // ドキュメント操作可能状態でない場合はfalseを返す
                    if (!this.CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate)
                    {
                        result = false;
                    }
                }
            }
            else
            {
                // A missing document view model also yields false.
                result = false;
            }

            return result;
        }
    }
}
