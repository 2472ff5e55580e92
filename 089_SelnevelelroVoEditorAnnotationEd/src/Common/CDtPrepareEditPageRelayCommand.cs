using System;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
	/// <summary>
	/// 編集準備するのは編集可能な時だけの編集用ICommandです。
	/// </summary>
	/// <remarks>
	/// 規定のIsEditableDocumentによる判定に加え、IsInsertTrackingが True のときは実行可能とするようなとこを定義します。
	/// </remarks>
	internal class CDtPrepareEditPageRelayCommand : CDtEditPageRelayCommand
	{
		#region メンバー変数
		/// <summary>ビューモデルのステータス関係を取得するための変数</summary>
		private CDtAnnotationStatusViewModel m_annotationStatusViewModel;
		#endregion メンバー変数

		#region 公開メソッド
		/// <summary>
		/// このコンストラクタが戻ったときに、新しく初期化されたこのクラスの新しいインスタンスが初期化されます。
		/// </summary>
		/// <param name="i_execute">Executedイベントのハンドラによって呼び出される処理へのデリゲート <see cref="CDtEditPageRelayCommand.m_execute" /></param>
		/// <param name="i_annotationStatusVM">注釈編集状態を提供するビューモデル <see cref="m_annotationStatusViewModel"/></param>
		public CDtPrepareEditPageRelayCommand(Action<object> i_execute, CDtAnnotationStatusViewModel i_annotationStatusVM)
			: base(i_execute, i_annotationStatusVM.ParameterForRelayCommandCanExecute)
		{
			// The view model must not be null: the base call has already read its
			// ParameterForRelayCommandCanExecute, and CanExecute reads its Common and
			// AnnotationEdit state on every query. The same holds for the other constructors.
			m_annotationStatusViewModel = i_annotationStatusVM;
		}
		/// <summary>
		/// このコンストラクタが戻ったときに、新しく初期化されたこのクラスの新しいインスタンスが初期化されます。
		/// </summary>
		/// <param name="i_execute">Executedイベントのハンドラによって呼び出される処理へのデリゲート <see cref="CDtEditPageRelayCommand.m_execute" /></param>
		/// <param name="i_canExecute">CanExecuteChangedイベントのハンドラが、コマンドが現在の状態で実行できるかどうかを問い合わせることができる、はじめにコマンドが実行可能かどうかを決めるデリゲート <see cref="CDtEditPageRelayCommand.m_canExecute" /></param>
		/// <param name="i_annotationStatusVM">注釈編集状態を提供するビューモデル <see cref="m_annotationStatusViewModel"/></param>
		public CDtPrepareEditPageRelayCommand(Action<object> i_execute, Predicate<object> i_canExecute, CDtAnnotationStatusViewModel i_annotationStatusVM)
			: base(i_execute, i_canExecute, i_annotationStatusVM.ParameterForRelayCommandCanExecute)
		{
			m_annotationStatusViewModel = i_annotationStatusVM;
		}
		/// <summary>
		/// このコンストラクタが戻ったときに、新しく初期化されたこのクラスの新しいインスタンスが初期化されます。
		/// </summary>
		/// <param name="i_execute">Executedイベントのハンドラによって呼び出される処理へのデリゲート <see cref="CDtEditPageRelayCommand.m_execute" /></param>
		/// <param name="i_canExecute">CanExecuteChangedイベントのハンドラが、コマンドが現在の状態で実行できるかどうかを問い合わせることができる、はじめにコマンドが実行可能かどうかを決めるデリゲート <see cref="CDtEditPageRelayCommand.m_canExecute" /></param>
		/// <param name="i_annotationStatusVM">注釈編集状態を提供するビューモデル <see cref="m_annotationStatusViewModel"/></param>
		/// <param name="i_canExecuteReferenceScope">
		/// CanExecuteChangedイベントを購読するかどうかを指定する範囲列挙子 <see cref="CDtEditPageRelayCommand.CanExecuteReferenceScope" />
		/// </param>
		public CDtPrepareEditPageRelayCommand(Action<object> i_execute, Predicate<object> i_canExecute, CDtAnnotationStatusViewModel i_annotationStatusVM,
		                                      DtCanExecuteReferenceScope i_canExecuteReferenceScope)
			: base(i_execute, i_canExecute, i_annotationStatusVM.ParameterForRelayCommandCanExecute, i_canExecuteReferenceScope)
		{
			m_annotationStatusViewModel = i_annotationStatusVM;
		}
		/// <summary>
		/// このコンストラクタが戻ったときに、新しく初期化されたこのクラスの新しいインスタンスが初期化されます。
		/// </summary>
		/// <param name="i_execute">Executedイベントのハンドラによって呼び出される処理へのデリゲート <see cref="CDtEditPageRelayCommand.m_execute" /></param>
		/// <param name="i_canExecute">CanExecuteChangedイベントのハンドラが、コマンドが現在の状態で実行できるかどうかを問い合わせることができる、はじめにコマンドが実行可能かどうかを決めるデリゲート <see cref="CDtEditPageRelayCommand.m_canExecute" /></param>
		/// <param name="i_annotationStatusVM">注釈編集状態を提供するビューモデル <see cref="m_annotationStatusViewModel"/></param>
		/// <param name="i_getCanExecuteReferenceScope">
		/// CanExecuteChangedイベントを購読するかどうかを取得する範囲列挙子を返します <see cref="CDtEditPageRelayCommand.CanExecuteReferenceScope" />
		/// </param>
		public CDtPrepareEditPageRelayCommand(Action<object> i_execute, Predicate<object> i_canExecute, CDtAnnotationStatusViewModel i_annotationStatusVM,
		                                      Func<DtCanExecuteReferenceScope> i_getCanExecuteReferenceScope)
			: base(i_execute, i_canExecute, i_annotationStatusVM.ParameterForRelayCommandCanExecute, i_getCanExecuteReferenceScope)
		{
			m_annotationStatusViewModel = i_annotationStatusVM;
		}
		#endregion 公開メソッド

		#region 公開メソッド
		/// <summary>
		/// 編集可能文書で挿入追跡中なら実行可能、それ以外は規定の判定を行う
		/// </summary>
		/// <param name="i_parameter">読込み状態からVM上でCanExecuteした結果 <see cref="ViewModelMyBase.ParameterForRelayCommandCanExecute" />で取得可能です。</param>
		/// <returns></returns>
		public override bool CanExecute(object i_parameter)
		{
			// Insert tracking makes the command executable only while the document is editable. In
			// that case the base check is skipped entirely. In any other state the base check
			// alone decides, so tracking in a read-only document is ignored.
			bool isOK = false;
			if (m_annotationStatusViewModel.Common.IsEditableDocument) {
				// Because isOK starts false, this assignment simply copies IsInsertTracking.
				isOK |= m_annotationStatusViewModel.AnnotationEdit.IsInsertTracking;
			}
			// The base predicate runs only when the tracking shortcut did not already allow
			// execution.
			if (!isOK) {
				isOK = base.CanExecute(i_parameter);
			}
			return isOK;
		}
		#endregion 公開メソッド
	}
}
