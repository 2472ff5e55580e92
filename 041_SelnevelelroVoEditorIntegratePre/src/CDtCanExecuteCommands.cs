/*
 * Computes on/off flags for the preview's PDF commands (divide, extract, copy, delete, rotate,
 * export, start edit) from the state held by a CDtEditorPreviewManager. CanExecuteUpdate refreshes
 * seven of these flags in one pass. Each per-command method calls the shared canPdfControl gate,
 * and some then add a page-count limit. The gate reads the manager's edit mode, the cached library
 * file path, the working folder and the cache's page check, and combines them with CanUpload,
 * which callers can set to withdraw permission. The flags are plain stored values, so they change
 * only when one of these methods runs or a caller assigns them.
 */
using System;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Editor.Integrate.Preview
{
    /// <summary>
    /// コマンド実行可能判定クラス
    /// </summary>
    public class CDtCanExecuteCommands
    {
        /// <summary>
        /// 分割実行可能プロパティ
        /// </summary>
        public bool CanExecutePdfDivide
        {
            get;
            set;
        }


        /// <summary>
        /// 抽出実行可能プロパティ
        /// </summary>
        public bool CanExecutePdfExtract
        {
            get;
            set;
        }

        /// <summary>
        /// コピー実行可能プロパティ
        /// </summary>
        public bool CanExecutePdfCopy
        {
            get;
            set;
        }

        /// <summary>
        /// 削除実行可能プロパティ
        /// </summary>
        public bool CanExecutePdfDelete
        {
            get;
            set;
        }
        
        /// <summary>
        /// ページ回転実行可能プロパティ
        /// </summary>
        public bool CanExecutePdfPagesRotate
        {
            get;
            set;
        }

        /// <summary>
        /// ページエクスポート実行可能プロパティ
        /// </summary>
        public bool CanExecutePdfPagesExport
        {
            get;
            set;
        }

        /// <summary>
        /// プレビュー編集開始実行可能プロパティ
        /// </summary>
        public bool CanExecutePreviewEditStart
        {
            get;
            set;
        }

        /// <summary>
        /// プレビュー編集実行可能プロパティ
        /// </summary>
        public bool CanExecutePreviewEdit
        {
            get;
            set;
        }


        /// <summary>
        /// Source of every state the checks read; the checks dereference it and its
        /// PreviewDataCache without null tests.
        /// </summary>
        public CDtEditorPreviewManager EditorPreviewManager
        {
            get;
            set;
        }

        /// <summary>
        /// アップロード行＝中止等の状況の判断で実行可能かどうか
        /// </summary>
        public bool CanUpload
        {
            // Starts true; when set false, canPdfControl returns false for every command, because
            // each of its successful paths ends on this value.
            get;
            set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_editorPreviewManager"></param>
        public CDtCanExecuteCommands(CDtEditorPreviewManager i_editorPreviewManager)
        {
            // Command flags start disabled until the first check runs; CanUpload alone starts true
            // so that the first update can enable commands.
            CanExecutePdfDivide = false;
            CanExecutePdfExtract = false;
            CanExecutePdfCopy = false;
            CanExecutePdfDelete = false;
            CanExecutePdfPagesRotate = false;
            CanExecutePdfPagesExport = false;
            CanUpload = true;
            EditorPreviewManager = i_editorPreviewManager;
        }

        /// <summary>
        /// コマンド実行判定の一括チェックメソッド
        /// </summary>
        public void CanExecuteUpdate()
        {
            // Each call writes only its own flag, so adding a command means adding its method here
            // as well.
            CanPdfDivide();
            CanPdfExtract();
            CanPdfCopy();
            CanPdfDelete();
            CanPdfPagesRotate();
            CanPdfPagesExport();
            CanPreviewEditStart();
        }

        /// <summary>
        /// 分割実行可能メソッド
        /// </summary>
        public void CanPdfDivide()
        {
            // Divide is the only command that requires IsPageCheck to report true; the others only
            // need it to be non-null.
            CanExecutePdfDivide = canPdfControl(true, false);
        }

        /// <summary>
        /// 抽出実行可能メソッド
        /// </summary>
        public void CanPdfExtract()
        {
            // Extract and copy both run the path checks; extract also needs more than one page, so
            // TotalPage 1 or 0 disables it.
            CanExecutePdfExtract = canPdfControl(false, false);

            if (CanExecutePdfExtract)
            {
                //ページ数が一枚の時は抽出不可にする。
                if (EditorPreviewManager.PreviewDataCache.TotalPage <= 1)
                {
                    CanExecutePdfExtract = false;
                }
            }
        }

        /// <summary>
        /// コピー実行可能メソッド
        /// </summary>
        public void CanPdfCopy()
        {
            CanExecutePdfCopy = canPdfControl(false, false);
        }

        /// <summary>
        /// 削除実行可能メソッド
        /// </summary>
        public void CanPdfDelete()
        {
            // Delete skips the library path and working folder checks but, like extract, is turned
            // off when TotalPage is 1 or less.
            CanExecutePdfDelete = canPdfControl(false, true);
            if (CanExecutePdfDelete)
            {
                //ページ数が一枚の時は削除不可にする。
                if (EditorPreviewManager.PreviewDataCache.TotalPage <= 1)
                {
                    CanExecutePdfDelete = false;
                }
            }
        }
        
        /// <summary>
        /// ページ回転実行可能メソッド
        /// </summary>
        public void CanPdfPagesRotate()
        {
            // Rotate, export and edit start share one rule: the gate without path checks, then
            // disabled only when TotalPage is below 1, so a single-page document still allows
            // them.
            CanExecutePdfPagesRotate = canPdfControl(false, true);

            if (CanExecutePdfPagesRotate)
            {
                if (EditorPreviewManager.PreviewDataCache.TotalPage < 1)
                {
                    CanExecutePdfPagesRotate = false;
                }
            }
        }

        /// <summary>
        /// ページエクスポート実行可能メソッド
        /// </summary>
        public void CanPdfPagesExport()
        {
            CanExecutePdfPagesExport = canPdfControl(false, true);

            if (CanExecutePdfPagesExport)
            {
                if (EditorPreviewManager.PreviewDataCache.TotalPage < 1)
                {
                    CanExecutePdfPagesExport = false;
                }
            }
        }
        
        /// <summary>
        /// プレビュー編集開始実行可能メソッド
        /// </summary>
        public void CanPreviewEditStart()
        {
            CanExecutePreviewEditStart = canPdfControl(false, true);

            if (CanExecutePreviewEditStart)
            {
                if (EditorPreviewManager.PreviewDataCache.TotalPage < 1)
                {
                    CanExecutePreviewEditStart = false;
                }
            }
        }

        /// <summary>
        /// 判断用共通メソッド
        /// </summary>
        /// <param name="i_isPageCheck"></param>
        /// <param name="i_isWorkingFolderItemCheck"></param>
        /// <returns></returns>
        private bool canPdfControl(bool i_isPageCheck, bool i_isWorkingFolderItemCheck)
        {
            // Edit mode disables every command before any path or page state is looked at.
            if (EditorPreviewManager.IsEditMode)
            {
                return false;
            }

            // Passing true skips this block, so the library path and working folder tests run only
            // when the argument is false.
            if (!i_isWorkingFolderItemCheck)
            {
                if (String.IsNullOrEmpty(EditorPreviewManager.PreviewDataCache.LibraryFilePath))
                {
                    return false;
                }

                //作業フォルダの配下で実行しようとしたら実行不可
                string workingFolderPath = CDtWorkingFolderConstants.GetWorkingFolderPath();

                // An empty working folder path turns the containment test off, so any non-empty
                // library path passes.
                if (!String.IsNullOrEmpty(workingFolderPath))
                {
                    //作業フォルダ内部かチェック
                    Uri _checkUri = new Uri(EditorPreviewManager.PreviewDataCache.LibraryFilePath);

                    // The file path is turned into a Uri so its LocalPath can be compared; the
                    // comparison ignores case, so a file under C:\Work matches a working folder of
                    // c:\work. A path that Uri cannot parse throws UriFormatException out of this
                    // method.
                    if (_checkUri.LocalPath.StartsWith(workingFolderPath, StringComparison.OrdinalIgnoreCase))
                    {
                        //編集中
                        return false;
                    }
                }
            }

            var flg = EditorPreviewManager.PreviewDataCache.IsPageCheck();

            // A null result disables the command regardless of the other inputs.
            if (!flg.HasValue)
            {
                return false;
            }

            // Trace: divide with IsPageCheck true and CanUpload true returns true; with
            // IsPageCheck false it returns false, while copy in the same state still returns
            // CanUpload.
            if (i_isPageCheck)
            {
                return flg.Value && CanUpload;
            }

            return CanUpload;
        }
    }
}
