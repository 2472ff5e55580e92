/*
 * Static helpers for the Bates number dialogs. The file-name checks build a list of disallowed
 * strings and test names against it. The list holds the printable ASCII characters Windows rejects
 * in file names, optionally followed by the cabinet import rule's strings. SelectFolderPath and
 * SelectColor take an args object, show a dialog, and write the choice, or IsCancel, back into it.
 * The colour path converts between WPF Color, System.Drawing Color and Win32 integers for the
 * dialog's custom palette. DeleteTempFile and CheckAddBatesNumberFile log and swallow failures,
 * except OutOfMemoryException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// Bates番号ダイアログ操作に使用するユーティリティ．
    /// </summary>
    public static class CDtBatesNumberUtility
    {
        /// <summary>
        /// ログ用クラス名．
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBatesNumberUtility.";

        /// <summary>
        /// 入力された文字列にファイル名に利用できない文字が含まれているかをチェックする．
        /// </summary>
        /// <param name="i_targetFileName">チェック対象のファイル名．</param>
        /// <param name="i_isLibraryCheck">Libraryチェック．</param>
        /// <returns>使用できる場合はtrue．</returns>
        public static bool CheckInvalidFileName(string i_targetFileName, bool i_isLibraryCheck)
        {
            // Null or empty text passes; otherwise the check fails at the first disallowed string
            // found.
            bool isSuccess = true;

            if (!string.IsNullOrEmpty(i_targetFileName))
            {
                IList<string> invalidChars = GetInvalidFileNameStrings(i_isLibraryCheck);
                foreach (string invalidChar in invalidChars)
                {
                    // Each entry is looked for as a substring, so multi-character entries from the
                    // cabinet rule work the same way as single characters.
                    if (i_targetFileName.Contains(invalidChar))
                    {
                        isSuccess = false;
                        break;
                    }
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// ファイル名に使用できない文字（文字列）を返す．
        /// </summary>
        /// <param name="i_isContainLibrary">Libraryフォルダを含めるか．</param>
        /// <returns>使用できない文字．</returns>
        public static IList<string> GetInvalidFileNameStrings(bool i_isContainLibrary)
        {
            // A new list is built on each call, so callers may modify the result.
            List<string> invalidChars = new List<string>();

            // Windows規定のファイル名に使用できない文字列．
            char[] originalInvalidChars = System.IO.Path.GetInvalidFileNameChars();
            // GetInvalidFileNameChars also returns control characters. Only those from space to
            // tilde (0x20 to 0x7E) are kept, so '"' stays in the list while a tab is dropped, and
            // a name containing a tab passes.
            foreach (char c in originalInvalidChars)
            {
                // ASCII文字かチェック．
                if (c >= ' ' && c <= '~')
                {
                    invalidChars.Add(new string(c, 1));
                }
            }

            if (i_isContainLibrary)
            {
                Selnevel.elroVo.Editor.Integrate.Common.CDtImportFileNameRule rule = new Selnevel.elroVo.Editor.Integrate.Common.CDtImportFileNameRule();
                // The cabinet rule's entries are appended after the Windows ones without removing
                // duplicates, so a character in both lists appears twice.
                invalidChars.AddRange(rule.InvalidChars);
            }

            return invalidChars;
        }

        /// <summary>
        /// フォルダ参照ダイアログ表示処理．
        /// </summary>
        /// <param name="i_args">フォルダ参照ダイアログ表示の引数．</param>
        /// <exception cref="ArgumentNullException">
        /// 引数i_argsがnullの場合．
        /// </exception>
        public static void SelectFolderPath(CDtBatesNumberFolderSelectArgs i_args)
        {
            string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("SelectFolderPath");

            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName);

                // A null args object is logged and thrown; the finally block still logs the end.
                if (i_args == null)
                {
                    var excep = new ArgumentNullException("i_args");
                    CDtDefines.Logger.LogError("{0}", excep.Message);
                    throw excep;
                }

                // IsCabinet picks the cabinet browser; otherwise the Windows folder dialog is
                // used.
                if (i_args.IsCabinet)
                {
                    selectCabinetFolderPath(i_args);
                }
                else
                {
                    selectWindowsFolderPath(i_args);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// カラー選択処理．
        /// </summary>
        /// <param name="i_args">色選択ダイアログ表示の引数．</param>
        /// <exception cref="ArgumentNullException">
        /// 引数i_argsがnullの場合．
        /// </exception>
        public static void SelectColor(CDtBatesNumberColorSelectArgs i_args)
        {
            string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("SelectColor");

            try
            {
                CDtDefines.Logger.LogFunctionStart(methodName);

                if (i_args == null)
                {
                    var excep = new ArgumentNullException("i_args");
                    CDtDefines.Logger.LogError("{0}", excep.Message);
                    throw excep;
                }

                // The WinForms dialog is disposed when the using block ends, whether or not the
                // user confirmed.
                using (System.Windows.Forms.ColorDialog dialog = new System.Windows.Forms.ColorDialog())
                {
                    // パレット設定．
                    dialog.CustomColors = convertDrawingColors(i_args.ColorPalette);

                    // 選択フォント色設定．
                    dialog.Color = ConvertToDrawingColor(i_args.DefaultColor);

                    // Shown without an owner window.
                    System.Windows.Forms.DialogResult result = dialog.ShowDialog();

                    // On OK, both the palette and the colour are written back. On cancel,
                    // SelectedColor and the palette are left untouched and only IsCancel is set.
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        // パレット更新．
                        i_args.SetColorPalette(convertMediaColors(dialog.CustomColors));

                        // 選択色セット．
                        i_args.SelectedColor = ConvertToMediaColor(dialog.Color);
                    }
                    else
                    {
                        // キャンセル．
                        i_args.IsCancel = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(methodName);
            }
        }

        /// <summary>
        /// メディア色を描画色に変換する．
        /// </summary>
        /// <param name="i_mediaColor">メディア色．</param>
        /// <returns>描画色．</returns>
        public static Color ConvertToDrawingColor(System.Windows.Media.Color i_mediaColor)
        {
            // Channels are copied one by one with alpha kept; opaque black (255, 0, 0, 0) maps to
            // the same four values.
            return Color.FromArgb(i_mediaColor.A, i_mediaColor.R, i_mediaColor.G, i_mediaColor.B);
        }

        /// <summary>
        /// 描画色をメディア色に変換する．
        /// </summary>
        /// <param name="i_drawingColor">描画色．</param>
        /// <returns>メディア色．</returns>
        public static System.Windows.Media.Color ConvertToMediaColor(Color i_drawingColor)
        {
            return System.Windows.Media.Color.FromArgb(i_drawingColor.A, i_drawingColor.R, i_drawingColor.G, i_drawingColor.B);
        }

        /// <summary>
        /// Applicationから対象リソースをint値に変換して作成して返却します
        /// </summary>
        /// <param name="i_resourceId">検索対象リソース名</param>
        /// <returns>検索結果</returns>
        public static int GetInt32Value(string i_resourceId)
        {
            // FindResource throws when the key is missing. A resource that is not a string becomes
            // null, and int.Parse then throws ArgumentNullException; non-numeric text throws
            // FormatException. The invariant culture keeps parsing independent of the user's
            // regional settings.
            string converted = System.Windows.Application.Current.FindResource(i_resourceId) as string;
            return int.Parse(converted, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 一時保存用ファイル削除処理．
        /// </summary>
        /// <param name="i_deleteFileData">削除対象ファイル情報.</param>
        /// <exception cref="ArgumentNullException">
        /// 引数i_deleteFileDataがnullの場合．
        /// </exception>
        public static void DeleteTempFile(CDtInputFileData i_deleteFileData)
        {
            // The argument check sits inside the try, so the ArgumentNullException for a null
            // argument is caught by the general handler below, logged, and the call returns
            // normally.
            try
            {
                if (i_deleteFileData == null)
                {
                    var excep = new ArgumentNullException("i_deleteFileData");
                    CDtDefines.Logger.LogError("{0}", excep.Message);
                    throw excep;
                }

                // DL済み（編集Plusから持ち帰ったファイル）の場合はファイルを削除する．
                if (i_deleteFileData.IsDownloadedFile && System.IO.File.Exists(i_deleteFileData.FilePath))
                {
                    //ファイル、フォルダを削除
                    CDtTemporaryFolderCreater.DeleteFile(i_deleteFileData.FilePath);
                    // Reached only for a file marked as downloaded that still existed when
                    // checked; after it is deleted, its containing folder is examined.
                    string folder = System.IO.Path.GetDirectoryName(i_deleteFileData.FilePath);
                    // GetFiles counts files only, not subfolders, so the folder is removed once
                    // its last file is gone.
                    if (System.IO.Directory.GetFiles(folder).Length == 0)
                    {
                        CDtTemporaryFolderCreater.DeleteFolder(folder);
                    }
                }
            }
            // 失敗した場合でもエラーを無視し続行する．
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // OutOfMemoryException is logged and rethrown; all other failures are logged and
                // ignored.
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
            }
        }

        /// <summary>
        /// Bates番号機能を付加できるファイルか．
        /// </summary>
        /// <param name="i_targetFilePath">チェック対象ファイルパス</param>
        /// <returns>ファイルを付加できるならtrue</returns>
        public static bool CheckAddBatesNumberFile(string i_targetFilePath)
        {
            // ログ用メソッド名
            string methodName = LOG_CLASS_NAME + CIwLogger.GetMethodName("CheckAddBatesNumberFile");
            bool ret = false;
            try
            {
                // 引数：{0}
                CDtDefines.Logger.LogFunctionStart(methodName, "Argument1 = {0}", i_targetFilePath);

                // GetExtension returns null for a null path and an empty string for a name without
                // an extension, so both fall to the else branch and are accepted. The comparison
                // ignores case, so ".PDF" counts as PDF.
                string ext = System.IO.Path.GetExtension(i_targetFilePath);
                // 拡張子がPDFのものに対してはPDF取込み時のチェックと同等のチェックを行う
                if (string.Equals(ext, ".pdf", StringComparison.OrdinalIgnoreCase))
                {
                    System.IO.FileAttributes attr = System.IO.File.GetAttributes(i_targetFilePath);
                    // A read-only PDF is rejected, so ret stays false.
                    if ((attr & System.IO.FileAttributes.ReadOnly) != System.IO.FileAttributes.ReadOnly)
                    {
                        // A PDF is accepted only when the type check reports neither Encryption
                        // nor Certification. A result of Encryption gives a nonzero AND and ret
                        // stays false; other flags in the result do not matter.
                        DtPdfFileTypeCheckResult typeCheckResult = DtPdfFileTypeCheckResult.Encryption | DtPdfFileTypeCheckResult.Certification;
                        DtPdfFileTypeCheckResult checkResult = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.CDtPDFUtility.CheckPdfFileType(i_targetFilePath);
                        if ((typeCheckResult & checkResult) == 0)
                        {
                            ret = true;
                        }
                    }
                }
                else
                {
                    // PDF以外（Office文書やヘアファイル）の場合、常にBates番号機能を付加する
                    ret = true;
                }
            }
            // 失敗した場合でもエラーを無視し続行する．
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                // Any other failure, such as FileNotFoundException from GetAttributes for a
                // missing PDF, makes the file count as not eligible.
                CDtDefines.Logger.LogErrorException(e);
                ret = false;
            }
            finally
            {
                // 戻り値：{0}
                CDtDefines.Logger.LogFunctionEnd(methodName, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// フォルダ参照ダイアログ表示処理(キャビネット内フォルダ参照)．
        /// </summary>
        /// <param name="i_args">フォルダ参照ダイアログ表示の引数．</param>
        private static void selectCabinetFolderPath(CDtBatesNumberFolderSelectArgs i_args)
        {
            // The cabinet browser opens at the default path. On OK it fills both SelectedPath and
            // Result, and the view model keeps Result as the cabinet folder data.
            using (Browser.BrowserLib.CDtFolderBrowserDialog dialog = new Browser.BrowserLib.CDtFolderBrowserDialog())
            {
                dialog.Title = System.Windows.Application.Current.FindResource("GL_ITE_1042_0001") as string;
                dialog.SelectedRootDirectoryPath = i_args.DefaultPath;

                Browser.Common.DtBrowserDialogResult result = dialog.ShowBrowserDialog(i_args.Owner);

                if (result == Browser.Common.DtBrowserDialogResult.OK)
                {
                    i_args.SelectedPath = dialog.SelectedPath;
                    i_args.Result = dialog.GetFileData();
                }
                else
                {
                    i_args.IsCancel = true;
                }
            }
        }

        /// <summary>
        /// フォルダ参照ダイアログ表示処理(Windowsフォルダ参照)．
        /// </summary>
        /// <param name="i_args">フォルダ参照ダイアログ表示の引数．</param>
        private static void selectWindowsFolderPath(CDtBatesNumberFolderSelectArgs i_args)
        {
            // While the shared helper reports a folder dialog already open, the user is asked what
            // to do. Retry checks again; any other answer cancels the selection without opening a
            // dialog.
            while (Selnevel.elroVo.Common.Utility.CDtFormsFolderBrowserDialogHelper.IsShowDialog)
            {
                Library.UI.DtMessageResult result = Common.CDtMessageBox.ShowMessageBox(i_args.Owner, "MG_ITE_0158");
                if (result != Library.UI.DtMessageResult.Retry)
                {
                    i_args.IsCancel = true;
                    return;
                }
            }

            Selnevel.elroVo.Common.Utility.CDtFormsFolderBrowserDialogHelper dialogHelper = Selnevel.elroVo.Common.Utility.CDtFormsFolderBrowserDialogHelper.GetInstance();
            Selnevel.elroVo.Common.Utility.CDtFormsFolderBrowserDialogInfo info = new Selnevel.elroVo.Common.Utility.CDtFormsFolderBrowserDialogInfo();

            info.Description = i_args.Description;
            info.WPFOwnerWindow = i_args.Owner;
            info.DefaultFolder = i_args.DefaultPath;

            // On OK only SelectedPath is filled; Result is not assigned on this path.
            System.Windows.Forms.DialogResult dialogResult = dialogHelper.ShowDialogNoAnotherDomain(info);

            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
                i_args.SelectedPath = info.SelectedFolder;
            }
            else
            {
                i_args.IsCancel = true;
            }
        }

        /// <summary>
        /// メディア色(RGB)を色の整数値(Win32)に変換する．
        /// </summary>
        /// <param name="i_mediaColors">メディア色リスト．</param>
        /// <returns>色の整数値のリスト．</returns>
        private static int[] convertDrawingColors(IList<System.Windows.Media.Color> i_mediaColors)
        {
            // Null input gives null output. ToWin32 packs only red, green and blue, with red in
            // the low byte, so alpha is lost. Opaque red (255, 0, 0) becomes 255, and pure blue
            // becomes 0xFF0000.
            int[] drawingColors = null;

            if (i_mediaColors != null)
            {
                drawingColors = new int[i_mediaColors.Count];
                for (int i = 0; i < i_mediaColors.Count; i++)
                {
                    Color drawingColor = ConvertToDrawingColor(i_mediaColors[i]);
                    drawingColors[i] = System.Drawing.ColorTranslator.ToWin32(drawingColor);
                }
            }

            return drawingColors;
        }

        /// <summary>
        /// 色の整数値(Win32)をメディア色(RGB)に変換する．
        /// </summary>
        /// <param name="i_drawingColors">色の整数値のリスト．</param>
        /// <returns>色のリスト．</returns>
        private static IList<System.Windows.Media.Color> convertMediaColors(int[] i_drawingColors)
        {
            List<System.Windows.Media.Color> mediaColors = new List<System.Windows.Media.Color>();

            // An empty array yields an empty list. FromWin32 returns opaque colours, so a palette
            // entry that went in semi-transparent comes back with alpha 255.
            if (0 < i_drawingColors.Count<int>())
            {
                for (int i = 0; i < i_drawingColors.Count<int>(); i++)
                {
                    Color drawingColor = System.Drawing.ColorTranslator.FromWin32(i_drawingColors[i]);
                    mediaColors.Add(ConvertToMediaColor(drawingColor));
                }
            }

            return mediaColors;
        }
    }
}
