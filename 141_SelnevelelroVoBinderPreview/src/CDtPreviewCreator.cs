/*
 * Turns binder documents into frozen WPF preview images. The static CreateInformation and
 * CreateInformationList convert a document's print settings into preview print settings, choose a
 * creation mode, and build image information through a CDtPrepressAnalyzer that is disposed when
 * the call ends. An instance owns a CDtImageDrawer: several properties pass straight through to
 * it, GetImage draws a given page, and GetFirstImage fits the first page into a requested size
 * using PrepressCreator and BinderFile. Dispose releases the drawer, after which both drawing
 * methods throw ObjectDisposedException. GetStampImage is static and draws decoration lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Media;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Prepress;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// プレビュー作成クラス
    /// </summary>
    public class CDtPreviewCreator : IDisposable
    {
        #region - 定数定義 -
        /// <summary>ログクラス名。</summary>
        private const string LOG_CLASS_NAME = "CDtPreviewCreator";

        /// <summary>
        /// trueでカラーモードでプレビューを作ります。
        /// falseでグレースケールでプレビューを作ります。
        /// </summary>
        private const bool PREVIEW_WITH_COLOR_MODE = true;
        #endregion


        #region - フィールド定義 -
        /// <summary>
        /// 綴じ代プレビュー画像を作成するためのPrepressCreator設定項目です。
        /// </summary>
        private CDtPrepressCreator m_prepressCreator;
        #endregion


        #region - プロパティ定義 -
        /// <summary>
        /// 綴じ代プレビュー画像を作成するためのPrepressCreator設定項目を取得／設定します。
        /// </summary>
        public CDtPrepressCreator PrepressCreator
        {
            // Returns whatever was last assigned, including null. GetFirstImage reads it without a
            // null check, so it must be set before that call.
            get
            {
                return this.m_prepressCreator;
            }

            set
            {
                // Assigns when nothing is stored yet or when the new value is not Equal to the
                // stored one. An equal value leaves the existing instance in place.
                if (this.PrepressCreator == null || !this.m_prepressCreator.Equals(value))
                {
                    this.m_prepressCreator = value;
                }
            }
        }

        /// <summary>バインダーファイルを取得／設定します。</summary>
        public CDtBinderFile BinderFile
        {
            get
            {
                return this.m_binderFile;
            }

            set
            {
                // On a change, the drawer is also given the same binder file, so later draws use
                // the file that this class reads print settings from. After Dispose the drawer is
                // null, so assigning a different file would throw a NullReferenceException.
                if ((this.m_binderFile == null) || !this.m_binderFile.Equals(value))
                {
                    this.m_binderFile = value;
                    this.m_imageDrawer.BinderFile = this.m_binderFile;
                }
            }
        }

        /// <summary>プレビューイメージを作成する拡大率（プレビューイメージサイズ/ 原本サイズ）を取得／設定します。</summary>
        public double Scale
        {
            get
            {
                return this.m_scale;
            }

            set
            {
                // Only stores the factor, which the constructor sets to 1. The static creation
                // methods take their scale from the parameter object instead.
                if (!this.m_scale.Equals(value))
                {
                    this.m_scale = value;
                }
            }
        }

        /// <summary>大きさ変更操作で用いるスムージング値を取得／設定します。</summary>
        public DtImageSmoothing Smooth
        {
            // Smooth is held by the drawer rather than by this class, so after Dispose this
            // accessor throws a NullReferenceException.
            get { return this.m_imageDrawer.Smooth; }
            set { this.m_imageDrawer.Smooth = value; }
        }

        /// <summary>ページ描画解像度を取得／設定します。</summary>
        public int PageDrawingResolution
        {
            get { return this.m_imageDrawer.PageDrawingResolution; }
            // Passes through to the drawer, which the constructor initialises to 96.
            set { this.m_imageDrawer.PageDrawingResolution = value; }
        }

        /// <summary>キャンセルイベント名を取得／設定します。</summary>
        public string ImageCreateCancelEventName
        {
            get { return this.m_imageDrawer.ImageCreateCancelEventName; }
            // Assigning the cancel event name demands unrestricted security permission from every
            // caller on the stack.
            [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
            set { this.m_imageDrawer.ImageCreateCancelEventName = value; }
        }
        #endregion


        #region - 内部フィールド -
        /// <summary>バインダーファイル。</summary>
        private CDtBinderFile m_binderFile;

        /// <summary>拡大率。</summary>
        private double m_scale;

        /// <summary>イメージ描画クラス。</summary>
        private CDtImageDrawer m_imageDrawer;
        #endregion


        /// <summary>
        /// Set once by Dispose and never reset. GetImage and GetFirstImage check it first.
        /// </summary>
        private bool m_disposed;

        #region - コンストラクタ -
        /// <summary>
        /// インスタンスを生成します。
        /// </summary>
        public CDtPreviewCreator()
        {
            try
            {
                // The drawer is created here and configured with color mode and a resolution of
                // 96, so a new instance can draw as soon as its inputs are set. Only
                // OutOfMemoryException is caught, logged and rethrown.
                this.m_disposed = false;
                this.m_scale = 1;            // 拡大率は等倍にしておく
                this.m_imageDrawer = new CDtImageDrawer();
                this.m_imageDrawer.PreviewWithColorMode = PREVIEW_WITH_COLOR_MODE;
                this.m_imageDrawer.PageDrawingResolution = 96;
            }
            catch (OutOfMemoryException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
            }
        }
        #endregion


        #region - publicメソッド -

        /// <summary>
        /// 使用されているリソースを解放
        /// </summary>
        public void Dispose()
        {
            // Releases managed resources, then tells the garbage collector that finalization for
            // this object is no longer needed.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion


        #region - protectedメソッド -

        /// <summary>
        /// 使用されているリソースを解放
        /// </summary>
        /// <param name="i_disposing">破棄するか</param>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPreviewCreator.Dispose", "Argument1 = {0}", i_disposing);

                // A second call finds m_disposed already true and does nothing, so disposing twice
                // is harmless.
                if (!m_disposed)
                {
                    // The drawer is a managed object, so it is released only on the disposing
                    // path. The field is nulled so it is not disposed again.
                    if (i_disposing)
                    {
                        //*****************************
                        // イメージ描画クラスを解放
                        //*****************************
                        if (null != this.m_imageDrawer)
                        {
                            this.m_imageDrawer.Dispose();
                            this.m_imageDrawer = null;
                        }
                    }

                    //*************************
                    // 破棄済みにする
                    //*************************
                    this.m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPreviewCreator.Dispose");
            }
        }
        #endregion


        #region - staticメソッド -

        /// <summary>
        /// 情報（イメージを除く）を作成します。
        /// </summary>
        /// <param name="i_parameter">作成パラメータ</param>
        /// <returns>例外情報</returns>
        public static Exception CreateInformation(CDtInformationCreationParameter i_parameter)
        {
            // Reports failure by returning the exception instead of throwing it, and returns null
            // on success. The list built by CreateList is discarded here: the caller gets only the
            // returned exception or null, plus whatever the callback in i_parameter is given.
            Exception exception = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPreviewCreator.CreateInformation", "Argument1 = {0}", "i_parameter");
                // The first log line passes the literal text "i_parameter", so the parameter's
                // value is logged on this line instead.
                CDtDefines.LOGGER.LogInformation("CDtPreviewCreator.CreateInformation : Argument1 = {0}", i_parameter);


                //*******************************
                // 入力値チェック
                // 以下の情報に対して、null判定
                // 1.情報作成パラメータ
                //*******************************
                if (i_parameter == null)
                {
                    // Even this argument exception is caught by the catch below and returned
                    // rather than thrown.
                    ArgumentNullException argumentNullException = new ArgumentNullException("i_parameter");
                    CDtDefines.LOGGER.LogError("{0}", argumentNullException.Message);
                    throw argumentNullException;
                }

                // A null DocumentPrintSettings makes this throw, which also ends up as the
                // returned exception.
                CDtPreviewPrintSettings printSettings = getPrintSettings(i_parameter.DocumentPrintSettings, i_parameter.PrintMode);

                DtCreationMode mode = DtCreationMode.Full;

                // A completed request builds everything, otherwise only the possible range is
                // built. CreateInformationList uses Complement in this case instead.
                if (i_parameter.IsCompleted)
                {
                    // 完全作成
                    mode = DtCreationMode.Full;
                }
                else
                {
                    // 可能分のみ
                    mode = DtCreationMode.PossibleRange;
                }

                //*******************************
                // プリプレスアナライザー
                //*******************************
                using (CDtPrepressAnalyzer prepressAnalyzer = new CDtPrepressAnalyzer(i_parameter.PrepressCollection, i_parameter.EditDocument))
                {
                    //*******************************
                    // イメージの情報を取得します。
                    //*******************************
                    CDtImageInformationCreator.CreateList(i_parameter.PrepressCollection, i_parameter.ChangePosition, prepressAnalyzer, printSettings, i_parameter.Scale, mode, i_parameter.IsOutputAnnotation, i_parameter.Callback, i_parameter.CallbackUserData);
                }
            }
            catch (Exception exception_)
            {
                //*********************************
                // 例外生成
                //*********************************
                CDtDefines.LOGGER.LogErrorException(exception_);
                // Stored for return. Exceptions from the analyzer's Dispose at the end of the
                // using block are caught here as well.
                exception = exception_;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPreviewCreator.CreateInformation", "Return = {0}", exception);
            }

            return exception;
        }

        /// <summary>
        /// 情報（イメージを除く）を作成します。
        /// </summary>
        /// <param name="i_parameter">作成パラメータ</param>
        /// <returns>イメージ情報リスト</returns>
        public static IList<CDtImageInformation> CreateInformationList(CDtInformationCreationParameter i_parameter)
        {
            // Unlike CreateInformation, this method has no catch block: failures propagate to the
            // caller after the finally block logs a null return.
            IList<CDtImageInformation> list = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtPreviewCreator.CreateInformationList", "Argument1 = {0}", i_parameter);


                //*******************************
                // 入力値チェック
                // 以下の情報に対して、null判定
                // 1.情報作成パラメータ
                //*******************************
                if (i_parameter == null)
                {
                    ArgumentNullException argumentNullException = new ArgumentNullException("i_parameter");
                    CDtDefines.LOGGER.LogError("{0}", argumentNullException.Message);
                    throw argumentNullException;
                }

                // This placeholder is replaced by CreateList's result. If an exception is thrown
                // first, it propagates and the list is never returned.
                list = new List<CDtImageInformation>();

                //*******************************
                // プレビュー印刷設定を取得します。
                //*******************************
                CDtPreviewPrintSettings printSettings = getPrintSettings(i_parameter.DocumentPrintSettings, i_parameter.PrintMode);

                DtCreationMode mode = DtCreationMode.Full;

                // An incomplete request builds only the complement here, not the possible range as
                // in CreateInformation.
                if (i_parameter.IsCompleted)
                {
                    // 完全作成
                    mode = DtCreationMode.Full;
                }
                else
                {
                    // 補助分のみ
                    mode = DtCreationMode.Complement;
                }

                //*******************************
                // プリプレスアナライザー
                //*******************************
                using (CDtPrepressAnalyzer prepressAnalyzer = new CDtPrepressAnalyzer(i_parameter.PrepressCollection, i_parameter.EditDocument))
                {
                    //*******************************
                    // イメージの情報を取得します。
                    //*******************************
                    list = CDtImageInformationCreator.CreateList(i_parameter.PrepressCollection, i_parameter.ChangePosition, prepressAnalyzer, printSettings, i_parameter.Scale, mode, i_parameter.IsOutputAnnotation, i_parameter.Callback, i_parameter.CallbackUserData);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPreviewCreator.CreateInformationList", "Return = {0}", list);
            }

            return list;
        }
        #endregion


        #region - インスタンスメソッド -

        /// <summary>
        /// プレビューイメージを取得します。
        /// </summary>
        /// <param name="i_information">イメージ情報</param>
        /// <returns>プレビューイメージ</returns>
        public ImageSource GetImage(CDtImageInformation i_information)
        {
            ImageSource image = null;

            try
            {
                // The disposed check runs before argument validation, so a disposed instance
                // reports ObjectDisposedException even when given null.
                CDtDefines.LOGGER.LogFunctionStart("CDtPreviewCreator.GetImage", "Argument1 = {0}", i_information);

                //*****************************************
                // インスタンス状態に問題が無いか確認する
                //*****************************************
                if (this.m_disposed)
                {
                    //*************************
                    // ObjectDisposedException
                    //*************************
                    ObjectDisposedException exception = new ObjectDisposedException(this.GetType().FullName);

                    //*************************
                    // Error
                    //*************************
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);

                    throw exception;
                }

                //*****************************************
                // 入力パラメーターのチェック
                //*****************************************
                if (i_information == null)
                {
                    //*************************
                    // ArgumentNullException
                    //*************************
                    ArgumentNullException exception = new ArgumentNullException("i_information");

                    //*************************
                    // Error
                    //*************************
                    CDtDefines.LOGGER.LogError("{0}", exception);

                    throw exception;
                }

                DtPageImageWarning warnings = 0;

                //*******************************
                // プレビューイメージを作成
                //*******************************
                image = this.m_imageDrawer.Draw(i_information, ref warnings);

                // A frozen ImageSource is read-only and can be used from threads other than the
                // one that drew it. If Draw returns null, the resulting NullReferenceException is
                // logged and rethrown by the last catch.
                image.Freeze();

                return image;
            }
            catch (ObjectDisposedException exception)
            {
                // インスタンス状態異常系
                CDtDefines.LOGGER.LogErrorException(exception);
                // ObjectDisposedException derives from InvalidOperationException. Catching it here
                // first keeps it from being wrapped in CDtPreviewCreationException by the handler
                // below.
                throw;
            }
            //*******************
            // キャンセル例外
            //*******************
            catch (CDtCancelCreateImageException)
            {
                // Cancellation is rethrown unlogged, so a cancel does not appear as an error.
                throw;
            }
            //*******************
            // 作成エラー
            //*******************
            catch (CDtPreviewCreationException exception)
            {
                // 引数情報異常系
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            //*******************************
            // Prepressモデル部分のエラー系
            //*******************************
            catch (CIwException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // CIwException and InvalidOperationException are wrapped in
                // CDtPreviewCreationException. Callers therefore see cancellation, creation
                // errors, disposal, or the original exception from the last catch, such as
                // ArgumentNullException.
                throw new CDtPreviewCreationException("プレビューイメージの作成に失敗しました", exception);
            }
            catch (InvalidOperationException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw new CDtPreviewCreationException("プレビューイメージの作成に失敗しました", exception);
            }
            //*******************************
            // その他エラー系
            //*******************************
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPreviewCreator.GetImage", "Return = {0}", image);
            }
        }
        #endregion

        #region - 公開Staticメソッド -

        /// <summary>
        /// プレビューイメージを取得します。
        /// </summary>
        /// <param name="i_imageSize">イメージサイズ</param>
        /// <returns>プレビューイメージ</returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public ImageSource GetFirstImage(Size i_imageSize)
        {
            ImageSource image = null;

            try
            {
                // Requires PrepressCreator and BinderFile to be set. A missing BinderFile raises
                // InvalidOperationException in getPrintSettings, which the catch below wraps in
                // CDtPreviewCreationException. A missing PrepressCreator raises a
                // NullReferenceException, which is rethrown unchanged.
                CDtDefines.LOGGER.LogFunctionStart("CDtPreviewCreator.GetFirstImage", "Argument1 = {0}", i_imageSize);

                //*****************************************
                // インスタンス状態に問題が無いか確認する
                //*****************************************
                if (this.m_disposed)
                {
                    //*************************
                    // ObjectDisposedException
                    //*************************
                    ObjectDisposedException exception = new ObjectDisposedException(this.GetType().FullName);

                    //*************************
                    // Error
                    //*************************
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);

                    throw exception;
                }

                //*****************************************
                // 入力パラメーターのチェック
                //*****************************************
                if (i_imageSize.IsEmpty)
                {
                    //*************************
                    // ArgumentException
                    //*************************
                    ArgumentException exception = new ArgumentException("Emptyは許可しません");

                    //*************************
                    // Error
                    //*************************
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);

                    throw exception;
                }


                ReadOnlyCollection<CDtPrepress> prepressList = this.PrepressCreator.Create();

                // With no prepress pages nothing is drawn and the method returns null.
                if (0 < prepressList.Count)
                {
                    CDtPreviewPrintSettings printSettings = this.getPrintSettings();

                    //*******************************
                    // プリプレスアナライザー
                    //*******************************
                    using (CDtPrepressAnalyzer prepressAnalyzer = new CDtPrepressAnalyzer(prepressList, this.BinderFile.EditDocument))
                    {
                        // Builds the information for the first page, index 0, at scale 1.0, so its
                        // ImageSize is the unscaled size that the ratios below are measured
                        // against.
                        CDtImageInformation information = CDtImageInformationCreator.Create(0, prepressList, prepressAnalyzer, printSettings, 1.0, true);

                        if (information != null)
                        {
                            double xRatio = i_imageSize.Width / information.ImageSize.Width;
                            double yRatio = i_imageSize.Height / information.ImageSize.Height;
                            // Taking the smaller ratio fits the whole page inside the requested
                            // size and keeps its aspect ratio. For example, an 800 x 600 page in a
                            // 400 x 400 box gives 0.5 and 0.667, so 0.5 is used and the result is
                            // 400 x 300.
                            double ratio = Math.Min(xRatio, yRatio);

                            // A zero-size page makes a ratio infinite, or NaN for 0/0. An infinite
                            // ratio is skipped explicitly, and NaN fails the comparison, so in
                            // both cases the scale is left unchanged.
                            if (!Double.IsInfinity(ratio) && 0 < ratio)
                            {
                                information.ChangeScale(ratio);
                            }
                        }

                        if (information != null)
                        {
                            DtPageImageWarning warnings = 0;

                            //*******************************
                            // プレビューイメージを作成
                            //*******************************
                            image = this.m_imageDrawer.Draw(information, ref warnings);
                        }
                    }
                }

                // Image stays null when there were no pages or no information, so only a non-null
                // image is frozen.
                if (null != image)
                {
                    image.Freeze();
                }

                return image;
            }
            catch (ObjectDisposedException exception)
            {
                // インスタンス状態異常系
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            //*******************
            // キャンセル例外
            //*******************
            catch (CDtCancelCreateImageException)
            {
                throw;
            }
            //*******************
            // 作成エラー
            //*******************
            catch (CDtPreviewCreationException exception)
            {
                // 引数情報異常系
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            //*******************************
            // Prepressモデル部分のエラー系
            //*******************************
            catch (CIwException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw new CDtPreviewCreationException("プレビューイメージの作成に失敗しました", exception);
            }
            catch (InvalidOperationException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw new CDtPreviewCreationException("プレビューイメージの作成に失敗しました", exception);
            }
            //*******************************
            // その他エラー系
            //*******************************
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPreviewCreator.GetFirstImage", "Return = {0}", image);
            }
        }

        /// <summary>
        /// スタンプ画像を生成します
        /// </summary>
        /// <param name="i_decorationList">装飾情報リスト</param>
        /// <returns>作成された画像</returns>
        public static ImageSource GetStampImage(IList<CDtDecoration> i_decorationList)
        {
            ImageSource image = null;

            try
            {
                // This method is static and uses no instance state, so it works even on a disposed
                // instance.
                CDtDefines.LOGGER.LogFunctionStart("CDtPreviewCreator.GetStampImage", "Argument1 = {0}", i_decorationList);

                if (i_decorationList == null)
                {
                    //****************************
                    // ArgumentNullException
                    //****************************
                    ArgumentNullException exception = new ArgumentNullException("i_decorationList");

                    //*************************
                    // Error
                    //*************************
                    CDtDefines.LOGGER.LogError("{0}", exception);

                    throw exception;
                }

                // All decorations are drawn into one DrawingGroup, each clipped to its own
                // clipping area. An empty list yields an image with no content.
                DrawingGroup drawing = new DrawingGroup();

                using (DrawingContext context = drawing.Open())
                {
                    using (CDtImageDrawer creator = new CDtImageDrawer())
                    {
                        foreach (CDtDecoration decoration in i_decorationList)
                        {
                            // Adorner information is built at unit scale with a zero origin, so
                            // the image uses the decoration's own coordinates.
                            CDtAdorner adormentInformation = CDtImageInformationCreator.CreateAdornerInformation(decoration, decoration.ClippingSize.Height, 1.0, 1.0, new Point(0, 0));

                            context.PushClip(new RectangleGeometry(adormentInformation.ClippingArea));

                            // A transparent fill adds nothing visible, but it makes the drawing's
                            // bounds cover the whole clipping area even when the decoration's
                            // content is smaller.
                            context.DrawRectangle(Brushes.Transparent, null, adormentInformation.ClippingArea);

                            context.DrawDrawing(CDtImageDrawer.GetAdornerDrawing(adormentInformation));

                            // Pops the clip pushed above, so each decoration's clip applies only
                            // to that decoration.
                            context.Pop();
                        }
                    }
                }

                // The DrawingGroup's content is committed only when the context is closed at the
                // end of the using block, so the image must be built after it.
                image = new DrawingImage(drawing);

                // Freezes only when WPF reports that the image can be frozen; otherwise it is
                // returned unfrozen.
                if (image.CanFreeze)
                {
                    image.Freeze();
                }
            }
            catch (ObjectDisposedException exception)
            {
                // インスタンス状態異常系
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            //*******************
            // キャンセル例外
            //*******************
            catch (CDtCancelCreateImageException)
            {
                throw;
            }
            //*******************
            // 作成エラー
            //*******************
            catch (CDtPreviewCreationException exception)
            {
                // 引数情報異常系
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            //*******************************
            // Prepressモデル部分のエラー系
            //*******************************
            catch (CIwException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw new CDtPreviewCreationException("プレビューイメージの作成に失敗しました", exception);
            }
            catch (InvalidOperationException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw new CDtPreviewCreationException("プレビューイメージの作成に失敗しました", exception);
            }
            //*******************************
            // その他エラー系
            //*******************************
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtPreviewCreator.GetStampImage", "Return = {0}", image);
            }

            return image;
        }
        #endregion


        #region - 内部staticメソッド -

        /// <summary>
        /// プレビュー印刷設定を取得します。
        /// </summary>
        /// <param name="i_printSettings">印刷モード設定</param>
        /// <param name="i_printMode">印刷モード</param>
        /// <returns>プレビュー印刷設定</returns>
        static private CDtPreviewPrintSettings getPrintSettings(CDtPrintSettings i_printSettings, DtPrintMode i_printMode)
        {
            CDtPreviewPrintSettings previewPrintSettings = null;

            // Null settings are rejected. In the static creation methods this makes
            // CreateInformation return the exception and CreateInformationList throw it.
            if (null == i_printSettings)
            {
                ArgumentNullException exception = new ArgumentNullException("i_printSettings");

                //*************************
                // Error
                //*************************
                CDtDefines.LOGGER.LogError("{0}", exception.Message);

                throw exception;
            }

            previewPrintSettings = new CDtPreviewPrintSettings();
            // Paper size and dimensions are read in every print mode.
            previewPrintSettings.PaperSize = (int)i_printSettings.GetValue(DtAttribute.PaperSize);
            previewPrintSettings.PaperWidth = (int)i_printSettings.GetValue(DtAttribute.PaperWidth);
            previewPrintSettings.PaperHeight = (int)i_printSettings.GetValue(DtAttribute.PaperHeight);

            // Finishing settings are read only in ApplicationMode.
            if (DtPrintMode.ApplicationMode.Equals(i_printMode))
            {
                previewPrintSettings.Staple = (DtStaple)i_printSettings.GetValue(DtAttribute.Staple);
                previewPrintSettings.StaplePosition = (DtStaplePosition)i_printSettings.GetValue(DtAttribute.StaplePosition);
                previewPrintSettings.HolePunch = (DtHolePunch)i_printSettings.GetValue(DtAttribute.HolePunch);
                previewPrintSettings.BindingLocation = (DtBindingLocation)i_printSettings.GetValue(DtAttribute.BindingLocation);
                previewPrintSettings.HolePunchNumber = (uint)i_printSettings.GetValue(DtAttribute.HolePunchNumber);
                previewPrintSettings.BookOpening = (DtBookOpening)i_printSettings.GetValue(DtAttribute.BookOpening);
                previewPrintSettings.BookletType = (DtBookletType)i_printSettings.GetValue(DtAttribute.BookletType);
                previewPrintSettings.TabPaperFormat = (DtTabPaperFormat)i_printSettings.GetValue(DtAttribute.TabPaperFormat);
                previewPrintSettings.TabPaperOrder = (DtTabPaperOrder)i_printSettings.GetValue(DtAttribute.TabPaperOrder);
                // Uses as, so a value of another type becomes null here instead of throwing like
                // the casts above.
                previewPrintSettings.TabCustomData = i_printSettings.GetValue(DtAttribute.TabCustomData) as CDtTabCustomData;
                previewPrintSettings.FoldType = (DtFolding)i_printSettings.GetValue(DtAttribute.Folding);
                previewPrintSettings.FoldParttern = (DtFoldPattern)i_printSettings.GetValue(DtAttribute.FoldPattern);
                previewPrintSettings.BookletPrintMethod = (DtBookletPrintMethod)i_printSettings.GetValue(DtAttribute.BookletPrintMethod);
                previewPrintSettings.BookletSheetsPerSet = (int)i_printSettings.GetValue(DtAttribute.BookletSheetsPerSet);
            }
            else
            {
                // Outside application mode, finishing is forced off. Properties not set here, such
                // as StaplePosition and BindingLocation, keep whatever CDtPreviewPrintSettings
                // sets by default.
                previewPrintSettings.Staple = DtStaple.Off; // Stapleはなし
                previewPrintSettings.HolePunch = DtHolePunch.Off;// Holeはなし
                previewPrintSettings.BookletType = DtBookletType.None;// BookletTypeは単一
                previewPrintSettings.FoldType = DtFolding.Off; // Foldはなし
                previewPrintSettings.FoldParttern = DtFoldPattern.None; // Foldパターンもなし
            }

            return previewPrintSettings;
        }

        /// <summary>
        /// プレビュー印刷設定を取得します。
        /// </summary>
        /// <returns>プレビュー印刷設定</returns>
        private CDtPreviewPrintSettings getPrintSettings()
        {
            CDtPreviewPrintSettings previewPrintSettings = null;

            // Without a binder file there is no document to read settings from. GetFirstImage
            // wraps this exception in CDtPreviewCreationException.
            if (null == this.BinderFile)
            {
                InvalidOperationException exception = new InvalidOperationException("Binderファイルが設定されていません");

                //*************************
                // Error
                //*************************
                CDtDefines.LOGGER.LogError("{0}", exception);

                throw exception;
            }

            CDtPrintSettings printSettings = this.BinderFile.EditDocument.GetDocumentPrintSettings();

            DtPrintMode mode = this.BinderFile.GetPrintMode();

            // The binder file's own print mode decides whether finishing settings are read.
            previewPrintSettings = getPrintSettings(printSettings, mode);
            return previewPrintSettings;
        }
        #endregion
    }
}
