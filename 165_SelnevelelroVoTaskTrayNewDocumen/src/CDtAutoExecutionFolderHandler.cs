/*
 * Keeps the in-memory list of folders watched for new documents, each with its action (print or
 * PDF conversion) and that action's settings, and persists the list as an XML file under the local
 * app data folder. The constructor makes sure the folder exists, then either writes an empty file
 * or reads the existing one once. Each update method changes the list, can report the change to a
 * caller's result list, and can rewrite the whole file. Two static methods reread timeout
 * attributes of the file's root element, and every save carries those attributes forward.
 */
using Selnevel.elroVo.CommonUI.PdfSettingDialog;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.TaskTray.Utility;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager
{
    /// <summary>
    /// 新着文書取り込み監視対象フォルダハンドラ
    /// </summary>
    public class CDtAutoExecutionFolderHandler
    {
        #region 変数
        /// <summary>
        /// 監視対象フォルダリスト
        /// </summary>
        private CDtAutoExecutionTargetList m_targetList;

        /// <summary>
        /// XML取得クラス
        /// </summary>
        private CDtXMLDocAccessor m_xmlDefinitionAccessor;
        #endregion

        #region プロパティ
        /// <summary>
        /// 監視対象リスト
        /// </summary>
        public CDtAutoExecutionTargetList TargetList
        {
            get { return m_targetList; }
            // Replacing the list through this setter does not write the file; the file changes
            // only at the next SaveTargets call, made by an update method with saving enabled.
            set { m_targetList = value; }
        }
        #endregion

        #region 変数（static）
        /// <summary>
        /// 確認対象フォルダ定義ファイル格納先ディレクトリパス
        /// </summary>
        public static readonly string TARGET_DIFINITION_FILE_DIRECTORYPATH = CIwAppEnvironment.GetLocalAppDataPath("TaskTray", LocaleType.Neutral) + @"\";
        /// <summary>
        /// 確認対象フォルダ定義ファイル名
        /// </summary>
        public static readonly string TARGET_DIFINITION_FILE_NAME = "AutoExecutionFolderList.xml";
        /// <summary>
        /// 確認対象フォルダ定義ファイルパス
        /// </summary>
        public static readonly string TARGET_DIFINITION_FILE_PATH = TARGET_DIFINITION_FILE_DIRECTORYPATH + TARGET_DIFINITION_FILE_NAME;

        /// <summary>
        /// 新着文書監視対象フォルダリスト格納ルートノード名
        /// </summary>
        public static readonly string XML_ROOTNODE_AUTOEXECUTIONTARGETLIST = "AutoExecutionFolderList";
        /// <summary>
        /// 新着文書監視対象フォルダ格納ノード名
        /// </summary>
        public static readonly string XML_NODE_AUTOEXECUTIONTARGET = "AutoExecutionFolder";
        /// <summary>
        /// 共通設定格納ノード名
        /// </summary>
        public static readonly string XML_NODE_COMMONSETTINGS = "CommonSettings";
        /// <summary>
        /// キャビネットパス格納ノード名
        /// </summary>
        public static readonly string XML_NODE_CABINETPATH = "CabinetPath";
        /// <summary>
        /// フォルダパス格納ノード名
        /// </summary>
        public static readonly string XML_NODE_FOLDERPATH = "FolderPath";
        /// <summary>
        /// 自動実行種別格納ノード名
        /// </summary>
        public static readonly string XML_NODE_TYPE = "AutoExecutionType";
        /// <summary>
        /// 中断状態格納ノード名
        /// </summary>
        public static readonly string XML_NODE_ISSUSPENDED = "IsSuspended";
        /// <summary>
        /// 印刷関連設定格納ノード名
        /// </summary>
        public static readonly string XML_NODE_PRINTSETTINGS = "PrintSettings";
        /// <summary>
        /// プリンタ名格納ノード名
        /// </summary>
        public static readonly string XML_NODE_PRINTERNAME = "PrinterName";
        /// <summary>
        /// テンプレート使用フラグ格納ノード名
        /// </summary>
        public static readonly string XML_NODE_ISUSETEMPLATE = "IsUseTemplate";
        /// <summary>
        /// テンプレートファイル名
        /// </summary>
        public static readonly string XML_NODE_TEMPLATEFILENAME = "TemplateFileName";
        /// <summary>
        /// 注釈印刷フラグ格納ノード名
        /// </summary>
        public static readonly string XML_NODE_ISPRINTANNOTATION = "IsPrintAnnotation";
        /// <summary>
        /// PDFファイル作成関連設定格納ノード名
        /// </summary>
        public static readonly string XML_NODE_CONVERTPDFSETTINGS = "ConvertPdfSettings";
        /// <summary>
        /// PDF/A変換用PDFのバージョン格納ノード名
        /// </summary>
        public static readonly string XML_NODE_PDFAVERSION = "PdfAVersion";
        /// <summary>
        /// PDF圧縮方法格納ノード名
        /// </summary>
        public static readonly string XML_NODE_PDFCOMPRESSIONSETTING = "PdfCompressionSetting";
        /// <summary>
        /// PDFファイルの最適化フラグ格納ノード名
        /// </summary>
        public static readonly string XML_NODE_ISLINEARIZED = "IsLinearized";
        /// <summary>
        /// フォント文字含有フラグ格納ノード名
        /// </summary>
        public static readonly string XML_NODE_ISUNEMBEDDEDFONT = "IsUnembeddedFont";
        /// <summary>
        /// 画像PDF生成フラグ格納ノード名
        /// </summary>
        public static readonly string XML_NODE_ISCONVERTIMAGEPDF = "IsConvertImagedPdf";
        /// <summary>
        /// テキスト認識フラグ格納ノード名
        /// </summary>
        public static readonly string XML_NODE_ISTEXTRECOGNIZE = "IsTextRecognize";
        /// <summary>
        /// OCR解析言語格納ノード名
        /// </summary>
        public static readonly string XML_NODE_OCRLANGUAGE = "OCRLanguage";
        /// <summary>
        /// 画像読み取りモード格納ノード名
        /// </summary>
        public static readonly string XML_NODE_IMAGECOLORMODE = "ImageColorMode";
        /// <summary>
        /// 画像解像度格納ノード名
        /// </summary>
        public static readonly string XML_NODE_IMAGERESOLUTION = "ImageResolution";
        /// <summary>
        /// 文字向き補正フラグ格納ノード名
        /// </summary>
        public static readonly string XML_NODE_ISORIENTATIONCORRECTION = "IsOrientationCorrection";
        /// <summary>
        /// 傾き補正フラグ格納ノード名
        /// </summary>
        public static readonly string XML_NODE_ISSKEWCORRECTION = "IsSkewCorrection";
        /// <summary>
        /// ExecuteTimeout格納ノード名
        /// </summary>
        public static readonly string XML_ATTRIBUTE_EXECUTETIMEOUT = "ExecuteTimeout";
        /// <summary>
        /// FileCreationTimeout格納ノード名
        /// </summary>
        public static readonly string XML_ATTRIBUTE_FILECREATIONTIMEOUT = "FileCreationTimeout";
        #endregion

        #region 初期化
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtAutoExecutionFolderHandler()
        {
            // Both objects must exist before the file is read or written below: ReadTargets and
            // SaveTargets do nothing while m_targetList is null, and saving goes through
            // m_xmlDefinitionAccessor.
            m_xmlDefinitionAccessor = new CDtXMLDocAccessor();
            m_targetList = new CDtAutoExecutionTargetList();

            // The directory path ends with a backslash and is the prefix of
            // TARGET_DIFINITION_FILE_PATH, so this directory must exist before the first save
            // below can write the file.
            DirectoryInfo definitionFileFolderInfo = new DirectoryInfo(TARGET_DIFINITION_FILE_DIRECTORYPATH);
            if (!definitionFileFolderInfo.Exists)
            {
                // 指定したディレクトリが存在しない場合、新規に作成する
                // 監視対象フォルダ登録機能で指定したディレクトリがすでに削除されていた場合、このケースになる
                CDtDefines.Logger.LogComment(65535u, "Directory is not found. create new directory({0})", TARGET_DIFINITION_FILE_DIRECTORYPATH);
                definitionFileFolderInfo.Create();
            }

            // On first run an empty list is saved, which leaves a file holding only the root
            // element; no timeout attributes are written, because neither timeout can be read from
            // a file that does not exist yet.
            if (!File.Exists(TARGET_DIFINITION_FILE_PATH))
            {
                // 新規に作成
                SaveTargets();
            }
            else
            {
                // 監視対象リストは一回しかロードしない。
                // 途中で編集されないことが前提。
                ReadTargets();
            }
        }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// 新着文書取り込み監視対象を追加する
        /// </summary>
        /// <param name="i_insertAutoExecutionTarget">追加対象</param>
        /// <param name="i_canSaveTarget">設定ファイルへの保存可否(true:保存する, false:保存しない)</param>
        /// <param name="o_resultList">結果リスト。Null参照であることを許容する。</param>
        public void InsertAutoExecutionTarget(CDtAutoExecutionTarget i_insertAutoExecutionTarget, bool i_canSaveTarget, IList<CDtUpdateAutoExecutionTargetData> o_resultList)
        {
            // A null target, or one the list already reports as contained, is ignored entirely:
            // nothing is added, reported or saved. What counts as contained is decided by
            // CDtAutoExecutionTargetList.
            if (i_insertAutoExecutionTarget != null && !m_targetList.Contains(i_insertAutoExecutionTarget))
            {
                m_targetList.AddTarget(i_insertAutoExecutionTarget);

                if (o_resultList != null)
                {
                    // Only Print and ConvertPdf targets produce a result entry, each carrying the
                    // settings object of its own type; a target of any other type is still added,
                    // and saved if requested, but is not reported.
                    if (i_insertAutoExecutionTarget.AutoExecutionType.Equals(DtAutoExecutionType.Print) == true)
                    {
                        o_resultList.Add(new CDtUpdateAutoExecutionTargetData(
                            i_insertAutoExecutionTarget,
                            DtUpdateAutoExecutionTargetStatus.Add,
                            i_insertAutoExecutionTarget.PrintSettings));
                    }
                    else if (i_insertAutoExecutionTarget.AutoExecutionType.Equals(DtAutoExecutionType.ConvertPdf) == true)
                    {
                        o_resultList.Add(new CDtUpdateAutoExecutionTargetData(
                            i_insertAutoExecutionTarget,
                            DtUpdateAutoExecutionTargetStatus.Add,
                            i_insertAutoExecutionTarget.ConvertPdfSettings));
                    }
                }

                // Passing false lets a caller make several changes and save once; until some later
                // call saves, the change lives only in memory.
                if (i_canSaveTarget == true)
                {
                    SaveTargets();
                }
            }
        }

        /// <summary>
        /// 新着文書取り込み監視対象を削除する
        /// </summary>
        /// <param name="i_target">削除対象</param>
        /// <param name="i_canSaveTarget">設定ファイルへの保存可否(true:保存する, false:保存しない)</param>
        /// <param name="o_resultList">結果リスト。Null参照であることを許容する。</param>
        public void RemoveAutoExecutionTarget(CDtAutoExecutionTarget i_target, bool i_canSaveTarget, IList<CDtUpdateAutoExecutionTargetData> o_resultList)
        {
            // The entry is looked up in the list from the argument, and it is that stored entry,
            // not the argument, that is removed and reported; if no entry is found, the method
            // does nothing.
            CDtAutoExecutionTarget target = m_targetList.GetAutoExecutionTarget(i_target);

            if(target != null)
            {
                m_targetList.RemoveTarget(target);

                if (o_resultList != null)
                {
                    // As with insertion, only Print and ConvertPdf entries are reported, here with
                    // status Remove.
                    if (target.AutoExecutionType.Equals(DtAutoExecutionType.Print) == true)
                    {
                        o_resultList.Add(new CDtUpdateAutoExecutionTargetData(
                            target,
                            DtUpdateAutoExecutionTargetStatus.Remove,
                            target.PrintSettings));
                    }
                    else if (target.AutoExecutionType.Equals(DtAutoExecutionType.ConvertPdf) == true)
                    {
                        o_resultList.Add(new CDtUpdateAutoExecutionTargetData(
                            target,
                            DtUpdateAutoExecutionTargetStatus.Remove,
                            target.ConvertPdfSettings));
                    }
                }

                if (i_canSaveTarget == true)
                {
                    SaveTargets();
                }
            }
        }

        /// <summary>
        /// 新着文書取り込み監視対象を一時停止する
        /// </summary>
        /// <param name="i_target">一時停止対象</param>
        /// <param name="i_canSaveTarget">設定ファイルへの保存可否(true:保存する, false:保存しない)</param>
        /// <param name="o_resultList">結果リスト。Null参照であることを許容する。</param>
        public void SuspendAutoExecutionTarget(CDtAutoExecutionTarget i_target, bool i_canSaveTarget, IList<CDtUpdateAutoExecutionTargetData> o_resultList)
        {
            // Same pattern as removal: find the stored entry, change its state through the list,
            // report it, then save if asked. An unknown target is ignored without error.
            CDtAutoExecutionTarget target = m_targetList.GetAutoExecutionTarget(i_target);

            if (target != null)
            {
                m_targetList.SuspendTarget(target);

                if (o_resultList != null)
                {
                    if (target.AutoExecutionType.Equals(DtAutoExecutionType.Print) == true)
                    {
                        o_resultList.Add(new CDtUpdateAutoExecutionTargetData(
                            target,
                            DtUpdateAutoExecutionTargetStatus.Suspend,
                            target.PrintSettings));
                    }
                    else if (target.AutoExecutionType.Equals(DtAutoExecutionType.ConvertPdf) == true)
                    {
                        o_resultList.Add(new CDtUpdateAutoExecutionTargetData(
                            target,
                            DtUpdateAutoExecutionTargetStatus.Suspend,
                            target.ConvertPdfSettings));
                    }
                }

                // Saving writes the whole list, so the suspended state is stored as the
                // IsSuspended text of this entry's CommonSettings.
                if (i_canSaveTarget == true)
                {
                    SaveTargets();
                }
            }
        }

        /// <summary>
        /// 新着文書取り込み監視対象を再開する
        /// </summary>
        /// <param name="i_target">再開対象</param>
        /// <param name="i_canSaveTarget">設定ファイルへの保存可否(true:保存する, false:保存しない)</param>
        /// <param name="o_resultList">結果リスト。Null参照であることを許容する。</param>
        public void StartAutoExecutionTarget(CDtAutoExecutionTarget i_target, bool i_canSaveTarget, IList<CDtUpdateAutoExecutionTargetData> o_resultList)
        {
            // Counterpart of SuspendAutoExecutionTarget: the list's StartTarget changes the stored
            // entry, and the result entry carries status Start.
            CDtAutoExecutionTarget target = m_targetList.GetAutoExecutionTarget(i_target);

            if (target != null)
            {
                m_targetList.StartTarget(target);

                if (o_resultList != null)
                {
                    if (target.AutoExecutionType.Equals(DtAutoExecutionType.Print) == true)
                    {
                        o_resultList.Add(new CDtUpdateAutoExecutionTargetData(
                            target,
                            DtUpdateAutoExecutionTargetStatus.Start,
                            target.PrintSettings));
                    }
                    else if (target.AutoExecutionType.Equals(DtAutoExecutionType.ConvertPdf) == true)
                    {
                        o_resultList.Add(new CDtUpdateAutoExecutionTargetData(
                            target,
                            DtUpdateAutoExecutionTargetStatus.Start,
                            target.ConvertPdfSettings));
                    }
                }

                if (i_canSaveTarget == true)
                {
                    SaveTargets();
                }
            }
        }

        /// <summary>
        /// 新着文書取り込み監視対象の設定を更新する
        /// </summary>
        /// <param name="i_target">変更対象</param>
        /// <param name="i_canSaveTarget">設定ファイルへの保存可否(true:保存する, false:保存しない)</param>
        /// <param name="i_printSettings">印刷時の設定</param>
        /// <param name="o_resultList">結果リスト。Null参照であることを許容する。</param>
        public void UpdateSettings(CDtAutoExecutionTarget i_target, bool i_canSaveTarget, CDtAutoExecutionPrintSettings i_printSettings, IList<CDtUpdateAutoExecutionTargetData> o_resultList)
        {
            // Unlike the add, remove, suspend and start methods, this overload always adds a
            // result entry when the target is found, whatever its type. The entry has status Edit
            // and the PrintSettings read after the list has applied i_printSettings.
            CDtAutoExecutionTarget target = m_targetList.GetAutoExecutionTarget(i_target);

            if (target != null)
            {
                m_targetList.UpdateSettings(target, i_printSettings);

                if (o_resultList != null)
                {
                    o_resultList.Add(new CDtUpdateAutoExecutionTargetData(
                        target,
                        DtUpdateAutoExecutionTargetStatus.Edit,
                        target.PrintSettings));
                }

                if (i_canSaveTarget == true)
                {
                    SaveTargets();
                }
            }
        }
        
        /// <summary>
        /// 新着文書取り込み監視対象の設定を更新する
        /// </summary>
        /// <param name="i_target">変更対象</param>
        /// <param name="i_canSaveTarget">設定ファイルへの保存可否(true:保存する, false:保存しない)</param>
        /// <param name="i_convertPdfSettings">PDFファイル生成時の設定</param>
        /// <param name="o_resultList">結果リスト。Null参照であることを許容する。</param>
        public void UpdateSettings(CDtAutoExecutionTarget i_target, bool i_canSaveTarget, CDtAutoExecutionConvertPdfSettings i_convertPdfSettings, IList<CDtUpdateAutoExecutionTargetData> o_resultList)
        {
            // PDF counterpart of the overload above: the result entry carries ConvertPdfSettings
            // as read after the list's update.
            CDtAutoExecutionTarget target = m_targetList.GetAutoExecutionTarget(i_target);

            if (target != null)
            {
                m_targetList.UpdateSettings(target, i_convertPdfSettings);

                if (o_resultList != null)
                {
                    o_resultList.Add(new CDtUpdateAutoExecutionTargetData(
                        target,
                        DtUpdateAutoExecutionTargetStatus.Edit,
                        target.ConvertPdfSettings));
                }

                if (i_canSaveTarget == true)
                {
                    SaveTargets();
                }
            }
        }

        /// <summary>
        /// 新着文書取り込み監視対象情報を取得する
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>新着文書取り込み監視対象情報</returns>
        public CDtAutoExecutionTarget GetAutoExecutionTarget(string i_folderPath)
        {
            // Null or empty paths are rejected with ArgumentException. For any other path the
            // list's own lookup result is returned unchanged, and IsAutoExecutionTarget reads a
            // null result as not watched.
            if (string.IsNullOrEmpty(i_folderPath) == true)
            {
                throw new ArgumentException("Argument is illegal");
            }

            return m_targetList.GetAutoExecutionTarget(i_folderPath);
        }

        /// <summary>
        /// 新着文書取り込み監視対象自動実行方法を取得する
        /// </summary>
        /// <param name="i_cabinetPath">キャビネット名</param>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>指定フォルダの自動実行方法、リストに存在しない場合はUnknown</returns>
        public DtAutoExecutionType GetAutoExecutionType(string i_cabinetPath, string i_folderPath)
        {
            // i_cabinetPath must be non-null, although an empty string passes; it takes no part in
            // the lookup, which uses the folder path alone.
            if (i_cabinetPath == null || string.IsNullOrEmpty(i_folderPath) == true)
            {
                throw new ArgumentException("Argument is illegal");
            }

            return m_targetList.GetAutoExecutionType(i_folderPath);
        }

        /// <summary>
        /// 新着文書取り込み監視対象の中断状態を取得する
        /// </summary>
        /// <param name="i_cabinetPath">キャビネット名</param>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>中断状態(true:中断, false:稼働中)</returns>
        public bool GetIsSuspendedStatus(string i_cabinetPath, string i_folderPath)
        {
            // Same argument rules as GetAutoExecutionType: the cabinet path is only checked for
            // null, and the folder path alone selects the entry.
            if (i_cabinetPath == null || string.IsNullOrEmpty(i_folderPath) == true)
            {
                throw new ArgumentException("Argument is illegal");
            }

            return m_targetList.GetIsSuspendedStatus(i_folderPath);
        }

        /// <summary>
        /// 新着文書取り込み監視対象のPDFファイル生成時の設定を取得する
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>PDFファイル生成時の設定、リストに存在しない場合はNull</returns>
        public CDtAutoExecutionConvertPdfSettings GetConvertPdfSettings(string i_folderPath)
        {
            // Null or empty paths throw; otherwise whatever the list returns for the path is
            // passed through.
            if (string.IsNullOrEmpty(i_folderPath) == true)
            {
                throw new ArgumentException("Argument is illegal");
            }

            return m_targetList.GetConvertPdfSettings(i_folderPath);
        }

        /// <summary>
        /// 新着文書取り込み監視対象の印刷時の設定を取得する
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>印刷時の設定、リストに存在しない場合はNull</returns>
        public CDtAutoExecutionPrintSettings GetPrintSettings(string i_folderPath)
        {
            // Same argument rule as GetConvertPdfSettings, returning the print-side settings
            // instead.
            if (string.IsNullOrEmpty(i_folderPath) == true)
            {
                throw new ArgumentException("Argument is illegal");
            }

            return m_targetList.GetPrintSettings(i_folderPath);
        }

        /// <summary>
        /// 新着文書取り込み監視対象者の判定を行う
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>自動実行中フォルダである場合true、それ以外はfalse</returns>
        public bool IsAutoExecutionTarget(string i_folderPath)
        {
            // The result is true exactly when GetAutoExecutionTarget finds an entry. Because that
            // call throws on a null or empty path, this method throws for such a path rather than
            // returning false.
            bool isAutoExecutionTargetFlag = false;

            if (GetAutoExecutionTarget(i_folderPath) != null)
            {
                isAutoExecutionTargetFlag = true;
            }

            return isAutoExecutionTargetFlag;
        }

        /// <summary>
        /// 自動実行の実行時間の上限を取得する
        /// </summary>
        /// <returns>自動実行の実行時間の上限(単位：分)</returns>
        /// <remarks>属性未定義の場合、解釈エラーの場合は0を返す</remarks>
        public static int GetExecuteTimeoutMinutes()
        {
            // The value is read from the file on every call rather than from the loaded list, so
            // it reflects the ExecuteTimeout attribute of the root element as it is on disk at
            // that moment.
            int executeTimeoutMinutes = 0;

            try
            {
                if (File.Exists(TARGET_DIFINITION_FILE_PATH))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    CIwFile.Load(ref xmlDocument, TARGET_DIFINITION_FILE_PATH, false);
                    // A missing file, missing root element or missing attribute each leave the
                    // result at 0.
                    XmlAttribute attr = xmlDocument?.DocumentElement?.Attributes[XML_ATTRIBUTE_EXECUTETIMEOUT];
                    if (attr != null)
                    {
                        // int.TryParse uses the current culture's integer rules: "30" gives 30,
                        // while "abc" or a value beyond int range gives 0. A negative number such
                        // as "-5" parses and is returned as -5.
                        if (!int.TryParse(attr.Value, out executeTimeoutMinutes))
                        {
                            executeTimeoutMinutes = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Every other exception, including load and parse failures, becomes a result of 0.
                // The exact-type comparison rethrows only OutOfMemoryException itself, not types
                // derived from it.
                if (ex.GetType() == typeof(OutOfMemoryException))
                {
                    throw;
                }
                executeTimeoutMinutes = 0;
            }

            return executeTimeoutMinutes;
        }
        
        /// <summary>
        /// 監視対象フォルダに追加する文書のファイル作成完了検知時間の上限を取得する
        /// </summary>
        /// <returns>監視対象フォルダに追加する文書のファイル作成完了検知時間の上限(単位：分)</returns>
        /// <remarks>属性未定義の場合、解釈エラーの場合は0を返す</remarks>
        public static int GetFileCreationTimeoutMinutes()
        {
            // Same steps and fallbacks as GetExecuteTimeoutMinutes, applied to the
            // FileCreationTimeout attribute.
            int fileCreationTimeoutMinutes = 0;

            try
            {
                if (File.Exists(TARGET_DIFINITION_FILE_PATH))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    CIwFile.Load(ref xmlDocument, TARGET_DIFINITION_FILE_PATH, false);
                    XmlAttribute attr = xmlDocument?.DocumentElement?.Attributes[XML_ATTRIBUTE_FILECREATIONTIMEOUT];
                    if (attr != null)
                    {
                        // 属性未定義の場合や解釈エラーの場合は遅延処理をしない
                        if (!int.TryParse(attr.Value, out fileCreationTimeoutMinutes))
                        {
                            fileCreationTimeoutMinutes = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // GetFileCreationTimeoutMinutes()は呼び出し側でcatch()していないので、catchしてフォールバックする
                if (ex.GetType() == typeof(OutOfMemoryException))
                {
                    throw;
                }
                fileCreationTimeoutMinutes = 0;
            }

            return fileCreationTimeoutMinutes;
        }
        #endregion

        #region 非公開メソッド
        /// <summary>
        /// 監視対象リストを読み込む
        /// </summary>
        private void ReadTargets()
        {
            if (m_targetList != null)
            {
                // Called only from the constructor; entries read from the file are appended to
                // whatever m_targetList already holds.
                this.readTargetDefinitionFile();
            }
        }

        /// <summary>
        /// 監視対象リストを書き込む
        /// </summary>
        private void SaveTargets()
        {
            // Reached from the constructor's first-run path and from every update made with saving
            // enabled; each call rebuilds the whole file from m_targetList.
            if (m_targetList != null)
            {
                SaveTargetDefinitionFile();
            }
        }

        /// <summary>
        /// 対象フォルダ定義ファイルを読み込む
        /// </summary>
        private void readTargetDefinitionFile()
        {
            // There is no exception handling here, so a load failure propagates out of the
            // constructor; a file without a root element makes DocumentElement null and the loop
            // below throws NullReferenceException.
            XmlDocument xmlDocument = new XmlDocument();
            CIwFile.Load(ref xmlDocument, TARGET_DIFINITION_FILE_PATH);

            // 監視対象ノードをリストに追加する
            foreach (XmlNode autoExecutionTarget in xmlDocument.DocumentElement.GetElementsByTagName(XML_NODE_AUTOEXECUTIONTARGET))
            {
                CDtAutoExecutionTarget updateAutoExecutionTarget = null;
                // A fresh settings object is made for each element, so values read for one folder
                // never carry over to the next.
                CDtAutoExecutionCommonSetting commonSetting = new CDtAutoExecutionCommonSetting();

                // 共通設定セクションはフォルダの指定と状態の設定のみなので、直接設定する。
                XmlNode commonSetingNode = autoExecutionTarget.SelectSingleNode(XML_NODE_COMMONSETTINGS);
                // An element without a CommonSettings child is skipped, since the action type
                // needed below is read from there.
                if (commonSetingNode != null)
                {
                    XmlNode cabinetPathNode = commonSetingNode.SelectSingleNode(XML_NODE_CABINETPATH);
                    commonSetting.CabinetPath = (cabinetPathNode != null) ? cabinetPathNode.InnerText : null;

                    XmlNode folderPathNode = commonSetingNode.SelectSingleNode(XML_NODE_FOLDERPATH);
                    commonSetting.FolderPath = (folderPathNode != null) ? folderPathNode.InnerText : null;

                    XmlNode autoExecutionTypeNode = commonSetingNode.SelectSingleNode(XML_NODE_TYPE);
                    DtAutoExecutionType autoExecutionType = DtAutoExecutionType.None;
                    // A missing node passes null, which fails to parse and leaves
                    // AutoExecutionType at the settings object's default. Enum.TryParse matches
                    // member names case-sensitively and also accepts a numeric string.
                    if (Enum.TryParse<DtAutoExecutionType>((autoExecutionTypeNode != null) ? autoExecutionTypeNode.InnerText : null, out autoExecutionType))
                    {
                        commonSetting.AutoExecutionType = autoExecutionType;
                    }

                    // 一時停止状態の取得
                    XmlNode isSuspendedNode = commonSetingNode.SelectSingleNode(XML_NODE_ISSUSPENDED);
                    if (isSuspendedNode != null)
                    {
                        // The initial true is always overwritten by TryParse; IsSuspended is
                        // assigned only for "True" or "False" (any case, surrounding whitespace
                        // allowed), otherwise it keeps the settings object's default.
                        bool isSuspended = true;
                        if (bool.TryParse(isSuspendedNode.InnerText, out isSuspended))
                        {
                            commonSetting.IsSuspended = isSuspended;
                        }
                    }

                    // 自動実行種別が正常に取得できた場合のみ処理段階に進める
                    switch (commonSetting.AutoExecutionType)
                    {
                    // Only Print and ConvertPdf entries are rebuilt. For any other type, including
                    // one that failed to parse, updateAutoExecutionTarget stays null and the
                    // element is dropped, so it is gone from the file after the next save.
                    case DtAutoExecutionType.Print:
                        XmlNode printSettingsNode = autoExecutionTarget.SelectSingleNode(XML_NODE_PRINTSETTINGS);
                        updateAutoExecutionTarget = new CDtAutoExecutionTarget(commonSetting);
                        // A missing PrintSettings element still yields a settings object with
                        // default values, because readPrintSetting returns a new object when given
                        // a null node.
                        updateAutoExecutionTarget.PrintSettings = readPrintSetting(printSettingsNode);
                        break;
                    case DtAutoExecutionType.ConvertPdf:
                        XmlNode convertPdfSettingsNode = autoExecutionTarget.SelectSingleNode(XML_NODE_CONVERTPDFSETTINGS);
                        updateAutoExecutionTarget = new CDtAutoExecutionTarget(commonSetting);
                        updateAutoExecutionTarget.ConvertPdfSettings = readConvertPdfSetting(convertPdfSettingsNode);
                        break;
                    default:
                        break;
                    }

                    if (updateAutoExecutionTarget != null)
                    {
                        // Added with AddTarget directly; the Contains check that
                        // InsertAutoExecutionTarget makes is not done here.
                        this.m_targetList.AddTarget(updateAutoExecutionTarget);
                    }
                }
            }
        }

        /// <summary>
        /// プリンタ自動実行設定を読み込む
        /// </summary>
        /// <param name="i_printNode">対象のXMLノード</param>
        /// <returns>プリンタ設定</returns>
        private static CDtAutoExecutionPrintSettings readPrintSetting(XmlNode i_printNode)
        {
            // Each field is set only when its node is present and, for flags, when the text
            // parses; otherwise the value from the settings constructor remains. A null node
            // returns that default object unchanged.
            CDtAutoExecutionPrintSettings printSettings = new CDtAutoExecutionPrintSettings();

            if (i_printNode != null)
            {
                XmlNode printerNameNode = i_printNode.SelectSingleNode(XML_NODE_PRINTERNAME);
                // A missing node sets PrinterName to null explicitly instead of keeping the
                // constructor's value; TemplateFileName below works the same way.
                printSettings.PrinterName = (printerNameNode != null) ? printerNameNode.InnerText : null;

                XmlNode isUseTemplateNode = i_printNode.SelectSingleNode(XML_NODE_ISUSETEMPLATE);
                bool isUseTemplate = false;
                if (bool.TryParse((isUseTemplateNode != null) ? isUseTemplateNode.InnerText : null, out isUseTemplate))
                {
                    printSettings.IsUseTemplate = isUseTemplate;
                }

                XmlNode templateFileNameNode = i_printNode.SelectSingleNode(XML_NODE_TEMPLATEFILENAME);
                printSettings.TemplateFileName = (templateFileNameNode != null) ? templateFileNameNode.InnerText : null;

                XmlNode isPrintAnnotationNode = i_printNode.SelectSingleNode(XML_NODE_ISPRINTANNOTATION);
                bool isPrintAnnotation = false;
                // The ?. operator passes null for a missing node, which has the same effect as the
                // explicit null checks used above.
                if (bool.TryParse(isPrintAnnotationNode?.InnerText, out isPrintAnnotation))
                {
                    printSettings.IsPrintAnnotation = isPrintAnnotation;
                }
            }

            return printSettings;
        }

        /// <summary>
        /// PDF作成設定を読み込む
        /// </summary>
        /// <param name="i_convertPdfNode">対象のXMLノード</param>
        /// <returns>PDF作成設定</returns>
        private static CDtAutoExecutionConvertPdfSettings readConvertPdfSetting(XmlNode i_convertPdfNode)
        {
            // Built the same way as readPrintSetting: a new object with constructor defaults,
            // overwritten field by field only where the file holds a parsable value.
            CDtAutoExecutionConvertPdfSettings convertPdfSettings = new CDtAutoExecutionConvertPdfSettings();

            if (i_convertPdfNode != null)
            {
                // isFlag is reused for every boolean node. Each property is assigned only after
                // its own TryParse succeeds, so a value left from an earlier node is never
                // written.
                bool isFlag = false;
                XmlNode pdfAVersionNode = i_convertPdfNode.SelectSingleNode(XML_NODE_PDFAVERSION);
                DtPdfAVersion pdfAVersion = DtPdfAVersion.None;
                // Enum values are parsed by member name, the same form that
                // SaveTargetDefinitionFile writes with ToString(), so each saved value reads back
                // as the same member.
                if (Enum.TryParse((pdfAVersionNode != null) ? pdfAVersionNode.InnerText : null, out pdfAVersion))
                {
                    convertPdfSettings.PdfAVersion = pdfAVersion;
                }

                XmlNode compressionSettingNode = i_convertPdfNode.SelectSingleNode(XML_NODE_PDFCOMPRESSIONSETTING);
                DtPdfCompressionSettings pdfCompressionSetting = DtPdfCompressionSettings.None;
                if (Enum.TryParse((compressionSettingNode != null) ? compressionSettingNode.InnerText : null, out pdfCompressionSetting))
                {
                    convertPdfSettings.PdfCompressionSetting = pdfCompressionSetting;
                }

                XmlNode isLinearizedNode = i_convertPdfNode.SelectSingleNode(XML_NODE_ISLINEARIZED);
                if (bool.TryParse(isLinearizedNode?.InnerText, out isFlag))
                {
                    convertPdfSettings.IsLinearized = isFlag;
                }

                XmlNode isUnembeddedFontNode = i_convertPdfNode.SelectSingleNode(XML_NODE_ISUNEMBEDDEDFONT);
                if (bool.TryParse(isUnembeddedFontNode?.InnerText, out isFlag))
                {
                    convertPdfSettings.IsUnembeddedFont = isFlag;
                }

                XmlNode isConvertImagePdfNode = i_convertPdfNode.SelectSingleNode(XML_NODE_ISCONVERTIMAGEPDF);
                if (bool.TryParse(isConvertImagePdfNode?.InnerText, out isFlag))
                {
                    convertPdfSettings.IsConvertImagePdf = isFlag;
                }

                XmlNode isTextRecognizeNode = i_convertPdfNode.SelectSingleNode(XML_NODE_ISTEXTRECOGNIZE);
                if (bool.TryParse(isTextRecognizeNode?.InnerText, out isFlag))
                {
                    convertPdfSettings.IsTextRecognize = isFlag;
                }

                XmlNode ocrLanguageNode = i_convertPdfNode.SelectSingleNode(XML_NODE_OCRLANGUAGE);
                // The initial values Japanese, Monochrome and Dpi200 are overwritten by TryParse
                // even when parsing fails, so they are not fallbacks; on failure the property
                // keeps whatever the settings constructor set.
                DtOCRLanguage ocrLanguage = DtOCRLanguage.Japanese;
                if (Enum.TryParse((ocrLanguageNode != null) ? ocrLanguageNode.InnerText : null, out ocrLanguage))
                {
                    convertPdfSettings.OCRLanguage = ocrLanguage;
                }

                XmlNode imageColorModeNode = i_convertPdfNode.SelectSingleNode(XML_NODE_IMAGECOLORMODE);
                DtImageColorMode imageColorMode = DtImageColorMode.Monochrome;
                if (Enum.TryParse((imageColorModeNode != null) ? imageColorModeNode.InnerText : null, out imageColorMode))
                {
                    convertPdfSettings.ImageColorMode = imageColorMode;
                }

                XmlNode imageResolutionNode = i_convertPdfNode.SelectSingleNode(XML_NODE_IMAGERESOLUTION);
                DtTiffDpiSettingType imageResolution = DtTiffDpiSettingType.Dpi200;
                if (Enum.TryParse((imageResolutionNode != null) ? imageResolutionNode.InnerText : null, out imageResolution))
                {
                    convertPdfSettings.ImageResolution = imageResolution;
                }

                XmlNode isOrientationCorrectionNode = i_convertPdfNode.SelectSingleNode(XML_NODE_ISORIENTATIONCORRECTION);
                if (bool.TryParse(isOrientationCorrectionNode?.InnerText, out isFlag))
                {
                    convertPdfSettings.IsOrientationCorrection = isFlag;
                }

                XmlNode isSkewCorrectionNode = i_convertPdfNode.SelectSingleNode(XML_NODE_ISSKEWCORRECTION);
                if (bool.TryParse(isSkewCorrectionNode?.InnerText, out isFlag))
                {
                    convertPdfSettings.IsSkewCorrection = isFlag;
                }
            }

            return convertPdfSettings;
        }
        #endregion

        #region 設定書き込み
        /// <summary>
        /// フォルダ対象をファイルに保存する
        /// </summary>
        private void SaveTargetDefinitionFile()
        {
            // A new document is built from scratch and written over the file, so any element or
            // attribute not produced below is lost on each save.
            try
            {
                // XMLドキュメント生成
                XmlDocument xmlDocument = new XmlDocument();

                // ヘッダー追加
                XmlDeclaration declarationNode = xmlDocument.CreateXmlDeclaration("1.0", "utf-8", null);
                xmlDocument.AppendChild(declarationNode);

                // ルート追加
                XmlElement rootNode = xmlDocument.CreateElement(XML_ROOTNODE_AUTOEXECUTIONTARGETLIST);

                // 自動実行の実行時間の上限
                int executeTimeoutMinutes = GetExecuteTimeoutMinutes();

                // 自動実行の実行時間の上限が入力されていた場合
                if (executeTimeoutMinutes > 0)
                {
                    // Both timeouts are read back from the current file before it is replaced,
                    // which lets them survive every save. Only a value above 0 is written, so
                    // ExecuteTimeout="30" is kept as "30", while "0", "-5" or an unparsable value
                    // disappears from the file.
                    rootNode.SetAttribute(
                        XML_ATTRIBUTE_EXECUTETIMEOUT,
                        executeTimeoutMinutes.ToString(CultureInfo.InvariantCulture));
                }
                xmlDocument.AppendChild(rootNode);

                // ファイル作成完了検知時間の上限
                int fileCreationTimeoutMinutes = GetFileCreationTimeoutMinutes();

                // 監視対象フォルダに追加される文書のファイル作成完了検知時間の上限が入力されていた場合
                if (fileCreationTimeoutMinutes > 0)
                {
                    rootNode.SetAttribute(
                        XML_ATTRIBUTE_FILECREATIONTIMEOUT,
                        fileCreationTimeoutMinutes.ToString(CultureInfo.InvariantCulture));
                }
                // rootNode is already the document element. Appending a node that already has a
                // parent first removes it from there, so the root ends up in the same place and
                // the document still has a single root.
                xmlDocument.AppendChild(rootNode);

                // 監視対象リストが空でなければ
                if(this.m_targetList.TargetList.Count != 0 )
                {
                    // Entries are written in the list's enumeration order, and the next load reads
                    // them back in that order.
                    foreach (CDtAutoExecutionTarget autoExecutionTarget in this.m_targetList.TargetList)
                    {
                        XmlNode autoExecutionTargetNode = xmlDocument.CreateElement(XML_NODE_AUTOEXECUTIONTARGET);
                        rootNode.AppendChild(autoExecutionTargetNode);

                        // 基本情報
                        XmlNode commonSettingsNode = xmlDocument.CreateElement(XML_NODE_COMMONSETTINGS);
                        autoExecutionTargetNode.AppendChild(commonSettingsNode);
                        XmlNode cabinetPathNode = xmlDocument.CreateElement(XML_NODE_CABINETPATH);
                        // The paths are stored as element text, so XML special characters are
                        // escaped on write and restored when InnerText is read on load.
                        cabinetPathNode.InnerText = autoExecutionTarget.CabinetPath;
                        commonSettingsNode.AppendChild(cabinetPathNode);
                        XmlNode folderPathNode = xmlDocument.CreateElement(XML_NODE_FOLDERPATH);
                        folderPathNode.InnerText = autoExecutionTarget.FolderPath;
                        commonSettingsNode.AppendChild(folderPathNode);
                        XmlNode autoExecutionTypeNode = xmlDocument.CreateElement(XML_NODE_TYPE);
                        // Enum and bool values are written with ToString(), giving member names
                        // and "True" or "False", which are the forms the read methods parse.
                        autoExecutionTypeNode.InnerText = autoExecutionTarget.AutoExecutionType.ToString();
                        commonSettingsNode.AppendChild(autoExecutionTypeNode);
                        XmlNode isSuspendedNode = xmlDocument.CreateElement(XML_NODE_ISSUSPENDED);
                        isSuspendedNode.InnerText = autoExecutionTarget.IsSuspended.ToString();
                        commonSettingsNode.AppendChild(isSuspendedNode);
                        
                        // プリンタ印刷系
                        if (autoExecutionTarget.AutoExecutionType.Equals(DtAutoExecutionType.Print))
                        {
                            XmlNode printSettingsNode = xmlDocument.CreateElement(XML_NODE_PRINTSETTINGS);
                            autoExecutionTargetNode.AppendChild(printSettingsNode);
                            XmlNode printerNameNode = xmlDocument.CreateElement(XML_NODE_PRINTERNAME);
                            // PrintSettings is read without a null check, so a Print entry must
                            // carry a settings object when it is saved.
                            printerNameNode.InnerText = autoExecutionTarget.PrintSettings.PrinterName;
                            printSettingsNode.AppendChild(printerNameNode);
                            XmlNode isUseTemplateNode = xmlDocument.CreateElement(XML_NODE_ISUSETEMPLATE);
                            isUseTemplateNode.InnerText = autoExecutionTarget.PrintSettings.IsUseTemplate.ToString();
                            printSettingsNode.AppendChild(isUseTemplateNode);
                            XmlNode templateFileNameNode = xmlDocument.CreateElement(XML_NODE_TEMPLATEFILENAME);
                            templateFileNameNode.InnerText = autoExecutionTarget.PrintSettings.TemplateFileName;
                            printSettingsNode.AppendChild(templateFileNameNode);
                            XmlNode isPrintAnnotationNode = xmlDocument.CreateElement(XML_NODE_ISPRINTANNOTATION);
                            isPrintAnnotationNode.InnerText = autoExecutionTarget.PrintSettings.IsPrintAnnotation.ToString();
                            printSettingsNode.AppendChild(isPrintAnnotationNode);
                        }
                        // PDFファイル生成系
                        else if (autoExecutionTarget.AutoExecutionType.Equals(DtAutoExecutionType.ConvertPdf))
                        {
                            XmlNode convertPdfSettingsNode = xmlDocument.CreateElement(XML_NODE_CONVERTPDFSETTINGS);
                            autoExecutionTargetNode.AppendChild(convertPdfSettingsNode);
                            XmlNode pdfAVersionNode = xmlDocument.CreateElement(XML_NODE_PDFAVERSION);
                            // Likewise, a ConvertPdf entry must carry a non-null
                            // ConvertPdfSettings object when it is saved.
                            pdfAVersionNode.InnerText = autoExecutionTarget.ConvertPdfSettings.PdfAVersion.ToString();
                            convertPdfSettingsNode.AppendChild(pdfAVersionNode);
                            XmlNode pdfCompressionSettingNode = xmlDocument.CreateElement(XML_NODE_PDFCOMPRESSIONSETTING);
                            pdfCompressionSettingNode.InnerText = autoExecutionTarget.ConvertPdfSettings.PdfCompressionSetting.ToString();
                            convertPdfSettingsNode.AppendChild(pdfCompressionSettingNode);
                            XmlNode isLinearizedNode = xmlDocument.CreateElement(XML_NODE_ISLINEARIZED);
                            isLinearizedNode.InnerText = autoExecutionTarget.ConvertPdfSettings.IsLinearized.ToString();
                            convertPdfSettingsNode.AppendChild(isLinearizedNode);
                            XmlNode isUnembeddedFontNode = xmlDocument.CreateElement(XML_NODE_ISUNEMBEDDEDFONT);
                            isUnembeddedFontNode.InnerText = autoExecutionTarget.ConvertPdfSettings.IsUnembeddedFont.ToString();
                            convertPdfSettingsNode.AppendChild(isUnembeddedFontNode);
                            XmlNode isConvertImagePdfnode = xmlDocument.CreateElement(XML_NODE_ISCONVERTIMAGEPDF);
                            isConvertImagePdfnode.InnerText = autoExecutionTarget.ConvertPdfSettings.IsConvertImagePdf.ToString();
                            convertPdfSettingsNode.AppendChild(isConvertImagePdfnode);
                            XmlNode isTextRecognizeNode = xmlDocument.CreateElement(XML_NODE_ISTEXTRECOGNIZE);
                            isTextRecognizeNode.InnerText = autoExecutionTarget.ConvertPdfSettings.IsTextRecognize.ToString();
                            convertPdfSettingsNode.AppendChild(isTextRecognizeNode);
                            XmlNode ocrLanguageNode = xmlDocument.CreateElement(XML_NODE_OCRLANGUAGE);
                            ocrLanguageNode.InnerText = autoExecutionTarget.ConvertPdfSettings.OCRLanguage.ToString();
                            convertPdfSettingsNode.AppendChild(ocrLanguageNode);
                            XmlNode imageColorModeNode = xmlDocument.CreateElement(XML_NODE_IMAGECOLORMODE);
                            imageColorModeNode.InnerText = autoExecutionTarget.ConvertPdfSettings.ImageColorMode.ToString();
                            convertPdfSettingsNode.AppendChild(imageColorModeNode);
                            XmlNode imageResolutionNode = xmlDocument.CreateElement(XML_NODE_IMAGERESOLUTION);
                            imageResolutionNode.InnerText = autoExecutionTarget.ConvertPdfSettings.ImageResolution.ToString();
                            convertPdfSettingsNode.AppendChild(imageResolutionNode);
                            XmlNode isOrientationCorrectionNode = xmlDocument.CreateElement(XML_NODE_ISORIENTATIONCORRECTION);
                            isOrientationCorrectionNode.InnerText = autoExecutionTarget.ConvertPdfSettings.IsOrientationCorrection.ToString();
                            convertPdfSettingsNode.AppendChild(isOrientationCorrectionNode);
                            XmlNode isSkewCorrectionNode = xmlDocument.CreateElement(XML_NODE_ISSKEWCORRECTION);
                            isSkewCorrectionNode.InnerText = autoExecutionTarget.ConvertPdfSettings.IsSkewCorrection.ToString();
                            convertPdfSettingsNode.AppendChild(isSkewCorrectionNode);
                        }
                    }
                }
                
                // Writing goes through CDtXMLDocAccessor.XMLSave to the fixed definition path.
                this.m_xmlDefinitionAccessor.XMLSave(TARGET_DIFINITION_FILE_PATH, xmlDocument);
            }
            catch (CDtBaseXmlLoadException)
            {
                // Both catch blocks rethrow unchanged, so these exceptions, like any other, reach
                // whichever constructor or update method triggered the save.
                throw;
            }
            catch (NullReferenceException)
            {
                throw;
            }
        }
        #endregion
    }
}
