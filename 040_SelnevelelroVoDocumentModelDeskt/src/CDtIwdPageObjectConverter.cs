/*
 * Turns a table of raw page-object structures, keyed by integer id, into page-model objects, and
 * translates the structures' Int16 codes and flag values into the page-model enums.
 * ConvertToIwdPageObjectList walks the table and hands each value to
 * makeIwdPageObjectFromAnnDataStructure. That method asks getIwdPageObjectType for the page-object
 * class registered for the value's runtime type, then builds it by reflection with the structure
 * as the sole constructor argument. The type table is static, shared by all calls, and filled on
 * first lookup. The To... helpers are called from page-object constructors such as CDtPMFont and
 * CDtPMMemo; codes they do not know yield the value each helper starts from.
 */
using System ;
using System.Collections ;
using System.Collections.Generic ;
using System.Globalization ;
using System.Reflection ;
using System.Windows ;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal ;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    using PmObjectType = Dictionary< Type, Type > ;

    /// <summary>
    /// CIwdPageObjectConverter Class.
    /// </summary>
    internal static class CDtIwdPageObjectConverter
    {
        /// <summary>
        /// Table of structure type to page object type.
        /// </summary>
        private static PmObjectType     s_objectTypeTable ;

        /// <summary>
        /// Convert category flag to category list.
        /// </summary>
        /// <param name="i_categoryFlag">Category flag (IwdPrintMakeCloud PageModel).</param>
        /// <returns>Category list (IWDPrintMakeLibrary).</returns>
        internal static IList< short > ConvertCategoryFlagToCategoryList( DtPMCategory i_categoryFlag ) 
        {
            // Each flag that is set adds one numeric category, always in the order 1, 2, 3, 9. For
            // example, WaterMark combined with Other gives [1, 9]. A flag value with none of the
            // four members set gives an empty list, never null.
            List< short >   categories = new List< short >() ;

            if ( i_categoryFlag.HasFlag( DtPMCategory.WaterMark ) ) 
            {
                categories.Add( 1 ) ;
            }

            if ( i_categoryFlag.HasFlag( DtPMCategory.HeaderFooter ) ) 
            {
                categories.Add( 2 ) ;
            }

            if ( i_categoryFlag.HasFlag( DtPMCategory.Annotation ) ) 
            {
                categories.Add( 3 ) ;
            }

            if ( i_categoryFlag.HasFlag( DtPMCategory.Other ) ) 
            {
                categories.Add( 9 ) ;
            }
            
            // The concrete List is returned through IList, so callers can still add to or change
            // the returned collection.
            return categories ;
        }
        
        /// <summary>
        /// Convert pm stamp data (IWDPrintMakeLibrary) to page object list (IwdPrintMakeCloud PageModel).
        /// </summary>
        /// <param name="i_pmObjectStructureList">Pm stamp data List (IWDPrintMakeLibrary Structure).</param>
        /// <returns>Iwd objects list.</returns>
        internal static Dictionary< int, Object > ConvertToIwdPageObjectList( Hashtable i_pmObjectStructureList ) 
        {
            // A missing table is logged through the module logger from CDtDefines before it is
            // thrown, so the failure shows in the log even if a caller swallows it.
            if ( null == i_pmObjectStructureList ) 
            {
                ArgumentNullException exception = new ArgumentNullException( "i_pmObjectStructureList" ) ;
                CDtDefines.LOGGER.LogErrorException( exception ) ;
                throw exception ;
            }

            // Dictionary to store Iwd page object list.
            Dictionary< int, Object >   iwdPageObjectList = new Dictionary< int, Object >() ;

            // Let's make Iwd objects fromp IWDPrintMakeLibrary Structures (DT_PM_~) !!
            foreach ( DictionaryEntry pmStampData in i_pmObjectStructureList ) 
            {
                // This is an unboxing cast, so every key must be a boxed int; any other key type
                // throws InvalidCastException, which is not caught here. Hashtable keys are
                // unique, so the Add below can never meet a duplicate id.
                int     id = ( int ) pmStampData.Key ;
                // A null value throws here after being logged, which ends the whole conversion. A
                // value whose type has no registered page-object class returns null instead.
                Object  iwdPageObject = makeIwdPageObjectFromAnnDataStructure( pmStampData.Value ) ;

                // Entries with unregistered structure types are dropped without a log entry. The
                // result can therefore hold fewer entries than the input, but every kept object
                // keeps its original id.
                if ( null != iwdPageObject ) 
                {
                    iwdPageObjectList.Add( id, iwdPageObject ) ;
                }
            }

            // Hashtable enumeration order is not defined; the result is keyed by id, so lookups do
            // not depend on that order.
            return iwdPageObjectList ;
        }
        
        /// To DtPMFontStyle.
        internal static DtPMFontStyle ToDtPMFontStyle( Int16 i_pmFontStyle ) 
        {
            // Font Style
            DtPMFontStyle   fontStyle = DtPMFontStyle.Normal ;

            // The raw codes are 1 Normal, 2 Italic, 3 Bold and 4 BoldItalic; note that 2 and 3 are
            // not in enum-name order. CDtPMFont relies on this mapping for its FontStyle.
            switch ( i_pmFontStyle ) 
            {
                case 1 :
                    fontStyle = DtPMFontStyle.Normal ;
                    break ;

                case 3 :
                    fontStyle = DtPMFontStyle.Bold ;
                    break ;

                case 2 :
                    fontStyle = DtPMFontStyle.Italic ;
                    break ;

                case 4 :
                    fontStyle = DtPMFontStyle.BoldItalic ;
                    break ;

                // Any other code, including 0 or a negative value, keeps the initial Normal, so it
                // cannot be told apart from code 1 afterwards.
                default :
                    break ;
            }

            return fontStyle ;
        }

        /// <summary>
        /// To DtPMDecoration.
        /// </summary>
        /// <param name="i_pmDecoration">Pm Decoration (IWDPrintMakeLibrary Structure).</param>
        /// <returns>DtPMDecoration.</returns>
        internal static DtPMDecoration ToDtPMDecoration( Int16 i_pmDecoration ) 
        {
            // Decoration
            DtPMDecoration  decoration = DtPMDecoration.None ;

            // Codes 0 to 2 map to None, Underline and StrickOut. Anything else falls back to None,
            // the same as 0, so CDtPMFont.Decoration never reports an unknown value.
            switch ( i_pmDecoration ) 
            {
                case 0 :
                    decoration = DtPMDecoration.None ;
                    break ;

                case 1 :
                    decoration = DtPMDecoration.Underline ;
                    break ;

                case 2 :
                    decoration = DtPMDecoration.StrickOut ;
                    break ;

                default :
                    break ;
            }
            return decoration ;
        }

        /// <summary>
        /// To DtPMArrange.
        /// </summary>
        /// <param name="i_pmTextArrange">Pm Arrange (IWDPrintMakeLibrary Structure).</param>
        /// <returns>DtPMArrange.</returns>
        internal static DtPMArrange ToDtPMArrange( Int16 i_pmTextArrange ) 
        {
            DtPMArrange  textArrange = DtPMArrange.None ;

            // There is no case for 0, so 0 and every unknown code both give None. Only 1 to 3 give
            // a real alignment: Left, Center and Right.
            switch ( i_pmTextArrange ) 
            {
                case 1 :
                    textArrange = DtPMArrange.Left ;
                    break ;

                case 2 :
                    textArrange = DtPMArrange.Center ;
                    break ;

                case 3 :
                    textArrange = DtPMArrange.Right ;
                    break ;
                
                default :
                    break ;
            }

            return textArrange ;
        }

        /// <summary>
        /// To DtPMLineType.
        /// </summary>
        /// <param name="i_pmLineType">pm Line Type (IWDPrintMakeLibrary Structure).</param>
        /// <returns>DtPMLineType.</returns>
        internal static DtPMLineType ToDtPMLineType( Int16 i_pmLineType ) 
        {
            DtPMLineType    lineType = DtPMLineType.None ;

            // Codes 0 to 8 map in order from None through SolidFine, SolidNormal, SolidBold, Dot,
            // Dash, DashDot, DashDotDot to CropMark; codes outside that range give None. CDtPMMemo
            // passes the same raw code to GetLineWidthFromLineType, so adding a code here without
            // also handling it there would leave the two out of step.
            switch ( i_pmLineType ) 
            {
                case 0 :
                    lineType = DtPMLineType.None ;
                    break ;

                case 1 :
                    lineType = DtPMLineType.SolidFine ;
                    break ;

                case 2 :
                    lineType = DtPMLineType.SolidNormal ;
                    break ;

                case 3 :
                    lineType = DtPMLineType.SolidBold ;
                    break ;

                case 4 :
                    lineType = DtPMLineType.Dot ;
                    break ;

                case 5 :
                    lineType = DtPMLineType.Dash ;
                    break ;

                case 6 :
                    lineType = DtPMLineType.DashDot ;
                    break ;

                case 7 :
                    lineType = DtPMLineType.DashDotDot ;
                    break ;

                case 8 :
                    lineType = DtPMLineType.CropMark ;
                    break ;

                // Unknown codes stay None, so a memo with such a code reports no line type.
                default :
                    break ;
            }

            return lineType ;
        }

        /// <summary>
        /// To DtPMArrow.
        /// </summary>
        /// <param name="i_pmArrow">pm Arrow (IWDPrintMakeLibrary Structure).</param>
        /// <returns>DtPMArrow.</returns>
        internal static DtPMArrow ToDtPMArrow( Int16 i_pmArrow ) 
        {
            DtPMArrow   arrow = DtPMArrow.None ;

            // Codes 0 to 5 map to None, Triangle, Line, Sharp, Rect and Circle; any other code
            // falls back to None, the same as 0.
            switch ( i_pmArrow ) 
            {
                case 0 :
                    arrow = DtPMArrow.None ;
                    break ;

                case 1 :
                    arrow = DtPMArrow.Triangle ;
                    break ;

                case 2 :
                    arrow = DtPMArrow.Line ;
                    break ;

                case 3 :
                    arrow = DtPMArrow.Sharp ;
                    break ;

                case 4 :
                    arrow = DtPMArrow.Rect ;
                    break ;

                case 5 :
                    arrow = DtPMArrow.Circle ;
                    break ;

                default :
                    break ;
            }

            return arrow ;
        }

        /// <summary>
        /// Get LineWidth from LineType.
        /// </summary>
        /// <param name="i_pmLineType">pm Line Type (IWDPrintMakeLibrary Structure).</param>
        /// <returns>LineWidth.</returns>
        internal static double GetLineWidthFromLineType( Int16 i_pmLineType ) 
        {
            // The out flag is only there to satisfy the signature of ToDtLineWidth; its value is
            // discarded.
            Boolean     isSolidLineFamily = false ;

            // The width comes straight from the raw Int16 code, not from the DtPMLineType produced
            // by ToDtPMLineType, so the two conversions must be kept in step by hand.
            return CDtToAnnotationInfo.ToDtLineWidth( i_pmLineType, out isSolidLineFamily ) ;
        }
        
        /// <summary>
        /// To DtPMEffect.
        /// </summary>
        /// <param name="i_pmEffect">pm Effect (IWDPrintMakeLibrary Structure).</param>
        /// <returns>DtPMEffect.</returns>
        internal static DtPMEffect ToDtPMEffect( Int16 i_pmEffect ) 
        {
            DtPMEffect      effect = DtPMEffect.None ;

            // Only 1 (WaterMark) and 2 (Stamp) are recognised. Code 0 and every other value give
            // None.
            switch ( i_pmEffect ) 
            {
                case 1 :
                    effect = DtPMEffect.WaterMark ;
                    break ;

                case 2 :
                    effect = DtPMEffect.Stamp ;
                    break ;

                default :
                    break ;
            }

            return effect ;
        }

        /// <summary>
        /// To DtPMFrameStyle.
        /// </summary>
        /// <param name="i_pmFrameStyle">pm Frame Style (IWDPrintMakeLibrary Structure).</param>
        /// <returns>DtPMFrameStyle.</returns>
        internal static DtPMFrameStyle ToDtPMFrameStyle( Int16 i_pmFrameStyle ) 
        {
            DtPMFrameStyle  frameStyle = DtPMFrameStyle.None ;

            // Codes 0 to 2 map to None, Rect and Circle; other codes give None, as 0 does.
            switch ( i_pmFrameStyle ) 
            {
                case 0 :
                    frameStyle = DtPMFrameStyle.None ;
                    break ;

                case 1 :
                    frameStyle = DtPMFrameStyle.Rect ;
                    break ;

                case 2 :
                    frameStyle = DtPMFrameStyle.Circle ;
                    break ;

                default :
                    break ;
            }

            return frameStyle ;
        }

        /// <summary>
        /// To DtPMAngleType.
        /// </summary>
        /// <param name="i_pmAngleType">pm Angle Type (IWDPrintMakeLibrary Structure).</param>
        /// <returns>DtPMAngleType.</returns>
        internal static DtPMAngleType ToDtPMAngleType( Int16 i_pmAngleType ) 
        {
            DtPMAngleType   angleType = DtPMAngleType.None ;
   
            // Unlike most of these helpers, code 0 here gives Free, not None. None is returned
            // only for codes outside 0 to 2, so None from this method always means an unrecognised
            // code.
            switch ( i_pmAngleType ) 
            {
                case 0 :
                    angleType = DtPMAngleType.Free ;
                    break ;

                case 1 :
                    angleType = DtPMAngleType.Left ;
                    break ;

                case 2 :
                    angleType = DtPMAngleType.Right ;
                    break ;

                default :
                    break ;
            }

            return angleType ;
        }

        /// <summary>
        /// To DtPMImageSizeType.
        /// </summary>
        /// <param name="i_pmImageSizeType">pm Image Size Type (IWDPrintMakeLibrary Structure).</param>
        /// <returns>DtPMImageSizeType.</returns>
        internal static DtPMImageSizeType ToDtPMImageSizeType( Int16 i_pmImageSizeType ) 
        {
            DtPMImageSizeType   imageSizeType = DtPMImageSizeType.None ;

            // Codes 1 to 3 map to Actual, Paper and Zoom; 0 and unknown codes give None.
            switch ( i_pmImageSizeType ) 
            {
                case 1 :
                    imageSizeType = DtPMImageSizeType.Actual ;
                    break ;

                case 2 :
                    imageSizeType = DtPMImageSizeType.Paper ;
                    break ;

                case 3 :
                    imageSizeType = DtPMImageSizeType.Zoom ;
                    break ;

                default :
                    break ;
            }

            return imageSizeType ;
        }

        /// <summary>
        /// To DtPMHeaderFooterPosition.
        /// </summary>
        /// <param name="i_pmPosition">pm Header Footer Position (IWDPrintMakeLibrary Structure).</param>
        /// <returns>DtPMHeaderFooterPosition.</returns>
        internal static DtPMHeaderFooterPosition ToDtPMHeaderFooterPosition( Int16 i_pmPosition ) 
        {
            DtPMHeaderFooterPosition    position = DtPMHeaderFooterPosition.None ;

            // Codes 1 to 3 map to Left, Center and Right; 0 and unknown codes give None.
            switch ( i_pmPosition ) 
            {
                case 1 :
                    position = DtPMHeaderFooterPosition.Left ;
                    break ;

                case 2 :
                    position = DtPMHeaderFooterPosition.Center ;
                    break ;

                case 3 :
                    position = DtPMHeaderFooterPosition.Right ;
                    break ;

                default :
                    break ;
            }

            return position ;
        }

        /// <summary>
        /// To DtPMTabLayout.
        /// </summary>
        /// <param name="i_pmTabLayout">pm Tab Layout (IWDPrintMakeLibrary Structure).</param>
        /// <returns>DtPMTabLayout.</returns>
        internal static DtPMTabLayout ToDtPMTabLayout( Int16 i_pmTabLayout ) 
        {
            DtPMTabLayout   tabLayout = DtPMTabLayout.None ;

            // Codes 1 to 6 run column by column (left, center, right), with top before bottom in
            // each column; for example, 4 gives CenterBottom. Codes 7 to 9 give the single-axis
            // layouts Top, Center and Bottom. 0 and other codes give None.
            switch ( i_pmTabLayout ) 
            {
                case 1 :
                    tabLayout = DtPMTabLayout.LeftTop ;
                    break ;

                case 2 :
                    tabLayout = DtPMTabLayout.LeftBottom ;
                    break ;

                case 3 :
                    tabLayout = DtPMTabLayout.CenterTop ;
                    break ;

                case 4 :
                    tabLayout = DtPMTabLayout.CenterBottom ;
                    break ;

                case 5 :
                    tabLayout = DtPMTabLayout.RightTop ;
                    break ;

                case 6 :
                    tabLayout = DtPMTabLayout.RightBottom ;
                    break ;

                case 7 :
                    tabLayout = DtPMTabLayout.Top ;
                    break ;

                case 8 :
                    tabLayout = DtPMTabLayout.Center ;
                    break ;

                case 9 :
                    tabLayout = DtPMTabLayout.Bottom ;
                    break ;
                
                default :
                    break ;
            }

            return tabLayout ;
        }

        /// <summary>
        /// To DtPMExtraEffect.
        /// </summary>
        /// <param name="i_pmExtraEffect">pm Extra Effect (IWDPrintMakeLibrary Structure).</param>
        /// <returns>DtPMExtraEffect.</returns>
        internal static DtPMExtraEffect ToDtPMExtraEffect( Int16 i_pmExtraEffect ) 
        {
            DtPMExtraEffect     effect = DtPMExtraEffect.None ;

            // Only 1 (Opaque) and 2 (Transparent) are recognised; other codes give None.
            switch ( i_pmExtraEffect ) 
            {
                case 1 :
                    effect = DtPMExtraEffect.Opaque ;
                    break ;

                case 2 :
                    effect = DtPMExtraEffect.Transparent ;
                    break ;

                default :
                    break ;
            }

            return effect ;
        }

        /// <summary>
        /// To DtPMExtraPosition.
        /// </summary>
        /// <param name="i_pmPositionType">pm Position Type (IWDPrintMakeLibrary Structure).</param>
        /// <returns>DtPMExtraPosition.</returns>
        internal static DtPMExtraPosition ToDtPMExtraPosition( Int16 i_pmPositionType ) 
        {
            DtPMExtraPosition   extraPosition = DtPMExtraPosition.None ;

            // The nine codes form a three-by-three grid: code = 3 × column + row + 1, with columns
            // left, center, right and rows top, center, bottom counted from 0. For example, 6 = 3
            // × 1 + 2 + 1 gives CenterBottom, and 8 = 3 × 2 + 1 + 1 gives RightCenter. 0 and codes
            // above 9 give None.
            switch ( i_pmPositionType ) 
            {
                case 1 :
                    extraPosition = DtPMExtraPosition.LeftTop ;
                    break ;

                case 2 :
                    extraPosition = DtPMExtraPosition.LeftCenter ;
                    break ;

                case 3 :
                    extraPosition = DtPMExtraPosition.LeftBottom ;
                    break ;

                case 4 :
                    extraPosition = DtPMExtraPosition.CenterTop ;
                    break ;

                case 5 :
                    extraPosition = DtPMExtraPosition.Center ;
                    break ;

                case 6 :
                    extraPosition = DtPMExtraPosition.CenterBottom ;
                    break ;
                
                case 7 :
                    extraPosition = DtPMExtraPosition.RightTop ;
                    break ;

                case 8 :
                    extraPosition = DtPMExtraPosition.RightCenter ;
                    break ;

                case 9 :
                    extraPosition = DtPMExtraPosition.RightBottom ;
                    break ;

                default :
                    break ;
            }

            return extraPosition ;
        }

        /// <summary>
        /// To DtPMBleedMarkEdgeCornerType.
        /// </summary>
        /// <param name="i_pmEdgeCornerType">pm Edge Corner Type (IWDPrintMakeLibrary Structure).</param>
        /// <returns>DtPMBleedMarkEdgeCornerType.</returns>
        internal static DtPMBleedMarkEdgeCornerType ToDtPMBleedMarkEdgeCornerType( Int16 i_pmEdgeCornerType ) 
        {
            DtPMBleedMarkEdgeCornerType     edgeCornerType = DtPMBleedMarkEdgeCornerType.None ;

            // Codes 0 to 2 map to None, Single and Double; other codes give None.
            switch ( i_pmEdgeCornerType ) 
            {
                case 0 :
                    edgeCornerType = DtPMBleedMarkEdgeCornerType.None ;
                    break ;

                case 1 :
                    edgeCornerType = DtPMBleedMarkEdgeCornerType.Single ;
                    break ;

                case 2 :
                    edgeCornerType = DtPMBleedMarkEdgeCornerType.Double ;
                    break ;

                default :
                    break ;
            }

            return edgeCornerType ;
        }

        /// <summary>
        /// To DtPMBleedMarkInterCornerType.
        /// </summary>
        /// <param name="i_pmInterCornerType">pm Inter Corner Type (IWDPrintMakeLibrary Structure).</param>
        /// <returns>DtPMBleedMarkInterCornerType.</returns>
        internal static DtPMBleedMarkInterCornerType ToDtPMBleedMarkInterCornerType( Int16 i_pmInterCornerType ) 
        {
            DtPMBleedMarkInterCornerType    interCornerType = DtPMBleedMarkInterCornerType.None ;

            // The mapping is shifted against the edge-corner mapping above: 1 gives Double and 2
            // gives Triple, and no code gives Single. Other codes give None, as 0 does.
            switch ( i_pmInterCornerType ) 
            {
                case 0 :
                    interCornerType = DtPMBleedMarkInterCornerType.None ;
                    break ;

                case 1 :
                    interCornerType = DtPMBleedMarkInterCornerType.Double ;
                    break ;

                case 2 :
                    interCornerType = DtPMBleedMarkInterCornerType.Triple ;
                    break ;

                default :
                    break ;
            }

            return interCornerType ;
        }

        /// <summary>
        /// To DtPMBleedMarkCenterType.
        /// </summary>
        /// <param name="i_pmCenterType">pm Center Type (IWDPrintMakeLibrary Structure).</param>
        /// <returns>DtPMBleedMarkCenterType.</returns>
        internal static DtPMBleedMarkCenterType ToDtPMBleedMarkCenterType( Int16 i_pmCenterType ) 
        {
            DtPMBleedMarkCenterType     centerType = DtPMBleedMarkCenterType.None ;

            // Codes 0 to 2 map to None, Cross and CrossCircle; other codes give None.
            switch ( i_pmCenterType ) 
            {
                case 0 :
                    centerType = DtPMBleedMarkCenterType.None ;
                    break ;

                case 1 :
                    centerType = DtPMBleedMarkCenterType.Cross ;
                    break ;

                case 2 :
                    centerType = DtPMBleedMarkCenterType.CrossCircle ;
                    break ;

                default :
                    break ;
            }

            return centerType ;
        }

        /// <summary>
        /// To DtPMBleedMarkFoldType.
        /// </summary>
        /// <param name="i_pmFoldType">pm Fold Type (IWDPrintMakeLibrary Structure).</param>
        /// <returns>DtPMBleedMarkFoldType.</returns>
        internal static DtPMBleedMarkFoldType ToDtPMBleedMarkFoldType( Int16 i_pmFoldType ) 
        {
            DtPMBleedMarkFoldType   foldType = DtPMBleedMarkFoldType.None ;

            // Codes 0 to 3 map to None, Single, Double and Cross; other codes give None.
            switch ( i_pmFoldType ) 
            {
                case 0 :
                    foldType = DtPMBleedMarkFoldType.None ;
                    break ;

                case 1 :
                    foldType = DtPMBleedMarkFoldType.Single ;
                    break ;

                case 2 :
                    foldType = DtPMBleedMarkFoldType.Double ;
                    break ;

                case 3 :
                    foldType = DtPMBleedMarkFoldType.Cross ;
                    break ;

                default :
                    break ;
            }

            return foldType ;
        }

        /// <summary>
        /// To DtPMBleedMarkValid.
        /// </summary>
        /// <param name="i_pmCornerValid">pm Corner Valid (IWDPrintMakeLibrary Structure).</param>
        /// <returns>DtPMBleedMarkValid.</returns>
        internal static DtPMBleedMarkValid ToDtPMBleedMarkValid( Int16 i_pmCornerValid ) 
        {
            DtPMBleedMarkValid  cornerValid = DtPMBleedMarkValid.None ;

            // A raw value of 0 means every corner, not no corner, so it yields All rather than
            // None.
            if ( i_pmCornerValid == 0 ) 
            {
                cornerValid |= DtPMBleedMarkValid.All ;
            }
            else 
            {
                // Each bit is tested on its own and the results are ORed together, going clockwise
                // from the top left: 1 LeftTop, 2 RightTop, 4 RightBottom, 8 LeftBottom. For
                // example, 5 (1 | 4) gives LeftTop | RightBottom. Bits above 8 are ignored, so a
                // value of 16 yields None.
                if ( ( i_pmCornerValid & 1 ) == 1 ) 
                {
                    cornerValid |= DtPMBleedMarkValid.LeftTop ;
                }

                if ( ( i_pmCornerValid & 2 ) == 2 ) 
                {
                    cornerValid |= DtPMBleedMarkValid.RightTop ;
                }

                if ( ( i_pmCornerValid & 4 ) == 4 ) 
                {
                    cornerValid |= DtPMBleedMarkValid.RightBottom ;
                }
                
                if ( ( i_pmCornerValid & 8 ) == 8 ) 
                {
                    cornerValid |= DtPMBleedMarkValid.LeftBottom ;
                }
            }

            // Because 0 has its own branch, None is returned only when the value is nonzero but
            // none of its low four bits is set.
            return cornerValid ;
        }
        
        /// <summary>
        /// Make page object from AnnDataStructure.
        /// </summary>
        /// <param name="i_AnnDataStructure">Annotation DataStructure.</param>
        /// <returns>Iwd Page Object.</returns>
        private static Object makeIwdPageObjectFromAnnDataStructure( Object i_AnnDataStructure ) 
        {
            // Objct to return.
            Object  iwdPageObject = null ;

            // Every failure on this path, including a null argument and exceptions raised by the
            // page-object constructor, is logged once in the catch below and then rethrown with
            // its original stack trace.
            try 
            {
                // A null structure is treated as an error rather than skipped, unlike an
                // unregistered structure type, which returns null.
                if ( null == i_AnnDataStructure ) 
                {
                    throw new ArgumentNullException( "i_AnnDataStructure" ) ;
                }

                // Get Iwd Page type.
                Type    iwdPageObjectType = getIwdPageObjectType( i_AnnDataStructure.GetType() ) ;

                // A null type means the structure's type is not registered; the method then
                // returns null and the caller drops the entry. Otherwise the object is created
                // through InvokeMember with CreateInstance, and the boxed structure is passed as
                // the only argument. The NonPublic flag is what lets the internal structure-taking
                // constructors, such as those of CDtPMMarker and CDtPMText, be found. An exception
                // thrown inside that constructor arrives wrapped in a TargetInvocationException.
                if ( null != iwdPageObjectType ) 
                {
                    // Make Iwd page object.
                    iwdPageObject = iwdPageObjectType.InvokeMember( null, 
                                                                    BindingFlags.Instance | 
                                                                    BindingFlags.Public | 
                                                                    BindingFlags.NonPublic | 
                                                                    BindingFlags.CreateInstance, 
                                                                    null, 
                                                                    null, 
                                                                    new Object[] { i_AnnDataStructure }, 
                                                                    CultureInfo.CurrentCulture ) ;
                }
            }
            catch ( Exception exception ) 
            {
                // The exception is logged here and then rethrown with the bare throw statement, so
                // callers still see it and its stack trace is kept.
                CDtDefines.LOGGER.LogErrorException( exception ) ;
                throw ;
            }

            // The result is null only when the structure's type has no registered page-object
            // class.
            return iwdPageObject ;
        }

        /// <summary>
        /// Get IwdPageObject type from AnnotationDataStructure type.
        /// </summary>
        /// <param name="i_iwdStructureType">Type of Iwd Stamp Data Structuret.</param>
        /// <returns>Type of IwdPageObject.</returns>
        private static Type getIwdPageObjectType( Type i_iwdStructureType ) 
        {
            // TryGetValue leaves this null on a miss, which is how callers learn that a type is
            // unregistered.
            Type    iwdPageObjectType = null ;

            // The table is built on the first lookup and kept in the static field for all later
            // calls. Each structure is registered in both its _W and _A form, and both forms point
            // to the same page-object class: 21 pairs, 42 keys. Dictionary.Add throws if a type is
            // listed twice, so a duplicated line would make this first lookup fail.
            if ( null == s_objectTypeTable ) 
            {
                s_objectTypeTable = new PmObjectType() ;
                // Every class listed on the right must have a constructor that accepts the
                // structure on the left, because makeIwdPageObjectFromAnnDataStructure creates the
                // objects through that constructor.
                s_objectTypeTable.Add( typeof( DT_PM_HEADER_W ), typeof( CDtPMHeader ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_HEADER_A ), typeof( CDtPMHeader ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_FOOTER_W ), typeof( CDtPMFooter ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_FOOTER_A ), typeof( CDtPMFooter ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_WATERMARK_TEXT_W ), typeof( CDtPMWaterMarkText ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_WATERMARK_TEXT_A ), typeof( CDtPMWaterMarkText ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_WATERMARK_IMAGE_W ), typeof( CDtPMWaterMarkImage ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_WATERMARK_IMAGE_A ), typeof( CDtPMWaterMarkImage ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_TAB_STRING_W ), typeof( CDtPMTabString ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_TAB_STRING_A ), typeof( CDtPMTabString ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_BORDER_W ), typeof( CDtPMBorder ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_BORDER_A ), typeof( CDtPMBorder ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_EXTRATEXT_W ), typeof( CDtPMExtraText ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_EXTRATEXT_A ), typeof( CDtPMExtraText ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_EXTRAIMAGE_W ), typeof( CDtPMExtraImage ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_EXTRAIMAGE_A ), typeof( CDtPMExtraImage ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_EXTRAFILL_W ), typeof( CDtPMExtraFill ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_EXTRAFILL_A ), typeof( CDtPMExtraFill ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_BLEEDMARK_W ), typeof( CDtPMBleedMark ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_BLEEDMARK_A ), typeof( CDtPMBleedMark ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_FACE_OPTION_W ), typeof( CDtPMFaceOption ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_FACE_OPTION_A ), typeof( CDtPMFaceOption ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_TEXT_W ), typeof( CDtPMText ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_TEXT_A ), typeof( CDtPMText ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_MEMO_W ), typeof( CDtPMMemo ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_MEMO_A ), typeof( CDtPMMemo ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_MARKER_W ), typeof( CDtPMMarker ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_MARKER_A ), typeof( CDtPMMarker ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_LINE_W ), typeof( CDtPMLine ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_LINE_A ), typeof( CDtPMLine ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_RECT_W ), typeof( CDtPMRect ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_RECT_A ), typeof( CDtPMRect ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_ROUNDRECT_W ), typeof( CDtPMRoundRect ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_ROUNDRECT_A ), typeof( CDtPMRoundRect ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_CIRCLE_W ), typeof( CDtPMCircle ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_CIRCLE_A ), typeof( CDtPMCircle ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_IMAGE_W ), typeof( CDtPMImage ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_IMAGE_A ), typeof( CDtPMImage ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_RECTMASK_W ), typeof( CDtPMRectMask ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_RECTMASK_A ), typeof( CDtPMRectMask ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_CIRCLEMASK_W ), typeof( CDtPMCircleMask ) ) ;
                s_objectTypeTable.Add( typeof( DT_PM_CIRCLEMASK_A ), typeof( CDtPMCircleMask ) ) ;
            }

            // A null type is never looked up, so the method returns null for it.
            if( null != i_iwdStructureType ) 
            {
                // The lookup matches only exact types; a structure type that is not listed above
                // gets no page object, even if it resembles a listed one.
                s_objectTypeTable.TryGetValue( i_iwdStructureType, out iwdPageObjectType ) ;
            }

            // The result is null either for a null argument or for an unregistered type.
            return iwdPageObjectType ;
        }
    }
}
