/*
 * A view model for one text block of a stamp in the stamp management dialog. Most text properties
 * read and write a private CDtTextPropertySettings object, while alignment, line spacing and the
 * three visibility flags live in fields of this class. Setters raise a change notification only
 * when the value differs. The internal Update methods copy groups of values and then raise one
 * notification under a group name. GetTextProperty hands out the settings object itself, and Clone
 * builds a new block by copying values across.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.FileControl;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    public class CDtStampBlockViewModel : CDtViewModelBase
    {
        /// <summary>
        /// Created in the constructor and replaced nowhere else, so every text property below reads
        /// and writes this one instance.
        /// </summary>
        private CDtTextPropertySettings m_textProperty;
        private DtTextStampAlignment _textAlignment;
        private double _lineSpacing;
        /// <summary>
        /// Vertical alignment starts Collapsed, while the other two visibility fields start at the
        /// enum default, Visible.
        /// </summary>
        private Visibility _verticalAlignVisibility = Visibility.Collapsed;
        private Visibility _horizontalAlignVisibility;
        private Visibility _lineSpacingVisibility;

        #region Text

        /// <summary>
        /// Forwards to the settings object and notifies only when the name actually differs.
        /// </summary>
        public string FontName
        {
            get { return m_textProperty.FontName; }
            set
            {
                if (m_textProperty.FontName != value)
                {
                    m_textProperty.FontName = value;
                    NotifyPropertyChanged("FontName");
                }
            }
        }

        public System.Windows.Media.FontFamily FontFamily
        {
            get { return m_textProperty.FontFamily; }
        }

        public Brush Foreground
        {
            get { return m_textProperty.FontColor; }
            // Only SolidColorBrush values are stored, so other brush types and null are ignored
            // without notice. After construction, a null colour therefore cannot be set again
            // through this setter. The comparison checks references, so a new brush of the same
            // colour still notifies.
            set
            {
                var foreground = value as SolidColorBrush;
                if (foreground != null)
                {
                    if (m_textProperty.FontColor != foreground)
                    {
                        m_textProperty.FontColor = foreground;
                        NotifyPropertyChanged("Foreground");
                    }
                }
            }
        }

        public FontStyle FontStyle
        {
            get { return m_textProperty.FontStyle; }
        }

        public FontWeight FontWeight
        {
            get { return m_textProperty.FontWeight; }
        }

        public double FontSize
        {
            get { return m_textProperty.FontSize; }
            set
            {
                if (m_textProperty.FontSize != value)
                {
                    m_textProperty.FontSize = value;
                    NotifyPropertyChanged("FontSize");
                }
            }
        }

        public FontStretch FontStretch
        {
            get { return m_textProperty.FontStretch; }
        }

        /// <summary>
        /// Built from the underline and strikethrough flags on each read, and raises no
        /// notification of its own.
        /// </summary>
        public StampTextDecorations TextDecorations
        {
            get
            {
                return CDtStampDialogUtility.GetStampTextDecorations(
                    m_textProperty.IsUnderline, m_textProperty.IsStrikethrough);
            }
        }

        public DtTextStampAlignment TextAlignment
        {
            get { return _textAlignment; }
            set
            {
                if (!_textAlignment.Equals(value))
                {
                    _textAlignment = value;
                    NotifyPropertyChanged("TextAlignment");
                }
            }
        }

        public double LineSpacing
        {
            get { return _lineSpacing; }
            set
            {
                // Equals is used because NaN != NaN is always true. With Equals, setting NaN while
                // NaN is already held counts as no change and raises no notification.
                if (!_lineSpacing.Equals(value))
                {
                    _lineSpacing = value;
                    NotifyPropertyChanged("LineSpacing");
                }
            }
        }

        public bool IsBold
        {
            get { return m_textProperty.IsBold; }
        }

        public bool IsItalic
        {
            get { return m_textProperty.IsItalic; }
        }

        public bool IsUnderline
        {
            get { return m_textProperty.IsUnderline; }
        }

        public bool IsStrikethrough
        {
            get { return m_textProperty.IsStrikethrough; }
        }

        public bool IsEnabledFontName
        {
            get { return m_textProperty.IsEnabledFontName; }
        }

        /// <summary>
        /// Unlike most setters here, this writes straight through and raises no notification.
        /// CanSettingItalic below works the same way.
        /// </summary>
        public bool CanSettingBold
        {
            get { return m_textProperty.CanSettingBold; }
            set
            {
                m_textProperty.CanSettingBold = value;
            } 
        }

        public bool CanSettingItalic
        {
            get { return m_textProperty.CanSettingItalic; }
            set
            {
                m_textProperty.CanSettingItalic = value;
            }
        }

        public Visibility HorizontalAlignVisibility
        {
            get { return _horizontalAlignVisibility; }
            set
            {
                if (!_horizontalAlignVisibility.Equals(value))
                {
                    _horizontalAlignVisibility = value;
                    NotifyPropertyChanged("HorizontalAlignVisibility");
                }

            }
        }

        public Visibility VerticalAlignVisibility
        {
            get { return _verticalAlignVisibility; }
            set
            {
                if (!_verticalAlignVisibility.Equals(value))
                {
                    _verticalAlignVisibility = value;
                    NotifyPropertyChanged("VerticalAlignVisibility");
                }

            }
        }

        public Visibility LineSpacingVisibility
        {
            get { return _lineSpacingVisibility; }
            set
            {
                if (!_lineSpacingVisibility.Equals(value))
                {
                    _lineSpacingVisibility = value;
                    NotifyPropertyChanged("LineSpacingVisibility");
                }

            }
        }

        #endregion

        /// <summary>
        /// Starts with a null colour, a font size of -1, NaN line spacing and Left alignment.
        /// LineSpacing goes from its field default of 0 to NaN, so it raises a notification during
        /// construction.
        /// </summary>
        internal CDtStampBlockViewModel()
        {
            var textPropertySettings = new CDtTextPropertySettings();
            // All later reads and writes go to the object returned by GetMultiSelectableClone, not
            // to the freshly built settings object.
            m_textProperty = textPropertySettings.GetMultiSelectableClone();
            m_textProperty.FontColor = null;
            m_textProperty.FontSize = -1;
            LineSpacing = Double.NaN;
            TextAlignment = DtTextStampAlignment.Left;
        }

        /// <summary>
        /// Copies the name, its enabled flag, the four style flags and both capability flags, but
        /// not colour or size. Raises "FontSettings", which is not the name of any property in this
        /// class, so a listener must handle that name itself.
        /// </summary>
        internal void UpdateFontSettings(CDtTextPropertySettings i_textProperty)
        {
            m_textProperty.FontName = i_textProperty.FontName;
            m_textProperty.IsEnabledFontName = i_textProperty.IsEnabledFontName;
            m_textProperty.IsItalic = i_textProperty.IsItalic;
            m_textProperty.IsBold = i_textProperty.IsBold;
            m_textProperty.IsUnderline = i_textProperty.IsUnderline;
            m_textProperty.IsStrikethrough = i_textProperty.IsStrikethrough;
            m_textProperty.CanSettingBold = i_textProperty.CanSettingBold;
            m_textProperty.CanSettingItalic = i_textProperty.CanSettingItalic;
            NotifyPropertyChanged("FontSettings");
        }

        /// <summary>
        /// Like UpdateFontSettings, but keeps this block's own style flags. They are read before
        /// the new name and capability flags are assigned and written back afterwards. So the flags
        /// are the same after the call as before, even if those assignments change them inside the
        /// settings object.
        /// </summary>
        internal void UpdateFontName(CDtTextPropertySettings i_textProperty)
        {
            bool isBoldChanged = m_textProperty.IsBold;
            bool isItalicChanged = m_textProperty.IsItalic;
            bool isUnderlineChanged = m_textProperty.IsUnderline;
            bool isStrikethroughChanged = m_textProperty.IsStrikethrough;

            m_textProperty.FontName = i_textProperty.FontName;
            m_textProperty.IsEnabledFontName = i_textProperty.IsEnabledFontName;
            m_textProperty.CanSettingBold = i_textProperty.CanSettingBold;
            m_textProperty.CanSettingItalic = i_textProperty.CanSettingItalic;
            m_textProperty.IsBold = isBoldChanged;
            m_textProperty.IsItalic = isItalicChanged;
            m_textProperty.IsUnderline = isUnderlineChanged;
            m_textProperty.IsStrikethrough = isStrikethroughChanged;

            NotifyPropertyChanged("FontSettings");
        }

        /// <summary>
        /// Sets all four style flags at once and announces them together as "FontStyles".
        /// </summary>
        internal void UpdateFontStyle(bool i_isBold, bool i_isItalic, bool i_isUnderline, bool i_isStrikethrough)
        {
            m_textProperty.IsBold = i_isBold;
            m_textProperty.IsItalic = i_isItalic;
            m_textProperty.IsUnderline = i_isUnderline;
            m_textProperty.IsStrikethrough = i_isStrikethrough;

            NotifyPropertyChanged("FontStyles");
        }

        /// <summary>
        /// Returns the live settings object rather than a copy, so changes the caller makes to it
        /// raise no notifications here.
        /// </summary>
        internal CDtTextPropertySettings GetTextProperty()
        {
            return m_textProperty;
        }

        internal CDtStampBlockViewModel Clone()
        {
            // The initializer runs through the public setters. Foreground is cloned so the two
            // blocks do not share one brush. When Foreground is null, the setter ignores the null
            // and the new block keeps its constructor colour of null.
            CDtStampBlockViewModel stampBlock = new CDtStampBlockViewModel
            {
                FontName = FontName,
                Foreground = (Foreground == null) ? (Brush) null : Foreground.CloneCurrentValue(),
                FontSize = FontSize,
                TextAlignment = TextAlignment,
                LineSpacing = LineSpacing,
            };
            // The style and enabled flags are read-only properties, so they are written straight
            // into the new block's settings object.
            stampBlock.m_textProperty.IsBold = IsBold;
            stampBlock.m_textProperty.IsItalic = IsItalic;
            stampBlock.m_textProperty.IsUnderline = IsUnderline;
            stampBlock.m_textProperty.IsStrikethrough = IsStrikethrough;
            stampBlock.m_textProperty.IsEnabledFontName = IsEnabledFontName;
            stampBlock.VerticalAlignVisibility = VerticalAlignVisibility;
            stampBlock.HorizontalAlignVisibility = HorizontalAlignVisibility;
            stampBlock.m_textProperty.CanSettingBold = CanSettingBold;
            stampBlock.m_textProperty.CanSettingItalic = CanSettingItalic;
            return stampBlock;
        }        
    }
}
