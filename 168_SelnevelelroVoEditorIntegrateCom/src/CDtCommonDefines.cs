/*
 * Holds mode key strings and fixed limits, and lazily resolves edition-dependent values. The
 * edition is cached from CIwAppEnvironment.GetEdition, and the glossary ID is chosen from it. The
 * editor name and the beginners' manual path are looked up once from a glossary resource
 * dictionary merged into Application.Current. Properties that touch Application.Current need a
 * running WPF application.
 */
using System.IO;
using System.Windows;
using Selnevel.elroVo.Library.UI;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Editor.Integrate.Common
{
    public static class CDtCommonDefines
    {
        /// <summary>バインダーモード文字列</summary>
        public const string BINDER_MODE_KEY = "Binder";
        /// <summary>アノテーションモード文字列</summary>
        public const string ANNOTATION_MODE_KEY = "Annotation";
        /// <summary>イメージモード文字列</summary>
        public const string IMAGE_MODE_KEY = "Image";

        public const int PASSWORD_INPUT_MAX_COUNT = 3;

        /// <summary>例外発生時のメッセージボックス表示 (編集モードの例外に渡す)</summary>
        public const bool DlgMessageBoxButtonExceptionOccurrence = true;

        
		
		/// <summary>
        /// 標準版ならtrueを返す
        /// </summary>
        public static bool IsStandardEdition
        {
            get
            {
                // None is the "not loaded yet" marker, so if GetEdition itself returns None, it is
                // asked again on every access.
                if( CDtCommonDefines.s_EditionType == EditionType.None )
                {
                    // エディション情報を格納する
                    CDtCommonDefines.s_EditionType = CIwAppEnvironment.GetEdition() ;
                }

                return ( CDtCommonDefines.s_EditionType == EditionType.Standard ) ;
            }
        }

        public static string EditorNameGlossaryID
        {
            get
            {
                // A Standard edition gives "GL_ITE_0001_0000"; any other edition gives the same ID
                // with "_LITE" appended.
                if( CDtCommonDefines.IsStandardEdition == true )
                {
                    return "GL_ITE_0001_0000";
                }
                else
                {
                    return "GL_ITE_0001_0000_LITE";
                }
            }
        }

        public static string EditorNameString
        {
            get
            {
                // An empty cache means "not loaded". If the resource is not a string, the `as`
                // cast yields null and the lookup runs again on the next access.
                if ( string.IsNullOrEmpty( s_EditorNameString ) )
                {
                    CDtGlossaryHelper.AddGlossaryResource( Application.Current.Resources.MergedDictionaries, "gl_elrovo_integrate_editor.xaml" );
                    // The resource key comes from EditorNameGlossaryID, so the edition is resolved
                    // before the name is looked up.
                    s_EditorNameString = Application.Current.FindResource( CDtCommonDefines.EditorNameGlossaryID ) as string;
                }
                return s_EditorNameString;
            }
        }

        public static string ManualBeginnersLiteFilePath
        {
            get
            {
                if ( string.IsNullOrEmpty( s_ManualBeginnersLiteFilePath ) )
                {
                    CDtGlossaryHelper.AddGlossaryResource( Application.Current.Resources.MergedDictionaries, "gl_elrovo_integrate_editor.xaml" );
                    // The file name from the glossary is joined to the common app data "Guide"
                    // folder. Path.Combine throws ArgumentNullException if that resource is not a
                    // string.
                    s_ManualBeginnersLiteFilePath = Path.Combine( CIwAppEnvironment.GetCommonAppDataPath( "Guide" , LocaleType.Neutral ) ,
                                                                                                                Application.Current.FindResource( "GL_ELROVO_MANUAL_BEGINNERS_LITE_FILENAME" ) as string );
                }
                return s_ManualBeginnersLiteFilePath;
            }
        }

        /// <summary>
        /// Per-process caches for the three lazy properties above. They are filled on first use and
        /// never refreshed.
        /// </summary>
        static EditionType s_EditionType = EditionType.None ;
        static string s_EditorNameString = "";
        static string s_ManualBeginnersLiteFilePath = "";
    }
}
