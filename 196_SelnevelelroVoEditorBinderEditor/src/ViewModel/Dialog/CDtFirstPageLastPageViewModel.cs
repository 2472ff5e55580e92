/*
 * Backs the cover-page and last-page output dialog. Its two bound settings mark the model as
 * changed when their setters receive a different value. Apply is enabled only while that flag is
 * set, whereas Decide always runs the same action. Both pass the whole view model to the reflect
 * callback supplied by the creator and then clear the flag. ResetChange lets the owner clear it
 * without applying.
 */
using System;
using System.Windows.Input;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog
{
	/// <summary>
	/// 表紙出力/最終ページ設定のViewModelクラス。
	/// </summary>
	public class CDtFirstPageLastPageViewModel : CDtDialogViewModelBase
	{
		/// <summary>
		/// ログのクラス名接頭文字。
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtFirstPageLastPageViewModel.";

		/// <summary>
		/// 反映コールバック。
		/// </summary>
		private FirstPageLastPageReflectHandler m_reflectCallback;

		/// <summary>
		/// 変更フラグ。
		/// </summary>
		private bool m_isChanged;

		private DtPrintFirstPage _printFirstPage;
		private DtPrintLastPage _printLastPage;
		private ICommand _applyCommand;
		private ICommand _decideCommand;

		/// <summary>
		/// 表紙出力。
		/// </summary>
		public DtPrintFirstPage PrintFirstPage
		{
			get
			{
				return _printFirstPage;
			}

			set
			{
				// Assigning the current value neither notifies nor marks the model dirty, so Apply
				// stays disabled.
				if (_printFirstPage != value)
				{
					_printFirstPage = value;
					NotifyPropertyChanged("PrintFirstPage");

					m_isChanged = true;
				}
			}
		}

		/// <summary>
		/// 最終ページ出力。
		/// </summary>
		public DtPrintLastPage PrintLastPage
		{
			get
			{
				return _printLastPage;
			}

			set
			{
				if (_printLastPage != value)
				{
					_printLastPage = value;
					NotifyPropertyChanged("PrintLastPage");

					m_isChanged = true;
				}
			}
		}

		/// <summary>
		/// 適用命令プロパティ。
		/// </summary>
		public ICommand ApplyCommand
		{
			get
			{
				if (_applyCommand == null)
				{
					// Paired with canExecuteApply, so Apply is available only after a change since
					// the last apply or reset.
					_applyCommand = this.CreateCommand(executeApply, canExecuteApply);
				}

				return _applyCommand;
			}
		}

		/// <summary>
		/// 決定命令プロパティ。
		/// </summary>
		public ICommand DecideCommand
		{
			get
			{
				if (_decideCommand == null)
				{
					// Has no can-execute check, so Decide calls the reflect callback even when
					// nothing has changed.
					_decideCommand = CreateCommand(executeApply);
				}

				return _decideCommand;
			}
		}

		/// <summary>
		/// コンストラクタ(制限付き)。
		/// </summary>
		private CDtFirstPageLastPageViewModel()
			: base(null)
		{
			//--NOP--//
		}

		/// <summary>
		/// 表紙出力/最終ページ設定のViewModelクラスのコンストラクタです。
		/// </summary>
		/// <param name="i_binderStatusViewModel">Binder状態管理クラス。</param>
		/// <param name="i_reflectCallback">反映コールバック。</param>
		internal CDtFirstPageLastPageViewModel(CDtBinderStatusViewModel i_binderStatusViewModel, FirstPageLastPageReflectHandler i_reflectCallback)
			: base(i_binderStatusViewModel)
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					LOG_CLASS_NAME + "CDtFirstPageLastPageViewModel",
					"Argument1 = {0} : Argument2 = {1}", i_binderStatusViewModel, i_reflectCallback);

				// Required because executeApply invokes the callback without a null check.
				if (i_reflectCallback == null)
				{
					ArgumentNullException err = new ArgumentNullException("i_reflectCallback");
					CDtDefines.Logger.LogError("{0}", err.Message);
					throw err;
				}

				m_reflectCallback = i_reflectCallback;
				// Starts unchanged. An owner that later assigns initial values through the setters
				// sets the flag again and can clear it with ResetChange.
				m_isChanged = false;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "CDtFirstPageLastPageViewModel");
			}
		}

		/// <summary>
		/// このインスタンスの文字列表現を返します。
		/// </summary>
		/// <returns>このインスタンスの文字列表現。</returns>
		public override string ToString()
		{
			// Both properties are plain field reads, so formatting has no side effects.
			return Selnevel.iW.Common.Library.Log.CIwToStringFormatter.Format(
				System.Globalization.CultureInfo.CurrentCulture,
				"Base", base.ToString(),
				"PrintFirstPage", PrintFirstPage,
				"PrintLastPage", PrintLastPage);
		}

		/// <summary>
		/// 変更フラグをリセットします。
		/// </summary>
		public void ResetChange()
		{
			try
			{
				CDtDefines.Logger.LogFunctionStart(
					LOG_CLASS_NAME + "ResetChange");

				m_isChanged = false;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "ResetChange");
			}
		}

		/// <summary>
		/// 実行可否判定（適用）。
		/// </summary>
		/// <param name="i_parameter">コマンドに渡されたパラメータが設定されます。メソッドの引数型をObject以外にできません。</param>
		/// <returns>true：実行可。false：実行不可。</returns>
		private bool canExecuteApply(object i_parameter)
		{
			return m_isChanged;
		}

		/// <summary>
		/// 一連の編集処理を実行します。
		/// </summary>
		/// <param name="i_parameter">コマンドに渡されたパラメータが設定されます。メソッドの引数型をObject以外にできません。</param>
		private void executeApply(object i_parameter)
		{
			// The flag is cleared only after the callback returns. If the callback throws, it
			// stays set and Apply remains enabled.
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(
					LOG_CLASS_NAME + "executeApply",
					"Argument1 = {0}", i_parameter);

				// 反映コールバック呼び出し
				m_reflectCallback(this);

				// 変更フラグをリセット
				m_isChanged = false;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + "executeApply");
			}
		}
	}
}
