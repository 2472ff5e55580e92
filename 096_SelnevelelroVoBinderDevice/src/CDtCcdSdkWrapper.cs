using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.iW.Wrapper.CCDSDK.Managed;
using System;
using System.Security.Permissions;

namespace Selnevel.elroVo.Binder.Device
{
    /// <summary>
    /// CCDSDKへのラッパークラスです。
    /// </summary>
    internal class CDtCcdSdkWrapper : IDisposable
    {
        #region 変数宣言

        //! ログのクラス名
        private const string LOG_CLASS_NAME = "CDtCcdSdkWrapper";

        //! CDtCCDSdkWrapperオブジェクトが廃棄状態かどうか
        private bool m_disposed = false;

        //! DevModeを利用するプリンタ名
        private string m_printerName = string.Empty;

        //! DevModeに設定するデータ構造
        private CDtDevModeHandle m_devModeHandle = null;

        //! CCD SDKへのラッパーオブジェクト
        private CIwCCDAPI _ccdApi = null;

        #endregion

        #region プロパティ定義
        /// <summary>
        /// CCD SDK API定義
        /// </summary>
        private CIwCCDAPI CcdApi
        {
            get
            {
                // Every forwarding call passes through here, so the SDK is started again for the
                // same printer and settings block whenever it has been shut down, for example
                // after ReleaseResource. Any exception from initialize can therefore come out of
                // any forwarding method.
                initialize();
                return this._ccdApi;
            }
        }
        #endregion

        #region コンストラクタ・デストラクタ
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        private CDtCcdSdkWrapper()
        {
            // Private, so instances can only be made through MakeCCDSdkWrapper with a printer name
            // and a settings handle.
            ; // None.
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="i_printerName">印刷対象のプリンタ名称</param>
        /// <param name="i_devModeHandle">DevModeハンドル</param>
        /// <exception cref="CMesCallCcdSdkException">CCDSDKとの通信で異常発生</exception>
        private CDtCcdSdkWrapper(string i_printerName, CDtDevModeHandle i_devModeHandle)
        {
            string sLogName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName(".ctor");

            try
            {
                // Only the handle's type name is logged, not the handle's contents.
                CDtDefines.LOGGER.LogFunctionStart(sLogName, i_printerName, new object[] { nameof(CDtDevModeHandle) });
                this.m_printerName = i_printerName;
                this.m_devModeHandle = i_devModeHandle;

                // The SDK is started eagerly so that an unsupported or failing SDK is detected
                // when the object is built, not on its first use.
                initialize();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(sLogName);
            }
        }

        /// <summary>
        /// リソースを解放する処理を実行します。
        /// </summary>
        public void ReleaseResource()
        {
            string sMethodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("ReleaseResource");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(sMethodName);

                // Unlike Dispose, this does not mark the object as disposed, so a later API call
                // starts the SDK again. Calling Dispose afterwards is harmless because terminate
                // finds the field null.
                this.terminate();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(sMethodName);
            }
        }

        /// <summary>
        /// このインスタンスが使用しているリソースをすべて解放します。
        /// </summary>
        public void Dispose()
        {
            string sMethodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Dispose");
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(sMethodName);

                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(sMethodName);
            }
        }
        #endregion

        #region CCDSDKのAPI呼び出し
        /// <summary>
        /// DevMode構造体の設定値を列挙します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_devMode">DevMode構造体データ</param>
        /// <param name="o_aryData">アイテムID分の__UInt32の列挙値</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SelnevelDeviceModeExEnumItems(IwItemID i_itemID, IntPtr i_devMode, CIwCCD_UInt32[] o_aryData)
        {
            // The caller supplies the output array; how many entries it needs is taken from
            // SelnevelDeviceModeExGetCount for the same item.
            this.CcdApi.SelnevelDeviceModeExEnumItems(i_itemID, i_devMode, o_aryData);
        }

        /// <summary>
        /// DevMode構造体の設定値を列挙します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_devMode">DevMode構造体データ</param>
        /// <param name="o_aryccdStruct">アイテムID分の CCDSDK汎用構造体</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SelnevelDeviceModeExEnumItems(IwItemID i_itemID, IntPtr i_devMode, CIwAbstractCCDData[] o_aryccdStruct)
        {
            this.CcdApi.SelnevelDeviceModeExEnumItems(i_itemID, i_devMode, o_aryccdStruct);
        }

        /// <summary>
        /// DevMode構造体の設定値を列挙します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_devMode">DevMode構造体データ</param>
        /// <param name="o_aryData">アイテムIDの文字列の列挙値</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SelnevelDeviceModeExEnumItems(IwItemID i_itemID, IntPtr i_devMode, string[] o_aryData)
        {
            this.CcdApi.SelnevelDeviceModeExEnumItems(i_itemID, i_devMode, o_aryData);
        }

