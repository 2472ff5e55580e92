/*
 * Holds the author and transparency shared by annotation property panels, loading them from
 * annotation settings and pushing transparency edits back. SetBaseProperty fills both values while
 * IsSettingProperties is true and remembers the transparency it loaded. FixColorTransparent later
 * commits the current transparency through SetAnnotationPropertyData and hands that remembered
 * value to SettleChanging. Each stored change of ColorTransparent also recomputes ColorOpacity,
 * the 0 to 1 value used for display.
 */
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using System;
using System.Globalization;
using System.Reflection;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel {
    internal class CDtBasePropertyViewModel : CDtAnnotationPropertyViewModelBase {
        private bool m_disposed;

        /// <summary>
        /// True only while a disposing Dispose call runs; SetBaseProperty returns early when this
        /// flag or m_disposed is set.
        /// </summary>
        private bool m_disposing;

        private string _author;
        /// <summary>
        ///     作者
        ///     Author.
        /// </summary>
        public string Author {
            get {
                return _author;
            }

            private set {
                // Compared with the current culture; null and a non-null string count as
                // different, so clearing the author still raises Author, while null to null raises
                // nothing.
                if (!string.Equals(_author, value, StringComparison.CurrentCulture)) {
                    _author = value;
                    this.NotifyPropertyChanged("Author");
                }
            }
        }

        /// <summary>
        ///     表示中の透明度
        ///     ColorTransparent.
        /// </summary>
        public int ColorTransparent {
            get { return _colorTransparent; }
            set {
                // When SubstituteSettingPropertyData returns true, the setter stops before
                // storing, so neither the field nor ColorOpacity changes and nothing is raised.
                if (SubstituteSettingPropertyData(value, DtAnnotationPropertyTypes.ColorTransparent)) {
                    return;
                }

                if (_colorTransparent != value) {
                    _colorTransparent = value;
                    // ColorOpacity is refreshed before ColorTransparent is announced, so listeners
                    // of either see matching values; for example, 30 gives 0.7.
                    ColorOpacity = getColorOpacity(_colorTransparent);
                    this.NotifyPropertyChanged("ColorTransparent");
                }
            }
        }

        private int _colorTransparent = 0;
        /// <summary>
        /// Transparency last loaded by SetBaseProperty, or int.MinValue when no settings were
        /// loaded; FixColorTransparent passes it to SettleChanging, and only SetBaseProperty
        /// changes it.
        /// </summary>
        private int m_previousColorTransparentFixedValue = int.MinValue;

        /// <summary>
        ///     表示用の透明度
        ///     Slider用のColorOpacity.
        /// </summary>
        public double ColorOpacity {
            get { return _colorOpacity; }
            // No equality check, so every assignment raises ColorOpacity.
            private set {
                _colorOpacity = value;
                NotifyPropertyChanged("ColorOpacity");
            }
        }

        /// <summary>
        /// 1.0 matches getColorOpacity(0), the initial transparency.
        /// </summary>
        private double _colorOpacity = 1.0;

        internal CDtBasePropertyViewModel(CDtAnnotationStatusViewModel i_statusViewModel)
            : base(i_statusViewModel) { }

        internal void SetBaseProperty(CDtAbstractAnnotationSettings i_annotationSettings) {
            try {
                CDtDefines.LOGGER.LogComment(15u,
                    "START:{0}, {1}", this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    string.Format(CultureInfo.InvariantCulture, "i_annotationSettings: {0}", i_annotationSettings));

                // The check is inside the try, so even this early return runs the finally that
                // clears IsSettingProperties and logs END.
                if (m_disposing || m_disposed) {
                    return;
                }

                this.IsSettingProperties = true;

                if (i_annotationSettings != null) {
                    this.Author = i_annotationSettings.Author;

                    this.ColorTransparent = i_annotationSettings.ColorTransparent;
                    // Reads the property back rather than the settings value, so it records what
                    // the setter actually kept.
                    m_previousColorTransparentFixedValue = this.ColorTransparent;
                } else {
                    this.Author = null;
                    this.ColorTransparent = 0;
                    m_previousColorTransparentFixedValue = int.MinValue;
                }
            } finally {
                this.IsSettingProperties = false;

                CDtDefines.LOGGER.LogComment(15u, "END:{0}", this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        internal void FixColorTransparent(MethodBase i_callerMethod) {
            var setResult = this.SetAnnotationPropertyData(this.ColorTransparent, DtAnnotationPropertyTypes.ColorTransparent);
            CDtDefines.LOGGER.LogComment(15u, "SetAnnotationPropertyData() has called(ColorTransparent={0}) at {1}",
                        this.ColorTransparent, i_callerMethod.DeclaringType.Name + "." + i_callerMethod.Name);

            if (setResult != null) {
                // The callback goes through the ColorTransparent setter rather than the field, so
                // the substitute check and the ColorOpacity update run again; the last loaded
                // value is passed alongside.
                setResult.SettleChanging(a => { this.ColorTransparent = a; }, m_previousColorTransparentFixedValue);
            }
        }

        protected override void Dispose(bool i_disposing) {
            if (m_disposed == false) {
                if (i_disposing) {
                    this.m_disposing = i_disposing;

                    m_disposed = true;

                    this.m_disposing = false;
                }

                // Runs on each call until a disposing call has set m_disposed; after that, calls
                // do nothing.
                base.Dispose(i_disposing);
            }
        }

        private static double getColorOpacity(int i_colorTransparent) {
            // Subtraction is done in int and division in decimal, then the result is converted: 30
            // gives 70 / 100 = 0.7, 0 gives 1.0 and 100 gives 0.
            return Convert.ToDouble((100 - i_colorTransparent) / 100M);
        }
    }
}
