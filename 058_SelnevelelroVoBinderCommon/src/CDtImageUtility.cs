/*
 * Checks whether an image file is one the CPDFL wrapper supports, and converts images into a
 * supported file. Both public methods first open the file with checkOccurExceptionImageFile, so a
 * missing or unreadable file throws to the caller before any CPDFL work starts. The support check
 * asks a temporary CIwDALVINIADocument, which is disposed afterwards. Conversion requires an
 * existing destination folder and hands the work to CDtPDFModelCommon.GetConvertedImageFile. Each
 * method writes start and end entries to CDtDefines.LOGGER, with the end entry in a finally block.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Managed;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System.IO;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// CDtImageUtilityクラス
    /// </summary>
    public static class CDtImageUtility
    {
        /// <summary>
        /// CPDFLで対応している画像か。
        /// </summary>
        /// <param name="i_imageFilePath">[I ] 画像ファイルパス</param>
        /// <returns>是非</returns>
        public static bool IsCPDFLSupportedImage(string i_imageFilePath)
        {
            string l_methodName = "CDtImageUtility." + CIwLogger.GetMethodName("IsCPDFLSupportedImage");

            // Stays false if the open check throws, so the end log then reports false.
            bool l_isSupported = false;

            // Declared outside the try block so that finally can dispose it.
            CIwDALVINIADocument l_document = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(l_methodName, "Argument1 = {0}", i_imageFilePath);

                // i_imageFilelPathで指定したファイルが必ず存在している前提とする
                // モデル内で、存在しないファイルパスの場合は、直前にチェックを行っている。
                // 上記に記載した前提だが、想定外の事象発生として呼び出しもとに例外を伝搬する。
                checkOccurExceptionImageFile(i_imageFilePath);

                // CPDFLクラスを使用して判定
                l_document = new CIwDALVINIADocument();

                // 対応画像かどうか判定
                l_document.CheckSupportImage(i_imageFilePath, ref l_isSupported);
            }
            finally
            {
                // The document is still null when the open check throws before it is created, so
                // Dispose is skipped then.
                if (l_document != null)
                {
                    l_document.Dispose();
                    l_document = null;
                }

                // Runs in finally, so the end entry is logged even when an exception propagates.
                CDtDefines.LOGGER.LogFunctionEnd(l_methodName, "Return = {0}", l_isSupported);
            }

            return l_isSupported;
        }

        /// <summary>
        /// CPDFLで対応している画像に変換する
        /// </summary>
        /// <remarks>
        /// 事前に保存先フォルダが存在している前提とする
        /// </remarks>
        /// <param name="i_sourceFilePath">[I ] 変換元ファイルパス</param>
        /// <param name="i_destinationFolderPath">[I ] 変換先フォルダパス</param>
        /// <returns>変換済みファイルパス</returns>
        public static string ConvertCPDFLSupportedImage(string i_sourceFilePath, string i_destinationFolderPath)
        {
            string l_methodName = "CDtImageUtility." + CIwLogger.GetMethodName("ConvertCPDFLSupportedImage");

            string l_convertFilePath = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(l_methodName, "Argument1 = {0} : Argument2 = {1}", i_sourceFilePath, i_destinationFolderPath);

                // i_imageFilelPathで指定したファイルが必ず存在している前提とする
                // モデル内で、存在しないファイルパスの場合は、直前にチェックを行っている。
                // 上記に記載した前提だが、想定外の事象発生として呼び出しもとに例外を伝搬する。
                checkOccurExceptionImageFile(i_sourceFilePath);

                // 前提として保存先ディレクトリが存在することとしてる
                // 画像移行維持クラスを使用しているクラスにて、チェックしているため
                // カレントディレクトリからの相対パスで指定された場合の変換対応不要
                if (!Directory.Exists(i_destinationFolderPath))
                {
                    // フォルダの指定が存在しない場合
                    DirectoryNotFoundException l_notFoundDirectoryEx = new DirectoryNotFoundException("指定したフォルダが存在しない.");

                    // The finally block still runs and logs the empty path before this exception
                    // reaches the caller.
                    throw l_notFoundDirectoryEx;
                }

                // Unlike a missing file or folder, which throw, any conversion failure is
                // swallowed and reported as an empty path.
                try
                {
                    l_convertFilePath = CDtPDFModelCommon.GetConvertedImageFile(i_sourceFilePath, i_destinationFolderPath);
                }
                catch
                {
                    // 変換に失敗した場合
                    l_convertFilePath = string.Empty;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(l_methodName, "Return = {0}", l_convertFilePath);
            }

            // An empty string means the conversion failed; otherwise this is the path that
            // GetConvertedImageFile returned.
            return l_convertFilePath;
        }

        /// <summary>
        /// 画像ファイルを開いてみて、何かしら例外が発生した場合は、呼び出しもとに通知する。
        /// </summary>
        /// <param name="i_imageFilelPath">[I ] 画像ファイルパス</param>
        private static void checkOccurExceptionImageFile(string i_imageFilelPath)
        {
            string l_methodName = "CDtImageUtility." + CIwLogger.GetMethodName("checkOccurExceptionImageFile");
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(l_methodName, "Argument1 = {0}", i_imageFilelPath);

                // Opens and at once closes the file only to raise errors such as a missing file or
                // denied access. No content is read.
                using (FileStream fs = File.OpenRead(i_imageFilelPath)) { };
            }
            finally
            {
                // In finally so the end entry is written even when opening fails.
                CDtDefines.LOGGER.LogLocalFunctionEnd(l_methodName);
            }
        }
    }
}
