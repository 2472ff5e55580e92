using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.Common.FontManager;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon{
    /// <summary>Object having the text fields of CDtTextAnnotation</summary>
    /// @SPEC_LINK AnnotationDRD_DtTextAnnotation.xls#DtTextAnnotation
    public class CDtTextPropertySettings
    {
        /// <summary>Current font selection</summary>
        private Typeface m_fontTypeface = null;
        /// <summary>Current Culture</summary>
        private CultureInfo m_currentCulture = null;
        /// <summary>With or without multiple selection</summary>
        private bool m_isMultiSelectable = false;
        /// <summary>Selected FontName</summary>
        private string _fontName = null;
        /// <summary>Selected FontFamily</summary>
        private FontFamily _fontFamily = null;
        /// <summary>Selected MatchingFontName</summary>
        private string _matchingFontName = null;
        /// <summary>Invariant culture FontName of the selected font</summary>
        private string _invariantFontName = null;
        /// <summary>FontSize (point expression) </summary>
        private double _fontSize = 12;
        /// <summary>Whether the user can select the font name to perform the setting of &lt;bold&gt;. (Use multiple selection)</summary>
        private bool _canSettingBold = false;
        /// <summary>Whether the user can select the font name to perform the setting of &lt;italic&gt;. (Use multiple selection)</summary>
        private bool _canSettingItalic = false;
        /// <summary>n selected fonts, whether even if the thickness of the font to the specified "bold"(Use multiple selection)</summary>
        private bool _isBold = false;
        /// <summary>n selected fonts, whether set to "italics" any of (use multiple selection)</summary>
        private bool _isItalic = false;
        /// <summary>Does it specify the shock of the selected font(Use multiple selection)</summary>
        private bool _isUnderline = false;
        /// <summary>Does it specify the Strok of the selected font(Use multiple selection)</summary>
        private bool _isStrikethrough = false;
        /// <summary>Presence or absence of the character color specification(Use multiple selection)</summary>
        private SolidColorBrush _fontColor = null;

        /// <summary>
        /// Gets or sets IsEnabledFontName.
        /// If false,the getter of FontName, MatchingFontName, FontFamily are return null.
        /// </summary>
        public bool IsEnabledFontName{ get; set;}

        /// <summary>The name of the current selected matching font-name</summary>
        public string MatchingFontName
        {
            get
            {
                // Only the returned value is gated. The stored names stay and come back once the
                // flag is true again. The FontFamily getter has no such check.
                if( !this.IsEnabledFontName ){
                    return null;
                }
                return _matchingFontName;
            }
        }

        /// <summary>The name of the current selected font-name</summary>
        public string FontName
        {
            get
            {
                if( !this.IsEnabledFontName ){
                    return null;
                }
                return _fontName;
            }
            set
            {
                //Get font matching data if String value is set in FontName
                Selnevel.elroVo.Common.FontManager.CDtFontMatchingData fontMatchingData = null;
                if( Selnevel.elroVo.Common.FontManager.CDtFontManager.IsInitialized() ){
                    string fontName = value;
                    if( !string.IsNullOrEmpty( fontName ) ){
                        try{
                            fontMatchingData = Selnevel.elroVo.Common.FontManager.CDtFontManager.GetMatchingData( fontName );
                        }catch( Selnevel.elroVo.Common.FontManager.CDtInvalidFontException ){
                        }
                    }
                }

                // This is null when the manager is not ready, the name is null or empty, or the
                // font is unknown. The whole selection then falls back to the default font.
                if( fontMatchingData != null ){
                    _matchingFontName = fontMatchingData.CurrentCultureFontName;

                    // The invariant culture is never used to pick the display name. The system
                    // font-name culture stands in for it, as in the CultureInfo setter and
                    // SetWpfTypeFace.
                    CultureInfo fontNameCulture = m_currentCulture;
                    if( CultureInfo.InvariantCulture.Equals( fontNameCulture )){
                        fontNameCulture = Selnevel.elroVo.Common.FontManager.CDtFontManager.GetFontNameCulture( DtFontNameCultureTypes.MatchingCulture );
                    }
                    _fontName = fontMatchingData.GetFontName( fontNameCulture );

                    // This is reset first so that a font whose matching data has no typefaces ends
                    // with an empty family instead of the previous font's family.
                    _fontFamily = new FontFamily();
                    _invariantFontName = fontMatchingData.InvariantCultureFontName;
                    if( 0 < fontMatchingData.Typefaces.Count ){
                        _fontFamily = fontMatchingData.Typefaces[0].FontFamily;
                    }

                    // In multi-select mode the bold and italic availability stays as the caller
                    // set it, rather than being taken from this one font.
                    if( !m_isMultiSelectable ){
                        _canSettingBold = fontMatchingData.IsBoldSelectable;
                        _canSettingItalic = fontMatchingData.IsItalicSelectable;
                    }

                    // This clears the cached typeface so the next weight, style or bold read
                    // resolves a face of the new font with the stored bold and italic flags.
                    m_fontTypeface = null;
                }else{
                    this.initializeFontSelection();
                }
            }
        }

        /// <summary>The current selected font family(matching font-name)</summary>
        public FontFamily FontFamily{
            get{
                return _fontFamily;
            }
        }

        /// <summary>Font size (Point)</summary>
        /// @SPEC_LINK AnnotationDRD_DtTextAnnotation.xls#DtTextAnnotation
        public double FontSize{
            get{
                return _fontSize;
            }
            set{
                _fontSize = value;
            }
        }

        /// <summary>Selected font, whether bold can be set (used when multiple selection is former)</summary>
        public bool CanSettingBold
        {
            get{
                return _canSettingBold;
            }
            set{
                _canSettingBold = value;
            }
        }

        /// <summary>Selected font, whether Italic can be set (used when multiple selection is former)</summary>
        public bool CanSettingItalic
        {
            get{
                return _canSettingItalic;
            }
            set{
                _canSettingItalic = value;
            }
        }


        /// <summary>Whether the specified font selected by the setting is bold</summary>
        /// <remarks>
        /// When you add multiple selection of, If it is set to "true" ,if there is a font "bold",
        /// suggesting that we can do the setting of "bold"
        /// When you set as "false" ,suggesting that all fonts indicate "non-Bold"
        /// </remarks>
        /// @SPEC_LINK AnnotationDRD_DtTextAnnotation.xls#DtTextAnnotation
        public bool IsBold
        {
            get{
                // In multi-select mode the stored flag is returned as is, with no availability
                // check or font lookup.
                if( m_isMultiSelectable ){
                    return _isBold;
                }

                //Exit if you cannot select Bold
                if( !CanSettingBold ){
                    return false;
                }

                // Without the font manager no face can be resolved, so the stored flag is
                // returned.
                if( !Selnevel.elroVo.Common.FontManager.CDtFontManager.IsInitialized() ){
                    return _isBold;
                }

                // The result is taken from the weight of the face that resolves, not from _isBold.
                Typeface typeface = getCurrentTypeface();
                return Selnevel.elroVo.Common.FontManager.CDtFontManager.IsBold( typeface, typeface.Weight );
            }
            set{
                _isBold = value;
                // This drops the cached face so weight and style are resolved again with the new
                // flag.
                m_fontTypeface = null;
            }
        }

        /// <summary>The thickness of the font currently selected</summary>
        public FontWeight FontWeight
        {
            get{
                Typeface typeface = getCurrentTypeface();
                return typeface.Weight;
            }

            set{
                //IF value is Normal or under, Set IsBold value for 
                FontWeight normalWeight = this.WeightNormal;
                // The threshold is this font's own normal weight, not FontWeights.Normal. With a
                // normal face of 400, SemiBold (600) sets bold and Normal (400) clears it. With a
                // normal face of 300, passing Normal (400) already counts as bold.
                if( value <= normalWeight ){
                    _isBold = false;
                }else{
                    _isBold = true;
                }
                m_fontTypeface = null;
            }
        }

        /// <summary>The standard thickness of the font currently selected</summary>
        public FontWeight WeightNormal
        {
            get{
                FontWeight weightNormal = FontWeights.Normal;
                // FontWeights.Normal is kept when the manager is not ready, no font is selected or
                // the lookup throws.
                if( Selnevel.elroVo.Common.FontManager.CDtFontManager.IsInitialized() && (!string.IsNullOrEmpty( _invariantFontName )) ){
                    try{
                        // The lookup uses the current italic flag so the weight belongs to the
                        // face with the matching style.
                        weightNormal = Selnevel.elroVo.Common.FontManager.CDtFontManager.GetTypeface( _invariantFontName, _isItalic, false ).Weight;
                    }catch( Selnevel.elroVo.Common.FontManager.CDtInvalidFontException ){
                    }
                }
                return weightNormal;
            }
        }

        /// <summary>The thickness of the font currently selected bold</summary>
        public FontWeight WeightBold
        {
            get{
                FontWeight weightNormal = FontWeights.Bold;
                if( Selnevel.elroVo.Common.FontManager.CDtFontManager.IsInitialized() && (!string.IsNullOrEmpty( _invariantFontName )) ){
                    try{
                        weightNormal = Selnevel.elroVo.Common.FontManager.CDtFontManager.GetTypeface( _invariantFontName, _isItalic, true ).Weight;
                    }catch( Selnevel.elroVo.Common.FontManager.CDtInvalidFontException ){
                    }
                }
                return weightNormal;
            }
        }

        /// <summary>Whether the specified font selected by the setting is "italic"</summary>
        /// <remarks>
        /// When you add multiple selection of, If it is set to "true" ,if there is a font "Italic",
        /// suggesting that we can do the setting of "Italic"
        /// When you set as The "false" ,suggesting that all fonts indicate "no italic"
        /// </remarks>
        /// @SPEC_LINK AnnotationDRD_DtTextAnnotation.xls#DtTextAnnotation
        public bool IsItalic
        {
            get{
                if( m_isMultiSelectable ){
                    return _isItalic;
                }

                //Exit if you cannot select Italic
                if( !CanSettingItalic ){
                    return false;
                }

                if( !Selnevel.elroVo.Common.FontManager.CDtFontManager.IsInitialized() ){
                    return _isItalic;
                }

                // The result is taken from the style of the face that resolves, not from
                // _isItalic.
                Typeface typeface = getCurrentTypeface();
                return Selnevel.elroVo.Common.FontManager.CDtFontManager.IsItalic( typeface, typeface.Style );
            }
            set{
                _isItalic = value;
                // This drops the cached face so weight and style are resolved again with the new
                // flag.
                m_fontTypeface = null;
            }
        }

        /// <summary>The style of the font currently selected</summary>
        public FontStyle FontStyle
        {
            get{
                Typeface typeface = getCurrentTypeface();
                return typeface.Style;
            }

            set{
                //IF value is Normal or under, Set IsItalic value for 
                this._isItalic = !StyleNormal.Equals( value );
                this.m_fontTypeface = null;
            }
        }


        /// <summary>The standard style of the font currently selected</summary>
        public FontStyle StyleNormal
        {
            get{
                FontStyle styleNormal = FontStyles.Normal;
                if( Selnevel.elroVo.Common.FontManager.CDtFontManager.IsInitialized() && (!string.IsNullOrEmpty( this._invariantFontName )) ){
                    try{
                        // The lookup uses the current bold flag so the style comes from the face
                        // with the matching weight.
                        styleNormal = Selnevel.elroVo.Common.FontManager.CDtFontManager.GetTypeface( this._invariantFontName, false, this._isBold ).Style;
                    }catch( Selnevel.elroVo.Common.FontManager.CDtInvalidFontException ){
                    }
                }
                return styleNormal;
            }
        }

        /// <summary>The italic-style of the font currently selected</summary>
        public FontStyle StyleItalic
        {
            get{
                FontStyle styleItalic = FontStyles.Italic;
                if( Selnevel.elroVo.Common.FontManager.CDtFontManager.IsInitialized() && (!string.IsNullOrEmpty(this._invariantFontName)) ){
                    try{
                        styleItalic = Selnevel.elroVo.Common.FontManager.CDtFontManager.GetTypeface( this._invariantFontName, true, this._isBold ).Style;
                    }catch( Selnevel.elroVo.Common.FontManager.CDtInvalidFontException ){
                    }
                }
                return styleItalic;
            }
        }


        /// <summary>Specifies whether the font underline multiple selected</summary>
        /// @SPEC_LINK AnnotationDRD_DtTextAnnotation.xls#DtTextAnnotation
        public bool IsUnderline
        {
            get{
                return _isUnderline;
            }
            set{
                _isUnderline = value;
            }
        }

        /// <summary>Specifies whether the font o more strikethrough selection</summary>
        /// @SPEC_LINK AnnotationDRD_DtTextAnnotation.xls#DtTextAnnotation
        public bool IsStrikethrough
        {
            get{
                return _isStrikethrough;
            }
            set{
                _isStrikethrough = value;
            }
        }

        /// <summary>Specified selected TextDecorationsCollection</summary>
        public TextDecorationCollection TextDecoration
        {
            get
            {
                // A new collection is built on every read, underline first. Adding to it does not
                // change IsUnderline or IsStrikethrough.
                TextDecorationCollection textDecoration = new TextDecorationCollection();
                if( this.IsUnderline ){
                    textDecoration.Add( TextDecorations.Underline );
                }
                if( this.IsStrikethrough ){
                    textDecoration.Add( TextDecorations.Strikethrough );
                }
                return textDecoration;
            }
        }

        /// <summary>Specified selected FontStretch</summary>
        public FontStretch FontStretch
        {
            get{
                Typeface typeface = this.getCurrentTypeface();
                return typeface.Stretch;
            }
        }

        /// <summary>The font color</summary>
        /// @SPEC_LINK AnnotationDRD_DtTextAnnotation.xls#DtTextAnnotation
        public SolidColorBrush FontColor{
            get{
                return _fontColor;
            }
            set{
                _fontColor = value;
            }
        }

        /// <summary>
        /// Gets or sets CultureInfo of FontName.
        /// Sets default value as current default culture if initialized.
        /// Value CAN NOT be NULL.
        /// </summary>
        public CultureInfo CultureInfo
        {
            get{
                return m_currentCulture;
            }

            set{
                // A null value is ignored and the previous culture is kept.
                if( value != null ){
                    m_currentCulture = value;
                    // Only the display name is re-resolved, while the matching and invariant names
                    // stay. An empty name left by a reset stays empty.
                    if( Selnevel.elroVo.Common.FontManager.CDtFontManager.IsInitialized() && (!string.IsNullOrEmpty( _fontName )) ){
                        //Get font-name of specified culture
                        //When the desired display font creation,in order to resolve the conversion to invariant culture on only "system" culture
                        CultureInfo displayFontNameCulture = m_currentCulture;
                        if( CultureInfo.InvariantCulture.Equals( displayFontNameCulture )){
                            displayFontNameCulture = Selnevel.elroVo.Common.FontManager.CDtFontManager.GetFontNameCulture( DtFontNameCultureTypes.MatchingCulture );
                        }
                        _fontName = Selnevel.elroVo.Common.FontManager.CDtFontManager.GetSpecifiedCultureFontName( _fontName, displayFontNameCulture );
                    }
                }
            }
        }

        /// <summary>
        /// Default constructor.
        /// Culture will be set as culture of FontManager if initialised.
        /// </summary>
        /// @SPEC_LINK AnnotationDRD_DtTextColorProperty.xls
        public CDtTextPropertySettings()
	    {
            // The display font-name culture is the default. GetFontNameMatchingCulture returns the
            // same culture.
            m_currentCulture = Selnevel.elroVo.Common.FontManager.CDtFontManager.GetFontNameCulture( DtFontNameCultureTypes.CurrentUICulture );
            this.FontColor = new SolidColorBrush( Colors.Black );
            this.FontSize = 12;
            this.IsStrikethrough = false;
            this.IsUnderline = false;

            this.IsEnabledFontName = true;
            this.m_isMultiSelectable = false;

            // This starts from the fallback typeface and empty names, so an instance created
            // without a font name has no font selected.
            this.initializeFontSelection();

            //Only use in document server app. But there has a possibility the app has not used this class.
            if( !Selnevel.elroVo.Common.FontManager.CDtFontManager.IsInitialized() &&
                !s_isRestrictFontMatchingTableCreateFirst){
                    Selnevel.elroVo.Common.FontManager.CDtFontManager.Initialize();
            }
	    }

        /// <summary>
        /// Constructor for initialized specified font name.
        /// Culture will be set as culture of FontManager if initialised.
        ///  </summary>
        /// <param name="i_win32FontName">Win32 name of font.</param>
        [SuppressMessage("Microsoft.Design","CA1026:DefaultParametersShouldNotBeUsed")]
        public CDtTextPropertySettings( string i_win32FontName ) : this()
	    {
            // this() has already run, so the font manager may be initialized by the time the name
            // is looked up.
            this.FontName = i_win32FontName;
	    }

        /// <summary>
        /// Constructor for initialized specified font name and culture.
        /// </summary>
        /// <param name="i_win32FontName">Win32 name of font.</param>
        /// <param name="i_culture">culture of font name</param>
        [SuppressMessage("Microsoft.Design","CA1026:DefaultParametersShouldNotBeUsed")]
	    public CDtTextPropertySettings( string i_win32FontName, CultureInfo i_culture ) : this()
	    {
            // This is set before FontName so the display name is resolved in this culture. It is
            // assigned directly, so the null check of the CultureInfo setter does not apply.
            m_currentCulture = i_culture;
            this.FontName = i_win32FontName;
	    }


        /// <summary>
        /// Clones DT text property settings.
        /// </summary>
        /// <returns>Clone of this instance.</returns>
        public CDtTextPropertySettings Clone()
        {
            // The default constructor runs first and may initialize the font manager. Every field
            // it set is then overwritten.
            CDtTextPropertySettings textSetting = new CDtTextPropertySettings();

            textSetting.IsEnabledFontName = this.IsEnabledFontName;

            textSetting.m_currentCulture        = m_currentCulture;
            textSetting._fontName               = _fontName;
            textSetting._matchingFontName       = _matchingFontName;
            textSetting._invariantFontName      = _invariantFontName;
            // The FontFamily instance is shared with the source; only the brush is copied.
            textSetting._fontFamily             = _fontFamily;
            textSetting._fontSize               = _fontSize;
            // The cache is left empty so the clone resolves its own face on first use. A face set
            // by SetWpfTypeFace is therefore not carried over.
            textSetting.m_fontTypeface          = null;
            textSetting._isItalic               = _isItalic;
            textSetting._canSettingItalic        = _canSettingItalic;
            textSetting._isBold                 = _isBold;
            textSetting._canSettingBold         = _canSettingBold;
            textSetting._isStrikethrough        = _isStrikethrough;
            textSetting._isUnderline            = _isUnderline;
            textSetting.m_isMultiSelectable      = m_isMultiSelectable;

            // CloneCurrentValue gives the clone its own brush, so changing one colour leaves the
            // other as it was.
            if( this._fontColor != null ){
                textSetting._fontColor = this._fontColor.CloneCurrentValue();
            }else{
                textSetting._fontColor = null;
            }

            return textSetting;
        }

        /// <summary>
        /// Gets multi selectable clone.
        /// Used to property area displaying when selected multiple text annotation.
        /// </summary>
        public CDtTextPropertySettings GetMultiSelectableClone()
        {
            // IsEnabledFontName is not copied, so the clone keeps true from the constructor.
            CDtTextPropertySettings textSetting = new CDtTextPropertySettings();

            //Copy data
            textSetting.m_currentCulture        = this.m_currentCulture;
            textSetting._fontName               = this._fontName;
            textSetting._matchingFontName       = this._matchingFontName;
            textSetting._invariantFontName      = this._invariantFontName;
            textSetting._fontFamily             = this._fontFamily;
            textSetting._fontSize               = this._fontSize;
            textSetting.m_fontTypeface          = null;
            textSetting._isItalic               = this._isItalic;
            textSetting._canSettingItalic       = this._canSettingItalic;
            textSetting._isBold                 = this._isBold;
            textSetting._canSettingBold         = this._canSettingBold;
            textSetting._isStrikethrough        = this._isStrikethrough;
            textSetting._isUnderline            = this._isUnderline;

            //Set IsMultiSelectable as True.
            textSetting.m_isMultiSelectable      = true;

            //new instance of brush
            if( this._fontColor != null ){
                textSetting._fontColor = this._fontColor.CloneCurrentValue();
            }else{
                textSetting._fontColor = null;
            }
            return textSetting;
        }

        /// <summary>
        /// Checks there has collision with ASCII characters.
        /// When true, the PDF text value MUST be written as HEX.
        /// </summary>
        /// <returns>True if the invariant font name collides.</returns>
        public bool CheckCollisionFontName()
        {
            // This stays false when the manager is not ready, no font is selected or the name is
            // unknown.
            bool status = false;
            try{
                if( Selnevel.elroVo.Common.FontManager.CDtFontManager.IsInitialized() ){
                    if( !string.IsNullOrEmpty( this._matchingFontName ) ){
                        status = Selnevel.elroVo.Common.FontManager.CDtFontManager.CheckInvariantCultureFontNameCollision(
                                    Selnevel.elroVo.Common.FontManager.CDtFontManager.GetInvariantCultureFontName( this._matchingFontName ) );
                    }
                }
            }catch( Selnevel.elroVo.Common.FontManager.CDtInvalidFontException ){
            }
            return status;
        }

        /// <summary>Set the font typeface. When specifying a font that is not deployed, use the default font.</summary>
        /// <param name="i_typeface">Specify the Typeface object</param>
        public void SetWpfTypeFace( Typeface i_typeface)
        {
            bool status = false;
            CDtFontMatchingData fontMatchingData = null;
            // A null typeface, an uninitialized manager or an unknown font all end in a reset to
            // the default font.
            if( Selnevel.elroVo.Common.FontManager.CDtFontManager.IsInitialized() && (i_typeface != null) ){
                try{
                    fontMatchingData = Selnevel.elroVo.Common.FontManager.CDtFontManager.GetMatchingData( i_typeface );
                }catch( Selnevel.elroVo.Common.FontManager.CDtInvalidFontException ){
                }

            }

            if( i_typeface != null && fontMatchingData != null ){
                _matchingFontName = fontMatchingData.CurrentCultureFontName;
                _invariantFontName = fontMatchingData.InvariantCultureFontName;

                CultureInfo fontNameCulture = m_currentCulture;
                if( CultureInfo.InvariantCulture.Equals( fontNameCulture )){
                    fontNameCulture = Selnevel.elroVo.Common.FontManager.CDtFontManager.GetFontNameCulture( DtFontNameCultureTypes.MatchingCulture );
                }
                _fontName = fontMatchingData.GetFontName( fontNameCulture );

                if( 0 < fontMatchingData.Typefaces.Count ){
                    _fontFamily = fontMatchingData.Typefaces[0].FontFamily;
                }

                if( !m_isMultiSelectable ){
                    _canSettingBold = fontMatchingData.IsBoldSelectable;
                    _canSettingItalic = fontMatchingData.IsItalicSelectable;
                }

                // The typeface is cached from the given style and weight, but _isBold and
                // _isItalic are not changed. The next IsBold, IsItalic, FontWeight, FontStyle or
                // FontName set drops this face, and the face is then rebuilt from those flags.
                m_fontTypeface = fontMatchingData.GetTypeface( i_typeface.Style, i_typeface.Weight );

                status = true;
            }

            if( !status ){
                this.initializeFontSelection();
            }
        }

        /// <summary>Set the TextDecoratoins at the time of TextAnnotation value update</summary>
        /// <param name="i_textDecoration">Specify the TextDecorationCollection object</param>
        public void SetTextDecorationCollection( TextDecorationCollection i_textDecoration)
        {
            // Both flags are cleared first, so a null or empty collection removes both
            // decorations.
            IsUnderline = false;
            IsStrikethrough = false;
            if( i_textDecoration != null ){
                // With one entry, only the Underline and Strikethrough locations count. An
                // Overline or Baseline entry sets nothing.
                if( (i_textDecoration.Count == 1) ){
                    switch( i_textDecoration[0].Location ){
                    case TextDecorationLocation.Underline:
                        IsUnderline = true;
                        break;
                    case TextDecorationLocation.Strikethrough:
                        IsStrikethrough = true;
                        break;
                    }
                }else if( i_textDecoration.Count == 2 ){
                    IsUnderline = true;
                    IsStrikethrough = true;
                }
            }
        }

        /// <summary>
        /// Creates string format of this instance.
        /// </summary>
        /// <returns>String format of this instance.</returns>
        public override String ToString()
        {
            // This reads the getters, so it can query the font manager and build a typeface. The
            // text starts with "; ".
            return new StringBuilder()
                                .Append( "; CultureInfo:" ).Append( m_currentCulture )
                                .Append( "; MatchingFontName:" ).Append( this.MatchingFontName )
                                .Append( "; IsEnabledFontName:" ).Append( this.IsEnabledFontName )
                                .Append( "; FontName:" ).Append( this.FontName )
                                .Append( "; FontFamily:" ).Append( this.FontFamily )
                                .Append( "; FontSize:" ).Append( this.FontSize )
                                .Append( "; CanSettingBold:" ).Append( this.CanSettingBold )
                                .Append( "; IsBold:" ).Append( this.IsBold )
                                .Append( "; FontWeight:" ).Append( this.FontWeight )
                                .Append( "; WeightNormal:" ).Append( this.WeightNormal )
                                .Append( "; WeightBold:" ).Append( this.WeightBold )
                                .Append( "; CanSettingItalic:" ).Append( this.CanSettingItalic )
                                .Append( "; IsItalic:" ).Append( this.IsItalic )
                                .Append( "; FontStyle:" ).Append( this.FontStyle )
                                .Append( "; StyleNormal:" ).Append( this.StyleNormal )
                                .Append( "; StyleItalic:" ).Append( this.StyleItalic )
                                .Append( "; IsUnderline:" ).Append( this.IsUnderline )
                                .Append( "; IsStrikethrough:" ).Append( this.IsStrikethrough )
                                .Append( "; TextDecoration:" ).Append( this.TextDecoration )
                                .Append( "; FontStretch:" ).Append( this.FontStretch )
                                .Append( "; FontColor:" ).Append( FontColor )
                                .ToString();
        }

        /// <summary>Get the property value</summary>
        /// <param name="i_property">Property which you want to get</param>
        /// <returns>Object of value</returns>
        public virtual object GetPropertyValue( AnnotationPropertyType i_property)
        {
            object ret = null;
            // Property types not listed here return null.
            switch( i_property )
            {
            case AnnotationPropertyType.FontName:
                ret = FontName;
                break;
            case AnnotationPropertyType.FontSize:
                ret = FontSize;
                break;
            case AnnotationPropertyType.Bold:
                ret = IsBold;
                break;
            case AnnotationPropertyType.Italic:
                ret = IsItalic;
                break;
            case AnnotationPropertyType.Underline:
                ret = IsUnderline;
                break;
            case AnnotationPropertyType.Strikethrough:
                ret = IsStrikethrough;
                break;
            case AnnotationPropertyType.FontColor:
                ret = FontColor;
                break;
            }
            return ret;
        }

        #region Internal functions

        /// <summary>
        /// Initializes the font selection.
        /// When cleaning up the font, is called from SetWpfTypeFace or the setter of FontName.
        /// When the font is not assigned in the document / Annotation, use this function as default.
        /// </summary>
        private void initializeFontSelection()
        {
            //If there is no available font at all, 'Global User Interface' will be set as all value.
            m_fontTypeface = new Typeface( "Global User Interface" );
            // The names become empty strings, not null, so FontName reads an empty string while
            // enabled. The typeface cache is already filled, so no lookup follows.
            _fontFamily = new FontFamily();
            _fontName = string.Empty;
            _matchingFontName = string.Empty;
            _invariantFontName = string.Empty;

            // In multi-select mode the caller's bold and italic availability is kept.
            if( !m_isMultiSelectable ){
                _canSettingBold = false;
                _canSettingItalic = false;
            }
        }

        /// <summary> Gets the current font Typeface</summary>
        /// <remarks>
        /// This function is used in the following getter。
        /// -FontWeight （ not set,m_fontTypeface is used.）
        /// -FontStyle （ not set,m_fontTypeface  is used.）
        /// Bold and Italic can set multitype fonts.
        /// </remarks>
        /// <returns>Get the current font Typeface</returns>
        private Typeface getCurrentTypeface()
        {
            Typeface ret = null;
            // The lookup runs only after a setter has cleared the cache. initializeFontSelection
            // always fills the cache, so no lookup follows a reset.
            if( m_fontTypeface == null ){
                CDtFontMatchingData fontMatchingData = null;
                if( Selnevel.elroVo.Common.FontManager.CDtFontManager.IsInitialized() && (!string.IsNullOrEmpty( _matchingFontName )) ){
                    try{
                        fontMatchingData = Selnevel.elroVo.Common.FontManager.CDtFontManager.GetMatchingData( _matchingFontName );
                    }catch( Selnevel.elroVo.Common.FontManager.CDtInvalidFontException ){
                    }
                }

                if( fontMatchingData != null ){
                    // The result is cached for later calls. It is null when the font has no face
                    // for this italic and bold pair.
                    m_fontTypeface = fontMatchingData.GetTypeface( _isItalic, _isBold );
                    if( m_fontTypeface == null ){    //While there is no reverse font, if you do not hope to perform the setting, it will intentionally occur)
                        if( 0 < fontMatchingData.Typefaces.Count ){
                            ret = fontMatchingData.Typefaces[0];
                        }
                    }
                }
            }
            if( ret == null ){
                ret = m_fontTypeface;
            }

            if( m_fontTypeface == null ){
                //If there is no available font at all, 'Global User Interface' will be set.
                ret = new Typeface( "Global User Interface" );
            }
            
            return ret;
        }

        /// <summary>
        /// Disables to initialize font manager by default.
        /// </summary>
        /// <seealso cref="CreateFontMatchingTable()"/>
        /// <seealso cref="CreateFontMatchingTable(StringCollection i_supportFontCollection)"/>
        public static void RestrictFontMatchingTableCreateFirst()
        {
            // This only affects the default constructor's automatic initialization, and
            // CreateFontMatchingTable still initializes. Nothing in this class resets the flag.
            s_isRestrictFontMatchingTableCreateFirst = true;
        }

        /// <summary>
        /// Creates font manager matching table.
        /// If font manager is unavailable, initializes all local fonts found in the font directory.
        /// Otherwise, do nothing.
        /// </summary>
        /// <seealso cref="RestrictFontMatchingTableCreateFirst"/>
        /// <seealso cref="CreateFontMatchingTable(StringCollection i_supportFontCollection)"/>
        public static void CreateFontMatchingTable()
        {
            // This does nothing once initialized, so a later call cannot change the loaded font
            // set.
            if( !CDtFontManager.IsInitialized() ){
                Selnevel.elroVo.Common.FontManager.CDtFontManager.Initialize();
            }
        }

        /// <summary>
        /// Creates font manager matching table with specified font collection.
        /// Initialises specified font files only, to improve performance.
        /// If font manager is unavailable, initializes all local fonts found in the font directory.
        /// Otherwise, do nothing.
        /// </summary>
        /// <seealso cref="RestrictFontMatchingTableCreateFirst"/>
        /// <seealso cref="CreateFontMatchingTable()"/>
        public static void CreateFontMatchingTable( StringCollection i_supportFontCollection )
        {
            if( i_supportFontCollection == null ){
                var e = new ArgumentNullException( "i_supportFontCollection" );
                // The error is logged before it is thrown.
                CDtDefines.LOGGER.LogError( "{0}", e.Message );
                throw e;
            }

            if( !Selnevel.elroVo.Common.FontManager.CDtFontManager.IsInitialized() ){
                IList<string> supportJpFonts = new List<string>();
                foreach( string jpFontName in i_supportFontCollection ){
                    // Names starting with "@" are skipped, so "@X" is dropped while "X" is loaded.
                    if( !jpFontName.StartsWith( "@", StringComparison.CurrentCulture ) ){
                        supportJpFonts.Add( jpFontName );
                    }
                }
                // Only the listed fonts are loaded. A name outside the list then finds no matching
                // data, and FontName falls back to the default font.
                Selnevel.elroVo.Common.FontManager.CDtFontManager.Initialize( supportJpFonts );
            }
        }

        /// <summary>
        /// Gets matched win32 font names.
        /// </summary>
        /// <remarks>
        /// <list type="bullet">
        /// <item>1.Gets collection of all horizontal font name available.</item>
        /// </list>
        /// </remarks>
        /// <returns>Collection of fonts available.</returns>
        public static StringCollection GetMatchedWin32FontNames()
        {
            // Horizontal only, so the list holds no "@" vertical names.
            return GetMatchedWin32FontNames( DtFontDirections.Horizontal );
        }

        /// <summary>
        /// Gets matched win32 font names.
        /// </summary>
        /// <remarks>
        /// <list type="bullet">
        /// <item>1.Gets collection of Font name. When direction of font is both selected, vertical font name is kept '@'.</item>
        /// <item>2.For Example, Verdana, VerticalA, Horizonatal B, VerticalC, @HorizontalC</item>
        /// </list>
        /// </remarks>
        /// <param name="i_fontDirections">font directions</param>
        /// <returns>Collection of fonts available.</returns>
        public static StringCollection GetMatchedWin32FontNames( DtFontDirections i_fontDirections )
        {
            StringCollection fontList = null;

            // None is rejected before any lookup.
            if( i_fontDirections == DtFontDirections.None ){
                throw new ArgumentException( "i_fontDirections==None", "i_fontDirections" );
            }

            // The flags are rebuilt bit by bit, so only Horizontal and Vertical reach the font
            // manager.
            Selnevel.elroVo.Common.FontManager.DtFontDirections tempFontDir = Selnevel.elroVo.Common.FontManager.DtFontDirections.None;

            if( i_fontDirections.HasFlag( DtFontDirections.Horizontal ) ){
                tempFontDir = tempFontDir | Selnevel.elroVo.Common.FontManager.DtFontDirections.Horizontal;
            }
            if( i_fontDirections.HasFlag( DtFontDirections.Vertical ) ){
                tempFontDir = tempFontDir | Selnevel.elroVo.Common.FontManager.DtFontDirections.Vertical;
            }

            //Internally, vertical writing gothic is removed
            Selnevel.elroVo.Common.FontManager.DtFontExclusions fontExclutions =
                Selnevel.elroVo.Common.FontManager.DtFontExclusions.ExcludesVerticalGothic;

            ReadOnlyCollection<Selnevel.elroVo.Common.FontManager.CDtFontMatchingData> fontMatchingDataArray =
                Selnevel.elroVo.Common.FontManager.CDtFontManager.GetMachingFontList( tempFontDir, fontExclutions );

            fontList = new StringCollection();

            for( int i = 0; i < fontMatchingDataArray.Count; i++ ){
                // The list holds current-culture names, in the order the font manager returns
                // them.
                fontList.Add( fontMatchingDataArray[i].CurrentCultureFontName );
            }
            
            return fontList;
        }


        /// <summary>
        /// Gets FontNameMatchingCulture.
        /// </summary>
        /// <returns>CultureInfo.</returns>
        public static CultureInfo GetFontNameMatchingCulture()
        {
            // This is the same culture the default constructor starts with.
            return Selnevel.elroVo.Common.FontManager.CDtFontManager.GetFontNameCulture( DtFontNameCultureTypes.CurrentUICulture );
        }

        #endregion

        /// <summary>Whether the default initialization of the font manager is restricted.</summary>
        private static bool s_isRestrictFontMatchingTableCreateFirst = false;
    }
}
