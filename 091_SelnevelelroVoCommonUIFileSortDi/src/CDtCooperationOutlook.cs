/*
 * Saves mail dragged from Outlook as .msg files under timestamped temporary folders and reads
 * subjects and received times back from such files. The first handled format that the drop lists
 * decides the route. FileGroupDescriptorW streams are written out directly. For
 * UniformResourceLocator, the source folder is resolved from the IDs in RenPrivateSourceFolder and
 * its mails are saved by SaveAs. In the two-step route, getTempFileName plans the paths and keeps
 * streams, folder bytes and the current folder path in static fields, which the three-argument
 * copyMemoryStreem then writes out by index. SplitMSGFiles saves a mail's attachments as separate
 * files.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
    /// <summary>
    /// Outlook連携処理のクラスです。
    /// </summary>
    internal class CDtCooperationOutlook
    {
        #region フィールド

        /// <summary>
        /// ファイルの内容を保持するフィールドです。
        /// </summary>
        private static IList<MemoryStream> m_fileContent;

        /// <summary>
        /// プライベートフォルダファイルストリーム
        /// </summary>
        private static MemoryStream m_mStream;

        /// <summary>
        /// OUTLOOKのフォルダパス
        /// </summary>
        private static string m_outlookFolderPath;

        #endregion

        #region メソッド

        /// <summary>
        /// メールフォルダに保持しているメールを一時保存領域に保存します。
        /// </summary>
        /// <param name="i_dataObject">ドロップした連携情報が含まれるオブジェクトです。</param>
        /// <param name="args">取込ファイルの情報を保持するEventArgsです。</param>
        /// <returns>一時保存領域へ保存したMsgファイルの情報を追加したEventArgsです。</returns>
        public static CDtImportFileEventArgs copyMemoryStreem(IDataObject i_dataObject, CDtImportFileEventArgs args)
        {
            // One timestamped folder (yyyyMMddHHmmssfff) with the file's number appended is used
            // for each file of a message drop, so descriptors with the same name get separate paths.
            var dataFormats = i_dataObject.GetFormats(true);
            // Returns args with ImportFiles and OutlookItemFolderPaths extended for each mail
            // handled. Returns null when the drop offers neither FileGroupDescriptorW nor
            // UniformResourceLocator. The base path is the local temp path for "Browser", then
            // Outlook, then the current time to the millisecond in invariant culture.
            var sendFolder = CIwAppEnvironment.GetLocalTempPath("Browser") + Path.DirectorySeparatorChar + @"Outlook" + Path.DirectorySeparatorChar + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);

            // GetFormats(true) also lists formats the data can be converted to. Both branches
            // below return, so only the first matching format in this order is ever used.
            foreach (var dataFormat in dataFormats)
            {
                // The name check is ordinal and case-sensitive. GetDataPresent confirms the data
                // can be produced before GetData is called.
                if (string.Equals(dataFormat, @"FileGroupDescriptorW", StringComparison.Ordinal) && i_dataObject.GetDataPresent(dataFormat))
                {
                    // メール情報の取得
                    MemoryStream mailStream = i_dataObject.GetData(@"FileGroupDescriptorW") as MemoryStream;
                    var fileGroupDescriptorWPointer = IntPtr.Zero;
                    // ToArray copies the whole stream regardless of its Position, so the stream
                    // can be closed right after.
                    byte[] byteData = mailStream.ToArray();
                    mailStream.Close();

                    // データ数を取得
                    fileGroupDescriptorWPointer = Marshal.AllocHGlobal(byteData.Length);
                    // The bytes go to unmanaged memory because Marshal.PtrToStructure reads a
                    // structure from a pointer, not from a managed array.
                    Marshal.Copy(byteData, 0, fileGroupDescriptorWPointer, byteData.Length);
                    // Only the group header is read here; its cItems count drives the loop below.
                    CDtDataImportUtility.FILEGROUPDESCRIPTORW fileGroupDescriptor = (CDtDataImportUtility.FILEGROUPDESCRIPTORW)Marshal.PtrToStructure(fileGroupDescriptorWPointer, typeof(CDtDataImportUtility.FILEGROUPDESCRIPTORW));

                    // Descriptors follow the count field directly, so the first one starts
                    // Marshal.SizeOf(cItems) bytes past the start of the block. With a 4-byte
                    // count field, that is offset 4.
                    var offset = (IntPtr)((long)fileGroupDescriptorWPointer + Marshal.SizeOf(fileGroupDescriptor.cItems));
                    // With cItems equal to zero no file is written, and args is still returned
                    // unchanged.
                    for (var i = 0; i < fileGroupDescriptor.cItems; i++)
                    {
                        // Each turn reads one descriptor at the current offset and then steps by
                        // that structure's marshalled size. Entry i therefore lies at the block
                        // start plus the count size plus i times the descriptor size.
                        CDtDataImportUtility.FILEDESCRIPTORW fileDescriptorW =
                                            (CDtDataImportUtility.FILEDESCRIPTORW)Marshal.PtrToStructure(offset, typeof(CDtDataImportUtility.FILEDESCRIPTORW));
                        offset = (IntPtr)((long)offset + Marshal.SizeOf(fileDescriptorW));

                        uint maxValue = 0xFFFFFFFF;
                        // The size is built from the descriptor's high and low size words in
                        // checked arithmetic, so an overflow throws OverflowException instead of
                        // wrapping. With nFileSizeHigh 0 and nFileSizeLow 2048, the result is
                        // 2048.
                        long fileSize = checked(fileDescriptorW.nFileSizeHigh * maxValue + fileDescriptorW.nFileSizeLow);

                        // ファイルの内容を取得
                        MemoryStream fileContent = CDtDragDropUtility.GetData(i_dataObject, "FileContents", i, fileSize);

                        // メールファイルを一時領域へ保存 
                        string dirFullPath = sendFolder + "_" + i.ToString(CultureInfo.InvariantCulture);
                        // The descriptor's file name loses its extension because ".msg" is
                        // appended below. For "Weekly report.msg" at index 0, the target becomes
                        // <base>_0\Weekly report.msg.
                        string fileName = CDtDataImportUtility.TrimWhiteSpaceAndTab(Path.GetFileNameWithoutExtension(fileDescriptorW.cFileName));
                        // A name that is empty after trimming takes the GL_OTB_0040_0001 resource
                        // text. If that resource is missing, TryFindResource gives null and the
                        // name becomes just ".msg".
                        if (fileName == null || fileName.Length == 0)
                        {
                            fileName = Application.Current.TryFindResource("GL_OTB_0040_0001") as string;
                        }

                        // cutOffPath shortens the base name when the full path would exceed 259
                        // characters. Both parts are non-empty here, so its empty-string return is
                        // never reached.
                        string filePath = cutOffPath(dirFullPath, fileName + ".msg");

                        FileStream fileStream = null;
                        lock (new object())
                        {
                            try
                            {
                                // CreateDirectory also creates missing parent folders and does
                                // nothing when the folder already exists.
                                Directory.CreateDirectory(dirFullPath);
                                // Each item has its own folder, so items with the same name in
                                // this drop do not overwrite each other.
                                fileStream = File.Create(filePath);
                                // WriteTo copies the stream's whole buffer, independent of its
                                // current Position.
                                fileContent.WriteTo(fileStream);
                            }
                            catch (Exception ex)
                            {
                                // Write errors are logged and swallowed, so the loop still goes on
                                // to the next descriptor.
                                CDtDialogConstants.Logger.LogErrorException(ex);
                            }
                            finally
                            {
                                // fileStream stays null when CreateDirectory or File.Create
                                // failed, so there is nothing to close.
                                if (fileStream != null)
                                {
                                    fileStream.Close();
                                }
                            }
                        }

                        // 戻り値に一時ファイルのファイル名を追加
                        args.ImportFiles.Add(filePath);

                        // 戻り値にOutlookのアイテムフォルダのパスを追加
                        args.OutlookItemFolderPaths.Add(dirFullPath);
                    }

                    // Returning here means that a UniformResourceLocator format listed later in
                    // the same drop is never looked at.
                    return args;
                }

                // This branch takes the mails from the folder that RenPrivateSourceFolder
                // identifies, rather than from per-file streams.
                if (string.Equals(dataFormat, @"UniformResourceLocator", StringComparison.Ordinal) && i_dataObject.GetDataPresent(dataFormat))
                {
                    // getMailFolder puts the application, explorer and session objects it used
                    // into this list. They outlive the returned folder and are released only in
                    // the finally below.
                    var releaseComObjectList = new List<object>();

                    Outlook.MAPIFolder mFolder = null;
                    Outlook.Items items = null;
                    // If getMailFolder or an access in this block throws, the finally releases
                    // whatever was obtained and the exception leaves the method.
                    try
                    {
                        mFolder = getMailFolder(i_dataObject, releaseComObjectList);
                        // Every item of the folder is enumerated, not a selection, and each
                        // enumerated item is released in its own finally.
                        items = mFolder.Items;
                        foreach (var item in items)
                        {
                            Outlook.MailItem mailItem = null;
                            try
                            {
                                // The folder name is taken fresh from the clock for each mail, so
                                // this branch has no index suffix as the descriptor branch does.
                                sendFolder = CIwAppEnvironment.GetLocalTempPath("Browser") + Path.DirectorySeparatorChar + @"Outlook" + Path.DirectorySeparatorChar + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);

                                // as yields null for items that are not MailItem. Those are
                                // skipped but still released in the finally.
                                mailItem = item as Outlook.MailItem;
                                if (mailItem != null)
                                {
                                    try
                                    {
                                        string dirFullPath = sendFolder;

                                        // メールファイルを一時領域へ保存  
                                        Directory.CreateDirectory(dirFullPath);
                                        string filePath = string.Empty;
                                        // The trimmed subject becomes the file name, after the
                                        // character replacement in the else branch.
                                        string fileName = CDtDataImportUtility.TrimWhiteSpaceAndTab(mailItem.Subject);
                                        if (fileName == null || fileName.Length == 0)
                                        {
                                            // With no usable subject, the resource text is used as
                                            // it is, without the character replacement of the
                                            // other branch.
                                            fileName = Application.Current.TryFindResource("GL_OTB_0040_0001") as string;
                                            filePath = cutOffPath(dirFullPath, fileName + ".msg");
                                            mailItem.SaveAs(filePath, Outlook.OlSaveAsType.olMSGUnicode);
                                        }
                                        else
                                        {
                                            // Characters the platform rejects in file names,
                                            // together with '[' and ']', are each replaced by a
                                            // space. For example, "Re: [Info] a/b" becomes "Re
                                            // Info  a b".
                                            char[] invalidChars = Path.GetInvalidFileNameChars();
                                            char[] replaceChars = new char[]{
                                                '[',
                                                ']'};
                                            char[] totalChars = new char[checked(unchecked(invalidChars.Length) + unchecked(replaceChars.Length))];
                                            Array.Copy(invalidChars, totalChars, invalidChars.Length);
                                            Array.Copy(replaceChars, 0, totalChars, invalidChars.Length, replaceChars.Length);
                                            string invalidFileName = fileName;
                                            foreach (char invalid in totalChars)
                                            {
                                                // Replace returns a new string each turn, so
                                                // invalidFileName carries the result of every
                                                // earlier replacement.
                                                invalidFileName = invalidFileName.Replace(invalid, ' ');
                                            }

                                            filePath = cutOffPath(dirFullPath, invalidFileName + ".msg");
                                            // olMSGUnicode makes Outlook write the mail as a
                                            // Unicode .msg file at filePath.
                                            mailItem.SaveAs(filePath, Outlook.OlSaveAsType.olMSGUnicode);
                                        }

                                        // 戻り値に一時ファイルのファイル名を追加
                                        args.ImportFiles.Add(filePath);

                                        // 戻り値にOutlookのアイテムフォルダのパスを追加
                                        args.OutlookItemFolderPaths.Add(sendFolder);
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failed save is logged and skipped. Both Add calls
                                        // follow SaveAs, so no path is recorded for that mail.
                                        CDtDialogConstants.Logger.LogErrorException(ex);
                                    }
                                }
                            }
                            finally
                            {
                                // mailItem refers to the same runtime callable wrapper as item, so
                                // releasing item covers both and mailItem is only cleared.
                                if (item != null)
                                {
                                    try
                                    {
                                        Marshal.ReleaseComObject(item);
                                    }
                                    catch (Exception ex)
                                    {
                                        CDtDialogConstants.Logger.LogErrorException(ex);
                                    }
                                    finally
                                    {
                                        mailItem = null;
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Release runs after the loop, first for the items collection, then for
                        // the folder, then for the objects getMailFolder handed over.
                        if (items != null)
                        {
                            try
                            {
                                Marshal.ReleaseComObject(items);
                            }
                            catch (Exception ex)
                            {
                                CDtDialogConstants.Logger.LogErrorException(ex);
                            }
                            finally
                            {
                                items = null;
                            }
                        }

                        if (mFolder != null)
                        {
                            try
                            {
                                Marshal.ReleaseComObject(mFolder);
                            }
                            catch (Exception ex)
                            {
                                CDtDialogConstants.Logger.LogErrorException(ex);
                            }
                            finally
                            {
                                mFolder = null;
                            }
                        }

                        // GetActiveObjectで発生させたRCWを解放
                        if (releaseComObjectList != null && releaseComObjectList.Count > 0)
                        {
                            // Each release has its own try, so one failure is logged without
                            // stopping the release of the rest.
                            foreach (var gcc in releaseComObjectList)
                            {
                                try
                                {
                                    Marshal.ReleaseComObject(gcc);
                                }
                                catch (Exception ex)
                                {
                                    CDtDialogConstants.Logger.LogErrorException(ex);
                                }
                            }

                            // Clearing drops the list's references to the wrappers just released.
                            releaseComObjectList.Clear();
                        }

                        // The forced collection runs the finalizers of wrappers still waiting for
                        // cleanup before the method returns.
                        CDtCooperationOutlook.collectGarbageCollection();
                    }
                    // args is returned even when no mail could be saved, for example when the
                    // folder holds no mail.
                    return args;
                }
            }
            // Null tells the caller that the drop carried neither handled format.
            return null;
        }

        /// <summary>
        /// メールフォルダに保持しているメールを一時保存領域に保存します。
        /// </summary>
        /// <param name="i_dataObject">ドロップした連携情報が含まれるオブジェクトです。</param>
        /// <returns>一時的保存領域へ保存したMsgファイルの一覧です。</returns>
        public static IList<string> copyMemoryStreem(IDataObject i_dataObject)
        {
            // Collects the saved paths in drop order. This overload differs from the one above
            // only in returning this list instead of filling event args.
            var msgTempFiles = new List<string>();

            var dataFormats = i_dataObject.GetFormats(true);
            // Same base folder as in the overload above. The descriptor branch appends _0, _1 and
            // so on per item, and the folder branch recomputes the stamp per mail.
            var sendFolder = CIwAppEnvironment.GetLocalTempPath("Browser") + Path.DirectorySeparatorChar + @"Outlook" + Path.DirectorySeparatorChar + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);

            foreach (var dataFormat in dataFormats)
            {
                // Descriptor route: each FileContents stream is written into its own numbered
                // folder.
                if (string.Equals(dataFormat, @"FileGroupDescriptorW", StringComparison.Ordinal) && i_dataObject.GetDataPresent(dataFormat))
                {
                    // メール情報の取得
                    MemoryStream mailStream = i_dataObject.GetData(@"FileGroupDescriptorW") as MemoryStream;
                    var fileGroupDescriptorWPointer = IntPtr.Zero;
                    byte[] byteData = mailStream.ToArray();
                    mailStream.Close();

                    // データ数を取得
                    fileGroupDescriptorWPointer = Marshal.AllocHGlobal(byteData.Length);
                    Marshal.Copy(byteData, 0, fileGroupDescriptorWPointer, byteData.Length);
                    CDtDataImportUtility.FILEGROUPDESCRIPTORW fileGroupDescriptor = (CDtDataImportUtility.FILEGROUPDESCRIPTORW)Marshal.PtrToStructure(fileGroupDescriptorWPointer, typeof(CDtDataImportUtility.FILEGROUPDESCRIPTORW));

                    var offset = (IntPtr)((long)fileGroupDescriptorWPointer + Marshal.SizeOf(fileGroupDescriptor.cItems));
                    // Walks cItems descriptors, moving the offset by one descriptor size each
                    // turn, as in the overload above.
                    for (var i = 0; i < fileGroupDescriptor.cItems; i++)
                    {
                        CDtDataImportUtility.FILEDESCRIPTORW fileDescriptorW =
                                            (CDtDataImportUtility.FILEDESCRIPTORW)Marshal.PtrToStructure(offset, typeof(CDtDataImportUtility.FILEDESCRIPTORW));
                        offset = (IntPtr)((long)offset + Marshal.SizeOf(fileDescriptorW));

                        uint maxValue = 0xFFFFFFFF;
                        // Checked arithmetic again, so a size the computation cannot hold throws
                        // rather than passing a wrapped value to GetData.
                        long fileSize = checked(fileDescriptorW.nFileSizeHigh * maxValue + fileDescriptorW.nFileSizeLow);

                        // ファイルの内容を取得
                        MemoryStream fileContent = CDtDragDropUtility.GetData(i_dataObject, "FileContents", i, fileSize);

                        // メールファイルを一時領域へ保存 
                        string dirFullPath = sendFolder + "_" + i.ToString(CultureInfo.InvariantCulture);
                        // A descriptor named "Minutes.msg" at index 2 ends as
                        // <base>_2\Minutes.msg, unless cutOffPath has to shorten it.
                        string fileName = CDtDataImportUtility.TrimWhiteSpaceAndTab(Path.GetFileNameWithoutExtension(fileDescriptorW.cFileName));
                        if (fileName == null || fileName.Length == 0)
                        {
                            fileName = Application.Current.TryFindResource("GL_OTB_0040_0001") as string;
                        }

                        // The length limit is applied before the folder exists. cutOffPath
                        // measures the absolute form of dirFullPath plus the name.
                        string filePath = cutOffPath(dirFullPath, fileName + ".msg");

                        FileStream fileStream = null;
                        lock (new object())
                        {
                            try
                            {
                                Directory.CreateDirectory(dirFullPath);
                                // File.Create replaces any file that already exists at that path.
                                fileStream = File.Create(filePath);
                                fileContent.WriteTo(fileStream);
                            }
                            catch (Exception ex)
                            {
                                // Logged and swallowed; the next descriptor is still processed.
                                CDtDialogConstants.Logger.LogErrorException(ex);
                            }
                            finally
                            {
                                if (fileStream != null)
                                {
                                    fileStream.Close();
                                }
                            }
                        }

                        // 戻り値に一時ファイルのファイル名を追加
                        msgTempFiles.Add(filePath);
                    }

                    // May return an empty list when cItems is zero, unlike the null returned when
                    // no format matched.
                    return msgTempFiles;
                }

                // Folder route, as in the overload above, but recording only file paths.
                if (string.Equals(dataFormat, @"UniformResourceLocator", StringComparison.Ordinal) && i_dataObject.GetDataPresent(dataFormat))
                {
                    var releaseComObjectList = new List<object>();

                    Outlook.MAPIFolder mFolder = null;
                    Outlook.Items items = null;
                    try
                    {
                        // getMailFolder fills releaseComObjectList. The folder itself is released
                        // separately in the finally below.
                        mFolder = getMailFolder(i_dataObject, releaseComObjectList);
                        items = mFolder.Items;
                        // Each item is released in the finally below, whether or not it was a
                        // mail.
                        foreach (var item in items)
                        {
                            Outlook.MailItem mailItem = null;
                            try
                            {
                                // Each mail's folder is named from the clock when that mail is
                                // reached.
                                sendFolder = CIwAppEnvironment.GetLocalTempPath("Browser") + Path.DirectorySeparatorChar + @"Outlook" + Path.DirectorySeparatorChar + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);

                                mailItem = item as Outlook.MailItem;
                                if (mailItem != null)
                                {
                                    try
                                    {
                                        string dirFullPath = sendFolder;

                                        // メールファイルを一時領域へ保存  
                                        Directory.CreateDirectory(dirFullPath);
                                        string filePath = string.Empty;
                                        string fileName = CDtDataImportUtility.TrimWhiteSpaceAndTab(mailItem.Subject);
                                        if (fileName == null || fileName.Length == 0)
                                        {
                                            fileName = Application.Current.TryFindResource("GL_OTB_0040_0001") as string;
                                            filePath = cutOffPath(dirFullPath, fileName + ".msg");
                                            mailItem.SaveAs(filePath, Outlook.OlSaveAsType.olMSGUnicode);
                                        }
                                        else
                                        {
                                            // Same replacement as above: invalid file-name
                                            // characters and square brackets become spaces. For
                                            // example, "A/B [x]" becomes "A B  x ".
                                            char[] invalidChars = Path.GetInvalidFileNameChars();
                                            char[] replaceChars = new char[]{
                                                '[',
                                                ']'};
                                            char[] totalChars = new char[checked(unchecked(invalidChars.Length) + unchecked(replaceChars.Length))];
                                            Array.Copy(invalidChars, totalChars, invalidChars.Length);
                                            Array.Copy(replaceChars, 0, totalChars, invalidChars.Length, replaceChars.Length);
                                            string invalidFileName = fileName;
                                            foreach (char invalid in totalChars)
                                            {
                                                invalidFileName = invalidFileName.Replace(invalid, ' ');
                                            }

                                            filePath = cutOffPath(dirFullPath, invalidFileName + ".msg");
                                            // SaveAs runs before the path is added, so only mails
                                            // that were actually saved appear in the list.
                                            mailItem.SaveAs(filePath, Outlook.OlSaveAsType.olMSGUnicode);
                                        }

                                        // 戻り値に一時ファイルのファイル名を追加
                                        msgTempFiles.Add(filePath);
                                    }
                                    catch (Exception ex)
                                    {
                                        // The error is logged and the loop continues with the next
                                        // item.
                                        CDtDialogConstants.Logger.LogErrorException(ex);
                                    }
                                }
                            }
                            finally
                            {
                                if (item != null)
                                {
                                    try
                                    {
                                        // Releasing item also covers mailItem, which points to the
                                        // same wrapper.
                                        Marshal.ReleaseComObject(item);
                                    }
                                    catch (Exception ex)
                                    {
                                        CDtDialogConstants.Logger.LogErrorException(ex);
                                    }
                                    finally
                                    {
                                        mailItem = null;
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (items != null)
                        {
                            try
                            {
                                Marshal.ReleaseComObject(items);
                            }
                            catch (Exception ex)
                            {
                                CDtDialogConstants.Logger.LogErrorException(ex);
                            }
                            finally
                            {
                                items = null;
                            }
                        }

                        if (mFolder != null)
                        {
                            try
                            {
                                Marshal.ReleaseComObject(mFolder);
                            }
                            catch (Exception ex)
                            {
                                CDtDialogConstants.Logger.LogErrorException(ex);
                            }
                            finally
                            {
                                mFolder = null;
                            }
                        }

                        // GetActiveObjectで発生させたRCWを解放
                        if (releaseComObjectList != null && releaseComObjectList.Count > 0)
                        {
                            foreach (var gcc in releaseComObjectList)
                            {
                                try
                                {
                                    Marshal.ReleaseComObject(gcc);
                                }
                                catch (Exception ex)
                                {
                                    CDtDialogConstants.Logger.LogErrorException(ex);
                                }
                            }

                            releaseComObjectList.Clear();
                        }

                        // Forced collection after all explicit releases, as in the overload above.
                        CDtCooperationOutlook.collectGarbageCollection();
                    }

                    // Returned even when empty, for example when the folder holds no mail items.
                    return msgTempFiles;
                }
            }

            // 渡し情報なし
            return null;
        }

        /// <summary>
        /// 連携情報から一時ファイルの名前を取得し返します。
        /// </summary>
        /// <param name="i_dataObject">連携情報です。</param>
        /// <returns>一時保存領域へ保存する際のファイル名です。</returns>
        public static IList<OutlookItem> getTempFileName(IDataObject i_dataObject)
        {
            // Plans the temporary paths without writing any file and returns an OutlookItem per
            // mail with subject, planned path and received time. The data needed to write the
            // files later is kept in m_fileContent, or in m_mStream and m_outlookFolderPath, for
            // the three-argument copyMemoryStreem.
            Outlook.Application outlookApp = null;
            try
            {
                try
                {
                    // GetActiveObject attaches to a running Outlook. The COMException it throws
                    // when none is registered makes the code create a new instance from the CLSID
                    // instead.
                    outlookApp = Marshal.GetActiveObject("Outlook.Application") as Outlook.Application;
                }
                catch (COMException)
                {
                    try
                    {
                        outlookApp = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                    }
                    catch (FileNotFoundException fie)
                    {
                        // A FileNotFoundException on creation is logged and creation is tried once
                        // more. A second failure leaves the method through the outer finally.
                        CDtDialogConstants.Logger.LogErrorException(fie);
                        outlookApp = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                    }
                }

                IList<OutlookItem> fileNameList = new List<OutlookItem>();
                var dataFormats = i_dataObject.GetFormats(true);
                // Base path as in copyMemoryStreem, so the planned paths have the same shape as
                // those the one-step copy produces.
                var sendFolder = CIwAppEnvironment.GetLocalTempPath("Browser") + Path.DirectorySeparatorChar + @"Outlook" + Path.DirectorySeparatorChar + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);

                foreach (var dataFormat in dataFormats)
                {
                    // Descriptor route: the streams are read and kept now, and the files are
                    // written later by index.
                    if (string.Equals(dataFormat, @"FileGroupDescriptorW", StringComparison.Ordinal) && i_dataObject.GetDataPresent(dataFormat))
                    {
                        // メール情報の取得
                        MemoryStream mailStream = i_dataObject.GetData(@"FileGroupDescriptorW") as MemoryStream;
                        var fileGroupDescriptorWPointer = IntPtr.Zero;
                        byte[] byteData = mailStream.ToArray();
                        mailStream.Close();

                        // データ数を取得
                        fileGroupDescriptorWPointer = Marshal.AllocHGlobal(byteData.Length);
                        Marshal.Copy(byteData, 0, fileGroupDescriptorWPointer, byteData.Length);
                        CDtDataImportUtility.FILEGROUPDESCRIPTORW fileGroupDescriptor = (CDtDataImportUtility.FILEGROUPDESCRIPTORW)Marshal.PtrToStructure(fileGroupDescriptorWPointer, typeof(CDtDataImportUtility.FILEGROUPDESCRIPTORW));

                        var offset = (IntPtr)((long)fileGroupDescriptorWPointer + Marshal.SizeOf(fileGroupDescriptor.cItems));
                        // A new list replaces any streams kept from an earlier drop, so only the
                        // latest getTempFileName result can be written.
                        m_fileContent = new List<MemoryStream>();

                        for (var i = 0; i < fileGroupDescriptor.cItems; i++)
                        {
                            OutlookItem item;
                            CDtDataImportUtility.FILEDESCRIPTORW fileDescriptorW = (CDtDataImportUtility.FILEDESCRIPTORW)Marshal.PtrToStructure(offset, typeof(CDtDataImportUtility.FILEDESCRIPTORW));
                            offset = (IntPtr)((long)offset + Marshal.SizeOf(fileDescriptorW));

                            uint maxValue = 0xFFFFFFFF;
                            // Same checked size computation as in copyMemoryStreem.
                            long fileSize = checked(fileDescriptorW.nFileSizeHigh * maxValue + fileDescriptorW.nFileSizeLow);

                            // ファイルの内容を取得
                            MemoryStream fileContent = CDtDragDropUtility.GetData(i_dataObject, "FileContents", i, fileSize);
                            // m_fileContent keeps the streams in descriptor order, the same order
                            // as fileNameList. The three-argument copyMemoryStreem writes stream k
                            // to entry k of its path list.
                            m_fileContent.Add(fileContent);

                            // 一時領域のファイルパスを作成
                            string dirFullPath = sendFolder + "_" + i.ToString(CultureInfo.InvariantCulture);
                            // The file name comes from the descriptor, not from the mail.
                            string fileName = CDtDataImportUtility.TrimWhiteSpaceAndTab(Path.GetFileNameWithoutExtension(fileDescriptorW.cFileName));
                            if (fileName == null || fileName.Length == 0)
                            {
                                fileName = Application.Current.TryFindResource("GL_OTB_0040_0001") as string;
                            }

                            // The path is only computed; no folder or file is created in this
                            // method.
                            string filePath = cutOffPath(dirFullPath, fileName + ".msg");

                            Outlook.Explorer explorer = null;
                            Outlook.Selection selection = null;
                            object selectedItem = null;
                            try
                            {
                                // The active explorer is fetched again for every descriptor and
                                // released in the finally at the end of the turn.
                                explorer = outlookApp.ActiveExplorer();
                                selection = explorer.Selection;
                                // Selection is indexed from 1, so descriptor i is paired with
                                // selected item i + 1, which supplies the subject and received
                                // time.
                                selectedItem = selection[i + 1];

                                Outlook.MailItem mailItem = selectedItem as Outlook.MailItem;
                                // The display subject comes from the selected mail, while the file
                                // name came from the descriptor, so the two can differ.
                                string subject = CDtDataImportUtility.TrimWhiteSpaceAndTab(mailItem.Subject);
                                if (subject == null || subject.Length == 0)
                                {
                                    var outlookSubject = Application.Current.TryFindResource("GL_OTB_0040_0001") as string;
                                    // An empty subject is shown as the GL_OTB_0040_0001 resource
                                    // text instead.
                                    item = new OutlookItem(outlookSubject, filePath, mailItem.ReceivedTime);
                                }
                                else
                                {
                                    item = new OutlookItem(subject, filePath, mailItem.ReceivedTime);
                                }

                                fileNameList.Add(item);
                            }
                            finally
                            {
                                // selectedItem, selection and explorer are released in that order.
                                // Each release is in its own try, so a failing release does not
                                // skip the next.
                                if (selectedItem != null)
                                {
                                    try
                                    {
                                        Marshal.ReleaseComObject(selectedItem);
                                    }
                                    catch (Exception ex)
                                    {
                                        CDtDialogConstants.Logger.LogErrorException(ex);
                                    }
                                    finally
                                    {
                                        selectedItem = null;
                                    }
                                }

                                if (selection != null)
                                {
                                    try
                                    {
                                        Marshal.ReleaseComObject(selection);
                                    }
                                    catch (Exception ex)
                                    {
                                        CDtDialogConstants.Logger.LogErrorException(ex);
                                    }
                                    finally
                                    {
                                        selection = null;
                                    }
                                }

                                if (explorer != null)
                                {
                                    try
                                    {
                                        Marshal.ReleaseComObject(explorer);
                                    }
                                    catch (Exception ex)
                                    {
                                        CDtDialogConstants.Logger.LogErrorException(ex);
                                    }
                                    finally
                                    {
                                        explorer = null;
                                    }
                                }
                            }
                        }

                        // Returns the planned items; m_fileContent now holds the matching streams
                        // in the same order.
                        return fileNameList;
                    }

                    // Folder route: the current folder path and the source-folder bytes are
                    // captured into static fields here, because the later write resolves the
                    // folder again from them.
                    if (string.Equals(dataFormat, @"UniformResourceLocator", StringComparison.Ordinal) && i_dataObject.GetDataPresent(dataFormat))
                    {
                        var releaseComObjectList = new List<object>();

                        Outlook.MAPIFolder mFolder = null;
                        Outlook.Items items = null;
                        try
                        {
                            // フォルダのパスを取得
                            setOutlookFplderPath();

                            // フォルダStreamの取得
                            m_mStream = i_dataObject.GetData(@"RenPrivateSourceFolder", true) as MemoryStream;
                            // getMailFolder reads RenPrivateSourceFolder a second time to resolve
                            // the folder now, for listing its mails.
                            mFolder = getMailFolder(i_dataObject, releaseComObjectList);
                            items = mFolder.Items;

                            // Each mail in the folder yields one planned item. Items that are not
                            // mail are released and skipped.
                            foreach (var item in items)
                            {
                                Outlook.MailItem mailItem = null;
                                try
                                {
                                    // Each mail's folder is named from the time it is reached. The
                                    // later write uses only the folder part of the planned path
                                    // and recomputes the file name from the subject.
                                    sendFolder = CIwAppEnvironment.GetLocalTempPath("Browser") + Path.DirectorySeparatorChar + @"Outlook" + Path.DirectorySeparatorChar + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);

                                    mailItem = item as Outlook.MailItem;
                                    if (mailItem != null)
                                    {
                                        try
                                        {
                                            string dirFullPath = sendFolder;
                                            OutlookItem outlookItem;

                                            // 一時領域のファイルパスを作成
                                            string filePath = string.Empty;
                                            string fileName = CDtDataImportUtility.TrimWhiteSpaceAndTab(mailItem.Subject);
                                            if (fileName == null || fileName.Length == 0)
                                            {
                                                fileName = Application.Current.TryFindResource("GL_OTB_0040_0001") as string;
                                                filePath = cutOffPath(dirFullPath, fileName + ".msg");
                                                // With no subject, both the display text and the
                                                // file name are the resource text.
                                                outlookItem = new OutlookItem(fileName, filePath, mailItem.ReceivedTime);
                                            }
                                            else
                                            {
                                                // Only the file name is cleaned: invalid file-name
                                                // characters and '[' ']' become spaces, while the
                                                // OutlookItem keeps the original subject. "Plan
                                                // [v2]" is shown as it is but planned as "Plan  v2
                                                // .msg".
                                                char[] invalidChars = Path.GetInvalidFileNameChars();
                                                char[] replaceChars = new char[]{
                                                    '[',
                                                    ']'};
                                                char[] totalChars = new char[checked(unchecked(invalidChars.Length) + unchecked(replaceChars.Length))];
                                                Array.Copy(invalidChars, totalChars, invalidChars.Length);
                                                Array.Copy(replaceChars, 0, totalChars, invalidChars.Length, replaceChars.Length);
                                                string invalidFileName = fileName;
                                                foreach (char invalid in totalChars)
                                                {
                                                    invalidFileName = invalidFileName.Replace(invalid, ' ');
                                                }

                                                filePath = cutOffPath(dirFullPath, invalidFileName + ".msg");
                                                outlookItem = new OutlookItem(fileName, filePath, mailItem.ReceivedTime);
                                            }

                                            // The Add is inside the try, so a mail whose subject
                                            // or received time cannot be read is logged and left
                                            // out of the list.
                                            fileNameList.Add(outlookItem);
                                        }
                                        catch (Exception ex)
                                        {
                                            CDtDialogConstants.Logger.LogErrorException(ex);
                                        }
                                    }
                                }
                                finally
                                {
                                    if (item != null)
                                    {
                                        try
                                        {
                                            Marshal.ReleaseComObject(item);
                                        }
                                        catch (Exception ex)
                                        {
                                            CDtDialogConstants.Logger.LogErrorException(ex);
                                        }
                                        finally
                                        {
                                            mailItem = null;
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // The items collection, the folder and the objects getMailFolder
                            // handed over are released in that order, as in copyMemoryStreem.
                            if (items != null)
                            {
                                try
                                {
                                    Marshal.ReleaseComObject(items);
                                }
                                catch (Exception ex)
                                {
                                    CDtDialogConstants.Logger.LogErrorException(ex);
                                }
                                finally
                                {
                                    items = null;
                                }
                            }

                            if (mFolder != null)
                            {
                                try
                                {
                                    Marshal.ReleaseComObject(mFolder);
                                }
                                catch (Exception ex)
                                {
                                    CDtDialogConstants.Logger.LogErrorException(ex);
                                }
                                finally
                                {
                                    mFolder = null;
                                }
                            }

                            // GetActiveObjectで発生させたRCWを解放
                            if (releaseComObjectList != null && releaseComObjectList.Count > 0)
                            {
                                // Each wrapper from getMailFolder is released in its own try, so
                                // one failure does not stop the others.
                                foreach (var gcc in releaseComObjectList)
                                {
                                    try
                                    {
                                        Marshal.ReleaseComObject(gcc);
                                    }
                                    catch (Exception ex)
                                    {
                                        CDtDialogConstants.Logger.LogErrorException(ex);
                                    }
                                }

                                releaseComObjectList.Clear();
                            }
                        }

                        // This branch does not force a collection itself; the outer finally does
                        // that for every exit.
                        return fileNameList;
                    }
                }

                // 渡し情報なし
                return null;
            }
            finally
            {
                // The application object is released on every exit, including the null return and
                // exceptions.
                if (outlookApp != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(outlookApp);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        outlookApp = null;
                    }
                }

                // Forced collection after the application object is released, so any remaining
                // wrappers are finalized before returning.
                CDtCooperationOutlook.collectGarbageCollection();
            }
        }

        /// <summary>
        /// メールフォルダに保持しているメールを一時保存領域に保存します。
        /// </summary>
        /// <param name="i_dataObject">ドロップした連携情報が含まれるオブジェクトです。</param>
        /// <param name="i_fileFolderPathList">一時保存領域へ保存するフォルダパスリストです。</param>
        public static void copyMemoryStreem(IDataObject i_dataObject, IList<string> i_fileFolderPathList)
        {
            // Writes the files planned by getTempFileName, using i_fileFolderPathList by position.
            // It must follow getTempFileName for the same drop, because the content comes from the
            // static fields set there.
            Outlook.Application outlookApp = null;
            try
            {
                try
                {
                    // Attaches to or starts Outlook with the same fallback as getTempFileName.
                    outlookApp = Marshal.GetActiveObject("Outlook.Application") as Outlook.Application;
                }
                catch (COMException)
                {
                    try
                    {
                        outlookApp = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                    }
                    catch (FileNotFoundException fie)
                    {
                        CDtDialogConstants.Logger.LogErrorException(fie);
                        outlookApp = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                    }
                }

                var msgTempFiles = new List<string>();
                // One index runs across both branches. It ties the k-th stored stream, or the k-th
                // saved mail, to i_fileFolderPathList[k].
                var index = 0;
                // Formats are scanned again only to pick the route. The data itself comes from the
                // static fields, not from i_dataObject.
                foreach (var dataFormat in i_dataObject.GetFormats(true))
                {
                    // Requires m_fileContent from getTempFileName; when it is null, the descriptor
                    // route is skipped.
                    if (string.Equals(dataFormat, @"FileGroupDescriptorW", StringComparison.Ordinal) && m_fileContent != null)
                    {
                        // Streams are written in the order getTempFileName stored them.
                        foreach (var fileContent in m_fileContent)
                        {
                            FileStream fileStream = null;
                            lock (new object())
                            {
                                try
                                {
                                    // The folder part of the planned path is created before the
                                    // file.
                                    Directory.CreateDirectory(Path.GetDirectoryName(i_fileFolderPathList[index]));
                                    fileStream = File.Create(i_fileFolderPathList[index]);
                                    fileContent.WriteTo(fileStream);
                                }
                                catch (Exception ex)
                                {
                                    // Logged and swallowed, so the loop moves on to the next
                                    // stream.
                                    CDtDialogConstants.Logger.LogErrorException(ex);
                                }
                                finally
                                {
                                    if (fileStream != null)
                                    {
                                        fileStream.Close();
                                    }
                                }
                            }

                            // 戻り値に一時ファイルのファイル名を追加
                            msgTempFiles.Add(i_fileFolderPathList[index]);
                            // index advances even after a failed write, so later streams still go
                            // to their own planned paths.
                            index++;
                        }
                    }

                    // Requires m_mStream, which getTempFileName stores only on the folder route.
                    if (string.Equals(dataFormat, @"UniformResourceLocator", StringComparison.Ordinal) && m_mStream != null)
                    {
                        Outlook.NameSpace nameSpace = null;
                        Outlook.NameSpace nameSpace2 = null;
                        Outlook.MAPIFolder folder = null;
                        Outlook.Folders folders = null;
                        Outlook.MAPIFolder folder2 = null;
                        try
                        {
                            // The MAPI namespace's Folders collection is where the walk over
                            // m_outlookFolderPath starts.
                            nameSpace = outlookApp.GetNamespace("MAPI");
                            folders = nameSpace.Folders;

                            // m_outlookFolderPath is unescaped and split on backslashes. A path
                            // such as \\Box\Inbox gives "", "", "Box", "Inbox", so the walk starts
                            // at element 2.
                            string[] folderPaths = Uri.UnescapeDataString(m_outlookFolderPath).Split('\\');
                            for (int i = 2; i < folderPaths.Length; i++)
                            {
                                // The folder reached in the previous step is released before the
                                // next lookup replaces it.
                                if (folder != null)
                                {
                                    try
                                    {
                                        Marshal.ReleaseComObject(folder);
                                    }
                                    catch (Exception ex)
                                    {
                                        CDtDialogConstants.Logger.LogErrorException(ex);
                                    }
                                    finally
                                    {
                                        folder = null;
                                    }
                                }

                                // Looks up the next path element by name in the current
                                // collection.
                                folder = (Outlook.MAPIFolder)(folders[folderPaths[i]]);

                                // The collection used for the lookup is released and then replaced
                                // by the children of the folder just found.
                                if (folders != null)
                                {
                                    try
                                    {
                                        Marshal.ReleaseComObject(folders);
                                    }
                                    catch (Exception ex)
                                    {
                                        CDtDialogConstants.Logger.LogErrorException(ex);
                                    }
                                    finally
                                    {
                                        folders = null;
                                    }
                                }

                                // folders becomes the child collection searched for the next
                                // element.
                                folders = folder.Folders;
                            }

                            // These are the RenPrivateSourceFolder bytes that getTempFileName
                            // stored.
                            var sourceFolderData = m_mStream.ToArray();
                            // The folder found by the walk serves here only for its
                            // PropertyAccessor. BinaryToString turns the bytes into a hexadecimal
                            // string with two characters per byte.
                            string hexStr = folder.PropertyAccessor.BinaryToString(sourceFolderData);
                            // Byte 0 gives the entry ID length in bytes. The ID itself starts at
                            // byte 4, which is hex index 8, and spans twice that many hex
                            // characters.
                            var entryIdLength = (int)sourceFolderData[0];
                            string entryId = hexStr.Substring(8, checked(entryIdLength * 2));
                            // The store ID length is read at byte 4 + entryIdLength, and the store
                            // ID starts four bytes later. With entryIdLength 46, the length is at
                            // byte 50 and the ID starts at hex index 8 + 92 + 8 = 108, which is
                            // byte 54.
                            var storeIdLength = (int)sourceFolderData[4 + entryIdLength];
                            string storeId = hexStr.Substring(8 + entryIdLength * 2 + 8, checked(storeIdLength * 2));

                            nameSpace2 = outlookApp.Session;
                            // GetFolderFromID opens the source folder from the two IDs, as
                            // getMailFolder does.
                            folder2 = ((Outlook._NameSpace)(nameSpace2)).GetFolderFromID(entryId, storeId);

                            // All mails of that folder are saved. Items that are not mail are
                            // released and skipped without taking a position.
                            foreach (var item in folder2.Items)
                            {
                                Outlook.MailItem mailItem = null;
                                try
                                {
                                    mailItem = item as Outlook.MailItem;
                                    if (mailItem != null)
                                    {
                                        try
                                        {
                                            // Read inside this try, so a mail beyond the list end is
                                            // logged and skipped. Non-mail items take no slot,
                                            // because index moves only after a successful save.
                                            string dirFullPath = Path.GetDirectoryName(i_fileFolderPathList[index]);
                                            // メールファイルを一時領域へ保存  
                                            string sendFolder = dirFullPath;
                                            // Creates the planned folder for the current position.
                                            Directory.CreateDirectory(sendFolder);
                                            string filePath = string.Empty;
                                            string subject = CDtDataImportUtility.TrimWhiteSpaceAndTab(mailItem.Subject);
                                            if (subject == null || subject.Length == 0)
                                            {
                                                // Without a subject, the resource text is the file
                                                // name and the path is joined directly.
                                                var outlookSubject = Application.Current.TryFindResource("GL_OTB_0040_0001") as string;
                                                filePath = sendFolder + Path.DirectorySeparatorChar + outlookSubject + ".msg";
                                                mailItem.SaveAs(filePath, Outlook.OlSaveAsType.olMSGUnicode);
                                            }
                                            else
                                            {
                                                // Same replacement as elsewhere: invalid file-name
                                                // characters and '[' ']' become spaces.
                                                char[] invalidChars = Path.GetInvalidFileNameChars();
                                                char[] replaceChars = new char[]{
                                                '[',
                                                ']'};
                                                char[] totalChars = new char[checked(unchecked(invalidChars.Length) + unchecked(replaceChars.Length))];
                                                Array.Copy(invalidChars, totalChars, invalidChars.Length);
                                                Array.Copy(replaceChars, 0, totalChars, invalidChars.Length, replaceChars.Length);
                                                string invalidFileName = subject;
                                                foreach (char invalid in totalChars)
                                                {
                                                    invalidFileName = invalidFileName.Replace(invalid, ' ');
                                                }

                                                // cutOffPath keeps the path within its length limit
                                                // before SaveAs.
                                                filePath = cutOffPath(sendFolder, invalidFileName + ".msg");
                                                mailItem.SaveAs(filePath, Outlook.OlSaveAsType.olMSGUnicode);
                                            }

                                            // 戻り値に一時ファイルのファイル名を追加
                                            msgTempFiles.Add(filePath);
                                            index++;
                                        }
                                        catch (Exception ex)
                                        {
                                            // A failed save leaves index unchanged, so the next
                                            // mail takes this position.
                                            CDtDialogConstants.Logger.LogErrorException(ex);
                                        }
                                    }
                                }
                                finally
                                {
                                    // Releasing item also covers mailItem, which shares its
                                    // wrapper.
                                    if (item != null)
                                    {
                                        try
                                        {
                                            Marshal.ReleaseComObject(item);
                                        }
                                        catch (Exception ex)
                                        {
                                            CDtDialogConstants.Logger.LogErrorException(ex);
                                        }
                                        finally
                                        {
                                            mailItem = null;
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // folder2, folders, folder and both namespace objects are released,
                            // each in its own try.
                            if (folder2 != null)
                            {
                                try
                                {
                                    Marshal.ReleaseComObject(folder2);
                                }
                                catch (Exception ex)
                                {
                                    CDtDialogConstants.Logger.LogErrorException(ex);
                                }
                                finally
                                {
                                    folder2 = null;
                                }
                            }

                            if (folders != null)
                            {
                                try
                                {
                                    Marshal.ReleaseComObject(folders);
                                }
                                catch (Exception ex)
                                {
                                    CDtDialogConstants.Logger.LogErrorException(ex);
                                }
                                finally
                                {
                                    folders = null;
                                }
                            }

                            if (folder != null)
                            {
                                try
                                {
                                    Marshal.ReleaseComObject(folder);
                                }
                                catch (Exception ex)
                                {
                                    CDtDialogConstants.Logger.LogErrorException(ex);
                                }
                                finally
                                {
                                    folder = null;
                                }
                            }

                            if (nameSpace2 != null)
                            {
                                try
                                {
                                    Marshal.ReleaseComObject(nameSpace2);
                                }
                                catch (Exception ex)
                                {
                                    CDtDialogConstants.Logger.LogErrorException(ex);
                                }
                                finally
                                {
                                    nameSpace2 = null;
                                }
                            }

                            if (nameSpace != null)
                            {
                                try
                                {
                                    Marshal.ReleaseComObject(nameSpace);
                                }
                                catch (Exception ex)
                                {
                                    CDtDialogConstants.Logger.LogErrorException(ex);
                                }
                                finally
                                {
                                    nameSpace = null;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // The application object is released on every exit from the method.
                if (outlookApp != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(outlookApp);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        outlookApp = null;
                    }
                }

                // Forced collection after every explicit release.
                CDtCooperationOutlook.collectGarbageCollection();
            }
        }

        /// <summary>
        /// 指定したメールフォルダを取得します。
        /// </summary>
        /// <param name="i_dataObject">メールフォルダ情報の入ったオブジェクト</param>
        /// <param name="o_releseComObjectList">ComObject解放用リスト</param>
        /// <returns>メールフォルダ</returns>
        private static Microsoft.Office.Interop.Outlook.MAPIFolder getMailFolder(IDataObject i_dataObject, IList<object> o_releseComObjectList)
        {
            // Resolves the folder named by the RenPrivateSourceFolder bytes. The objects used on
            // the way are not released here; they are appended to o_releseComObjectList for the
            // caller, and the returned folder is also the caller's to release.
            Outlook.Application outlookApp = null;
            Outlook.Explorer explorer = null;
            Outlook.NameSpace sourceNameSpace = null;
            try
            {
                try
                {
                    // Attach-or-create, with the same fallback as the other methods.
                    outlookApp = Marshal.GetActiveObject("Outlook.Application") as Outlook.Application;
                }
                catch (COMException)
                {
                    try
                    {
                        outlookApp = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                    }
                    catch (FileNotFoundException fie)
                    {
                        CDtDialogConstants.Logger.LogErrorException(fie);
                        outlookApp = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                    }
                }

                // If the format is missing or is not a MemoryStream, the as cast gives null and
                // ToArray throws NullReferenceException.
                var sourceFolderData = (i_dataObject.GetData(@"RenPrivateSourceFolder", true) as MemoryStream).ToArray();

                explorer = outlookApp.ActiveExplorer();
                // The current folder serves only for PropertyAccessor.BinaryToString, which yields
                // two hex characters per byte.
                string hexStr = ((Outlook.Folder)(explorer.CurrentFolder)).PropertyAccessor.BinaryToString(sourceFolderData);
                // Same layout reading as in copyMemoryStreem: length byte at 0, and the entry ID
                // from byte 4, which is hex index 8.
                var entryIdLength = (int)sourceFolderData[0];
                string entryId = hexStr.Substring(8, checked(entryIdLength * 2));
                var storeIdLength = (int)sourceFolderData[4 + entryIdLength];
                // The store ID starts four bytes after its length byte, which sits right behind
                // the entry ID.
                string storeId = hexStr.Substring(8 + entryIdLength * 2 + 8, checked(storeIdLength * 2));

                sourceNameSpace = outlookApp.Session;
                // GetFolderFromID is called through _NameSpace with the two hex IDs.
                return ((Outlook._NameSpace)(sourceNameSpace)).GetFolderFromID(entryId, storeId);
            }
            finally
            {
                // The finally hands over the session, the explorer and the application in that
                // order, even when an exception is leaving the method.
                if (sourceNameSpace != null)
                {
                    o_releseComObjectList.Add(sourceNameSpace);
                    sourceNameSpace = null;
                }

                if (explorer != null)
                {
                    o_releseComObjectList.Add(explorer);
                    explorer = null;
                }

                if (outlookApp != null)
                {
                    o_releseComObjectList.Add(outlookApp);
                    outlookApp = null;
                }
            }
        }

        /// <summary>
        /// 渡されたメールファイルから添付ファイルを分離して返します。
        /// </summary>
        /// <param name="i_fileFullName">分離したいメールファイルのFullPath(拡張子区別)</param>
        /// <returns>メールファイルとそこから分離したファイルを含めたリスト</returns>
        /// <exception cref="CDtDataImportException">ファイル取り込みに失敗しました。または不明な例外が発生しました。</exception>
        public static List<string> SplitMSGFiles(string i_fileFullName)
        {
            // Function start and end are logged around the two passes.
            CDtDialogConstants.Logger.LogFunctionStart("CDtCooperationOutlook." + CIwLogger.GetMethodName("SplitMSGFiles"), null, null);
            try
            {
                // Attachments from both passes go to this one timestamped folder.
                string sendFolder = CIwAppEnvironment.GetLocalTempPath("Browser") + Path.DirectorySeparatorChar + "Outlook" + Path.DirectorySeparatorChar + DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);
                List<string> list = new List<string>();
                List<string> handledList = new List<string>();
                list.Add(i_fileFullName);
                // Pass 0 splits the given mail; pass 1 splits any mail among its attachments. For
                // a.msg holding b.msg and c.txt, where b.msg holds d.pdf, pass 0 gives a.msg,
                // b.msg, c.txt. Pass 1 gives a.msg, b.msg, d.pdf, c.txt.
                for (int i = 0; i < 2; i++)
                {
                    List<string> passList = new List<string>();
                    foreach (string current in list)
                    {
                        // From pass 1 on, each path of the previous pass is kept before any split,
                        // so earlier results survive. In pass 0, the input is kept only through
                        // its split result.
                        if (i != 0)
                        {
                            passList.Add(current);
                        }
                        // handledList holds paths already handled, so the mail split in pass 0 is not
                        // opened again in pass 1. A share-violation copy is recorded under its
                        // copy path.
                        if (!handledList.Contains(current) && CDtDataImportUtility.IsMsg(current))
                        {
                            // The inner overload returns the opened file, or its copy, first and
                            // then the saved attachments.
                            List<string> splitList = SplitMSGFiles(current, sendFolder);
                            for (int j = 0; j < splitList.Count; j++)
                            {
                                // j == 0 is that opened file. It is added in pass 0, and left out
                                // in pass 1 because current was already added.
                                if (i == 0 && j == 0)
                                {
                                    passList.Add(splitList[j]);
                                }
                                else
                                {
                                    if (j != 0)
                                    {
                                        passList.Add(splitList[j]);
                                    }
                                }
                            }
                            // In pass 0, passList[0] is the opened file or its copy. In pass 1, it
                            // is the first path carried over from pass 0.
                            if (passList.Count > 0)
                            {
                                handledList.Add(passList[0]);
                            }
                        }
                        else
                        {
                            // A path that is not a mail is only marked handled. In pass 0 this
                            // means a non-mail input leaves list empty.
                            handledList.Add(current);
                        }
                    }
                    // The paths collected in this pass become the input of the next one.
                    list = passList;
                }
                // Paths in discovery order: the mail first, then attachments, with those of an
                // attached mail right after it.
                return list;
            }
            finally
            {
                CDtDialogConstants.Logger.LogFunctionEnd("CDtCooperationOutlook." + CIwLogger.GetMethodName("SplitMSGFiles"), null, null);
            }
        }

        /// <summary>
        /// 渡されたメールファイルから添付ファイルを分離して返します。
        /// </summary>
        /// <param name="i_fileFullName">分離したいメールファイルのFullPath(拡張子区別)</param>
        /// <param name="i_tempFolderPath">分離したファイルを保存する一時フォルダ</param>
        /// <returns>メールファイルとそこから分離したファイルを含めたリスト</returns>
        /// <exception cref="CDtDataImportException">ファイル取り込みに失敗しました。または不明な例外が発生しました。</exception>
        public static List<string> SplitMSGFiles(string i_fileFullName, string i_tempFolderPath)
        {
            // Opens the file as an Outlook item from template and saves its attachments into
            // i_tempFolderPath. The returned list starts with the path that was opened, followed
            // by each attachment file saved.
            Outlook.Application outlook = null;
            object item = null;
            Outlook.Attachments attachments = null;
            List<string> list = new List<string>();
            List<string> result;
            try
            {
                try
                {
                    // Attach-or-create, as in the other methods.
                    outlook = Marshal.GetActiveObject("Outlook.Application") as Outlook.Application;
                }
                catch (COMException)
                {
                    try
                    {
                        outlook = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                    }
                    catch (FileNotFoundException fie)
                    {
                        CDtDialogConstants.Logger.LogErrorException(fie);
                        outlook = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                    }
                }
                try
                {
                    Outlook.MailItem mailItem;

                    try
                    {
                        // CreateItemFromTemplate builds an item from the file. The path is listed
                        // only after the open succeeded.
                        item = outlook.CreateItemFromTemplate(i_fileFullName);
                        list.Add(i_fileFullName);
                    }
                    catch (COMException cde)
                    {
                        // Only this COM error code leads to copying the file and opening the copy.
                        // Any other failure is rethrown to the outer catch.
                        if (cde.ErrorCode == -2147287008)
                        {
                            // ファイルが共有違反で開けなかった場合、
                            // テンポラリフォルダにコピーしてもう一度開く
                            var newFileName = msgFileCopy(i_fileFullName);
                            // If opening the copy fails too, the exception goes to the outer catch
                            // below.
                            item = outlook.CreateItemFromTemplate(newFileName);
                            // The copy's path, not the original, heads the list.
                            list.Add(newFileName);
                        }
                        else
                        {
                            throw;
                        }
                    }

                    // A template that is not a mail yields null here, so the list holds only the
                    // opened path.
                    mailItem = item as Outlook.MailItem;
                    if (mailItem != null)
                    {
                        attachments = mailItem.Attachments;
                        // The count is read once before the loop, so it stays fixed while the
                        // non-plain branch deletes attachments.
                        int attachmentsCount = attachments.Count;
                        string attachmentType = null;
                        // Position in the 1-based attachments collection for non-plain bodies. It
                        // advances only past attachments that are kept, because a deletion shifts
                        // the next attachment into the same position.
                        int loopStartIndex = 1;
                        for (int i = 0; i < attachmentsCount; i++)
                        {
                            Outlook.Attachment attachment = null;
                            try
                            {
                                if (outlook == null)
                                {
                                    return list;
                                }
                                // Ver12(Outlook 2007)未満の場合は分離しない。
                                int outlookVersion = int.Parse(outlook.GetType().InvokeMember("Version", BindingFlags.GetProperty, null, outlook, null, Thread.CurrentThread.CurrentCulture).ToString().Split(new char[]
                                {
                                    '.'
                                })[0], CultureInfo.InvariantCulture);
                                // The check sits inside the loop, so with a lower major version
                                // the method returns on the first turn, before anything is saved.
                                // Only the part of Version before the first dot is parsed.
                                if (12 > outlookVersion)
                                {
                                    return list;
                                }

                                // プレーンテキスト形式の場合
                                if (mailItem.BodyFormat == Outlook.OlBodyFormat.olFormatPlain)
                                {
                                    // Plain-text mails take attachment i + 1 directly and delete
                                    // nothing.
                                    attachment = attachments[i + 1];
                                    // The destination comes from
                                    // CDtDragDropUtility.GetShortFilePath for the attachment's own
                                    // file name in the temporary folder.
                                    string attachmentDestFile = CDtDragDropUtility.GetShortFilePath(i_tempFolderPath, attachment.FileName, 253);
                                    try
                                    {
                                        // The attachment is saved only when the Boolean property
                                        // read through PropertyAccessor is false.
                                        if (!(bool)attachment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x7FFE000B"))
                                        {
                                            if (!Directory.Exists(i_tempFolderPath))
                                            {
                                                Directory.CreateDirectory(i_tempFolderPath);
                                            }
                                            attachment.SaveAsFile(attachmentDestFile);
                                            list.Add(attachmentDestFile);
                                        }
                                    }
                                    catch (COMException)
                                    {
                                        // When reading that property raises a COMException, the
                                        // attachment is saved anyway.
                                        if (!Directory.Exists(i_tempFolderPath))
                                        {
                                            Directory.CreateDirectory(i_tempFolderPath);
                                        }
                                        attachment.SaveAsFile(attachmentDestFile);
                                        list.Add(attachmentDestFile);
                                    }
                                    // continue still runs the finally, so the attachment is
                                    // released.
                                    continue;
                                }

                                // Non-plain bodies read from loopStartIndex rather than from i.
                                attachment = attachments[loopStartIndex];
                                // A string property read through PropertyAccessor decides whether
                                // the attachment stays in the mail.
                                attachmentType = (string)attachment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001F");
                                if (attachmentType != null && attachmentType.Length != 0)
                                {
                                    // A non-empty value keeps the attachment and moves the
                                    // position past it.
                                    loopStartIndex++;
                                }
                                else
                                {
                                    // Otherwise the attachment is saved, listed and deleted from
                                    // the item. With attachments X (value set), Y and Z: X is
                                    // skipped and the position becomes 2. Y is saved and deleted,
                                    // so Z moves to 2 and is saved the same way.
                                    string attachmentDestFile = CDtDragDropUtility.GetShortFilePath(i_tempFolderPath, attachment.FileName, 253);
                                    if (!Directory.Exists(i_tempFolderPath))
                                    {
                                        Directory.CreateDirectory(i_tempFolderPath);
                                    }
                                    attachment.SaveAsFile(attachmentDestFile);
                                    list.Add(attachmentDestFile);
                                    attachments[loopStartIndex].Delete();
                                }
                            }

                            // どこで発生するかが不明の為,COMを使用しているところはすべて同様のExceptionのハンドリングを行っています。
                            catch (COMException ce)
                            {
                                // For rich-text mails the error is not logged. The increment keeps
                                // the next turn from reading the same position again.
                                if (mailItem.BodyFormat != Outlook.OlBodyFormat.olFormatRichText)
                                {
                                    CDtDialogConstants.Logger.LogErrorException(ce);
                                }
                                else
                                {
                                    // リッチテキストの場合は次の添付ファイルへ進める。
                                    loopStartIndex++;
                                }
                            }
                            // どこで発生するかが不明の為,COMを使用しているところはすべて同様のExceptionのハンドリングを行っています。
                            catch (Exception ex)
                            {
                                // Other errors are logged and the loop goes on. For non-plain
                                // mails, loopStartIndex stays where it was.
                                CDtDialogConstants.Logger.LogErrorException(ex);
                            }
                            finally
                            {
                                if (attachment != null)
                                {
                                    try
                                    {
                                        Marshal.ReleaseComObject(attachment);
                                    }
                                    catch (Exception ex)
                                    {
                                        CDtDialogConstants.Logger.LogErrorException(ex);
                                    }
                                    finally
                                    {
                                        attachment = null;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (COMException ce)
                {
                    // The same error code reaching this catch, for example when the copied file
                    // cannot be opened either, is logged and wrapped as CDtDataImportException
                    // with FileAccessFailed. Any other COM error is rethrown unchanged.
                    if (ce.ErrorCode == -2147287008)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ce);
                        throw new CDtDataImportException(ce.Message, ce, 1)
                        {
                            ErrorCode = DtDataImportError.FileAccessFailed
                        };
                    }
                    throw;
                }
                result = list;
            }
            finally
            {
                // Attachments, item and application are released in that order, each in its own
                // try, before the forced collection.
                if (attachments != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(attachments);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        attachments = null;
                    }
                }

                if (item != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(item);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        item = null;
                    }
                }

                if (outlook != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(outlook);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        outlook = null;
                    }
                }

                // Runs on every exit, including the early returns inside the loop.
                collectGarbageCollection();
            }
            return result;
        }

        /// <summary>
        /// Outlookで開いているフォルダと選択中のアイテムがメールかどうかを確認します。
        /// メールでない場合はメッセージを表示します。
        /// </summary>
        /// <param name="ownerWindow">メッセージボックスのオーナーウィンドウ。</param>
        /// <param name="Caption">本アプリの起動画面のキャプション。</param>
        /// <returns>メールであればtrue、メール以外ならfalseを返します。</returns>
        public static bool checkOutlook(Window ownerWindow, string Caption)
        {
            // Returns false after showing message MG_OTB_0128 when the current folder lies under
            // the default RSS, calendar, contacts, tasks or to-do folder, or when the first
            // selected item is not a mail. Otherwise returns true.
            Outlook.Application app = null;
            Outlook.Explorer explorer = null;
            Outlook.NameSpace sourceNameSpace = null;
            Outlook.MAPIFolder currentFolder = null;
            Outlook.MAPIFolder rssFeedsFolder = null;
            Outlook.MAPIFolder calendarFolder = null;
            Outlook.MAPIFolder contactsFolder = null;
            Outlook.MAPIFolder tasksFolder = null;
            Outlook.MAPIFolder toDoFolder = null;
            Outlook.Selection selection = null;

            try
            {
                try
                {
                    // Attach-or-create, as in the other methods.
                    app = Marshal.GetActiveObject("Outlook.Application") as Outlook.Application;
                }
                catch (COMException)
                {
                    try
                    {
                        app = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                    }
                    catch (FileNotFoundException fie)
                    {
                        CDtDialogConstants.Logger.LogErrorException(fie);
                        app = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                    }
                }

                explorer = app.ActiveExplorer();
                currentFolder = explorer.CurrentFolder;
                // Session gives the namespace whose default folders are compared with the current
                // one.
                sourceNameSpace = app.Session;

                rssFeedsFolder = sourceNameSpace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderRssFeeds) as Outlook.Folder;
                calendarFolder = sourceNameSpace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar) as Outlook.Folder;
                contactsFolder = sourceNameSpace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts) as Outlook.Folder;
                tasksFolder = sourceNameSpace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderTasks) as Outlook.Folder;
                toDoFolder = sourceNameSpace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderToDo) as Outlook.Folder;
                // Contains on FolderPath matches the default folder and everything beneath it.
                // With current folder \\Box\Calendar\Team and calendar folder \\Box\Calendar, the
                // check fires.
                if (currentFolder.FolderPath.Contains(rssFeedsFolder.FolderPath)     //RSS フィード
                    || currentFolder.FolderPath.Contains(calendarFolder.FolderPath)  //予定表
                    || currentFolder.FolderPath.Contains(contactsFolder.FolderPath)  //連絡先
                    || currentFolder.FolderPath.Contains(tasksFolder.FolderPath)     //タスク
                    || currentFolder.FolderPath.Contains(toDoFolder.FolderPath))     //To-Do バー
                {
                    // メールフォルダ以外の場合はメッセージを表示します。
                    var message = "MG_OTB_0128";
                    // The source id separates the folder case (UFS02001) from the item case
                    // (UFS02011) in the message data.
                    var source = "UFS02001";
                    CDtMessageData message_data = CDtMessageBoxHelper.GetMessageData(message, source);
                    // The message box is shown with ownerWindow and Caption before false is
                    // returned.
                    CDtMessageBoxHelper.ShowMessageBox(ownerWindow, message_data, Caption);
                    return false;
                }

                selection = explorer.Selection;
                // With nothing selected, only the folder check applies and the method returns
                // true.
                if (selection.Count > 0)
                {
                    object selectedItem = null;
                    try
                    {
                        // Only the first selected item is tested; Selection is 1-based.
                        selectedItem = selection[1];
                        if (!(selectedItem is Outlook.MailItem))
                        {
                            var message2 = "MG_OTB_0128";
                            var source2 = "UFS02011";
                            CDtMessageData message_data2 = CDtMessageBoxHelper.GetMessageData(message2, source2);
                            CDtMessageBoxHelper.ShowMessageBox(ownerWindow, message_data2, Caption);

                            return false;
                        }
                    }
                    finally
                    {
                        if (selectedItem != null)
                        {
                            try
                            {
                                Marshal.ReleaseComObject(selectedItem);
                            }
                            catch (Exception ex)
                            {
                                CDtDialogConstants.Logger.LogErrorException(ex);
                            }
                            finally
                            {
                                selectedItem = null;
                            }
                        }
                    }
                }

                return true;
            }
            finally
            {
                // Each object taken above is released in its own try, so one failing release does
                // not stop the others.
                if (selection != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(selection);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        selection = null;
                    }
                }

                if (toDoFolder != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(toDoFolder);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        toDoFolder = null;
                    }
                }

                if (tasksFolder != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(tasksFolder);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        tasksFolder = null;
                    }
                }

                if (contactsFolder != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(contactsFolder);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        contactsFolder = null;
                    }
                }

                if (calendarFolder != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(calendarFolder);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        calendarFolder = null;
                    }
                }

                if (rssFeedsFolder != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(rssFeedsFolder);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        rssFeedsFolder = null;
                    }
                }

                if (currentFolder != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(currentFolder);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        currentFolder = null;
                    }
                }

                if (sourceNameSpace != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(sourceNameSpace);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        sourceNameSpace = null;
                    }
                }

                if (explorer != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(explorer);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        explorer = null;
                    }
                }

                if (app != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(app);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        app = null;
                    }
                }

                // Forced collection after all releases, on every exit.
                collectGarbageCollection();
            }
        }
        /// <summary>
        /// Outlookで開いているフォルダと選択中のアイテムがメールかどうかを確認します。
        /// メールでない場合はメッセージを表示します。
        /// </summary>
        /// <param name="Caption">本アプリの起動画面のキャプション。</param>
        /// <returns>メールであればtrue、メール以外ならfalseを返します。</returns>
        public static bool checkOutlook(string Caption)
        {
            // Same checks as the overload above. The messages are shown without an owner window
            // and carry source ids UFS02021 and UFS02031.
            Outlook.Application app = null;
            Outlook.Explorer explorer = null;
            Outlook.NameSpace sourceNameSpace = null;
            Outlook.MAPIFolder currentFolder = null;
            Outlook.MAPIFolder rssFeedsFolder = null;
            Outlook.MAPIFolder calendarFolder = null;
            Outlook.MAPIFolder contactsFolder = null;
            Outlook.MAPIFolder tasksFolder = null;
            Outlook.MAPIFolder toDoFolder = null;
            Outlook.Selection selection = null;

            try
            {
                try
                {
                    app = Marshal.GetActiveObject("Outlook.Application") as Outlook.Application;
                }
                catch (COMException)
                {
                    try
                    {
                        app = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                    }
                    catch (FileNotFoundException fie)
                    {
                        CDtDialogConstants.Logger.LogErrorException(fie);
                        app = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                    }
                }

                explorer = app.ActiveExplorer();
                currentFolder = explorer.CurrentFolder;
                sourceNameSpace = app.Session;

                rssFeedsFolder = sourceNameSpace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderRssFeeds) as Outlook.Folder;
                calendarFolder = sourceNameSpace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar) as Outlook.Folder;
                contactsFolder = sourceNameSpace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts) as Outlook.Folder;
                tasksFolder = sourceNameSpace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderTasks) as Outlook.Folder;
                toDoFolder = sourceNameSpace.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderToDo) as Outlook.Folder;
                if (currentFolder.FolderPath.Contains(rssFeedsFolder.FolderPath)     //RSS フィード
                    || currentFolder.FolderPath.Contains(calendarFolder.FolderPath)  //予定表
                    || currentFolder.FolderPath.Contains(contactsFolder.FolderPath)  //連絡先
                    || currentFolder.FolderPath.Contains(tasksFolder.FolderPath)     //タスク
                    || currentFolder.FolderPath.Contains(toDoFolder.FolderPath))     //To-Do バー
                {
                    // メールフォルダ以外の場合はメッセージを表示します。
                    var message = "MG_OTB_0128";
                    var source = "UFS02021";
                    // Uses the ShowMessageBox overload that takes no owner window.
                    CDtMessageBoxHelper.ShowMessageBox(CDtMessageBoxHelper.GetMessageData(message, source), Caption);
                    return false;
                }

                selection = explorer.Selection;
                if (selection.Count > 0)
                {
                    object selectedItem = null;
                    try
                    {
                        // As above, only the first selected item decides.
                        selectedItem = selection[1];
                        if (!(selectedItem is Outlook.MailItem))
                        {
                            var message2 = "MG_OTB_0128";
                            var source2 = "UFS02031";
                            CDtMessageBoxHelper.ShowMessageBox(CDtMessageBoxHelper.GetMessageData(message2, source2), Caption);

                            return false;
                        }
                    }
                    finally
                    {
                        if (selectedItem != null)
                        {
                            try
                            {
                                Marshal.ReleaseComObject(selectedItem);
                            }
                            catch (Exception ex)
                            {
                                CDtDialogConstants.Logger.LogErrorException(ex);
                            }
                            finally
                            {
                                selectedItem = null;
                            }
                        }
                    }
                }

                // Reached when the folder is not a default non-mail folder and the first
                // selection, if any, is a mail.
                return true;
            }
            finally
            {
                if (selection != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(selection);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        selection = null;
                    }
                }

                if (toDoFolder != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(toDoFolder);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        toDoFolder = null;
                    }
                }

                if (tasksFolder != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(tasksFolder);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        tasksFolder = null;
                    }
                }

                if (contactsFolder != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(contactsFolder);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        contactsFolder = null;
                    }
                }

                if (calendarFolder != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(calendarFolder);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        calendarFolder = null;
                    }
                }

                if (rssFeedsFolder != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(rssFeedsFolder);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        rssFeedsFolder = null;
                    }
                }

                if (currentFolder != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(currentFolder);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        currentFolder = null;
                    }
                }

                if (sourceNameSpace != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(sourceNameSpace);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        sourceNameSpace = null;
                    }
                }

                if (explorer != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(explorer);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        explorer = null;
                    }
                }

                if (app != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(app);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        app = null;
                    }
                }

                // Forced collection after every release, as in the other overload.
                collectGarbageCollection();
            }
        }

        /// <summary>
        /// 件名を返します。
        /// Outlook連携の一時フォルダ内のmsgファイルでない場合、または件名が空の場合は、
        /// 拡張子を除いたファイル名を返します。
        /// </summary>
        /// <param name="i_filePath">msgファイルのフルパス</param>
        /// <returns>件名</returns>
        public static string subject(string i_filePath)
        {
            // Reads the subject of a .msg file only when it lies under <temp>\Outlook, the folder
            // this class saves into. Any other path, or an empty subject, gives the file name
            // without extension.
            Outlook.Application app = null;
            Outlook.MailItem mailItem = null;
            try
            {
                var sendFolder = CIwAppEnvironment.GetLocalTempPath("Browser") + Path.DirectorySeparatorChar + @"Outlook";
                // Both sides are made full paths and compared ignoring case, so relative paths and
                // different casing still match the prefix.
                if (CDtDataImportUtility.IsMsg(i_filePath) && Path.GetFullPath(i_filePath).StartsWith(Path.GetFullPath(sendFolder), StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        // Outlook is attached or started only for files that pass that check.
                        app = Marshal.GetActiveObject("Outlook.Application") as Outlook.Application;
                    }
                    catch (COMException)
                    {
                        try
                        {
                            app = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                        }
                        catch (FileNotFoundException fie)
                        {
                            CDtDialogConstants.Logger.LogErrorException(fie);
                            app = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                        }
                    }

                    // The direct cast throws InvalidCastException if the file opens as an item
                    // other than a mail. The finally still releases what was obtained.
                    mailItem = (Outlook.MailItem)app.CreateItemFromTemplate(i_filePath);
                    var subject = CDtDataImportUtility.TrimWhiteSpaceAndTab(mailItem.Subject);
                    if (subject != null && subject.Length != 0)
                    {
                        return subject;
                    }
                }

                // An empty subject, or a file outside the folder, falls back to the name. For
                // example, an untitled mail at ...\Notes.msg yields "Notes".
                return Path.GetFileNameWithoutExtension(i_filePath);
            }
            finally
            {
                if (mailItem != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(mailItem);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        mailItem = null;
                    }
                }

                if (app != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(app);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        app = null;
                    }
                }

                // Forced collection after the item and application are released.
                collectGarbageCollection();
            }
        }

        /// <summary>
        /// ファイル名の文字数制限を超えている箇所を調整して返します。
        /// 参考：CDtDragDropUtility.GetShortFilePath()
        /// </summary>
        /// <param name="i_filePath">調整したいファイルのファイルパス</param>
        /// <param name="i_fileName">調整したいファイルのファイル名</param>
        /// <returns>文字数制限内に調整したフルパス</returns>
        private static string cutOffPath(string i_filePath, string i_fileName)
        {
            string fileName = string.Empty;

            // Null or empty input for either part gives an empty string rather than a path.
            if (string.IsNullOrEmpty(i_filePath) || string.IsNullOrEmpty(i_fileName))
            {
                return string.Empty;
            }

            // The length counts the absolute form of the folder with a trailing separator, plus
            // the name. The returned path keeps the folder exactly as passed.
            var maxPath = checked(Path.GetFullPath(i_filePath + Path.DirectorySeparatorChar).Length + i_fileName.Length);
            // Paths up to 259 characters pass unchanged; only longer ones are cut.
            if (maxPath > 259)
            {
                // シンプルに個数分文字数を削除
                var cutOffLength = checked(maxPath - 259);
                string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(i_fileName);
                // Only the base name is shortened, by exactly the excess, so the extension
                // survives. A folder length of 240 and "Quarterly results summary.msg" (29) give
                // 269, so the cut is 10 and the name becomes "Quarterly resul.msg", for a total of
                // 259. If the excess is larger than the base name, Substring throws
                // ArgumentOutOfRangeException.
                fileName = fileNameWithoutExtension.Substring(0, checked(fileNameWithoutExtension.Length - cutOffLength));

                return i_filePath + Path.DirectorySeparatorChar + fileName + Path.GetExtension(i_fileName);
            }

            // Within the limit, folder and name are joined with the platform separator.
            return i_filePath + Path.DirectorySeparatorChar + i_fileName;
        }

        /// <summary>
        /// 現在開いているフォルダのフォルダパスをフィールドに保持します。
        /// </summary>
        public static void setOutlookFplderPath()
        {
            // Stores the active explorer's current folder path in m_outlookFolderPath, where the
            // three-argument copyMemoryStreem reads it later. The value stays until the next call
            // replaces it.
            Outlook.Application app = null;
            Outlook.Explorer explorer = null;
            Outlook.MAPIFolder currentFolder = null;
            try
            {
                try
                {
                    app = Marshal.GetActiveObject("Outlook.Application") as Outlook.Application;
                }
                catch (COMException)
                {
                    try
                    {
                        app = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                    }
                    catch (FileNotFoundException fie)
                    {
                        CDtDialogConstants.Logger.LogErrorException(fie);
                        app = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                    }
                }

                explorer = app.ActiveExplorer();
                currentFolder = explorer.CurrentFolder;
                // FolderPath is the backslash-separated path that the later walk splits and
                // follows by folder name.
                m_outlookFolderPath = currentFolder.FolderPath;
            }
            finally
            {
                if (currentFolder != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(currentFolder);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        currentFolder = null;
                    }
                }

                if (explorer != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(explorer);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        explorer = null;
                    }
                }

                if (app != null)
                {
                    try
                    {
                        Marshal.ReleaseComObject(app);
                    }
                    catch (Exception ex)
                    {
                        CDtDialogConstants.Logger.LogErrorException(ex);
                    }
                    finally
                    {
                        app = null;
                    }
                }

                // Forced collection after the three objects are released.
                collectGarbageCollection();
            }
        }

        /// <summary>
        /// 渡された情報からOutlookItemのリストを作成し、返します。
        /// </summary>
        /// <param name="i_fileFolderPathes">保存先のパスが入ったリスト</param>
        /// <returns>OutlookItemのリスト</returns>
        public static IList<OutlookItem> getOutlookItem(IList<string> i_fileFolderPathes)
        {
            // Builds an OutlookItem for each path by opening the .msg through Outlook and reading
            // its subject and received time. Each item uses the path itself as its file path.
            IList<OutlookItem> outlookActendee = new List<OutlookItem>();
            string sendFolder = CIwAppEnvironment.GetLocalTempPath("Browser") + Path.DirectorySeparatorChar + @"Outlook";
            foreach (var fileFolderPath in i_fileFolderPathes)
            {
                // Only .msg files under <temp>\Outlook, compared as full paths ignoring case, are
                // opened.
                if (CDtDataImportUtility.IsMsg(fileFolderPath) && Path.GetFullPath(fileFolderPath).StartsWith(Path.GetFullPath(sendFolder), StringComparison.OrdinalIgnoreCase))
                {
                    Outlook.Application app = null;
                    Outlook.MailItem mailItem = null;
                    try
                    {
                        try
                        {
                            // Outlook is attached or created separately for each file.
                            app = Marshal.GetActiveObject("Outlook.Application") as Outlook.Application;
                        }
                        catch (COMException)
                        {
                            try
                            {
                                app = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                            }
                            catch (FileNotFoundException fie)
                            {
                                CDtDialogConstants.Logger.LogErrorException(fie);
                                app = (Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                            }
                        }

                        // The direct cast throws InvalidCastException for a file that is not a
                        // mail, and the finally still releases what was obtained.
                        mailItem = (Outlook.MailItem)app.CreateItemFromTemplate(fileFolderPath);

                        // アイテムの作成
                        OutlookItem item;
                        var subject = CDtDataImportUtility.TrimWhiteSpaceAndTab(mailItem.Subject);
                        // An empty subject is shown as the GL_OTB_0040_0001 resource text.
                        if (subject == null || subject.Length == 0)
                        {
                            var outlookSubject = Application.Current.TryFindResource("GL_OTB_0040_0001") as string;
                            item = new OutlookItem(outlookSubject, fileFolderPath, mailItem.ReceivedTime);
                        }
                        else
                        {
                            item = new OutlookItem(subject, fileFolderPath, mailItem.ReceivedTime);
                        }

                        outlookActendee.Add(item);
                        // continue passes through the finally, so this file's COM objects are
                        // released and a collection runs before the next path.
                        continue;
                    }
                    finally
                    {
                        if (mailItem != null)
                        {
                            try
                            {
                                Marshal.ReleaseComObject(mailItem);
                            }
                            catch (Exception ex)
                            {
                                CDtDialogConstants.Logger.LogErrorException(ex);
                            }
                            finally
                            {
                                mailItem = null;
                            }
                        }

                        if (app != null)
                        {
                            try
                            {
                                Marshal.ReleaseComObject(app);
                            }
                            catch (Exception ex)
                            {
                                CDtDialogConstants.Logger.LogErrorException(ex);
                            }
                            finally
                            {
                                app = null;
                            }
                        }

                        collectGarbageCollection();
                    }
                }

                // 渡し情報なし
                return null;
            }

            // Holds one item per path, in the order of i_fileFolderPathes.
            return outlookActendee;
        }

        /// <summary>
        /// ガベージコレクションを実行します。
        /// </summary>
        private static void collectGarbageCollection()
        {
            // The first collection finds unreachable objects, including COM wrappers not released
            // explicitly, and queues their finalizers.
            GC.Collect();
            // Waits until those finalizers have run, which lets the wrappers drop their COM
            // references.
            GC.WaitForPendingFinalizers();
            // The second collection reclaims the objects whose finalizers have just completed.
            GC.Collect();
        }

        /// <summary>
        /// 引数で受け取ったファイルを一時フォルダへコピーして返します。
        /// </summary>
        /// <param name="i_fileFullName">コピー元のファイルパス</param>
        /// <returns>コピーしたファイルの絶対パス</returns>
        private static string msgFileCopy(string i_fileFullName)
        {
            // Copies a file into a new timestamped folder under <temp>\Outlook, keeping its file
            // name, and returns the path of the copy. SplitMSGFiles uses it when the original
            // cannot be opened.
            try
            {
                CDtDialogConstants.Logger.LogFunctionStart("CDtCooperationOutlook." + CIwLogger.GetMethodName("msgFileCopy"), null, null);
                string sendFolder =
                    CIwAppEnvironment.GetLocalTempPath("Browser") + Path.DirectorySeparatorChar +
                    @"Outlook" + Path.DirectorySeparatorChar +
                    DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture);

                // The folder is created first so that the copy target exists.
                Directory.CreateDirectory(sendFolder);
                // For example, D:\mail\a.msg becomes <temp>\Outlook\<stamp>\a.msg.
                var returnFilePath = Path.Combine(sendFolder, Path.GetFileName(i_fileFullName));
                CDtDialogConstants.Logger.LogComment(15u, "fileName={0}", new object[]
                {
                    returnFilePath
                });

                CIwFile.Copy(i_fileFullName, returnFilePath, false, true);

                // The copy's full path is returned; SplitMSGFiles opens it and lists it in place
                // of the original.
                return returnFilePath;
            }
            finally
            {
                CDtDialogConstants.Logger.LogFunctionEnd("CDtCooperationOutlook." + CIwLogger.GetMethodName("msgFileCopy"), null, null);
            }
        }

        #endregion メソッド
    }
}
