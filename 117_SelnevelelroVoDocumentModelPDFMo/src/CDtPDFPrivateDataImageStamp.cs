/*
 * Holds private data for an image stamp and gates its deserialization on a type version. The
 * annotation constructor records the current version, "1.0", while the deserialization constructor
 * leaves TypeVersion for personalDeserialize to fill. personalDeserialize reads the stored version
 * first. It passes the serialized string on to the base stamp deserialization only when that
 * version is not a major step above the one this code runs.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    using System;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    
    /// <summary>
    /// CDtPDFPrivateDataImageStampクラス
    /// </summary>
    /// <content comment="true" name='APINote'>
    /// ＜注意＞
    /// 本クラスは引数、戻り値の判定はしているが、注釈のチェックは行わない。
    /// 呼び出し元でチェックを行うこと。
    /// </content>
    public class CDtPDFPrivateDataImageStamp : CDtPDFPrivateDataStamp
    {
        /// <summary>
        /// バージョン格納用文字列
        /// </summary>
        private const String PRIVATEDATA_IMAGESTAMP_TYPE_VERSION = "1.0";

        /// <summary>
        /// コンストラクタ(Deserialize用)
        /// </summary>
        /// <param name="i_baseData">変更を行いたい情報</param>
        public CDtPDFPrivateDataImageStamp(CDtPDFPrivateData i_baseData) : base(i_baseData)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_annotationInfo">注釈情報</param>
        /// <param name="i_date">取得した日付</param>
        public CDtPDFPrivateDataImageStamp(CDtStampAnnotationInfo i_annotationInfo, CIwDate i_date) : base(i_annotationInfo, i_date)
        {
            // Only this constructor sets the version; the base-data constructor relies on a later
            // personalDeserialize to read one from the data.
            this.TypeVersion = PRIVATEDATA_IMAGESTAMP_TYPE_VERSION;
        }

        /// <summary>
        /// メジャーアップバージョンかを判定する
        /// </summary>
        /// <returns>動作バージョンよりもメジャーが上げられているかどうか</returns>
        public override bool IsMajorUpTypeVersionStamp()
        {
            // Compares the running version constant with the stored TypeVersion, so after
            // deserialization the result reflects the version read from the data.
            return CDtPDFPrivateDataImageStamp.isMajorUpTypeVersion(PRIVATEDATA_IMAGESTAMP_TYPE_VERSION, this.TypeVersion);
        }

        /// <summary>
        /// メジャーアップバージョンを上回っていた場合、
        /// 遅延読み込み不可とし、バージョンのみデシリアライズを行う
        /// </summary>
        /// <param name="i_serializeData">デシリアライズ分</param>
        protected override void personalDeserialize(string i_serializeData)
        {
            if (i_serializeData == null)
            {
                throw new ArgumentNullException("i_serializeData");
            }

            // バージョン情報を取り出して判定する
            // 取得してない事が通常起こり得ないが、一応書いておく。
            this.TypeVersion = getSplitString(i_serializeData, 0, CDtPDFPrivateData.STRINGKEY_TYPE_VERSION);

            // When the stored version is a major step ahead, base deserialization is skipped,
            // leaving TypeVersion as the only field taken from the data.
            if (false == this.IsMajorUpTypeVersionStamp())
            {
                base.personalDeserialize(i_serializeData);
            }
        }
    }
}
