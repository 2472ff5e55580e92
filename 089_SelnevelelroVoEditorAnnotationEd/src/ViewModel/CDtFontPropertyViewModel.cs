/*
 * Shows and edits the font of a text annotation, either its main text or its popup text as chosen
 * by the view model type given to the constructor. The constructor maps each style property to its
 * main or popup property type, while FontSize, LineHeight and TextAlignment pick theirs from
 * ViewModelType in the setter. SetFontProperty loads all values while IsSettingProperties is true.
 * Most setters first offer the value to SubstituteSettingPropertyData. FontSize and LineHeight
 * then store the value directly, while color, bold, italic, underline, strikethrough and alignment
 * send it through SetAnnotationPropertyData and store it only from the SettleChanging callback.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel {
    internal class CDtFontPropertyViewModel : CDtAnnotationPropertyViewModelBase {
        private bool m_disposed;

        /// <summary>
        /// True only while a disposing Dispose call runs; SetFontProperty and UserFontColorBrush
        /// check it.
        /// </summary>
        private bool m_disposing;

        /// <summary>
        /// Used instead of reference equality by FontColorBrush and UserFontColorBrush; Dispose
        /// sets it to null.
        /// </summary>
        private CDtBrushComparer m_brushComparer = new CDtBrushComparer();

        /// <summary>
        /// This and the other property type fields are set once by the constructor to the main or
        /// popup kind; for any other view model type they keep the enum's default value.
        /// </summary>
        private DtAnnotationPropertyTypes m_isFontColorBrushPropertyType;

        private DtAnnotationPropertyTypes m_isBoldPropertyType;

        private DtAnnotationPropertyTypes m_isItalicPropertyType;

        private DtAnnotationPropertyTypes m_isUnderlinePropertyType;

        private DtAnnotationPropertyTypes m_isStrikeThroughPropertyType;

        private DtAnnotationPropertyTypes m_textAlignmentType;

        private DtAnnotationPropertyTypes m_lineHeightAlignmentType;

        /// <summary>
        /// Fixed at construction; FontSize, LineHeight and TextAlignment read it on every set to
        /// choose the popup property type.
        /// </summary>
        public DtFontViewModelType ViewModelType { get; private set; }

        /// <summary>
        /// The settings last passed to SetFontProperty, which may be null.
        /// </summary>
        public CDtTextPropertySettings TextPropertySettings { get; private set; }

        /// <summary>
        ///     フォント名
        ///     Font name.
        /// </summary>
        private string _fontName;

        public string FontName {
            get { return _fontName; }
            set {
                // Ordinal comparison, with no SubstituteSettingPropertyData step and no
                // SetAnnotationPropertyData call, so a font name change is only stored and
                // announced.
                if (!string.Equals(_fontName, value, StringComparison.Ordinal)) {
                    _fontName = value;
                    NotifyPropertyChanged("FontName");
                }
            }
        }

        /// <summary>
        ///     フォントのサイズ
        ///     Font Size.
        /// </summary>
        private double _fontSize;

        public double FontSize {
            get {
                return _fontSize;
            }

            set {
                DtAnnotationPropertyTypes propTypes = DtAnnotationPropertyTypes.FontSize;

                // A popup font view model offers the value as PopupFontSize; any other type offers
                // it as FontSize.
                if (this.ViewModelType == DtFontViewModelType.PopupFont) {
                    propTypes = DtAnnotationPropertyTypes.PopupFontSize;
                }

                // When SubstituteSettingPropertyData returns true, the setter stops without
                // storing or announcing.
                if (SubstituteSettingPropertyData(value, propTypes)) {
                    return;
                }

                if (_fontSize != value) {
                    _fontSize = value;
                    NotifyPropertyChanged("FontSize");
                }
            }
        }

        /// <summary>
        ///     フォントの色
        ///     Font Color.
        /// </summary>
        private Brush _fontColorBrush;

        public Brush FontColorBrush {
            get {
                return _fontColorBrush;
            }

            set {
                if (SubstituteSettingPropertyData(value, m_isFontColorBrushPropertyType)) {
                    return;
                }

                // An equal brush is ignored, and a different one is not stored here directly.
                if (m_brushComparer.Equals(_fontColorBrush, value) == false) {
                    // The field is written only by the SettleChanging callback, which also
                    // receives the old brush. A null result leaves the field unchanged and raises
                    // nothing from this setter.
                    var setResult = this.SetAnnotationPropertyData(value, m_isFontColorBrushPropertyType);

                    if (setResult != null) {
                        // The notification is requested on the result before SettleChanging rather
                        // than raised here.
                        setResult.DesireToNotifyPropertyChange(nameof(FontColorBrush));
                        setResult.SettleChanging(a => { _fontColorBrush = a; }, _fontColorBrush);
                    }
                }
            }
        }

        /// <summary>
        ///     フォントの太さ
        ///     Bold.
        /// </summary>
        private bool _isBold;

        public bool IsBold {
            get {
                return _isBold;
            }

            set {
                if (SubstituteSettingPropertyData(value, m_isBoldPropertyType)) {
                    return;
                }

                if (_isBold != value) {
                    // Same pattern as FontColorBrush: the flag changes only through
                    // SettleChanging, with the old value passed alongside. The italic, underline
                    // and strikethrough setters below follow it too.
                    var setResult = this.SetAnnotationPropertyData(value, m_isBoldPropertyType);

                    if (setResult != null) {
                        setResult.DesireToNotifyPropertyChange(nameof(IsBold));
                        setResult.SettleChanging(a => { _isBold = a; }, _isBold);
                    }
                }
            }
        }

        /// <summary>
        ///     斜線
        ///     Italic.
        /// </summary>
        private bool _isItalic;

        public bool IsItalic {
            get {
                return _isItalic;
            }

            set {
                if (SubstituteSettingPropertyData(value, m_isItalicPropertyType)) {
                    return;
                }

                if (_isItalic != value) {
                    var setResult = this.SetAnnotationPropertyData(value, m_isItalicPropertyType);

                    if (setResult != null) {
                        setResult.DesireToNotifyPropertyChange(nameof(IsItalic));
                        setResult.SettleChanging(a => { _isItalic = a; }, _isItalic);
                    }
                }
            }
        }

        /// <summary>
        ///     下線
        ///     Underline.
        /// </summary>
        private bool _isUnderline;

        public bool IsUnderline {
            get {
                return _isUnderline;
            }

            set {
                if (SubstituteSettingPropertyData(value, m_isUnderlinePropertyType)) {
                    return;
                }

                if (_isUnderline != value) {
                    var setResult = this.SetAnnotationPropertyData(value, m_isUnderlinePropertyType);

                    if (setResult != null) {
                        setResult.DesireToNotifyPropertyChange(nameof(IsUnderline));
                        setResult.SettleChanging(a => { _isUnderline = a; }, _isUnderline);
                    }
                }
            }
        }

        /// <summary>
        ///     打ち消し線
        ///     Strikethrough.
        /// </summary>
        private bool _isStrikethrough;

        public bool IsStrikethrough {
            get {
                return _isStrikethrough;
            }

            set {
                if (SubstituteSettingPropertyData(value, m_isStrikeThroughPropertyType)) {
                    return;
                }

                if (_isStrikethrough != value) {
                    var setResult = this.SetAnnotationPropertyData(value, m_isStrikeThroughPropertyType);

                    if (setResult != null) {
                        setResult.DesireToNotifyPropertyChange(nameof(IsStrikethrough));
                        setResult.SettleChanging(a => { _isStrikethrough = a; }, _isStrikethrough);
                    }
                }
            }
        }

        /// <summary>
        ///     太字にできるかどうか
        ///     Availability of bold.
        /// </summary>
        private bool _isBoldSelectable;

        public bool IsBoldSelectable {
            get {
                return _isBoldSelectable;
            }

            private set {
                // Outside SetFontProperty an unchanged value still raises IsBoldSelectable. While
                // IsSettingProperties is true, an unchanged value such as true set to true raises
                // nothing.
                if (_isBoldSelectable != value) {
                    _isBoldSelectable = value;
                    NotifyPropertyChanged("IsBoldSelectable");
                } else if (this.IsSettingProperties == false) {
                    NotifyPropertyChanged("IsBoldSelectable");
                }
            }
        }

        /// <summary>
        ///     斜線にできるかどうか
        ///     Availability of italic.
        /// </summary>
        private bool _isItalicSelectable;

        public bool IsItalicSelectable {
            get {
                return _isItalicSelectable;
            }

            private set {
                // Same rule as IsBoldSelectable: an unchanged value is announced again only when
                // IsSettingProperties is false.
                if (_isItalicSelectable != value) {
                    _isItalicSelectable = value;
                    NotifyPropertyChanged("IsItalicSelectable");
                } else if (this.IsSettingProperties == false) {
                    NotifyPropertyChanged("IsItalicSelectable");
                }
            }
        }

        /// <summary>
        ///     行の高さ
        ///     Line height.
        /// </summary>
        private double _lineHeight;

        public double LineHeight {
            get {
                return _lineHeight;
            }

            set {
                DtAnnotationPropertyTypes propTypes = DtAnnotationPropertyTypes.LineHeight;

                if (this.ViewModelType == DtFontViewModelType.PopupFont) {
                    propTypes = DtAnnotationPropertyTypes.PopupLineHeight;
                }

                if (SubstituteSettingPropertyData(value, propTypes)) {
                    return;
                }

                // Stored directly; committing a line height to the annotation happens in
                // lineHeightValueFixedExecute, not here.
                if (_lineHeight != value) {
                    _lineHeight = value;
                    NotifyPropertyChanged("LineHeight");
                }
            }
        }

        /// <summary>
        ///     文字の配置
        ///     TextAlignment.
        /// </summary>
        private TextAlignment _textAlignment;

        public TextAlignment TextAlignment {
            get {
                return _textAlignment;
            }

            set {
                DtAnnotationPropertyTypes propType = DtAnnotationPropertyTypes.TextAlignment;

                if (this.ViewModelType == DtFontViewModelType.PopupFont) {
                    propType = DtAnnotationPropertyTypes.PopupTextAlignment;
                }

                // For Font and PopupFont view models, propType and m_textAlignmentType name the
                // same kind, so the substitute check and the push target agree.
                if (SubstituteSettingPropertyData(value, propType)) {
                    return;
                }

                if ((_textAlignment != value) || _isAlignmentMixed) // 文章ブロックの左寄せ等が混在している場合は値が変わらなくても変更する。
                {
                    var setResult = this.SetAnnotationPropertyData(value, m_textAlignmentType);

                    if (setResult != null) {
                        setResult.DesireToNotifyPropertyChange(nameof(TextAlignment));
                        setResult.SettleChanging(a => { _textAlignment = a; }, _textAlignment);
                    }
                }
            }
        }

        /// <summary>
        ///  選択された文字列の文字寄せが混在状態であるかどうか。
        /// </summary>
        private bool _isAlignmentMixed = false;

        /// <summary>
        /// SetFontProperty sets this according to whether an alignment was passed; while it is
        /// true, TextAlignment pushes even an unchanged value.
        /// </summary>
        public bool IsAlignmentMixed {
            get {
                return _isAlignmentMixed;
            }

            set {
                if (_isAlignmentMixed != value) {
                    _isAlignmentMixed = value;
                    NotifyPropertyChanged("IsAlignmentMixed");
                }
            }
        }

        private Brush _userFontColorBrush;

        public Brush UserFontColorBrush {
            get { return _userFontColorBrush; }
            set {
                // Returns once disposal has started, before m_brushComparer is used, because
                // Dispose clears it.
                if (m_disposing || m_disposed) {
                    return;
                }

                // Unlike FontColorBrush, this value is stored and announced directly, with no
                // SetAnnotationPropertyData call.
                if (m_brushComparer.Equals(_userFontColorBrush, value) == false) {
                    _userFontColorBrush = value;
                    NotifyPropertyChanged("UserFontColorBrush");
                }
            }
        }

        /// <summary>
        ///     行の高さ確定時の実行を関連付けます。
        /// </summary>
        private Integrate.Editor.Common.CDtIntegrateRelayCommand _lineHeightValueFixedCommand;

        public ICommand LineHeightValueFixedCommand {
            get {
                // Created on first access and reused afterwards.
                if (this._lineHeightValueFixedCommand == null) {
                    this._lineHeightValueFixedCommand = new Integrate.Editor.Common.CDtIntegrateRelayCommand(lineHeightValueFixedExecute);
                }

                return this._lineHeightValueFixedCommand;
            }
        }

        /// <summary>
        ///     行の高さ確定が実行されたときの操作
        /// </summary>
        /// <param name="i_parameter"></param>
        private void lineHeightValueFixedExecute(object i_parameter) {
            // When the helper yields no RoutedPropertyChangedEventArgs<double> for the parameter,
            // eArgs is null and nothing happens.
            var eArgs = CDtTriggerActionUtility.GetEventArgs<RoutedPropertyChangedEventArgs<double>>(i_parameter);

            if (eArgs != null) {

                double newLineheight = eArgs.NewValue;
                double oldLineheight = eArgs.OldValue;

                // The new value is pushed under the main or popup line height kind, and the old
                // one goes to SettleChanging. For example, a change from 1.0 to 1.5 pushes 1.5 and
                // passes 1.0. The callback goes through the LineHeight setter, so the substitute
                // check runs again.
                var setResult = this.SetAnnotationPropertyData(newLineheight, m_lineHeightAlignmentType);

                if (setResult != null) {
                    setResult.SettleChanging(a => { this.LineHeight = a; }, oldLineheight);
                }
            }
        }

        internal CDtFontPropertyViewModel(DtFontViewModelType i_viewModelType, CDtAnnotationStatusViewModel i_statusViewModel)
            : base(i_statusViewModel) {
            this.ViewModelType = i_viewModelType;

            if (i_viewModelType == DtFontViewModelType.Font) {
                this.m_isFontColorBrushPropertyType = DtAnnotationPropertyTypes.FontColor;
                this.m_isBoldPropertyType = DtAnnotationPropertyTypes.IsBold;
                this.m_isItalicPropertyType = DtAnnotationPropertyTypes.IsItalic;
                this.m_isUnderlinePropertyType = DtAnnotationPropertyTypes.IsUnderline;
                this.m_isStrikeThroughPropertyType = DtAnnotationPropertyTypes.IsStrikethrough;
                this.m_textAlignmentType = DtAnnotationPropertyTypes.TextAlignment;
                this.m_lineHeightAlignmentType = DtAnnotationPropertyTypes.LineHeight;
            } else if (i_viewModelType == DtFontViewModelType.PopupFont) {
                this.m_isFontColorBrushPropertyType = DtAnnotationPropertyTypes.PopupFontColor;
                this.m_isBoldPropertyType = DtAnnotationPropertyTypes.IsPopupBold;
                this.m_isItalicPropertyType = DtAnnotationPropertyTypes.IsPopupItalic;
                this.m_isUnderlinePropertyType = DtAnnotationPropertyTypes.IsPopupUnderline;
                this.m_isStrikeThroughPropertyType = DtAnnotationPropertyTypes.IsPopupStrikethrough;
                this.m_textAlignmentType = DtAnnotationPropertyTypes.PopupTextAlignment;
                this.m_lineHeightAlignmentType = DtAnnotationPropertyTypes.PopupLineHeight;
            }
        }

        internal void SetFontProperty(CDtTextPropertySettings i_textPropertySettings, double i_lineHeight, TextAlignment? i_textAlignment) {
            try {
                CDtDefines.LOGGER.LogComment(15u, "START:{0}, {1}",
                    this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_textPropertySettings, i_lineHeight, i_textAlignment);

                // Inside the try, so an early return after disposal still clears
                // IsSettingProperties in the finally and logs END.
                if (m_disposing || m_disposed) {
                    return;
                }

                // While this is true, the selectable setters do not announce unchanged values
                // again; the finally clears it even if a setter throws.
                this.IsSettingProperties = true;

                // Stored even when null, and before any of the setters run.
                this.TextPropertySettings = i_textPropertySettings;

                if (this.TextPropertySettings != null) {
                    this.FontName = this.TextPropertySettings.MatchingFontName;
                    this.FontSize = this.TextPropertySettings.FontSize;
                    // These go through the public setters, so color and style flags still pass
                    // through SubstituteSettingPropertyData and SetAnnotationPropertyData while
                    // loading.
                    this.FontColorBrush = this.TextPropertySettings.FontColor;
                    this.IsBold = this.TextPropertySettings.IsBold;
                    this.IsItalic = this.TextPropertySettings.IsItalic;
                    this.IsUnderline = this.TextPropertySettings.IsUnderline;
                    this.IsStrikethrough = this.TextPropertySettings.IsStrikethrough;
                    this.IsBoldSelectable = this.TextPropertySettings.CanSettingBold;
                    this.IsItalicSelectable = this.TextPropertySettings.CanSettingItalic;
                } else {
                    // Without settings the result is no font name, size 0, black text, every style
                    // off, and neither bold nor italic selectable.
                    this.FontName = null;
                    this.FontSize = 0.0;
                    this.FontColorBrush = Brushes.Black;
                    this.IsBold = false;
                    this.IsItalic = false;
                    this.IsUnderline = false;
                    this.IsStrikethrough = false;
                    this.IsBoldSelectable = false;
                    this.IsItalicSelectable = false;
                }

                // The line height argument is applied whether or not settings were given.
                this.LineHeight = i_lineHeight;

                if (i_textAlignment != null) {
                    // Cleared before TextAlignment is set, so an alignment equal to the current
                    // one is not pushed again.
                    IsAlignmentMixed = false;
                    this.TextAlignment = i_textAlignment.Value;
                } else {
                    // A null alignment marks a mixed selection. TextAlignment keeps its old value,
                    // and the next assignment to it is pushed even if equal.
                    IsAlignmentMixed = true;
                }
            } finally {
                this.IsSettingProperties = false;

                CDtDefines.LOGGER.LogComment(15u, "END:{0}",
                    this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        protected override void Dispose(bool i_disposing) {
            // base.Dispose runs on each call until a disposing call has set m_disposed.
            if (m_disposed == false) {
                if (i_disposing) {
                    this.m_disposing = i_disposing;

                    m_brushComparer = null;

                    m_disposed = true;

                    this.m_disposing = false;
                }

                base.Dispose(i_disposing);
            }
        }
    }
}
