/*
 * Holds the per-format parameters for one file being converted for import. An abstract base keeps
 * the target document path and requires a format tag and a DeepClone. Six subclasses each fix Kind
 * to one ConvertFileKind value and carry flags plus, except for the image variant, an insert-pages
 * mode passed in as an untyped object. Values are set through the constructor. Apart from
 * DocumentFilePath, which only this assembly can set, and the image filter and Q factor, no
 * property has a setter. DeepClone rebuilds an instance of the same subclass from the current
 * values, so a caller holding only the base type can copy it without knowing the format.
 */
using System.Collections.Generic;

namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    ///  IW Converter向けパラメータ情報
    /// </summary>
    public abstract class CDtConvertData
    {
        #region properties

        /// <summary>
        /// ファイル種類取得
        /// </summary>
        public abstract ConvertFileKind Kind { get; }

        /// <summary>
        /// 取込ファイルパス情報
        /// </summary>
        private string _documentFilePath;

        /// <summary>
        /// ファイルパス(読み出し)
        /// </summary>
        public string DocumentFilePath
        {
            // Returns what a subclass constructor stored. The base constructor assigns nothing, so
            // a subclass that never sets it reports null.
            get
            {
                return this._documentFilePath;
            }

            // The setter is internal, so outside this assembly the path is fixed once a
            // constructor has stored it. Every subclass shown assigns it through this setter
            // rather than through the field.
            internal set
            {
                this._documentFilePath = value;
            }
        }
        #endregion


        #region constructors
        /// <summary>
        /// ディフォルトコンストラクタ
        /// </summary>
        protected CDtConvertData()
        {
            // No code
        }

        #endregion

        #region private methods

        /// <summary>
        /// Data & data cloning method
        /// </summary>
        /// <returns></returns>
        public abstract CDtConvertData DeepClone();

        #endregion
    }


    #region Image

    /// <summary>
    ///  IW Image Convertファイル情報
    /// </summary>
    public class CDtImageFileData : CDtConvertData
    {
        #region constants

        /// <summary>
        /// 千鳥画像JPEG圧縮 DllImagePluginのQファクター
        /// </summary>
        private const int INSERT_IMAGE_QUALITY_FACTOR = 90;
        #endregion


        /// <summary>
        /// ファイル種類取得
        /// </summary>
        public override ConvertFileKind Kind
        {
            // The value is constant per type, so callers can switch on Kind instead of testing the
            // runtime type.
            get
            {
                return ConvertFileKind.Image;
            }
        }

        #region fields
        /// <summary>
        /// Keeps the caller's list object itself, not a copy. Only DeepClone makes a fresh list.
        /// </summary>
        private IList<string> _supportedImagePathList;

        #endregion

        #region properties

        /// <summary>
        /// 画像のファイル格納先
        /// </summary>
        public IList<string> SupportedImagePathList
        {
            // Exposes the stored list directly, so adding or removing entries through it changes
            // this instance. It is null when the constructor received null.
            get
            {
                return this._supportedImagePathList;
            }
        }
        /// <summary>
        /// フィルタ情報
        /// </summary>
        public DtPDFFilterType FilterType
        {
            // Unlike the data of the other subclasses, the filter and the Q factor can be changed
            // after construction through these public setters.
            get;
            set;
        }
        /// <summary>
        /// Ｑファクター情報
        /// </summary>
        public int QFactor
        {
            // Stored as given, with no range check anywhere in this class.
            get;
            set;
        }

        #endregion

        #region constructors

        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="i_fileList">画像保存先リスト</param>
        /// <param name="i_documentFilePath">格納先文書パス</param>
        /// <param name="i_filter">フィルタ設定</param>
        /// <param name="i_qFactor">qファクター設定</param>
        public CDtImageFileData(IList<string> i_fileList, string i_documentFilePath, DtPDFFilterType i_filter, int i_qFactor)
        {
            // The list reference is kept as passed, so later changes the caller makes to that list
            // show through SupportedImagePathList.
            this._supportedImagePathList = i_fileList;
            this.DocumentFilePath = i_documentFilePath;
            this.FilterType = i_filter;
            this.QFactor = i_qFactor;
        }

        /// <summary>
        /// Data & data cloning method
        /// </summary>
        /// <returns></returns>
        public override CDtConvertData DeepClone()
        {
            // A null list stays null in the clone instead of becoming an empty list, so the clone
            // and the source agree on null checks.
            IList<string> pathList = null;
            if (this._supportedImagePathList != null)
            {
                // Copies the entries into a new List<string>, so editing the clone's list leaves
                // this instance's list untouched. The strings themselves are shared, and .NET
                // strings cannot be modified.
                pathList = new List<string>(this._supportedImagePathList);
            }
            // Goes through the public constructor with the current values. For example, a source
            // with 3 paths and a Q factor of 75 yields a new object with its own 3-entry list and
            // a Q factor of 75.
            return new CDtImageFileData(pathList, this.DocumentFilePath, this.FilterType, this.QFactor);
        }
        #endregion

        #region private methods

        #endregion
    }
    #endregion

    /// <summary>
    /// Parameters for a PDF import: whether the file is a supported PDF, whether it is signed, the
    /// insert-pages mode, and whether the pages become a stamp background. Every value is set once
    /// at construction, and Kind reports PDF.
    /// </summary>
    public class CDtPDFFileData : CDtConvertData
    {
        #region fields
        /// <summary>
        /// These four fields have getters only, so the constructor is the only place they are
        /// written.
        /// </summary>
        private bool _isCorrectPdf;
        private bool _isSignature;
        /// <summary>
        /// Typed as object, so any value is accepted. The getter hands back the same reference
        /// without any check or conversion.
        /// </summary>
        private object _insertPagesMode;
        private bool _isChangeToStamp;

        #endregion fields
        /// <summary>
        /// ファイル種類取得
        /// </summary>
        public override ConvertFileKind Kind
        {
            get
            {
                return ConvertFileKind.PDF;
            }
        }
        #region properties

        /// <summary>
        /// 正常対応PDF判定
        /// </summary>
        public bool IsCorrectPdf
        {
            get
            {
                return this._isCorrectPdf;
            }
        }
        /// <summary>
        /// 署名対象判定
        /// CIwProgressStageStationConvertPdfToIWContinueの
        /// 内部で署名対象の場合、画像変換して署名情報を削除するので不要
        /// </summary>
        public bool IsSignature
        {
            get
            {
                return this._isSignature;
            }
        }
        /// <summary>
        /// 取込モード判定
        /// ProcessType.InsertPagesMode = 
        ///  InsertPagesMode.AfterPage
        ///  InsertPagesMode.BeforePage
        ///  InsertPagesMode.LastPages
        ///  の３種
        /// </summary>
        public object InsertPagesMode
        {
            get
            {
                return this._insertPagesMode;
            }
        }
        /// <summary>
        /// スタンプ化(背景化)か
        /// </summary>
        public bool IsChangeToStamp
        {
            get
            {
                return this._isChangeToStamp;
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="i_documentFilePath"></param>
        /// <param name="i_isCorrectPdf"></param>
        /// <param name="i_isSignature"></param>
        /// <param name="i_insertPagesMode"></param>
        /// <param name="i_isChangeToStamp"></param>
        public CDtPDFFileData(string i_documentFilePath, bool i_isCorrectPdf, bool i_isSignature, object i_insertPagesMode, bool i_isChangeToStamp)
        {
            // The path goes through the base class's internal setter. The other values are written
            // straight into the private fields.
            this.DocumentFilePath = i_documentFilePath;
            this._isCorrectPdf = i_isCorrectPdf;
            this._isSignature = i_isSignature;
            this._insertPagesMode = i_insertPagesMode;
            this._isChangeToStamp = i_isChangeToStamp;
        }
        /// <summary>
        /// Data & data copy(cloning) method
        /// </summary>
        /// <returns></returns>
        public override CDtConvertData DeepClone()
        {
            // Builds a new instance from the same five values. The mode is passed as a reference,
            // so the clone and the source hold the same object.
            return new CDtPDFFileData(this.DocumentFilePath, this._isCorrectPdf, this._isSignature, this._insertPagesMode, this._isChangeToStamp);
        }

        #endregion constructors

    }

    // P2.5-X
    #region App
    /// <summary>
    /// IW アプリケーションファイル Convert情報
    /// </summary>
    public class CDtAppFileData : CDtConvertData
    {
        #region fields
        /// <summary>
        /// Application-file imports carry only the target path and the insert-pages mode, which is
        /// held as an untyped object as in the PDF variant.
        /// </summary>
        private object _insertPagesMode;
        #endregion fields

        /// <summary>
        /// ファイル種類取得
        /// </summary>
        public override ConvertFileKind Kind
        {
            get
            {
                // Reports App, which is how a consumer holding a CDtConvertData tells this variant
                // apart.
                return ConvertFileKind.App;
            }
        }
        #region properties

        /// <summary>
        /// 取込モード判定
        /// ProcessType.InsertPagesMode = 
        ///  InsertPagesMode.AfterPage
        ///  InsertPagesMode.BeforePage
        ///  InsertPagesMode.LastPages
        ///  の３種
        /// </summary>
        public object InsertPagesMode
        {
            get
            {
                return this._insertPagesMode;
            }
        }
        #endregion properties


        #region constructors

        /// <summary>
        /// c'tor
        /// </summary>
        /// <param name="i_documentFilePath"></param>
        /// <param name="i_insertPagesMode"></param>
        public CDtAppFileData(string i_documentFilePath, object i_insertPagesMode)
        {
            this.DocumentFilePath = i_documentFilePath;
            // Stores the mode unchecked; a null mode is kept and returned as null.
            this._insertPagesMode = i_insertPagesMode;
        }

        /// <summary>
        /// data & data cloning method
        /// </summary>
        /// <returns></returns>
        public override CDtConvertData DeepClone()
        {
            // The clone shares the mode reference and the path string with the source. There is no
            // other state to copy.
            return new CDtAppFileData(this.DocumentFilePath, this._insertPagesMode);
        }
        #endregion constructors

    }
    #endregion App
    #region P3.0-X MODIFY OLD CODE / P3.0-I IWD-1169

    #region Iwd
    /// <summary>
    /// IWD ファイル Convert情報
    /// </summary>
    public class CDtIwdFileData : CDtConvertData
    {
        #region fields
        /// <summary>
        /// Next to the insert-pages mode, the IWD variant holds two flags: whether the file version
        /// is supported and whether annotation positions were rounded.
        /// </summary>
        private object _insertPagesMode;
        private bool _isSupportedVersion;
        /// <summary>
        /// Only stored here. Whatever decides the rounding runs before construction and passes the
        /// result in.
        /// </summary>
        private bool _isAnnDataRounded;
        #endregion fields

        /// <summary>
        /// ファイル種類取得
        /// </summary>
        public override ConvertFileKind Kind
        {
            get
            {
                return ConvertFileKind.Iwd;
            }
        }
        #region properties

        /// <summary>
        /// 取込モード判定
        /// ProcessType.InsertPagesMode = 
        ///  InsertPagesMode.AfterPage
        ///  InsertPagesMode.BeforePage
        ///  InsertPagesMode.LastPages
        ///  の３種
        /// </summary>
        public object InsertPagesMode
        {
            get
            {
                return this._insertPagesMode;
            }
        }

        /// <summary>
        /// サポート対象バージョン時にtrue
        /// </summary>
        public bool IsSupportedVersion
        {
            get
            {
                return this._isSupportedVersion;
            }
        }

        /// <summary>
        /// 注釈の表示座標に関わらず置き換えを行ったか
        /// true : 注釈の表示座標から遠かったか、注釈の表示座標を含むページが取り込ま
        ///        れなかった為、最終ページの[0,0]に置き換えられた。
        /// false: 注釈の表示座標から近いか、注釈の表示座標を含むページが取り込ま
        ///        れた為、正常に置き換えられた。
        /// </summary>
        public bool IsAnnDataRounded
        {
            get
            {
                return this._isAnnDataRounded;
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// c'tor
        /// </summary>
        /// <param name="i_documentFilePath"></param>
        /// <param name="i_insertPagesMode"></param>
        /// <param name="i_isSupportedVersion"></param>
        /// <param name="i_isAnnDataRounded"></param>
        public CDtIwdFileData(string i_documentFilePath, object i_insertPagesMode, bool i_isSupportedVersion, bool i_isAnnDataRounded)
        {
            this.DocumentFilePath = i_documentFilePath;
            this._insertPagesMode = i_insertPagesMode;
            // Both flags are copied as given. Nothing here checks them against each other or
            // against the mode.
            this._isSupportedVersion = i_isSupportedVersion;
            this._isAnnDataRounded = i_isAnnDataRounded;
        }
        /// <summary>
        /// data & data copy(cloning) method
        /// </summary>
        /// <returns></returns>
        public override CDtConvertData DeepClone()
        {
            // Rebuilds from all four constructor values in order. A field added to this class must
            // also be passed here, or clones will lose it.
            return new CDtIwdFileData(this.DocumentFilePath, this._insertPagesMode, this._isSupportedVersion, this._isAnnDataRounded);
        }
        #endregion constructors

    }
    #endregion Iww
    #region Binder
    /// <summary>
    /// Binder ファイル Convert情報
    /// </summary>
    public class CDtBinderFileData : CDtConvertData
    {
        #region fields
        /// <summary>
        /// The same four fields as CDtPDFFileData, with the same getters. Only Kind differs.
        /// </summary>
        private bool _isCorrectPdf;
        private bool _isSignature;
        private object _insertPagesMode;
        private bool _isChangeToStamp;

        #endregion fields
        /// <summary>
        /// ファイル種類取得
        /// </summary>
        public override ConvertFileKind Kind
        {
            get
            {
                // Reports Binder even though the data matches the PDF variant, so code that
                // dispatches on Kind treats the two apart.
                return ConvertFileKind.Binder;
            }
        }
        #region properties

        /// <summary>
        /// 正常対応PDF判定
        /// </summary>
        public bool IsCorrectPdf
        {
            get
            {
                return this._isCorrectPdf;
            }
        }
        /// <summary>
        /// 署名対象判定
        /// </summary>
        public bool IsSignature
        {
            get
            {
                return this._isSignature;
            }
        }
        /// <summary>
        /// 取込モード判定
        /// ProcessType.InsertPagesMode = 
        ///  InsertPagesMode.AfterPage
        ///  InsertPagesMode.BeforePage
        ///  InsertPagesMode.LastPages
        ///  の３種
        /// </summary>
        public object InsertPagesMode
        {
            get
            {
                return this._insertPagesMode;
            }
        }
        /// <summary>
        /// スタンプ化(背景化)か
        /// </summary>
        public bool IsChangeToStamp
        {
            get
            {
                return this._isChangeToStamp;
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// c'tor
        /// </summary>
        /// <param name="i_documentFilePath"></param>
        /// <param name="i_isCorrectPdf"></param>
        /// <param name="i_isSignature"></param>
        /// <param name="i_insertPagesMode"></param>
        /// <param name="i_changeToStamp"></param>
        public CDtBinderFileData(string i_documentFilePath, bool i_isCorrectPdf, bool i_isSignature, object i_insertPagesMode, bool i_changeToStamp)
        {
            this.DocumentFilePath = i_documentFilePath;
            this._isCorrectPdf = i_isCorrectPdf;
            this._isSignature = i_isSignature;
            this._insertPagesMode = i_insertPagesMode;
            // The parameter is named i_changeToStamp here, but it fills the same _isChangeToStamp
            // field as in the PDF variant.
            this._isChangeToStamp = i_changeToStamp;
        }
        /// <summary>
        /// data & data copy(cloning) method
        /// </summary>
        /// <returns></returns>
        public override CDtConvertData DeepClone()
        {
            // The argument order mirrors the constructor: path, correct-PDF flag, signature flag,
            // mode, stamp flag. Swapping two of the bools would still compile.
            return new CDtBinderFileData(this.DocumentFilePath, this._isCorrectPdf, this._isSignature, this._insertPagesMode, this._isChangeToStamp);
        }
        #endregion
    }
    #endregion Binder
    #region Iwe
    /// <summary>
    /// IWE ファイル Convert情報
    /// </summary>
    public class CDtIweFileData : CDtConvertData
    {
        #region fields
        /// <summary>
        /// The IWE variant keeps the insert-pages mode and the annotation-rounding flag but, unlike
        /// the IWD variant, has no version flag.
        /// </summary>
        private object _insertPagesMode;
        private bool _isAnnDataRounded;
        #endregion fields
        /// <summary>
        /// ファイル種類取得
        /// </summary>
        public override ConvertFileKind Kind
        {
            get
            {
                return ConvertFileKind.Iwe;
            }
        }

        #region properties

        /// <summary>
        /// 取込モード判定
        /// ProcessType.InsertPagesMode = 
        ///  InsertPagesMode.AfterPage
        ///  InsertPagesMode.BeforePage
        ///  InsertPagesMode.LastPages
        ///  の３種
        /// </summary>
        public object InsertPagesMode
        {
            get
            {
                return this._insertPagesMode;
            }
        }
        /// <summary>
        /// 注釈の表示座標に関わらず置き換えを行ったか
        /// true : 注釈の表示座標から遠かったか、注釈の表示座標を含むページが取り込ま
        ///        れなかった為、最終ページの[0,0]に置き換えられた。
        /// false: 注釈の表示座標から近いか、注釈の表示座標を含むページが取り込ま
        ///        れた為、正常に置き換えられた。
        /// </summary>
        public bool IsAnnDataRounded
        {
            get
            {
                return this._isAnnDataRounded;
            }
        }
        #endregion properties


        #region constructors
        /// <summary>
        /// C'tor
        /// </summary>
        /// <param name="i_documentFilePath"></param>
        /// <param name="i_insertPagesMode"></param>
        /// <param name="i_isAnnDataRounded"></param>
        public CDtIweFileData(string i_documentFilePath, object i_insertPagesMode, bool i_isAnnDataRounded)
        {
            this.DocumentFilePath = i_documentFilePath;
            this._insertPagesMode = i_insertPagesMode;
            // Stored as given; the value is not derived in this class.
            this._isAnnDataRounded = i_isAnnDataRounded;
        }

        /// <summary>
        /// Data & data copy(cloning) method
        /// </summary>
        /// <returns></returns>
        public override CDtConvertData DeepClone()
        {
            // Copies the path, the mode reference and the rounding flag into a new instance.
            return new CDtIweFileData(this.DocumentFilePath, this._insertPagesMode, this._isAnnDataRounded);
        }
        #endregion constructors

    }

    #endregion Iwe

    #endregion P3.0-I IWD-1169 / MODIFY OLD CODE


}
