/*
 * Two result holders for custom tab data files. CDtTabCustomDataFileReadResult records one file
 * read: two version flags set only in its public constructor and its own copy of the tab data
 * list. CDtTabCustomDataImportResult collects the outcome of an import through internal setters.
 * It starts with every failure flag false and no imported IDs, and IsSuccess combines the five
 * failure flags into one answer. Both override Equals and GetHashCode over all their properties,
 * comparing the flags by value and passing the lists to the lists' own Equals and GetHashCode.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// カスタムタブ情報ファイルの読込み結果を表すクラスです.
    /// </summary>
    internal class CDtTabCustomDataFileReadResult
    {
        /// <summary>
        /// カスタムタブ情報ファイルのメジャーバージョンが上位バージョンであるかを設定または取得します.
        /// </summary>
        /// <value>
        /// <b>true</b>: カスタムタブ情報ファイルは上位メジャーバージョンで保存されたものです。<br/>
        /// <b>false</b>: カスタムタブ情報ファイルは下位メジャーバージョンまたは同一メジャーバージョンで保存されたものです。
        /// </value>
        public bool IsUpperMajorVersion { get; private set;}

        /// <summary>
        /// カスタムタブ情報ファイルのマイナーバージョンが上位バージョンであるかを設定または取得します.
        /// </summary>
        /// <value>
        /// <b>true</b>: カスタムタブ情報ファイルは上位マイナーバージョンで保存されたものです。<br/>
        /// <b>false</b>: カスタムタブ情報ファイルは下位マイナーバージョンまたは同一マイナーバージョンで保存されたものです。
        /// </value>
        public bool IsUpperMinorVersion { get; private set; }

        /// <summary>
        /// カスタムタブ情報ファイルに保存されていたカスタムタブ情報を取得します.
        /// </summary>
        public IList<CDtTabCustomData> CustamTabDataList { get; private set; }

        #region Consructors

        /// <summary>
        /// <see cref="CDtTabCustomDataFileReadResult"/> クラスのインスタンスを初期化します.
        /// </summary>
        private CDtTabCustomDataFileReadResult() { }

        /// <summary>
        /// 指定された読込み結果を保持する<see cref="CDtTabCustomDataFileReadResult"/> のインスタンスを生成します.
        /// </summary>
        /// <param name="i_isUpperMajorVersion">カスタムタブ情報ファイルのメジャーバージョンが上位バージョンであるかを表します.</param>
        /// <param name="i_isUpperMinorVersion">カスタムタブ情報ファイルのマイナーバージョンが上位バージョンであるかを表します.</param>
        /// <param name="i_custamTabDataList">カスタムタブ情報ファイルに保存されていたカスタムタブ情報のリスト</param>
        public CDtTabCustomDataFileReadResult(bool i_isUpperMajorVersion,
                                              bool i_isUpperMinorVersion,
                                              IList<CDtTabCustomData> i_custamTabDataList)
        {
            this.IsUpperMajorVersion = i_isUpperMajorVersion;
            this.IsUpperMinorVersion = i_isUpperMinorVersion;
            // A null list becomes an empty one, so the public constructor never leaves
            // CustamTabDataList null. A given list is copied into a new List, so later changes to
            // the caller's list do not show here.
            if (i_custamTabDataList == null)
            {
                this.CustamTabDataList = new List<CDtTabCustomData>();
            }
            else
            {
                this.CustamTabDataList = new List<CDtTabCustomData>(i_custamTabDataList);
            }
        }

        #endregion Consructors

        #region Public Method

        /// <summary>
        /// このインスタンスの文字列表現を返します.
        /// </summary>
        /// <returns>このインスタンスを表した文字列</returns>
        public override string ToString()
        {
            // The list is appended through its own ToString, which for List<T> gives the type name
            // rather than the items.
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            builder.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "IsUpperMajorVersion", this.IsUpperMajorVersion);
            builder.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "IsUpperMinorVersion", this.IsUpperMinorVersion);
            builder.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "CustamTabDataList", this.CustamTabDataList);

            return builder.ToString();
        }

        /// <summary>
        /// このインスタンスと指定されたオブジェクトが等しいかどうかを調べます。
        /// </summary>
        /// <param name="obj">指定オブジェクト。</param>
        /// <returns>
        /// 指定オブジェクトが <see cref="CDtTabCustomDataFileReadResult"/> クラスのインスタンスと等しければ <b>true</b>、それ以外であれば<b>false</b>。
        /// </returns>
        public override bool Equals(object obj)
        {
            // Checks run in order and stop at the first mismatch, and a null argument or an object
            // of another type gives false.
            bool retVal = true;

            CDtTabCustomDataFileReadResult castedObj = obj as CDtTabCustomDataFileReadResult;

            // パラメータのチェック
            if (castedObj == null)
            {
                retVal = false;
            }

            // 各プロパティーの比較を行います
            if (retVal)
            {
                retVal = this.IsUpperMajorVersion.Equals(castedObj.IsUpperMajorVersion);
            }
            if (retVal)
            {
                retVal = this.IsUpperMinorVersion.Equals(castedObj.IsUpperMinorVersion);
            }
            if (retVal)
            {
                // The null branch can matter only for an instance made by the private constructor,
                // since the public one always sets a list. Otherwise the lists are compared with
                // List<T>.Equals, which compares references rather than items, so two separate
                // lists with the same items are unequal.
                if (this.CustamTabDataList == null)
                {
                    retVal = castedObj.CustamTabDataList == null;
                }
                else
                {
                    retVal = this.CustamTabDataList.Equals(castedObj.CustamTabDataList);
                }
            }

            return retVal;
        }

        /// <summary>
        /// このインスタンスのハッシュコードを返します。
        /// </summary>
        /// <returns>このインスタンスのハッシュコード。</returns>
        public override int GetHashCode()
        {
            // Boolean.GetHashCode is 1 for true and 0 for false, so the two flags XOR to 0 when
            // they are equal. The list adds its own hash code, which for List<T> depends on the
            // instance, not the items.
            int hashCode = 0;

            // 各プロパティーからのハッシュ値を合成（XOR）
            hashCode ^= this.IsUpperMajorVersion.GetHashCode();
            hashCode ^= this.IsUpperMinorVersion.GetHashCode();
            hashCode ^= this.CustamTabDataList == null ? 0 : this.CustamTabDataList.GetHashCode();

            return hashCode;
        }

        #endregion Public Method

    }

    /// <summary>
    /// カスタムタブ情報ファイルのインポート結果クラス
    /// </summary>
    /// <remarks>
    /// プロパティの名前・処理は属する領域名のに関わらず一意のものとします。
    /// </remarks>
    public class CDtTabCustomDataImportResult
    {
        /// <summary>
        /// 読込み処理が正常終了したかを取得します.
        /// </summary>
        /// <value>
        /// <b>true</b>: 読込み処理が正常に終了したことを表します。<br/>
        /// <b>false</b>: 読込み処理が正常に終了しなかったことを表します。
        /// </value>
        public bool IsSuccess
        {
            get
            {
                // isSuccess starts true, and each check runs only while it is still true, so the
                // first failure flag that is set decides the result. The import counts as
                // successful only when all five flags are false, and ImportedDataIds plays no
                // part.
                bool isSuccess = true;

                if (isSuccess)
                {
                    // The order here affects only which check stops the chain. Any single true
                    // flag gives false; for example, IsEmptyExportFile true with the rest false
                    // still fails.
                    isSuccess = !this.IsUpperMajorVersion;
                }
                if (isSuccess)
                {
                    isSuccess = !this.IsNotExistCanImportData;
                }
                if (isSuccess)
                {
                    isSuccess = !this.IsUpperLimitDataCount;
                }
                if (isSuccess)
                {
                    isSuccess = !this.IsEmptyExportFile;
                }
                if (isSuccess)
                {
                    isSuccess = !this.IsOverGreatestDataNameLength;
                }

                return isSuccess;
            }
        }

        /// <summary>
        /// 指定カスタムタブ情報ファイルのメジャーバージョンが上位バージョンであるかを設定または取得します.
        /// </summary>
        /// <value>
        /// <b>true</b>: 指定カスタムタブ情報ファイルは上位メジャーバージョンで保存されたものです。<br/>
        /// <b>false</b>: 指定カスタムタブ情報ファイルは下位メジャーバージョンまたは同一メジャーバージョンで保存されたものです。
        /// </value>
        public bool IsUpperMajorVersion { get; internal set;}

        /// <summary>
        /// カスタムタブ情報ファイルに取込み対象となるカスタムタブ情報が存在するかを設定または取得します.
        /// </summary>
        /// <value>
        /// <b>true</b>: 取込み対象となるカスタムタブ情報が存在しないことを表します。<br/>
        /// <b>false</b>: 取込み対象となるカスタムタブ情報が存在することを表します。
        /// </value>
        /// <seealso cref="ImportedDataIds"/>
        public bool IsNotExistCanImportData { get; internal set; }

        /// <summary>
        /// カスタムタブ情報の取込み結果、取込み可能なカスタムタブ情報が上限数となるかを設定または取得します.
        /// </summary>
        /// <value>
        /// <b>true</b>: 取込み対象のカスタムタブ情報の数が上限に達したことを表します。<br/>
        /// <b>false</b>: 取込み対象のカスタムタブ情報の数が上限に達したないことを表します。
        /// </value>
        public bool IsUpperLimitDataCount { get; internal set; }

        /// <summary>
        /// カスタムタブ情報ファイルにカスタムタブ情報が一つも存在しないかを設定または取得します.
        /// </summary>
        /// <value>
        /// <b>true</b>: カスタムタブ情報ファイルにカスタムタブ情報が一つも存在しないことを表します。<br/>
        /// <b>false</b>: カスタムタブ情報ファイルにカスタムタブ情報が一つ以上存在することを表します。
        /// </value>
        public bool IsEmptyExportFile { get; internal set; }

        /// <summary>
        /// カスタムタブ情報ファイルに不正な長さのボタン名が存在する場合に取得します.
        /// </summary>
        public bool IsOverGreatestDataNameLength { get; internal set; }

        /// <summary>
        /// 取込みが行われたカスタムタブ情報群のGUIDを取得します.
        /// </summary>
        /// <seealso cref="IsNotExistCanImportData"/>
        public IList<System.Guid> ImportedDataIds { get; internal set; }

        #region constructor

        /// <summary>
        /// 各プロパティを初期化して<see cref="CDtTabCustomDataImportResult"/>クラスのインスタンスを生成します.
        /// </summary>
        public CDtTabCustomDataImportResult()
        {
            // 値を初期化
            this.IsUpperMajorVersion = false;
            // All failure flags start false, so a fresh result reports IsSuccess true until the
            // import code sets one. ImportedDataIds starts as null, not as an empty list.
            this.IsNotExistCanImportData = false;
            this.IsUpperLimitDataCount = false;
            this.IsEmptyExportFile = false;
            this.IsOverGreatestDataNameLength = false;
            this.ImportedDataIds = null;
        }
        #endregion constructor

        #region method
        /// <summary>
        /// このインスタンスの文字列表現を返します.
        /// </summary>
        /// <returns>このインスタンスを表した文字列</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            builder.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "IsUpperMajorVersion", this.IsUpperMajorVersion);
            builder.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "IsNotExistCanImportData", this.IsNotExistCanImportData);
            builder.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "IsUpperLimitDataCount", this.IsUpperLimitDataCount);
            builder.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "IsEmptyExportFile", this.IsEmptyExportFile);
            builder.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "IsOverGreatestDataNameLength", this.IsOverGreatestDataNameLength);
            // ImportedDataIds is formatted as an object, so the text shows what its ToString
            // returns, or an empty string when it is null.
            builder.AppendFormat(CultureInfo.CurrentCulture, ", {0}: {1}", "ImportedDataIds", this.ImportedDataIds);

            string retStr = builder.ToString();

            return retStr;
        }

        /// <summary>
        /// このインスタンスと指定されたオブジェクトが等しいかどうかを調べます。
        /// </summary>
        /// <param name="obj">指定オブジェクト。</param>
        /// <returns>指定オブジェクトが<see cref="CDtTabCustomDataImportResult"/>クラスのインスタンスと等しければ<b>true</b>、それ以外であれば<b>false</b>。</returns>
        public override bool Equals(object obj)
        {
            // The five flags are compared by value in declaration order and the ID lists last,
            // with the same stop-at-first-mismatch pattern as the other Equals.
            bool retVal = true;

            CDtTabCustomDataImportResult castedObj = obj as CDtTabCustomDataImportResult;

            // パラメータのチェック
            if (castedObj == null)
            {
                retVal = false;
            }

            // 各プロパティーの比較を行います
            if (retVal)
            {
                retVal = this.IsUpperMajorVersion.Equals(castedObj.IsUpperMajorVersion);
            }
            if (retVal)
            {
                retVal = this.IsNotExistCanImportData.Equals(castedObj.IsNotExistCanImportData);
            }
            if (retVal)
            {
                retVal = this.IsUpperLimitDataCount.Equals(castedObj.IsUpperLimitDataCount);
            }
            if (retVal)
            {
                retVal = this.IsEmptyExportFile.Equals(castedObj.IsEmptyExportFile);
            }
            if (retVal)
            {
                retVal = this.IsOverGreatestDataNameLength.Equals(castedObj.IsOverGreatestDataNameLength);
            }
            if (retVal)
            {
                // Two null lists count as equal. Otherwise the list's own Equals decides, so for a
                // List<T> two separate lists holding the same GUIDs are not equal.
                if (this.ImportedDataIds == null)
                {
                    retVal = castedObj.ImportedDataIds == null;
                }
                else
                {
                    retVal = this.ImportedDataIds.Equals(castedObj.ImportedDataIds);
                }
            }

            return retVal;
        }

        /// <summary>
        /// このインスタンスのハッシュコードを返します.
        /// </summary>
        /// <returns>このインスタンスのハッシュコード。</returns>
        public override int GetHashCode()
        {
            // The XOR of the five boolean hash codes is 1 when an odd number of flags are true and
            // 0 otherwise. For example, IsUpperMajorVersion and IsEmptyExportFile both true hash
            // the same as no flags true, before the list's hash is mixed in.
            int hashCode = 0;

            // 各プロパティーからのハッシュ値を合成（XOR）
            hashCode ^= this.IsUpperMajorVersion.GetHashCode();
            hashCode ^= this.IsNotExistCanImportData.GetHashCode();
            hashCode ^= this.IsUpperLimitDataCount.GetHashCode();
            hashCode ^= this.IsEmptyExportFile.GetHashCode();
            hashCode ^= this.IsOverGreatestDataNameLength.GetHashCode();
            hashCode ^= this.ImportedDataIds == null ? 0 : this.ImportedDataIds.GetHashCode();

            return hashCode;
        }

        #endregion method
    }
}
