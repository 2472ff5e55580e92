/*
 * Loads custom settings from CustomSettings.xml in the BinderLib local application data folder
 * when an instance is constructed. The results are exposed through properties that only this class
 * sets. read first assigns defaults, then streams the file with an XmlTextReader. On each known
 * top-level element it hands the same reader to a tag-specific method that consumes nodes up to
 * that element's end tag. After reading, the CDCT target printer is derived from the mode and the
 * collected friendly names. read catches failures and puts the CDCT mode, job-edit flag and name
 * list back to their defaults, so a bad file does not make construction throw.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Common
{
    using Convert = System.Convert;
    /// <summary>
    /// カスタムの設定
    /// </summary>
    public class CDtCustomSettings
    {
        #region Constant

        /// <summary>
        /// When this file is absent, every property keeps the defaults set at the start of read.
        /// </summary>
        private const string SETTINGS_FILE = "CustomSettings.xml"; // カスタムの設定ファイル名

        // taskmail common
        private const string DEVICE_SETTINGS_TAG = "DeviceSettings";  //デバイス設定情報
        private const string DEBUG_SETTINGS_TAG = "DebugSettings";  // デバッグ用設定情報
        /// <summary>
        /// Child element of DeviceSettings that contains the Mode and FriendlyName elements.
        /// </summary>
        private const string DEVMODE_INITIALIZE_TAG = "DEVMODEInitialize";

        /// <summary>
        /// read inspects only the first attribute of DeviceSettings, so this attribute must come
        /// first to be seen.
        /// </summary>
        private const string DEVICE_SETTINGS_VERSION_ATTRIBUTE = "version";

        // taskmail debug
        private const string DEBUG_JOBEDITANDPREVIEW_TAG = "CCDJobEditAndPreview";
        private const string DEBUG_JOBEDITANDPREVIEW_ENABLE_ATTRIBUTE = "Enable";
        /// <summary>
        /// Compared ignoring case, so "True" and "TRUE" also enable the feature; any other text
        /// disables it.
        /// </summary>
        private const string JOBEDITANDPREVIEW_ENABLE_VALUE = "true";
        private const string JOBEDITANDPREVIEW_DISABLE_VALUE = "false";

        /// <summary>
        /// カスタムの設定ファイル Version
        /// </summary>
        private const int DEVICE_SETTINGS_MAJOR_VERSION = 1;
        /// <summary>
        /// Together with the major constant, this forms version 1.1. That is the default when no
        /// version attribute is read and the limit a file's version is compared against.
        /// </summary>
        private const int DEVICE_SETTINGS_MINOR_VERSION = 1;

        // CDCT連携初期化設定 tag
        private const string CDCT_MODE_TAG = "Mode";
        private const string CDCT_FRIENDLY_NAME_TAG = "FriendlyName";

        // Output.Settings tag 
        private const string OUTPUT_SETTINGS_TAG = "OutputSettings";
        private const string OUTPUT_WARNING_MANUSCRIPT_OUT_OF_AREA_TAG = "WarningManuscriptOutOfArea";
        /// <summary>
        /// Parsed as a double with the invariant culture, so a decimal point is required: "0.5"
        /// works, while "0,5" fails and is logged.
        /// </summary>
        private const string OUTPUT_WARNING_MANUSCRIPT_OUT_OF_AREA_THRESHOLD_LENGTH_ATTRIBUTE = "ThresholdLength";

        // File.Convert tag
        private const string FILE_CONVERT_SETTINGS_TAG = "FileConvertSettings";
        private const string FILE_CONVERT_WORK_IMAGE_RESOLUTION = "WorkImageResolution";
        private const string FILE_CONVERT_IS_DRAW_ANNOTATION = "IsDrawAnnotation";
        /// <summary>
        /// IsDrawAnnotation becomes true only for this text, compared ignoring case.
        /// </summary>
        private const string FILE_CONVERT_DRAW_ANNOTATION_VALUE = "true";
        private const string FILE_CONVERT_DONT_DRAW_ANNOTATION_VALUE = "false";
        private const string FILE_CONVERT_WORK_IMAGE_FILE_SIZE_LIMIT = "WorkImageFileSizeLimit";

        /// <summary>
        /// read recognises this tag but reads nothing inside it.
        /// </summary>
        private const string CONFLICT_SETTINGS_TAG = "ConflictSettings"; //競合時の設定情報

        #endregion

        #region Instance Member

        /// <summary>
        /// Created in the constructor before read runs. read clears it, and the DeviceSettings
        /// reader appends to it.
        /// </summary>
        private List<string> _cdctFriendlyNameList = null;

        /// <summary>
        /// CDCT連携WizardのFriendlyNameのリスト
        /// </summary>
        public ReadOnlyCollection<string> CdctFriendlyNameList
        {
            get
            {
                // AsReadOnly wraps the live list, so callers see its current names but cannot add
                // or remove any.
                return _cdctFriendlyNameList.AsReadOnly();
            }
        }

        /// <summary>
        /// CDCT連携時の起動設定
        /// </summary>
        public DtCdctMode CdctMode
        {
            get;
            private set;
        }

        /// <summary>
        /// CDCT連携時の対象の複合機
        /// </summary>
        public DtCdctObjectPrinter CdctObjectPrinter
        {
            get;
            private set;
        }

        /// <summary>
        /// カスタムの設定ファイルのメジャーバージョン
        /// </summary>
        public int DeviceSettingsMajorVersion
        {
            get;
            private set;
        }

        /// <summary>
        /// カスタムの設定ファイルのマイナーバージョン
        /// </summary>
        public int DeviceSettingsMinorVersion
        {
            get;
            private set;
        }

        /// <summary>
        /// JobEditAndPreviewの機能が有効かどうか
        /// </summary>
        public bool IsEnableJobEditAndPreview
        {
            get;
            private set;
        }

        /// <summary>
        /// CustomSettings.xml output.settings warning.manuscriptoutofarea->threshold length 
        /// </summary>
        public double OutputWarningManuscriptOutOfAreaThresholdLength
        {
            get;
            private set;
        }

        /// <summary>
        /// settings -> file convert で指定する AMT変換時にWorkimgファイルを出力する際のサイズを変更するかどうか 
        /// </summary>
        public double? FileConvertWorkImageResolution
        {
            get;
            private set;
        }

        /// <summary>
        /// settings -> file convert で指定する  AMT変換時にWorkimgファイルを出力する際のアノテーションを描画するかどうか 
        /// </summary>
        public bool? IsDrawAnnotation
        {
            get;
            private set;
        }

        /// <summary>
        /// settings -> file convert で指定する Workimgファイルのサイズ上限
        /// </summary>
        public int? WorkImageFileSizeLimit
        {
            get;
            private set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtCustomSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name );

                _cdctFriendlyNameList = new List<string>();

                read();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// 内容の取得
        /// </summary>
        private void read()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name );

                // Everything assigned from here to the path is the fallback kept whenever the
                // file, a tag or an attribute is missing. The nullable values stay null to mean
                // the file gave no value.
                CdctMode = DtCdctMode.BasicInit;
                IsEnableJobEditAndPreview = false;
                CdctObjectPrinter = DtCdctObjectPrinter.NoObjectPrinter;
                DeviceSettingsMajorVersion = DEVICE_SETTINGS_MAJOR_VERSION;
                DeviceSettingsMinorVersion = DEVICE_SETTINGS_MINOR_VERSION;
                _cdctFriendlyNameList.Clear();
                OutputWarningManuscriptOutOfAreaThresholdLength = 1.0; // デフォルトは1mm
                FileConvertWorkImageResolution = null;
                IsDrawAnnotation = null;
                WorkImageFileSizeLimit = null;

                string path = string.Format( CultureInfo.InvariantCulture, @"{0}\{1}", CIwAppEnvironment.GetLocalAppDataPath( "BinderLib", LocaleType.Neutral ), SETTINGS_FILE );
                // A missing file is not treated as an error. Reading is skipped and only the
                // printer derivation below runs, which with BasicInit and no names gives
                // NoObjectPrinter.
                if( File.Exists( path ) )
                {
                    using( XmlTextReader reader = CDtXmlSerializer.Read( path, false ) )
                    {
                        // Only element names are compared here. The tag readers advance this same
                        // reader, so when one returns, this loop continues after that element's
                        // end tag.
                        while( reader.Read() )
                        {
                            if( reader.NodeType == XmlNodeType.Element )
                            {
                                if( reader.Name == DEVICE_SETTINGS_TAG )
                                {
                                    // Only the first attribute is checked. If it is not version,
                                    // the version stays 1.1 and the file is read as current.
                                    if( reader.MoveToFirstAttribute() )
                                    {
                                        // version
                                        if( reader.Name == DEVICE_SETTINGS_VERSION_ATTRIBUTE )
                                        {
                                            try
                                            {
                                                SetVersionInfo( reader.Value );
                                            }
                                            catch( System.ArgumentException )
                                            {
                                                CDtDefines.LOGGER.LogError( "タグ<{0}>のバージョンが不正のため、ファイルの読み込みに失敗しました。{0} {1}=\"{2}\"", DEVICE_SETTINGS_TAG, DEVICE_SETTINGS_VERSION_ATTRIBUTE, reader.Value );
                                                CdctMode = DtCdctMode.BasicInit;
                                                break;
                                            }

                                            // Example: version "2.0" has major 2, which is above
                                            // 1, and stops reading. "1.5" has minor 5, above 1, so
                                            // it is logged and read on. "1.0" or "1.1" take the
                                            // normal path. The second test compares only the minor
                                            // parts, so "0.5" also counts as higher.
                                            if( DEVICE_SETTINGS_MAJOR_VERSION < DeviceSettingsMajorVersion )
                                            {
                                                CDtDefines.LOGGER.LogError( "タグ<{0}>のバージョンが読み込み不可能な上位バージョンV{1}であるため、読み込みに失敗しました。 当該バージョン V{2}.{3:D2}", DEVICE_SETTINGS_TAG, reader.Value, DEVICE_SETTINGS_MAJOR_VERSION, DEVICE_SETTINGS_MINOR_VERSION );
                                                CdctMode = DtCdctMode.BasicInit;
                                                break;
                                            }
                                            else if( DEVICE_SETTINGS_MINOR_VERSION < DeviceSettingsMinorVersion )
                                            {
                                                CDtDefines.LOGGER.LogError( "タグ<{0}>のバージョンが現在より上位のバージョンV{1}であるため、読み込み可能なV{2}.{3:D2}準拠の設定のみ読み込みます。", DEVICE_SETTINGS_TAG, reader.Value, DEVICE_SETTINGS_MAJOR_VERSION, DEVICE_SETTINGS_MINOR_VERSION );
                                                // 上位バージョンを読み込んだ場合は上位バージョンの規定に従わず、下位互換性に従ってタグ属性を読み込む
                                            }
                                            else
                                            {
                                                CDtDefines.LOGGER.LogComment( 1U, "V{0}.{1:D2}準拠の設定でDevmodeの初期化を実行します。", DEVICE_SETTINGS_MAJOR_VERSION, DEVICE_SETTINGS_MINOR_VERSION );
                                            }
                                        }
                                    }

                                    // Runs for every DeviceSettings element, including one whose
                                    // version was logged as newer.
                                    readDeviceSettingsTag( reader );
                                }
                                else if( reader.Name == OUTPUT_SETTINGS_TAG )
                                {
                                    readOutputSettingsTag( reader );
                                }
                                else if( reader.Name == FILE_CONVERT_SETTINGS_TAG )
                                {
                                    readFileConvertSettingsTag( reader );
                                }
                                else if( reader.Name == CONFLICT_SETTINGS_TAG )
                                {
                                }
                                else if( reader.Name == DEBUG_SETTINGS_TAG )
                                {
                                    readDebugSettingsTag( reader );
                                }
                            }
                        }
                    }
                }

                // FactoryReset discards any friendly names read from the file and clears the
                // target printer.
                if( this.CdctMode == DtCdctMode.FactoryReset )
                {
                    this.CdctObjectPrinter = DtCdctObjectPrinter.NoObjectPrinter;
                    this._cdctFriendlyNameList.Clear();
                }
                // 2018.1 2019.1のとき、Wizardの指定がある場合はCDCTを起動し、指定がない場合は通常起動する
                else if( this.CdctMode == DtCdctMode.BasicInit || this.CdctMode == DtCdctMode.Iwpm )
                {
                    // A single name is enough to select SpecifiedPrinter. Any mode other than the
                    // three handled here keeps NoObjectPrinter from the defaults.
                    if( this._cdctFriendlyNameList.Count > 0 )
                    {
                        this.CdctObjectPrinter = DtCdctObjectPrinter.SpecifiedPrinter;
                    }
                    else
                    {
                        this.CdctObjectPrinter = DtCdctObjectPrinter.NoObjectPrinter;
                    }
                }
            }
            catch( Exception )
            {
                CdctMode = DtCdctMode.BasicInit;
                IsEnableJobEditAndPreview = false;
                _cdctFriendlyNameList.Clear();
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// バージョン情報設定
        /// </summary>
        /// <param name="i_version">バージョンを表す文字列（Major.Minor)</param>
        /// <exception cref="T:System.ArgumentNullException">引数</exception>
        /// <exception cref="T:System.ArgumentException">例外条件の説明</exception>
        private void SetVersionInfo( string i_version )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart( this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_version );

                // Accepts one or more digits, a dot, then one or more digits. "1.1" and "01.10"
                // pass; "1", "1.1.0" and " 1.1" do not.
                Regex regex = new Regex( "^[0-9]+\\.[0-9]+$" );

                if( regex.IsMatch( i_version ) )
                {
                    string[] versionList = i_version.Split( new char[] { '.' } );

                    // The regex guarantees exactly two parts. A digit run too large for Int32
                    // throws OverflowException, which read's ArgumentException handler does not
                    // catch, so it reaches read's general handler.
                    DeviceSettingsMajorVersion = Convert.ToInt32( versionList[0], CultureInfo.InvariantCulture );
                    DeviceSettingsMinorVersion = Convert.ToInt32( versionList[1], CultureInfo.InvariantCulture );
                }
                else
                {
                    // Thrown after logging so that read stops reading and falls back to BasicInit.
                    ArgumentException ex = new ArgumentException( "SetVersionInfo", "i_version" );

                    CDtDefines.LOGGER.LogErrorException( ex );

                    throw ex;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd( this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name );
            }
        }

        /// <summary>
        /// DeviceSettingsタグ部分読み込み
        /// </summary>
        /// <param name="i_xmlTextReader">xmltextreader</param>
        private void readDeviceSettingsTag( XmlTextReader i_xmlTextReader )
        {
            // Consumes nodes until the DeviceSettings end tag; elements other than
            // DEVMODEInitialize are passed over.
            while( i_xmlTextReader.Read() )
            {
                if( i_xmlTextReader.NodeType == XmlNodeType.Element )
                {
                    if( i_xmlTextReader.Name == DEVMODE_INITIALIZE_TAG )
                    {
                        // The inner loop ends at the DEVMODEInitialize end tag, and then the outer
                        // loop continues toward DeviceSettings' end.
                        while( i_xmlTextReader.Read() )
                        {
                            if( i_xmlTextReader.NodeType == XmlNodeType.Element )
                            {
                                if( i_xmlTextReader.Name == CDCT_MODE_TAG )
                                {
                                    // Moves from the Mode start tag to its text node, so Value
                                    // holds the mode text.
                                    i_xmlTextReader.Read(); // read inner text
                                    DtCdctMode tempCdctMode;
                                    // Parsing ignores case, so "factoryreset" maps to
                                    // FactoryReset. If Mode appears more than once, the last one
                                    // wins.
                                    bool isParseSuccessful = Enum.TryParse( i_xmlTextReader.Value, true, out tempCdctMode );

                                    if( isParseSuccessful == true )
                                    {
                                        CdctMode = tempCdctMode;
                                    }
                                    else
                                    {
                                        // 不明な文字列がある場合は、ファイルの値にかかわらずBasicInitに設定してやり過ごす
                                        CdctMode = DtCdctMode.BasicInit;

                                        CDtDefines.LOGGER.LogError( "タグ<{0}>に不明な文字列 {1} がありました。", CDCT_MODE_TAG, i_xmlTextReader.Value );
                                    }
                                }
                                else if( i_xmlTextReader.Name == CDCT_FRIENDLY_NAME_TAG )
                                {
                                    i_xmlTextReader.Read(); // read inner text
                                    // Each FriendlyName element appends one entry, and duplicates
                                    // are kept.
                                    _cdctFriendlyNameList.Add( i_xmlTextReader.Value );
                                }
                            }
                            else if( i_xmlTextReader.NodeType == XmlNodeType.EndElement
                                     && i_xmlTextReader.Name == DEVMODE_INITIALIZE_TAG )
                            {
                                break;
                            }
                        }
                    }
                }
                else if( i_xmlTextReader.NodeType == XmlNodeType.EndElement )
                {
                    if( i_xmlTextReader.Name == DEVICE_SETTINGS_TAG )
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// OutputSettingsタグ部分読み込み
        /// </summary>
        /// <param name="i_xmlTextReader">xmltextreader</param>
        private void readOutputSettingsTag( XmlTextReader i_xmlTextReader )
        {
            // Loops until the OutputSettings end tag. Unknown elements produce warnings rather
            // than stopping the read.
            while( i_xmlTextReader.Read() )
            {
                if( i_xmlTextReader.NodeType == XmlNodeType.Element )
                {
                    if( i_xmlTextReader.Name == OUTPUT_WARNING_MANUSCRIPT_OUT_OF_AREA_TAG )
                    {
                        // 1属性のみ
                        for( bool canMove = i_xmlTextReader.MoveToFirstAttribute();
                            canMove;
                            canMove = i_xmlTextReader.MoveToNextAttribute() )
                        {
                            // Every attribute is walked; any attribute other than ThresholdLength
                            // is only logged as a warning.
                            if( i_xmlTextReader.Name == OUTPUT_WARNING_MANUSCRIPT_OUT_OF_AREA_THRESHOLD_LENGTH_ATTRIBUTE )
                            {
                                try
                                {
                                    // On a failed parse, the error is logged and the previous
                                    // value is kept, which is 1.0 unless an earlier element set
                                    // it.
                                    double d = Convert.ToDouble( i_xmlTextReader.Value, CultureInfo.InvariantCulture );

                                    OutputWarningManuscriptOutOfAreaThresholdLength = d;
                                }
                                catch( Exception e )
                                {
                                    CDtDefines.LOGGER.LogError( "OutputSettings invalid value: {0}={1}", i_xmlTextReader.Name, i_xmlTextReader.Value );
                                    CDtDefines.LOGGER.LogErrorException( e );
                                }
                            }
                            else
                            {
                                CDtDefines.LOGGER.LogWarning( "OutputSettings unknown attribute: {0}.{1}", OUTPUT_WARNING_MANUSCRIPT_OUT_OF_AREA_TAG, i_xmlTextReader.Name );
                            }
                        }
                    }
                    else
                    {
                        CDtDefines.LOGGER.LogWarning( "OutputSettings unknown tag: {0}", i_xmlTextReader.Name );
                    }
                }
                else if( i_xmlTextReader.NodeType == XmlNodeType.EndElement )
                {
                    if( i_xmlTextReader.Name == OUTPUT_SETTINGS_TAG )
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// FileConvertSettingsタグ部分読み込み
        /// </summary>
        /// <param name="i_xmlTextReader">xmltextreader</param>
        private void readFileConvertSettingsTag( XmlTextReader i_xmlTextReader )
        {
            while( i_xmlTextReader.Read() )
            {
                if( i_xmlTextReader.NodeType == XmlNodeType.Element )
                {
                    if( i_xmlTextReader.Name == FILE_CONVERT_WORK_IMAGE_RESOLUTION )
                    {
                        // ReadString returns the element's text. There is no handler here, so a
                        // value that is not a number aborts the whole read through read's catch.
                        string value = i_xmlTextReader.ReadString();

                        this.FileConvertWorkImageResolution = Convert.ToDouble( value, CultureInfo.InvariantCulture );
                    }
                    else if( i_xmlTextReader.Name == FILE_CONVERT_IS_DRAW_ANNOTATION )
                    {
                        string value = i_xmlTextReader.ReadString();

                        // Any text other than "true" ignoring case, including "1" or an empty
                        // string, sets false rather than leaving null.
                        this.IsDrawAnnotation = String.Equals( value, FILE_CONVERT_DRAW_ANNOTATION_VALUE, StringComparison.OrdinalIgnoreCase );
                    }
                    else if( i_xmlTextReader.Name == FILE_CONVERT_WORK_IMAGE_FILE_SIZE_LIMIT )
                    {
                        string value = i_xmlTextReader.ReadString();

                        // Parsed as an Int32 with the invariant culture; a bad value takes the
                        // same failure path as the resolution.
                        this.WorkImageFileSizeLimit = Convert.ToInt32( value, CultureInfo.InvariantCulture );
                    }
                }
                else if( i_xmlTextReader.NodeType == XmlNodeType.EndElement )
                {
                    if( i_xmlTextReader.Name == FILE_CONVERT_SETTINGS_TAG )
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// DebugSettingsタグ部分読み込み
        /// </summary>
        /// <param name="i_xmlTextReader">xmltextreader</param>
        private void readDebugSettingsTag( XmlTextReader i_xmlTextReader )
        {
            // Unlike the other tag readers, this one catches its own failures. It logs the error,
            // turns the feature off and returns control to read's loop.
            try
            {
                while( i_xmlTextReader.Read() )
                {
                    if( i_xmlTextReader.NodeType == XmlNodeType.Element )
                    {
                        if( i_xmlTextReader.Name == DEBUG_JOBEDITANDPREVIEW_TAG )
                        {
                            // Only the first attribute is examined. If it is not Enable, the flag
                            // keeps its current value.
                            if( i_xmlTextReader.MoveToFirstAttribute() )
                            {
                                // Enable属性
                                if( i_xmlTextReader.Name == DEBUG_JOBEDITANDPREVIEW_ENABLE_ATTRIBUTE )
                                {
                                    // Enable属性の値がtrueのときだけ有効にする
                                    if( System.String.Equals( i_xmlTextReader.Value, JOBEDITANDPREVIEW_ENABLE_VALUE, System.StringComparison.OrdinalIgnoreCase ) )
                                    {
                                        IsEnableJobEditAndPreview = true;
                                    }
                                    else
                                    {
                                        IsEnableJobEditAndPreview = false;
                                    }
                                }
                            }
                        }
                    }
                    else if( i_xmlTextReader.NodeType == XmlNodeType.EndElement )
                    {
                        if( i_xmlTextReader.Name == DEBUG_SETTINGS_TAG )
                        {
                            break;
                        }
                    }
                }
            }
            catch( System.Exception e )
            {
                CDtDefines.LOGGER.LogError( "デバッグ用設定の読み込みに失敗しました。" );
                CDtDefines.LOGGER.LogErrorException( e );

                IsEnableJobEditAndPreview = false;
            }
        }

        /// <summary>
        /// 文字列に変換する。
        /// </summary>
        /// <returns>変換後の文字列</returns>
        public override string ToString()
        {
            // The name list is formatted with ReadOnlyCollection's inherited ToString, which
            // yields its type name rather than the names.
            return string.Format( CultureInfo.CurrentCulture, "CdctMode : {0} CdctFriendlyNameList : {1} DeviceSettingsMajorVersion : {2} DeviceSettingsMinorVersion : {3} IsEnableJobEditAndPreview : {4}", CdctMode, CdctFriendlyNameList, DeviceSettingsMajorVersion, DeviceSettingsMinorVersion, IsEnableJobEditAndPreview );
        }
        #endregion
    }
}
