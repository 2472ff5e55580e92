/*
 * Carries out two editor commands: adding sequential numbers by producing new numbered documents,
 * and removing sequential numbers from the open document. AddBatesNumber runs a chain of modal
 * dialogs, first file selection and then the format dialog, and stops as soon as either is
 * cancelled. Each dialog writes its confirmed settings into the shared m_creationMasterData, and
 * the file selection dialog can also reach the output-destination dialog through the
 * outputOptionSetting callback. When both dialogs return OK, createBatesNumberDocument hands that
 * data and m_formatExtension to a processor, and its merged result decides which completion,
 * error-list or log-failure message appears. DeleteBatesNumber runs the removal on the document
 * model's scheduler and then marks the document unsaved and clears undo/redo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.Common.BatesNumber;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Internal;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Dialog;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor.BatesNumberExecutor
{
	/// <summary>
	/// 連番実行処理クラス
	/// </summary>
	internal class CDtBatesNumberExecutor
	{
		/// <summary>
		/// ログ出力時に使用するクラス名
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtBatesNumberExecutor.";
		/// <summary>
		/// 共通ステータスビューモデル
		/// </summary>
		private CDtCommonStatusViewModel m_commonStatusViewModel;

		/// <summary>
		/// 保存実行クラス
		/// </summary>
		private CDtSaveExecutor m_saveExecutor;

		/// <summary>
		/// アンドゥ-リドゥ管理クラス
		/// </summary>
		private CDtUndoRedoManager m_undoRedoManager;

		/// <summary>
		/// 保存管理クラス
		/// </summary>
		private CDtSaveManager m_saveManager;

		/// <summary>
		/// 作成データ
		/// </summary>
		private CDtBatesNumberCreationData m_creationMasterData;

		/// <summary>
		/// Document model
		/// </summary>
		private Selnevel.elroVo.DocumentModel.DesktopDocumentModel.CDtDesktopDocumentModel DocumentModel
		{
			get
			{
				// The model is read through the view model on every access rather than cached, so
				// it always follows whichever document the status view model currently holds.
				return m_commonStatusViewModel.DocumentViewModel.DocumentModel;
			}
		}

		/// <summary>
		/// 書式補完起動クラス
		/// </summary>
		private CDtBatesNumberFormatExtension m_formatExtension;

		/// <summary>
		/// コンストラクタを無効化
		/// </summary>
		private CDtBatesNumberExecutor()
		{
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="i_commonStatusViewModel">共通ステータスビューモデル</param>
		/// <param name="i_saveExecutor">保存実行クラス</param>
		/// <param name="i_undoRedoManager">アンドゥ-リドゥ管理クラス</param>
		/// <param name="i_saveManager">保存管理クラス</param>
		public CDtBatesNumberExecutor(CDtCommonStatusViewModel i_commonStatusViewModel, CDtSaveExecutor i_saveExecutor, CDtUndoRedoManager i_undoRedoManager, CDtSaveManager i_saveManager)
		{
			string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName(".ctor");
			try
			{
				CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", "i_commonStatusViewModel", i_saveExecutor, i_undoRedoManager, i_saveManager);
				// The four collaborators are stored as given; none is null-checked here, so a null
				// argument only fails later when the matching command uses it.
				m_commonStatusViewModel = i_commonStatusViewModel;
				m_saveExecutor = i_saveExecutor;
				m_undoRedoManager = i_undoRedoManager;
				m_saveManager = i_saveManager;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(methodName, null);
			}
		}

		#region フレームワーク依存メソッド(ToString) - 変更不可

		/// <summary>
		/// インスタンスの文字列表現を返却する。
		/// </summary>
		/// <returns>インスタンスの文字列表現</returns>
		public override string ToString()
		{
			return base.ToString();
		}

		#endregion フレームワーク依存メソッド(ToString)

		/// <summary>
		/// 連番付与処理
		/// </summary>
		public void AddBatesNumber()
		{
			/**
            <概要>
             ① 本処理開始ログを出力する。
             ② ファイル選択サブ処理を行う。
             ③ サブ処理で「キャンセル」が押された場合
               ・処理を終了する。
             ④ 連番付与設定サブ処理を行う。
             ⑤ サブ処理で「キャンセル」が押された場合
               ・処理を終了する。
             ⑥ 連番付与処理を行う。
             ⑦ 成功した場合
               ・完了メッセージを表示する。
             ⑧ 失敗した場合
               ・エラー一覧を表示する。
             ⑨ ログファイル出力に失敗した場合
               ・失敗メッセージを表示する。
             ⑩ 入力ファイルの一時ファイルを削除する。
             ⑪ 本処理終了ログを出力する。
            </概要>
            */
			string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("AddBatesNumber");
			try
			{
				CDtDefines.Logger.LogFunctionStart(methodName, null);

				// A fresh creation data object is built on every run, so settings and input files
				// from an earlier run are never carried over.
				m_creationMasterData = new CDtBatesNumberCreationData();
				// The flag is true for every edition other than the standard one; both settings
				// dialogs receive it.
				m_creationMasterData.IsLiteEdition = CDtCommonDefines.IsStandardEdition ? false : true;
				// The document name without its extension is kept so that batesNumberFormatSetting
				// can pass it to the format extension.
				m_creationMasterData.OpenFileName = m_commonStatusViewModel.DocumentViewModel.DocumentNameWithoutExtension;

				// Starts as a newly constructed result so the checks below still have an object to
				// read when a dialog is cancelled; it is replaced only when document creation
				// actually runs.
				CDtBatesNumberCreateMergedResult result = new CDtBatesNumberCreateMergedResult();
				var selectArgs = new CDtBatesNumberSubprocessingArgs();
				this.selectFile(selectArgs);

				if (!selectArgs.IsCancel)
				{
					var batesNumberArgs = new CDtBatesNumberSubprocessingArgs();
					// The current window becomes the owner of the format dialog through
					// batesNumberFormatSetting.
					batesNumberArgs.Owner = CDtUIUtility.GetCurrentThreadWindow();
					this.batesNumberFormatSetting(batesNumberArgs);
					if (!batesNumberArgs.IsCancel)
					{
						// Reached only when both the file selection dialog and the format dialog
						// were confirmed.
						result = this.createBatesNumberDocument();
					}
				}

				// 完了メッセージ表示
				if (result.Result == DtBatesNumberCreationProcessResult.Success)
				{
					CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0205");
				}
				else if (result.Result == DtBatesNumberCreationProcessResult.Failed)
				{
					// Keeps every file whose status is anything other than Success; for example,
					// three files with one FileNotFound give a one-row error list.
					var failList = result.FileInformations.Where(item => item.ErrorStatus != DtBatesNumberErrorFileStatus.Success);
					showAddBatesNumberErrorMessage(failList.ToList());
				}

				// ログファイル出力に失敗したら、出力に失敗した旨のメッセージを表示する
				if (result.IsCreateLogFileFailed)
				{
					// The error code is built from "ITE" and 309 and shown together with the log
					// path in the message arguments.
					var errorCodeString = CDtCommonMessageBox.FormatErrorCode("ITE", 309);
					CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0217", new string[] { result.LogFilePath, errorCodeString });
				}
			}
			finally
			{
				// 一時ファイルを削除する
				if (m_creationMasterData.InputFileList != null && 0 < m_creationMasterData.InputFileList.Count)
				{
					// Runs even when a dialog or document creation throws; the input list is set
					// only when file selection returned OK, so a cancelled run skips the deletion.
					foreach (CDtInputFileData inputFile in m_creationMasterData.InputFileList)
					{
						CDtBatesNumberUtility.DeleteTempFile(inputFile);
					}
					// Clearing the list after deleting the temporary files keeps any later pass
					// over the same creation data from deleting them again.
					m_creationMasterData.InputFileList.Clear();
				}
				CDtDefines.Logger.LogFunctionEnd(methodName, null);
			}
		}

		/// <summary>
		/// 連番消去処理
		/// </summary>
		public void DeleteBatesNumber()
		{
			/**
            <概要>
             ① 本処理開始ログを出力する。
             ② 連番を消去する。
             ⑤  連番消去に成功したか判定する。
             ⑥  成功した場合
              ・保存管理.現在の状態を記憶する。
              ・アンドゥ-リドゥバッファをクリアする。
              ・消去完了メッセージを表示して処理終了する。
             ⑦  存在しなかった場合
              ・消去対象なしのメッセージを表示して処理終了する。
            ⑧ 本処理終了ログを出力する。
            </概要>
            */
			string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("DeleteBatesNumber");
			try
			{
				CDtDefines.Logger.LogFunctionStart(methodName, null);

				// Starts as None, so a result other than Succeeded or NotExistsBatesNumber falls
				// through both branches and shows no message.
				DtRemoveBatesNumberResult removeResult = DtRemoveBatesNumberResult.None;

				Action action = () =>
				{
					// The lambda writes the captured local removeResult, and the checks below read
					// it after RunNew returns.
					removeResult = this.DocumentModel.RemoveBatesNumber();
				};
				// The removal is run through the document model's own task scheduler rather than
				// called directly on this thread.
				CDtModelTaskFactory.RunNew(this.DocumentModel.TaskScheduler, action);

				// 結果判定
				if (removeResult == DtRemoveBatesNumberResult.Succeeded)
				{
					// 保存されていない状態にする
					m_saveManager.ModifiedExceptUndoRedo();

					// undo/redoバッファクリア
					m_undoRedoManager.ClearBuffer();

					// 完了メッセージ表示
					CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0204");
				}
				else if (removeResult == DtRemoveBatesNumberResult.NotExistsBatesNumber)
				{
					// 削除対象がなかった時は、メッセージを表示する
					CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0203");
				}
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(methodName, null);
			}
		}

		/// <summary>
		/// ファイルを選択する
		/// </summary>
		/// <param name="i_args">処理結果</param>
		private void selectFile(CDtBatesNumberSubprocessingArgs i_args)
		{
			/**
          <概要>
          ① 本処理開始ログを出力する。
          ② ファイル選択画面を開く。
          ③ outputOptionSettingをセットする
          ③ 「OK」が押された場合
              ・作成データ.入力ファイルにファイル選択画面の入力ファイルを設定する。
          ④ 「キャンセル」が押された場合
              ・処理結果.キャンセルをTrueにする。
          ⑤ 本処理終了ログを出力する。
        </概要>
        */
			string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("selectFile");
			// Declared outside the try so the finally block can call Terminate on it.
			CDtBatesNumberFileSelectionDialogViewModel dialogviewmodel = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_args);

				CDtBatesNumberFileSelectionDialog dialog = new CDtBatesNumberFileSelectionDialog();

				// Passing outputOptionSetting as a callback lets the file selection dialog open
				// the output-destination dialog, whose OK writes straight into
				// m_creationMasterData.
				dialogviewmodel = new CDtBatesNumberFileSelectionDialogViewModel(m_creationMasterData.IsLiteEdition, this.outputOptionSetting, m_commonStatusViewModel);

				dialog.DataContext = dialogviewmodel;
				// Initialize is called after the view model is set as the DataContext.
				dialogviewmodel.Initialize();

				// 親を設定
				Window parent = CDtUIUtility.GetCurrentThreadWindow();
				// Places the dialog relative to the current thread's window.
				elroVo.CommonUI.Controls.CDtCommonUIControlsUtility.SetWindowStartupLocation(dialog, parent);

				bool? result = dialog.ShowDialog();
				CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", new object[] { result });
				// Only an explicit true counts as OK; false or null from ShowDialog both mark the
				// run as cancelled.
				if (result == true)
				{
					// This list is what the finally block in AddBatesNumber later walks to delete
					// temporary files.
					this.m_creationMasterData.InputFileList = dialogviewmodel.InputFileDataList;
				}
				else
				{
					i_args.IsCancel = true;
				}
			}
			finally
			{
				// Terminate runs whether the dialog was confirmed, cancelled or threw.
				dialogviewmodel.Terminate();
				CDtDefines.Logger.LogLocalFunctionEnd(methodName, null);
			}
		}

		/// <summary>
		/// 出力先設定処理
		/// </summary>
		/// <param name="i_args">処理結果</param>
		private void outputOptionSetting(CDtBatesNumberSubprocessingArgs i_args)
		{
			/**
                <概要>
                ① 本処理開始ログを出力する。
                ② 引数がヌルの場合は、何もしない
                ③ 出力先設定画面を開く
                ④ 作成データの内容を出力先設定画面の初期値として設定する。
                    ・初期表示
                        文書で設定されている状態を表示する
                    ・指定を行った場合
                        設定した状態を表示する
                ⑥ 「キャンセル」押した場合
                    ・i_args.キャンセルを true にする
                ⑧ 「OK」押した場合
                    ・作成データ再設定を行う。
                ⑨ 本処理終了ログを出力する。
                </概要>
		    */
			string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("outputOptionSetting");
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_args);

				// With null arguments no dialog opens, and no cancel flag can be set.
				if (i_args != null)
				{
					CDtBatesNumberSaveDestinationDialog dialog = new CDtBatesNumberSaveDestinationDialog();

					CDtBatesNumberSaveDestinationViewModel dialogviewmodel = new CDtBatesNumberSaveDestinationViewModel();
					try
					{
						// The dialog is seeded from the current creation data, so reopening it
						// shows the values confirmed last time in this run.
						dialogviewmodel.IsLiteEdition = m_creationMasterData.IsLiteEdition;
						dialogviewmodel.OutputDestination = m_creationMasterData.OutputDestination;
						dialogviewmodel.CurrentOutputFolderPathFormat = m_creationMasterData.CurrentOutputFolderPathFormat;
						dialogviewmodel.OutputFolderPath = m_creationMasterData.OutputFolderPath;
						dialogviewmodel.FileNameWay = m_creationMasterData.FileNameWay;
						dialogviewmodel.FileNamePrefix = m_creationMasterData.FileNamePrefix;
						dialogviewmodel.FileNameSuffix = m_creationMasterData.FileNameSuffix;
						dialogviewmodel.IsReplaceExistingFile = m_creationMasterData.IsReplaceExistingFile;
						dialogviewmodel.IsCreateLogFile = m_creationMasterData.IsCreateLogFile;
						dialogviewmodel.LogFileFolderPath = m_creationMasterData.LogFileFolderPath;

						// Initialize runs only after every seed property is assigned.
						dialogviewmodel.Initialize();

						// The owner comes from the caller's arguments.
						dialog.Owner = i_args.Owner;
						dialog.DataContext = dialogviewmodel;
						bool? result = dialog.ShowDialog();
						CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", new object[] { result });

						if (result == true)
						{
							// Values are copied back only on OK; on cancel the creation data keeps
							// its previous settings.
							m_creationMasterData.OutputDestination = dialogviewmodel.OutputDestination;
							m_creationMasterData.CurrentOutputFolderPathFormat = dialogviewmodel.CurrentOutputFolderPathFormat;
							m_creationMasterData.OutputFolderPath = dialogviewmodel.OutputFolderPath;
							m_creationMasterData.FileNameWay = dialogviewmodel.FileNameWay;
							m_creationMasterData.FileNamePrefix = dialogviewmodel.FileNamePrefix;
							m_creationMasterData.FileNameSuffix = dialogviewmodel.FileNameSuffix;
							m_creationMasterData.IsReplaceExistingFile = dialogviewmodel.IsReplaceExistingFile;
							m_creationMasterData.IsCreateLogFile = dialogviewmodel.IsCreateLogFile;
							m_creationMasterData.LogFileFolderPath = dialogviewmodel.LogFileFolderPath;
							//再度格納
							m_creationMasterData.OutputFolderLibraryFileData = dialogviewmodel.GetSelectedLibraryFileData();
						}
						else
						{
							// Only the caller's arguments are flagged; the creation data is left
							// as it was.
							i_args.IsCancel = true;
						}
					}
					finally
					{
						// The view model is terminated even if the dialog throws.
						dialogviewmodel.Terminate();
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(methodName, null);
			}
		}

		/// <summary>
		/// 連番付与設定処理
		/// </summary>
		/// <param name="i_args">処理結果</param>
		private void batesNumberFormatSetting(CDtBatesNumberSubprocessingArgs i_args)
		{
			/**
                <概要>
                ① 本処理開始ログを出力する。
                ② 引数がヌルの場合は、何もしない
                ③ 連番付与設定画面を開く
                ④ 作成データの内容を連番付与設定画面の初期値として設定する。
                    ・初期表示
                        文書で設定されている状態を表示する
                    ・指定を行った場合
                        設定した状態を表示する
                ⑤ 「OK」押した場合
                    ⑤-① 作成データ再設定をする
                ⑥「キャンセル」押した場合
                    ⑥-① i_args.キャンセルを Trueにする
                ⑦ 本処理終了ログを出力する。
                </概要>
		    */
			string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("batesNumberFormatSetting");
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_args);

				if (i_args != null)
				{
					CDtBatesNumberFormatDialog dialog = new CDtBatesNumberFormatDialog();

					CDtBatesNumberFormatViewModel dialegviewmodel = null;
					try
					{
						// 書式補完クラスを生成し、既定の位置情報を設定する
						m_formatExtension = new CDtBatesNumberFormatExtension(dialog, m_creationMasterData.OpenFileName);
						// The default position is cloned into the format data every time this
						// dialog opens, so it replaces any position set before.
						var defaultposition = m_formatExtension.GetDefaultPositionData();
						m_creationMasterData.FormatData.Position = defaultposition.Clone();
						// フォント名をリソースから取得する
						m_creationMasterData.FormatData.Font.FontName = Application.Current.FindResource("GL_ITE_1039_0006") as string;

						// The view model gets a clone, so edits inside the dialog reach the
						// creation data only through the OK branch below.
						dialegviewmodel = new CDtBatesNumberFormatViewModel(m_creationMasterData.FormatData.Clone(), m_formatExtension, m_creationMasterData.FileNameWay);
						dialegviewmodel.Initialize();

						dialog.Owner = i_args.Owner;
						dialog.DataContext = dialegviewmodel;
						bool? result = dialog.ShowDialog();
						CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", new object[] { result });
						if (result == true)
						{
							// The confirmed format is cloned again before it is stored, so the
							// creation data does not share an object with the view model.
							var setData = dialegviewmodel.GetFormatData();

							//コピーの理由:深いコピー
							m_creationMasterData.FormatData = setData.Clone();
						}
						else
						{
							// Cancelling leaves the default position and font written above in the
							// creation data.
							i_args.IsCancel = true;
						}
					}
					finally
					{
						// The view model is still null if anything before its construction threw,
						// so the guard avoids a null call in the finally block.
						if (dialegviewmodel != null)
						{
							dialegviewmodel.Terminate();
						}
					}
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(methodName, null);
			}
		}

		/// <summary>
		/// 連番付きPDFを作成する
		/// </summary>
		/// <returns>一括処理結果</returns>
		private CDtBatesNumberCreateMergedResult createBatesNumberDocument()
		{
			/**
            <概要>
            ① 本処理開始ログを出力する。
            ② 連番付きPDF作成処理クラスのインスタンスを生成する。
            ③ ②で生成したインスタンスに対して、連番付きPDF作成処理を行わせる。
            ④ 一括処理結果を取得する。
            ⑤ 連番付きPDF作成処理クラスのインスタンスを開放する。
            ⑥ ④で取得した一括処理結果を戻り値としてReturnする。
            ⑦ 本処理終了ログを出力する。
            </概要>
            */
			string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("createBatesNumberDocument");
			CDtBatesNumberCreateMergedResult result = null;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(methodName, null);

				// The using block disposes the processor after its result has been read.
				using (var processor = new CDtBatesNumberDocumentCreateProcessor(m_commonStatusViewModel, m_saveManager))
				{
					// m_formatExtension is set only in batesNumberFormatSetting, so this call
					// relies on the format dialog having run first in the same run.
					processor.CreateDocument(m_creationMasterData, m_formatExtension, m_saveExecutor);
					// The result is read inside the using block, before the processor is disposed.
					result = processor.Result;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", result);
			}

			return result;
		}

		/// <summary>
		/// 連番付きPDFエラー一覧の表示を行う。
		/// </summary>
		/// <param name="i_failList">エラー一覧</param>
		private static void showAddBatesNumberErrorMessage(IList<CDtBatesNumberResultFileInformation> i_failList)
		{
			// <概要>
			// ① 本処理開始ログを出力する。
			// ② メッセージを画面に表示する。
			// ③ 本処理終了ログを出力する。
			// </概要>
			string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("showAddBatesNumberErrorMessage");
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_failList);

				// The dialog title is a string resource looked up at display time.
				string dialogTitle = Application.Current.FindResource("GL_ITE_1022_0030") as string;
				CDtErrorFileListDialog dialog = new CDtErrorFileListDialog(dialogTitle);

				// Each failed file becomes one row, holding its source file name and the message
				// built by getResultMessage.
				foreach (var item in i_failList)
				{
					var data = new CDtErrorFileData();
					data.FileName = item.SourceFileName;
					data.Status = getResultMessage(item);

					dialog.Data.ErrorFileList.Add(data);
				}

				// オーナーが設定されていないと、ペイン2画面の場合に本ダイヤログがペイン2のほうに表示されてしまう。
				dialog.Owner = CDtUIUtility.GetCurrentThreadWindow();

				// Modal; the command does not continue until the user closes the list.
				dialog.ShowDialog();
				CDtDefines.Logger.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", new object[] { dialog.DialogResult });
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(methodName, null);
			}
		}

		/// <summary>
		/// 処理結果メッセージを取得する。
		/// </summary>
		/// <param name="i_failResult">処理結果ファイル情報</param>
		/// <returns>処理結果メッセージ</returns>
		private static string getResultMessage(CDtBatesNumberResultFileInformation i_failResult)
		{
			/**
			 * <概要>
			 * ① 失敗した原因ごとのメッセージを取得する。
			 * ② エラーコードを作成し、メッセージに埋め込む。
			 * </概要>
			 */
			string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("getResultMessage");
			string strResult = string.Empty;
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(methodName, "Argument1 = {0}", i_failResult);

				// Export, upload and save failures share one message, and any status not listed
				// falls to the default message.
				switch (i_failResult.ErrorStatus)
				{
					case DtBatesNumberErrorFileStatus.FailedExport:
					case DtBatesNumberErrorFileStatus.FailedUpload:
					case DtBatesNumberErrorFileStatus.FailedSave:
						strResult = Application.Current.FindResource("GL_ITE_1022_0031") as string;
						break;

					case DtBatesNumberErrorFileStatus.NeedPassword:
						strResult = Application.Current.FindResource("GL_ITE_1022_0032") as string;
						break;

					case DtBatesNumberErrorFileStatus.AppNotFound:
						strResult = Application.Current.FindResource("GL_ITE_1022_0006") as string;
						break;

					case DtBatesNumberErrorFileStatus.UnauthorizedAccess:
						strResult = Application.Current.FindResource("GL_ITE_1022_0007") as string;
						break;

					case DtBatesNumberErrorFileStatus.WriterNotFound:
						strResult = Application.Current.FindResource("GL_ITE_1022_0008") as string;
						break;

					case DtBatesNumberErrorFileStatus.NotSupported:
						strResult = Application.Current.FindResource("GL_ITE_1022_0011") as string;
						break;

					case DtBatesNumberErrorFileStatus.AlreadyOpened:
						strResult = Application.Current.FindResource("GL_ITE_1022_0012") as string;
						break;

					case DtBatesNumberErrorFileStatus.ObjectOver:
						strResult = Application.Current.FindResource("GL_ITE_1022_0016") as string;
						break;

					case DtBatesNumberErrorFileStatus.BusyWriter:
						strResult = Application.Current.FindResource("GL_ITE_1022_0018") as string;
						break;

					case DtBatesNumberErrorFileStatus.FileNotFound:
						strResult = Application.Current.FindResource("GL_ITE_1022_0023") as string;
						break;

					case DtBatesNumberErrorFileStatus.DotNetProgrammingSupportIsNotInstalled:
						strResult = Application.Current.FindResource("GL_ITE_1022_0028") as string;
						break;

					case DtBatesNumberErrorFileStatus.ExportPathTooLong:
						strResult = Application.Current.FindResource("GL_ITE_1022_0033") as string;
						break;

					default:
						strResult = Application.Current.FindResource("GL_ITE_1022_0010") as string;
						break;
				}

				//エラーコード生成
				string errCode = string.Empty;
				// When no exception is attached, the generic code built from "ITE" and 305 is
				// used.
				if (i_failResult.Exception == null)
				{
					errCode = CDtCommonMessageBox.FormatErrorCode("ITE", 305); //その他エラーの機能ID
				}
				else
				{
					var ex = i_failResult.Exception;
					// Walks to the innermost exception; for example, a wrapper around a
					// CIwException gives that exception's module id and return code.
					while (ex.InnerException != null)
					{
						ex = ex.InnerException;
					}

					var iwexcep = ex as iW.Common.Exception.CIwException;
					if (iwexcep != null)
					{
						errCode = CDtCommonMessageBox.FormatErrorCode(iwexcep._ModuleId, iwexcep._ReturnCode); //取ってきた情報で表示する
					}
					else
					{
						// An innermost exception of any other type also gets the generic ITE 305
						// code.
						errCode = CDtCommonMessageBox.FormatErrorCode("ITE", 305); //その他エラーの機能ID
					}
				}

				// エラーコードをメッセージに埋め込む
				strResult = string.Format(System.Globalization.CultureInfo.CurrentCulture, strResult, errCode);
			}
			catch (Exception exception)
			{
				// Any exception here, including one from string.Format, is logged and then
				// rethrown to the caller.
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(methodName, "Return = {0}", strResult);
			}

			// The message resource is formatted with the error code as its first argument.
			return strResult;
		}
	}
}
