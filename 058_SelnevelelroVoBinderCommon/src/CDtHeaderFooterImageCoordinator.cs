/*
 * Manages image files referenced by header and footer settings: a whole-document header and footer
 * plus per-chapter ones, each area with optional Left, Center and Right positions. Instance
 * methods use the folder given to the constructor: one has each present position in all four area
 * kinds save its image there, another deletes files in that folder that an in-use list does not
 * name. Static methods take a layouted-page and a document-page setting and handle the layouted
 * one first. Each goes through a walker that picks areas by HeaderSettingType and
 * FooterSettingType, then an area helper visiting Left, Center, Right. Most methods log entry and
 * exit, exit in a finally block.
 */
using Selnevel.iW.Common.Library.Log;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// YAWARA ヘッダ・フッター画像データ調整クラス
    /// </summary>
    public class CDtHeaderFooterImageCoordinator
    {
        #region 変数

        /// <summary>クラス名</summary>
        private const string LOG_CLASS_NAME = "CDtHeaderFooterImageCoordinator";
        /// <summary>ヘッダ・フッターに使用する画像保存先パス</summary>
        private string m_imageSavePath = string.Empty;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// ヘッダ・フッターに使用する画像保存先パスを指定して、ヘッダ・フッター画像データ調整クラスの新しいインスタンスを初期化する
        /// </summary>
        /// <param name="i_imageSavePath">ヘッダ・フッターに使用する画像保存先パス</param>
        public CDtHeaderFooterImageCoordinator(string i_imageSavePath)
        {
            // The path is stored as given, with no null or existence check.
            // SaveHeaderFooterImageFile hands it to each position's SaveImage.
            // DeleteHeaderFooterImageFile acts only when Directory.Exists reports the folder,
            // which is false for null or empty, so such a value makes deletion do nothing. The
            // static methods never read this field; they take their folder as an argument.
            this.m_imageSavePath = i_imageSavePath;
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        /// YAWARA ヘッダ・フッター画像データ調整クラス 画像ファイル保存
        /// </summary>
        /// <param name="i_headerFooter">YAWARA ヘッダ・フッター データ</param>
        /// <param name="i_useNewGuid">新しいGUIDの使用設定</param>
        public void SaveHeaderFooterImageFile(CDtHeaderFooter i_headerFooter, bool i_useNewGuid)
        {
            // Combined with the class-name constant to label this method's start and end log
            // entries; the same pattern repeats in each logged method below.
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                // Logged inside the try so the finally still writes the end entry if a save below
                // throws. An exception from any SaveImage call is not caught here, and it aborts
                // the areas not yet saved.
                CDtDefines.LOGGER.LogFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1}", i_headerFooter, i_useNewGuid);
                // A null settings object saves nothing and returns without error.
                if (i_headerFooter != null)
                {
                    //文書全体のヘッダ領域
                    if (i_headerFooter.EntireDocumentHeader != null)
                    {
                        // Unlike the static walkers further down, this method ignores
                        // HeaderSettingType and FooterSettingType. The whole-document header is
                        // saved even when chapter headers are the active setting, so images in
                        // inactive areas are saved too.
                        saveHeaderFooterAreaImages(i_headerFooter.EntireDocumentHeader, i_useNewGuid);
                    }

                    //章ごとのヘッダ領域
                    if (i_headerFooter.EveryChapterHeaders != null && i_headerFooter.EveryChapterHeaders.Count > 0)
                    {
                        // The Count check only skips an empty loop; an empty collection would do
                        // nothing anyway. Only the area values are used, and the chapter range
                        // keys play no part in saving.
                        foreach (KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea> everyChapterHeader in i_headerFooter.EveryChapterHeaders)
                        {
                            // Each chapter area is saved in the collection's enumeration order,
                            // with the same new-GUID flag as every other area in this call.
                            saveHeaderFooterAreaImages(everyChapterHeader.Value, i_useNewGuid);
                        }
                    }

                    //文書全体のフッタ領域
                    if (i_headerFooter.EntireDocumentFooter != null)
                    {
                        // Footers follow all headers and use the same null guard as the
                        // whole-document header.
                        saveHeaderFooterAreaImages(i_headerFooter.EntireDocumentFooter, i_useNewGuid);
                    }

                    //章ごとのフッタ領域
                    if (i_headerFooter.EveryChapterFooters != null && i_headerFooter.EveryChapterFooters.Count > 0)
                    {
                        // Per-chapter footers mirror the per-chapter header loop: each chapter
                        // area in the collection is saved, whatever FooterSettingType says.
                        foreach (KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea> everyChapterFooter in i_headerFooter.EveryChapterFooters)
                        {
                            saveHeaderFooterAreaImages(everyChapterFooter.Value, i_useNewGuid);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(_methodName, "Return = {0}");
            }
        }

        #endregion

        #region 静的メソッド

        /// <summary>
        /// ヘッダ・フッターに使用している画像ファイルパス一覧を取得する
        /// </summary>
        /// <param name="i_layoutedPageHeaderFooter">割付設定ページ ヘッダ・フッター設定</param>
        /// <param name="i_documentPageHeaderFooter">文書設定ページ ヘッダ・フッター設定</param>
        /// <returns>ヘッダ・フッターに使用している画像ファイルパス一覧</returns>
        public static IList<string> GetHeaderFooterImageFilePath(CDtHeaderFooter i_layoutedPageHeaderFooter, CDtHeaderFooter i_documentPageHeaderFooter)
        {
            // Passing false limits the result to the areas selected by each setting's
            // HeaderSettingType and FooterSettingType, so images held only in inactive areas are
            // left out. Call the three-argument overload with true to include them.
            return GetHeaderFooterImageFilePath(i_layoutedPageHeaderFooter, i_documentPageHeaderFooter, false);
        }

        /// <summary>
        /// ヘッダ・フッターに使用している画像ファイルパス一覧を取得する
        /// </summary>
        /// <param name="i_layoutedPageHeaderFooter">割付設定ページ ヘッダ・フッター設定</param>
        /// <param name="i_documentPageHeaderFooter">文書設定ページ ヘッダ・フッター設定</param>
        /// <param name="i_getAllImageFilePath">すべてのヘッダ・フッター画像ファイルパスを取得フラグ</param>
        /// <returns>ヘッダ・フッターに使用している画像ファイルパス一覧</returns>
        public static IList<string> GetHeaderFooterImageFilePath(CDtHeaderFooter i_layoutedPageHeaderFooter, CDtHeaderFooter i_documentPageHeaderFooter, bool i_getAllImageFilePath)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            // If LogFunctionStart throws, the finally logs this null value and the exception
            // propagates. Null is therefore never actually returned.
            List<string> _imageFilePathList = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_layoutedPageHeaderFooter, i_documentPageHeaderFooter, i_getAllImageFilePath);
                // Callers get this empty list when neither setting contributes any path, so a
                // normal return is never null.
                _imageFilePathList = new List<string>();

                // Paths from both settings gather here first, duplicates included, so they can be
                // deduplicated together at the end.
                List<string> _pathList = new List<string>();

                if (i_layoutedPageHeaderFooter != null)
                {
                    // Layouted-page paths go in first, so in the deduplicated result they keep
                    // their places ahead of document-page paths.
                    _pathList.AddRange(getHeaderFooterImageFilePath(i_layoutedPageHeaderFooter, i_getAllImageFilePath));
                }
                // Either setting may be null on its own; a null one simply contributes nothing.
                if (i_documentPageHeaderFooter != null)
                {
                    _pathList.AddRange(getHeaderFooterImageFilePath(i_documentPageHeaderFooter, i_getAllImageFilePath));
                }

                // When nothing was gathered, the empty list created above is returned unchanged.
                if (_pathList.Count > 0)
                {
                    // Distinct keeps the first occurrence of each path in its original order,
                    // using ordinal, case-sensitive string equality. Example: layouted gives
                    // ["a.png", "b.png"] and document gives ["b.png", "C.png", "c.png"]; the
                    // result is ["a.png", "b.png", "C.png", "c.png"]. A relative and an absolute
                    // form of the same file also count as two paths.
                    _imageFilePathList = _pathList.Distinct().ToList();
                }
            }
            finally
            {
                // The returned list is written to the end log as well.
                CDtDefines.LOGGER.LogFunctionEnd(_methodName, "Return = {0}", _imageFilePathList);
            }
            return _imageFilePathList;
        }

        /// <summary>
        /// ヘッダ・フッターに使用している画像ファイルを保存パスへコピーする（上書き保存）
        /// </summary>
        /// <param name="i_imageDirectoryPath">画像パス</param>
        /// <param name="i_layoutedPageHeaderFooter">割付設定ページ ヘッダ・フッター設定</param>
        /// <param name="i_documentPageHeaderFooter">文書設定ページ ヘッダ・フッター設定</param>
        public static void CopyHeaderFooterImage(string i_imageDirectoryPath, CDtHeaderFooter i_layoutedPageHeaderFooter, CDtHeaderFooter i_documentPageHeaderFooter)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_imageDirectoryPath, i_layoutedPageHeaderFooter, i_documentPageHeaderFooter);
                // The folder argument is not checked here; it is created on demand when a position
                // with an image path is copied. Each copy rewrites ImageFilePath on the objects
                // passed in, so afterwards the caller's settings point into the folder for every
                // image that was found and copied.
                if (i_layoutedPageHeaderFooter != null)
                {
                    copyHeaderFooterImage(i_imageDirectoryPath, i_layoutedPageHeaderFooter);
                }
                if (i_documentPageHeaderFooter != null)
                {
                    // The document-page setting is copied second. If it names a file with the same
                    // file name as one already copied, that copy replaces the earlier one in the
                    // folder, because copying overwrites.
                    copyHeaderFooterImage(i_imageDirectoryPath, i_documentPageHeaderFooter);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(_methodName);
            }
        }

        /// <summary>
        /// ヘッダ・フッターに使用しなくなった画像ファイルを削除する
        /// </summary>
        /// <param name="i_useHeaderFooterImageFilePathList">使用中のヘッダ・フッター画像ファイルパス一覧</param>
        public void DeleteHeaderFooterImageFile(IList<string> i_useHeaderFooterImageFilePathList)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(_methodName, "Argument1 = {0}", i_useHeaderFooterImageFilePathList);
                // A null list deletes nothing, but an empty list means no file is in use, so every
                // file directly in the save folder is deleted.
                if (i_useHeaderFooterImageFilePathList != null)
                {
                    // Entries are turned into full paths because FileInfo.FullName below is always
                    // absolute. Comparing raw relative entries would never match and would delete
                    // files still in use.
                    List<string> _fullPathList = new List<string>();
                    foreach (string _filePath in i_useHeaderFooterImageFilePathList)
                    {
                        // GetFullPath resolves a relative entry against the process's current
                        // directory, not against m_imageSavePath, and normalises separators and
                        // dot segments. Example: with current directory C:\app, "img\a.png"
                        // becomes C:\app\img\a.png. A null or empty entry makes GetFullPath throw,
                        // which ends the method before anything is deleted.
                        _fullPathList.Add(Path.GetFullPath(_filePath));
                    }
                    // A missing save folder leaves nothing to clean up, so the method ends without
                    // error.
                    if (Directory.Exists(m_imageSavePath))
                    {
                        DirectoryInfo _directoryInfo = new DirectoryInfo(m_imageSavePath);
                        // GetFiles returns only the files directly in the folder; files in
                        // subfolders are never considered or deleted.
                        foreach (FileInfo _fileInfo in _directoryInfo.GetFiles())
                        {
                            // List.Contains uses ordinal, case-sensitive equality. An in-use path
                            // must match the file's full name exactly, letter case included, for
                            // that file to be kept.
                            if (!_fullPathList.Contains(_fileInfo.FullName))
                            {
                                // Deletion happens at once. An exception on one file stops the
                                // loop and leaves the later files in place.
                                _fileInfo.Delete();
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(_methodName);
            }
        }

        /// <summary>
        /// ヘッダ・フッターに格納している画像の情報が一致するか
        /// </summary>
        /// <param name="i_originalHeaderFooter">オリジナルのヘッダー・フッター情報</param>
        /// <param name="i_editHeaderFooter">チェック対象のヘッダー・フッター情報</param>
        /// <returns>一致する場合：true 不一致の場合：false</returns>
        public static bool EqualsHeaderFooterImage(CDtHeaderFooter i_originalHeaderFooter, CDtHeaderFooter i_editHeaderFooter)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            // Starting at true means two null settings compare as equal. So do two settings whose
            // original header and footer types are both None.
            bool _ret = true;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1}", i_originalHeaderFooter, i_editHeaderFooter);
                // 片方だけnull ⇒ falseを返す
                if ((i_originalHeaderFooter == null && i_editHeaderFooter != null) || (i_originalHeaderFooter != null && i_editHeaderFooter == null))
                {
                    _ret = false;
                }

                // Each later stage runs only while the result is still true, so the first mismatch
                // decides the answer.
                if (_ret)
                {
                    // ヘッダ情報 同じかチェック
                    if (i_originalHeaderFooter != null && i_editHeaderFooter != null)
                    {
                        // Only the original's HeaderSettingType chooses what is compared; the
                        // edited setting's type is never compared. An edit switched to another
                        // type still matches if the areas chosen by the original's type have equal
                        // image IDs.
                        switch (i_originalHeaderFooter.HeaderSettingType)
                        {
                            case DtHeaderFooterSettingType.EntireDocument:
                                // Only the whole-document header areas are compared; per-chapter
                                // headers are ignored in this case.
                                _ret = equalsHeaderFooterAreaImage(i_originalHeaderFooter.EntireDocumentHeader, i_editHeaderFooter.EntireDocumentHeader);
                                break;
                            case DtHeaderFooterSettingType.EveryChapter:
                                // A different chapter count means no match, without comparing any
                                // image. Both EveryChapterHeaders collections must be non-null
                                // here, since Count is read on each.
                                _ret = i_originalHeaderFooter.EveryChapterHeaders.Count == i_editHeaderFooter.EveryChapterHeaders.Count;
                                if (_ret)
                                {
                                    // Areas are paired by position in each collection's
                                    // enumeration order, not by matching range keys. Example: if
                                    // the original enumerates chapters A then B and the edit
                                    // enumerates B then A, area A is compared with area B.
                                    List<CDtHeaderFooterArea> _beforeHeaderFooterAreaList = i_originalHeaderFooter.EveryChapterHeaders.Values.ToList();
                                    List<CDtHeaderFooterArea> _afterHeaderFooterAreaList = i_editHeaderFooter.EveryChapterHeaders.Values.ToList();
                                    // The loop stops at the first pair whose images differ. Two
                                    // empty collections leave the result true.
                                    for (int _headerFooterIndex = 0; _headerFooterIndex < _beforeHeaderFooterAreaList.Count; _headerFooterIndex++)
                                    {
                                        _ret = equalsHeaderFooterAreaImage(_beforeHeaderFooterAreaList[_headerFooterIndex], _afterHeaderFooterAreaList[_headerFooterIndex]);
                                        if (!_ret)
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            // With None, headers add nothing, and the result carries over to the
                            // footer check unchanged.
                            case DtHeaderFooterSettingType.None:
                                break;
                            // Any value not named above is treated like None.
                            default:
                                break;
                        }
                    }
                }
                // Footers are compared only if the headers matched, by the same rules driven by
                // the original's FooterSettingType. Example: headers set to EntireDocument with
                // equal image IDs, and footers set to EveryChapter with two chapter areas in the
                // original and three in the edit, give false at the count check.
                if (_ret)
                {
                    // フッタ情報 同じかチェック
                    if (i_originalHeaderFooter != null && i_editHeaderFooter != null)
                    {
                        switch (i_originalHeaderFooter.FooterSettingType)
                        {
                            case DtHeaderFooterSettingType.EntireDocument:
                                // Only the whole-document footer areas are compared here.
                                _ret = equalsHeaderFooterAreaImage(i_originalHeaderFooter.EntireDocumentFooter, i_editHeaderFooter.EntireDocumentFooter);
                                break;
                            case DtHeaderFooterSettingType.EveryChapter:
                                // As with headers, both EveryChapterFooters collections must be
                                // non-null, because Count is read on each.
                                _ret = i_originalHeaderFooter.EveryChapterFooters.Count == i_editHeaderFooter.EveryChapterFooters.Count;
                                if (_ret)
                                {
                                    // Footer areas are paired by enumeration position, exactly as
                                    // chapter headers are.
                                    List<CDtHeaderFooterArea> _beforeHeaderFooterAreaList = i_originalHeaderFooter.EveryChapterFooters.Values.ToList();
                                    List<CDtHeaderFooterArea> _afterHeaderFooterAreaList = i_editHeaderFooter.EveryChapterFooters.Values.ToList();
                                    for (int _headerFooterIndex = 0; _headerFooterIndex < _beforeHeaderFooterAreaList.Count; _headerFooterIndex++)
                                    {
                                        _ret = equalsHeaderFooterAreaImage(_beforeHeaderFooterAreaList[_headerFooterIndex], _afterHeaderFooterAreaList[_headerFooterIndex]);
                                        if (!_ret)
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            case DtHeaderFooterSettingType.None:
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(_methodName);
            }

            // True means no compared area differed, or nothing was compared at all.
            return _ret;
        }

        /// <summary>
        /// ヘッダ・フッターに使用している画像ファイルの相対パスを、指定した画像ファイル保存先フォルダパスに基づいて、絶対パスにして設定する
        /// </summary>
        /// <param name="i_imageFileSaveDirectoryPath">画像ファイル保存先フォルダパス</param>
        /// <param name="i_layoutedPageHeaderFooter">割付設定ページ ヘッダ・フッター設定</param>
        /// <param name="i_documentPageHeaderFooter">文書設定ページ ヘッダ・フッター設定</param>
        public static void UpdateHeaderFooterImageFileDirectoryPath(string i_imageFileSaveDirectoryPath, CDtHeaderFooter i_layoutedPageHeaderFooter, CDtHeaderFooter i_documentPageHeaderFooter)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_imageFileSaveDirectoryPath, i_layoutedPageHeaderFooter, i_documentPageHeaderFooter);
                // Rewrites the folder part of each active image path to the given folder and keeps
                // only the file name. No file on disk is moved or checked. Layouted settings are
                // handled before document settings, and a null setting is skipped.
                if (i_layoutedPageHeaderFooter != null)
                {
                    updateHeaderFooterImageFileDirectoryPath(i_imageFileSaveDirectoryPath, i_layoutedPageHeaderFooter);
                }
                if (i_documentPageHeaderFooter != null)
                {
                    updateHeaderFooterImageFileDirectoryPath(i_imageFileSaveDirectoryPath, i_documentPageHeaderFooter);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(_methodName);
            }
        }

        /// <summary>
        /// ヘッダ・フッターに使用している画像ファイルを指しインスタンスに、指定した画像ファイル保存先フォルダパスを設定する
        /// </summary>
        /// <param name="i_imageFileSaveDirectoryPath">画像ファイル保存先フォルダパス</param>
        /// <param name="i_layoutedPageHeaderFooter">割付設定ページ ヘッダ・フッター設定</param>
        /// <param name="i_documentPageHeaderFooter">文書設定ページ ヘッダ・フッター設定</param>
        public static void SetHeaderFooterImageFileSaveDirectoryPath(string i_imageFileSaveDirectoryPath, CDtHeaderFooter i_layoutedPageHeaderFooter, CDtHeaderFooter i_documentPageHeaderFooter)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_imageFileSaveDirectoryPath, i_layoutedPageHeaderFooter, i_documentPageHeaderFooter);
                // Stores the folder in ImageFileSaveDirectoryPath on each position that has an
                // image path, in the areas selected by the setting types. ImageFilePath itself is
                // left as it is.
                if (i_layoutedPageHeaderFooter != null)
                {
                    setHeaderFooterImageFileSaveDirectoryPath(i_imageFileSaveDirectoryPath, i_layoutedPageHeaderFooter);
                }
                if (i_documentPageHeaderFooter != null)
                {
                    setHeaderFooterImageFileSaveDirectoryPath(i_imageFileSaveDirectoryPath, i_documentPageHeaderFooter);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(_methodName);
            }
        }

        /// <summary>
        /// ヘッダ・フッターに使用されている画像ファイルの相対パスを、設定されている画像ファイル管理フォルダパスに基づいて絶対パスにする
        /// </summary>
        /// <param name="i_imageFileSaveDirectoryPath">画像ファイル保存先フォルダパス</param>
        /// <param name="i_layoutedPageHeaderFooter">割付設定ページ ヘッダ・フッター設定</param>
        /// <param name="i_documentPageHeaderFooter">文書設定ページ ヘッダ・フッター設定</param>
        public static void ConvertHeaderFooterImageFilePathRelativeToAbsolutely(string i_imageFileSaveDirectoryPath, CDtHeaderFooter i_layoutedPageHeaderFooter, CDtHeaderFooter i_documentPageHeaderFooter)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_imageFileSaveDirectoryPath, i_layoutedPageHeaderFooter, i_documentPageHeaderFooter);
                // The conversion is done by each position's own
                // ConvertHeaderFooterAreaImageFileRelativeToAbsolutely. This method and its
                // helpers only choose which positions receive the folder.
                if (i_layoutedPageHeaderFooter != null)
                {
                    convertHeaderFooterImageFileRelativeToAbsolutely(i_imageFileSaveDirectoryPath, i_layoutedPageHeaderFooter);
                }
                if (i_documentPageHeaderFooter != null)
                {
                    convertHeaderFooterImageFileRelativeToAbsolutely(i_imageFileSaveDirectoryPath, i_documentPageHeaderFooter);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(_methodName);
            }
        }

        #endregion

        #region 静的プライベートメソッド

        /// <summary>
        /// YAWARA ヘッダ・フッター画像データ調整クラス ヘッダ・フッター領域保存
        /// </summary>
        /// <param name="i_headerFooterArea">YAWARA ヘッダ・フッターのヘッダ・フッター領域</param>
        /// <param name="i_useNewGuid">新しいGUIDの使用設定</param>
        private void saveHeaderFooterAreaImages(CDtHeaderFooterArea i_headerFooterArea, bool i_useNewGuid)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                // Although it sits with the static helpers, this method is an instance method
                // because it reads m_imageSavePath.
                CDtDefines.LOGGER.LogLocalFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1}", i_headerFooterArea, i_useNewGuid);
                // A null area, such as an unset whole-document footer, saves nothing.
                if (i_headerFooterArea != null)
                {
                    //左揃え
                    if (i_headerFooterArea.Left != null)
                    {
                        // Each non-null position is asked to save, even one whose ImageFilePath is
                        // empty. The other area helpers here skip such positions, so what happens
                        // to them depends on SaveImage in the position class.
                        i_headerFooterArea.Left.SaveImage(m_imageSavePath, i_useNewGuid);
                    }

                    //中央揃え
                    if (i_headerFooterArea.Center != null)
                    {
                        i_headerFooterArea.Center.SaveImage(m_imageSavePath, i_useNewGuid);
                    }

                    //右揃え
                    if (i_headerFooterArea.Right != null)
                    {
                        i_headerFooterArea.Right.SaveImage(m_imageSavePath, i_useNewGuid);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(_methodName, "Return = {0}");
            }
        }

        /// <summary>
        /// ヘッダ・フッターに使用している画像ファイルパス一覧を取得する
        /// </summary>
        /// <param name="i_headerFooter">ヘッダ・フッター設定</param>
        /// <param name="i_getAllImageFilePath">すべてのヘッダ・フッター画像ファイルパスを取得フラグ</param>
        /// <returns>ヘッダ・フッターに使用している画像ファイルパス一覧</returns>
        private static IList<string> getHeaderFooterImageFilePath(CDtHeaderFooter i_headerFooter, bool i_getAllImageFilePath)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            List<string> _imageFilePathList = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(_methodName, "Argument1 = {0}", i_headerFooter);
                // A fresh list is created for every call, so a null setting yields an empty list
                // and callers can AddRange the result without a null check.
                _imageFilePathList = new List<string>();
                if (i_headerFooter != null)
                {
                    // With the flag set, the setting types are ignored. All four area kinds are
                    // read in this order: whole-document header, chapter headers, whole-document
                    // footer, chapter footers.
                    if (i_getAllImageFilePath)
                    {
                        // EntireDocumentHeader may be null here; the area helper returns an empty
                        // list for a null area, so no guard is needed.
                        _imageFilePathList.AddRange(getHeaderFooterAreaImageFilePath(i_headerFooter.EntireDocumentHeader));
                        if (i_headerFooter.EveryChapterHeaders != null)
                        {
                            foreach (KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea> _everyChapterHeader in i_headerFooter.EveryChapterHeaders)
                            {
                                _imageFilePathList.AddRange(getHeaderFooterAreaImageFilePath(_everyChapterHeader.Value));
                            }
                        }
                        _imageFilePathList.AddRange(getHeaderFooterAreaImageFilePath(i_headerFooter.EntireDocumentFooter));
                        if (i_headerFooter.EveryChapterFooters != null)
                        {
                            foreach (KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea> _everyChapterFooter in i_headerFooter.EveryChapterFooters)
                            {
                                _imageFilePathList.AddRange(getHeaderFooterAreaImageFilePath(_everyChapterFooter.Value));
                            }
                        }
                    }
                    else
                    {
                        // Without the flag, only areas active for the setting types are read.
                        // Example: header type EntireDocument, whose area has Left "l.png" and
                        // Right "r.png", chapter headers holding "c.png", and footer type None.
                        // False gives ["l.png", "r.png"]; true gives ["l.png", "r.png", "c.png"]
                        // followed by any footer images.
                        switch (i_headerFooter.HeaderSettingType)
                        {
                            case DtHeaderFooterSettingType.EntireDocument:
                                _imageFilePathList.AddRange(getHeaderFooterAreaImageFilePath(i_headerFooter.EntireDocumentHeader));
                                break;
                            case DtHeaderFooterSettingType.EveryChapter:
                                if (i_headerFooter.EveryChapterHeaders != null)
                                {
                                    foreach (KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea> _everyChapterHeader in i_headerFooter.EveryChapterHeaders)
                                    {
                                        _imageFilePathList.AddRange(getHeaderFooterAreaImageFilePath(_everyChapterHeader.Value));
                                    }
                                }
                                break;
                            // None and any other value add no header paths.
                            case DtHeaderFooterSettingType.None:
                                break;
                            default:
                                break;
                        }

                        // Footer paths are appended after header paths. Duplicates are kept here;
                        // the public method removes them.
                        switch (i_headerFooter.FooterSettingType)
                        {
                            case DtHeaderFooterSettingType.EntireDocument:
                                _imageFilePathList.AddRange(getHeaderFooterAreaImageFilePath(i_headerFooter.EntireDocumentFooter));
                                break;
                            case DtHeaderFooterSettingType.EveryChapter:
                                if (i_headerFooter.EveryChapterFooters != null)
                                {
                                    foreach (KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea> _everyChapterFooter in i_headerFooter.EveryChapterFooters)
                                    {
                                        _imageFilePathList.AddRange(getHeaderFooterAreaImageFilePath(_everyChapterFooter.Value));
                                    }
                                }
                                break;
                            case DtHeaderFooterSettingType.None:
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(_methodName, "Return = {0}", _imageFilePathList);
            }

            return _imageFilePathList;
        }

        /// <summary>
        /// ヘッダ・フッター領域で使用している画像パス一覧を取得する
        /// </summary>
        /// <param name="i_headerFooterArea">ヘッダ・フッター領域</param>
        /// <returns>ヘッダ・フッター領域で使用している画像パス一覧</returns>
        private static IList<string> getHeaderFooterAreaImageFilePath(CDtHeaderFooterArea i_headerFooterArea)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            List<string> _imageFilePathList = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(_methodName, "Argument1 = {0}", i_headerFooterArea);
                // A null area returns this empty list rather than null.
                _imageFilePathList = new List<string>();
                if (i_headerFooterArea != null)
                {
                    // A position counts only if it exists and has a non-empty path. Paths are
                    // returned as stored, relative or absolute, in Left, Center, Right order, and
                    // no file is checked for existence.
                    if (i_headerFooterArea.Left != null && !string.IsNullOrEmpty(i_headerFooterArea.Left.ImageFilePath))
                    {
                        _imageFilePathList.Add(i_headerFooterArea.Left.ImageFilePath);
                    }

                    if (i_headerFooterArea.Center != null && !string.IsNullOrEmpty(i_headerFooterArea.Center.ImageFilePath))
                    {
                        _imageFilePathList.Add(i_headerFooterArea.Center.ImageFilePath);
                    }

                    if (i_headerFooterArea.Right != null && !string.IsNullOrEmpty(i_headerFooterArea.Right.ImageFilePath))
                    {
                        _imageFilePathList.Add(i_headerFooterArea.Right.ImageFilePath);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(_methodName, "Return = {0}", _imageFilePathList);
            }
            return _imageFilePathList;
        }

        /// <summary>
        /// ヘッダ・フッターに使用している画像ファイルを保存パスへコピーする
        /// </summary>
        /// <param name="i_imageDirectoryPath">画像パス</param>
        /// <param name="i_headerFooter">ヘッダ・フッター設定</param>
        private static void copyHeaderFooterImage(string i_imageDirectoryPath, CDtHeaderFooter i_headerFooter)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1}", i_imageDirectoryPath, i_headerFooter);
                if (i_headerFooter != null)
                {
                    // Only areas active for the setting types are copied, the same selection the
                    // path list makes without the all-images flag. Images in inactive areas are
                    // not copied and keep their old paths.
                    switch (i_headerFooter.HeaderSettingType)
                    {
                        case DtHeaderFooterSettingType.EntireDocument:
                            copyHeaderFooterAreaImage(i_imageDirectoryPath, i_headerFooter.EntireDocumentHeader);
                            break;
                        case DtHeaderFooterSettingType.EveryChapter:
                            // A null chapter collection is skipped instead of enumerated.
                            if (i_headerFooter.EveryChapterHeaders != null)
                            {
                                foreach (KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea> _everyChapterHeader in i_headerFooter.EveryChapterHeaders)
                                {
                                    copyHeaderFooterAreaImage(i_imageDirectoryPath, _everyChapterHeader.Value);
                                }
                            }
                            break;
                        case DtHeaderFooterSettingType.None:
                            break;
                        default:
                            break;
                    }

                    // Footer areas are copied after header areas, so a footer image with the same
                    // file name as a header image overwrites it in the folder.
                    switch (i_headerFooter.FooterSettingType)
                    {
                        case DtHeaderFooterSettingType.EntireDocument:
                            copyHeaderFooterAreaImage(i_imageDirectoryPath, i_headerFooter.EntireDocumentFooter);
                            break;
                        case DtHeaderFooterSettingType.EveryChapter:
                            if (i_headerFooter.EveryChapterFooters != null)
                            {
                                foreach (KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea> _everyChapterFooter in i_headerFooter.EveryChapterFooters)
                                {
                                    copyHeaderFooterAreaImage(i_imageDirectoryPath, _everyChapterFooter.Value);
                                }
                            }
                            break;
                        case DtHeaderFooterSettingType.None:
                            break;
                        default:
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(_methodName);
            }
        }

        /// <summary>
        /// ヘッダ・フッター領域に使用している画像ファイルを保存パスへコピーする
        /// </summary>
        /// <param name="i_imageDirectoryPath">画像パス</param>
        /// <param name="i_headerFooterArea">ヘッダ・フッター領域</param>
        private static void copyHeaderFooterAreaImage(string i_imageDirectoryPath, CDtHeaderFooterArea i_headerFooterArea)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1}", i_imageDirectoryPath, i_headerFooterArea);
                if (i_headerFooterArea != null)
                {
                    // Positions without a path are skipped entirely; no folder is created and no
                    // file is copied for them.
                    if (i_headerFooterArea.Left != null && !string.IsNullOrEmpty(i_headerFooterArea.Left.ImageFilePath))
                    {
                        // The folder is created before the source is checked, so it may be created
                        // even when no file ends up copied.
                        createImageDirectoryPath(i_imageDirectoryPath);

                        string _sourceFile = i_headerFooterArea.Left.ImageFilePath;
                        // Example: source D:\work\logo.png and folder E:\save give
                        // E:\save\logo.png. Only the file name is kept, so two positions whose
                        // sources are in different folders but share a file name get one target,
                        // and the later copy overwrites the earlier.
                        string _destFile = Path.Combine(i_imageDirectoryPath, Path.GetFileName(_sourceFile));

                        // ファイルが存在する場合 ⇒ コピー
                        if (File.Exists(_sourceFile))
                        {
                            // With overwrite set to true, an existing target file of the same name
                            // is replaced.
                            File.Copy(_sourceFile, _destFile, true);
                            // The path is redirected only after the copy succeeds. If File.Copy
                            // throws, this position keeps its source path and the remaining
                            // positions are not processed.
                            i_headerFooterArea.Left.ImageFilePath = _destFile;
                        }
                    }

                    // Center and Right go through the same create, combine, check, copy and
                    // redirect steps as Left.
                    if (i_headerFooterArea.Center != null && !string.IsNullOrEmpty(i_headerFooterArea.Center.ImageFilePath))
                    {
                        createImageDirectoryPath(i_imageDirectoryPath);

                        string _sourceFile = i_headerFooterArea.Center.ImageFilePath;
                        string _destFile = Path.Combine(i_imageDirectoryPath, Path.GetFileName(_sourceFile));

                        // ファイルが存在する場合 ⇒ コピー
                        if (File.Exists(_sourceFile))
                        {
                            File.Copy(_sourceFile, _destFile, true);
                            i_headerFooterArea.Center.ImageFilePath = _destFile;
                        }
                    }

                    if (i_headerFooterArea.Right != null && !string.IsNullOrEmpty(i_headerFooterArea.Right.ImageFilePath))
                    {
                        createImageDirectoryPath(i_imageDirectoryPath);

                        string _sourceFile = i_headerFooterArea.Right.ImageFilePath;
                        string _destFile = Path.Combine(i_imageDirectoryPath, Path.GetFileName(_sourceFile));

                        // ファイルが存在する場合 ⇒ コピー
                        if (File.Exists(_sourceFile))
                        {
                            File.Copy(_sourceFile, _destFile, true);
                            i_headerFooterArea.Right.ImageFilePath = _destFile;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(_methodName);
            }
        }

        /// <summary>
        /// 指定したフォルダが存在しない場合、作成する
        /// </summary>
        /// <param name="i_directoryPath">ディレクトリパス</param>
        private static void createImageDirectoryPath(string i_directoryPath)
        {
            // Directory.CreateDirectory also creates any missing parent folders of the path.
            if (!Directory.Exists(i_directoryPath))
            {
                Directory.CreateDirectory(i_directoryPath);
            }
        }

        /// <summary>
        /// ヘッダ・フッタに格納している画像の情報が一致するか
        /// </summary>
        /// <param name="i_originalHeaderFooterArea">オリジナルのヘッダフッター情報</param>
        /// <param name="i_editHeaderFooterArea">チェック対象のヘッダフッター情報</param>
        /// <returns>一致する場合：true 不一致の場合：false</returns>
        private static bool equalsHeaderFooterAreaImage(CDtHeaderFooterArea i_originalHeaderFooterArea, CDtHeaderFooterArea i_editHeaderFooterArea)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            // Two null areas compare as equal.
            bool _ret = true;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1}", i_originalHeaderFooterArea, i_editHeaderFooterArea);
                // 片方だけnull ⇒ falseを返す
                if ((i_originalHeaderFooterArea == null && i_editHeaderFooterArea != null) || (i_originalHeaderFooterArea != null && i_editHeaderFooterArea == null))
                {
                    // Exactly one null area means the sides differ.
                    _ret = false;
                }

                // Positions are compared Left, then Center, then Right, each only while the areas
                // still match.
                if (i_originalHeaderFooterArea != null && i_editHeaderFooterArea != null)
                {
                    // LEFT位置 同じかチェック
                    if (_ret)
                    {
                        _ret = equalsHeaderFooterPositionImage(i_originalHeaderFooterArea.Left, i_editHeaderFooterArea.Left);
                    }

                    // CENTOR位置 同じかチェック
                    if (_ret)
                    {
                        _ret = equalsHeaderFooterPositionImage(i_originalHeaderFooterArea.Center, i_editHeaderFooterArea.Center);
                    }

                    // RIGHT位置 同じかチェック
                    if (_ret)
                    {
                        _ret = equalsHeaderFooterPositionImage(i_originalHeaderFooterArea.Right, i_editHeaderFooterArea.Right);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(_methodName);
            }
            return _ret;
        }

        /// <summary>
        /// ヘッダ・フッタに格納している画像のIDが一致するか
        /// </summary>
        /// <param name="i_beforeHeaderFooterPosition">比較前ヘッダフッター情報</param>
        /// <param name="i_afterHeaderFooterPosition">比較後ヘッダフッター情報</param>
        /// <returns>一致する場合：true 不一致の場合：false</returns>
        private static bool equalsHeaderFooterPositionImage(CDtHeaderFooterPosition i_beforeHeaderFooterPosition, CDtHeaderFooterPosition i_afterHeaderFooterPosition)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            // Two null positions count as equal, for example when neither side set a Center.
            bool _ret = true;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1}", i_beforeHeaderFooterPosition, i_afterHeaderFooterPosition);
                // 片方だけnull ⇒ falseを返す
                if ((i_beforeHeaderFooterPosition == null && i_afterHeaderFooterPosition != null) || (i_beforeHeaderFooterPosition != null && i_afterHeaderFooterPosition == null))
                {
                    // A position present on only one side is a mismatch.
                    _ret = false;
                }

                if (i_beforeHeaderFooterPosition != null && i_afterHeaderFooterPosition != null)
                {
                    // Matching uses ImageID's Equals, not ImageFilePath, so positions whose paths
                    // differ but whose IDs are equal still match.
                    _ret = i_beforeHeaderFooterPosition.ImageID.Equals(i_afterHeaderFooterPosition.ImageID);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(_methodName);
            }
            return _ret;
        }

        /// <summary>
        /// ヘッダ・フッターに使用している画像ファイルを指すインスタンスに、指定した画像ファイル保存先フォルダパスを設定する
        /// </summary>
        /// <param name="i_imageFileSaveDirectoryPath">画像ファイル保存先フォルダパス</param>
        /// <param name="i_headerFooter">ヘッダ・フッター設定</param>
        private static void updateHeaderFooterImageFileDirectoryPath(string i_imageFileSaveDirectoryPath, CDtHeaderFooter i_headerFooter)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1}", i_imageFileSaveDirectoryPath, i_headerFooter);
                if (i_headerFooter != null)
                {
                    // Areas are chosen as for copying: only those active for the setting types.
                    switch (i_headerFooter.HeaderSettingType)
                    {
                        case DtHeaderFooterSettingType.EntireDocument:
                            updateHeaderFooterAreaImageFileDirectoryPath(i_imageFileSaveDirectoryPath, i_headerFooter.EntireDocumentHeader);
                            break;
                        case DtHeaderFooterSettingType.EveryChapter:
                            if (i_headerFooter.EveryChapterHeaders != null)
                            {
                                foreach (KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea> _everyChapterHeader in i_headerFooter.EveryChapterHeaders)
                                {
                                    updateHeaderFooterAreaImageFileDirectoryPath(i_imageFileSaveDirectoryPath, _everyChapterHeader.Value);
                                }
                            }
                            break;
                        case DtHeaderFooterSettingType.None:
                            break;
                        default:
                            break;
                    }

                    switch (i_headerFooter.FooterSettingType)
                    {
                        case DtHeaderFooterSettingType.EntireDocument:
                            updateHeaderFooterAreaImageFileDirectoryPath(i_imageFileSaveDirectoryPath, i_headerFooter.EntireDocumentFooter);
                            break;
                        case DtHeaderFooterSettingType.EveryChapter:
                            if (i_headerFooter.EveryChapterFooters != null)
                            {
                                foreach (KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea> _everyChapterFooter in i_headerFooter.EveryChapterFooters)
                                {
                                    updateHeaderFooterAreaImageFileDirectoryPath(i_imageFileSaveDirectoryPath, _everyChapterFooter.Value);
                                }
                            }
                            break;
                        case DtHeaderFooterSettingType.None:
                            break;
                        default:
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(_methodName);
            }
        }

        /// <summary>
        /// ヘッダ・フッター領域に使用している画像ファイルを指すインスタンスに、指定した画像ファイル保存先フォルダパスを設定する
        /// </summary>
        /// <param name="i_imageFileSaveDirectoryPath">画像ファイル保存先フォルダパス</param>
        /// <param name="i_headerFooterArea">ヘッダ・フッター領域</param>
        private static void updateHeaderFooterAreaImageFileDirectoryPath(string i_imageFileSaveDirectoryPath, CDtHeaderFooterArea i_headerFooterArea)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1}", i_imageFileSaveDirectoryPath, i_headerFooterArea);

                if (i_headerFooterArea != null)
                {
                    // 左揃え
                    if (i_headerFooterArea.Left != null && !string.IsNullOrEmpty(i_headerFooterArea.Left.ImageFilePath))
                    {
                        // Example: "images\a.png" with folder C:\save becomes C:\save\a.png. An
                        // empty folder leaves just "a.png", and a null folder makes Path.Combine
                        // throw. Only the string changes; no file is checked, copied or moved.
                        string _fileName = Path.GetFileName(i_headerFooterArea.Left.ImageFilePath);
                        string _filePath = Path.Combine(i_imageFileSaveDirectoryPath, _fileName);
                        i_headerFooterArea.Left.ImageFilePath = _filePath;
                    }

                    // 中央揃え
                    if (i_headerFooterArea.Center != null && !string.IsNullOrEmpty(i_headerFooterArea.Center.ImageFilePath))
                    {
                        // Center and Right are rebuilt the same way from their own file names.
                        string _fileName = Path.GetFileName(i_headerFooterArea.Center.ImageFilePath);
                        string _filePath = Path.Combine(i_imageFileSaveDirectoryPath, _fileName);
                        i_headerFooterArea.Center.ImageFilePath = _filePath;
                    }

                    // 右揃え
                    if (i_headerFooterArea.Right != null && !string.IsNullOrEmpty(i_headerFooterArea.Right.ImageFilePath))
                    {
                        string _fileName = Path.GetFileName(i_headerFooterArea.Right.ImageFilePath);
                        string _filePath = Path.Combine(i_imageFileSaveDirectoryPath, _fileName);
                        i_headerFooterArea.Right.ImageFilePath = _filePath;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(_methodName);
            }
        }

        /// <summary>
        /// ヘッダ・フッターに使用している画像ファイルを指すインスタンスに、指定した画像ファイル保存先フォルダパスを設定する
        /// </summary>
        /// <param name="i_imageFileSaveDirectoryPath">画像ファイル保存先フォルダパス</param>
        /// <param name="i_headerFooter">ヘッダ・フッター設定</param>
        private static void setHeaderFooterImageFileSaveDirectoryPath(string i_imageFileSaveDirectoryPath, CDtHeaderFooter i_headerFooter)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1}", i_imageFileSaveDirectoryPath, i_headerFooter);
                if (i_headerFooter != null)
                {
                    // Areas are chosen as for copying and path rewriting: only those active for
                    // the setting types.
                    switch (i_headerFooter.HeaderSettingType)
                    {
                        case DtHeaderFooterSettingType.EntireDocument:
                            setHeaderFooterAreaImageFileSaveDirectoryPath(i_imageFileSaveDirectoryPath, i_headerFooter.EntireDocumentHeader);
                            break;
                        case DtHeaderFooterSettingType.EveryChapter:
                            if (i_headerFooter.EveryChapterHeaders != null)
                            {
                                foreach (KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea> _everyChapterHeader in i_headerFooter.EveryChapterHeaders)
                                {
                                    setHeaderFooterAreaImageFileSaveDirectoryPath(i_imageFileSaveDirectoryPath, _everyChapterHeader.Value);
                                }
                            }
                            break;
                        case DtHeaderFooterSettingType.None:
                            break;
                        default:
                            break;
                    }

                    switch (i_headerFooter.FooterSettingType)
                    {
                        case DtHeaderFooterSettingType.EntireDocument:
                            setHeaderFooterAreaImageFileSaveDirectoryPath(i_imageFileSaveDirectoryPath, i_headerFooter.EntireDocumentFooter);
                            break;
                        case DtHeaderFooterSettingType.EveryChapter:
                            if (i_headerFooter.EveryChapterFooters != null)
                            {
                                foreach (KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea> _everyChapterFooter in i_headerFooter.EveryChapterFooters)
                                {
                                    setHeaderFooterAreaImageFileSaveDirectoryPath(i_imageFileSaveDirectoryPath, _everyChapterFooter.Value);
                                }
                            }
                            break;
                        case DtHeaderFooterSettingType.None:
                            break;
                        default:
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(_methodName);
            }
        }

        /// <summary>
        /// ヘッダ・フッター領域に使用している画像ファイルを指すインスタンスに、指定した画像ファイル保存先フォルダパスを設定する
        /// </summary>
        /// <param name="i_imageFileSaveDirectoryPath">画像ファイル保存先フォルダパス</param>
        /// <param name="i_headerFooterArea">ヘッダ・フッター領域</param>
        private static void setHeaderFooterAreaImageFileSaveDirectoryPath(string i_imageFileSaveDirectoryPath, CDtHeaderFooterArea i_headerFooterArea)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1}", i_imageFileSaveDirectoryPath, i_headerFooterArea);

                if (i_headerFooterArea != null)
                {
                    // 左揃え
                    if (i_headerFooterArea.Left != null && !string.IsNullOrEmpty(i_headerFooterArea.Left.ImageFilePath))
                    {
                        // Only positions with an image path get the folder; the rest keep whatever
                        // ImageFileSaveDirectoryPath they had. The folder is stored as given,
                        // without being combined or checked.
                        i_headerFooterArea.Left.ImageFileSaveDirectoryPath = i_imageFileSaveDirectoryPath;
                    }

                    // 中央揃え
                    if (i_headerFooterArea.Center != null && !string.IsNullOrEmpty(i_headerFooterArea.Center.ImageFilePath))
                    {
                        i_headerFooterArea.Center.ImageFileSaveDirectoryPath = i_imageFileSaveDirectoryPath;
                    }

                    // 右揃え
                    if (i_headerFooterArea.Right != null && !string.IsNullOrEmpty(i_headerFooterArea.Right.ImageFilePath))
                    {
                        i_headerFooterArea.Right.ImageFileSaveDirectoryPath = i_imageFileSaveDirectoryPath;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(_methodName);
            }
        }

        /// <summary>
        /// ヘッダ・フッターに使用しているされている画像ファイルの相対パスを、設定されている画像ファイル管理フォルダパスに基づいて絶対パスにして設定する
        /// </summary>
        /// <param name="i_imageFileSaveDirectoryPath">画像ファイル保存先フォルダパス</param>
        /// <param name="i_headerFooter">ヘッダ・フッター設定</param>
        private static void convertHeaderFooterImageFileRelativeToAbsolutely(string i_imageFileSaveDirectoryPath, CDtHeaderFooter i_headerFooter)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1}", i_imageFileSaveDirectoryPath, i_headerFooter);
                if (i_headerFooter != null)
                {
                    // Areas are chosen the same way as in the other walkers: only those active for
                    // the setting types.
                    switch (i_headerFooter.HeaderSettingType)
                    {
                        case DtHeaderFooterSettingType.EntireDocument:
                            convertHeaderFooterAreaImageFileRelativeToAbsolutely(i_imageFileSaveDirectoryPath, i_headerFooter.EntireDocumentHeader);
                            break;
                        case DtHeaderFooterSettingType.EveryChapter:
                            if (i_headerFooter.EveryChapterHeaders != null)
                            {
                                foreach (KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea> _everyChapterHeader in i_headerFooter.EveryChapterHeaders)
                                {
                                    convertHeaderFooterAreaImageFileRelativeToAbsolutely(i_imageFileSaveDirectoryPath, _everyChapterHeader.Value);
                                }
                            }
                            break;
                        case DtHeaderFooterSettingType.None:
                            break;
                        default:
                            break;
                    }

                    switch (i_headerFooter.FooterSettingType)
                    {
                        case DtHeaderFooterSettingType.EntireDocument:
                            convertHeaderFooterAreaImageFileRelativeToAbsolutely(i_imageFileSaveDirectoryPath, i_headerFooter.EntireDocumentFooter);
                            break;
                        case DtHeaderFooterSettingType.EveryChapter:
                            if (i_headerFooter.EveryChapterFooters != null)
                            {
                                foreach (KeyValuePair<CDtHeaderFooterRange, CDtHeaderFooterArea> _everyChapterFooter in i_headerFooter.EveryChapterFooters)
                                {
                                    convertHeaderFooterAreaImageFileRelativeToAbsolutely(i_imageFileSaveDirectoryPath, _everyChapterFooter.Value);
                                }
                            }
                            break;
                        case DtHeaderFooterSettingType.None:
                            break;
                        default:
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(_methodName);
            }
        }

        /// <summary>
        /// ヘッダ・フッター領域に使用しているされている画像ファイルの相対パスを、設定されている画像ファイル管理フォルダパスに基づいて絶対パスにして設定する
        /// </summary>
        /// <param name="i_imageFileSaveDirectoryPath">画像ファイル保存先フォルダパス</param>
        /// <param name="i_headerFooterArea">ヘッダ・フッター領域</param>
        private static void convertHeaderFooterAreaImageFileRelativeToAbsolutely(string i_imageFileSaveDirectoryPath, CDtHeaderFooterArea i_headerFooterArea)
        {
            string _methodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName();
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(_methodName, "Argument1 = {0} : Argument2 = {1}", i_imageFileSaveDirectoryPath, i_headerFooterArea);
                if (i_headerFooterArea != null)
                {
                    // 左揃え
                    if (i_headerFooterArea.Left != null && !string.IsNullOrEmpty(i_headerFooterArea.Left.ImageFilePath))
                    {
                        // The position object converts its own path using the folder passed in;
                        // this helper only filters out positions without a path.
                        i_headerFooterArea.Left.ConvertHeaderFooterAreaImageFileRelativeToAbsolutely(i_imageFileSaveDirectoryPath);
                    }
                    // 中央揃え
                    if (i_headerFooterArea.Center != null && !string.IsNullOrEmpty(i_headerFooterArea.Center.ImageFilePath))
                    {
                        i_headerFooterArea.Center.ConvertHeaderFooterAreaImageFileRelativeToAbsolutely(i_imageFileSaveDirectoryPath);
                    }
                    // 右揃え
                    if (i_headerFooterArea.Right != null && !string.IsNullOrEmpty(i_headerFooterArea.Right.ImageFilePath))
                    {
                        i_headerFooterArea.Right.ConvertHeaderFooterAreaImageFileRelativeToAbsolutely(i_imageFileSaveDirectoryPath);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(_methodName);
            }
        }

        #endregion
    }
}
