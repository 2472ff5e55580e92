namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
    using System;
    using System.Diagnostics.Contracts;
    using System.Globalization;

    ///-----------------------------------------------------------------------
    /// <summary>
    ///   変更可能情報構造体のマネージ定義クラス。
    /// </summary>
    /// <remarks>
    ///   日本語での意味づけは以下。
    ///   - アイテムIDは、変更した設定項目の変更可能情報に対応するためのアイテムID名称を選択しチェックボックスを変更したときに指定。
    ///   - 変更状況には、1,0,-1の３状態が定義できる。
    /// </remarks>
    /// <threadsafety static="has_instance" instance="yes"/>
    ///-----------------------------------------------------------------------
    [Serializable]
    public class CIwCCDSt_AVAILABLEITEMINFO : CIwAbstractCCDData
    {
        #region フィールド
        /// <summary>
        /// [CCD_AVAILABLEITEMINFO構造体のchar wItemID[20];　アイテムのID文字列]参照
        /// </summary>
        private uint _itemID;
        /// <summary>
        /// [CCD_AVAILABLEITEMINFO構造体のuint32  wChangeUnit;　アイテム情報の変更状況]参照
        /// </summary>
        private int _changeUnit;
        #endregion

        #region プロパティ
        /// <summary>
        /// [CCD_AVAILABLEITEMINFO構造体のchar wItemID[20];　アイテムのID文字列]の値を設定または取得
        /// </summary>
        /// <remarks>
        /// アイテムIDは、変更した設定項目の変更可能情報に対応するためのアイテムID名称を選択しチェックボックスを変更したときに指定。
        /// </remarks>
        public uint ItemID
        {
            get
            {
                return _itemID;
            }

            set
            {
                _itemID = value;
            }
        }

        /// <summary>
        /// [CCD_AVAILABLEITEMINFO構造体のuint32  wChangeUnit;　アイテム情報の変更状況]の値を設定または取得。
        /// </summary>
        /// <remarks>
        /// 変更状況には、1,0,-1の３状態が定義できる。
        /// </remarks>
        public int ChangeUnit
        {
            // The type is signed so that -1 can be held alongside 0 and 1. No range check is made,
            // so any int is stored as given.
            get
            {
                return _changeUnit;
            }

            set
            {
                _changeUnit = value;
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// クラスのインスタンスを初期化するメソッド
        /// </summary>
        /// <remarks>
        /// 公開プロパティを初期化する<br/>
        /// 戻り値:void
        /// </remarks>
        /// <returns>
        /// 本メソッドへの戻り値はありません。
        /// </returns>
        /// <seealso cref="CIwCCDSt_AVAILABLEITEMINFO"/>
        public CIwCCDSt_AVAILABLEITEMINFO()
        {
            try
            {
                // 1. プロパティの初期化
                _itemID = 0;
                _changeUnit = 0;
                // Fixed at 8, which equals the managed sizes of ItemID and ChangeUnit (4 + 4). It
                // is not recalculated from the fields, so it must be updated by hand if the layout
                // changes.
                UnmanagedDataSize = 8;
            }

            // 3. 想定外の例外のログ
            catch (Exception ex)
            {
                // Logs, then rethrows with a bare throw so the original stack trace reaches the
                // caller. The constructor never swallows an exception.
                CDtDefines.LOGGER.LogErrorException(ex);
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
        /// ベースのToString()＋アイテムID＋アイテム変更情報を返却。
        /// </returns>
        /// <seealso cref="CIwCCDSt_AVAILABLEITEMINFO.ToString"/>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} ItemID: {1} ChangeUnit: {2}", base.ToString(), ItemID, ChangeUnit);
        }
        #endregion
    }
}
