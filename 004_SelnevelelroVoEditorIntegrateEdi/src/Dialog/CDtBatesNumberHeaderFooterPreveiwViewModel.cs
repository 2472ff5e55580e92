/*
 * Holds the state that the header and footer preview binds to: the current mode, the margins and
 * their unit, three header texts, three footer texts, and the font settings. Every property setter
 * raises PropertyChanged only when the new value differs from the stored one. The format view
 * model writes all of these values; this class computes nothing itself and only stores and
 * notifies. Both sets of texts are kept at once, and Mode decides which set is meant to be shown.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// Bates No. 設定画面 ヘッダー・フッタープレビュー ViewModel
    /// </summary>
    internal class CDtBatesNumberHeaderFooterPreveiwViewModel : CDtViewModelBase
    {
        #region 定数
        /// <summary>
        /// ログ出力に使用する、クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = nameof(CDtBatesNumberHeaderFooterPreveiwViewModel) + ".";
        #endregion

        #region フィールド
        /// <summary>
        /// ヘッダー・フッター編集判定設定
        /// </summary>
        private DtBatesNumberFormatMode _mode;

        /// <summary>
        /// 長さ単位の状態
        /// </summary>
        private DtLengthUnit _lengthUnit;

        /// <summary>
        /// 左余白
        /// </summary>
        private double _leftMargin;

        /// <summary>
        /// 上余白
        /// </summary>
        private double _topMargin;

        /// <summary>
        /// 下余白
        /// </summary>
        private double _bottomMargin;

        /// <summary>
        /// 右余白
        /// </summary>
        private double _rightMargin;

        /// <summary>
        /// 左部のヘッダー文字列
        /// </summary>
        private string _leftHeaderText;

        /// <summary>
        /// 中央部のヘッダー文字列
        /// </summary>
        private string _centerHeaderText;

        /// <summary>
        /// 右部のヘッダー文字列
        /// </summary>
        private string _rightHeaderText;

        /// <summary>
        /// 左部のフッター文字列
        /// </summary>
        private string _leftFooterText;

        /// <summary>
        /// 中央部のフッター文字列
        /// </summary>
        private string _centerFooterText;

        /// <summary>
        /// 右部のフッター文字列
        /// </summary>
        private string _rightFooterText;

        /// <summary>
        /// フォント名
        /// </summary>
        private string _fontFamily;

        /// <summary>
        /// フォントのサイズ
        /// </summary>
        private double _fontSize;

        /// <summary>
        /// 太字かどうかを示す値を指定します。
        /// </summary>
        private System.Windows.FontWeight _fontWeight;

        /// <summary>
        /// 斜体かどうかを示す値を指定します。
        /// </summary>
        private System.Windows.FontStyle _fontStyle;

        /// <summary>
        /// 色
        /// </summary>
        private System.Windows.Media.SolidColorBrush _fontColor;
        #endregion

        #region プロパティ
        /// <summary>
        /// ヘッダー・フッター編集判定設定を取得・設定します。
        /// </summary>
        public DtBatesNumberFormatMode Mode
        {
            get { return _mode; }
            set
            {
                // The format view model sets this on every mode switch and sets it before pushing
                // that mode's texts.
                if(_mode != value)
                {
                    _mode = value;
                    this.notifyPropertyChanged(nameof(Mode));
                }
            }
        }

        /// <summary>
        /// 長さ単位の状態
        /// </summary>
        public DtLengthUnit LengthUnit
        {
            get { return _lengthUnit; }
            set
            {
                // The margin values are in this unit. Nothing here converts them when the unit
                // changes.
                if (_lengthUnit != value)
                {
                    _lengthUnit = value;
                    this.notifyPropertyChanged(nameof(LengthUnit));
                }
            }
        }

        /// <summary>
        /// 左余白を取得・設定します。
        /// </summary>
        public double LeftMargin
        {
            get { return _leftMargin; }
            set
            {
                // The values are doubles compared with !=. Because NaN never equals itself,
                // assigning NaN always raises a notification.
                if (_leftMargin != value)
                {
                    _leftMargin = value;
                    this.notifyPropertyChanged(nameof(LeftMargin));
                }
            }
        }

        /// <summary>
        /// 上余白を取得・設定します。
        /// </summary>
        public double TopMargin
        {
            get { return _topMargin; }
            set
            {
                // Uses the same change check and notification as the left margin.
                if (_topMargin != value)
                {
                    _topMargin = value;
                    this.notifyPropertyChanged(nameof(TopMargin));
                }
            }
        }

        /// <summary>
        /// 下余白を取得・設定します。
        /// </summary>
        public double BottomMargin
        {
            get { return _bottomMargin; }
            set
            {
                if (_bottomMargin != value)
                {
                    _bottomMargin = value;
                    this.notifyPropertyChanged(nameof(BottomMargin));
                }
            }
        }

        /// <summary>
        /// 右余白を取得・設定します
        /// </summary>
        public double RightMargin
        {
            get { return _rightMargin; }
            set
            {
                // All four margins are written one after another by updatePreviewPosition, so a
                // single update can raise up to five notifications, counting LengthUnit.
                if (_rightMargin != value)
                {
                    _rightMargin = value;
                    this.notifyPropertyChanged(nameof(RightMargin));
                }
            }
        }

        /// <summary>
        /// 左部のヘッダー文字列
        /// </summary>
        public string LeftHeaderText
        {
            get { return _leftHeaderText; }
            set
            {
                // String != compares contents, so assigning an equal string held in a different
                // instance does not notify. Changing between null and an empty string does count
                // as a change.
                if (_leftHeaderText != value)
                {
                    _leftHeaderText = value;
                    this.notifyPropertyChanged(nameof(LeftHeaderText));
                }
            }
        }

        /// <summary>
        /// 中央部のヘッダー文字列
        /// </summary>
        public string CenterHeaderText
        {
            get { return _centerHeaderText; }
            set
            {
                // The header texts are written only while the owner is in Header mode. They keep
                // their last values while Footer is being edited.
                if (_centerHeaderText != value)
                {
                    _centerHeaderText = value;
                    this.notifyPropertyChanged(nameof(CenterHeaderText));
                }
            }
        }

        /// <summary>
        /// 右部のヘッダー文字列
        /// </summary>
        public string RightHeaderText
        {
            get { return _rightHeaderText; }
            set
            {
                // Holds the extension-converted text for the right side, not the raw macro text
                // entered by the user.
                if (_rightHeaderText != value)
                {
                    _rightHeaderText = value;
                    this.notifyPropertyChanged(nameof(RightHeaderText));
                }
            }
        }

        /// <summary>
        /// 左部のフッター文字列
        /// </summary>
        public string LeftFooterText
        {
            get { return _leftFooterText; }
            set
            {
                // The footer texts are written only while the owner is in Footer mode and are kept
                // unchanged during header editing.
                if (_leftFooterText != value)
                {
                    _leftFooterText = value;
                    this.notifyPropertyChanged(nameof(LeftFooterText));
                }
            }
        }

        /// <summary>
        /// 中央部のフッター文字列
        /// </summary>
        public string CenterFooterText
        {
            get { return _centerFooterText; }
            set
            {
                if (_centerFooterText != value)
                {
                    _centerFooterText = value;
                    this.notifyPropertyChanged(nameof(CenterFooterText));
                }
            }
        }

        /// <summary>
        /// 右部のフッター文字列
        /// </summary>
        public string RightFooterText
        {
            get { return _rightFooterText; }
            set
            {
                // Holds converted text, like the header slots.
                if (_rightFooterText != value)
                {
                    _rightFooterText = value;
                    this.notifyPropertyChanged(nameof(RightFooterText));
                }
            }
        }

        /// <summary>
        /// フォント名を取得・設定します。
        /// </summary>
        public string FontFamily
        {
            get { return _fontFamily; }
            set
            {
                // This is a font name string, not a WPF FontFamily object; the owner fills it from
                // the font data.
                if (_fontFamily != value)
                {
                    _fontFamily = value;
                    this.notifyPropertyChanged(nameof(FontFamily));
                }
            }
        }

        /// <summary>
        /// フォントのサイズを取得・設定します。
        /// </summary>
        public double FontSize
        {
            get { return _fontSize; }
            set
            {
                // The size is copied unchanged from the font data; no unit conversion is applied
                // here.
                if (_fontSize != value)
                {
                    _fontSize = value;
                    this.notifyPropertyChanged(nameof(FontSize));
                }
            }
        }

        /// <summary>
        /// 太字かどうかを示す値を取得・設定します。
        /// </summary>
        public System.Windows.FontWeight FontWeight
        {
            get { return _fontWeight; }
            set
            {
                // FontWeight is a struct, and its equality compares weights, so assigning Bold
                // again after Bold does not notify.
                if (_fontWeight != value)
                {
                    _fontWeight = value;
                    this.notifyPropertyChanged(nameof(FontWeight));
                }
            }
        }

        /// <summary>
        /// 斜体かどうかを示す値を取得・設定します。
        /// </summary>
        public System.Windows.FontStyle FontStyle
        {
            get { return _fontStyle; }
            set
            {
                // Equal FontStyle values do not notify.
                if(_fontStyle != value)
                {
                    _fontStyle = value;
                    this.notifyPropertyChanged(nameof(FontStyle));
                }
            }
        }

        /// <summary>
        /// 色を取得・設定します。
        /// </summary>
        public System.Windows.Media.SolidColorBrush FontColor
        {
            get { return _fontColor; }
            set
            {
                // This is a reference comparison, so a new brush of the same color still counts as
                // a change.
                if (_fontColor != value)
                {
                    _fontColor = value;
                    this.notifyPropertyChanged(nameof(FontColor));
                }
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBatesNumberHeaderFooterPreveiwViewModel()
        {
            // The constructor only logs. All fields keep their defaults until the owner writes
            // them: null texts, zero margins and the default enum values.
            string funcName = LOG_CLASS_NAME + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor");

            try
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionStart(funcName);
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// 設定されている値から文字列を生成して返してください。
        /// </summary>
        /// <returns>設定されている値の文字列</returns>
        public override string ToString()
        {
            // Lists every preview property for log output.
            return CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "Mode", this.Mode,
                "LengthUnit", this.LengthUnit,
                "LeftMargin", this.LeftMargin,
                "TopMargin", this.TopMargin,
                "BottomMargin", this.BottomMargin,
                "RightMargin", this.RightMargin,
                "LeftHeaderText", this.LeftHeaderText,
                "CenterHeaderText", this.CenterHeaderText,
                "RightHeaderText", this.RightHeaderText,
                "LeftFooterText", this.LeftFooterText,
                "CenterFooterText", this.CenterFooterText,
                "RightFooterText", this.RightFooterText,
                "FontFamily", this.FontFamily,
                "FontSize", this.FontSize,
                "FontWeight", this.FontWeight,
                "FontStyle", this.FontStyle,
                "FontColor", this.FontColor);
        }
        #endregion

        #region プロパティ更新通知
        /// <summary>
        /// プロパティ更新通知を解放する
        /// </summary>
        /// <param name="i_propertyName">更新プロパティ名称</param>
        private void notifyPropertyChanged([CallerMemberName] string i_propertyName = "")
        {
            // Forwards to the base class notification. Every setter above passes the property name
            // explicitly.
            this.NotifyPropertyChanged(i_propertyName);
        }
        #endregion
    }
}
