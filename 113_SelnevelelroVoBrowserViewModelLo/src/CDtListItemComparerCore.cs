/*
 * Static helpers that each pull one value out of a list item, such as its name, dates, sizes,
 * authors, locations or typed extension values, for use as a comparison or sort key. Each method
 * tests the item against one or more concrete types with as/is in a fixed order and returns the
 * property of the first match. Any other type, including null, gets a fixed fallback:
 * String.Empty, DateTime.MinValue, -1, 0 or null. Some types get extreme values instead, such as
 * DateTime.MaxValue or Int64.MaxValue for the recycle bin, which put that item at one end of a
 * sorted list. The extension getters read a CDtItemProperty and return its Value only when it
 * boxes the requested type; no state is kept, so calls can be made in any order.
 */
using System;
using System.IO;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 比較クラス　メンバ結果取得用。
    /// </summary>
    internal static class CDtListItemComparerCore
    {
        /// <summary>
        /// チェックアウト状態問い合わせ。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときは共通でfalse。</returns>
        internal static Boolean GetCheckoutStatus(IDtViewItemInfo item)
        {
            // A null item or any type other than CDtFileItemWrapper gives false. A file counts as
            // checked out when CheckoutUser is neither null nor empty, so a user name made only of
            // spaces still counts.
            CDtFileItemWrapper fileItem = item as CDtFileItemWrapper;
            return fileItem != null && !String.IsNullOrEmpty(fileItem.CheckoutUser);
        }

        /// <summary>
        /// 名前を取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはEmpty。</returns>
        internal static String GetName(IDtViewItemInfo item)
        {
            // Only these six kinds expose their FileLeafName here. Because the tests use is,
            // subclasses and implementers of the listed types also match. A null item fails every
            // test and gets String.Empty, so item.FileLeafName below is never read through a null
            // reference.
            if (item is IDtItemWrapper == true
                || item is CDtRecycleBinItemWrapper == true
                || item is CDtRecycleBin == true
                || item is CDtWorkingFolderItem == true
                || item is CDtCheckoutFolderItem == true
                || item is IDtRootItemInfo== true)
            {
                return item.FileLeafName;
            }
            return String.Empty;
        }

        /// <summary>
        /// 作成日時を取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはDateTime.MinValue。</returns>
        internal static DateTime GetCreated(IDtViewItemInfo item)
        {
            // The checks run in the order IDtItemWrapper, CDtRecycleBin, CDtWorkingFolderItem. If
            // an item matched more than one of them, the first match would decide the result.
            IDtItemWrapper itemWrapper = item as IDtItemWrapper;
            if (itemWrapper != null)
            {
                return itemWrapper.Created;
            }

            CDtRecycleBin recycleBin = item as CDtRecycleBin;
            if (recycleBin != null)
            {
                // The recycle bin gets DateTime.MaxValue rather than a real date. In an ascending
                // sort by this key it comes after every dated item, while unknown types at
                // DateTime.MinValue come first.
                return DateTime.MaxValue;
            }

            CDtWorkingFolderItem workingFolder = item as CDtWorkingFolderItem;
            if (workingFolder != null)
            {
                return workingFolder.Created;
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// 更新日時を取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはDateTime.MinValue。</returns>
        internal static DateTime GetModified(IDtViewItemInfo item)
        {
            // Same type order and fallbacks as GetCreated, but Modified is read instead of
            // Created. Keep the two methods in step when a type is added to either one.
            IDtItemWrapper itemWrapper = item as IDtItemWrapper;
            if (itemWrapper != null)
            {
                return itemWrapper.Modified;
            }

            CDtRecycleBin recycleBin = item as CDtRecycleBin;
            if (recycleBin != null)
            {
                return DateTime.MaxValue;
            }

            CDtWorkingFolderItem workingFolder = item as CDtWorkingFolderItem;
            if (workingFolder != null)
            {
                return workingFolder.Modified;
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// ファイルシステム上の更新日時を取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはDateTime.MinValue。</returns>
        internal static DateTime GetFSModified(IDtViewItemInfo item)
        {
            // Only CDtCheckoutFolderItem provides a file system timestamp here. Every other item,
            // including null, maps to DateTime.MinValue.
            CDtCheckoutFolderItem checkoutFolderItem = item as CDtCheckoutFolderItem;
            if (checkoutFolderItem != null)
            {
                return checkoutFolderItem.FSModified;
            }
            else
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// チェックアウト先を取得する。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはString.Empty。</returns>
        internal static String GetCheckoutDest(IDtViewItemInfo item)
        {
            // The value returned is CheckoutUser, the same property GetCheckoutStatus tests. It is
            // passed back unchanged, without the null-or-empty check that GetCheckoutStatus
            // applies.
            CDtFileItemWrapper dtFileItemWrapper = item as CDtFileItemWrapper;
            if (dtFileItemWrapper != null)
            {
                return dtFileItemWrapper.CheckoutUser;
            }
            return String.Empty;
        }

        /// <summary>
        /// バージョン番号を取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときは共通でString.Empty。</returns>
        internal static String GetVersion(IDtViewItemInfo item)
        {
            // Only IDtItemWrapper items carry a Version here; any other item, including null, gets
            // String.Empty.
            IDtItemWrapper itemWrapper = item as IDtItemWrapper;
            if (itemWrapper != null)
            {
                return itemWrapper.Version;
            }
            return String.Empty;
        }

        /// <summary>
        /// 削除日時を取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはDateTime.MinValue。</returns>
        internal static DateTime GetDeleted(IDtViewItemInfo item)
        {
            // Only recycle bin entries (CDtRecycleBinItemWrapper) have a DeleteTime; any other
            // item sorts as DateTime.MinValue.
            CDtRecycleBinItemWrapper recycleBinItemWrapper = item as CDtRecycleBinItemWrapper;
            if (recycleBinItemWrapper != null)
            {
                return recycleBinItemWrapper.DeleteTime;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// ゴミ箱アイテムIDを取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはString.Empty。</returns>
        internal static String GetRecycleBinItemId(IDtViewItemInfo item)
        {
            // The ID comes only from CDtRecycleBinItemWrapper. Note that GetID reads a different
            // ID, the one on CDtFileItemWrapper.
            CDtRecycleBinItemWrapper recycleBinItemWrapper = item as CDtRecycleBinItemWrapper;
            if (recycleBinItemWrapper != null)
            {
                return recycleBinItemWrapper.ID;
            }
            return String.Empty;
        }

        /// <summary>
        /// ファイルのサイズを取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときは-1。</returns>
        internal static Int64 GetFileSize(IDtViewItemInfo item)
        {
            // Folders and unknown types both give -1, and the recycle bin gives Int64.MaxValue.
            // Sorted ascending, a folder (-1) comes before a zero-byte file (0), and the bin comes
            // last. CDtFolderItemWrapper is tested before CDtRecycleBin and CDtWorkingFolderItem,
            // so a folder wrapper gives -1 even if it also matches a later type.
            CDtFileItemWrapper dtFileItemWrapper = item as CDtFileItemWrapper;
            if (dtFileItemWrapper != null)
            {
                return dtFileItemWrapper.FileSize;
            }
            else if (item is CDtFolderItemWrapper)
            {
                return -1;
            }
            else if (item is CDtRecycleBin)
            {
                return Int64.MaxValue;
            }
            else
            {
                CDtWorkingFolderItem dtWorkingFolderItem = item as CDtWorkingFolderItem;
                if (dtWorkingFolderItem != null)
                {
                    return dtWorkingFolderItem.FileSize;
                }
            }
            return -1;
        }

        /// <summary>
        /// ファイルシステム上のファイルのサイズを取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときは-1。</returns>
        internal static Int64 GetFSFileSize(IDtViewItemInfo item)
        {
            // Only CDtCheckoutFolderItem reports a file system size; everything else, null
            // included, gives -1, the same value used for folders in GetFileSize.
            CDtCheckoutFolderItem checkoutFolderItem = item as CDtCheckoutFolderItem;
            if (checkoutFolderItem != null)
            {
                return checkoutFolderItem.FSFileSize;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// ごみ箱のファイルサイズを取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>ごみ箱内のファイルはそのサイズ、それ以外は0。</returns>
        internal static Int64 GetRecycleFileSize(IDtViewItemInfo item)
        {
            // Unlike the other size getters, the fallback here is 0, not -1. A recycle bin entry
            // whose ItemType is anything other than DtItemType.FILE also gives 0, so in a sort
            // such entries tie with zero-byte files.
            CDtRecycleBinItemWrapper recycleBinItemWrapper = item as CDtRecycleBinItemWrapper;
            if (recycleBinItemWrapper != null)
            {
                if (recycleBinItemWrapper.ItemType.Equals(DtItemType.FILE))
                {
                    return recycleBinItemWrapper.FileSize;
                }
            }
            return 0;
        }

        /// <summary>
        /// ファイルの種類を取得
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはString.Empty。</returns>
        internal static String GetFileType(IDtViewItemInfo item)
        {
            // Files report TypeName, and folders report one localized text looked up by key in
            // CDtBrowserLocalizeData. Recycle bin entries report the extension of their leaf name,
            // and working folder items report their own TypeName.
            CDtFileItemWrapper dtFileItemWrapper = item as CDtFileItemWrapper;
            if (dtFileItemWrapper != null)
            {
                return dtFileItemWrapper.TypeName;
            }
            else if (item is CDtFolderItemWrapper)
            {
                return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0013");
            }
            else
            {
                CDtRecycleBinItemWrapper recycleBinItemWrapper = item as CDtRecycleBinItemWrapper;
                if (recycleBinItemWrapper != null)
                {
                    // FileInfo is built only to read Extension, which keeps the leading dot:
                    // report.txt gives .txt, and a name without a dot gives String.Empty. The
                    // FileInfo constructor throws for a null or empty name, and can throw for
                    // characters that are invalid in a path.
                    FileInfo fileInfo = new FileInfo(recycleBinItemWrapper.FileLeafName);
                    return fileInfo.Extension;
                }
                else
                {
                    CDtWorkingFolderItem dtWorkingFolderItem = item as CDtWorkingFolderItem;
                    if (dtWorkingFolderItem != null)
                    {
                        return dtWorkingFolderItem.TypeName;
                    }
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// ファイルの拡張子を取得
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはString.Empty。</returns>
        internal static String GetFileExtension(IDtViewItemInfo item)
        {
            // Same type order as GetFileType, and folders return the same localized text. In an
            // extension sort, folders therefore group under that text rather than under an empty
            // string.
            CDtFileItemWrapper dtFileItemWrapper = item as CDtFileItemWrapper;
            if (dtFileItemWrapper != null)
            {
                return dtFileItemWrapper.Extension;
            }
            else if (item is CDtFolderItemWrapper)
            {
                return CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0012_0013");
            }
            else 
            {
                CDtRecycleBinItemWrapper recycleBinItemWrapper = item as CDtRecycleBinItemWrapper;
                if (recycleBinItemWrapper != null)
                {
                    // Derived the same way as in GetFileType, so a recycle bin entry yields an
                    // identical string from both methods.
                    FileInfo fileInfo = new FileInfo(recycleBinItemWrapper.FileLeafName);
                    return fileInfo.Extension;
                }
                else
                {
                    CDtWorkingFolderItem dtWorkingFolderItem = item as CDtWorkingFolderItem;
                    if (dtWorkingFolderItem != null)
                    {
                        return dtWorkingFolderItem.Extension;
                    }
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// 元の場所を取得
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはstring.Empty。</returns>
        internal static String GetOriginalLocation(IDtViewItemInfo item)
        {
            // Recycle bin entries are tried before CDtCheckoutFolderItem. Both types expose an
            // OriginalLocation, and any other item gets String.Empty.
            CDtRecycleBinItemWrapper recycleBinItemWrapper = item as CDtRecycleBinItemWrapper;
            if (recycleBinItemWrapper != null)
            {
                return recycleBinItemWrapper.OriginalLocation;
            }
            CDtCheckoutFolderItem checkoutFolderItem = item as CDtCheckoutFolderItem;
            if (checkoutFolderItem != null)
            {
                return checkoutFolderItem.OriginalLocation;
            }
            return String.Empty;
        }

        /// <summary>
        /// 作成者を取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはString.Empty。</returns>
        internal static String GetCreatedAuthor(IDtViewItemInfo item)
        {
            // Author is available only through IDtItemWrapper, so working folder and recycle bin
            // items all sort as String.Empty.
            IDtItemWrapper itemWrapper = item as IDtItemWrapper;
            if (itemWrapper != null)
            {
                return itemWrapper.Author;
            }
            return String.Empty;
        }

        /// <summary>
        /// 更新者を取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはString.Empty。</returns>
        internal static String GetModifiedAuthor(IDtViewItemInfo item)
        {
            // Reads Editor from IDtItemWrapper; the fallback matches GetCreatedAuthor, so both
            // author columns treat the same types as unknown.
            IDtItemWrapper itemWrapper = item as IDtItemWrapper;
            if (itemWrapper != null)
            {
                return itemWrapper.Editor;
            }
            return String.Empty;
        }

        /// <summary>
        /// 格納場所を取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはString.Empty。</returns>
        internal static String GetLocation(IDtViewItemInfo item)
        {
            // Four types expose an Address, tried in the order file, folder, working folder,
            // checkout folder. Recycle bin entries are not among them and get String.Empty.
            CDtFileItemWrapper fileItemWrapper = item as CDtFileItemWrapper;
            if (fileItemWrapper != null)
            {
                return fileItemWrapper.Address;
            }

            CDtFolderItemWrapper folderItemWrapper = item as CDtFolderItemWrapper;
            if (folderItemWrapper != null)
            {
                return folderItemWrapper.Address;
            }

            CDtWorkingFolderItem workingFolderItem = item as CDtWorkingFolderItem;
            if (workingFolderItem != null)
            {
                return workingFolderItem.Address;
            }

            CDtCheckoutFolderItem checkoutFolderItem = item as CDtCheckoutFolderItem;
            if (checkoutFolderItem != null)
            {
                return checkoutFolderItem.Address;
            }

            return String.Empty;
        }

        /// <summary>
        /// 取込日時を取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはDateTime.MinValue。</returns>
        internal static DateTime GetImported(IDtViewItemInfo item)
        {
            // The import time exists only on CDtWorkingFolderItem; every other item gives
            // DateTime.MinValue and sorts first in ascending order.
            CDtWorkingFolderItem workingFolderItem = item as CDtWorkingFolderItem;
            if (workingFolderItem != null)
            {
                return workingFolderItem.Imported;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// 取込種別を取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはString.Empty。</returns>
        internal static String GetTransferType(IDtViewItemInfo item)
        {
            // Returns the TransferTypeForCulture text of a working folder item, so the sort uses
            // that displayed string rather than an underlying value.
            CDtWorkingFolderItem workingFolderItem = item as CDtWorkingFolderItem;
            if (workingFolderItem != null)
            {
                return workingFolderItem.TransferTypeForCulture;
            }
            return String.Empty;
        }

        /// <summary>
        /// 概要を取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはString.Empty。</returns>
        internal static String GetSummary(IDtViewItemInfo item)
        {
            // Only CDtFileItemWrapper provides a Summary; any other item gets String.Empty.
            CDtFileItemWrapper fileItemWrapper = item as CDtFileItemWrapper;
            if (fileItemWrapper != null)
            {
                return fileItemWrapper.Summary;
            }
            return String.Empty;
        }

        /// <summary>
        /// GIDを取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはString.Empty。</returns>
        internal static String GetID(IDtViewItemInfo item)
        {
            // The ID read here is the one on CDtFileItemWrapper. This is a different source from
            // GetRecycleBinItemId.
            CDtFileItemWrapper fileItemWrapper = item as CDtFileItemWrapper;
            if (fileItemWrapper != null)
            {
                return fileItemWrapper.ID;
            }
            return String.Empty;
        }

        /// <summary>
        /// チェックアウト日時を取得。
        /// </summary>
        /// <param name="item">比較対象。</param>
        /// <returns>性格が不明なときはDateTime.MinValue。</returns>
        internal static DateTime GetCheckoutDateTime(IDtViewItemInfo item)
        {
            // CheckoutDateTime is nullable. A file without a value falls through to
            // DateTime.MinValue, just like a non-file item, so the two cannot be told apart by
            // this result.
            CDtFileItemWrapper fileItemWrapper = item as CDtFileItemWrapper;
            if (fileItemWrapper != null)
            {
                if (fileItemWrapper.CheckoutDateTime.HasValue)
                {
                    return fileItemWrapper.CheckoutDateTime.Value;
                }
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// 拡張項目を取得。Double型
        /// </summary>
        /// <param name="property">拡張項目。</param>
        /// <returns>性格が不明なときは0。</returns>
        internal static Double GetExtensionDouble(CDtItemProperty property)
        {
            // The test matches only an exactly boxed Double. A boxed Single, Int32 or Decimal
            // fails it and gives 0, which is also what a stored 0 gives.
            if ((property != null) && property.Value is Double)
            {
                return (Double)((CDtItemProperty)property).Value;
            }
            return 0d;
        }

        /// <summary>
        /// 拡張項目を取得。DateTime型
        /// </summary>
        /// <param name="property">拡張項目。</param>
        /// <returns>性格が不明なときはDateTime.MinValue。</returns>
        internal static DateTime GetExtensionDateTime(CDtItemProperty property)
        {
            // Only a boxed DateTime matches; a null property, a null Value or any other type gives
            // DateTime.MinValue.
            if ((property != null) && property.Value is DateTime)
            {
                return (DateTime)((CDtItemProperty)property).Value;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// 拡張項目を取得。String型
        /// </summary>
        /// <param name="property">拡張項目。</param>
        /// <returns>性格が不明なときはString.Empty。</returns>
        internal static String GetExtensionString(CDtItemProperty property)
        {
            // A null Value fails the is test, so a null value and a value that is not a string
            // both give String.Empty.
            if ((property != null) && property.Value is String)
            {
                return ((CDtItemProperty)property).Value as String;
            }
            return String.Empty;
        }

        /// <summary>
        /// 拡張項目を取得。Boolean型
        /// </summary>
        /// <param name="property">拡張項目。</param>
        /// <returns>性格が不明なときはnull。</returns>
        internal static Boolean? GetExtensionBoolean(CDtItemProperty property)
        {
            // Null is returned rather than false, so a missing or non-Boolean value stays distinct
            // from a stored false. A stored true or false comes back wrapped in Boolean?.
            if ((property != null) && property.Value is Boolean)
            {
                return (Boolean?)((CDtItemProperty)property).Value;
            }
            return null;
        }

        /// <summary>
        /// 拡張項目を取得。CDtItemExtensionProperty型
        /// </summary>
        /// <param name="property">拡張項目。</param>
        /// <returns>性格が不明なときはnull</returns>
        internal static CDtItemExtensionProperty GetExtensionItemExtensionProperty(CDtItemProperty property)
        {
            // Any Value that passes the is test is returned as that type; everything else,
            // including a null property, gives null, so callers must check for null.
            if ((property != null) && property.Value is CDtItemExtensionProperty)
            {
                return (CDtItemExtensionProperty)property.Value;
            }
            return null;
        }

        /// <summary>
        /// 拡張項目を取得。Memo Color
        /// </summary>
        /// <param name="viewItemInfo">拡張項目。</param>
        /// <returns>性格が不明なときは0。</returns>
        internal static Int32 GetExtensionMemoColorNum(IDtViewItemInfo viewItemInfo)
        {
            // ファイル
            CDtFileItemWrapper fileItem = viewItemInfo as CDtFileItemWrapper;
            // MemoIconType is cast to Int32 to get its numeric value, checking files first and
            // then working folder items. Any other item gets 0, which cannot be told apart from a
            // MemoIconType whose numeric value is 0.
            if (fileItem != null)
            {
                return (Int32)fileItem.MemoIconType;
            }
            // 取り込みフォルダ
            CDtWorkingFolderItem workingFolderItem = viewItemInfo as CDtWorkingFolderItem;
            if (workingFolderItem != null)
            {
                return (Int32)workingFolderItem.MemoIconType;
            }

            return 0;
        }
        
        /// <summary>
        /// 拡張項目を取得。Int64型
        /// </summary>
        /// <param name="property">拡張項目。</param>
        /// <returns>性格が不明なときは-1。</returns>
        internal static Int64 GetExtensionInt64(CDtItemProperty property)
        {
            // Only an exactly boxed Int64 matches; a boxed Int32 fails the test and gives -1. A
            // stored -1 and a missing value therefore look the same.
            if ((property != null) && (property.Value is Int64))
            {
                return (Int64)((CDtItemProperty)property).Value;
            }
            return -1;
        }

        /// <summary>
        /// 拡張項目を取得。Int32型
        /// </summary>
        /// <param name="property">拡張項目。</param>
        /// <returns>性格が不明なときは-1。</returns>
        internal static Int32 GetExtensionInt32(CDtItemProperty property)
        {
            // Only an exactly boxed Int32 matches, so a boxed Int64 or Int16 falls back to -1
            // here.
            if ((property != null) && (property.Value is Int32))
            {
                return (Int32)((CDtItemProperty)property).Value;
            }
            return -1;
        }

        /// <summary>
        /// 拡張項目を取得。Decimal型
        /// </summary>
        /// <param name="property">拡張項目。</param>
        /// <returns>性格が不明なときは-1。</returns>
        internal static Decimal GetExtensionDecimal(CDtItemProperty property)
        {
            // Decimal.MinusOne follows the same -1 fallback as the integer getters. A stored -1
            // and a missing or non-Decimal value compare equal.
            if ((property != null) && (property.Value is Decimal))
            {
                return (Decimal)((CDtItemProperty)property).Value;
            }
            return Decimal.MinusOne;
        }

        /// <summary>
        /// 拡張項目を取得。Object.ToString()
        /// </summary>
        /// <param name="property">拡張項目。</param>
        /// <returns>取得できないときは、String.Empty。</returns>
        internal static String GetExtensionObjectString (CDtItemProperty property)
        {
            // Any non-null Value is turned into text by its own ToString, so the result depends on
            // the value's type. For numbers and dates it also depends on the current culture: a
            // boxed Double 1.5 can give 1.5 or 1,5.
            if (property != null && property.Value != null)
            {
                return property.Value.ToString();
            }
            return String.Empty;
        }
    }
}
