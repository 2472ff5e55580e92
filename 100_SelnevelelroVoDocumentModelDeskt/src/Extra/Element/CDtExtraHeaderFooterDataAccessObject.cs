/*
 * Manages saved header/footer favorite settings held by the CDtHeaderFooterCustomSettingsManager
 * singleton, plus static image checks and conversion that delegate to CDtImageUtility. All mutable
 * state is static, so every instance shares it. s_exclusionLock serializes the list reads and
 * changes made here, and s_editThreadId records the one thread allowed to add or delete. A caller
 * must call BeginHeaderFooterCustomSettingsEdit, then AddHeaderFooterCustomSettings or
 * DeleteHeaderFooterCustomSettings from that same thread, then EndHeaderFooterCustomSettingsEdit.
 * Each change, including an import, is saved while the lock is still held, and the manager's
 * settings file is re-read if saving fails.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Protected;
using System;
using System.Collections.Generic;
using System.Threading;



namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Element
{
	#region クラス

	/// 
	/// ヘッダーフッター関連データアクセスオブジェクトクラス.
	/// 
	public sealed class CDtExtraHeaderFooterDataAccessObject
	{
		/// クラス名(ログ用)
		private const string LOG_CLASS_NAME = "CDtExtraHeaderFooterDataAccessObject";

		/// 
		/// コンストラクタ.
		/// 
		public CDtExtraHeaderFooterDataAccessObject()
		{
		}

		/// 
		/// 指定した画像ファイルが配置可能な画像かどうか判定する.<br></br>
		/// 
		/// 
		/// 判定対象となる画像ファイルのファイルパス
		/// 
		/// 対象の画像ファイルが配置可能な場合true、そうでない場合false.
		/// 
		public static bool IsSupportedImage(string i_imageFilePath)
		{
			string fu = "CDtExtraHeaderFooterDataAccessObject." + CIwLogger.GetMethodName("IsSupportedImage");
			// Starts false, so the end log shows false when the utility throws before assigning a
			// result.
			bool ret = false;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(fu, "Argument1 = {0}", i_imageFilePath);

				// 画像ユーティリティで、画像タイプ判別 & 対象可否判断を行う.
				ret = CDtImageUtility.IsCPDFLSupportedImage(i_imageFilePath);
			}
			finally
			{
				 CDtDefines.LOGGER.LogLocalFunctionEnd(fu, "Return = {0}", ret);
			}
			return ret;
		}

		/// 
		/// 配置可能な画像ファイルに変換する.<br></br>
		/// 
		/// 
		/// 変換元の画像ファイルのパス
		/// 変換後の画像ファイルの格納先フォルダのパス
		/// 
		/// 変換後の画像ファイルのパス
		public static string ConvertSupportedImage(string i_sourceFilePath, string i_destinationFolderPath)
		{
			string fu = "CDtExtraHeaderFooterDataAccessObject." + CIwLogger.GetMethodName("ConvertSupportedImage");
			// Starts empty, so the end log shows an empty path when the conversion throws.
			string ret = string.Empty;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(fu, "Argument1 = {0} : Argument2 = {1}", i_sourceFilePath, i_destinationFolderPath);

				// 画像ユーティリティで、画像タイプ判別 & 画像の変換を行う.
				ret = CDtImageUtility.ConvertCPDFLSupportedImage(i_sourceFilePath, i_destinationFolderPath);
			}
			finally
			{
				 CDtDefines.LOGGER.LogLocalFunctionEnd(fu, "Return = {0}", ret);
			}
			return ret;
		}

		/// 
		/// 保存可能なヘッダーフッターのお気に入りの設定数の最大値を取得する.
		/// 
		/// 保存可能なヘッダーフッターのお気に入りの設定数の最大値.
		public static int GetHeaderFooterCustomSettingsRegistrationMaxCount()
		{
			// This and the name-length and blank-ID getters call static manager methods without
			// taking s_exclusionLock.
			return CDtHeaderFooterCustomSettingsManager.GetHeaderFooterCustomSettingsRegistrationMaxCount();
		}

		/// 
		/// 名称に使用する文字の最大長を取得する.
		/// 
		/// 名称に使用する文字の最大長.
		public static int GetHeaderFooterCustomSettingsNameMaxLength()
		{
			return CDtHeaderFooterCustomSettingsManager.GetHeaderFooterCustomSettingsNameMaxLength();
		}

		/// 
		/// 保存しているヘッダーフッターのお気に入りの設定のIDと名称のリストを取得する.
		/// 
		/// 
		/// 保存しているヘッダーフッターのお気に入りの設定のIDと名称のリスト.
		/// 保存しているヘッダーフッターのお気に入りの設定が無い場合は, Countが0である.
		/// 
		public static IList<KeyValuePair<Guid, string>> GetHeaderFooterCustomSettingsIdNameList()
		{
			// A new list is built on every call, so the caller can keep or modify it without
			// touching the manager's data. With no saved settings it comes back empty rather than
			// null.
			IList<KeyValuePair<Guid, string>> ret = new List<KeyValuePair<Guid, string>>();
			// Holding the exclusion lock keeps Add, Delete and Import from changing the manager's
			// list while it is being enumerated.
			lock (s_exclusionLock)
			{
				foreach (CDtHeaderFooterCustomSettings headerFooterCustomSettings in CDtHeaderFooterCustomSettingsManager.GetInstance().GetHeaderFooterCustomSettingsList())
				{
					KeyValuePair<Guid, string> idNamePair = new KeyValuePair<Guid, string>(headerFooterCustomSettings.CustomSettingsId, headerFooterCustomSettings.CustomSettingsName);
					ret.Add(idNamePair);
				}
			}
			return ret;
		}

		/// 
		/// 保存しているヘッダーフッターのお気に入りの設定を取得する.
		/// 
		/// 取得するお気に入りの設定のId.
		/// 
		/// クローンされたヘッダーフッターのお気に入りの設定.
		/// 指定したIDに該当するヘッダーフッターのお気に入りの設定が保存されていない場合, null.
		/// 
		internal static CDtHeaderFooterCustomSettings GetHeaderFooterCustomSettings(Guid i_targetDataId)
		{
			CDtHeaderFooterCustomSettings ret = null;
			lock (s_exclusionLock)
			{
				foreach (CDtHeaderFooterCustomSettings headerFooterCustomSettings in CDtHeaderFooterCustomSettingsManager.GetInstance().GetHeaderFooterCustomSettingsList())
				{
					// The first entry with a matching ID wins. Guid equality compares the full
					// 128-bit value.
					if (headerFooterCustomSettings.CustomSettingsId.Equals(i_targetDataId))
					{
						// Because a clone is returned, edits to the returned object do not alter
						// the stored favorite.
						ret = headerFooterCustomSettings.Clone();
						break;
					}
				}
			}
			return ret;
		}

		/// 
		/// 指定した名前のお気に入りの設定が保存されているかどうか判定する.
		/// 
		/// 判定する名前文字列.
		/// 
		/// 指定した名前のお気に入りの設定が保存されていないかどうか.
		/// true: 指定した名前のお気に入りの設定が保存されていない.
		/// false: 指定した名前のお気に入りの設定が保存されている.
		/// 
		public static bool IsUniqueHeaderFooterCustomSettings(string i_headerFooterCustomSettingsName)
		{
			bool ret = false;
			lock (s_exclusionLock)
			{
				// Per the documented contract, true means no saved favorite uses the name. The
				// check runs under the exclusion lock, so it never sees a change half done.
				ret = CDtHeaderFooterCustomSettingsManager.GetInstance().IsUniqueHeaderFooterCustomSettingsName(i_headerFooterCustomSettingsName);
			}
			return ret;
		}

		/// 
		/// 指定した名前と重複しない名前文字列を生成する.
		/// 
		/// 生成対象となる元の名称文字列.
		/// 
		/// 生成された重複しない名前文字列.
		/// 
		public static string CreateUniqueName(string i_baseHeaderFooterCustomSettingsName)
		{
			string ret = null;
			lock (s_exclusionLock)
			{
				// The lock covers only this call, so the generated name is unique against the list
				// as it stood at that moment.
				ret = CDtHeaderFooterCustomSettingsManager.GetInstance().CreateUniqueName(i_baseHeaderFooterCustomSettingsName);
			}
			return ret;
		}

		/// 
		/// ヘッダーフッターのお気に入りの設定を編集可能な時間を開始する.
		/// 開始するとEndHeaderFooterCustomSettingsEdit()が呼ばれるまで開始したスレッドと別のスレッドではヘッダーフッターのお気に入りの設定を編集できない.
		/// 
		/// 
		/// 編集可能な状態になったかどうか.
		/// true: 編集開始できた(他スレッドが編集中でない). false: 他スレッドが編集中であった.
		/// 
		public bool BeginHeaderFooterCustomSettingsEdit()
		{
			string fu = "CDtExtraHeaderFooterDataAccessObject." + CIwLogger.GetMethodName("BeginHeaderFooterCustomSettingsEdit");
			// Starts true and becomes false only when an edit claim is already held.
			bool ret = true;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME);

				lock (s_editThreadIdLock)
				{
					// The claim is not re-entrant, because only HasValue is tested. For example,
					// thread 7 calls Begin and gets true, then calls Begin again and gets false,
					// yet it still owns editing.
					if (!s_editThreadId.HasValue)
					{
						s_editThreadId = Thread.CurrentThread.ManagedThreadId;
					}
					else
					{
						ret = false;
					}
				}
			}
			finally
			{
				 CDtDefines.LOGGER.LogFunctionEnd(fu, "Return = {0}", ret);
			}
			return ret;
		}

		/// 
		/// ヘッダーフッターのお気に入りの設定を編集可能な時間を終了する.
		/// 編集を開始したスレッドから呼び出すこと.
		/// 
		public void EndHeaderFooterCustomSettingsEdit()
		{
			string fu = "CDtExtraHeaderFooterDataAccessObject." + CIwLogger.GetMethodName("EndHeaderFooterCustomSettingsEdit");
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(fu);

				lock (s_editThreadIdLock)
				{
					// Ending without a Begin, or from another thread, throws
					// InvalidOperationException and leaves the current owner, if any, unchanged.
					if (!s_editThreadId.HasValue)
					{
						throw new InvalidOperationException("ヘッダーフッターのお気に入りの設定の編集が開始されていない状態で終了要求がありました.");
					}
					if (s_editThreadId != Thread.CurrentThread.ManagedThreadId)
					{
						throw new InvalidOperationException("ヘッダーフッターのお気に入りの設定の編集を開始したスレッドと異なるスレッドから終了要求がありました.");
					}
					// Clearing the ID lets the next Begin from any thread succeed.
					s_editThreadId = null;
				}
			}
			finally
			{
				 CDtDefines.LOGGER.LogFunctionEnd(fu);
			}
		}

		/// 
		/// 指定したレイアウトページの指定したヘッダーフッターおよびドキュメントページの指定したヘッダーフッターをお気に入りの設定に追加する.
		/// 
		/// 追加するレイアウトページのヘッダーフッター.
		/// 追加するレイアウトページの上(true) / 下(false).
		/// 追加するドキュメントページのヘッダーフッター.
		/// 追加するドキュメントページの右(true) / 左(false).
		/// 追加するお気に入りの設定の名称.
		/// 
		/// 追加したお気に入りの設定のId.
		/// 
		/// 1.本メソッドを使用するスレッドはBeginHeaderFooterCustomSettingsEdit()を使用しておくこと.
		public Guid AddHeaderFooterCustomSettings(CDtHeaderFooter i_layoutedPageHeaderFooter, bool i_isLayoutedPageHeaderFooter, CDtHeaderFooter i_documentPageHeaderFooter, bool i_isDocumentPageHeaderFooter, string i_headerFooterCustomSettingsName)
		{
			string fu = "CDtExtraHeaderFooterDataAccessObject." + CIwLogger.GetMethodName("AddHeaderFooterCustomSettings");
			Guid ret = Guid.Empty;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(fu, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
					i_layoutedPageHeaderFooter, i_isLayoutedPageHeaderFooter, i_documentPageHeaderFooter, i_isDocumentPageHeaderFooter, i_headerFooterCustomSettingsName);

				// The thread check comes before the argument checks, so a call from a non-owning
				// thread reports InvalidOperationException even when the name is null.
				// isSameEditThread takes and releases the edit-ID lock before the exclusion lock
				// is taken, so the two locks are never held together here.
				if (!isSameEditThread())
				{
					throw new InvalidOperationException("ヘッダーフッターのお気に入りの設定の編集を許可していないスレッドから実行されました.");
				}
				if (i_headerFooterCustomSettingsName == null)
				{
					throw new ArgumentNullException("i_headerFooterCustomSettingsName");
				}

				lock (s_exclusionLock)
				{
					// Adding and saving happen inside one lock, so readers never see a new
					// favorite before the save step has finished. If the add itself throws, no
					// save is attempted and the exception propagates.
					ret = CDtHeaderFooterCustomSettingsManager.GetInstance().AddHeaderFooterCustomSettings(i_layoutedPageHeaderFooter, i_isLayoutedPageHeaderFooter, i_documentPageHeaderFooter, i_isDocumentPageHeaderFooter, i_headerFooterCustomSettingsName);
					changeHeaderFooterCustomSettingsOperationFinish();
				}
			}
			finally
			{
				 CDtDefines.LOGGER.LogFunctionEnd(fu, "Return = {0}", ret);
			}
			return ret;
		}

		/// 
		/// 指定したヘッダーフッターのお気に入りの設定を削除する.
		/// 
		/// 削除するお気に入りの設定のIdのリスト.
		/// 
		/// 1.本メソッドを使用するスレッドはBeginHeaderFooterCustomSettingsEdit()を使用しておくこと.
		public void DeleteHeaderFooterCustomSettings(IList<Guid> i_targetHeaderFooterCustomSettingsIdList)
		{
			string fu = "CDtExtraHeaderFooterDataAccessObject." + CIwLogger.GetMethodName("DeleteHeaderFooterCustomSettings");
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(fu, "Argument1 = {0}", i_targetHeaderFooterCustomSettingsIdList);

				if (!isSameEditThread())
				{
					throw new InvalidOperationException("ヘッダーフッターのお気に入りの設定の編集を許可していないスレッドから実行されました.");
				}
				if (i_targetHeaderFooterCustomSettingsIdList == null)
				{
					throw new ArgumentNullException("i_targetHeaderFooterCustomSettingsIdList");
				}
				// An empty ID list is rejected with ArgumentException rather than treated as
				// nothing to delete.
				if (i_targetHeaderFooterCustomSettingsIdList.Count == 0)
				{
					throw new ArgumentException("削除するヘッダーフッターのお気に入りの設定の指定がありません.", "i_targetHeaderFooterCustomSettingsIdList");
				}

				lock (s_exclusionLock)
				{
					// The whole ID list goes to the manager at once, and a single save then covers
					// all removals.
					CDtHeaderFooterCustomSettingsManager.GetInstance().DeleteHeaderFooterCustomSettings(i_targetHeaderFooterCustomSettingsIdList);
					changeHeaderFooterCustomSettingsOperationFinish();
				}
			}
			finally
			{
				 CDtDefines.LOGGER.LogFunctionEnd(fu);
			}
		}

		/// 
		/// 指定したフォルダからファイル(.dhfcs)を取込む.
		/// 
		/// 取込元フォルダのパス.
		/// 
		/// 取込結果が付いた取込実行の結果.
		/// 
		public static CDtHeaderFooterCustomSettingsImportResult ImportHeaderFooterCustomSettings(string i_importFolderPath)
		{
			string fu = "CDtExtraHeaderFooterDataAccessObject." + CIwLogger.GetMethodName("ImportHeaderFooterCustomSettings");
			CDtHeaderFooterCustomSettingsImportResult ret = null;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(fu, "Argument1 = {0}", i_importFolderPath);

				// Import has no edit-thread check, so it can run while another thread owns
				// editing. The exclusion lock still keeps it from interleaving with that thread's
				// Add or Delete.
				lock (s_exclusionLock)
				{
					CDtHeaderFooterCustomSettingsManager instance = CDtHeaderFooterCustomSettingsManager.GetInstance();
					try
					{
						ret = instance.ImportFile(i_importFolderPath);
					}
					catch (Exception)
					{
						// When ImportFile throws, the manager re-reads its settings file before
						// the original exception is rethrown. If that re-read also throws, its
						// exception is the one the caller sees.
						instance.ReadHeaderFooterCustomSettingsFile();
						throw;
					}
					// Reached only when the import succeeded; the result is saved under the same
					// lock.
					changeHeaderFooterCustomSettingsOperationFinish();
				}
			}
			finally
			{
				 CDtDefines.LOGGER.LogFunctionEnd(fu, "Return = {0}", ret);
			}
			return ret;
		}

		/// 
		/// 指定したお気に入りの設定をファイル(.dhfcs)に書き出す.
		/// 
		/// 書き出し先のフォルダパス.
		/// 書き出す対象のヘッダーフッターのお気に入りの設定のId一覧.
		/// 
		public static void ExportHeaderFooterCutomSettings(string i_exportFolderPath, IList<Guid> i_exportHeaderFooterCustomSettingsIdList)
		{
			string fu = "CDtExtraHeaderFooterDataAccessObject." + CIwLogger.GetMethodName("ExportHeaderFooterCutomSettings");
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(fu, "Argument1 = {0} : Argument2 = {1}",
					i_exportFolderPath, i_exportHeaderFooterCustomSettingsIdList);

				// PerfTest対応
				CDtDefines.LOGGER.LogComment(32768u, "PERFTEST_START: UC-30-40-66_ExportHF");

				// Export takes no edit claim. The lock keeps an Add, Delete or Import from running
				// during the write.
				lock (s_exclusionLock)
				{
					CDtHeaderFooterCustomSettingsManager instance = CDtHeaderFooterCustomSettingsManager.GetInstance();
					instance.ExportFile(i_exportFolderPath, i_exportHeaderFooterCustomSettingsIdList);
				}
			}
			finally
			{
			    // PerfTest対応
			    CDtDefines.LOGGER.LogComment(32768u, "PERFTEST_END: UC-30-40-66_ExportHF");

				// The PERFTEST_END marker sits in the finally block, so a failed export still
				// closes the timing span opened before the lock.
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME);
			}
		}

		/// 
		/// ヘッダーフッターのお気に入りの設定の未設定時に相当するIDを取得する.
		/// 
		/// 
		/// ヘッダーフッターのお気に入りの設定の未設定時に相当するID.
		/// 
		public static Guid GetBlankId()
		{
			Guid ret = Guid.Empty;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart("CDtExtraHeaderFooterDataAccessObject." + CIwLogger.GetMethodName("GetBlankId"));

				// Per the documented contract, this ID stands for "no favorite selected". It comes
				// from a static manager call and takes no lock.
				ret = CDtHeaderFooterCustomSettingsManager.GetBlankId();
			}
			finally
			{
				 CDtDefines.LOGGER.LogFunctionEnd("CDtExtraHeaderFooterDataAccessObject." + CIwLogger.GetMethodName("GetBlankId"), "Return = {0}", ret);
			}
			return ret;
		}

		/// 
		/// お気に入りの設定を編集可能な状態にしているスレッドと呼び出したスレッドが同じスレッドであるかを判定する.
		/// 
		/// 
		/// 同じスレッドかどうか.
		/// true：同じスレッド. false：同じスレッドでない.
		/// 
		private bool isSameEditThread()
		{
			string fu = "CDtExtraHeaderFooterDataAccessObject." + CIwLogger.GetMethodName("isSameEditThread");
			bool ret = true;
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(fu);

				lock (s_editThreadIdLock)
				{
					// False when no thread holds the edit claim, or when a thread other than the
					// caller holds it. True only for the owning thread.
					if (!s_editThreadId.HasValue)
					{
						ret = false;
					}
					else if (s_editThreadId != Thread.CurrentThread.ManagedThreadId)
					{
						ret = false;
					}
				}
			}
			finally
			{
				 CDtDefines.LOGGER.LogLocalFunctionEnd(fu, "Return = {0}", ret);
			}
			return ret;
		}

		/// 
		/// お気に入りの設定のファイルへの変更処理後の同期を行う.
		/// 
		/// 
		/// 1.本メソッドを使用するスレッドはBeginHeaderFooterCustomSettingsEdit()を使用しておくこと.
		private static void changeHeaderFooterCustomSettingsOperationFinish()
		{
			// Each caller runs this while holding s_exclusionLock, so the save and any re-read
			// cannot interleave with another change.
			CDtHeaderFooterCustomSettingsManager instance = CDtHeaderFooterCustomSettingsManager.GetInstance();
			try
			{
				instance.Save();
			}
			catch (Exception)
			{
				try
				{
					// A failed save is followed by reading the settings file again. If that read
					// also fails, the read error becomes the inner exception of the wrapper and
					// the save error is dropped.
					instance.ReadHeaderFooterCustomSettingsFile();
				}
				catch (Exception ex2)
				{
					throw new CDtInvalidHeaderFooterCustomSettingsFileException("ヘッダーフッターのお気に入りの設定の変更確定(ファイル保存)に失敗し、復旧にも失敗しました.", ex2, "MBL", 999);
				}
				// The reload worked, so the save exception itself reaches the caller. Only a
				// failed reload is reported as CDtInvalidHeaderFooterCustomSettingsFileException.
				throw;
			}
		}

		/// <summary>
		/// Managed thread ID of the current edit owner; null means no thread holds the edit claim.
		/// Because it is static, every instance shares one claim.
		/// </summary>
		private static int? s_editThreadId = null;
		/// <summary>
		/// Guards only s_editThreadId. Being separate from s_exclusionLock, ownership checks never
		/// wait on a long import or export.
		/// </summary>
		private static object s_editThreadIdLock = new object();
		/// <summary>
		/// Serializes the reads and changes of the manager's favorites list made through this
		/// class, across all threads and instances.
		/// </summary>
		private static object s_exclusionLock = new object();
	}
	#endregion クラス

}
