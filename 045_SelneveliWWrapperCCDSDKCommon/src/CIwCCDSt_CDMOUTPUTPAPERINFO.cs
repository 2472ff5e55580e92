/*
 * Holds one output-paper record: a type, a reserved value, a name and a size value, with a native
 * size of 72 bytes. Only PaperName is validated: it rejects names longer than PaperNameMaxLen
 * (31), writing a log entry and throwing ArgumentOutOfRangeException. The class does not override
 * ToUnmanaged or FromUnmanaged, so the base conversion only zero-fills the 72 bytes or checks for
 * null. The constructor assigns every field directly, and ToString formats numbers with the
 * invariant culture.
 */
namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    using System;
    using System.Diagnostics.Contracts;
    using System.Globalization;

    ///--------------------------------------------
    /// <summary>
    ///   出力用紙タイプ構造体のマネージ定義。
    /// </summary>
    /// <remarks>
    ///   "Selnevel.State.iWDriver.CCDSDK.IwCCDSt_CDMOUTPUTPAPERINFO.xml"で<br/>
    ///   定義された構造体である。この構造体は、アンマネージC＋＋のCCD_CDMOUTPUTPAPERINFOクラスと対になる。<br/>
    ///   CCDSDKの構造体定義は、<br/>
    ///   IIpDefs.hの「typedef struct CCD_CDMOUTPUTPAPERINFO{}」がその定義です。
    ///
    ///   形状の定義は以下。<br/>
    ///   |タイプ|名称|意味|
    ///   |:----|:----|:----|
    ///   |short型|paperType|出力用紙のタイプです。出力用紙タイプを設定したあとで変更することによって、何度でも出力用紙を設定できます。|
    ///   |ushort 型|reserved|サイズ調整|
    ///   |char型 |paperName[32]| 出力用紙の名称|
    ///   |CHAR型|paperInfo|出力用紙のサイズ (単位:Micron)|
    ///
    /// </remarks>
    /// <threadsafety static="false" instance="false"/>
    ///------------------------------------------
    public class CIwCCDSt_CDMOUTPUTPAPERINFO : CIwAbstractCCDData
    {
        #region フィールド
        /// <summary>
        /// [CCD_CDMOUTPUTPAPERINFO構造体のshort  paperType;]参照
        /// </summary>
        private short _paperType;
        /// <summary>
        /// [CCD_CDMOUTPUTPAPERINFO構造体のshort  reserved;]参照
        /// </summary>
        private ushort _reserved;
        /// <summary>
        /// [CCD_CDMOUTPUTPAPERINFO構造体char  paperName[32];]参照
        /// </summary>
        private string _paperName;
        /// <summary>
        /// [CCD_CDMOUTPUTPAPERINFO構造体char  paperInfo[32];]参照
        /// </summary>
        private uint _paperInfo;
        /// <summary>
        /// _paperNameの最大長です。
        /// </summary>
        private int _paperNameMaxLen;
        #endregion


        #region プロパティ
        /// <summary>
        /// [CCD_CDMOUTPUTPAPERINFO構造体のshort  paperType;]の値を設定または取得
        /// </summary>
        /// <remarks>
        /// 出力用紙のタイプです。出力用紙タイプを設定したあとで変更することによって、何度でも出力用紙を設定できます。
        /// </remarks>
        public short PaperType
        {
            get
            {
                return _paperType;
            }

            set
            {
                _paperType = value;
            }
        }

        /// <summary>
        /// [CCD_CDMOUTPUTPAPERINFO構造体のshort  reserved;]の値を設定または取得。
        /// </summary>
        /// <remarks>
        /// サイズ調整をするだけです。
        /// </remarks>
        public ushort Reserved
        {
            get
            {
                return _reserved;
            }

            set
            {
                // The value is stored as given, with no range check.
                _reserved = value;
            }
        }

        /// <summary>
        /// [CCD_CDMOUTPUTPAPERINFO構造体のchar  paperName[32];]の値を設定または取得。
        /// </summary>
        /// <remarks>
        /// 名称文字列の最大長は31バイトです。名称文字列＋末尾に0で32バイトになります。
        /// </remarks>
        public string PaperName
        {
            get
            {
                return _paperName;
            }

            set
            {
                // Length counts UTF-16 chars, not bytes, so a 31-char name passes and a 32-char
                // name is rejected. A null value throws at the Length access before the range
                // check runs.
                if (value.Length <= _paperNameMaxLen)
                {
                    _paperName = value;
                }
                else
                {
                    // The property name and the limit are logged before the throw.
                    CDtDefines.LOGGER.LogError("{0}は{1}文字以下である必要があります", "PaperName", _paperNameMaxLen);
                    // The old name is kept, because the field is assigned only on the accepted
                    // path.
                    throw new ArgumentOutOfRangeException("value");
                }
            }
        }

        /// <summary>
        /// [CCD_CDMOUTPUTPAPERINFO構造体のchar  paperInfo[32];]の値を設定または取得。
        /// </summary>
        /// <remarks>
        /// 標準はミクロン単位です。
        /// </remarks>
        public uint PaperInfo
        {
            get
            {
                return _paperInfo;
            }

            set
            {
                // The value is stored unchecked; the documented unit is microns.
                _paperInfo = value;
            }
        }

        /// <summary>
        /// プロパティPaperNameに設定可能なサイズ（31）を取得します。
        /// </summary>
        public int PaperNameMaxLen
        {
            // There is no setter, so the limit stays at the value the constructor assigns.
            get
            {
                return _paperNameMaxLen;
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// クラスのインスタンスを初期化するメソッド
        /// </summary>
        /// <remarks>
        /// プロパティを初期化する<br/>
        /// 戻り値:void
        /// </remarks>
        /// <returns>
        /// 本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwCCDSt_CDMOUTPUTPAPERINFO"/>
        public CIwCCDSt_CDMOUTPUTPAPERINFO()
        {
            // The body only assigns fields. The catch logs any exception and then rethrows it.
            try
            {
                // 1. プロパティの初期化
                _paperType = 0;
                _reserved = 0;
                // The name starts empty, not null, so PaperName never returns null on a new
                // instance.
                _paperName = string.Empty;
                _paperInfo = 0;
                // This is the byte count that the base ToUnmanaged clears and that a caller's
                // native buffer must hold.
                UnmanagedDataSize = 72;
                // The PaperName setter compares against this field. It is assigned only here, so
                // the limit is 31 on every instance.
                _paperNameMaxLen = 31;
            }

            // 3. 想定外の例外のログ
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// オブジェクトの情報を文字列に変換して返すメソッド
        /// </summary>
        /// <remarks>
        /// 戻り値:string型
        /// </remarks>
        /// <returns>
        /// ベースのToString()＋構造体の全情報を返却。
        /// </returns>
        /// <seealso cref="CIwCCDSt_CDMOUTPUTPAPERINFO.ToString"/>
        public override string ToString()
        {
            // Numbers use the invariant format, while the base part uses the current culture.
            string ret = string.Format(
                           NumberFormatInfo.InvariantInfo,
                           "Base: {0} PaperType: {1} Reserved: {2} PaperName: {3} PaperInfo: {4} PaperNameMaxLen: {5}", base.ToString(), PaperType, Reserved, PaperName, PaperInfo, PaperNameMaxLen);
            return ret;
        }
        #endregion
   }
}
