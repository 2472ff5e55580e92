/*
 * Converts between the managed CCDSDK data objects and the raw memory of the native CCDSDK
 * structures, using fixed byte offsets for each concrete type. ToUnmanaged writes an object's
 * properties into a buffer the caller owns. FromUnmanaged reads such a buffer back into the
 * properties of an object the caller has already created. Both dispatch on the runtime type with a
 * switch, and for each type the offsets in the two switches must stay identical. Names pass
 * through writeName and readName, and every failure is logged and leaves as CIwMarshalException,
 * except out-of-memory, which passes through unwrapped.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using Selnevel.iW.Wrapper.CCDSDK.Common;

namespace Selnevel.iW.Wrapper.CCDSDK.Managed
{
    using CDtDefines = Selnevel.iW.Wrapper.CCDSDK.Common.CDtDefines;

    /// <summary>
    /// CCDSDK汎用構造体(CIwAbstractCCDData)とCCDSDKの構造体の領域の相互変換。
    /// </summary>
    /// <remarks>
    /// 領域のサイズは各クラスのUnmanagedDataSize。名称の項目は64バイト(終端を含む32文字)のUnicode文字列。
    /// CIwCCD_UInt32、CIwCCD_String、CIwCCD_AnsiString、CIwCCDSt_CDMFaxCPTemplateは自身のToUnmanaged/FromUnmanagedで変換する。
    /// </remarks>
    internal static class CIwCCDDataMarshaler
    {
        #region 定数

        /// <summary>
        /// 名称の項目のバイト数
        /// </summary>
        private const int NAME_SIZE = 64;

        #endregion

        #region メソッド

        /// <summary>
        /// マネージのデータをCCDSDKの構造体の領域へ書き込みます。
        /// </summary>
        /// <param name="i_data">CCDSDK汎用構造体</param>
        /// <param name="o_ptrData">UnmanagedDataSizeバイトの領域</param>
        /// <exception cref="CIwMarshalException">変換できないとき</exception>
        internal static unsafe void ToUnmanaged(CIwAbstractCCDData i_data, byte* o_ptrData)
        {
            try
            {
                // These four types lay out their own memory, so they are handed straight back and
                // return before Clear; whether their unused bytes get zeroed is decided by their
                // own ToUnmanaged.
                switch (i_data)
                {
                    case CIwCCD_UInt32 _:
                    case CIwCCD_String _:
                    case CIwCCD_AnsiString _:
                    case CIwCCDSt_CDMFaxCPTemplate _:
                        i_data.ToUnmanaged(o_ptrData);
                        return;
                }

                // 書き込まない予約領域や終端を0にしておく
                Clear(o_ptrData, i_data.UnmanagedDataSize);

                // A switch takes the first pattern that matches, so a type derived from another
                // listed type must appear above it; adding a type means adding the same offsets
                // here and in FromUnmanaged.
                switch (i_data)
                {
                    // Two 32-bit ints, X in bytes 0 to 3 and Y in bytes 4 to 7, written in the
                    // machine's byte order.
                    case CIwCCD_POINTL pointL:
                        *(int*)(o_ptrData + 0) = pointL.X;
                        *(int*)(o_ptrData + 4) = pointL.Y;
                        break;
                    case CIwCCDSt_AVAILABLEITEMINFO availableItemInfo:
                        *(uint*)(o_ptrData + 0) = availableItemInfo.ItemID;
                        *(int*)(o_ptrData + 4) = availableItemInfo.ChangeUnit;
                        break;
                    // Four 16-bit fields fill bytes 0 to 7 and the 32-bit BinInfo follows at 8, so
                    // the record spans 12 bytes.
                    case CIwCCDSt_CDMPAPERBININFO paperBinInfo:
                        *(short*)(o_ptrData + 0) = paperBinInfo.ID;
                        *(short*)(o_ptrData + 2) = paperBinInfo.PaperType;
                        *(short*)(o_ptrData + 4) = paperBinInfo.PaperSupply;
                        *(short*)(o_ptrData + 6) = paperBinInfo.MediaType;
                        *(uint*)(o_ptrData + 8) = paperBinInfo.BinInfo;
                        break;
                    case CIwCCDSt_INSERTERPAPERINFO inserterPaperInfo:
                        *(uint*)(o_ptrData + 0) = inserterPaperInfo.PaperSizeId;
                        *(uint*)(o_ptrData + 4) = inserterPaperInfo.PaperInfo;
                        *(uint*)(o_ptrData + 8) = inserterPaperInfo.Reserved;
                        break;
                    // A 32-bit type comes first, then five 16-bit page selections at 4, 6, 8, 10
                    // and 12; the record covers 14 bytes, and any tail the native size adds keeps
                    // Clear's zeros.
                    case CIwCCDSt_PAPERSELECTION paperSelection:
                        *(uint*)(o_ptrData + 0) = paperSelection.PSType;
                        *(ushort*)(o_ptrData + 4) = paperSelection.PSFirstPage;
                        *(ushort*)(o_ptrData + 6) = paperSelection.PS2ndPage;
                        *(ushort*)(o_ptrData + 8) = paperSelection.PSOthers;
                        *(ushort*)(o_ptrData + 10) = paperSelection.PSLastPage;
                        *(ushort*)(o_ptrData + 12) = paperSelection.PSInterLeaf;
                        break;
                    // This and the next cases share one pattern of id, name slot and 32-bit value:
                    // with NAME_SIZE 64 the name takes bytes 4 to 67 and the trailing value lands
                    // at 68, 72 bytes in all.
                    case CIwCCDSt_FOLDING_STRING_INFO foldingStringInfo:
                        *(uint*)(o_ptrData + 0) = foldingStringInfo.FoldingTypeId;
                        writeName(o_ptrData + 4, foldingStringInfo.FoldingTypeName);
                        *(uint*)(o_ptrData + 4 + NAME_SIZE) = foldingStringInfo.Reserved;
                        break;
                    case CIwCCDSt_HOLEPUNCH_STRING_INFO holePunchStringInfo:
                        *(uint*)(o_ptrData + 0) = holePunchStringInfo.HolePunchTypeId;
                        writeName(o_ptrData + 4, holePunchStringInfo.HolePunchTypeName);
                        *(uint*)(o_ptrData + 4 + NAME_SIZE) = holePunchStringInfo.Reserved;
                        break;
                    case CIwCCDSt_INSERTERINFO inserterInfo:
                        *(uint*)(o_ptrData + 0) = inserterInfo.InserterId;
                        writeName(o_ptrData + 4, inserterInfo.InserterName);
                        *(uint*)(o_ptrData + 4 + NAME_SIZE) = inserterInfo.Reserved;
                        break;
                    case CIwCCDSt_STOREDESTINATION storeDestination:
                        *(uint*)(o_ptrData + 0) = storeDestination.DataNameType;
                        writeName(o_ptrData + 4, storeDestination.DataName);
                        *(uint*)(o_ptrData + 4 + NAME_SIZE) = storeDestination.MailBoxNumber;
                        break;
                    // Two 16-bit values share the first four bytes, so the name still starts at 4
                    // and PaperInfo sits at 68, as in the id, name and value records.
                    case CIwCCDSt_CDMOUTPUTPAPERINFO outputPaperInfo:
                        *(short*)(o_ptrData + 0) = outputPaperInfo.PaperType;
                        *(ushort*)(o_ptrData + 2) = outputPaperInfo.Reserved;
                        writeName(o_ptrData + 4, outputPaperInfo.PaperName);
                        *(uint*)(o_ptrData + 4 + NAME_SIZE) = outputPaperInfo.PaperInfo;
                        break;
                    case CIwCCDSt_OPENDOCUMENTPROP openDocumentProp:
                        // ウィンドウハンドルは8バイトの領域に置く
                        *(long*)(o_ptrData + 0) = openDocumentProp.Wnd.ToInt64();
                        *(int*)(o_ptrData + 8) = openDocumentProp.Result;
                        *(int*)(o_ptrData + 12) = openDocumentProp.ListType;
                        // ID i goes to byte 16 + 2 * i, so the third ID (index 2) lands at 20;
                        // slots past the list's count keep the zeros from Clear, and an empty list
                        // writes nothing.
                        for (int index = 0; index < openDocumentProp.IDList.Count; index++)
                        {
                            *(ushort*)(o_ptrData + 16 + index * sizeof(ushort)) = openDocumentProp.IDList[index];
                        }
                        break;
                    // Same id and name as CIwCCDSt_OUTPUTBININFO, plus a signed 32-bit value at
                    // 68.
                    case CIwCCDSt_OUTPUTBININFO_WITH_TOTAL_WIDTH outputBinInfoWithTotalWidth:
                        *(uint*)(o_ptrData + 0) = outputBinInfoWithTotalWidth.BinId;
                        writeName(o_ptrData + 4, outputBinInfoWithTotalWidth.BinName);
                        *(int*)(o_ptrData + 4 + NAME_SIZE) = outputBinInfoWithTotalWidth.MaxNumberOfCopiesForEnhancedOffset;
                        break;
                    // Only the id and the name are written, so the written part ends with the name
                    // slot at byte 68.
                    case CIwCCDSt_OUTPUTBININFO outputBinInfo:
                        *(uint*)(o_ptrData + 0) = outputBinInfo.BinId;
                        writeName(o_ptrData + 4, outputBinInfo.BinName);
                        break;
                    case CIwCCDSt_SHEETINSERTSETTINGS sheetInsertSettings:
                        *(uint*)(o_ptrData + 0) = sheetInsertSettings.InsertPosition;
                        *(uint*)(o_ptrData + 4) = sheetInsertSettings.InserterId;
                        break;
                    case CIwCCDSt_BOOKLETPRINTINGMETHOD bookletPrintingMethod:
                        *(uint*)(o_ptrData + 0) = bookletPrintingMethod.Method;
                        *(uint*)(o_ptrData + 4) = bookletPrintingMethod.Num;
                        break;
                    // Two 16-bit values come first, then AccountId in bytes 4 to 67 and PassWord
                    // in the next slot, bytes 68 to 131; writeName cuts each one to 31 characters.
                    case CIwCCDSt_ACCOUNTSETTINGW accountSetting:
                        *(short*)(o_ptrData + 0) = accountSetting.Type;
                        *(short*)(o_ptrData + 2) = accountSetting.RegistPassWord;
                        writeName(o_ptrData + 4, accountSetting.AccountId);
                        writeName(o_ptrData + 4 + NAME_SIZE, accountSetting.PassWord);
                        break;
                    case CIwCCDSt_FORCEDACCOUNTINGW forcedAccounting:
                        *(short*)(o_ptrData + 0) = forcedAccounting.Type;
                        *(short*)(o_ptrData + 2) = forcedAccounting.Confirm;
                        writeName(o_ptrData + 4, forcedAccounting.AccountId);
                        writeName(o_ptrData + 4 + NAME_SIZE, forcedAccounting.PassWord);
                        break;
                    // This record has no leading header: AccountId is at 0, PassWord at 64, and
                    // the 32-bit Result at 128.
                    case CIwCCDSt_VERIFYACCOUNTSETTINGW verifyAccountSetting:
                        writeName(o_ptrData + 0, verifyAccountSetting.AccountId);
                        writeName(o_ptrData + NAME_SIZE, verifyAccountSetting.PassWord);
                        *(uint*)(o_ptrData + NAME_SIZE * 2) = verifyAccountSetting.Result;
                        break;
                    // Any type without a case ends here, including types handled only by
                    // FromUnmanaged, such as CIwCCDSt_FAXLINEINFO.
                    default:
                        throw new CIwMarshalException(string.Format(CultureInfo.InvariantCulture, "{0}はCCDSDKの構造体に変換できません", i_data.GetType().Name));
                }
            }
            catch (CIwMarshalException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (OutOfMemoryException ex)
            {
                // Out-of-memory is logged but not wrapped, so callers see the original exception
                // type.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                // Everything else, such as a NullReferenceException from a null i_data or a null
                // list, is logged and wrapped, so callers only need to catch CIwMarshalException
                // for conversion faults.
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwMarshalException(ex);
            }
        }

        /// <summary>
        /// CCDSDKの構造体の領域からマネージのデータへ読み込みます。
        /// </summary>
        /// <param name="o_data">CCDSDK汎用構造体</param>
        /// <param name="i_ptrData">UnmanagedDataSizeバイトの領域</param>
        /// <exception cref="CIwMarshalException">変換できないとき</exception>
        internal static unsafe void FromUnmanaged(CIwAbstractCCDData o_data, byte* i_ptrData)
        {
            try
            {
                // There is no Clear here because the buffer is only read. A null o_data matches no
                // case and fails at the GetType call in the default case, which the last catch
                // wraps. This switch also has two read-only types with no counterpart in
                // ToUnmanaged.
                switch (o_data)
                {
                    case CIwCCD_UInt32 _:
                    case CIwCCD_String _:
                    case CIwCCD_AnsiString _:
                    case CIwCCDSt_CDMFaxCPTemplate _:
                        o_data.FromUnmanaged(i_ptrData);
                        break;
                    // Four 16-bit counts at 0, 2, 4 and 6; nothing is ever written for this type.
                    case CIwCCDSt_CDMFaxBroadcastSpec broadcastSpec:
                        broadcastSpec.DevBroadcastSpec = *(short*)(i_ptrData + 0);
                        broadcastSpec.MaxBroadcastNone = *(short*)(i_ptrData + 2);
                        broadcastSpec.MaxBroadcastAll = *(short*)(i_ptrData + 4);
                        broadcastSpec.MaxBroadcastEach = *(short*)(i_ptrData + 6);
                        break;
                    case CIwCCDSt_FAXLINEINFO faxLineInfo:
                        // 回線(2) + 回線名称(Ansi 24バイト + 終端2バイト) + ステータス(2)
                        faxLineInfo.Line = *(short*)(i_ptrData + 0);
                        // Stops at the first zero byte or after LineNameMaxLen bytes, whichever
                        // comes first.
                        faxLineInfo.LineName = readAnsiName(i_ptrData + 2, faxLineInfo.LineNameMaxLen);
                        // The offset is 2 bytes for Line, plus LineNameMaxLen name bytes, plus 2
                        // terminator bytes; with 24 name bytes the status sits at 28.
                        faxLineInfo.Status = *(short*)(i_ptrData + 4 + faxLineInfo.LineNameMaxLen);
                        break;
                    case CIwCCD_POINTL pointL:
                        pointL.X = *(int*)(i_ptrData + 0);
                        pointL.Y = *(int*)(i_ptrData + 4);
                        break;
                    case CIwCCDSt_AVAILABLEITEMINFO availableItemInfo:
                        availableItemInfo.ItemID = *(uint*)(i_ptrData + 0);
                        availableItemInfo.ChangeUnit = *(int*)(i_ptrData + 4);
                        break;
                    case CIwCCDSt_CDMPAPERBININFO paperBinInfo:
                        paperBinInfo.ID = *(short*)(i_ptrData + 0);
                        paperBinInfo.PaperType = *(short*)(i_ptrData + 2);
                        paperBinInfo.PaperSupply = *(short*)(i_ptrData + 4);
                        paperBinInfo.MediaType = *(short*)(i_ptrData + 6);
                        paperBinInfo.BinInfo = *(uint*)(i_ptrData + 8);
                        break;
                    case CIwCCDSt_INSERTERPAPERINFO inserterPaperInfo:
                        inserterPaperInfo.PaperSizeId = *(uint*)(i_ptrData + 0);
                        inserterPaperInfo.PaperInfo = *(uint*)(i_ptrData + 4);
                        inserterPaperInfo.Reserved = *(uint*)(i_ptrData + 8);
                        break;
                    case CIwCCDSt_PAPERSELECTION paperSelection:
                        paperSelection.PSType = *(uint*)(i_ptrData + 0);
                        paperSelection.PSFirstPage = *(ushort*)(i_ptrData + 4);
                        paperSelection.PS2ndPage = *(ushort*)(i_ptrData + 6);
                        paperSelection.PSOthers = *(ushort*)(i_ptrData + 8);
                        paperSelection.PSLastPage = *(ushort*)(i_ptrData + 10);
                        paperSelection.PSInterLeaf = *(ushort*)(i_ptrData + 12);
                        break;
                    case CIwCCDSt_FOLDING_STRING_INFO foldingStringInfo:
                        foldingStringInfo.FoldingTypeId = *(uint*)(i_ptrData + 0);
                        // readName returns at most 31 characters, so a slot with no terminator
                        // still gives a bounded string.
                        foldingStringInfo.FoldingTypeName = readName(i_ptrData + 4);
                        foldingStringInfo.Reserved = *(uint*)(i_ptrData + 4 + NAME_SIZE);
                        break;
                    case CIwCCDSt_HOLEPUNCH_STRING_INFO holePunchStringInfo:
                        holePunchStringInfo.HolePunchTypeId = *(uint*)(i_ptrData + 0);
                        holePunchStringInfo.HolePunchTypeName = readName(i_ptrData + 4);
                        holePunchStringInfo.Reserved = *(uint*)(i_ptrData + 4 + NAME_SIZE);
                        break;
                    case CIwCCDSt_INSERTERINFO inserterInfo:
                        inserterInfo.InserterId = *(uint*)(i_ptrData + 0);
                        inserterInfo.InserterName = readName(i_ptrData + 4);
                        inserterInfo.Reserved = *(uint*)(i_ptrData + 4 + NAME_SIZE);
                        break;
                    case CIwCCDSt_STOREDESTINATION storeDestination:
                        storeDestination.DataNameType = *(uint*)(i_ptrData + 0);
                        storeDestination.DataName = readName(i_ptrData + 4);
                        storeDestination.MailBoxNumber = *(uint*)(i_ptrData + 4 + NAME_SIZE);
                        break;
                    case CIwCCDSt_CDMOUTPUTPAPERINFO outputPaperInfo:
                        outputPaperInfo.PaperType = *(short*)(i_ptrData + 0);
                        outputPaperInfo.Reserved = *(ushort*)(i_ptrData + 2);
                        outputPaperInfo.PaperName = readName(i_ptrData + 4);
                        outputPaperInfo.PaperInfo = *(uint*)(i_ptrData + 4 + NAME_SIZE);
                        break;
                    case CIwCCDSt_OPENDOCUMENTPROP openDocumentProp:
                        // IDの一覧は指定するだけの項目なので読み戻さない
                        openDocumentProp.Wnd = new IntPtr(*(long*)(i_ptrData + 0));
                        openDocumentProp.Result = *(int*)(i_ptrData + 8);
                        openDocumentProp.ListType = *(int*)(i_ptrData + 12);
                        break;
                    case CIwCCDSt_OUTPUTBININFO_WITH_TOTAL_WIDTH outputBinInfoWithTotalWidth:
                        outputBinInfoWithTotalWidth.BinId = *(uint*)(i_ptrData + 0);
                        outputBinInfoWithTotalWidth.BinName = readName(i_ptrData + 4);
                        outputBinInfoWithTotalWidth.MaxNumberOfCopiesForEnhancedOffset = *(int*)(i_ptrData + 4 + NAME_SIZE);
                        break;
                    case CIwCCDSt_OUTPUTBININFO outputBinInfo:
                        outputBinInfo.BinId = *(uint*)(i_ptrData + 0);
                        outputBinInfo.BinName = readName(i_ptrData + 4);
                        break;
                    case CIwCCDSt_SHEETINSERTSETTINGS sheetInsertSettings:
                        sheetInsertSettings.InsertPosition = *(uint*)(i_ptrData + 0);
                        sheetInsertSettings.InserterId = *(uint*)(i_ptrData + 4);
                        break;
                    case CIwCCDSt_BOOKLETPRINTINGMETHOD bookletPrintingMethod:
                        bookletPrintingMethod.Method = *(uint*)(i_ptrData + 0);
                        bookletPrintingMethod.Num = *(uint*)(i_ptrData + 4);
                        break;
                    case CIwCCDSt_ACCOUNTSETTINGW accountSetting:
                        accountSetting.Type = *(short*)(i_ptrData + 0);
                        accountSetting.RegistPassWord = *(short*)(i_ptrData + 2);
                        accountSetting.AccountId = readName(i_ptrData + 4);
                        accountSetting.PassWord = readName(i_ptrData + 4 + NAME_SIZE);
                        break;
                    case CIwCCDSt_FORCEDACCOUNTINGW forcedAccounting:
                        forcedAccounting.Type = *(short*)(i_ptrData + 0);
                        forcedAccounting.Confirm = *(short*)(i_ptrData + 2);
                        forcedAccounting.AccountId = readName(i_ptrData + 4);
                        forcedAccounting.PassWord = readName(i_ptrData + 4 + NAME_SIZE);
                        break;
                    case CIwCCDSt_VERIFYACCOUNTSETTINGW verifyAccountSetting:
                        verifyAccountSetting.AccountId = readName(i_ptrData + 0);
                        verifyAccountSetting.PassWord = readName(i_ptrData + NAME_SIZE);
                        verifyAccountSetting.Result = *(uint*)(i_ptrData + NAME_SIZE * 2);
                        break;
                    default:
                        throw new CIwMarshalException(string.Format(CultureInfo.InvariantCulture, "CCDSDKの構造体を{0}に変換できません", o_data.GetType().Name));
                }
            }
            catch (CIwMarshalException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw new CIwMarshalException(ex);
            }
        }

        /// <summary>
        /// 領域を0で埋めます。
        /// </summary>
        /// <param name="o_ptrData">領域</param>
        /// <param name="i_size">バイト数</param>
        internal static unsafe void Clear(byte* o_ptrData, uint i_size)
        {
            // Writes byte by byte over i_size bytes, and a size of 0 writes nothing; the caller
            // must own at least i_size bytes at o_ptrData.
            for (uint index = 0; index < i_size; index++)
            {
                o_ptrData[index] = 0;
            }
        }

        /// <summary>
        /// 名称を終端付きで名称の項目へ書き込みます(31文字を超える分は切り捨てる)。
        /// </summary>
        /// <param name="o_ptrName">名称の項目</param>
        /// <param name="i_value">名称(nullは空文字列として扱う)</param>
        private static unsafe void writeName(byte* o_ptrName, string i_value)
        {
            // A null name writes just the terminator, which gives an empty name.
            string value = i_value ?? string.Empty;
            char* ptrChar = (char*)o_ptrName;
            // Capacity is 64 / 2 - 1 = 31 characters, keeping one char slot for the terminator. A
            // 40-character name keeps its first 31, and the terminator goes in slot 31 (bytes 62
            // and 63).
            int length = Math.Min(value.Length, NAME_SIZE / sizeof(char) - 1);
            for (int index = 0; index < length; index++)
            {
                // UTF-16 code units are copied as they are, with no encoding step.
                ptrChar[index] = value[index];
            }
            // Only the characters and one terminator are written; the slots after it keep whatever
            // the buffer held, which ToUnmanaged has zeroed beforehand.
            ptrChar[length] = '\0';
        }

        /// <summary>
        /// 名称の項目から終端までの名称を読み込みます(終端がなければ31文字まで)。
        /// </summary>
        /// <param name="i_ptrName">名称の項目</param>
        /// <returns>名称</returns>
        private static unsafe string readName(byte* i_ptrName)
        {
            char* ptrChar = (char*)i_ptrName;
            int length = 0;
            // The limit is 31, not 32, so the last char slot is never read: a slot filled with 32
            // non-zero characters gives its first 31.
            while (length < NAME_SIZE / sizeof(char) - 1 && ptrChar[length] != '\0')
            {
                length++;
            }
            return new string(ptrChar, 0, length);
        }

        /// <summary>
        /// Ansi文字列の項目から終端までの文字列を読み込みます(終端がなければ最大バイト数まで)。
        /// </summary>
        /// <param name="i_ptrName">Ansi文字列の項目</param>
        /// <param name="i_maxLength">最大バイト数</param>
        /// <returns>文字列</returns>
        private static unsafe string readAnsiName(byte* i_ptrName, int i_maxLength)
        {
            int length = 0;
            // Counts bytes up to the first zero or up to i_maxLength; an i_maxLength of 0 or less
            // gives an empty string.
            while (length < i_maxLength && i_ptrName[length] != 0)
            {
                length++;
            }
            // The counted bytes are decoded with the system's ANSI code page, so one character may
            // take more than one of these bytes.
            return Marshal.PtrToStringAnsi(new IntPtr(i_ptrName), length);
        }

        #endregion
    }
}
