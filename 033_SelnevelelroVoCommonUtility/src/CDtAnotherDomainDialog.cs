/*
 * Shows a folder browser dialog from an object that can live in a separate application domain.
 * Because the class derives from MarshalByRefObject, a caller in another domain holds only a
 * proxy, and each property read or write crosses the domain boundary. The caller sets
 * DefaultFolder, Description and RootFolder, then calls ShowDialog, and reads SelectedFolder only
 * when the result is OK. The root folder is written through reflection into the dialog's
 * non-public "rootFolder" field, after casting the DtCsIdl value to Environment.SpecialFolder.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Design;

namespace Selnevel.elroVo.Common.Utility
{
	/// <summary>
	/// Description - フォルダブラウザダイアログボックスクラス
	/// </summary>
	[Serializable]
	public class CDtAnotherDomainDialog : MarshalByRefObject
	{
		#region properties

		/// <summary>
		/// 初期選択フォルダ
		/// </summary>
		public string DefaultFolder { set; get; }

		/// <summary>
		/// 選択フォルダ
		/// </summary>
		public string SelectedFolder { set; get; }

		/// <summary>
		/// メッセージ
		/// </summary>
		public string Description { set; get; }

		/// <summary>
		/// ルートフォルダ
		/// </summary>
		public DtCsIdl RootFolder { set; get; }

		#endregion

		#region constructor

		/// <summary>
		/// public constructor
		/// </summary>
		public CDtAnotherDomainDialog()
		{
		}

		#endregion

		#region Show ダイアログボックスの表示メソッド

		/// <summary>
		/// ダイアログ表示
		/// </summary>
		/// <param name="_ownerWindow">オーナーウィンドウ識別ハンドル</param>
		/// <returns>ダイアログ戻り値</returns>
		public DialogResult ShowDialog(IWin32Window _ownerWindow)
		{
			DialogResult rc = DialogResult.Cancel;

			// Subscribes this instance to the current domain's UnhandledException event, so an
			// unhandled exception in this domain is reported in a message box by
			// CurrentDomain_UnhandledException below.
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(this.CurrentDomain_UnhandledException);

			rc = DialogResult.Cancel;

			// The using block disposes the dialog on exit, so SelectedPath has to be copied out
			// inside the block.
			using (FolderBrowserDialog fbd = new FolderBrowserDialog())
			{
				// ルートを設定
				setRootFolder(fbd, this.RootFolder);
				if (!string.IsNullOrEmpty(this.DefaultFolder))
				{
					// 初期選択フォルダを設定
					fbd.SelectedPath = this.DefaultFolder;
				}

				if (!string.IsNullOrEmpty(this.Description))
				{
					// メッセージを設定
					fbd.Description = this.Description;
				}

				// With no owner handle the dialog is shown unowned; otherwise it is modal to the
				// given window.
				if (_ownerWindow == null)
				{
					rc = fbd.ShowDialog();
				}
				else
				{
					rc = fbd.ShowDialog(_ownerWindow);
				}

				// SelectedFolder changes only on OK, so after a cancel it keeps its earlier value,
				// which is null if it was never set.
				if (rc == DialogResult.OK)
				{
					// OKボタンが押下された場合
					this.SelectedFolder = fbd.SelectedPath;
				}
			}

			return rc;
		}
		#endregion

		#region 9X/NT/2K/Xユーティリティファンクション

		/// <summary>
		/// フォルダダイアログのルートフォルダを設定する。
		/// </summary>
		/// <param name="i_fbd">フォルダダイアログ</param>
		/// <param name="i_csidl">ルートフォルダ</param>
		private static void setRootFolder(FolderBrowserDialog i_fbd, DtCsIdl i_csidl)
		{
			// ダイアログのrootFolderメンバをSpecialFolderにキャストして値の設定
			i_fbd.GetType().GetField("rootFolder", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(i_fbd, (Environment.SpecialFolder)i_csidl);
		}

		#endregion

		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			Exception ex = (Exception)e.ExceptionObject;

			// A null HelpLink becomes an empty string in the concatenation, so the stack trace
			// follows the message line directly.
			MessageBox.Show(ex.Message + "\n" + ex.HelpLink + ex.StackTrace);
		}
	}
}