        /// <summary>
        /// DevMode構造体に対して追加情報の取得を行います。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="io_devMode">DevMode構造体データ</param>
        /// <param name="i_ccdStruct">CCDSDK汎用構造体</param>
        /// <exception cref="ArgumentNullException">引数がnullです</exception>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SelnevelDeviceModeExExecute(IwItemID i_itemID, IntPtr io_devMode, CIwAbstractCCDData i_ccdStruct)
        {
            this.CcdApi.SelnevelDeviceModeExExecute(i_itemID, io_devMode, i_ccdStruct);
        }

        /// <summary>
        /// DevMode構造体に対して工場出荷時の初期値を取得します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="io_devMode">DevMode構造体データ</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SelnevelDeviceModeExFactoryReset(IwItemID i_itemID, IntPtr io_devMode)
        {
            this.CcdApi.SelnevelDeviceModeExFactoryReset(i_itemID, io_devMode);
        }

        /// <summary>
        /// DevMode構造体の設定値の個数を取得します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_devMode">DevMode構造体データ</param>
        /// <param name="o_count">個数</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SelnevelDeviceModeExGetCount(IwItemID i_itemID, IntPtr i_devMode, ref uint o_count)
        {
            // o_count is passed by ref, so the caller's variable receives the count from the SDK.
            this.CcdApi.SelnevelDeviceModeExGetCount(i_itemID, i_devMode, ref o_count);
        }

        /// <summary>
        /// DevMode構造体から設定値を取得します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_devMode">DevMode構造体データ</param>
        /// <param name="o_ccdStruct">CCDSDK汎用構造体</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SelnevelDeviceModeExGetItem(IwItemID i_itemID, IntPtr i_devMode, CIwAbstractCCDData o_ccdStruct)
        {
            this.CcdApi.SelnevelDeviceModeExGetItem(i_itemID, i_devMode, o_ccdStruct);
        }

        /// <summary>
        /// DevMode構造体から設定値を取得します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_devMode">DevMode構造体データ</param>
        /// <param name="o_data">CCDSDK汎用構造体</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SelnevelDeviceModeExGetItem(IwItemID i_itemID, IntPtr i_devMode, ref uint o_data)
        {
            this.CcdApi.SelnevelDeviceModeExGetItem(i_itemID, i_devMode, ref o_data);
        }
        

        /// <summary>
        /// DevMode構造体から設定値のデータサイズを取得します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_devMode">DevMode構造体データ</param>
        /// <param name="o_size">データサイズ</param>
        /// <exception cref="ArgumentNullException">引数がnullです</exception>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SelnevelDeviceModeExGetSize(IwItemID i_itemID, IntPtr i_devMode, ref uint o_size)
        {
            this.CcdApi.SelnevelDeviceModeExGetSize(i_itemID, i_devMode, ref o_size);
        }

        /// <summary>
        /// DevMode構造体の設定値を列挙します。
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="i_devMode">DevMode構造体データ</param>
        /// <param name="o_aryccdStruct">アイテムID分のCCDSDK汎用構造体</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SelnevelDeviceModeExItemInfo(IwItemID i_itemID, IntPtr i_devMode, CIwAbstractCCDData[] o_aryccdStruct)
        {
            this.CcdApi.SelnevelDeviceModeExItemInfo(i_itemID, i_devMode, o_aryccdStruct);
        }

        /// <summary>
        /// DevMode構造体に対して設定値を格納します
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="io_devMode">DevMode構造体データ</param>
        /// <param name="i_ccdStruct">CCDSDK汎用構造体</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SelnevelDeviceModeExSetItem(IwItemID i_itemID, IntPtr io_devMode, CIwAbstractCCDData i_ccdStruct)
        {
            this.CcdApi.SelnevelDeviceModeExSetItem(i_itemID, io_devMode, i_ccdStruct);
        }

        /// <summary>
        /// DevMode構造体に対して設定値を格納します
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="io_devMode">DevMode構造体データ</param>
        /// <param name="i_aryData">CCDSDK汎用構造体</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SelnevelDeviceModeExSetItem(IwItemID i_itemID, IntPtr io_devMode, uint[] i_aryData)
        {
            this.CcdApi.SelnevelDeviceModeExSetItem(i_itemID, io_devMode, i_aryData);
        }

        /// <summary>
        /// DevMode構造体に対して設定値を格納します
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="io_devMode">DevMode構造体データ</param>
        /// <param name="i_aryData">CCDSDK汎用構造体</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SelnevelDeviceModeExSetItem(IwItemID i_itemID, IntPtr io_devMode, CIwAbstractCCDData[] i_aryData)
        {
            this.CcdApi.SelnevelDeviceModeExSetItem(i_itemID, io_devMode, i_aryData);
        }

