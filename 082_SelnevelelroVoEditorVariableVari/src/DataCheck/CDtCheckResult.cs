using Selnevel.elroVo.Editor.Variable.VariableLib.Field;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.DataCheck
{
    /// <summary>
    /// チェック種別を表す
    /// </summary>
    public enum DtCheckType
    {
        /// <summary>
        /// 配置位置外
        /// </summary>
        Field_OutOfPosition,
        /// <summary>
        /// DB未選択
        /// </summary>
        DB_NotSetting,
        /// <summary>
        /// DB接頭辞なし
        /// </summary>
        DB_NotSetting_Prefix,
        /// <summary>
        /// DB選択不正
        /// </summary>
        DB_InvaridSetting,
        /// <summary>
        /// DBファイル無し
        /// </summary>
        DB_NotExistDBFile,
        /// <summary>
        /// DBフィールドNull値
        /// </summary>
        Field_EmptyValue,
        /// <summary>
        /// テキスト文字切れ
        /// </summary>
        TextField_TextOverflow,
        /// <summary>
        /// 画像ファイル無し
        /// </summary>
        ImageField_FileNotFound,
        /// <summary>
        /// データベースアクセス権限無し
        /// </summary>
        ImageField_UnauthorizedAccess,
        /// <summary>
        /// 画像配置フォルダ無し
        /// </summary>
        ImageField_FolderNotFound,
        /// <summary>
        /// DBフィールド未設定
        /// </summary>
        ImageField_NotSetting,
        /// <summary>
        /// 画像配置フォルダ未設定
        /// </summary>
        ImageFIeld_NotSettingFolder,
        /// <summary>
        /// 不正なパス
        /// </summary>
        ImageField_InvalidPath,
        /// <summary>
        /// DBフィールド不良
        /// </summary>
        Field_InvaridDBField,
        /// <summary>
        /// 画像オープンエラー
        /// </summary>
        ImageField_OpenError,
        /// <summary>
        /// 予期せぬエラー
        /// </summary>
        UnexpectedError
    }

    /// <summary>
    /// One finding from CDtDataCheckManager. Field is null for database-level findings, and
    /// RecordNumber is -1 when the finding is not tied to a record.
    /// </summary>
    public class CDtCheckResult
    {
        /// <summary>
        /// チェック種別
        /// </summary>
        private DtCheckType m_CheckType;
        public DtCheckType CheckType
        {
            get
            {
                return this.m_CheckType;
            }
        }

        /// <summary>
        /// Field
        /// </summary>
        private CDtField m_Field;
        public CDtField Field
        {
            get
            {
                return this.m_Field;
            }
        }

        /// <summary>
        /// レコードナンバー
        /// </summary>
        private int m_RecordNumber = -1;
        /// <summary>
        /// レコードナンバーを取得する
        /// </summary>
        public int RecordNumber
        {
            get
            {
                return this.m_RecordNumber;
            }
            // Internal so the check manager can clear the record number after reusing a per-record
            // check.
            internal set
            {
                this.m_RecordNumber = value;
            }
        }

        /// <summary>
        /// The field may be null and the record number may be -1; neither is validated.
        /// </summary>
        public CDtCheckResult(
            DtCheckType i_CheckType,
            CDtField i_Field,
            int i_RecordNumber)
        {
            this.m_CheckType = i_CheckType;
            this.m_Field = i_Field;
            this.m_RecordNumber = i_RecordNumber;
        }
    }
}
