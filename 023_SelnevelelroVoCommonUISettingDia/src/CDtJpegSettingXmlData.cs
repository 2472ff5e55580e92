/*
 * Plain holder for the four JPEG values read from or written to the setting XML: color mode,
 * quality type, resolution and annotation flag. setProperty in CDtJpegSettingXmlUtility starts
 * from a new instance, so keys missing from the XML keep the field initializers' defaults (3, 3,
 * 200 and true).
 */
namespace Selnevel.elroVo.CommonUI.SettingDialog {
    /// <summary>Jpeg設定XMLファイルから取得した情報を格納するクラス</summary>
    internal class CDtJpegSettingXmlData {
        /// <summary>色調モード</summary>
        public int SelectedColor {
            get {
                // The properties do no validation and raise no change notifications; any int or
                // bool is stored as given.
                return this._selectedColor;
            }

            set {
                this._selectedColor = value;
            }
        }
        /// <summary>品質種別</summary>
        public int SelectedQuality {
            get {
                return this._selectedQuality;
            }

            set {
                this._selectedQuality = value;
            }
        }
        /// <summary>解像度種別</summary>
        public int SelectedResolution {
            get {
                return this._selectedResolution;
            }

            set {
                this._selectedResolution = value;
            }
        }
        /// <summary>アノテーション描画フラグ</summary>
        public bool DrawAnnotation {
            get {
                return this._drawAnnotation;
            }

            set {
                this._drawAnnotation = value;
            }
        }

        #region InternalFields

        /// <summary>色調モード</summary>
        private int _selectedColor = 3;
        /// <summary>品質種別</summary>
        private int _selectedQuality = 3;
        /// <summary>解像度種別</summary>
        private int _selectedResolution = 200;
        /// <summary>アノテーション描画フラグ</summary>
        private bool _drawAnnotation = true;
        #endregion

        /// <summary>構築子</summary>
        internal CDtJpegSettingXmlData() {
        }
    }
}
