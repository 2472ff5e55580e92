/*
 * One shared instance runs the fax send dialog for one printer. GetFaxSendInfo binds a CCDSDK
 * session to the printer's DevMode, creating a default DevMode when none was assigned. It reads
 * the driver's capabilities, merges them with the saved send-setting file into a CDtFaxSendInfo,
 * and keeps that object for GetMaxSendAddressCount. Address books come from the driver's path,
 * from a file saved from the device, or from an .abk or DB file the user picks. CreateFaxDataFile
 * writes the fax data file under a random seed and stores the seed in the DevMode;
 * CreateDevModeFile then dumps the DevMode bytes, and DeleteFaxDataFile releases the seed.
 * GetFaxSendInfo must run first, because it sets the printer name and the CCDSDK session that the
 * other calls use; Dispose ends the session, frees a DevMode this class created, and resets the
 * shared instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.iW.Wrapper.CCDSDK.Managed;
using Selnevel.iW.Wrapper.FAXSDK.Managed;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// FAX送信設定ダイアログの管理クラス。
    /// FAXドライバの情報(CCDSDK)、送信設定ファイル、アドレス帳、FAXデータファイルとDevModeファイル(FAXSDK)を扱う。
    /// </summary>
    internal sealed class CDtFaxSendDialogManager : IDisposable
    {
        #region 定数
        /// <summary>
        /// 装置から取得したアドレス帳ファイルのパスワード(CDtFaxDeviceAddressWorkerが保存に使うもの)
        /// </summary>
        private const string DEVICE_ABK_FILE_PASSWORD = "ELROVO";

        /// <summary>
        /// DevModeファイルの拡張子
        /// </summary>
        private const string DEVMODE_FILE_EXTENSION = ".dvm";

        /// <summary>
        /// FAXジョブ情報で有効にするメンバ。DT_FAXJOBINFOのメンバ順のビット
        /// (transMode 0x01, coverPageMode 0x02, broadcastSpec 0x04, totalAddress 0x08, prefixNumber 0x10, lineSecection 0x20)のうち、
        /// 設定するカバーページ、宛先数、プレフィクス番号、回線。
        /// </summary>
        private const uint FAX_JOB_INFO_MASK = 0x0000003A;
        #endregion

        #region メンバ
        /// <summary>
        /// インスタンス
        /// </summary>
        private static CDtFaxSendDialogManager s_faxSendDialogManager = null;

        /// <summary>
        /// FAXデータファイルのSEED値の生成
        /// </summary>
        private static readonly Random s_seedRandom = new Random();

        /// <summary>
        /// CCDSDK(FAXドライバの情報の取得・設定)
        /// </summary>
        private CIwCCDAPI m_ccdApi = null;

        /// <summary>
        /// DevModeが渡されなかったときに作成したDevModeの管理
        /// </summary>
        private CIwDevModeManager m_devModeManager = null;

        /// <summary>
        /// 対象プリンタ名
        /// </summary>
        private string m_deviceName = null;

        /// <summary>
        /// FAX送信情報
        /// </summary>
        private CDtFaxSendInfo m_faxSendInfo = null;

        /// <summary>
        /// 作成したFAXデータファイルのSEED値(0は未作成)
        /// </summary>
        private uint m_faxDataSeed = 0;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ(GetInstanceを使用する)
        /// </summary>
        private CDtFaxSendDialogManager()
        {
            // DevMode starts as Zero, so the first startCCDSDK creates a default DevMode for the
            // printer unless the caller assigns one before GetFaxSendInfo.
            this.DevMode = IntPtr.Zero;
            // The address book path and sheet name start empty, meaning no saved address book,
            // until GetFaxSendInfo copies them from the setting file.
            this.AbkFilePath = string.Empty;
            this.SelectSheetName = string.Empty;
        }

        /// <summary>
        /// インスタンスを取得する(Disposeまで同じインスタンス)
        /// </summary>
        /// <returns>FAX送信設定ダイアログの管理クラス</returns>
        internal static CDtFaxSendDialogManager GetInstance()
        {
            // The instance is created on the first call. Dispose resets this field, so a call
            // after Dispose gets a new manager whose DevMode is Zero again.
            if (s_faxSendDialogManager == null)
            {
                s_faxSendDialogManager = new CDtFaxSendDialogManager();
            }
            return s_faxSendDialogManager;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// DevModeポインタ(IntPtr.ZeroのときはGetFaxSendInfoでプリンタの既定のDevModeを作成する)
        /// </summary>
        internal IntPtr DevMode { get; set; }

        /// <summary>
        /// アドレス帳ファイルのパス
        /// </summary>
        internal string AbkFilePath { get; set; }

        /// <summary>
        /// アドレス帳ファイル(DBファイル)で選択しているシート名
        /// </summary>
        internal string SelectSheetName { get; private set; }

        /// <summary>
        /// 最後に選択したアドレス帳のインデックス
        /// </summary>
        internal int AddressBookLastSelectIndex { get; set; }
        #endregion

        #region メソッド
        /// <summary>
        /// FAXドライバの情報と送信設定ファイルからFAX送信情報を作成する
        /// </summary>
        /// <param name="i_deviceName">対象プリンタ名</param>
        /// <param name="i_sendInfoPreset">プリセット(nullのときは新しいFAX送信情報を作成する)</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <returns>FAX送信情報(プリセットがあるときはプリセット)</returns>
        /// <exception cref="CDtFaxSendSetException">FAXドライバの情報を取得できない場合</exception>
        internal CDtFaxSendInfo GetFaxSendInfo(string i_deviceName, CDtFaxSendInfoPreset i_sendInfoPreset, Window i_ownerWindow)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Device={0}", i_deviceName);

                // The printer name must be stored before startCCDSDK, which creates the DevMode
                // and initialises CCDSDK for this name. getSelectedLineId also keys on it later.
                m_deviceName = i_deviceName;
                // A preset is filled in place and returned, so the caller's preset object is
                // changed by this call. Without a preset, a new object is built.
                CDtFaxSendInfo faxSendInfo = (i_sendInfoPreset != null) ? i_sendInfoPreset : new CDtFaxSendInfo();

                // startCCDSDK first stops any earlier session, so calling GetFaxSendInfo again
                // rebinds CCDSDK to the current DevMode. Every driver query below needs the
                // m_ccdApi set here.
                startCCDSDK();
                // loadSettingFile swallows CDtFaxSendSetException and returns defaults, so a
                // missing or broken setting file never stops the dialog from opening.
                CDtFaxSendSetDialogXmlDocument setting = loadSettingFile();

                #region FAXドライバの情報
                faxSendInfo.FaxCoverPage = getFaxCoverPage();
                faxSendInfo.FaxLineInfoList = getFaxLineInfoList();
                // Items the driver lacks read as the given fallback. FCode and ISDN sub-address
                // become disabled (0 is not 1), communication mode becomes 0, and confirmation
                // mode becomes Normal.
                faxSendInfo.FCodeEnabled = (getDriverItem(IwItemID.IW_ITEM_ID_FAX_FCODE, 0) == 1);
                faxSendInfo.ISDNSubAddressEnabled = (getDriverItem(IwItemID.IW_ITEM_ID_FAX_ISDN_SUBADDRESS, 0) == 1);
                faxSendInfo.CommunicationMode = (short)getDriverItem(IwItemID.IW_ITEM_ID_FAX_COMMUNICATION_MODE, 0);
                faxSendInfo.DriverFaxConfirmationMode = (int)getDriverItem(IwItemID.IW_ITEM_ID_FAX_CONFIRMATION_MODE, (uint)CIwFaxConfirmationType.Normal);
                #endregion

                #region 送信設定ファイルの情報
                // The saved sender fields and template name are written into the cover page info
                // taken from the FaxCoverPage the driver query just built.
                CDtFaxCoverPageInfo coverPageInfo = faxSendInfo.FaxCoverPage.GetFaxCoverPageInfo();
                coverPageInfo.TemplateName = setting.TemplateName;
                coverPageInfo.FaxDescriptionMask = setting.FaxDescriptionMask;
                coverPageInfo.FromName = setting.FromName;
                // 保存時はFromNumberExをFromNumberに書き込む
                coverPageInfo.FromNumberEx = setting.FromNumber;
                coverPageInfo.FromCompany = setting.FromCompany;
                coverPageInfo.FromDepartment = setting.FromDepartment;
                coverPageInfo.Comment = setting.Comment;
                faxSendInfo.FaxCoverPage.SelectedTemplate = setting.TemplateName;

                faxSendInfo.SearchWord = setting.SearchWord;
                faxSendInfo.PrefixNumber = setting.PrefixNumber;
                // SelectedLineTable maps a printer name to a line id; getSelectedLineId later
                // looks up m_deviceName in it.
                faxSendInfo.SelectedLineTable = setting.SelectedLineTable;

                // A new detail object replaces any the preset had, so the e-mail confirmation
                // settings always come from the setting file.
                CDtFaxSendDetailSetInfo detailSetInfo = new CDtFaxSendDetailSetInfo();
                detailSetInfo.FaxConfirmationEnabled = setting.EmailNotify;
                detailSetInfo.FaxConfirmationMode = setting.EmailNotifyType;
                detailSetInfo.FaxConfirmationAddress = setting.EmailAddress;
                faxSendInfo.FaxSendDetailSetInfo = detailSetInfo;

                // The address book path, sheet and last index are kept on the manager rather than
                // in faxSendInfo. This lets GetFaxAbkFileAddressBook clear them when the saved
                // file no longer loads.
                this.AbkFilePath = setting.AbkFilePath;
                this.SelectSheetName = setting.SelectSheetName;
                this.AddressBookLastSelectIndex = setting.AddressBookLastSelectIndex;
                #endregion

                // Kept for GetMaxSendAddressCount; Clear releases it.
                m_faxSendInfo = faxSendInfo;
                return faxSendInfo;
            }
            catch (CIwException ex)
            {
                // SDK and printer failures are logged and rethrown as CDtFaxSendSetException with
                // the original as inner exception, so callers handle one exception type.
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtFaxSendSetException(ex.Message, ex);
            }
            catch (InvalidPrinterException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtFaxSendSetException(ex.Message, ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// カバーページ選択モードで送信できる最大宛先数を取得する
        /// </summary>
        /// <param name="i_coverPageMode">カバーページ選択モード(0:なし、1:宛先ごと、2:全宛先共通)</param>
        /// <returns>最大宛先数</returns>
        internal int GetMaxSendAddressCount(short i_coverPageMode)
        {
            // The list is indexed by cover page mode, in the order getFaxCoverPage added the
            // limits: 0 none, 1 per recipient, 2 common. For example, mode 1 returns
            // MaxBroadcastEach. GetFaxSendInfo must have run, with no Clear since.
            return m_faxSendInfo.FaxCoverPage.GetMaxRecipientNumList()[i_coverPageMode];
        }

        /// <summary>
        /// FAXドライバのアドレス帳を読み込む
        /// </summary>
        /// <param name="i_ownerWindow">パスワード入力ダイアログのオーナーウィンドウ</param>
        /// <returns>FAXドライバのアドレス帳(ドライバにアドレス帳ファイルがない場合はnull)</returns>
        /// <exception cref="CDtFaxSendSetException">アドレス帳を読み込めない場合</exception>
        internal CDtFaxAddressBook CreateFaxDriverAddressBook(Window i_ownerWindow)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // An empty path covers both a driver without the address book item
                // (iwArgumentOutOfRange) and an empty stored path; in either case null is returned
                // and no message is shown.
                string driverAbkFilePath = getDriverAddressBookPath();
                if (string.IsNullOrEmpty(driverAbkFilePath))
                {
                    return null;
                }

                CDtFaxAddressBook faxAddressBook = null;
                // パスワード入力ダイアログを表示することがあるため、UIスレッドで読み込む
                i_ownerWindow.Dispatcher.Invoke(new Action(() =>
                {
                    CDtFaxAbkFileManager abkFileManager = CDtFaxAbkFileManager.GetInstance();
                    // The same CDtFaxAbkFileManager.GetInstance object serves the driver, device
                    // and user readers in this class, so the book type is set right before each
                    // read.
                    abkFileManager.FaxAddressBookType = FaxAddressBookType.FaxDriver;
                    // No password is passed, so any password has to come through the dialog shown
                    // on i_ownerWindow.
                    faxAddressBook = abkFileManager.AbkFileRead(driverAbkFilePath, string.Empty, i_ownerWindow);
                }));
                // Dispatcher.Invoke blocks until the delegate finishes, so faxAddressBook is
                // already assigned when it is returned here.
                return faxAddressBook;
            }
            catch (CIwException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                // The error code goes into both the MG_OTB_0040 message data and the exception, so
                // the caller can show the message together with the code.
                string errorCode = CDtFaxSendSetException.GetErrorCode(ex);
                throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0040", errorCode), ex, errorCode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 装置から取得して保存したアドレス帳ファイルを読み込む
        /// </summary>
        /// <param name="i_deviceName">プリンタ名</param>
        /// <returns>装置のアドレス帳(まだ装置から取得していない場合はnull)</returns>
        /// <exception cref="CDtFaxSendSetException">アドレス帳ファイルを読み込めない場合</exception>
        internal static CDtFaxAddressBook ReadDeviceAbkFile(string i_deviceName)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Device={0}", i_deviceName);

                string deviceAbkFilePath = CDtFaxSendDialogCommon.GetDeviceAbkFilePath(i_deviceName);
                // A missing file means the device address book was never fetched and saved; null
                // is returned instead of throwing. Read failures propagate unchanged, because this
                // method has no catch.
                if (!File.Exists(deviceAbkFilePath))
                {
                    return null;
                }

                CDtFaxAbkFileManager abkFileManager = CDtFaxAbkFileManager.GetInstance();
                abkFileManager.FaxAddressBookType = FaxAddressBookType.FaxDevice;
                // The file is read with the fixed password the device worker saved it with, and a
                // null owner window, because this static method has no window to attach a dialog
                // to.
                return abkFileManager.AbkFileRead(deviceAbkFilePath, DEVICE_ABK_FILE_PASSWORD, null);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ユーザが選択したアドレス帳ファイルを読み込む
        /// </summary>
        /// <param name="i_filePath">アドレス帳ファイルのパス</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <param name="i_isSavedFile">送信設定ファイルに保存したファイルか</param>
        /// <returns>アドレス帳(キャンセルまたは読み込めない保存済みファイルの場合はnull)</returns>
        /// <exception cref="CDtFaxSendSetException">選択したファイルを読み込めない場合</exception>
        internal CDtFaxAddressBook GetFaxAbkFileAddressBook(string i_filePath, Window i_ownerWindow, bool i_isSavedFile)
        {
            // Passes an empty sheet name, so a DB file with several sheets shows the sheet
            // selection dialog.
            return GetFaxAbkFileAddressBook(i_filePath, string.Empty, i_ownerWindow, i_isSavedFile);
        }

        /// <summary>
        /// アドレス帳ファイル(.abk)またはDBファイルを読み込む
        /// </summary>
        /// <param name="i_filePath">アドレス帳ファイルのパス</param>
        /// <param name="i_selectSheetName">DBファイルで選択するシート名(空のときはシートが複数あれば選択ダイアログを表示する)</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <param name="i_isSavedFile">
        /// 送信設定ファイルに保存したファイルか。
        /// trueのときは読み込めなければメッセージを表示して保存したパスとシート名を消し、nullを返す。
        /// </param>
        /// <returns>アドレス帳(キャンセルまたは読み込めない保存済みファイルの場合はnull)</returns>
        /// <exception cref="CDtFaxSendSetException">選択したファイルを読み込めない場合</exception>
        internal CDtFaxAddressBook GetFaxAbkFileAddressBook(string i_filePath, string i_selectSheetName, Window i_ownerWindow, bool i_isSavedFile)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Path={0}, Sheet={1}", i_filePath, i_selectSheetName);

                CDtFaxAddressBook faxAddressBook = null;
                string selectSheetName = string.Empty;
                // The extension is compared case-insensitively. Anything that is not .abk,
                // including a path with no extension, goes to the DB reader.
                if (string.Equals(Path.GetExtension(i_filePath), CDtFaxSendDialogConstants.ABK_EXTENSION, StringComparison.OrdinalIgnoreCase))
                {
                    CDtFaxAbkFileManager abkFileManager = CDtFaxAbkFileManager.GetInstance();
                    abkFileManager.FaxAddressBookType = FaxAddressBookType.FaxAbkFile;
                    faxAddressBook = abkFileManager.AbkFileRead(i_filePath, string.Empty, i_ownerWindow);
                }
                else
                {
                    CDtFaxDBFileManager dbFileManager = CDtFaxDBFileManager.GetInstance();
                    // Both .abk and DB files are tagged FaxAbkFile, the type used for files the
                    // user chooses.
                    dbFileManager.FaxAddressBookType = FaxAddressBookType.FaxAbkFile;
                    faxAddressBook = dbFileManager.DBFileRead(i_filePath, i_selectSheetName, i_ownerWindow);
                    // シート選択をキャンセルした場合は空のアドレス帳が返る
                    if (dbFileManager.DBFileReadResult != CDtFaxResultData.DtResultType.Success)
                    {
                        // Any result other than Success returns null without touching
                        // SelectSheetName, so the previous sheet choice stays.
                        return null;
                    }
                    // This is the sheet actually used, possibly chosen in the selection dialog.
                    // The .abk branch leaves it empty.
                    selectSheetName = dbFileManager.SelectSheetName;
                }

                // Only a loaded book updates SelectSheetName. Loading an .abk file therefore
                // clears the sheet name to empty.
                if (faxAddressBook != null)
                {
                    this.SelectSheetName = selectSheetName;
                }
                return faxAddressBook;
            }
            catch (CDtFaxSendSetException ex)
            {
                // For a file the user has just picked, the exception propagates so the caller
                // reports it. Only a file remembered from the settings is handled here.
                if (!i_isSavedFile)
                {
                    throw;
                }
                // 保存したファイルが読み込めない場合は、次回から読み込まないようにする
                CDtDefines.Logger.LogErrorException(ex);
                // The message is shown here because the caller receives null rather than the
                // exception.
                CDtMessageBoxHelper.ShowMessageBox(i_ownerWindow, ex.ErrorMessageData);
                this.AbkFilePath = string.Empty;
                this.SelectSheetName = string.Empty;
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// FAXデータファイルを作成し、そのSEED値をDevModeに設定する
        /// </summary>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <param name="i_faxSendInfo">FAX送信情報(送信先はFaxRecipient)</param>
        /// <returns>作成した場合はtrue</returns>
        /// <exception cref="CIwFaxSdkException">FAXデータファイルを作成できない場合</exception>
        /// <exception cref="CIwAPIException">SEED値をDevModeに設定できない場合</exception>
        internal bool CreateFaxDataFile(Window i_ownerWindow, CDtFaxSendInfo i_faxSendInfo)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // プリセットのカバーページはカバーページダイアログがプリセット側を編集する
                CDtFaxSendInfoPreset sendInfoPreset = i_faxSendInfo as CDtFaxSendInfoPreset;
                // A preset that carries its own cover page info uses it. Otherwise the
                // FaxCoverPage info is used, the same one GetFaxSendInfo filled from the setting
                // file.
                CDtFaxCoverPageInfo coverPageInfo = (sendInfoPreset != null && sendInfoPreset.PresetCoverPageInfo != null)
                    ? sendInfoPreset.PresetCoverPageInfo : i_faxSendInfo.FaxCoverPage.GetFaxCoverPageInfo();

                CIwFaxJobInfo faxJobInfo = new CIwFaxJobInfo();
                // 0x3A = 0x02 + 0x08 + 0x10 + 0x20, enabling cover page mode, total address,
                // prefix number and line. The transMode and broadcastSpec bits are clear, matching
                // the four fields set below.
                faxJobInfo.FaxJobInfoMask = FAX_JOB_INFO_MASK;
                faxJobInfo.CoverPageMode = coverPageInfo.CoverPageMode;
                // The recipient total is narrowed to short to fit the job info field.
                faxJobInfo.TotalAddress = (short)i_faxSendInfo.FaxRecipient.GetFaxRecipientSum();
                // A null prefix is sent as an empty string.
                faxJobInfo.PrefixNumber = i_faxSendInfo.PrefixNumber ?? string.Empty;
                // The line comes from the preset for this printer, else from SelectedLineTable,
                // else 0.
                faxJobInfo.LineSecection = getSelectedLineId(i_faxSendInfo);

                CIwFaxCoverPageInfo faxCoverPageInfo = null;
                // With no cover page, faxCoverPageInfo stays null and is passed as null to
                // CfSetFaxDataFileA.
                if (coverPageInfo.CoverPageMode != (short)CIwFaxCoverPageControlCommand.E_NoPrint)
                {
                    faxCoverPageInfo = new CIwFaxCoverPageInfo();
                    faxCoverPageInfo.FaxDescriptionMask = coverPageInfo.FaxDescriptionMask;
                    faxCoverPageInfo.FromName = coverPageInfo.FromName;
                    faxCoverPageInfo.FromNumber = coverPageInfo.FromNumber;
                    faxCoverPageInfo.FromCompany = coverPageInfo.FromCompany;
                    faxCoverPageInfo.FromDepartment = coverPageInfo.FromDepartment;
                    faxCoverPageInfo.Notice = coverPageInfo.Notice;
                    faxCoverPageInfo.Comment = coverPageInfo.Comment;
                    faxCoverPageInfo.TemplateName = coverPageInfo.TemplateName;
                    // Both FromNumber and FromNumberEx are copied, although GetFaxSendInfo filled
                    // only FromNumberEx from the setting file.
                    faxCoverPageInfo.FromNumberEx = coverPageInfo.FromNumberEx;
                }

                // Next(1, int.MaxValue) yields 1 to 2147483646, so the seed is never 0, the value
                // DeleteFaxDataFile treats as no file.
                uint seed = (uint)s_seedRandom.Next(1, int.MaxValue);
                // WindowInteropHelper.Handle is IntPtr.Zero if the owner window has no native
                // handle yet.
                IntPtr hwnd = new WindowInteropHelper(i_ownerWindow).Handle;
                // The CIwFaxDataFile wrapper is disposed straight after the call. The data file it
                // wrote stays on disk for the driver.
                using (CIwFaxDataFile faxDataFile = new CIwFaxDataFile())
                {
                    // If this call throws, m_faxDataSeed keeps its earlier value and the DevMode
                    // is not touched.
                    faxDataFile.CfSetFaxDataFileA(hwnd, m_deviceName, seed, faxJobInfo, i_faxSendInfo.FaxRecipient, faxCoverPageInfo);
                }
                // The seed is recorded before the DevMode update, so DeleteFaxDataFile can still
                // remove the file if that update throws.
                m_faxDataSeed = seed;

                // 印刷時にFAXドライバがこのSEED値のFAXデータファイルを読む
                m_ccdApi.SelnevelDeviceModeExSetItem(IwItemID.IW_ITEM_ID_FAX_DATA_SEED, this.DevMode, seed);
                // Returns true whenever it returns; every failure surfaces as an exception
                // instead.
                return true;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DevModeをDevModeファイルに書き出す
        /// </summary>
        /// <returns>DevModeファイルのパス</returns>
        internal string CreateDevModeFile()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                int devModeSize;
                // When this class created the DevMode, its manager reports the size. A DevMode
                // supplied by the caller is measured from its own header.
                if (m_devModeManager != null)
                {
                    devModeSize = (int)m_devModeManager.GetDevModeSize();
                }
                else
                {
                    Selnevel.elroVo.Browser.Common.DT_DEVMODE devMode = (Selnevel.elroVo.Browser.Common.DT_DEVMODE)Marshal.PtrToStructure(this.DevMode, typeof(Selnevel.elroVo.Browser.Common.DT_DEVMODE));
                    // The total size is the public DEVMODE part plus the driver's private data.
                    // For example, DmSize 220 and DmDriverExtra 1000 copy 1220 bytes.
                    devModeSize = devMode.DmSize + devMode.DmDriverExtra;
                }

                byte[] devModeData = new byte[devModeSize];
                // This reads unmanaged memory, so DevMode must still be valid; call it before
                // Dispose frees a DevMode this class created.
                Marshal.Copy(this.DevMode, devModeData, 0, devModeSize);

                // A GUID in N format (32 hex digits, no hyphens) gives a unique name in the temp
                // folder. This class never deletes the file; the caller owns it.
                string devModeFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + DEVMODE_FILE_EXTENSION);
                File.WriteAllBytes(devModeFilePath, devModeData);
                return devModeFilePath;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 作成したFAXデータファイルを手放す
        /// </summary>
        /// <param name="i_isFaxDataDelete">FAXデータファイルを削除するか(falseのときは印刷したFAXドライバに任せる)</param>
        /// <exception cref="CDtFaxSendSetException">FAXデータファイルを削除できない場合</exception>
        internal void DeleteFaxDataFile(bool i_isFaxDataDelete)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Delete={0}, Seed={1}", i_isFaxDataDelete, m_faxDataSeed);

                // A seed of 0 means no file was created or it was already released, so repeated
                // calls do nothing.
                if (m_faxDataSeed == 0)
                {
                    return;
                }
                uint seed = m_faxDataSeed;
                // The seed is cleared before deletion is tried, so even if deletion throws, a
                // later call does not retry the same file.
                m_faxDataSeed = 0;
                // With false, only the record is dropped and the file is left for the FAX driver
                // that prints it.
                if (i_isFaxDataDelete)
                {
                    using (CIwFaxDataFile faxDataFile = new CIwFaxDataFile())
                    {
                        faxDataFile.CfDeleteFaxDataFileA(seed);
                    }
                }
            }
            catch (CIwFaxSdkException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                string errorCode = CDtFaxSendSetException.GetErrorCode(ex);
                throw new CDtFaxSendSetException(CDtMessageBoxHelper.GetMessageData("MG_OTB_0043", errorCode), ex, errorCode);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// CCDSDKを終了する
        /// </summary>
        internal void StopCCDSDK()
        {
            // Does nothing when no session exists, so it may be called more than once.
            if (m_ccdApi != null)
            {
                try
                {
                    m_ccdApi.SelnevelDeviceModeTerm();
                }
                finally
                {
                    // Runs even if Term throws, so m_ccdApi is always disposed and nulled and a
                    // later startCCDSDK begins from scratch.
                    m_ccdApi.Dispose();
                    m_ccdApi = null;
                }
            }
        }

        /// <summary>
        /// ダイアログを閉じたときに、読み込んだFAX送信情報を手放す(DevModeとFAXデータファイルは残す)
        /// </summary>
        internal void Clear()
        {
            // The CCDSDK session, DevMode, address book properties and fax data seed are kept, so
            // CreateDevModeFile and DeleteFaxDataFile still work after the dialog closes.
            m_faxSendInfo = null;
            m_deviceName = null;
        }

        /// <summary>
        /// CCDSDKを終了し、作成したDevModeを解放する
        /// </summary>
        public void Dispose()
        {
            try
            {
                // StopCCDSDK runs inside try, so the DevMode is still freed in finally if stopping
                // fails.
                StopCCDSDK();
            }
            finally
            {
                // A DevMode supplied by the caller is never freed here; only one created by
                // startCCDSDK is freed.
                if (m_devModeManager != null)
                {
                    m_devModeManager.FreeDevMode();
                    m_devModeManager.Dispose();
                    m_devModeManager = null;
                    // Reset to Zero after freeing, so the property no longer points at released
                    // memory.
                    this.DevMode = IntPtr.Zero;
                }
                // The shared reference is cleared only if it is this object, so GetInstance builds
                // a new manager next time.
                if (s_faxSendDialogManager == this)
                {
                    s_faxSendDialogManager = null;
                }
            }
        }
        #endregion

        #region private メソッド
        /// <summary>
        /// CCDSDKを対象プリンタのDevModeで初期化する(DevModeがなければ既定のDevModeを作成する)
        /// </summary>
        private void startCCDSDK()
        {
            // Ending any earlier session first lets GetFaxSendInfo be called again without leaving
            // the previous CIwCCDAPI open.
            StopCCDSDK();
            // A DevMode is created only when none is set. m_devModeManager owns it until Dispose,
            // and later calls reuse it because DevMode is then non-zero.
            if (this.DevMode == IntPtr.Zero)
            {
                m_devModeManager = new CIwDevModeManager();
                this.DevMode = m_devModeManager.CreateDevMode(m_deviceName);
            }
            m_ccdApi = new CIwCCDAPI();
            // Every later SelnevelDeviceModeEx call in this class passes this same DevMode
            // pointer.
            m_ccdApi.SelnevelDeviceModeInit(m_deviceName, this.DevMode);
        }

        /// <summary>
        /// 送信設定ファイルを読み込む(ない、または読み込めない場合は初期値)
        /// </summary>
        /// <returns>送信設定ファイルのXMLドキュメント</returns>
        private static CDtFaxSendSetDialogXmlDocument loadSettingFile()
        {
            CDtFaxSendSetDialogXmlDocument setting = new CDtFaxSendSetDialogXmlDocument();
            try
            {
                // A missing file gives a new root node; in both cases SetInitialNodeData fills in
                // the initial values.
                if (File.Exists(CDtFaxSendDialogConstants.FAX_SEND_SET_FILE_PATH))
                {
                    setting.LoadSettingFile(CDtFaxSendDialogConstants.FAX_SEND_SET_FILE_PATH);
                }
                else
                {
                    setting.SetNewRootNode();
                }
                setting.SetInitialNodeData();
            }
            catch (CDtFaxSendSetException)
            {
                // A load failure discards the partly loaded document and starts over with a new
                // one, so callers always receive a usable document.
                setting = new CDtFaxSendSetDialogXmlDocument();
                setting.SetNewRootNode();
                setting.SetInitialNodeData();
            }
            return setting;
        }

        /// <summary>
        /// FAXドライバの数値の設定を取得する
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_noItemValue">ドライバにそのアイテムがない場合の値</param>
        /// <returns>設定値</returns>
        private uint getDriverItem(IwItemID i_itemID, uint i_noItemValue)
        {
            // value is preset to the fallback and passed by ref; whatever it holds after the call
            // is returned, including when the driver reports iwArgumentOutOfRange.
            uint value = i_noItemValue;
            try
            {
                m_ccdApi.SelnevelDeviceModeExGetItem(i_itemID, this.DevMode, ref value);
            }
            catch (CIwAPIException ex)
            {
                // iwArgumentOutOfRangeはドライバにアイテムがない(機能がない)
                if (ex.ErrorCode != IwReturnCode.iwArgumentOutOfRange)
                {
                    // Any other SDK error propagates to GetFaxSendInfo, which logs and wraps it.
                    throw;
                }
            }
            return value;
        }

        /// <summary>
        /// FAXドライバの選択肢の数を取得する
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <returns>選択肢の数(ドライバにそのアイテムがない場合は0)</returns>
        private uint getDriverItemCount(IwItemID i_itemID)
        {
            uint count = 0;
            try
            {
                m_ccdApi.SelnevelDeviceModeExGetCount(i_itemID, this.DevMode, ref count);
            }
            catch (CIwAPIException ex)
            {
                // A missing item leaves count at 0, which the callers treat as having no templates
                // or no lines.
                if (ex.ErrorCode != IwReturnCode.iwArgumentOutOfRange)
                {
                    throw;
                }
            }
            return count;
        }

        /// <summary>
        /// FAXドライバのカバーページの情報(テンプレートと最大宛先数)を取得する
        /// </summary>
        /// <returns>カバーページ情報</returns>
        private CDtFaxCoverPage getFaxCoverPage()
        {
            CDtFaxCoverPage faxCoverPage = new CDtFaxCoverPage();

            uint templateCount = getDriverItemCount(IwItemID.IW_ITEM_ID_FAX_COVERPAGE_TEMPLATE);
            if (templateCount > 0)
            {
                // EnumItems needs a pre-filled array, so one empty template object is created per
                // counted item. For example, a count of 3 gives three objects to fill.
                CIwAbstractCCDData[] templates = new CIwAbstractCCDData[templateCount];
                for (int index = 0; index < templates.Length; index++)
                {
                    templates[index] = new CIwCCDSt_CDMFaxCPTemplate();
                }
                m_ccdApi.SelnevelDeviceModeExEnumItems(IwItemID.IW_ITEM_ID_FAX_COVERPAGE_TEMPLATE, this.DevMode, templates);
                // foreach casts each element back to CIwCCDSt_CDMFaxCPTemplate, the type created
                // above.
                foreach (CIwCCDSt_CDMFaxCPTemplate template in templates)
                {
                    faxCoverPage.AddCoverPageTemplateName(template.Template);
                }
            }
            // テンプレートがなければカバーページを付けられない
            faxCoverPage.IsEnabled = (templateCount > 0);

            // カバーページ選択モードの順(なし、宛先ごと、全宛先共通)
            CIwCCDSt_CDMFaxBroadcastSpec broadcastSpec = new CIwCCDSt_CDMFaxBroadcastSpec();
            // Unlike the other queries, this call has no iwArgumentOutOfRange fallback, so a
            // driver without the broadcast spec makes GetFaxSendInfo fail.
            m_ccdApi.SelnevelDeviceModeExGetItem(IwItemID.IW_ITEM_ID_FAX_BROADCAST_SPEC, this.DevMode, broadcastSpec);
            // The limits are added in the order none, each, all, so GetMaxSendAddressCount can
            // index them by cover page mode 0, 1 and 2.
            faxCoverPage.AddMaxRecipientNum(broadcastSpec.MaxBroadcastNone);
            faxCoverPage.AddMaxRecipientNum(broadcastSpec.MaxBroadcastEach);
            faxCoverPage.AddMaxRecipientNum(broadcastSpec.MaxBroadcastAll);

            return faxCoverPage;
        }

        /// <summary>
        /// FAXドライバの回線の一覧を取得する
        /// </summary>
        /// <returns>回線情報のリスト(回線の選択がないドライバは空)</returns>
        private IList<CDtFaxLineInfo> getFaxLineInfoList()
        {
            IList<CDtFaxLineInfo> faxLineInfoList = new List<CDtFaxLineInfo>();

            uint lineCount = getDriverItemCount(IwItemID.IW_ITEM_ID_FAX_LINE_INFO);
            if (lineCount > 0)
            {
                CIwAbstractCCDData[] lines = new CIwAbstractCCDData[lineCount];
                for (int index = 0; index < lines.Length; index++)
                {
                    lines[index] = new CIwCCDSt_FAXLINEINFO();
                }
                m_ccdApi.SelnevelDeviceModeExEnumItems(IwItemID.IW_ITEM_ID_FAX_LINE_INFO, this.DevMode, lines);
                foreach (CIwCCDSt_FAXLINEINFO line in lines)
                {
                    CDtFaxLineInfo faxLineInfo = new CDtFaxLineInfo();
                    faxLineInfo.LineId = line.Line;
                    faxLineInfo.LineName = line.LineName;
                    faxLineInfo.LineStatus = line.Status;
                    faxLineInfoList.Add(faxLineInfo);
                }
            }
            return faxLineInfoList;
        }

        /// <summary>
        /// FAXドライバのアドレス帳ファイルのパスを取得する
        /// </summary>
        /// <returns>アドレス帳ファイルのパス(ドライバにアドレス帳ファイルがない場合は空文字列)</returns>
        private string getDriverAddressBookPath()
        {
            uint size = 0;
            try
            {
                // The size is queried first so the string buffer can be sized. A missing item
                // returns an empty string before GetItem is called.
                m_ccdApi.SelnevelDeviceModeExGetSize(IwItemID.IW_ITEM_ID_FAX_ADDRESS_BOOK_PATH, this.DevMode, ref size);
            }
            catch (CIwAPIException ex)
            {
                if (ex.ErrorCode != IwReturnCode.iwArgumentOutOfRange)
                {
                    throw;
                }
                return string.Empty;
            }
            CIwCCD_String path = new CIwCCD_String(size);
            m_ccdApi.SelnevelDeviceModeExGetItem(IwItemID.IW_ITEM_ID_FAX_ADDRESS_BOOK_PATH, this.DevMode, path);
            return path.Value;
        }

        /// <summary>
        /// 送信する回線を取得する(ダイアログのOKで、プリセットまたは選択回線一覧に記録した回線)
        /// </summary>
        /// <param name="i_faxSendInfo">FAX送信情報</param>
        /// <returns>回線ID(記録がなければ0)</returns>
        private short getSelectedLineId(CDtFaxSendInfo i_faxSendInfo)
        {
            CDtFaxSendInfoPreset sendInfoPreset = i_faxSendInfo as CDtFaxSendInfoPreset;
            // A preset's line applies only when its recorded printer name matches m_deviceName
            // with an ordinal, case-sensitive compare. For example, a preset recorded for "FAX-A"
            // used on "FAX-B" falls through to the table.
            if (sendInfoPreset != null && m_deviceName.Equals(sendInfoPreset.PresetLineSelection.Key, StringComparison.Ordinal))
            {
                return sendInfoPreset.PresetLineSelection.Value;
            }
            short lineId;
            // Otherwise the per-printer table is used; 0 is returned when this printer has no
            // entry.
            if (i_faxSendInfo.SelectedLineTable.TryGetValue(m_deviceName, out lineId))
            {
                return lineId;
            }
            return 0;
        }
        #endregion
    }
}
