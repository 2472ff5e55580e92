/*
 * Holds the process-wide default settings for variable fields in one static CDtDefaultProperty.
 * Initialize builds it by reading DefaultSetting.xml from the VariableLib common application data
 * folder. If that read throws for any reason, the exception is logged and a property built from
 * the constants in CDtDefaultDefine is used instead. Callers then read DefaultProperty and may
 * change the default font name in place through SetDefaultFontName. Initialize must run first,
 * because until then the shared property is null. Every loading method logs its entry and, in a
 * finally block, its exit, so the exit is logged even when loading fails.
 */
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.Variable;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Ink;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Common
{
    /// <summary>
    /// CDtDefaultSetting
    /// </summary>
    public static class CDtDefaultSetting
    {
        /// <summary>
        /// デフォルト設定ファイル
        /// </summary>
        public const string DEFAULT_SETTING_FILENAME = "DefaultSetting.xml";

        /// <summary>
        /// Shared by every caller of this class; it stays null until Initialize assigns it.
        /// </summary>
        private static CDtDefaultProperty s_DefaultProperty;

        /// <summary>
        /// デフォルト設定
        /// </summary>
        public static CDtDefaultProperty DefaultProperty
        {
            get
            {
                // Returns the same instance on every read, so an edit made through
                // SetDefaultFontName is seen by everyone holding it.
                return s_DefaultProperty;
            }
        }

        /// <summary>
        /// Each call rebuilds the defaults through GetDefaultProperty and replaces the shared
        /// reference with whatever that returns. Loading can be repeated this way.
        /// </summary>
        internal static void Initialize()
        {
            s_DefaultProperty = GetDefaultProperty();
        }

        /// <summary>
        /// set default font name
        /// </summary>
        public static void SetDefaultFontName( string i_FontName )
        {
            // Changes the font name inside the shared property rather than replacing the property,
            // so later reads of DefaultProperty.TextFontSetting see the new name. It relies on
            // Initialize having set the field; otherwise dereferencing the null field throws.
            s_DefaultProperty.TextFontSetting.FontName = i_FontName;
        }

        private static CDtDefaultProperty GetDefaultProperty()
        {
            CDtDefaultProperty prop = null;

            // The whole file load, including the entry log call, sits in this try, so any
            // exception from it selects the fallback.
            try
            {
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                // GetDefaultPropertyFromFile has no catch of its own, so its exceptions arrive
                // here. A value it returns without throwing is used as it is.
                prop = GetDefaultPropertyFromFile();
            }
            catch ( Exception exception )
            {

                // The error is only logged, not rethrown, so a missing or unreadable settings file
                // still leaves loading with the built-in defaults.
                CDtDefines.Logger.LogErrorException( exception );

                //if load from file has error, use the defined code value
                prop = GetDefaultPropertyFromCode();
            }
            finally
            {
                // Runs on both the file path and the fallback path.
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );
            }

            return prop;

        }

        /// <summary>
        /// Builds the settings file path and hands parsing to
        /// CDtVariableDataXmlManager.ReadXmlDefaultSetting. It catches nothing, leaving any failure
        /// to GetDefaultProperty.
        /// </summary>
        private static CDtDefaultProperty GetDefaultPropertyFromFile()
        {

            try
            {
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                // configuration文件存储位置
                string CommonAppDataPath = CIwAppEnvironment.GetCommonAppDataPath( "VariableLib", LocaleType.Neutral );

                // Path.DirectorySeparatorChar is the platform separator: '\\' on Windows and '/'
                // on Unix-like systems.
                char separator = Path.DirectorySeparatorChar;


                // Plain concatenation inserts exactly one separator; a folder X yields
                // X\DefaultSetting.xml on Windows.
                string fileName = CommonAppDataPath + separator + DEFAULT_SETTING_FILENAME;

                return CDtVariableDataXmlManager.ReadXmlDefaultSetting( fileName );
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

            }
        }

        /// <summary>
        /// Assembles the fallback property from the CDtDefaultDefine constants alone, without
        /// touching any file.
        /// </summary>
        private static CDtDefaultProperty GetDefaultPropertyFromCode()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

                // 文字枠設定
                Collection<double> lineStyle = new Collection<double>();
                // The line style list holds a single entry, LINE_STYLE, which is never assigned
                // and so is 0.
                lineStyle.Add( CDtDefaultDefine.CDtField.CDtFieldDecoration.LINE_STYLE );

                CIwDALVINIAFixedRect padding = new CIwDALVINIAFixedRect();
                // Text padding is zero on the left and right, and 5 device pixels, converted to
                // points, at the top and bottom.
                padding.Left = CDtDefaultDefine.CDtField.CDtFieldPosition.CDtTextPadding.LEFT;
                padding.Top = CDtDefaultDefine.CDtField.CDtFieldPosition.CDtTextPadding.TOP;
                padding.Right = CDtDefaultDefine.CDtField.CDtFieldPosition.CDtTextPadding.RIGHT;
                padding.Bottom = CDtDefaultDefine.CDtField.CDtFieldPosition.CDtTextPadding.BOTTOM;

                // The text field position has zero origin, size and angle, so only its padding
                // carries a non-zero default.
                CDtFieldPositionSetting fieldPosition = new CDtFieldPositionSetting( CDtDefaultDefine.CDtField.CDtFieldPosition.LEFT
                                                                         , CDtDefaultDefine.CDtField.CDtFieldPosition.TOP
                                                                         , CDtDefaultDefine.CDtField.CDtFieldPosition.WIDTH
                                                                         , CDtDefaultDefine.CDtField.CDtFieldPosition.HEIGHT
                                                                         , padding
                                                                         , CDtDefaultDefine.CDtField.CDtFieldPosition.ANGLE
                                                                         );

                // 画像padding
                padding.Left = CDtDefaultDefine.CDtField.CDtFieldPosition.CDtImagePadding.LEFT;
                // The padding variable is refilled with the image padding values before the image
                // field position is built; all its other arguments match the text position.
                padding.Top = CDtDefaultDefine.CDtField.CDtFieldPosition.CDtImagePadding.TOP;
                padding.Right = CDtDefaultDefine.CDtField.CDtFieldPosition.CDtImagePadding.RIGHT;
                padding.Bottom = CDtDefaultDefine.CDtField.CDtFieldPosition.CDtImagePadding.BOTTOM;
                CDtFieldPositionSetting imageFieldPosition = new CDtFieldPositionSetting( CDtDefaultDefine.CDtField.CDtFieldPosition.LEFT
                                                                         , CDtDefaultDefine.CDtField.CDtFieldPosition.TOP
                                                                         , CDtDefaultDefine.CDtField.CDtFieldPosition.WIDTH
                                                                         , CDtDefaultDefine.CDtField.CDtFieldPosition.HEIGHT
                                                                         , padding
                                                                         , CDtDefaultDefine.CDtField.CDtFieldPosition.ANGLE
                                                                         );



                // 枠線色
                CDtFieldDecorationSetting fieldDeco = new CDtFieldDecorationSetting( lineStyle
                                                                     , CDtDefaultDefine.CDtField.CDtFieldDecoration.LINE_POINT
                                                                     , CDtDefaultDefine.CDtField.CDtFieldDecoration.LINE_COLOR
                                                                     , CDtDefaultDefine.CDtField.CDtFieldDecoration.BACKGROUND
                                                                     , CDtDefaultDefine.CDtField.CDtFieldDecoration.OPACITY
                                                                     );

                // フォント設定
                CDtTextFontSetting textFont = new CDtTextFontSetting( CDtDefaultDefine.CDtField.CDtTextFont.FONTNAME
                                                                    , CDtDefaultDefine.CDtField.CDtTextFont.FONTSIZE
                                                                    , CDtDefaultDefine.CDtField.CDtTextFont.FOREGROUND
                                                                    , CDtDefaultDefine.CDtField.CDtTextFont.IS_BOLD
                                                                    , CDtDefaultDefine.CDtField.CDtTextFont.IS_ITARIC
                                                                    , CDtDefaultDefine.CDtField.CDtTextFont.IS_UNDERLINE
                                                                    , CDtDefaultDefine.CDtField.CDtTextFont.IS_STRIKETHROUGH
                                                                    );

                // テキスト位置
                CDtTextPositionSetting textPosition = new CDtTextPositionSetting( CDtDefaultDefine.CDtField.CDtTextPosition.TEXT_ALIGNMENT
                                                                                , CDtDefaultDefine.CDtField.CDtTextPosition.LINE_HEIGHT
                                                                                , CDtDefaultDefine.CDtField.CDtTextPosition.IS_MARGE_EMPTY_DB_FIELD
                                                                                );

                // イメージ設定
                CDtImageSetting imageSetting = new CDtImageSetting( new CDtDBField()
                    {
                        DataType = CDtDefaultDefine.CDtField.CDtImageSetting.DB_DATA_TYPE,
                        DBFieldName = CDtDefaultDefine.CDtField.CDtImageSetting.DB_DATA_NAME
                    }
                ,                                                     CDtDefaultDefine.CDtField.CDtImageSetting.IMAGE_FOLDER_PATH
                ,                                                     CDtDefaultDefine.CDtField.CDtImageSetting.IMAGE_POSITION_X
                ,                                                     CDtDefaultDefine.CDtField.CDtImageSetting.IMAGE_POSITION_Y
                ,                                                     CDtDefaultDefine.CDtField.CDtImageSetting.MAGNI_AND_REDUC
                                                                  );

                
                // 戻り値
                CDtDefaultProperty result = new CDtDefaultProperty( fieldPosition
                                                                  , imageFieldPosition
                                                                  , fieldDeco
                                                                  , textFont
                                                                  , textPosition
                                                                  , imageSetting
                                                                  );

                // There is no catch here, so an exception from any of these constructors would
                // propagate out of GetDefaultProperty's catch block and out of Initialize, leaving
                // the shared property unassigned. The finally block still logs the exit.
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name );

            }
        }

        /// <summary>
        /// デフォルト値定義
        /// </summary>
        private static class CDtDefaultDefine
        {
            /// <summary>
            /// 可変項目のデフォルト値
            /// </summary>
            public static class CDtField
            {
                /// <summary>
                /// 位置設定
                /// </summary>
                public static class CDtFieldPosition
                {
                    /// <summary>
                    /// Position defaults shared by the text and the image field: no rotation and a
                    /// zero origin and size.
                    /// </summary>
                    public const double ANGLE = 0d;
                    public static IW_DALVINIA_FIXED LEFT = new IW_DALVINIA_FIXED( 0 );
                    public static IW_DALVINIA_FIXED TOP = new IW_DALVINIA_FIXED( 0 );
                    public static IW_DALVINIA_FIXED WIDTH = new IW_DALVINIA_FIXED( 0 );
                    public static IW_DALVINIA_FIXED HEIGHT = new IW_DALVINIA_FIXED( 0 );

                    /// <summary>
                    /// 文字padding
                    /// </summary>
                    public static class CDtTextPadding
                    {
                        public static IW_DALVINIA_FIXED LEFT = new IW_DALVINIA_FIXED( 0 );
                        /// <summary>
                        /// 5 device pixels converted by CIwUnitConverter.DevPixelToPt, so the
                        /// stored point value follows that converter's pixel-to-point ratio.
                        /// </summary>
                        public static IW_DALVINIA_FIXED TOP = new IW_DALVINIA_FIXED( CIwUnitConverter.DevPixelToPt( 5d ) );
                        public static IW_DALVINIA_FIXED RIGHT = new IW_DALVINIA_FIXED( 0 );
                        public static IW_DALVINIA_FIXED BOTTOM = new IW_DALVINIA_FIXED( CIwUnitConverter.DevPixelToPt( 5d ) );
                    }

                    /// <summary>
                    /// 画像padding
                    /// </summary>
                    public static class CDtImagePadding
                    {
                        public static IW_DALVINIA_FIXED LEFT = new IW_DALVINIA_FIXED( 0 );
                        /// <summary>
                        /// The image padding passes 0 pixels where the text padding passes 5.
                        /// </summary>
                        public static IW_DALVINIA_FIXED TOP = new IW_DALVINIA_FIXED( CIwUnitConverter.DevPixelToPt( 0d ) );
                        public static IW_DALVINIA_FIXED RIGHT = new IW_DALVINIA_FIXED( 0 );
                        public static IW_DALVINIA_FIXED BOTTOM = new IW_DALVINIA_FIXED( CIwUnitConverter.DevPixelToPt( 0d ) );
                    }
                }

                /// <summary>
                /// 文字枠設定
                /// </summary>
                public static class CDtFieldDecoration
                {
                    /// <summary>
                    /// Never assigned, so it holds the double default 0 when
                    /// GetDefaultPropertyFromCode reads it.
                    /// </summary>
                    public static double LINE_STYLE;
                    public const double LINE_POINT = 0d;
                    /// <summary>
                    /// These are ARGB colour strings. The line is opaque black, and the background
                    /// has alpha 00, so it is fully transparent white. The line point width is 0.
                    /// </summary>
                    public const string LINE_COLOR = "#FF000000";
                    public const string BACKGROUND = "#00FFFFFF";
                    public const double OPACITY = 1d;
                }

                /// <summary>
                /// テキスト位置
                /// </summary>
                public static class CDtTextPosition
                {
                    /// <summary>
                    /// Unassigned, so it holds TextAlignment.Left, the enum's zero value.
                    /// </summary>
                    public static TextAlignment TEXT_ALIGNMENT;
                    /// <summary>
                    /// The line height defaults to 1 and IS_MARGE_EMPTY_DB_FIELD to false.
                    /// </summary>
                    public const int LINE_HEIGHT = 1;
                    public const bool IS_MARGE_EMPTY_DB_FIELD = false;
                }

                /// <summary>
                /// イメージ設定
                /// </summary>
                public static class CDtImageSetting
                {
                    /// <summary>
                    /// The enum fields here are never assigned, so each holds its type's zero
                    /// value. The database field name and the image folder path default to empty
                    /// strings.
                    /// </summary>
                    public static DtDBDataType DB_DATA_TYPE;
                    public const string DB_DATA_NAME = "";
                    public const string IMAGE_FOLDER_PATH = "";
                    public static DtImagePositionX IMAGE_POSITION_X;
                    public static DtImagePositionY IMAGE_POSITION_Y;
                    public static DtMagniAndReduc MAGNI_AND_REDUC;
                }

                /// <summary>
                /// フォント設定
                /// </summary>
                public static class CDtTextFont
                {
                    /// <summary>
                    /// The default font is Arial at size 20, with the foreground given as six-digit
                    /// RGB black without an alpha part. All four style flags are off.
                    /// </summary>
                    public const string FONTNAME = "Arial";
                    public const double FONTSIZE = 20d;
                    public const string FOREGROUND = "#000000";
                    public const bool IS_BOLD = false;
                    public const bool IS_ITARIC = false;
                    public const bool IS_UNDERLINE = false;
                    public const bool IS_STRIKETHROUGH = false;
                }
            }
        }
    }


}
