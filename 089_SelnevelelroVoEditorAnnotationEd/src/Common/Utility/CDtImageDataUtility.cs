/*
 * Loads image files into WPF bitmaps for stamp-style annotations, and moves electronic seal
 * records between the seal store and signature annotation settings. The path-based loaders all go
 * through initializeBitmapImage or initializeDecodedBitmapImage. These open the file, decode it
 * fully and hand any failure to an ErrorActionHandler callback that the caller picks, so the
 * caller decides whether the user sees a message box or nothing at all. The seal store is reached
 * through a CDtESealControl that the calling method creates and initializes with the temporary
 * path. Records are then walked with FindESealData followed by NextESealData until it returns
 * null. ReflectESealData finds the base seal and its newest impression through GetESealData, then
 * hands the chosen record to ReflectESealDataToSettings, which fills the signature settings and
 * checks that the image loads.
 */
using System.Globalization;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.FileControl;
    using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.Editor.CDtDefines;

    /// <summary>
    /// スタンプ系アノテーションで使用する画像(申告画像、電子印鑑画像等)に関する業務データに対するユーティリティクラス。(static)
    /// </summary>
    internal static class CDtImageDataUtility
    {
        /// <summary>
        /// クラス名(ログ出力用)
        /// </summary>
        private const string TYPE_NAME = "CDtImageDataUtility";

        #region " Image Data "

        /// <summary>
        /// 申告画像情報(CDtImageAnnotationSettings)にデータを反映する。
        /// </summary>
        /// <param name="i_selectFilePath">選択されたファイルパス</param>
        /// <param name="io_imageSettings">申告画像情報(CDtImageAnnotationSettings)</param>
        /// <returns>成否</returns>
        internal static bool ReflectImageData(string i_selectFilePath, CDtImageAnnotationSettings io_imageSettings)
        {
            // ret stays false on every early exit, so both the caller and the exit log see false
            // unless the image was loaded and bound to the settings.
            bool ret = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0} {1}", i_selectFilePath, io_imageSettings);

                // フルパスを取得する。
                try
                {
                    Uri uri = new System.Uri(i_selectFilePath);
                    io_imageSettings.SourceFile = uri.LocalPath;
                }
                catch (System.UriFormatException exception)
                {
                    // エラーログ出力
                    CDtDefines.LOGGER.LogErrorException(exception);
                    // The empty SourceFile is not reported here. initializeBitmapImage treats an
                    // empty path as an ArgumentException and sends it through the callback chosen
                    // below, so the user still gets a message for a malformed path.
                    io_imageSettings.SourceFile = string.Empty;
                }
                catch (System.ArgumentNullException exception)
                {
                    // エラーログ出力
                    CDtDefines.LOGGER.LogErrorException(exception);
                    // A null path ends the same way as a malformed one: it is logged, cleared, and
                    // then reported by the loader through the callback.
                    io_imageSettings.SourceFile = string.Empty;
                }

                // Image annotations get errorActionForImage, which uses code prefix WANO305 and
                // picks the message by failure kind. Every other annotation type gets
                // errorActionForBitmapStamp, which uses prefix WANO302 and one fixed message.
                ErrorActionHandler errorAction = null;

                if (io_imageSettings.AnnotationType == AnnotationTypes.Image)
                {
                    // 申告画像情報の場合
                    errorAction = errorActionForImage;
                }
                else
                {
                    // 申告画像情報ではない場合
                    errorAction = errorActionForBitmapStamp;
                }

                // BitmapImageの生成
                BitmapImage initializedImage = initializeBitmapImage(io_imageSettings.SourceFile, errorAction);
                // A null bitmap means the load failed and the callback has already run. The path
                // is cleared so the settings do not keep a file that could not be shown, while
                // ImageSource is left as it was.
                if (initializedImage == null)
                {
                    // エラーの場合、ファイルパスのデータを削除する。
                    io_imageSettings.SourceFile = string.Empty;
                    return ret;
                }

                // データをバインドする。
                io_imageSettings.ImageSource = initializedImage;
                // True is returned only after both SourceFile and ImageSource describe the same
                // loaded file.
                ret = true;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        #endregion

        #region " ESealData "

        #region " Reflect "

        /// <summary>
        /// 電子印鑑情報(CDtESealData)をデータを反映する署名注記情報(CDtSignatureAnnotationSettings)に変換する。
        /// 受け取った電子印鑑情報(CDtESealData)のデータを一時ファイルに保存する。
        /// また、保証書の場合、必要なデータの格納も行う。
        /// </summary>
        /// <param name="i_esealData">電子印鑑情報</param>
        /// <param name="i_useLastValue">印影情報も取得するか否か(true:印影情報も取得する false:印影情報を使用しない)</param>
        /// <param name="i_temporaryPath">テンポラリディレクトリパス</param>
        /// <param name="i_errorCode">エラーコード</param>
        /// <param name="io_signatureSettings">署名注記情報</param>
        /// <returns>成否</returns>
        internal static bool ReflectESealData(object i_esealData, bool i_useLastValue, string i_temporaryPath, string i_errorCode, CDtSignatureAnnotationSettings io_signatureSettings)
        {
            // Stays false unless ReflectESealDataToSettings succeeds, so a missing seal gives
            // false without an exception.
            bool ret = false;
            // Cast with as, so null or an object of any other type leaves realEsealData null. The
            // method then returns false and leaves the settings untouched.
            CDtESealData realEsealData = i_esealData as CDtESealData;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtImageDataUtility.ReflectESealData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    realEsealData, i_useLastValue, i_temporaryPath, i_errorCode, io_signatureSettings);

                CDtESealData esealData = null;

                if (realEsealData != null)
                {
                    // 電子印鑑管理クラスの初期化を行う。
                    IDtESealControl control = new CDtESealControl();
                    // The control is initialized with the temporary path before any lookup.
                    // GetESealData only calls FindESealData and NextESealData on it.
                    control.Initialize(i_temporaryPath);

                    // ベースの電子印鑑IDから、電子印鑑情報を取得する。
                    Tuple<CDtESealData, CDtESealImpressionData> esealDataTuple = GetESealData(control, realEsealData.ESealID, i_useLastValue, true);
                    // The newest matching impression wins over the base record. For example, base
                    // A with saved warrant impressions of A yields the latest impression, while a
                    // base with none falls back to the base record itself.
                    esealData = esealDataTuple.Item2 ?? esealDataTuple.Item1;

                    // 承認印の場合
                    if (esealDataTuple.Item1 != null && esealDataTuple.Item1.ESeal == ESeals.User)
                    {
                        // 画像パスはItem1を参照する
                        esealData.ImageSource = esealDataTuple.Item1.ImageSource;
                    }
                }

                // esealData is null when no base record and no matching impression with that ID
                // were found, or when the input was not a CDtESealData; ret then stays false.
                if (esealData != null)
                {
                    // 電子印鑑情報を署名情報へ反映させる
                    ret = ReflectESealDataToSettings(esealData, true, i_temporaryPath, i_errorCode, io_signatureSettings);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageDataUtility.ReflectESealData", "Return = {0} : Result1 = {1}",
                    ret, io_signatureSettings);
            }

            return ret;
        }

        /// <summary>
        /// 電子印鑑情報をデータを反映する署名注記情報(CDtSignatureAnnotationSettings)に変換する。
        /// 受け取った電子印鑑情報のデータを一時ファイルに保存する。
        /// また、保証書の場合、必要なデータの格納も行う。
        /// </summary>
        /// <param name="i_esealData">電子印鑑情報</param>
        /// <param name="i_isCreateImage">電子印影を申告画像作成から作る場合はtrue。<br />
        ///                                 登録済みのアノテーションから作る場合はfalse。</param>
        /// <param name="i_temporaryPath">一時ファイル格納パス</param>
        /// <param name="i_errorCode">エラーコード</param>
        /// <param name="io_signatureSettings">署名注記情報</param>
        /// <returns>成否</returns>
        internal static bool ReflectESealDataToSettings(CDtESealData i_esealData, bool i_isCreateImage, string i_temporaryPath, string i_errorCode, CDtSignatureAnnotationSettings io_signatureSettings)
        {
            // False on every early exit; true only once the image has loaded and BaseSizeForFixed
            // is set.
            bool ret = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtImageDataUtility.ReflectTemporarySignatureSettings", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_esealData, i_isCreateImage, i_temporaryPath, i_errorCode, io_signatureSettings);

                // esealData is the same object as i_esealData, so every change below (date range,
                // fonts, ImageSource) is written into the caller's record.
                CDtESealData esealData = i_esealData;

                // Refreshes cached culture and time zone data, so the DateTime.Now read next
                // reflects the current system settings rather than values cached earlier in the
                // process.
                System.Globalization.CultureInfo.CurrentCulture.ClearCachedData();

                // One timestamp serves both as the stamp date and as the temporary file name, so
                // the two always match for a given call.
                DateTime today = DateTime.Now;

                // Only text seals carry date and font data and may need a rendered image. Image
                // seals reuse their stored file path, and any other type leaves ESealDataImagePath
                // as it was.
                if (i_esealData.ESealType == ESealTypes.TextESeal)
                {
                    if (esealData.DateData != null)
                    {
                        // IsFixedTime false means the stamp follows the current time. True, or no
                        // value at all, keeps the stored date and time.
                        if (esealData.DateData.IsFixedTime.HasValue)
                        {
                            if (!esealData.DateData.IsFixedTime.Value)
                            {
                                // Date and Time both receive the same full DateTime; which part
                                // each one uses is left to the seal data.
                                esealData.DateData.Date = today;
                                esealData.DateData.Time = today;
                            }
                        }

                        // Max and min are both set to the stamp's own date-time, which pins the
                        // allowed range to that single value.
                        esealData.DateData.MaxDateTime = esealData.DateData.DateTime.Value;
                        esealData.DateData.MinDateTime = esealData.DateData.DateTime.Value;

                        // The range that the seal's calendar can represent is copied alongside the
                        // pinned range.
                        esealData.DateData.MaxCalendarSupportedDateTime = esealData.DateData.Calendar.MaxSupportedDateTime;
                        esealData.DateData.MinCalendarSupportedDateTime = esealData.DateData.Calendar.MinSupportedDateTime;
                    }

                    // 初期化データに不備がある場合、補完
                    if (string.IsNullOrEmpty(esealData.Win32FontFamilyString))
                    {
                        // A missing font name is filled from the application resource
                        // SignatureDefaultFont. FindResource throws if no resource with that key
                        // exists, and the as cast yields null if the resource is not a string.
                        string fontFamillyFromResource = Application.Current.FindResource("SignatureDefaultFont") as string;
                        esealData.Win32FontFamilyString = fontFamillyFromResource;
                        // Both font fields get the same name, so the two stay consistent after the
                        // fallback.
                        esealData.FontFamilyString = fontFamillyFromResource;
                    }

                    // 画像の取得
                    if (i_isCreateImage)
                    {
                        // 新規画像の作成
                        io_signatureSettings.ESealDataImagePath = System.IO.Path.Combine(i_temporaryPath, today.Ticks.ToString(CultureInfo.InvariantCulture)) + ".tiff";
                        // The seal record is pointed at the new file before rendering, so
                        // ImageSource and ESealDataImagePath name the same file. Example: ticks
                        // 1234 and temporary path T give T\1234.tiff.
                        esealData.ImageSource = io_signatureSettings.ESealDataImagePath;
                        // Renders the text seal into the TIFF at that path; the image check
                        // further down reads this same file.
                        CDtSignatureLogoCreator.MakeSignatureLogoImage(io_signatureSettings.ESealDataImagePath, esealData, System.Reflection.MethodBase.GetCurrentMethod());
                    }
                    else
                    {
                        // 作成済みの画像をそのまま使用
                        io_signatureSettings.ESealDataImagePath = esealData.ImageSource;
                    }
                }
                else if (esealData.ESealType == ESealTypes.ImageESeal)
                {
                    // Image seals already have a file, so its path is used unchanged.
                    io_signatureSettings.ESealDataImagePath = esealData.ImageSource;
                }

                // Set before the image check, so the settings keep this seal data even when the
                // method goes on to return false.
                io_signatureSettings.ESealData = esealData;
                // IsWarrant is set to true for every seal type passed here, whatever the caller's
                // settings held before.
                io_signatureSettings.IsWarrant = true;

                // Loads the image only to confirm it can be read, and the bitmap is discarded. On
                // failure, the callback picked from i_errorCode has already shown or skipped its
                // message, and the method returns false without setting BaseSizeForFixed.
                if (GetESealImageSource(esealData.ImageSource, i_errorCode) == null)
                {
                    return ret;
                }

                // 署名ではない場合(印影に保存された形状が異なることがある)
                CDtESealImpressionData impressionData = esealData as CDtESealImpressionData;
                // An impression carries the size it was stamped at, which can differ from the
                // image's pixel size, so that size is preferred. A base record falls back to the
                // size read from the image file.
                if (impressionData != null)
                {
                    // 横幅・高さ 
                    io_signatureSettings.BaseSizeForFixed = new Size(impressionData.Width, impressionData.Height);
                }
                else
                {
                    // 画像から取得
                    io_signatureSettings.BaseSizeForFixed = CDtAnnotationUIUtility.GetImageSize(esealData.ImageSource);
                }

                ret = true;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageDataUtility.ReflectTemporarySignatureSettings", "Return = {0} : Result1 = {1}",
                    ret, io_signatureSettings);
            }

            return ret;
        }

        #endregion

        #region " Image Access "

        /// <summary>
        /// ファイルから取得したデータによるImageSourceの生成を試みる。
        /// </summary>
        /// <param name="i_sourceFile">ファイルパス</param>
        /// <returns>生成したImageSource(nullの場合もあります)</returns>
        internal static ImageSource GetImageSource(string i_sourceFile)
        {
            // Null is the failure result; ErrorActionIsNone only logs, so this loader never shows
            // a message.
            BitmapImage imageSource = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_sourceFile);

                // A missing, unreadable or unsupported file gives null silently; callers must
                // check for null themselves.
                imageSource = initializeBitmapImage(i_sourceFile, ErrorActionIsNone);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", imageSource);
            }

            return imageSource;
        }

        /// <summary>
        /// ファイルから取得したデータによるBitmapImageの生成を試みる。
        /// </summary>
        /// <param name="i_sourceFile">ファイルパス</param>
        /// <param name="i_decodeValue">デコード値(比率計算値)</param>
        /// <param name="i_isDecodeHeight">縦に対してのデコードならTrue。<br />横(でなければFalse。</param>
        /// <returns>生成したBitmapImage(nullの場合もあります)</returns>
        internal static BitmapImage GetDecodedBitmapImage(string i_sourceFile, int i_decodeValue, bool i_isDecodeHeight)
        {
            // Null on any handled failure, as in GetImageSource.
            BitmapImage imageSource = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", 
                    i_sourceFile, i_decodeValue, i_isDecodeHeight);

                // Same silent callback as GetImageSource; the decode size is only applied when the
                // file passes IsValidImage and opens.
                imageSource = initializeDecodedBitmapImage(i_sourceFile, i_decodeValue, i_isDecodeHeight, ErrorActionIsNone);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", imageSource);
            }

            return imageSource;
        }

        /// <summary>
        /// 申告画像から取得したデータによるBitmapImageの生成を試みる。
        /// </summary>
        /// <param name="i_dataImagePath">申告画像パス</param>
        /// <param name="i_errorCode">エラーコード</param>
        /// <returns>生成したBitmapImage(nullの場合もあります)</returns>
        internal static ImageSource GetESealImageSource(string i_dataImagePath, string i_errorCode)
        {
            // Null is returned on failure, after the selected callback has run.
            BitmapImage imageSource = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}", 
                    i_dataImagePath, i_errorCode);

                ErrorActionHandler errorAction = null;

                // Mapping: WANO601 selects errorActionForSignature, WANO602 selects
                // errorActionForSignatureWithWarrant, any other non-empty code selects
                // errorActionForESeal, and null or empty selects errorNonAction, which only logs.
                // The match is exact and case-sensitive, so "wano601" falls through to
                // errorActionForESeal.
                if (!string.IsNullOrEmpty(i_errorCode))
                {
                    if ("WANO601".Equals(i_errorCode))
                    {
                        errorAction = errorActionForSignature;
                    }
                    else if ("WANO602".Equals(i_errorCode))
                    {
                        errorAction = errorActionForSignatureWithWarrant;
                    }
                    else
                    {
                        // WANO600
                        errorAction = errorActionForESeal;
                    }
                }
                else
                {
                    errorAction = errorNonAction;
                }

                // BitmapImageの生成
                imageSource = initializeBitmapImage(i_dataImagePath, errorAction);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", imageSource);
            }
            return imageSource;
        }

        #endregion

        #region " Tool "

        /// <summary>
        /// バックアップファイルから電子印鑑情報を取得する。
        /// 印影情報からも取得する場合、引数のフラグを変更し、要求変更を行っているパターンがあります。
        /// </summary>
        /// <param name="i_esealControl">電子印鑑管理クラスのインスタンス</param>
        /// <param name="i_baseESealDataID">基底の電子印鑑ID</param>
        /// <param name="i_getLastImpression">一番最新の印影情報も取得するのか、それとも基底オブジェクトだけ取得するのかを指示する。(true:最新 false:基底)</param>
        /// <param name="i_isWarrantImpression">保証書印影かどうか</param>
        /// <returns>電子印鑑情報を取得したクラス</returns>
        internal static Tuple<CDtESealData, CDtESealImpressionData> GetESealData(IDtESealControl i_esealControl, string i_baseESealDataID,
            bool i_getLastImpression, bool i_isWarrantImpression)
        {
            // Always replaced by a tuple before a normal return; the items inside may be null.
            Tuple<CDtESealData, CDtESealImpressionData> ret = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtImageDataUtility.GetESealData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_esealControl, i_baseESealDataID, i_getLastImpression, i_isWarrantImpression);

                CDtESealData matchedESealData = null;
                CDtESealImpressionData lastImpressionESealData = null;

                // 電子印鑑情報を取得
                i_esealControl.FindESealData(i_getLastImpression);
                // FindESealData receives i_getLastImpression and starts the pass. NextESealData is
                // then called until it returns null, which ends the loop.
                for (CDtESealData esealData = i_esealControl.NextESealData(); esealData != null; esealData = i_esealControl.NextESealData())
                {
                    if (esealData != null)
                    {
                        // IDs are compared by exact, case-sensitive string equality, so a null
                        // i_baseESealDataID never matches any record.
                        if (esealData.ESealID.Equals(i_baseESealDataID))
                        {
                            // 対象の基底情報
                            matchedESealData = esealData;
                            // When impressions are not wanted, the first base match ends the pass.
                            // When they are wanted, the walk has to reach the end, because a newer
                            // impression can come after the base record.
                            if (i_getLastImpression)
                            {
                                // 印影情報も取得する指定の場合、一通り電子印鑑情報が出終わるまでループする。
                                continue;
                            }

                            break;
                        }
                        else
                        {
                            // Non-matching records are only examined further when impressions were
                            // requested; otherwise they are skipped.
                            if (i_getLastImpression)
                            {
                                CDtESealImpressionData impressionData = esealData as CDtESealImpressionData;
                                if (impressionData != null)
                                {
                                    // An impression counts only when it points at the same base ID
                                    // and has the same warrant flag as requested, so warrant and
                                    // non-warrant impressions of one base never mix.
                                    if (impressionData.BaseID.Equals(i_baseESealDataID) && impressionData.IsWarrant == i_isWarrantImpression)
                                    {
                                        // 同じ基底の印影情報
                                        if (lastImpressionESealData == null || lastImpressionESealData.ImpressionDate < impressionData.ImpressionDate)
                                        {
                                            // それまで格納していた対象の印影情報よりも新しい物だったら上書きする。
                                            lastImpressionESealData = impressionData;
                                        }

                                    }
                                }
                            }
                        }
                    }
                }

                // Item1 is null when no base record has the ID. Item2 is null when no impression
                // matched or impressions were not requested.
                ret = Tuple.Create(matchedESealData, lastImpressionESealData);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageDataUtility.GetESealData", "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// ImageSourceを画像データとして保存する。
        /// 保存形式は、TIFF。
        /// </summary>
        /// <param name="i_imageSource">画像データ</param>
        /// <param name="i_folderPath">保存先ディレクトリ</param>
        /// <returns>保存したファイルパス</returns>
        internal static string SaveImage(BitmapSource i_imageSource, string i_folderPath)
        {
            // The empty string is the failure result, returned when the TIFF conversion throws.
            string untiltPath = string.Empty;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_imageSource);

                // ファイルパスを作成する。(形式はTIFF固定)
                Guid guid = Guid.NewGuid();
                // Each attempt uses a new GUID, so folder F gives F\<guid>.tiff; the loop retries
                // only while a file with that name already exists.
                string path = System.IO.Path.Combine(i_folderPath, guid.ToString() + ".tiff");

                // 既存ファイルと重複しないパスになるまで作り直す
                while (System.IO.File.Exists(path))
                {
                    guid = Guid.NewGuid();
                    path = System.IO.Path.Combine(i_folderPath, guid.ToString() + ".tiff");
                }

                // 画像データを作成する。
                try
                {
                    // Any exception from the conversion is logged and swallowed, leaving the empty
                    // path as the result. Errors in building the path above are not caught here
                    // and escape to the caller.
                    CDtImageConvert.BitmapSource2TiffFile(i_imageSource, path, 1d);

                    // 戻り値にパスを格納する。
                    untiltPath = path;
                }
                catch (System.Exception exception)
                {
                    CDtDefines.LOGGER.LogErrorException(exception);
                }

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", untiltPath);
            }

            return untiltPath;
        }

        /// <summary>
        /// 登録されていない電子印鑑情報を登録し、電子印鑑情報を返す。
        /// </summary>
        /// <param name="i_registESealData">登録される電子印鑑情報</param>
        /// <param name="i_impressionRect">登録時の認印領域の座標</param>
        /// <param name="i_temporaryPath">テンポラリフォルダパス</param>
        /// <returns>登録した電子印鑑情報</returns>
        internal static CDtESealData RegistESealImpressionData(CDtESealData i_registESealData, Rect i_impressionRect, string i_temporaryPath)
        {
            // Stays null when the input is null; otherwise it is the object that was registered.
            CDtESealData ret = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtImageDataUtility.RegistESealImpressionData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_registESealData, i_impressionRect, i_temporaryPath);

                // 電子印鑑管理クラスの初期化を行う。
                IDtESealControl esealControl = new CDtESealControl();
                // The control is created and initialized even when the input is null; nothing is
                // registered in that case and null is returned.
                esealControl.Initialize(i_temporaryPath);

                CDtESealData esealData = i_registESealData;
                if (esealData != null)
                {
                    CDtESealImpressionData impressionData = esealData as CDtESealImpressionData;
                    // An existing impression is updated in place, so the caller's object changes:
                    // position and size come from the rectangle, and ImpressionDate is set to now.
                    // A later ImpressionDate is what GetESealData uses to pick the newest
                    // impression.
                    if (impressionData != null)
                    {
                        // 既に印影情報の場合、矩形情報のみを更新する。
                        impressionData.X = i_impressionRect.X;
                        impressionData.Y = i_impressionRect.Y;
                        impressionData.Width = i_impressionRect.Width;
                        impressionData.Height = i_impressionRect.Height;
                        impressionData.ImpressionDate = DateTime.Now;
                    }
                    else
                    {
                        // 基底情報の場合は、印影情報に切り替え。
                        esealData = new CDtESealImpressionData(i_registESealData, i_impressionRect, true);
                    }

                    // 印影名称の更新
                    esealData.Name = i_registESealData.Name;

                    // 登録処理
                    esealControl.RegisterESealData(esealData, ESeals.Impression);

                    ret = esealData;
                }

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageDataUtility.RegistESealImpressionData", "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 基底オブジェクトが一致する電子印鑑情報を削除する。
        /// </summary>
        /// <param name="i_esealID">電子印鑑ID</param>
        /// <param name="i_isWarrant">保証書印影かどうか</param>
        /// <param name="i_temporaryPath">テンポラリフォルダパス</param>
        internal static void ClearESealImpressionData(string i_esealID, bool i_isWarrant, string i_temporaryPath)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtImageDataUtility.ClearESealImpressionData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_esealID, i_isWarrant, i_temporaryPath);

                // Matches are gathered first and unregistered only after the NextESealData walk
                // has ended, so the store is not changed while it is being walked.
                System.Collections.Generic.IList<CDtESealImpressionData> deleteTarget = new System.Collections.Generic.List<CDtESealImpressionData>();

                // 電子印鑑管理クラスの初期化を行う。
                IDtESealControl esealControl = new CDtESealControl();
                esealControl.Initialize(i_temporaryPath);

                // 電子印鑑情報を取得
                esealControl.FindESealData(true);
                CDtESealData esealData = esealControl.NextESealData();
                while (esealData != null)
                {
                    CDtESealImpressionData impressionData = esealData as CDtESealImpressionData;
                    if (impressionData != null)
                    {
                        // Same filter GetESealData uses for impressions: equal base ID and equal
                        // warrant flag. Every such impression is removed, not only the newest, and
                        // base records are never collected.
                        if (impressionData.BaseID.Equals(i_esealID) && impressionData.IsWarrant == i_isWarrant)
                        {
                            // 削除対象リストに加える
                            deleteTarget.Add(impressionData);
                        }
                    }
                    esealData = esealControl.NextESealData();
                }

                foreach (CDtESealImpressionData data in deleteTarget)
                {
                    // 削除対象に登録されているデータをパージする。
                    esealControl.UnRegisterESealData(data);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageDataUtility.ClearESealImpressionData");
            }
        }
        #endregion

        #endregion

        #region " Error Action "

        /// <summary>
        /// 何もしないエラーアクション
        /// </summary>
        /// <param name="i_exception">引数の例外クラスのインスタンス</param>
        /// <param name="i_sourceFile">ファイルパス</param>
        /// <param name="i_errorMode">エラーの起因の識別子</param>
        internal static void ErrorActionIsNone(Exception i_exception, string i_sourceFile, AccessImageErrorModes i_errorMode)
        {
            try
            {
                // Logs the arguments only; no message is shown and no state changes, so callers
                // see nothing but the null result.
                CDtDefines.LOGGER.LogFunctionStart("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}",
                    i_exception, i_sourceFile, i_errorMode);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region " private "

        /// <summary>
        /// ファイルから取得したデータによるBitmapImageの生成を試みる。
        /// </summary>
        /// <param name="i_sourceFile">ファイルパス</param>
        /// <param name="i_errorAction">エラーが発生した時の挙動(デリゲートによる指定)</param>
        /// <returns>生成したBitmapImage(nullの場合もあります)</returns>
        private static BitmapImage initializeBitmapImage(string i_sourceFile, ErrorActionHandler i_errorAction)
        {
            // Null is returned for every reported failure; only a null callback throws.
            BitmapImage ret = null;

            // A null callback is thrown as ArgumentNullException rather than reported, because
            // there is nothing to report through.
            if (i_errorAction == null)
            {
                System.ArgumentNullException argumentNullException = new ArgumentNullException("i_errorAction");
                CDtDefines.LOGGER.LogError("{0}", argumentNullException.Message);
                throw argumentNullException;
            }

            // A null or empty path is reported through the callback with mode ArgumentException
            // and gives null without touching the file system.
            if (string.IsNullOrEmpty(i_sourceFile))
            {
                System.ArgumentException errorExceotion = new System.ArgumentException("ファイルパスが不正です");
                CDtDefines.LOGGER.LogError("{0}", errorExceotion.Message);
                i_errorAction(errorExceotion, i_sourceFile, AccessImageErrorModes.ArgumentException);
                return ret;
            }

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, 
                    "errorAction = {0}, sourceFile = ***\\{1}", i_errorAction.Method.Name, System.IO.Path.GetFileName(i_sourceFile));

                // The callback is also handed to IsValidImage. When it returns false, no stream is
                // opened and null is returned without this method calling the callback itself.
                if (CDtAnnotationUIUtility.IsValidImage(i_sourceFile, i_errorAction))
                {
                    // Opened read-only; the using block closes the file as soon as decoding ends.
                    using (System.IO.Stream stream = new System.IO.FileStream(i_sourceFile, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        BitmapImage bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        bitmap.StreamSource = stream;
                        // OnLoad makes EndInit decode the whole image into memory, which lets the
                        // using block close the stream while the bitmap stays usable.
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.EndInit();
                        ret = bitmap;
                    }
                }
            }
            catch (System.NotSupportedException exception)
            {
                // Each handled exception type is logged and passed to the callback with its own
                // AccessImageErrorModes value. Exception types not listed here propagate to the
                // caller after the finally log.
                CDtDefines.LOGGER.LogErrorException(exception);
                i_errorAction(exception, i_sourceFile, AccessImageErrorModes.NotSupportedException);
            }
            catch (System.InvalidOperationException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_errorAction(exception, i_sourceFile, AccessImageErrorModes.InvalidOperationException);
            }
            catch (System.IO.DirectoryNotFoundException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_errorAction(exception, i_sourceFile, AccessImageErrorModes.DirectoryNotFoundException);
            }
            catch (System.IO.FileNotFoundException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_errorAction(exception, i_sourceFile, AccessImageErrorModes.FileNotFoundException);
            }
            catch (System.IO.FileFormatException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_errorAction(exception, i_sourceFile, AccessImageErrorModes.FileFormatException);
            }
            catch (ArgumentException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_errorAction(exception, i_sourceFile, AccessImageErrorModes.ArgumentException);
            }
            catch (System.UnauthorizedAccessException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_errorAction(exception, i_sourceFile, AccessImageErrorModes.UnauthorizedAccessException);
            }
            catch (UriFormatException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // A UriFormatException is reported with mode None rather than a mode of its own,
                // so the handlers treat it as their default case.
                i_errorAction(exception, i_sourceFile, AccessImageErrorModes.None);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// ファイルから取得したデータによるBitmapImageの生成を試みる。
        /// </summary>
        /// <param name="i_sourceFile">ファイルパス</param>
        /// <param name="i_decodeValue">デコード値(比率計算値)</param>
        /// <param name="i_isDecodeHeight">縦に対してのデコードならTrue。<br />横(でなければFalse。</param>
        /// <param name="i_errorAction">エラーが発生した時の挙動(デリゲートによる指定)</param>
        /// <returns>生成したBitmapImage(nullの場合もあります)</returns>
        private static BitmapImage initializeDecodedBitmapImage(string i_sourceFile, int i_decodeValue, bool i_isDecodeHeight, ErrorActionHandler i_errorAction)
        {
            // Null on every reported failure, as in initializeBitmapImage.
            BitmapImage ret = null;

            if (i_errorAction == null)
            {
                System.ArgumentNullException argumentNullException = new ArgumentNullException("i_errorAction");
                CDtDefines.LOGGER.LogError("{0}", argumentNullException.Message);
                throw argumentNullException;
            }

            // Same guards as initializeBitmapImage: a null callback throws, and an empty path
            // reports ArgumentException and returns null.
            if (string.IsNullOrEmpty(i_sourceFile))
            {
                System.ArgumentException errorExceotion = new System.ArgumentException("ファイルパスが不正です");
                CDtDefines.LOGGER.LogError("{0}", errorExceotion.Message);
                i_errorAction(errorExceotion, i_sourceFile, AccessImageErrorModes.ArgumentException);
                return ret;
            }

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, 
                    "decodeValue = {0}, isDecodeHeight = {1}, errorAction = {2}, sourceFile = ***\\{3}", i_decodeValue, i_isDecodeHeight,
                        i_errorAction.Method.Name, System.IO.Path.GetFileName(i_sourceFile));

                if (CDtAnnotationUIUtility.IsValidImage(i_sourceFile, i_errorAction))
                {
                    using (System.IO.Stream stream = new System.IO.FileStream(i_sourceFile, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        BitmapImage bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        // Only one of DecodePixelHeight or DecodePixelWidth is set, which lets WPF
                        // keep the aspect ratio: a 400x200 image decoded with height 100 comes out
                        // 200x100.
                        if (i_isDecodeHeight)
                        {
                            bitmap.DecodePixelHeight = i_decodeValue;
                        }
                        else
                        {
                            bitmap.DecodePixelWidth = i_decodeValue;
                        }
                        // The decode size and stream are set between BeginInit and EndInit,
                        // because BitmapImage does not accept property changes after EndInit.
                        bitmap.StreamSource = stream;
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.EndInit();
                        ret = bitmap;
                    }
                }
            }
            catch (System.NotSupportedException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_errorAction(exception, i_sourceFile, AccessImageErrorModes.NotSupportedException);
            }
            catch (System.InvalidOperationException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_errorAction(exception, i_sourceFile, AccessImageErrorModes.InvalidOperationException);
            }
            catch (System.IO.DirectoryNotFoundException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_errorAction(exception, i_sourceFile, AccessImageErrorModes.DirectoryNotFoundException);
            }
            catch (System.IO.FileNotFoundException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_errorAction(exception, i_sourceFile, AccessImageErrorModes.FileNotFoundException);
            }
            catch (System.IO.FileFormatException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_errorAction(exception, i_sourceFile, AccessImageErrorModes.FileFormatException);
            }
            catch (ArgumentException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_errorAction(exception, i_sourceFile, AccessImageErrorModes.ArgumentException);
            }
            catch (System.UnauthorizedAccessException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_errorAction(exception, i_sourceFile, AccessImageErrorModes.UnauthorizedAccessException);
            }
            catch (UriFormatException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // As in initializeBitmapImage, a UriFormatException is passed on with mode None.
                i_errorAction(exception, i_sourceFile, AccessImageErrorModes.None);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }

        /// <summary>
        /// エラーアクション
        /// errorCodeが無い場合に指定するもの。
        /// </summary>
        /// <param name="i_exception">引数の例外クラスのインスタンス</param>
        /// <param name="i_sourceFile">ファイル名</param>
        /// <param name="i_errorMode">エラーの起因</param>
        private static void errorNonAction(Exception i_exception, string i_sourceFile, AccessImageErrorModes i_errorMode)
        {
            try
            {
                // Chosen when no error code is given, so the user sees no message and the caller
                // only gets null.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtImageDataUtility.errorNonAction", "Argument = {0}, {1}, {2}", i_exception, i_sourceFile, i_errorMode);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtImageDataUtility.errorNonAction");
            }
        }

        /// <summary>
        /// エラーアクション(WANO601)
        /// </summary>
        /// <param name="i_exception">引数の例外クラスのインスタンス</param>
        /// <param name="i_sourceFile">ファイル名</param>
        /// <param name="i_errorMode">エラーの起因</param>
        private static void errorActionForSignature(Exception i_exception, string i_sourceFile, AccessImageErrorModes i_errorMode)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}", 
                    i_exception, i_sourceFile, i_errorMode);

                // Prefix WANO601 with message MG_ANO_0075; the shared helper appends the two-digit
                // error mode to the prefix.
                string errorCode = "WANO601";
                string messageID = "MG_ANO_0075";

                // Message表示
                imageErrorShowMessageAction(i_exception, i_sourceFile, i_errorMode, errorCode, messageID);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// エラーアクション(WANO602)
        /// </summary>
        /// <param name="i_exception">引数の例外クラスのインスタンス</param>
        /// <param name="i_sourceFile">ファイル名</param>
        /// <param name="i_errorMode">エラーの起因</param>
        private static void errorActionForSignatureWithWarrant(Exception i_exception, string i_sourceFile, AccessImageErrorModes i_errorMode)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}",
                    i_exception, i_sourceFile, i_errorMode);

                // Same message as the WANO601 handler; only the code prefix differs.
                string errorCode = "WANO602";
                string messageID = "MG_ANO_0075";

                // Message表示
                imageErrorShowMessageAction(i_exception, i_sourceFile, i_errorMode, errorCode, messageID);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// エラーアクション(WANO600)
        /// </summary>
        /// <param name="i_exception">引数の例外クラスのインスタンス</param>
        /// <param name="i_sourceFile">ファイル名</param>
        /// <param name="i_errorMode">エラーの起因</param>
        private static void errorActionForESeal(Exception i_exception, string i_sourceFile, AccessImageErrorModes i_errorMode)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}", 
                    i_exception, i_sourceFile, i_errorMode);

                // Used for every non-empty error code other than WANO601 and WANO602, again with
                // message MG_ANO_0075.
                string errorCode = "WANO600";
                string messageID = "MG_ANO_0075";

                // Message表示
                imageErrorShowMessageAction(i_exception, i_sourceFile, i_errorMode, errorCode, messageID);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// エラーアクション(WANO302)
        /// </summary>
        /// <param name="i_exception">引数の例外クラスのインスタンス</param>
        /// <param name="i_sourceFile">ファイル名</param>
        /// <param name="i_errorMode">エラーの起因</param>
        private static void errorActionForBitmapStamp(Exception i_exception, string i_sourceFile, AccessImageErrorModes i_errorMode)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}", 
                    i_exception, i_sourceFile, i_errorMode);

                // Bitmap stamps use message MG_ANO_0074 with prefix WANO302, whatever the failure
                // kind.
                string frontErrorCode = "WANO302";
                string messageID = "MG_ANO_0074";

                // Message表示
                imageErrorShowMessageAction(i_exception, i_sourceFile, i_errorMode, frontErrorCode, messageID);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// エラーアクション(WANO305)
        /// </summary>
        /// <param name="i_exception">引数の例外クラスのインスタンス</param>
        /// <param name="i_sourceFile">ファイル名</param>
        /// <param name="i_errorMode">エラーの起因</param>
        private static void errorActionForImage(Exception i_exception, string i_sourceFile, AccessImageErrorModes i_errorMode)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}", 
                    i_exception, i_sourceFile, i_errorMode);

                string messageID = "MG_ANO_0097";

                // Message by failure kind: invalid operation, missing directory or file, and
                // denied access show MG_ANO_0076; unsupported extension or format and a bad file
                // format show MG_ANO_0002; anything else, such as ArgumentException or None, shows
                // MG_ANO_0097.
                switch (i_errorMode)
                {
                    case AccessImageErrorModes.InvalidOperationException:
                    case AccessImageErrorModes.DirectoryNotFoundException:
                    case AccessImageErrorModes.FileNotFoundException:
                    case AccessImageErrorModes.UnauthorizedAccessException:
                        {
                            messageID = "MG_ANO_0076";
                        }

                        break;
                    case AccessImageErrorModes.NotSupportExtension:
                    case AccessImageErrorModes.NotSupportFormat:
                    case AccessImageErrorModes.FileFormatException:
                        {
                            messageID = "MG_ANO_0002";
                        }

                        break;
                    default:
                        messageID = "MG_ANO_0097";
                        break;
                }

                string frontErrorCode = "WANO305";

                // エラーモードを示す数字を2桁に変換
                int errorModeTemp = Convert.ToInt32(i_errorMode, CultureInfo.InvariantCulture);
                string errorCode = string.Format(CultureInfo.InvariantCulture, "{0}{1}", frontErrorCode, errorModeTemp.ToString("D2", CultureInfo.InvariantCulture));

                // エラーログ
                if (i_exception != null)
                {
                    CDtDefines.LOGGER.LogErrorException(i_exception);
                }

                // メッセージ表示のみ
                CDtShowMessageBox.ShowMessageBox(messageID, errorCode);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 画像ファイル系のエラー表示共通処理
        /// </summary>
        /// <param name="i_exception">引数の例外クラスのインスタンス</param>
        /// <param name="i_sourceFile">ファイル名</param>
        /// <param name="i_errorMode">エラーの起因</param>
        /// <param name="i_frontErrorCode">エラーコード</param>
        /// <param name="i_messageID">メッセージID</param>
        private static void imageErrorShowMessageAction(Exception i_exception, string i_sourceFile, AccessImageErrorModes i_errorMode,
            string i_frontErrorCode, string i_messageID)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}, {1}, {2}, {3}, {4}", 
                    i_exception, i_sourceFile, i_errorMode, i_frontErrorCode, i_messageID);

                // エラーモードを示す数字を2桁に変換
                int errorModeTemp = Convert.ToInt32(i_errorMode, CultureInfo.InvariantCulture);
                string errorCode = string.Format(CultureInfo.InvariantCulture, "{0}{1}", i_frontErrorCode, errorModeTemp.ToString("D2", CultureInfo.InvariantCulture));

                // エラーログ
                if (i_exception != null)
                {
                    CDtDefines.LOGGER.LogErrorException(i_exception);
                }

                // メッセージ表示のみ
                CDtShowMessageBox.ShowMessageBox(i_messageID, errorCode, i_sourceFile);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtImageDataUtility." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
