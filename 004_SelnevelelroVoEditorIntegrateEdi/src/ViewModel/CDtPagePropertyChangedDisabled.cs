using System;
using Selnevel.iW.Common.Library;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
	/// <summary>
	/// ページのプロパティ変更コントローラ
	/// </summary>
	public class CDtPagePropertyChangedDisabled : IDisposable
	{
		/// <summary>
		/// Dispose 実施済みフラグ
		/// </summary>
		private bool _disposed;

		/// <summary>
		/// ドキュメント ビュー モデル
		/// </summary>
		private CDtDocumentViewModel _documentViewModel;

		/// <summary>
		/// 初期化したインスタンスを生成します。
		/// </summary>
		/// <param name="i_documentViewModel">対象となるドキュメント ビュー モデル</param>
		internal CDtPagePropertyChangedDisabled(CDtDocumentViewModel i_documentViewModel)
		{
			// A guard starts live, and disposing it releases its share of the page change
			// suppression held on the given document view model.
			_disposed = false;
			_documentViewModel = i_documentViewModel;
		}

		/// <summary>
		/// Dispose を実行します。
		/// </summary>
		public void Dispose()
		{
			if (!_disposed)
			{
				// The flag is set first, so repeated Dispose calls decrement PageDisableCount at
				// most once per guard.
				_disposed = true;
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}

		/// <summary>
		/// Dispose 実体を行います。
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_documentViewModel != null)
				{
					_documentViewModel.PageDisableCount--;
				}
			}
		}
	}
}