        /// <summary>
        /// DevMode構造体に対して設定値を格納します
        /// </summary>
        /// <param name="i_itemID">アイテムID</param>
        /// <param name="io_devMode">DevMode構造体データ</param>
        /// <param name="i_data">CCDSDK汎用構造体</param>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void SelnevelDeviceModeExSetItem(IwItemID i_itemID, IntPtr io_devMode, uint i_data)
        {
            this.CcdApi.SelnevelDeviceModeExSetItem(i_itemID, io_devMode, i_data);
        }
        #endregion

        #region 内部メソッド
        /// <summary>
        /// CDtCcdSdkWrapperオブジェクトを生成する
        /// </summary>
        /// <param name="i_printerName">印刷対象のプリンタ名称</param>
        /// <param name="i_devModeHandle">DevModeハンドル</param>
        /// <returns>
        /// CDtCcdSdkWrapperオブジェクト
        /// </returns>
        /// <exception cref="CMesCallCcdSdkException">CCDSDKとの通信で異常発生</exception>
        public static CDtCcdSdkWrapper MakeCCDSdkWrapper(string i_printerName, CDtDevModeHandle i_devModeHandle)
        {
            CDtCcdSdkWrapper ccdSdkWrapper = null;
            try
            {
                // Only CIwAPIException is turned into a null result. Other exceptions from the
                // constructor, such as those from GetDevMode or the used-file check, still
                // propagate.
                ccdSdkWrapper = new CDtCcdSdkWrapper(i_printerName, i_devModeHandle);
            }
            // wrapperの処理中で発生した異常は無視
            catch (CIwAPIException)
            {
                // A null return means the SDK could not be started or is too old, so callers must
                // check for null before use.
                ccdSdkWrapper = null;
            }

            return ccdSdkWrapper;
        }

        /// <summary>
        /// CCD SDK APIの解放処理を実行します。
        /// </summary>
        /// <param name="i_disposing">SDK APIを解放させるかどうか</param>
        protected virtual void Dispose(bool i_disposing)
        {
            string sMethodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("Dispose");

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(sMethodName);

                // This guard makes repeated Dispose calls run terminate only once.
                if (!this.m_disposed)
                {
                    this.terminate();
                    this.m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(sMethodName);
            }
        }

        /// <summary>
        /// CCDSDK wrapper class instanceの初期化処理を実行します。
        /// </summary>
        /// <exception cref="CIwAPIException">CCD-API で例外が発生しました。</exception>
        /// <exception cref="CDtUsedFileException">CCDSDKの利用ファイルに異常がんありました</exception>
        private void initialize()
        {
            string sMethodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("initialize");
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(sMethodName);
                // Only the first access, or the first after terminate cleared the field, does any
                // SDK work. Later accesses are just the null check.
                if (this._ccdApi == null)
                {
                    // CCDSDK wrapper object 生成
                    this._ccdApi = new CIwCCDAPI();
                    // The same settings block pointer is used both to start the SDK and to read
                    // its version, so both calls see one printer's settings.
                    IntPtr dev = this.m_devModeHandle.GetDevMode();
                    
                    // プリンタ単位にSDKを初期化
                    this._ccdApi.SelnevelDeviceModeInit(this.m_printerName, dev);

                    // バージョン取得API実行
                    uint version = 0;

                    // The version is read as a settings item, so it can only be checked after the
                    // SDK has been started for this printer.
                    this._ccdApi.SelnevelDeviceModeExGetItem(IwItemID.IW_Item_API_VERSION, dev, ref version);

                    // CCDSDK 4.xx以前はサポートしない
                    if (version < CIwCCD2Define.IW_API_VERSION_V2_VALUE_5)
                    {
                        // The SDK was already started, so it is shut down properly before failing.
                        // That leaves the field null, so the catch block below skips its own
                        // Dispose.
                        this.terminate();

                        throw new CIwAPIException();
                    }
                }
            }
            catch (CIwAPIException)
            {
                // This is reached when the SDK fails to start or the version read fails. The
                // object is disposed without SelnevelDeviceModeTerm and cleared, so the next
                // access tries a fresh start.
                if (this._ccdApi != null)
                {
                    this._ccdApi.Dispose();
                    this._ccdApi = null;
                }
                // A bare rethrow keeps the original stack trace for the caller.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(sMethodName);
            }
        }

        /// <summary>
        /// CCDSDK APIの終了処理を実行します。
        /// </summary>
        private void terminate()
        {
            string sMethodName = LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("terminate");
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(sMethodName);

                if (this._ccdApi != null)
                {
                    // The SDK is told to end before the managed object is disposed; the reverse
                    // order would call Term on a disposed object.
                    this._ccdApi.SelnevelDeviceModeTerm();

                    this._ccdApi.Dispose();
                    // Clearing the field makes terminate a no-op on repeat and is what lets the
                    // CcdApi getter start the SDK again.
                    this._ccdApi = null;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(sMethodName);
            }
        }
        #endregion
    }
}
