/*
 * Parses a binary editing-information file and a pair of annotation files into one
 * CDtIwdInformation tree. Analyze checks the three paths. It then calls analyzeIwdInformation,
 * which builds the shared static id-to-type table, checks a one-byte format marker and walks the
 * record stream. Last, it attaches the annotation dictionary from CDtIwdPageObjectManager. Each
 * record is a 9-byte header (4-byte id, 1-byte type, 4-byte size) followed by a value decoded by
 * the table's type for that id. Start and end tag records split the stream into nested sections.
 * Section analyzers fill these by reading records, peeking ahead and seeking back on one
 * FileStream, whose position is the state they all share.
 */
using System;
using Selnevel.iW.Common.Library.Log;
using System.Collections.Generic;
using System.IO;
using Selnevel.elroVo.EDoc;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter;
using System.Globalization;
using System.Text;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Convert.IwdConvert
{
    /// <summary>
    /// IWD編集情報解析クラス
    /// </summary>
    internal static class CDtIwdAnalyzer
    {

        #region 定数(Constant)

        /// <summary>編集情報ファイルフォーマット情報が格納される位置のデータサイズ</summary>
        private const int EDIT_INFORMATION_FILE_FORMAT_DATA_SIZE = 1;

        /// <summary> 編集情報ファイルIDが格納される位置のデータサイズ</summary>
        private const int EDIT_INFORMATION_FILE_ID_SIZE = 4;

        /// <summary> 編集情報ファイルデータタイプが格納される位置のデータサイズ</summary>
        private const int EDIT_INFORMATION_FILE_DATA_TYPE_SIZE = 1;

        /// <summary> 編集情報ファイルデータサイズが格納される位置のデータサイズ</summary>
        private const int EDIT_INFORMATION_FILE_DATA_SIZE_SIZE = 4;

        /// <summary> iWD R2の編集情報ファイルを示す定義</summary>
        private const string EDIT_INFORMATION_FILE_FORMAT_R2 = "!";

        /// <summary>IWD PM(Panel manager)1バイトデータ種類を表す定数(データタイプ）</summary>
        private const byte IWD_PM_DATATYPE_NORMAL = 1;

        /// <summary>IWD PM(Panel manager)インデックスデータ種別値を表す定数(データタイプ）</summary>
        private const byte IWD_PM_DATATYPE_INDEX = 2;

        #endregion

        #region 変数(Field)

        /// <summary>IWD編集情報データタイプテーブルのインスタンス</summary>
        private static Dictionary<CDtIwdInformation.DtIwdAttributeId, DtEditInformationDataType> s_iwdDataTypeTable = null;

        /// <summary>ロックオブジェクト</summary>
        private static object s_lockObject = new object();

        #endregion

        #region メソッド(Method)

        #region パブリックメソッド

        /// <summary>
        /// IWD編集情報を初期化します。
        /// </summary>
        /// <param name="i_editInformationFile">editinfoファイル名</param>
        /// <param name="i_annotationIndexFile">pagemdlファイル名</param>
        /// <param name="i_annotationDataFile">pagemdtファイル名</param>
        /// <returns><see cref="CDtIwdInformation"/>IWD編集情報</returns>
        public static CDtIwdInformation Analyze( string i_editInformationFile, string i_annotationIndexFile, string i_annotationDataFile )
        {
            // Stays null if a check or the edit-information parse throws, so the finally block
            // then logs a null return value instead of an object.
            CDtIwdInformation iwdInformation = null;
            try
            {
                // The class and method names are looked up by reflection on each call and used
                // only for the start and end log lines; they have no effect on the result.
                CDtDefines.LOGGER.LogFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_editInformationFile, i_annotationIndexFile, i_annotationDataFile );
                // The three paths are checked in parameter order, null before empty. A null path
                // raises ArgumentNullException and an empty one ArgumentException, each naming the
                // parameter. Either exception goes through the catch block below, so it is logged
                // before it reaches the caller. Whitespace-only paths pass these checks and fail
                // later when the file is opened.
                if( null == i_editInformationFile )
                {
                    throw new ArgumentNullException( "i_editInformationFile" );
                }

                if( 0 == i_editInformationFile.Length )
                {
                    throw new ArgumentException( "i_editInformationFileが不正です", "i_editInformationFile" );
                }

                if( null == i_annotationIndexFile )
                {
                    throw new ArgumentNullException( "i_annotationIndexFile" );
                }

                if( 0 == i_annotationIndexFile.Length )
                {
                    throw new ArgumentException( "i_annotationIndexFileが不正です", "i_annotationIndexFile" );
                }

                if( null == i_annotationDataFile )
                {
                    throw new ArgumentNullException( "i_annotationDataFile" );
                }

                if( 0 == i_annotationDataFile.Length )
                {
                    throw new ArgumentException( "i_annotationDataFileが不正です", "i_annotationDataFile" );
                }

                // The edit-information file is parsed first. analyzeIwdInformation either throws
                // or returns an object: a parsed tree, or an empty one flagged as unsupported. So
                // SetAnnotationInformationList below always has a target. The annotation files are
                // still read when the version was flagged unsupported.
                iwdInformation = analyzeIwdInformation( i_editInformationFile );
                // The index file and the data file are handed together to CDtIwdPageObjectManager
                // with the Annotation category. The dictionary it returns is stored as it is, with
                // int keys and object values.
                Dictionary<int, object> annotationInformationList = analyzeAnnotationInformation( i_annotationIndexFile, i_annotationDataFile );
                // The annotation list is attached only after the edit information is complete. If
                // the annotation step throws, the caller receives the exception rather than the
                // partly filled object.
                iwdInformation.SetAnnotationInformationList( annotationInformationList );
            }
            catch( Exception ex )
            {
                // Every exception ends up here and is logged once, then rethrown with a bare throw
                // so the original stack trace is kept. This includes the argument checks above, a
                // missing or unreadable file raised by the FileStream constructor, and indexing
                // errors from the section analyzers.
                CDtDefines.LOGGER.LogErrorException( ex );
                throw;
            }
            finally
            {
                // Runs on success and on failure. After a failure in the annotation step it logs
                // the already built edit information, because iwdInformation was assigned before
                // that step.
                CDtDefines.LOGGER.LogFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", iwdInformation );
            }

            return iwdInformation;
        }

        #endregion

        #region プライベートメソッド

        #region IWD編集情報解析

        #region データタイプ解析

        /// <summary>
        /// IWD編集情報のデータタイプテーブルを作成します。
        /// </summary>
        private static void createIwdDataTypeTable()
        {
            // The table maps each attribute id to the kind of value that follows its header.
            // getDataType consults it for every record, so it has to exist before the first record
            // is read; analyzeIwdInformation calls this method for that reason before it opens the
            // stream.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null );
                // The null check sits inside the lock, so concurrent first calls build the table
                // only once. Later calls find the field non-null and return without touching it,
                // so the table is built once per process and never rebuilt or changed afterwards.
                lock( s_lockObject )
                {
                    if( null == s_iwdDataTypeTable )
                    {
                        // Dictionary.Add throws ArgumentException on a repeated key, so each id
                        // may appear only once below. Because the field is assigned before it is
                        // filled, a throw here would leave a partly filled table in the field, and
                        // later calls would not rebuild it.
                        s_iwdDataTypeTable = new Dictionary<CDtIwdInformation.DtIwdAttributeId, DtEditInformationDataType>();
                        // Byte entries are decoded from the first byte of the value (readData[0])
                        // and stored boxed as byte. Any further bytes within DataSize are still
                        // consumed by readFile, so the stream stays aligned on the next header.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.AccordSpecprn, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PoFollowBookattr, DtEditInformationDataType.Byte );
                        // Short entries are decoded with BitConverter.ToInt16 from the first two
                        // value bytes, in the machine's byte order, and boxed as short. Code that
                        // reads the stored attribute must therefore unbox to short, not int. A
                        // value shorter than two bytes makes BitConverter throw.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PaperSize, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.DocOrientation, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PcFollowBookattr, DtEditInformationDataType.Byte );
                        // Int entries are decoded with BitConverter.ToInt32 from the first four
                        // value bytes and boxed as int. For example, the hex bytes 10 00 00 00
                        // give 16 on a little-endian machine.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.CompletionSize, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.CompsizeX, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.CompsizeY, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.CompletionOrient, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ZoomForPaper, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ImpositionMode, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MultiplePrint, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.AignCutEdge, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.CutEdgeDirection, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ImpositionRows, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ImpositionCols, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ImpositionMethod, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MultiRecord, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.Bleedmark, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BleedmarkType, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BleedmarkWidth, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BleedmarkCorner, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BleedmarkCenter, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BleedmarkFold, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BleedmarkOnlytop, DtEditInformationDataType.Byte );
                        // The four Bleed size entries here and BleedMilling below are Int, while
                        // the Bleedmark entries above are Byte. Changing one of these types
                        // changes the boxed type that readers of the stored
                        // CDtAttributeInformation receive, and the size of value the file must
                        // supply.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BleedTop, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BleedBottom, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BleedLeft, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BleedRight, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BleedUnison, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BleedMilling, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ZoomForBleed, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BleedInformation, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BleedInformationIwdname, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BleedInformationDate, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BleedInformationFolio, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BleedInformationCustom, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PlFollowBookattr, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PageLayout, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PageOrder, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BorderLine, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PzFollowBookattr, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ZoomForArea, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PaFollowBookattr, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PaFollowChapattr, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PageRotation, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MsArrange, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.NoZoom, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.FreeZoom, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ZoomRate, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.Ms_PosX, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.Ms_PosY, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MsPosXLength, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MsPosYLlength, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PmarginLeft, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PmarginTop, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PmarginRight, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PmarginBottom, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdTop, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftBottom, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PmarginOutside, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PmarginInside, DtEditInformationDataType.Int );
                        // Removing an entry does not drop its records. A named id with no table
                        // entry gets the Unknown type, so its value is read as a raw byte array
                        // but is still stored as a normal attribute under that id, because the
                        // callers test Enum.IsDefined before the type.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PrintStyle, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookletMethod, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ChapDivide, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.FnFollowBookattr, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.StapleChap, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BindLocation, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.CompBindLocation, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BindMargin, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MsAdjust, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.Staple, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.StaplePos, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HolePunch, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ZFold, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BkltOpen, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BkltSaddleStitch, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BkltBind, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BkltBindMargin, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BkltBindCenter, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BkltTrimmer, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BkltTrimmerCut, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BkltAbsTrimmerCut, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BkltMsAdjust, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BkltUnit, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BkltVolPage, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BkltGutterShift, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BkltGutterShiftMethod, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BkltGutterShiftvolAll, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BkltGutterShiftvolPaper, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PbStarch, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PbTrimmer, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PbTrimmercutTop, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PbTrimmercutBtm, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PbTrimmercutEnd, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PbFrontcoverType, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PbFrontcoverSize, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.EdFollowBookattr, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.EdFollowChapattr, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MsWatermark, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PaperWatermark, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MsHdrftr, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PaperHdrftr, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PrnAnnotation, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.Trustprint, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HhdSerialNo, DtEditInformationDataType.Byte );
                        // The file's own type byte is checked against this table. A Short entry
                        // such as this one still needs type byte 1 in the file. Otherwise
                        // getDataType reports Error, and the value is kept as raw bytes instead of
                        // a short.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdSnoStart, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdSnoChapform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdSnoPageform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdNoprnDoc1stpg, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdNoprnChp1stpg, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdNocntNoprnpg, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftSerialNo, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftSnoStart, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftSnoChapform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftSnoPageform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftNoprnDoc1stpg, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MtNoprnChp1stpg, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftNocntNoprnpg, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdSerialNo, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdSnoStart, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdSnoChapform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdSnoPageform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdNoprnDoc1stpg, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdNoprnChp1stpg, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdNocntNoprnpg, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftSerialNo, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftSnoStart, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftSnoChapform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftSnoPageform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftNoprnDoc1stpg, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftNoprnChp1stpg, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftNocntNoprnpg, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdDef1, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdDef1Start, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdDef1End, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdDef1Chapform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdDef1Pageform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdDef2, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdDef2Start, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdDef2End, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdDef2Chapform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdDef2Pageform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdDef3, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdDef3Start, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdDef3End, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdDef3Chapform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdDef3Pageform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftDef1, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftDef1Start, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftDef1End, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftDef1Chapform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftDef1Pageform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftDef2, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftDef2Start, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftDef2End, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftDef2Chapform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftDef2Pageform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftDef3, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftDef3Start, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftDef3End, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftDef3Chapform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftDef3Pageform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdDef1, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdDef1Start, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdDef1End, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdDef1Chapform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdDef1Pageform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdDef2, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdDef2Start, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdDef2End, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdDef2Chapform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdDef2Pageform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdDef3, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdDef3Start, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdDef3End, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdDef3Chapform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdDef3Pageform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftDef1, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftDef1Start, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftDef1End, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftDef1Chapform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftDef1Pageform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftDef2, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftDef2Start, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftDef2End, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftDef2Chapform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftDef2Pageform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftDef3, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftDef3Start, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftDef3End, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftDef3Chapform, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.pftDef3Pageform, DtEditInformationDataType.Byte );
                        // Every entry is keyed by an enum member, not by its number. Renumbering a
                        // DtIwdAttributeId member therefore changes which file id this table and
                        // the tag checks below recognise.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdSettingPattern, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftSettingPattern, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdSettingPattern, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftSettingPattern, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdNoPrn, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdPosLeftVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdPosLeftHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdPosCenterVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdPosCenterHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdPosRightVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MhdPosRightHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftNoPrn, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftPosLeftVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftPosLeftHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftPosCenterVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftPosCenterHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftPosRightVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MftPosRightHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdNoPrn, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdPosLeftVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdPosLeftHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdPosCenterVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdPosCenterHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdPosRightVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhdPosRightHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftNoPrn, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftPosLeftVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftPosLeftHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftPosCenterVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftPosCenterHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftPosRightVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PftPosRightHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PsFollowBookattr, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PaperFeedMethod, DtEditInformationDataType.Byte );
                        // PaperSource and MediaType are Int and take four value bytes, unlike the
                        // Byte entries around them that take one. A record for them with a shorter
                        // value makes BitConverter.ToInt32 throw, and the exception propagates up
                        // to Analyze.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PaperSource, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.MediaType, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PostcardType, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.CmFollowBookattr, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.CmFollowChapattr, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ColorMonoPrint, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.DecoratePattern, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.FrontCover, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.FrontCoverSource, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BackCover, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BackCoverSource, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.TabpInsert, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.TabpSource, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.TabpType, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.TabpPrnChname, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.TabpTabtextAlignment, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.TabpNoinsFirst, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.Interleave, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.InterleaveSource, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.InterleavePrint, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BkltCover, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BkltCoverSource, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.IlvNoinsFirst, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.IndextabType, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.FirstPage, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LastPage, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.FrontCoverFeedMethod, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.FrontCoverMedia, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.FrontCoverPrint, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BackCoverFeedMethod, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BackCoverMedia, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BackCoverPrint, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.TabpFeedMethod, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.TabpMedia, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.InterleaveFeedMethod, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.InterleaveMedia, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.InterleaveBleedmark, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.WrapCover, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.WrapCoverFeedMethod, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.WrapCoverSource, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.WrapCoverMedia, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PbspineWidth, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PbspineWidthVol, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PbspinePaint, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PbspinePaintColor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.Resolution, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ShiftSettingMethod, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ShiftFrVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ShiftFrHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ShiftBkVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ShiftBkHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ShiftVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ShiftHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.CompshiftSettingMethod, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.CompshiftFrVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.CompshiftFrHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.CompshiftBkVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.CompshiftBkHor, DtEditInformationDataType.Int );
                        // String entries are decoded with Encoding.Unicode, which is UTF-16
                        // little-endian at two bytes per character. One trailing NUL character is
                        // then removed, so the 6 bytes 41 00 42 00 00 00 end up as "AB".
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.OriginalFileName, DtEditInformationDataType.String );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PaperSizeX, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PaperSizeY, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.FrontcoverX, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.FrontcoverY, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.TocOrientation, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.TocHeadMark, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.TocPrnPage, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.TocLeader, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.TocFontName, DtEditInformationDataType.String );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.TocFontSize, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.TocFontColor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.TocPrnCaption, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.TocPageTag, DtEditInformationDataType.Int );
                        // Start and end tags are mapped to CharString, which is ASCII at one byte
                        // per character. Their values are therefore type-checked and consumed like
                        // any other value, which keeps the stream aligned, even though tags are
                        // never stored.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookStart, DtEditInformationDataType.CharString );
                        // DWord entries are decoded with BitConverter.ToUInt32 and boxed as uint,
                        // the only entries that produce uint values.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookVersion, DtEditInformationDataType.DWord );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookEdocLatestUpdater, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookName, DtEditInformationDataType.String );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookBorderlineId, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookTabpTabStrId, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookLogColorFlag, DtEditInformationDataType.DWord );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookPhysColorFlag, DtEditInformationDataType.DWord );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookDeviceName, DtEditInformationDataType.String );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookDeviceDriverName, DtEditInformationDataType.String );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookLocaleId, DtEditInformationDataType.DWord );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookNextChapterId, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookNextLogpageId, DtEditInformationDataType.Int );
                        // IndexInt entries produce an int array of DataSize / 4 elements and need
                        // type byte 2 in the file, unlike the scalar kinds that need type byte 1.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookLogWmarkIds, DtEditInformationDataType.IndexInt );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookLogHeaderIds, DtEditInformationDataType.IndexInt );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookLogFooterIds, DtEditInformationDataType.IndexInt );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookPhysWmarkIds, DtEditInformationDataType.IndexInt );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookPhysHeaderIds, DtEditInformationDataType.IndexInt );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookPhysFooterIds, DtEditInformationDataType.IndexInt );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookChapterCnt, DtEditInformationDataType.Int );
                        // End tags close a section in analyzeAttributeInfomationList however their
                        // value decodes. A mismatched type byte only changes how the tag's value
                        // is read; the record still ends the section.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookEnd, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookPhyspageCnt, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookSpineIds, DtEditInformationDataType.IndexInt );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookSpinefillId, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookBleedmarkIds, DtEditInformationDataType.IndexInt );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookBleedinfoId, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookDeviceKind, DtEditInformationDataType.Int );
                        // The book attribute section is read into the object that the chapter,
                        // logical page and physical page analyzers reach later through
                        // io_iwdInformation.BookAttribute.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookattrStart, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookattrVersion, DtEditInformationDataType.DWord );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookattrEnd, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookattrResolutionX, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookattrResolutionY, DtEditInformationDataType.Short );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookattrPaperSizeStr, DtEditInformationDataType.String );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookattrBleedInfoCustomStr, DtEditInformationDataType.String );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookattrCustomcompsizeStr, DtEditInformationDataType.String );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookattrPbFrontCoverSizeStr, DtEditInformationDataType.String );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ChapterStart, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ChapterVersion, DtEditInformationDataType.DWord );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ChapterId, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ChapterName, DtEditInformationDataType.String );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ChapterBorderlineId, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ChapterColorFlag, DtEditInformationDataType.DWord );
                        // The chapter annotation id lists are IndexInt, so their stored values are
                        // int arrays rather than single ints.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ChapterTabpaperAnnIds, DtEditInformationDataType.IndexInt );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ChapterInterleaveFfAnnIds, DtEditInformationDataType.IndexInt );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ChapterInterleaveBfAnnIds, DtEditInformationDataType.IndexInt );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ChapterLogpageCnt, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ChapterEnd, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ChapterattrStart, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ChapterattrVersion, DtEditInformationDataType.DWord );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ChapterattrEnd, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ChapterattrPaperSizeStr, DtEditInformationDataType.String );
                        // Logical page records are attached to the chapter attribute entry
                        // selected in analyzeLogPageInformation, so this section depends on
                        // chapter sections read before it.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpageStart, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpageVersion, DtEditInformationDataType.DWord );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpageId, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpageName, DtEditInformationDataType.String );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpageColorFlag, DtEditInformationDataType.DWord );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpageZoomRate, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpagePdfPageno, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpagePaperSizeId, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpageOrientation, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpageSeparetePdf, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpageSeparetePdfOriginalSize, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpageSeparetePdfBuddyLpageId, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpageAnnIds, DtEditInformationDataType.IndexInt );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpageVitemIds, DtEditInformationDataType.IndexInt );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpageEnd, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpagePhyspNo, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpagePhyspNup, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpagePhyspSurface, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpagePhyspPrintStyle, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpageattrStart, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpageattrVersion, DtEditInformationDataType.DWord );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.LogpageattrEnd, DtEditInformationDataType.CharString );
                        // The header section's start and end tags have no case in
                        // analyzeSupportEditInformation, so they are skipped as tags at the top
                        // level. Its version record in between is stored directly on the result.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.EditinfofileheaderStart, DtEditInformationDataType.CharString );
                        // Must stay DWord. analyzeSupportEditInformation accepts the version only
                        // when the decoded value is a uint, and any other type would skip the
                        // supported-version check entirely.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.EditinfofileheaderVersion, DtEditInformationDataType.DWord );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.EditinfofileheaderEnd, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhyspageStart, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhyspageVersion, DtEditInformationDataType.DWord );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhyspageNo, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhyspagePaperNo, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhyspageSerialNo, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhyspagePaperType, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhyspageFaceType, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhyspageNupCnt, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhyspageChapNo, DtEditInformationDataType.Int );
                        // PhyspagePageInfs is read as an int array, like the other IndexInt lists.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhyspagePageInfs, DtEditInformationDataType.IndexInt );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhyspageEnd, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhyspageattrStart, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhyspageattrVersion, DtEditInformationDataType.DWord );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.PhyspageattrEnd, DtEditInformationDataType.CharString );
                        // BookHf tags frame the header/footer control blocks that
                        // analyzeBookInformation reads after the book's own attributes.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookHfStart, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookHfVersion, DtEditInformationDataType.DWord );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookHfDataType, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookHfDataSettingPattern, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookHfEnd, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfStart, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfVersion, DtEditInformationDataType.DWord );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfName, DtEditInformationDataType.String );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfStartChap, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfEndChap, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfEnd, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfSettingMethod, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfPnFormat, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfPnStartPageApp, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfPnStartPage, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfPnStartNoApp, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfPnStartNo, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfPnCntOnlyPrn, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfCnFormat, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfCnStartChapApp, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfCnStartChap, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfCnStartNoApp, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfCnStartNo, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfCpnFormat, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfCpnStartNoApp, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfCpnStartNo, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfCpnCntOnlyPrn, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfNoPrnDocFirst, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfNoPrnDocLast, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfNoPrnChapFirst, DtEditInformationDataType.Byte );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfNoPrnInterleave, DtEditInformationDataType.Byte );
                        // The two face start tags are both start tags. Which one opens a face
                        // block decides the face type set in analyzeHeaderFooterFaceInformation.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfFaceFrontStart, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfFaceBackStart, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfFaceVersion, DtEditInformationDataType.DWord );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfFaceAnnidLeft, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfFaceAnnidCenter, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfFaceAnnidRight, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfFacePosLeftVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfFacePosLeftHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfFacePosCenterVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfFacePosCenterHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfFacePosRightVer, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfFacePosRightHor, DtEditInformationDataType.Int );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.HfinfFaceEnd, DtEditInformationDataType.CharString );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookattrMediatypeStr, DtEditInformationDataType.String );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookattrFrontCoverMediaStr, DtEditInformationDataType.String );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookattrBackCoverMediaStr, DtEditInformationDataType.String );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookattrTabpMediaStr, DtEditInformationDataType.String );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookattrInterleaveMediaStr, DtEditInformationDataType.String );
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.BookattrWrapCoverMediaStr, DtEditInformationDataType.String );
                        // The PrivateJdf start and end ids have no entry here, so their values are
                        // read as raw bytes as Unknown. isStartTag and isEndTag still treat them
                        // as tags, so they open and close sections and are never stored.
                        s_iwdDataTypeTable.Add( CDtIwdInformation.DtIwdAttributeId.ChapterattrMediatypeStr, DtEditInformationDataType.String );
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null );
            }
        }

        #endregion

        #region IWD編集情報解析

        /// <summary>
        /// IWD編集情報を解析し、IWD編集情報に設定します。
        /// </summary>
        /// <param name="i_editInformationFile">editinfoファイル名</param>
        /// <returns><see cref="CDtIwdInformation"/>IWD編集情報</returns>
        private static CDtIwdInformation analyzeIwdInformation( string i_editInformationFile )
        {
            CDtIwdInformation iwdInformation = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_editInformationFile );

                // Has to run before the stream is read, because getDataType reads
                // s_iwdDataTypeTable without checking it for null.
                createIwdDataTypeTable();
                // The stream is opened read-only and disposed when this block ends. Every helper
                // below works on it only during this call, and its position is their shared state.
                using( FileStream fileStream = new FileStream( i_editInformationFile, FileMode.Open, FileAccess.Read ) )
                {
                    // analyzeEditInformationFileFormat consumes the first byte, so
                    // analyzeEditInformation starts reading record headers at offset 1.
                    if( analyzeEditInformationFileFormat( fileStream ) )
                    {
                        iwdInformation = analyzeEditInformation( fileStream );
                    }
                    else
                    {
                        //IWD R1の場合は、解析対象外とする。
                        iwdInformation = new CDtIwdInformation();
                        // An empty file, or any first byte other than the "!" marker, lands here.
                        // The result then holds no records and only the unsupported flag is set.
                        iwdInformation.SetUnSupportedVersion( true );
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", iwdInformation );
            }

            return iwdInformation;
        }

        #region IWD編集情報ファイルフォーマット判定

        /// <summary>
        /// IWD編集情報ファイルのフォーマットを解析します。
        /// </summary>
        /// <param name="i_filestream">ファイルストリーム</param>
        /// <returns><c>true</c>:R2フォーマットである場合、<br/><c>false</c>:R2フォーマットでない場合</returns>
        private static bool analyzeEditInformationFileFormat( FileStream i_fileStream )
        {
            bool isFormat = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_fileStream );
                // Reads exactly one byte. On an empty file readFile returns null and the method
                // reports false, so an empty file is treated like a non-R2 file rather than as an
                // error.
                byte[] readData = readFile( i_fileStream, EDIT_INFORMATION_FILE_FORMAT_DATA_SIZE );
                if( null != readData )
                {
                    // The byte is decoded as ASCII and compared with "!". Encoding.ASCII turns any
                    // byte above 0x7F into "?", so such a byte never matches.
                    string format = Encoding.ASCII.GetString( readData );
                    if( EDIT_INFORMATION_FILE_FORMAT_R2.Equals( format ) )
                    {
                        isFormat = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isFormat );
            }

            return isFormat;
        }

        #endregion

        #region IWD編集情報解析

        /// <summary>
        /// IWD編集情報ファイルを解析します。
        /// </summary>
        /// <param name="i_filestream">ファイルストリーム</param>
        /// <returns><see cref="CDtIwdInformation"/>IWD編集情報</returns>
        private static CDtIwdInformation analyzeEditInformation( FileStream i_fileStream )
        {
            CDtIwdInformation iwdInformation = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_fileStream );

                // One result object per file is created here. analyzeSupportEditInformation and
                // the section analyzers receive it by reference and add their parts to it; none of
                // them replaces it.
                iwdInformation = new CDtIwdInformation();
                bool isFinish = false;
                // Each pass reads and consumes one complete record. When it is a section start
                // tag, the analyzer called for it consumes the section's records, so the next pass
                // continues after that section.
                while( !isFinish )
                {
                    CDtEditInformationData editInformationData = readAttributeData( i_fileStream );
                    // A null record means the stream has no bytes left, or readAttributeDataHeader
                    // rejected a truncated or invalid header. Parsing then ends quietly with what
                    // was collected so far; only the rejected case writes a log comment.
                    if( null == editInformationData )
                    {
                        isFinish = true;
                    }

                    if( !isFinish )
                    {
                        // Named ids go to analyzeSupportEditInformation, including named ids
                        // without a table entry, which carry raw byte arrays. Every table key is a
                        // named member, so an id outside the enum always has the Unknown type here
                        // and is kept as unknown information with its raw bytes.
                        if( Enum.IsDefined( typeof( CDtIwdInformation.DtIwdAttributeId ), editInformationData.Id ) )
                        {
                            // A true result is produced only for an unsupported file version. It
                            // stops the loop after the current record, so later sections are never
                            // read.
                            isFinish = analyzeSupportEditInformation( i_fileStream, editInformationData, ref iwdInformation );
                        }
                        else if( DtEditInformationDataType.Unknown == getDataType( editInformationData ) )
                        {
                            // 未知データの場合は、未知情報として設定を行う。
                            CDtUnknownAttributeInformation unknownInformation = new CDtUnknownAttributeInformation( editInformationData.Id, editInformationData.Value );
                            iwdInformation.AddUnknownInformation( unknownInformation );
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", typeof( CDtIwdInformation ).Name );
            }

            return iwdInformation;
        }

        /// <summary>
        /// サポートしているIWD編集情報を解析します。
        /// </summary>
        /// <param name="i_filestream">ファイルストリーム</param>
        /// <param name="i_editInformationData">解析対象のIWD編集情報</param>
        /// <param name="io_iwdInformation">解析結果のIWD編集情報</param>
        /// <returns><c>true</c>:終了を示す場合、 <br/><c>false</c>:終了以外の場合 </returns>
        private static bool analyzeSupportEditInformation( FileStream i_fileStream, CDtEditInformationData i_editInformationData, ref CDtIwdInformation io_iwdInformation )
        {
            bool isFinish = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_fileStream, i_editInformationData, typeof( CDtIwdInformation ).Name );

                // The caller has confirmed with Enum.IsDefined that the id is a named member, so
                // the switch below and the stored attribute use a declared attribute id.
                CDtIwdInformation.DtIwdAttributeId id = (CDtIwdInformation.DtIwdAttributeId)i_editInformationData.Id;

                // ファイルバージョンの場合は、編集情報にファイルバージョンを設定する。
                if( CDtIwdInformation.DtIwdAttributeId.EditinfofileheaderVersion.Equals( id ) )
                {
                    // バージョン情報をセットする。
                    if( i_editInformationData.Value is uint )
                    {
                        // The value is a uint only when the record's type byte matched the table's
                        // DWord entry. With a mismatched type byte the value is a raw byte array,
                        // so no version is set and the support check is skipped.
                        io_iwdInformation.SetIwdVersion( (uint)( i_editInformationData.Value ) );
                        // 対応外バージョンである場合は解析終了する。
                        if( !isConvertSupportedVersion( io_iwdInformation.IwdVersion ) )
                        {
                            // The result is flagged and the caller is told to stop. The version
                            // record itself is still stored below, because it is not a tag.
                            io_iwdInformation.SetUnSupportedVersion( true );
                            isFinish = true;
                        }
                    }
                }

                // 開始属性の場合は、編集情報の階層を更にファイルを解析し格納する。
                switch( id )
                {
                    // The eight start tags in this switch are the only ones that open nested
                    // parsing. The caller has already consumed the start tag, so each analyzer
                    // begins at the section's first attribute. Other start tags, such as
                    // EditinfofileheaderStart or a BookHf tag met at the top level, match no case
                    // and are skipped as tags.
                    case CDtIwdInformation.DtIwdAttributeId.BookStart:
                        analyzeBookInformation( i_fileStream, ref io_iwdInformation );
                        break;
                    // Sets the BookAttribute object that the chapter and page cases below read
                    // from.
                    case CDtIwdInformation.DtIwdAttributeId.BookattrStart:
                        analyzeBookAttributeInformation( i_fileStream, ref io_iwdInformation );
                        break;
                    // The chapter, chapter attribute, logical page and physical page analyzers all
                    // use io_iwdInformation.BookAttribute, which the BookattrStart case fills.
                    // These sections therefore depend on a book attribute section that appeared
                    // earlier in the stream.
                    case CDtIwdInformation.DtIwdAttributeId.ChapterStart:
                        analyzeChapterInformation( i_fileStream, ref io_iwdInformation );
                        break;
                    case CDtIwdInformation.DtIwdAttributeId.ChapterattrStart:
                        analyzeChapterAttributeInformation( i_fileStream, ref io_iwdInformation );
                        break;
                    // Logical pages and their attributes go to the chapter attribute entry indexed
                    // by the current chapter count, so they rely on chapter sections having been
                    // read first.
                    case CDtIwdInformation.DtIwdAttributeId.LogpageStart:
                        analyzeLogPageInformation( i_fileStream, ref io_iwdInformation );
                        break;
                    case CDtIwdInformation.DtIwdAttributeId.LogpageattrStart:
                        analyzeLogPageAttributeInformation( i_fileStream, ref io_iwdInformation );
                        break;
                    // Physical pages and their attributes are attached at book level and numbered
                    // across the whole book, not per chapter.
                    case CDtIwdInformation.DtIwdAttributeId.PhyspageStart:
                        analyzePhysPageInformation( i_fileStream, ref io_iwdInformation );
                        break;
                    case CDtIwdInformation.DtIwdAttributeId.PhyspageattrStart:
                        analyzePhysPageAttributeInformation( i_fileStream, ref io_iwdInformation );
                        break;
                }

                // タグ以外の情報であれば、編集情報を格納する。
                if( !isTag( i_editInformationData.Id ) )
                {
                    CDtAttributeInformation attributeInformation = new CDtAttributeInformation( id, i_editInformationData.Value );
                    io_iwdInformation.AddInformation( attributeInformation );
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0} : Result1 = {1}", isFinish, typeof( CDtIwdInformation ).Name );
            }

            return isFinish;
        }

        #region 文書情報解析

        /// <summary>
        /// IWD編集情報ファイルの文書情報を解析します。
        /// </summary>
        /// <param name="i_filestream">ファイルストリーム</param>
        /// <param name="io_iwdInformation">解析結果のIWD編集情報</param>
        private static void analyzeBookInformation( FileStream i_fileStream, ref CDtIwdInformation io_iwdInformation )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_fileStream, typeof( CDtIwdInformation ).Name );

                CDtIwdBookInformation bookInformation = new CDtIwdBookInformation();
                // Reads the book's own attributes until an end tag, which is consumed, or a nested
                // start tag, which is rewound and so stays next in the stream.
                analyzeAttributeInfomationList( i_fileStream, bookInformation );

                // 次のデータを参照し、ヘッダフッタ情報であるかを判定する
                CDtEditInformationData editInformationData = readAttributeData( i_fileStream, false );
                CDtIwdInformation.DtIwdAttributeId id = ( null == editInformationData ) ? CDtIwdInformation.DtIwdAttributeId.None : (CDtIwdInformation.DtIwdAttributeId)editInformationData.Id;
                if( CDtIwdInformation.DtIwdAttributeId.BookHfStart.Equals( id ) )
                {
                    // BOOK_HFなので、BOOK_HFを解析する
                    bool isFinish = false;
                    // Each pass parses one BookHf block. Its start tag is still in the stream, so
                    // it is the first record analyzeAttributeInfomationList reads for the new
                    // control object. That method passes over it while the new object's
                    // InformationList is null.
                    while( !isFinish )
                    {
                        CDtIwdHeaderFooterControlInformation headerFooterContorlInformation = analyzeHeaderFooterControlInformation( i_fileStream );
                        bookInformation.AddHeaderFooterControlInformation( headerFooterContorlInformation );
                        // Peeks the record after the block just read, without consuming it, to
                        // decide whether another BookHf block follows.
                        CDtEditInformationData headerFooterContorlData = readAttributeData( i_fileStream, false );
                        if( null == headerFooterContorlData )
                        {
                            // A null peek leaves the loop. The attribute pass below then reads
                            // null at once, logs the damaged-file comment and returns.
                            break;
                        }
                        // A peeked id outside the enum neither ends the loop nor is consumed, so
                        // the next pass starts another control block at that record.
                        if( Enum.IsDefined( typeof( CDtIwdInformation.DtIwdAttributeId ), headerFooterContorlData.Id ) )
                        {
                            CDtIwdInformation.DtIwdAttributeId headerFooterControllInformationId = (CDtIwdInformation.DtIwdAttributeId)headerFooterContorlData.Id;
                            if( !CDtIwdInformation.DtIwdAttributeId.BookHfStart.Equals( headerFooterControllInformationId ) )
                            {
                                // 次のBOOK_HF開始でなければ、解析完了
                                isFinish = true;
                            }
                        }
                    }
                    // 文書情報の未知属性を再度解析する。
                    analyzeAttributeInfomationList( i_fileStream, bookInformation );
                }

                // The book object is attached even when the stream ran out inside it, so a partly
                // read book is kept with what was read.
                io_iwdInformation.SetBookInformation( bookInformation );
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", typeof( CDtIwdInformation ).Name );
            }
        }

        #region ヘッダフッダ制御情報

        /// <summary>
        /// IWD編集情報ファイルのヘッダフッタ制御情報を解析します。
        /// </summary>
        /// <param name="i_filestream">ファイルストリーム</param>
        /// <returns><see cref="CDtIwdHeaderFooterControlInformation"/>IWD編集情報のヘッダフッタ制御情報</returns>
        private static CDtIwdHeaderFooterControlInformation analyzeHeaderFooterControlInformation( FileStream i_fileStream )
        {
            CDtIwdHeaderFooterControlInformation headerFooterControlInformation = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_fileStream );

                headerFooterControlInformation = new CDtIwdHeaderFooterControlInformation();

                // Collects the control block's attributes until an end tag or a nested start tag;
                // a nested start tag is rewound for the peek below.
                analyzeAttributeInfomationList( i_fileStream, headerFooterControlInformation );

                // 次のデータを参照し、ヘッダフッタ情報であるかを判定する
                CDtEditInformationData editInformationData = readAttributeData( i_fileStream, false );
                CDtIwdInformation.DtIwdAttributeId id = ( null == editInformationData ) ? CDtIwdInformation.DtIwdAttributeId.None : (CDtIwdInformation.DtIwdAttributeId)editInformationData.Id;
                // Only an HfinfStart that follows directly opens nested header/footer parsing. Any
                // other record leaves the control block with just its own attributes.
                if( CDtIwdInformation.DtIwdAttributeId.HfinfStart.Equals( id ) )
                {
                    // ヘッダフッタ情報なので、ヘッダフッタ情報を解析する
                    bool isFinish = false;
                    // Mirrors the BookHf loop one level down. It adds one
                    // CDtIwdHeaderFooterInformation per HfinfStart, in file order, and keeps going
                    // while the peeked id is another HfinfStart or an id outside the enum.
                    while( !isFinish )
                    {
                        CDtIwdHeaderFooterInformation headerFooterInformation = analyzeHeaderFooterInformation( i_fileStream );
                        headerFooterControlInformation.AddHeaderFooterInformation( headerFooterInformation );
                        CDtEditInformationData headerFooterData = readAttributeData( i_fileStream, false );
                        if( null == headerFooterData )
                        {
                            break;
                        }
                        if( Enum.IsDefined( typeof( CDtIwdInformation.DtIwdAttributeId ), headerFooterData.Id ) )
                        {
                            CDtIwdInformation.DtIwdAttributeId headerFooterInformationId = (CDtIwdInformation.DtIwdAttributeId)headerFooterData.Id;
                            if( !CDtIwdInformation.DtIwdAttributeId.HfinfStart.Equals( headerFooterInformationId ) )
                            {
                                // 次のヘッダフッタ情報開始でなければ、解析完了
                                isFinish = true;
                            }
                        }
                    }
                    // ヘッダフッタ制御情報の未知属性を再度解析する
                    analyzeAttributeInfomationList( i_fileStream, headerFooterControlInformation );
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", headerFooterControlInformation );
            }

            return headerFooterControlInformation;
        }

        /// <summary>
        /// IWD編集情報ファイルのヘッダフッタ情報を解析します。
        /// </summary>
        /// <param name="i_filestream">ファイルストリーム</param>
        /// <returns><see cref="CDtIwdHeaderFooterInformation"/>IWD編集情報のヘッダフッタ情報</returns>
        private static CDtIwdHeaderFooterInformation analyzeHeaderFooterInformation( FileStream i_fileStream )
        {
            CDtIwdHeaderFooterInformation headerFooterInformation = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_fileStream );

                headerFooterInformation = new CDtIwdHeaderFooterInformation();

                // Collects the header/footer entry's own attributes before any face blocks.
                analyzeAttributeInfomationList( i_fileStream, headerFooterInformation );

                // 次のデータを参照し、ヘッダフッタ面情報であるかを判定する
                CDtEditInformationData editInformationData = readAttributeData( i_fileStream, false );
                CDtIwdInformation.DtIwdAttributeId id = ( null == editInformationData ) ? CDtIwdInformation.DtIwdAttributeId.None : (CDtIwdInformation.DtIwdAttributeId)editInformationData.Id;
                // Either face start tag opens face parsing. Front and back faces may follow in any
                // order and mix, because the loop below keeps going while the peeked id is either
                // of them.
                if( CDtIwdInformation.DtIwdAttributeId.HfinfFaceFrontStart.Equals( id )
                 || CDtIwdInformation.DtIwdAttributeId.HfinfFaceBackStart.Equals( id ) )
                {
                    // ヘッダフッタ面情報なので、ヘッダフッタ面情報を解析する
                    bool isFinish = false;
                    while( !isFinish )
                    {
                        CDtIwdHeaderFooterFaceInformation headerFooterFaceInformation = analyzeHeaderFooterFaceInformation( i_fileStream );
                        // Faces are added in file order. The face type recorded on each face is
                        // the only way to tell front from back.
                        headerFooterInformation.AddHeaderFooterFaceInformation( headerFooterFaceInformation );
                        CDtEditInformationData headerFooterFaceData = readAttributeData( i_fileStream, false );
                        if( null == headerFooterFaceData )
                        {
                            break;
                        }
                        if( Enum.IsDefined( typeof( CDtIwdInformation.DtIwdAttributeId ), headerFooterFaceData.Id ) )
                        {
                            CDtIwdInformation.DtIwdAttributeId headerFooterInformationId = (CDtIwdInformation.DtIwdAttributeId)headerFooterFaceData.Id;
                            if( !CDtIwdInformation.DtIwdAttributeId.HfinfFaceFrontStart.Equals( headerFooterInformationId )
                             && !CDtIwdInformation.DtIwdAttributeId.HfinfFaceBackStart.Equals( headerFooterInformationId ) )
                            {
                                // 次のヘッダフッタ面情報開始でなければ、解析完了
                                isFinish = true;
                            }
                        }
                    }
                    // ヘッダフッタ情報の未知属性を再度解析する
                    analyzeAttributeInfomationList( i_fileStream, headerFooterInformation );
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", headerFooterInformation );
            }

            return headerFooterInformation;
        }

        /// <summary>
        /// IWD編集情報ファイルのヘッダフッタ面情報を解析します。
        /// </summary>
        /// <param name="i_filestream">ファイルストリーム</param>
        /// <returns><see cref="CDtIwdHeaderFooterFaceInformation"/>IWD編集情報のヘッダフッタ面情報</returns>
        private static CDtIwdHeaderFooterFaceInformation analyzeHeaderFooterFaceInformation( FileStream i_fileStream )
        {
            CDtIwdHeaderFooterFaceInformation headerFooterFaceInformation = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_fileStream );

                headerFooterFaceInformation = new CDtIwdHeaderFooterFaceInformation();

                // Peeks the face start tag without consuming it. Callers reach this method only
                // right after peeking a front or back face start tag, so the record is present.
                CDtEditInformationData editInformationData = readAttributeData( i_fileStream, false );
                CDtIwdInformation.DtIwdAttributeId id = (CDtIwdInformation.DtIwdAttributeId)editInformationData.Id;

                CDtIwdHeaderFooterFaceInformation.DtHeaderFooterFaceType headerFooterFaceType = CDtIwdHeaderFooterFaceInformation.DtHeaderFooterFaceType.None;
                // The peeked tag decides the face type: a front start tag gives Front, a back
                // start tag gives Back, and any other id leaves None.
                if( CDtIwdInformation.DtIwdAttributeId.HfinfFaceFrontStart.Equals( id ) )
                {
                    headerFooterFaceType = CDtIwdHeaderFooterFaceInformation.DtHeaderFooterFaceType.Front;
                }
                else if( CDtIwdInformation.DtIwdAttributeId.HfinfFaceBackStart.Equals( id ) )
                {
                    headerFooterFaceType = CDtIwdHeaderFooterFaceInformation.DtHeaderFooterFaceType.Back;
                }
                headerFooterFaceInformation.SetHeaderFooterFaceType( headerFooterFaceType );

                // The face start tag is then read again as the first record, passed over as a tag,
                // and the face attributes are collected up to HfinfFaceEnd.
                analyzeAttributeInfomationList( i_fileStream, headerFooterFaceInformation );
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", headerFooterFaceInformation );
            }

            return headerFooterFaceInformation;
        }

        #endregion

        #endregion

        #region 文書属性情報解析

        /// <summary>
        /// IWD編集情報ファイルの文書属性情報を解析します。
        /// </summary>
        /// <param name="i_filestream">ファイルストリーム</param>
        /// <param name="io_iwdInformation">解析結果のIWD編集情報</param>
        private static void analyzeBookAttributeInformation( FileStream i_fileStream, ref CDtIwdInformation io_iwdInformation )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_fileStream, typeof( CDtIwdInformation ).Name );

                CDtIwdBookAttributeInformation bookAttributeInformation = new CDtIwdBookAttributeInformation();

                // Reads attributes until an end tag or a nested start tag. The object is attached
                // afterwards, so analyzers that run later find it through BookAttribute.
                analyzeAttributeInfomationList( i_fileStream, bookAttributeInformation );

                io_iwdInformation.SetBookAttributeInformation( bookAttributeInformation );
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", typeof( CDtIwdInformation ).Name );
            }
        }
        #endregion

        #region 丁合情報解析

        /// <summary>
        /// IWD編集情報ファイルの丁合情報を解析します。
        /// </summary>
        /// <param name="i_filestream">ファイルストリーム</param>
        /// <param name="io_iwdInformation">解析結果のIWD編集情報</param>
        private static void analyzeChapterInformation( FileStream i_fileStream, ref CDtIwdInformation io_iwdInformation )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_fileStream, typeof( CDtIwdInformation ).Name );

                CDtIwdChapterInformation attributeInformation = new CDtIwdChapterInformation();

                analyzeAttributeInfomationList( i_fileStream, attributeInformation );

                // Chapter numbers are zero-based positions taken from the count already stored.
                // The first chapter gets 0, and with two chapters already stored the next gets 2.
                // A null list also yields 0.
                int chapterNo = 0;
                if( null != io_iwdInformation.BookAttribute.ChapterInformationList )
                {
                    chapterNo = io_iwdInformation.BookAttribute.ChapterInformationList.Count;
                }
                attributeInformation.SetChapterNumber( chapterNo );

                io_iwdInformation.BookAttribute.AddChapterInformation( attributeInformation );
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", typeof( CDtIwdInformation ).Name );
            }
        }
        #endregion

        #region 丁合属性情報解析

        /// <summary>
        /// IWD編集情報ファイルの丁合属性情報を解析します。
        /// </summary>
        /// <param name="i_filestream">ファイルストリーム</param>
        /// <param name="io_iwdInformation">解析結果のIWD編集情報</param>
        private static void analyzeChapterAttributeInformation( FileStream i_fileStream, ref CDtIwdInformation io_iwdInformation )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_fileStream, typeof( CDtIwdInformation ).Name );

                CDtIwdChapterAttributeInformation attributeInformation = new CDtIwdChapterAttributeInformation();

                analyzeAttributeInfomationList( i_fileStream, attributeInformation );

                // Numbered by its own list's count, separately from chapter information. The two
                // numberings agree only while both kinds of section occur equally often and in
                // step.
                int chapterNo = 0;
                if( null != io_iwdInformation.BookAttribute.ChapterAttributeInformationList )
                {
                    chapterNo = io_iwdInformation.BookAttribute.ChapterAttributeInformationList.Count;
                }
                attributeInformation.SetChapterNumber( chapterNo );

                io_iwdInformation.BookAttribute.AddChapterAttributeInformation( attributeInformation );
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", typeof( CDtIwdInformation ).Name );
            }
        }
        #endregion

        #region 論理ページ情報解析

        /// <summary>
        /// IWD編集情報ファイルの論理ページ情報を解析します。
        /// </summary>
        /// <param name="i_filestream">ファイルストリーム</param>
        /// <param name="io_iwdInformation">解析結果のIWD編集情報</param>
        private static void analyzeLogPageInformation( FileStream i_fileStream, ref CDtIwdInformation io_iwdInformation )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_fileStream, typeof( CDtIwdInformation ).Name );

                CDtIwdPageAttributeInformation attributeInformation = new CDtIwdPageAttributeInformation();

                // 現在解析中の丁合情報の属性情報に、論理ページ情報を格納する
                CDtIwdChapterAttributeInformation chapterAttributeInformation = io_iwdInformation.BookAttribute.ChapterAttributeInformationList[io_iwdInformation.BookAttribute.ChapterInformationList.Count - 1];

                analyzeAttributeInfomationList( i_fileStream, attributeInformation );
                // The page number is the zero-based position within this chapter's logical page
                // list: the first page of each chapter gets 0.
                int pageNo = 0;
                if( null != chapterAttributeInformation.LogPageInformationList )
                {
                    pageNo = chapterAttributeInformation.LogPageInformationList.Count;
                }
                attributeInformation.SetPageNumber( pageNo );

                chapterAttributeInformation.AddLogPageInformation( attributeInformation );
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", typeof( CDtIwdInformation ).Name );
            }
        }
        #endregion

        #region 論理ページ属性情報解析

        /// <summary>
        /// IWD編集情報ファイルの論理ページ属性情報を解析します。
        /// </summary>
        /// <param name="i_filestream">ファイルストリーム</param>
        /// <param name="io_iwdInformation">解析結果のIWD編集情報</param>
        private static void analyzeLogPageAttributeInformation( FileStream i_fileStream, ref CDtIwdInformation io_iwdInformation )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_fileStream, typeof( CDtIwdInformation ).Name );

                CDtIwdPageAttributeInformation attributeInformation = new CDtIwdPageAttributeInformation();

                // 現在解析中の丁合情報の属性情報に、論理ページ情報を格納する
                CDtIwdChapterAttributeInformation chapterAttributeInformation = io_iwdInformation.BookAttribute.ChapterAttributeInformationList[io_iwdInformation.BookAttribute.ChapterInformationList.Count - 1];

                analyzeAttributeInfomationList( i_fileStream, attributeInformation );
                int pageNo = 0;
                if( null != chapterAttributeInformation.LogPageAttributeInformationList )
                {
                    pageNo = chapterAttributeInformation.LogPageAttributeInformationList.Count;
                }
                attributeInformation.SetPageNumber( pageNo );

                chapterAttributeInformation.AddLogPageAttributeInformation( attributeInformation );
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", typeof( CDtIwdInformation ).Name );
            }
        }
        #endregion

        #region 物理ページ情報解析

        /// <summary>
        /// IWD編集情報ファイルの物理ページ情報を解析します。
        /// </summary>
        /// <param name="i_filestream">ファイルストリーム</param>
        /// <param name="io_iwdInformation">解析結果のIWD編集情報</param>
        private static void analyzePhysPageInformation( FileStream i_fileStream, ref CDtIwdInformation io_iwdInformation )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_fileStream, typeof( CDtIwdInformation ).Name );

                CDtIwdPageAttributeInformation attributeInformation = new CDtIwdPageAttributeInformation();

                analyzeAttributeInfomationList( i_fileStream, attributeInformation );
                // Physical page numbers come from the book-level list count, so the fifth physical
                // page section read in the file gets 4, whatever chapter it follows.
                int pageNo = 0;
                if( null != io_iwdInformation.BookAttribute.PhysPageInformationList )
                {
                    pageNo = io_iwdInformation.BookAttribute.PhysPageInformationList.Count;
                }
                attributeInformation.SetPageNumber( pageNo );

                io_iwdInformation.BookAttribute.AddPhysPageInformation( attributeInformation );
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", typeof( CDtIwdInformation ).Name );
            }
        }
        #endregion

        #region 物理ページ属性情報解析

        /// <summary>
        /// IWD編集情報ファイルの物理ページ属性情報を解析します。
        /// </summary>
        /// <param name="i_filestream">ファイルストリーム</param>
        /// <param name="io_iwdInformation">解析結果のIWD編集情報</param>
        private static void analyzePhysPageAttributeInformation( FileStream i_fileStream, ref CDtIwdInformation io_iwdInformation )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_fileStream, typeof( CDtIwdInformation ).Name );

                CDtIwdPageAttributeInformation attributeInformation = new CDtIwdPageAttributeInformation();

                analyzeAttributeInfomationList( i_fileStream, attributeInformation );
                // Uses a separate book-level list, so physical page attributes are numbered
                // independently of physical pages.
                int pageNo = 0;
                if( null != io_iwdInformation.BookAttribute.PhysPageAttributeInformationList )
                {
                    pageNo = io_iwdInformation.BookAttribute.PhysPageAttributeInformationList.Count;
                }
                attributeInformation.SetPageNumber( pageNo );

                io_iwdInformation.BookAttribute.AddPhysPageAttributeInformation( attributeInformation );
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", typeof( CDtIwdInformation ).Name );
            }
        }
        #endregion

        /// <summary>
        /// IWD編集情報ファイルの属性情報を解析します。
        /// </summary>
        /// <param name="i_filestream">ファイルストリーム</param>
        /// <param name="io_analyzeTarget">解析対象</param>
        private static void analyzeAttributeInfomationList( FileStream i_fileStream, CDtIwdInformationBase io_analyzeTarget )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_fileStream, io_analyzeTarget );

                // Shared reader for every section and the only place below the top-level loop that
                // collects unknown ids. It consumes records into io_analyzeTarget until an end
                // tag, which is consumed, or a nested start tag, which is rewound so the caller
                // can peek it and dispatch.
                bool isFinish = false;
                // 開始タグがなく解析中の情報と同様のものが見つかった場合は、属性情報に格納するため解析を終了する。
                while( !isFinish )
                {
                    // Reads and consumes one full record, moving the stream past its header and
                    // value.
                    CDtEditInformationData editInformationData = readAttributeData( i_fileStream );
                    if( null == editInformationData )
                    {
                        // Running out of records inside a section is logged as a damaged file and
                        // ends only this section, without an exception. What was read so far stays
                        // in the target.
                        CDtDefines.LOGGER.LogComment( 1, "IWD編集情報ファイルが破損しています。", new object[0] );
                        break;
                    }

                    // A start tag ends this section only when the target already holds attributes;
                    // the tag is then rewound for the caller. With a null InformationList the tag
                    // is passed over. This is how a new section object consumes its own start tag
                    // when the caller left it in the stream.
                    if( isStartTag( editInformationData.Id ) )
                    {
                        // 開始タグが見つかり、属性情報が存在する場合(属性情報がない場合は、例外ケースのため解析を継続する)
                        if( null != io_analyzeTarget.InformationList )
                        {
                            isFinish = true;
                            // Seeks back 9 header bytes plus the value size, to the first byte of
                            // the tag's id field.
                            returnFilePosition( editInformationData, ref i_fileStream );
                        }
                    }

                    // Any end tag ends the section, not only the one matching its start tag. For
                    // example, a ChapterEnd met while filling a page object ends that page.
                    if( isEndTag( editInformationData.Id ) )
                    {
                        // 終了タグが見つかった場合は、タグの解析を完了として解析を終了する。
                        isFinish = true;
                    }

                    // Tags never reach the target, including a start tag passed over while
                    // InformationList was null.
                    if( !isFinish && !isTag( editInformationData.Id ) )
                    {
                        // 終了以外で、タグ以外の場合(情報列の情報部かつ解析終了を判断できない)
                        if( Enum.IsDefined( typeof( CDtIwdInformation.DtIwdAttributeId ), editInformationData.Id ) )
                        {
                            //解析割当済ID（CDtIwdInformation.DtIwdAttributeId)の場合は、属性情報に格納する
                            CDtAttributeInformation information = new CDtAttributeInformation( (CDtIwdInformation.DtIwdAttributeId)editInformationData.Id, editInformationData.Value );
                            // Named ids are stored with their decoded value. An id whose type byte
                            // did not match the table also lands here, with its raw byte array as
                            // the value.
                            io_analyzeTarget.AddInformation( information );
                        }
                        else if( DtEditInformationDataType.Unknown == getDataType( editInformationData ) )
                        {
                            // 解析割当未ID（CDtIwdInformation.DtIwdAttributeId)の未知データの場合は、未知属性情報に格納する
                            CDtUnknownAttributeInformation unknownInformation = new CDtUnknownAttributeInformation( editInformationData.Id, editInformationData.Value );
                            // Only ids outside the enum reach this branch, and they always have
                            // the Unknown type, so they are kept under their numeric id with their
                            // raw bytes.
                            io_analyzeTarget.AddUnknownInformation( unknownInformation );
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_analyzeTarget );
            }
        }

        #region 情報判定

        /// <summary>
        /// IWD編集情報が開始タグであるかを判定します。
        /// </summary>
        /// <param name="i_targetId">判定対象ID</param>
        /// <returns>
        /// <c>true</c>:開始を示す場合<br/>
        /// <c>false</c>:開始以外の場合
        /// </returns>
        private static bool isStartTag( int i_targetId )
        {
            bool isStartTag = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_targetId );
                // Any int can be cast to the enum. An unlisted id simply falls to default and
                // reports false.
                CDtIwdInformation.DtIwdAttributeId editInformationId = (CDtIwdInformation.DtIwdAttributeId)i_targetId;
                // Listing a new id here makes analyzeAttributeInfomationList stop at it and keeps
                // it out of stored attributes. To open a nested section at the top level it also
                // needs a case in analyzeSupportEditInformation.
                switch( editInformationId )
                {
                    case CDtIwdInformation.DtIwdAttributeId.BookStart:
                    case CDtIwdInformation.DtIwdAttributeId.BookattrStart:
                    case CDtIwdInformation.DtIwdAttributeId.ChapterStart:
                    case CDtIwdInformation.DtIwdAttributeId.ChapterattrStart:
                    case CDtIwdInformation.DtIwdAttributeId.LogpageStart:
                    case CDtIwdInformation.DtIwdAttributeId.LogpageattrStart:
                    case CDtIwdInformation.DtIwdAttributeId.EditinfofileheaderStart:
                    case CDtIwdInformation.DtIwdAttributeId.PhyspageStart:
                    case CDtIwdInformation.DtIwdAttributeId.PhyspageattrStart:
                    case CDtIwdInformation.DtIwdAttributeId.BookHfStart:
                    case CDtIwdInformation.DtIwdAttributeId.HfinfStart:
                    case CDtIwdInformation.DtIwdAttributeId.HfinfFaceFrontStart:
                    case CDtIwdInformation.DtIwdAttributeId.HfinfFaceBackStart:
                    // EDoc2が付与する丁合情報の属性情報をタグ情報と同じ扱いとする。
                    case CDtIwdInformation.DtIwdAttributeId.PrivateJdfMainStart:
                    case CDtIwdInformation.DtIwdAttributeId.PrivateJdfQualStart:
                    case CDtIwdInformation.DtIwdAttributeId.PrivateJdfColorStart:
                    case CDtIwdInformation.DtIwdAttributeId.PrivateJdfDivinsStart:
                    case CDtIwdInformation.DtIwdAttributeId.PrivateJdfInstrStart:
                        isStartTag = true;
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isStartTag );
            }
            return isStartTag;
        }

        /// <summary>
        /// IWD編集情報が終了タグであるかを判定します。
        /// </summary>
        /// <param name="i_targetId">判定対象ID</param>
        /// <returns>
        /// <c>true</c>:終了を示す場合<br/>
        /// <c>false</c>:終了以外の場合
        /// </returns>
        private static bool isEndTag( int i_targetId )
        {
            bool isEndTag = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_targetId );
                // Adding an id here makes every section reader stop at it, since
                // analyzeAttributeInfomationList ends on any end tag regardless of which section
                // is open.
                CDtIwdInformation.DtIwdAttributeId editInformationId = (CDtIwdInformation.DtIwdAttributeId)i_targetId;
                switch( editInformationId )
                {
                    case CDtIwdInformation.DtIwdAttributeId.BookEnd:
                    case CDtIwdInformation.DtIwdAttributeId.BookattrEnd:
                    case CDtIwdInformation.DtIwdAttributeId.ChapterEnd:
                    case CDtIwdInformation.DtIwdAttributeId.ChapterattrEnd:
                    case CDtIwdInformation.DtIwdAttributeId.LogpageEnd:
                    case CDtIwdInformation.DtIwdAttributeId.LogpageattrEnd:
                    case CDtIwdInformation.DtIwdAttributeId.EditinfofileheaderEnd:
                    case CDtIwdInformation.DtIwdAttributeId.PhyspageEnd:
                    case CDtIwdInformation.DtIwdAttributeId.PhyspageattrEnd:
                    case CDtIwdInformation.DtIwdAttributeId.BookHfEnd:
                    case CDtIwdInformation.DtIwdAttributeId.HfinfEnd:
                    case CDtIwdInformation.DtIwdAttributeId.HfinfFaceEnd:
                    // EDoc2が付与する丁合情報の属性情報をタグ情報と同じ扱いとする。
                    case CDtIwdInformation.DtIwdAttributeId.PrivateJdfMainEnd:
                    case CDtIwdInformation.DtIwdAttributeId.PrivateJdfQualEnd:
                    case CDtIwdInformation.DtIwdAttributeId.PrivateJdfColorEnd:
                    case CDtIwdInformation.DtIwdAttributeId.PrivateJdfDivinsEnd:
                    case CDtIwdInformation.DtIwdAttributeId.PrivateJdfInstrEnd:
                        isEndTag = true;
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isEndTag );
            }
            return isEndTag;
        }

        /// <summary>
        /// IWD編集情報がタグ情報であるかを判定します。
        /// </summary>
        /// <param name="i_targetId">判定対象ID</param>
        /// <returns>
        /// <c>true</c>:タグ情報を示す場合<br/>
        /// <c>false</c>:タグ情報以外の場合
        /// </returns>
        private static bool isTag( int i_targetId )
        {
            bool istag = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_targetId );
                // Used to keep tags out of stored attributes and unknown lists. A tag can still
                // have a table entry, and its value is then read and consumed like any other.
                if( isStartTag( i_targetId ) || isEndTag( i_targetId ) )
                {
                    istag = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", istag );
            }
            return istag;
        }

        /// <summary>
        /// 指定バージョンが変換対応バージョンであるかを判定します。
        /// </summary>
        /// <param name="i_fileVersion">バージョン</param>
        /// <returns>
        /// <c>true</c>:変換対応バージョンである場合<br/>
        /// <c>false</c>:変換対応バージョンでない場合
        /// </returns>
        private static bool isConvertSupportedVersion( uint i_fileVersion )
        {
            bool isSupportedVersion = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_fileVersion );
                // The decision is left to CDtEDocFile.IsConvertSupportedVersion. A false result
                // makes analyzeSupportEditInformation flag the result and stop the whole parse.
                isSupportedVersion = CDtEDocFile.IsConvertSupportedVersion( i_fileVersion );
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", isSupportedVersion );
            }
            return isSupportedVersion;
        }

        #endregion

        /// <summary>
        /// IWD編集情報ファイルから情報を読み込みます。
        /// </summary>
        /// <param name="i_filestream">ファイルストリーム</param>
        /// <param name="i_isMoveFilePosition">
        /// <c>true</c>ファイルのポインタを情報データの末尾まで移動させます<br/>
        /// <c>false</c>ファイルのポインタを移動させません。
        /// </param>
        /// <returns><see cref="CDtEditInformationData"/>編集情報</returns>
        private static CDtEditInformationData readAttributeData( FileStream i_fileStream, bool i_isMoveFilePosition = true )
        {
            CDtEditInformationData information = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_fileStream, i_isMoveFilePosition );

                // Header first, then value. A null header means no valid record was left, so no
                // value is read.
                information = readAttributeDataHeader( i_fileStream );
                if( null != information )
                {
                    // How the value is decoded depends on both the header's id and its type byte,
                    // through getDataType.
                    information.Value = readAttributeDataValue( i_fileStream, information );
                }

                // Peek mode: after a full read the stream is moved back to the record's header, so
                // the next read returns this same record. A null result is not rewound; header
                // bytes already read stay consumed.
                if( ( null != information ) && !i_isMoveFilePosition )
                {
                    returnFilePosition( information, ref i_fileStream );
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", information );
            }

            return information;
        }

        /// <summary>
        /// 編集情報ヘッダを読込みます。
        /// </summary>
        /// <param name="i_fileStream">ファイルストリーム</param>
        /// <returns><see cref="CDtEditInformationData"/>編集情報</returns>
        private static CDtEditInformationData readAttributeDataHeader( FileStream i_fileStream )
        {
            CDtEditInformationData editInformationData = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_fileStream );
                // EDIT INFORMATION FILE ID
                byte[] readData = readFile( i_fileStream, EDIT_INFORMATION_FILE_ID_SIZE );
                // When the stream has no bytes left, the 4-byte id read comes back short, readFile
                // returns null, and the method returns null without logging.
                if( null != readData )
                {
                    // Id and size are decoded with BitConverter in the machine's byte order, which
                    // is little-endian on the usual .NET platforms.
                    int id = BitConverter.ToInt32( readData, 0 );

                    // EDIT INFORMATION FILE DATA TYPE
                    readData = readFile( i_fileStream, EDIT_INFORMATION_FILE_DATA_TYPE_SIZE );
                    if( null != readData )
                    {
                        byte dataType = readData[0];

                        // EDIT INFORMATION FILE DATA SIZE
                        readData = readFile( i_fileStream, EDIT_INFORMATION_FILE_DATA_SIZE_SIZE );
                        if( null != readData )
                        {
                            int dataSize = BitConverter.ToInt32( readData, 0 );

                            // The size must be non-negative and fit in the bytes left after the
                            // 9-byte header. In a 100-byte file with the position at 50, a size of
                            // 50 passes and 51 is rejected. A rejected header is logged and null
                            // returned, with the stream left just past the header.
                            if( ( 0 <= dataSize ) && ( dataSize <= i_fileStream.Length - i_fileStream.Position ) )
                            {
                                editInformationData = new CDtEditInformationData();
                                editInformationData.Id = id;
                                editInformationData.DataType = dataType;
                                editInformationData.DataSize = dataSize;
                            }
                            else
                            {
                                CDtDefines.LOGGER.LogComment( 1, "IWD編集情報ファイルが破損しています。 ID:{0}, DataType:{1}, DataSize:{2}", new object[] { id, dataType, dataSize } );
                            }
                        }
                        else
                        {
                            // Each truncation point logs the fields read so far. The bytes
                            // consumed by the short read are not given back to the stream.
                            CDtDefines.LOGGER.LogComment( 1, "IWD編集情報ファイルが破損しています。 ID:{0}, DataType:{1}", new object[] { id, dataType } );
                        }
                    }
                    else
                    {
                        CDtDefines.LOGGER.LogComment( 1, "IWD編集情報ファイルが破損しています。 ID:{0}", new object[] { id } );
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", editInformationData );
            }

            return editInformationData;
        }

        /// <summary>
        /// 編集情報の値を読込みます。
        /// </summary>
        /// <param name="i_fileStream">ファイルストリーム</param>
        /// <param name="i_editInformationData">編集情報</param>
        /// <returns>編集情報のデータ</returns>
        private static object readAttributeDataValue( FileStream i_fileStream, CDtEditInformationData i_editInformationData )
        {
            object editInformationValue = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_fileStream, i_editInformationData );

                // The decoding kind comes from the id table combined with the file's type byte,
                // not from the type byte alone.
                DtEditInformationDataType dataType = getDataType( i_editInformationData );
                
                switch( dataType )
                {
                    case DtEditInformationDataType.Byte:
                    case DtEditInformationDataType.Short:
                    case DtEditInformationDataType.Int:
                    case DtEditInformationDataType.DWord:
                    case DtEditInformationDataType.CharString:
                    case DtEditInformationDataType.String:
                        // Scalar and string kinds all go through readNormalData, which reads the
                        // full DataSize bytes in one call.
                        editInformationValue = readNormalData( i_fileStream, dataType, i_editInformationData.DataSize );
                        break;

                    case DtEditInformationDataType.IndexInt:
                        // IndexInt values become int arrays read four bytes at a time.
                        editInformationValue = readIndexData( i_fileStream, dataType, i_editInformationData.DataSize );
                        break;

                    // Unknown and Error values are both kept as the raw DataSize-byte array, so
                    // the stream stays aligned. Only the log written by getDataType tells an Error
                    // record apart.
                    case DtEditInformationDataType.Unknown:
                        //解析割当未ID（CDtIwdInformation.DtIwdAttributeId)の情報をバイト列のまま読み込む
                        editInformationValue = readFile( i_fileStream, i_editInformationData.DataSize );
                        break;

                    case DtEditInformationDataType.Error:
                        editInformationValue = readFile( i_fileStream, i_editInformationData.DataSize );
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", editInformationValue );
            }

            return editInformationValue;
        }

        /// <summary>
        /// 通常のデータを読込みます。
        /// </summary>
        /// <param name="i_fileStream">ファイルストリーム</param>
        /// <param name="i_dataType">データタイプ</param>
        /// <param name="i_dataSize">データサイズ</param>
        /// <returns>読込んだデータ</returns>
        private static object readNormalData( FileStream i_fileStream, DtEditInformationDataType i_dataType, int i_dataSize )
        {
            object editInformationValue = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_fileStream, i_dataType, i_dataSize );

                // All DataSize bytes are read at once, even when the decoded type uses fewer, so
                // the stream ends exactly after the value.
                byte[] readData = readFile( i_fileStream, i_dataSize );
                // A short read gives null, and the attribute value stays null.
                if( null != readData )
                {
                    switch( i_dataType )
                    {
                        case DtEditInformationDataType.Byte:
                            editInformationValue = readData[0];
                            break;
                        case DtEditInformationDataType.Short:
                            // Short and Int read from the start of the array and need at least 2
                            // and 4 bytes. A shorter value makes BitConverter throw, and the
                            // exception propagates to Analyze.
                            editInformationValue = BitConverter.ToInt16( readData, 0 );
                            break;
                        case DtEditInformationDataType.Int:
                            editInformationValue = BitConverter.ToInt32( readData, 0 );
                            break;
                        case DtEditInformationDataType.DWord:
                            editInformationValue = BitConverter.ToUInt32( readData, 0 );
                            break;
                        case DtEditInformationDataType.CharString:
                            // Each byte becomes one character; bytes above 0x7F decode to "?".
                            editInformationValue = Encoding.ASCII.GetString( readData );
                            break;
                        case DtEditInformationDataType.String:
                            editInformationValue = Encoding.Unicode.GetString( readData );
                            break;
                    }

                    //終端の文字列終端（\0）を取り除く
                    string strValue = editInformationValue as string;
                    // Only one trailing NUL is removed: "AB\0" becomes "AB", "AB\0\0" becomes
                    // "AB\0", and a value without a NUL is kept as it is. Non-string results skip
                    // this step because the as-cast yields null.
                    if( null != strValue )
                    {
                        if( strValue.EndsWith( "\0", System.StringComparison.OrdinalIgnoreCase ) )
                        {
                            editInformationValue = strValue.Remove( strValue.Length - 1, 1 );
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", editInformationValue );
            }

            return editInformationValue;
        }

        /// <summary>
        /// インデックスデータを読込みます。
        /// </summary>
        /// <param name="i_fileStream">ファイルストリーム</param>
        /// <param name="i_dataType">データタイプ</param>
        /// <param name="i_dataSize">データサイズ</param>
        /// <returns>読込んだデータ</returns>
        private static object readIndexData( FileStream i_fileStream, DtEditInformationDataType i_dataType, int i_dataSize )
        {
            int[] editInformationValue = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_fileStream, i_dataType, i_dataSize );

                // The element count is DataSize divided by four with integer division: 12 bytes
                // give 3 ints and 0 bytes give an empty array.
                int iIndexSize = i_dataSize / sizeof( int );
                editInformationValue = new int[iIndexSize];
                for( int i = 0; i < iIndexSize; i++ )
                {
                    // Each element is read separately. A failed read leaves that slot at its
                    // default 0 and the loop continues.
                    byte[] readData = readFile( i_fileStream, sizeof( int ) );
                    if( null != readData )
                    {
                        editInformationValue.SetValue( BitConverter.ToInt32( readData, 0 ), i );
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", editInformationValue );
            }

            return editInformationValue;
        }

        /// <summary>
        /// ファイルポインタを、編集情報の情報値の先頭に戻します。
        /// </summary>
        /// <param name="i_editInformationData">編集情報</param>
        /// <param name="io_fileStream">ファイルストリーム</param>
        private static void returnFilePosition( CDtEditInformationData i_editInformationData, ref FileStream io_fileStream )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_editInformationData, io_fileStream );

                // The record length is 4 + 1 + 4 header bytes plus the value size, so a 4-byte Int
                // value moves the stream 13 bytes back onto the record's id field. The stream is
                // assumed to sit just past the record's value, where readAttributeData leaves it
                // after a complete read.
                long seekReadSize = EDIT_INFORMATION_FILE_ID_SIZE + EDIT_INFORMATION_FILE_DATA_TYPE_SIZE + EDIT_INFORMATION_FILE_DATA_SIZE_SIZE + i_editInformationData.DataSize;
                io_fileStream.Seek( 0 - seekReadSize, SeekOrigin.Current );
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result1 = {0}", io_fileStream );
            }
        }

        /// <summary>
        /// IWD編集情報の種別を取得します。
        /// </summary>
        /// <param name="i_editInformationData">編集情報</param>
        /// <returns>IWD編集情報の種別</returns>
        private static DtEditInformationDataType getDataType( CDtEditInformationData i_editInformationData )
        {
            DtEditInformationDataType targetDataType = DtEditInformationDataType.None;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_editInformationData );

                CDtIwdInformation.DtIwdAttributeId id = (CDtIwdInformation.DtIwdAttributeId)i_editInformationData.Id;
                // Looks up by id only, in the table built by createIwdDataTypeTable; if that has
                // not run, the static field is null and the lookup throws. An id missing from the
                // table is reported as Unknown without checking its type byte.
                if( s_iwdDataTypeTable.TryGetValue( id, out targetDataType ) )
                {
                    switch( targetDataType )
                    {
                        case DtEditInformationDataType.Byte:
                        case DtEditInformationDataType.Short:
                        case DtEditInformationDataType.Int:
                        case DtEditInformationDataType.DWord:
                        case DtEditInformationDataType.CharString:
                        case DtEditInformationDataType.String:
                            // 通常のデータ型である場合、ファイルに記録されている情報もIWD_PM_DATATYPE_NORMALでなければならない
                            if( !IWD_PM_DATATYPE_NORMAL.Equals( i_editInformationData.DataType ) )
                            {
                                CDtDefines.LOGGER.LogComment( 1, "IWD編集情報ファイル内のデータタイプ{0}が不正です。", new object[] { targetDataType } );
                                targetDataType = DtEditInformationDataType.Error;
                            }
                            break;
                        case DtEditInformationDataType.IndexInt:
                            // Index型である場合、ファイルに記録されている情報も(IWD_PM_DATATYPE_INDEXでなければならない
                            if( !IWD_PM_DATATYPE_INDEX.Equals( i_editInformationData.DataType ) )
                            {
                                CDtDefines.LOGGER.LogComment( 1, "IWD編集情報ファイル内のデータタイプ{0}が不正です。", new object[] { targetDataType } );
                                targetDataType = DtEditInformationDataType.Error;
                            }
                            break;

                        default:
                            break;
                    }
                }
                else
                {
                    // データタイプテーブルに存在しないIDは、未知データとして扱う。
                    targetDataType = DtEditInformationDataType.Unknown;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", targetDataType );
            }

            return targetDataType;
        }

        /// <summary>
        /// ファイルを読込みます。
        /// </summary>
        /// <param name="i_fileStream">ファイルストリーム</param>
        /// <param name="i_readDataSize">読込みサイズ</param>
        /// <returns>読込んだデータ</returns>
        private static byte[] readFile( FileStream i_fileStream, int i_readDataSize )
        {
            byte[] readData = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_fileStream, i_readDataSize );
                // A buffer of exactly the requested size is allocated. For a zero size, Read
                // returns 0, which equals the request, so an empty array rather than null comes
                // back.
                readData = new byte[i_readDataSize];
                // Any count short of the request, such as at the end of the stream, makes the
                // result null; callers treat null as no data. Bytes that were read are still
                // consumed from the stream.
                if( i_readDataSize != i_fileStream.Read( readData, 0, i_readDataSize ) )
                {
                    readData = null;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", readData );
            }
            return readData;
        }

        #endregion

        #region 注釈情報解析

        /// <summary>
        /// 注釈情報を解析し、注釈情報に設定します。
        /// </summary>
        /// <param name="i_annotationIndexFile">pagemdlファイル名</param>
        /// <param name="i_annotationDataFile">pagemdtファイル名</param>
        /// <returns><see cref="Dictionary(int, object)"/>注釈情報一覧</returns>
        private static Dictionary<int, object> analyzeAnnotationInformation( string i_annotationIndexFile, string i_annotationDataFile )
        {
            Dictionary<int, object> annotationInformationList = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_annotationIndexFile, i_annotationDataFile );
                // This method only adds logging around
                // CDtIwdPageObjectManager.GetIwdPageObjectList, which reads the index and data
                // files for the Annotation category.
                annotationInformationList = CDtIwdPageObjectManager.GetIwdPageObjectList( i_annotationIndexFile, i_annotationDataFile, DtPMCategory.Annotation );
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", annotationInformationList );
            }

            return annotationInformationList;
        }

        #endregion

        #endregion

        #endregion

        #endregion

        #endregion

        #region 内部クラス(Inner Class)

        /// <summary>
        /// IWD編集情報ファイルから読み込んだ1件分の編集情報
        /// </summary>
        private class CDtEditInformationData
        {
            /// <summary>ID</summary>
            public int Id
            {
                // The raw 4-byte id from the header. It may or may not be a named DtIwdAttributeId
                // member.
                get;
                set;
            }

            /// <summary>データタイプ</summary>
            public byte DataType
            {
                // The file's type byte as read. getDataType compares it with 1 for scalar and
                // string kinds and 2 for index arrays.
                get;
                set;
            }

            /// <summary>データサイズ</summary>
            public int DataSize
            {
                // The value length in bytes, checked when the header is read to be non-negative
                // and within the remaining stream. returnFilePosition adds it to the 9 header
                // bytes.
                get;
                set;
            }

            /// <summary>値</summary>
            public object Value
            {
                // Filled after the header by readAttributeDataValue. It holds a boxed byte, short,
                // int or uint, a string, an int array, a raw byte array, or null after a short
                // read.
                get;
                set;
            }

            /// <summary>
            /// 編集情報の文字列表現を返します。
            /// </summary>
            /// <returns>編集情報の文字列表現</returns>
            public override string ToString()
            {
                // Used by the logging calls. Value prints through its own ToString, so arrays show
                // only their type name, not their contents.
                return string.Format( CultureInfo.CurrentCulture, "Id : {0}, DataType : {1}, DataSize : {2}, Value : {3}", Id, DataType, DataSize, Value );
            }
        }

        /// <summary>
        /// 編集情報のデータ種別
        /// </summary>
        private enum DtEditInformationDataType : int
        {
            /// <summary>なし</summary>
            None = 0,
            /// <summary>1バイト値</summary>
            Byte = 1,
            /// <summary>2バイト値</summary>
            Short = 2,
            /// <summary>4バイト符号付き値</summary>
            Int = 3,
            /// <summary>4バイト符号なし値</summary>
            DWord = 4,
            /// <summary>ASCII文字列</summary>
            CharString = 5,
            /// <summary>Unicode文字列</summary>
            String = 6,
            /// <summary>4バイト値のインデックス配列</summary>
            IndexInt = 7,
            /// <summary>未知データ</summary>
            Unknown = 8,
            /// <summary>不正データ</summary>
            Error = 9,
        }

        #endregion
    }
}
