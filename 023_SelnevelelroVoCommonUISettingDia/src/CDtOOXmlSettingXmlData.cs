/*
 * Plain holder for an OCR recognition language and four page and layout flags, each kept in a
 * field behind a get/set property with no validation or change notification. The orientation
 * correction, skew correction and page-background image flags start false, and the
 * column-candidate flag starts true. The language starts at the enum's zero value until it is set.
 */
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

namespace Selnevel.elroVo.CommonUI.SettingDialog
{
    /// <summary>
    /// 00-501.xmlより取得したデータクラス
    /// </summary>
    internal class CDtOOXmlSettingXmlData
    {
        #region [field]
        private DtOCRLanguage _selectedOCRLanguage;
        private bool _isOrientationCorrection = false;
        private bool _isSkewCorrection = false;
        /// <summary>
        /// The only flag that starts as true.
        /// </summary>
        private bool _isUseColumnsInsteadFrame = true;
        private bool _isAddImageAsPageBackground = false;
        #endregion

        #region [constructor]
        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtOOXmlSettingXmlData()
        {
            // nop
        }
        #endregion

        #region [property]
        /// <summary>
        /// 選択されている認識言語情報の取得／設定（enum）
        /// </summary>
        internal DtOCRLanguage SelectedOCRLanguage
        {
            // This property is declared internal while the others are public. Because the class
            // itself is internal, all of them are visible only within this assembly.
            get
            {
                return this._selectedOCRLanguage;
            }
            set
            {
                this._selectedOCRLanguage = value;
            }
        }

        /// <summary>
        /// ページ回転補正をする／しないの取得／設定
        /// </summary>
        public bool IsOrientationCorrection
        {
            get
            {
                return this._isOrientationCorrection;
            }
            set
            {
                this._isOrientationCorrection = value;
            }
        }

        /// <summary>
        /// ページ傾き補正をする／しないの取得／設定
        /// </summary>
        public bool IsSkewCorrection
        {
            get
            {
                return this._isSkewCorrection;
            }
            set
            {
                this._isSkewCorrection = value;
            }
        }

        /// <summary>
        /// 列候補を利用するかどうか
        /// </summary>
        public bool IsUseColumnsInsteadFrame
        {
            get
            {
                return this._isUseColumnsInsteadFrame;
            }

            set
            {
                this._isUseColumnsInsteadFrame = value;
            }
        }

        /// <summary>
        /// ドキュメント背景として入力した範囲の画像が埋め込み位置決めで表示されるかどうか
        /// </summary>
        public bool IsAddImageAsPageBackground
        {
            get
            {
                return this._isAddImageAsPageBackground;
            }

            set
            {
                this._isAddImageAsPageBackground = value;
            }
        }
        #endregion
    }
}
