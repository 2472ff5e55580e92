/*
 * Converts annotation records from two source formats into the application's annotation-info
 * objects. One format arrives as boxed per-type structures, where the runtime type selects the
 * converter; the other arrives as CDtDMAnnotation objects, where Kind selects it. Each converter
 * fills a new info object with geometry, colors and fixed defaults, and ORs flags into the
 * caller's round-info object when a source value has no exact counterpart. Text converters also
 * lay out rich text; off the WPF dispatcher thread they hand that work to a dedicated STA thread
 * through shared fields and three ManualResetEvents. PrepareConvertTextAnnotation must run before
 * any text conversion, and DisposeConvertTextAnnotation and then Dispose after the last one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows;
using System.Security.Cryptography;
using System.IO;
using System.Windows.Controls;
using System.Windows.Markup;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.Common.ImageLib;
using Selnevel.elroVo.Common.DMImageLib;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.AnnotationConvert;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal
{
    /// <summary>
    /// アノテーション情報のコンバートクラス.
    /// </summary>
	internal class CDtToAnnotationInfo : IDisposable
    {

        #region プライベート定数

        #endregion

        #region プライベート静的変数

        #endregion

        #region プライベート変数

        #region オブジェクト削除の確認用変数
        /// <summary>
        /// TRUE:Dispose済み
        /// </summary>
        private bool m_disposed;

        #endregion

        #region メソッドコール用のデリゲート

        /// <summary>
        /// iWDアノテーション変換メソッドデリゲート
        /// </summary>
        /// <param name="i_annotationObject">変換対象クラス</param>
        /// <param name="io_roundInfo">Rounded状態保存先</param>
        /// <returns>コンバート結果のアノテーション情報</returns>
        private delegate CDtAbstractAnnotationInfo iwdAnnotationConvertMethod(object i_annotationObject, CDtRoundedIwdAnnotationInfo io_roundInfo);

        /// <summary>
        /// メソッドコール用のディクショナリのキーであるiWDアノテーション.
        /// </summary>
        private Dictionary<Type, iwdAnnotationConvertMethod> m_iwdAnnotationConvertMethod;

        /// <summary>
        /// iWEアノテーション変換メソッドデリゲート
        /// </summary>
        /// <param name="i_annotationObject">変換対象クラス</param>
        /// <param name="io_roundInfo">Rounded状態保存先</param>
        /// <returns>コンバート結果のアノテーション情報</returns>
        private delegate CDtAbstractAnnotationInfo dmAnnotationConvertMethod(CDtDMAnnotation i_annotationObject, CDtRoundedIweAnnotationInfo io_roundInfo);

        /// <summary>
        /// メソッドコール用のディクショナリのキーであるiWEアノテーション.
        /// </summary>
        private Dictionary<DtDMAnnotationKinds, dmAnnotationConvertMethod> m_dmAnnotationConvertMethod;

        #endregion

        #region テキスト情報取得用メンバ
        /// <summary>
        /// テキスト設定情報.
        /// </summary>
        private CDtTextPropertySettings m_textPropertySetting;

        /// <summary>
        /// 画像保存先.
        /// </summary>
        private string m_imageSavePath;

        /// <summary>
        /// テキスト情報取得用STAThread.
        /// </summary>
        private Thread m_getTextInfoSTAThread;

        /// <summary>
        /// テキスト情報取得用STAThread終了用イベント.
        /// </summary>
        ManualResetEvent m_getTextInfoSTAThreadFinishEvent;

        /// <summary>
        /// テキスト情報取得用STAThread待機中の遮断操作用イベント.
        /// </summary>
        ManualResetEvent m_STAWaitEvent;

        /// <summary>
        /// テキスト情報取得用STAThread呼び出し元の待機中遮断イベント.
        /// </summary>
        ManualResetEvent m_CallThreadWaitEvent;

        /// <summary>
        /// テキスト情報取得用STAThread動作管理用フラグ.
        /// </summary>
        private bool m_textThreadFlag;

        /// <summary> 
        /// テキスト情報リスト.
        /// </summary> 
        private IList<CDtPDFTextInfo> m_textInfoList;

        /// <summary>
        /// iWDアノテーション格納退避用変数.
        /// </summary>
        private object m_annotationObject;

        /// <summary>
        /// iWEアノテーション格納退避用変数.
        /// </summary>
        private CDtDMAnnotation m_dmAnnotationObject;

        #endregion

        #endregion


        #region コンストラクタ/デストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtToAnnotationInfo()
        {
        }

        #endregion

        #region パブリック メソッド

        /// <summary>
        /// 各アノテーション情報を呼び出し、コンバートを実行する.
        /// </summary>
        /// <param name="i_pmAnnotationData">ポケットメソッドiWDアノテーション.</param>
        /// <param name="io_roundInfo">Rounded状態格納クラス.</param>
        /// <returns>コンバート結果のアノテーション情報.</returns>
        public CDtAbstractAnnotationInfo DivideCallIwdAnnotationConvertMethod(object i_pmAnnotationData, CDtRoundedIwdAnnotationInfo io_roundInfo)
        {
            // Stays null when the boxed type has no entry in the table, so an unsupported type
            // yields null rather than an exception. The finally block logs whatever value this
            // holds at that moment, including null after a throw.
            CDtAbstractAnnotationInfo annotationInfo = null;
            Type iwdType;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtToAnnotationInfo.DivideCallIwdAnnotationConvertMethod", "Argument1 = {0} : Argument2 = {1}", new object[] { i_pmAnnotationData,io_roundInfo });

                #region 引数チェック

                // Both arguments are checked before the table is built. Each null is logged here
                // and thrown, and the outer catch logs it a second time before rethrowing it to
                // the caller.
                if (null == i_pmAnnotationData)
                {
                    ArgumentNullException argNullException = new ArgumentNullException("i_pmAnnotationData");
                    CDtDefines.LOGGER.LogError("{0}", new object[] { argNullException.Message });
                    throw argNullException;
                }
                if (null == io_roundInfo)
                {
                    ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
                    CDtDefines.LOGGER.LogError("{0}", new object[] { argNullException.Message });
                    throw argNullException;
                }

                #endregion

                // 各アノテーションの呼び出しメソッドの格納用ディクショナリの生成.
                if (null == m_iwdAnnotationConvertMethod)
                {
                    // Built once per instance on first use and reused by every later call. Each
                    // Unicode/ANSI pair of structures shares one converter, which tells the two
                    // apart again by comparing GetType() with the Unicode type and unboxing
                    // anything else as the ANSI type. The text and memo entries point at instance
                    // methods that need the state created by PrepareConvertTextAnnotation; all
                    // other entries are static methods that need no instance state.
                    m_iwdAnnotationConvertMethod = new Dictionary<Type, iwdAnnotationConvertMethod>
                    {
                        { typeof(DT_PM_TEXT_W), new iwdAnnotationConvertMethod(ConvertDtTextAnnotationInfo) },     // テキスト(UNICODE)
                        { typeof(DT_PM_TEXT_A), new iwdAnnotationConvertMethod(ConvertDtTextAnnotationInfo) },     // テキスト(ANSI)
                        { typeof(DT_PM_MEMO_W), new iwdAnnotationConvertMethod(ConvertDtTextBoxAnnotationInfo) },  // テキストボックス(UNICODE)
                        { typeof(DT_PM_MEMO_A), new iwdAnnotationConvertMethod(ConvertDtTextBoxAnnotationInfo) },  // テキストボックス(ANSI)
                        { typeof(DT_PM_MARKER_W), new iwdAnnotationConvertMethod(ConvertDtMakerAnnotationInfo) },  // マーカー(UNICODE))
                        { typeof(DT_PM_MARKER_A), new iwdAnnotationConvertMethod(ConvertDtMakerAnnotationInfo) },  // マーカー(ANSI))
                        { typeof(DT_PM_LINE_W), new iwdAnnotationConvertMethod(ConvertDtLineAnnotationInfo) },     // 直線アノテーション(UNICODE))
                        { typeof(DT_PM_LINE_A), new iwdAnnotationConvertMethod(ConvertDtLineAnnotationInfo) },     // 直線アノテーション(ANSI))
                        { typeof(DT_PM_RECT_W), new iwdAnnotationConvertMethod(ConvertDtRectAnnotationInfo) },     // 四角(UNICODE))
                        { typeof(DT_PM_RECT_A), new iwdAnnotationConvertMethod(ConvertDtRectAnnotationInfo) },     // 四角(ANSI))
                        { typeof(DT_PM_ROUNDRECT_W), new iwdAnnotationConvertMethod(ConvertDtRoundRectAnnotationInfo) },     // 角丸四角(UNICODE))
                        { typeof(DT_PM_ROUNDRECT_A), new iwdAnnotationConvertMethod(ConvertDtRoundRectAnnotationInfo) },     // 角丸四角(ANSI))
                        { typeof(DT_PM_CIRCLE_W), new iwdAnnotationConvertMethod(ConvertDtCircleAnnotationInfo) },     // 丸(UNICODE))
                        { typeof(DT_PM_CIRCLE_A), new iwdAnnotationConvertMethod(ConvertDtCircleAnnotationInfo) },     // 丸(ANSI))
                        { typeof(DT_PM_IMAGE_W), new iwdAnnotationConvertMethod(ConvertDtImageAnnotationInfo) },  // イメージスタンプ(UNICODE))
                        { typeof(DT_PM_IMAGE_A), new iwdAnnotationConvertMethod(ConvertDtImageAnnotationInfo) },  // イメージスタンプ(ANSI))
                        { typeof(DT_PM_RECTMASK_W), new iwdAnnotationConvertMethod(ConvertDtMaskAnnotationInfo) },     // 四角塗残し(UNICODE))
                        { typeof(DT_PM_RECTMASK_A), new iwdAnnotationConvertMethod(ConvertDtMaskAnnotationInfo) },     // 四角塗残し(ANSI))
                        { typeof(DT_PM_CIRCLEMASK_W), new iwdAnnotationConvertMethod(ConvertDtRoundMakerAnnotationInfo) },     // 丸塗残し(UNICODE))
                        { typeof(DT_PM_CIRCLEMASK_A), new iwdAnnotationConvertMethod(ConvertDtRoundMakerAnnotationInfo) }      // 丸塗残し(ANSI))
                    };
                }

                // コール対象はキーに存在するかを判定.
                iwdType = i_pmAnnotationData.GetType();
                // The lookup uses the exact runtime type, so any unlisted type falls through and
                // the method returns null. A DT_PM_TEXT_W value, for example, goes to
                // ConvertDtTextAnnotationInfo, which may block this thread while the STA worker
                // lays out its text.
                if (m_iwdAnnotationConvertMethod.ContainsKey(iwdType))
                {
                    // 各アノテーション情報を生成します. 
                    annotationInfo = m_iwdAnnotationConvertMethod[iwdType](i_pmAnnotationData, io_roundInfo);
                }
            }
            catch (Exception e)
            {
                // Exceptions from the argument checks and from the converters are logged and
                // rethrown; a bare throw keeps the original stack trace for the caller.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtToAnnotationInfo.DivideCallIwdAnnotationConvertMethod", "Return = {0} : Result1 = {1}", new object[] { annotationInfo,io_roundInfo });
            }
            return annotationInfo;
        }

        /// <summary>
        /// 各IWEアノテーション情報を呼び出し、コンバートを実行する.
        /// </summary>
        /// <param name="i_dmAnnotationData">ポケットメソッドiWEアノテーション.</param>
        /// <param name="io_roundInfo">Rounded状態格納クラス.</param>
        /// <param name="i_directoryTempPath">一時フォルダパス</param>
        /// <returns>コンバート結果のアノテーション情報.</returns>
        public CDtAbstractAnnotationInfo DivideCallIweAnnotationConvertMethod(CDtDMAnnotation i_dmAnnotationData, CDtRoundedIweAnnotationInfo io_roundInfo , string i_directoryTempPath)
        {
            CDtAbstractAnnotationInfo annotationInfo = null;
            try
            {
                // Unlike the iWD entry point, this one also takes the folder used for bitmap stamp
                // files. An unsupported Kind returns null and leaves m_imageSavePath as it was.
                CDtDefines.LOGGER.LogFunctionStart("CDtToAnnotationInfo.DivideCallIweAnnotationConvertMethod", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", new object[] { i_dmAnnotationData, io_roundInfo, i_directoryTempPath });

                #region 引数チェック

                if (null == i_dmAnnotationData)
                {
                    ArgumentNullException argNullException = new ArgumentNullException("i_dmAnnotationData");
                    CDtDefines.LOGGER.LogError("{0}", new object[] { argNullException.Message });
                    throw argNullException;
                }
                if (null == io_roundInfo)
                {
                    ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
                    CDtDefines.LOGGER.LogError("{0}", new object[] { argNullException.Message });
                    throw argNullException;
                }

                #endregion

                // 各アノテーションの呼び出しメソッドの格納用ディクショナリの生成.
                if (null == m_dmAnnotationConvertMethod)
                {
                    // Keyed by Kind. TextStamp, Memo, Text and Hilight all go to one text-box
                    // converter, which records the kind in the round info.
                    m_dmAnnotationConvertMethod = new Dictionary<DtDMAnnotationKinds, dmAnnotationConvertMethod>
                    {
                        { DtDMAnnotationKinds.TextStamp, new dmAnnotationConvertMethod(convertDtTextBoxAnnotationInfo) },               // テキストスタンプ
                        { DtDMAnnotationKinds.Memo, new dmAnnotationConvertMethod(convertDtTextBoxAnnotationInfo) },                 // コメント
                        { DtDMAnnotationKinds.Text, new dmAnnotationConvertMethod(convertDtTextBoxAnnotationInfo) },                 // テキストボックス
                        { DtDMAnnotationKinds.BitmapStamp, new dmAnnotationConvertMethod(convertDtBitmapstampAnnotationInfo) },         // ビットマップスタンプ
                        { DtDMAnnotationKinds.Hilight, new dmAnnotationConvertMethod(convertDtTextBoxAnnotationInfo) },                  // マーカー(カレット)
                        { DtDMAnnotationKinds.Box, new dmAnnotationConvertMethod(convertDtBoxAnnotationInfo) },                         // 四角
                        { DtDMAnnotationKinds.Ellipse, new dmAnnotationConvertMethod(convertDtEllipseAnnotationInfo) },                 // 円
                        { DtDMAnnotationKinds.Line, new dmAnnotationConvertMethod(convertDtLineAnnotationInfo) },                       // 線
                        { DtDMAnnotationKinds.Marker, new dmAnnotationConvertMethod(convertDtMakerAnnotationInfo) },         // 矩形マーカー
                        { DtDMAnnotationKinds.MaskBox, new dmAnnotationConvertMethod(convertDtMaskBoxAnnotationInfo) },                // 四角塗り潰し
                        { DtDMAnnotationKinds.MaskEllipse, new dmAnnotationConvertMethod(convertDtMaskEllipseAnnotationInfo) }         // 円塗り潰し
                };
                }

                // コール対象はキーに存在するかを判定.
                if (m_dmAnnotationConvertMethod.ContainsKey(i_dmAnnotationData.Kind))
                {
                    // The folder is stored only after the Kind is known to be supported and before
                    // the converter runs, because convertDtBitmapstampAnnotationInfo builds its
                    // output file path from this field. The value persists into later calls until
                    // the next supported annotation overwrites it.
                    m_imageSavePath = i_directoryTempPath;
                    // 各アノテーション情報を生成します. 
                    annotationInfo = m_dmAnnotationConvertMethod[i_dmAnnotationData.Kind](i_dmAnnotationData, io_roundInfo);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                // The round-info object is logged too, since the converters write the annotation
                // type and any rounding flags into it even when they return normally.
                CDtDefines.LOGGER.LogFunctionEnd("CDtToAnnotationInfo.DivideCallIweAnnotationConvertMethod", "Return = {0} : Result1 = {1}", new object[] { annotationInfo, io_roundInfo });
            }
            return annotationInfo;
        }

        /// <summary>
        /// テキストアノテーション生成の前準備を行う.
        /// </summary>
        /// <param name="i_annotationKind">アノテーション区分</param>
        public void PrepareConvertTextAnnotation(DtConvertAnnotationKind i_annotationKind)
        {
            // テキスト設定情報がnullだったらフォント準備.
            if (m_textPropertySetting == null)
            {
                // Font state is created once per instance, and a non-null m_textPropertySetting
                // makes every later call skip this whole block. DisposeConvertTextAnnotation does
                // not clear it, so on one instance the worker thread is started at most once.
                m_textPropertySetting = new CDtTextPropertySettings();

                // フォントマッチング情報作成
                CDtTextPropertySettings.CreateFontMatchingTable();

                // テキスト情報をnullに初期化.
                m_textInfoList = null;

                // isCurrentThread is true when no WPF Application exists or when the caller
                // already runs on the application's dispatcher thread; only in the other case is a
                // separate STA thread started to do the text layout.
                if (!isCurrentThread())
                {
                    // Has to be true before the thread starts, since both thread bodies loop only
                    // while it holds; DisposeConvertTextAnnotation clears it to end the loop.
                    m_textThreadFlag = true;

                    // All three events start unsignaled. The worker blocks on m_STAWaitEvent until
                    // a converter hands it work, the converter blocks on m_CallThreadWaitEvent
                    // until the worker answers, and DisposeConvertTextAnnotation blocks on the
                    // finish event until the worker has shut down.
                    m_STAWaitEvent = new ManualResetEvent(false);
                    m_CallThreadWaitEvent = new ManualResetEvent(false);
                    m_getTextInfoSTAThreadFinishEvent = new ManualResetEvent(false);
                    // The thread body has to match the converter family used afterwards: the Iwd
                    // body reads m_annotationObject and the Iwe body reads m_dmAnnotationObject.
                    // Only Iwd and Iwe select a body, and the lines below need one of them to have
                    // been chosen.
                    if (DtConvertAnnotationKind.Iwd == i_annotationKind)
                    {
                        m_getTextInfoSTAThread = new Thread(new ThreadStart(getTextInfoSTAThread));
                    }
                    else if (DtConvertAnnotationKind.Iwe == i_annotationKind) 
                    {
                        m_getTextInfoSTAThread = new Thread(new ThreadStart(getDmTextInfoSTAThread));
                    }
                    // Marked as background so it does not keep the process alive.
                    // SetApartmentState has to come before Start, because the apartment of a
                    // running thread cannot be changed.
                    m_getTextInfoSTAThread.IsBackground = true;
                    m_getTextInfoSTAThread.SetApartmentState(ApartmentState.STA);
                    m_getTextInfoSTAThread.Start();
                }
                else
                {
                    // On the dispatcher thread the shadow window is created here directly instead
                    // of on a worker; DisposeConvertTextAnnotation closes it in its branch for the
                    // case with no thread.
                    CDtPDFModelCommon.InitializeCalculateShadowWindow(null);
                }
            }
        }

        /// <summary>
        /// テキストアノテーション生成の後処理を行う.
        /// </summary>
        public void DisposeConvertTextAnnotation()
        {
            // The flag is cleared first: when the worker wakes from the events set below it sees
            // false, skips the layout step, signals once more and leaves its loop.
            m_textThreadFlag = false;
            if (null != m_STAWaitEvent)
            {
                m_STAWaitEvent.Set();
            }
            if (null != m_CallThreadWaitEvent)
            {
                // Setting the caller-side event as well leaves it signaled, so any WaitOne on it
                // returns at once instead of waiting for an answer that will not come.
                m_CallThreadWaitEvent.Set();
            }
            if (null != m_getTextInfoSTAThread)
            {
                if (null != m_getTextInfoSTAThreadFinishEvent)
                {
                    // Blocks until the worker has closed its shadow window and shut down its
                    // dispatcher. The worker sets this event in its innermost finally block, so
                    // the wait also ends when the worker stopped because of an exception.
                    m_getTextInfoSTAThreadFinishEvent.WaitOne();
                }
            }
            else
            {
                // スレッド起動のプロセスに入らなかった場合の終了処理
                CDtPDFModelCommon.CloseCalculateShadowWindow();
            }
            // The two handoff events are closed while the fields keep their references, and the
            // finish event stays open; Dispose releases all three later. Calling this method when
            // PrepareConvertTextAnnotation never ran only closes the shadow window, since every
            // event access is null-checked.
            if (null != m_STAWaitEvent)
            {
                m_STAWaitEvent.Close();
            }
            if (null != m_CallThreadWaitEvent)
            {
                m_CallThreadWaitEvent.Close();
            }
            // With the thread reference cleared, a second call takes the other branch and closes
            // the shadow window instead of waiting on the finish event again.
            m_getTextInfoSTAThread = null;
            m_textInfoList = null;
        }
        #endregion

        #region インターナル メソッド

        /// <summary>
        /// 座標情報の単位を変換する.
        /// </summary>
        /// <param name="i_pmGeometory">ポケット座標情報.</param>
        /// <returns>DocuTrek座標情報.</returns>
        internal static double ToDtGeometory(int i_pmGeometory)
        {
            // Divides by 20 in floating point, so fractions survive: 30 becomes 1.5 and -20
            // becomes -1.0. The pixel helpers below multiply this result by 96/72, while font
            // sizes use it without that factor.
            return i_pmGeometory / 20.0;
        }

        /// <summary>
        /// ポケット座標を変換しRect型に格納する.
        /// </summary>
        /// <param name="i_pmRect">変換対象ポケット座標情報.</param>
        /// <returns>矩形座標格納ピクセル値.</returns>
        internal static Rect ToDtPixelRect(ref DT_PM_RECT i_pmRect)
        {
            // Left and Top give the origin and the differences give the size, each divided by 20
            // and scaled by 96/72. Example: Left 1440 and Right 2880 give X = 1440 / 20 * 96 / 72
            // = 96 and Width = 96. If Right is less than Left the width is negative, and the WPF
            // Rect setter throws ArgumentException.
            return new Rect()
            {
                X = ToDtGeometory(i_pmRect.Left) * 96.0 / 72.0,
                Y = ToDtGeometory(i_pmRect.Top) * 96.0 / 72.0,
                Width = ToDtGeometory(i_pmRect.Right - i_pmRect.Left) * 96.0 / 72.0,
                Height = ToDtGeometory(i_pmRect.Bottom - i_pmRect.Top) * 96.0 / 72.0
            };
        }

        /// <summary>
        /// ポケット座標を変換しPoint型に格納する.
        /// </summary>
        /// <param name="i_pmPoint">変換対象ポケット座標情報.</param>
        /// <returns>矩形座標格納ピクセル値.</returns>
        internal static Point ToDtPixelPoint(ref DT_PM_POINT i_pmPoint)
        {
            // Same scaling as ToDtPixelRect, applied to each coordinate without differences: a
            // point (720, 360) becomes (36, 18) after the division and (48, 24) after the 96/72
            // factor.
            return new Point()
            {
                X = ToDtGeometory(i_pmPoint.X) * 96.0 / 72.0,
                Y = ToDtGeometory(i_pmPoint.Y) * 96.0 / 72.0
            };
        }

        /// <summary>
        /// ポケット座標を変換しSize型に格納する.
        /// </summary>
        /// <param name="i_pmSize">変換対象ポケット座標情報.</param>
        /// <returns>矩形座標格納ピクセル値.</returns>
        internal static Size ToDtPixelSize(ref DT_PM_SIZE i_pmSize)
        {
            // Width and Height are scaled independently; a negative source value makes the WPF
            // Size setter throw ArgumentException.
            return new Size()
            {
                Width = ToDtGeometory(i_pmSize.Width) * 96.0 / 72.0,
                Height = ToDtGeometory(i_pmSize.Height) * 96.0 / 72.0
            };
        }

        /// <summary>
        /// ポケットカラーのint値からSolidColorBrushに値色
        /// </summary>
        /// <param name="i_pmColor">Pocket文書ファイル形式のカラー</param>
        /// <returns>カラー</returns>
        internal static SolidColorBrush ToDtSolidColorBrush(int i_pmColor)
        {
            // The int goes to CDtDataConvertCommon.ConvertToColor unchanged, and every call
            // creates a new brush.
            return new SolidColorBrush(CDtDataConvertCommon.ConvertToColor(i_pmColor));
        }

        /// <summary>
        /// 線の太さを変換する.
        /// </summary>
        /// <param name="i_pmLineType">ポケット線種類.</param>
        /// <param name="o_isRound">変換後の値が推測値かどうか</param>
        /// <returns>DocuTrek線太さ.</returns>
        internal static double ToDtLineWidth(short i_pmLineType, out bool o_isRound)
        {
            double lineWidth = 0;
            o_isRound = false;
            // Codes 1, 4, 5, 6 and 7 all give the base width 0.75, and 2 and 3 give four and eight
            // times that, 3.0 and 6.0; code 0 gives width 0. Any other code, such as 9 or -1, also
            // gives 0 but sets o_isRound, which the callers turn into the Roundeded flag.
            switch (i_pmLineType)
            {
                case 0:
                    lineWidth = 0;
                    break;
                case 1:
                    lineWidth = 0.75;
                    break;
                case 2:
                    lineWidth = 0.75 * 4;
                    break;
                case 3:
                    lineWidth = 0.75 * 8;
                    break;
                case 4:
                    lineWidth = 0.75;
                    break;
                case 5:
                    lineWidth = 0.75;
                    break;
                case 6:
                    lineWidth = 0.75;
                    break;
                case 7:
                    lineWidth = 0.75;
                    break;
                default:
                    lineWidth = 0;
                    o_isRound = true;
                    break;
            }
            return lineWidth;
        }

        #endregion

        #region プライベート メソッド

        /// <summary>
        /// ポケットテキストボックスアノテーション情報からテキストのコンバート用設定情報を生成する.
        /// </summary>
        /// <param name="i_annotationObject">iWDアノテーションクラス.</param>
        /// <param name="io_roundInfo">丸め込み情報格納用クラス.</param>
        /// <returns>テキストのコンバート用設定情報.</returns>
        private CDtPDFTextBoxSettings createPdfTextBoxSettings(object i_annotationObject, CDtRoundedIwdAnnotationInfo io_roundInfo)
        {
            // Callers pass only text and memo structures. The type tests below match the first
            // three types exactly, and anything else is unboxed as DT_PM_MEMO_A, which throws
            // InvalidCastException for any other type.
            object anoXXX = i_annotationObject;
            string fontName = null;
            short fontStyle = 0;
            short fontSize = 0;
            short decoration = 0;
            uint fontColor = 0;
            string text = null;
            short lineType;

            // アノテーション情報毎に、必要な情報を抜き取る
            Type annoType = i_annotationObject.GetType();
            if (annoType == typeof(DT_PM_TEXT_W))       // テキスト(Unicode)
            {
                DT_PM_TEXT_W anoType = (DT_PM_TEXT_W)anoXXX;
                fontName = anoType.FontName;
                fontStyle = anoType.FontStyle;
                fontSize = anoType.FontSize;
                decoration = anoType.Decoration;
                fontColor = anoType.FontColor;
                text = anoType.Text;
                // Zero later maps to no border, width 0 and no rounding flag, so plain text never
                // reports a border approximation.
                lineType = 0;     // テキストには線種情報が無いので固定値
            }
            else if (annoType == typeof(DT_PM_TEXT_A))  // テキスト(ASCII)
            {
                DT_PM_TEXT_A anoType = (DT_PM_TEXT_A)anoXXX;
                fontName = anoType.FontName;
                fontStyle = anoType.FontStyle;
                fontSize = anoType.FontSize;
                decoration = anoType.Decoration;
                fontColor = anoType.FontColor;
                text = anoType.Text;
                lineType = 0;     // テキストには線種情報が無いので固定値
            }
            else if (annoType == typeof(DT_PM_MEMO_W))  // テキストボックス(Unicode)
            {
                DT_PM_MEMO_W anoType = (DT_PM_MEMO_W)anoXXX;
                fontName = anoType.FontName;
                fontStyle = anoType.FontStyle;
                fontSize = anoType.FontSize;
                decoration = anoType.Decoration;
                fontColor = anoType.FontColor;
                text = anoType.Text;
                // Memo structures carry a real line type, which feeds the border thickness below
                // and may raise the Roundeded flag.
                lineType = anoType.LineType;
            }
            else                                        // テキストボックス(ASCII)
            {
                DT_PM_MEMO_A anoType = (DT_PM_MEMO_A)anoXXX;
                fontName = anoType.FontName;
                fontStyle = anoType.FontStyle;
                fontSize = anoType.FontSize;
                decoration = anoType.Decoration;
                fontColor = anoType.FontColor;
                text = anoType.Text;
                lineType = anoType.LineType;
            }

            bool roundFlag = false; //アノテーション情報に丸め込みが発生したかどうか

            // テキスト設定情報生成
            CDtPDFTextBoxSettings pdfSetting = new CDtPDFTextBoxSettings();
            pdfSetting.TextFontSettings = new CDtPDFTextBoxFontSettings();

            // LineTypeの変換を行います.
            toDtLineType(lineType, out roundFlag);
            // The LineTypes result of the call above is discarded; the call is made only to learn
            // whether the code is known. An unknown code such as 9 sets Roundeded here, and
            // ToDtLineWidth below reports the same bit again, which leaves the ORed flags
            // unchanged.
            if (true == roundFlag)
            {
                io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
            }
            pdfSetting.SetBorderPattern(null);
            // Example: line type 2 gives a border thickness of 3.0, while a text structure's fixed
            // 0 gives 0.
            pdfSetting.BorderThickness = CDtToAnnotationInfo.ToDtLineWidth(lineType, out roundFlag);

            if (true == roundFlag)
            {
                io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
            }

            // 文字サイズの変換を行います.
            CDtPDFTextBoxFontSettings fontSetting = pdfSetting.TextFontSettings;

            // 専用であることを示す修飾子"@"を除去.
            string tempString = toMakeFontName(fontName, out roundFlag);
            // Reached only when the name contains '@'. The untrimmed name from the record, not the
            // trimmed one, is stored in the round info.
            if (true == roundFlag)
            {
                io_roundInfo.RoundedSettings |= DtRoundedSettings.RoundededFont;
                io_roundInfo.FontName = fontName;
            }

            // 変換したフォント名文字列を記憶し、取得する.
            m_textPropertySetting.FontName = tempString;
            // マッチング結果がnullか空っぽ文字列だった場合に、システム定義を取得. 
            if ((null == m_textPropertySetting.FontFamily) || (string.IsNullOrEmpty(m_textPropertySetting.FontFamily.Source)))
            {
                // FontFamily is read back after FontName is assigned. When it is null or its
                // Source is empty, the localized caption font name from getDefalutFontName
                // replaces it, and that name may itself be null if the caption family has no
                // names.
                m_textPropertySetting.FontName = getDefalutFontName();
            }

            // フォント名を設定する.
            fontSetting.FontName = m_textPropertySetting.FontName;
            // Family, stretch and culture are copied from the shared m_textPropertySetting after
            // the name is final, so they follow the fallback name when one was applied.
            fontSetting.FontFamily = m_textPropertySetting.FontFamily;
            fontSetting.FontStretch = m_textPropertySetting.FontStretch;
            pdfSetting.CultureInfo = m_textPropertySetting.CultureInfo;

            // フォントスタイル(太字)を設定する.
            fontSetting.FontWeight = toDtFontWeight(fontStyle, out roundFlag);
            // fontStyle encodes weight and slant together: 1 regular, 2 italic, 3 bold, 4 bold
            // italic. Example: 4 gives ExtraBold and Italic, so IsBold and IsItalic both become
            // true. Any other code, including 0, leaves Regular and Normal and sets RoundededFont,
            // once from each conversion.
            if (true == roundFlag)
            {
                io_roundInfo.RoundedSettings |= DtRoundedSettings.RoundededFont;
            }
            // IsBold is derived from the resulting weight rather than from the raw code, so it
            // always agrees with FontWeight.
            fontSetting.IsBold = fontSetting.FontWeight != FontWeights.Regular;

            // フォントスタイル(斜体)を設定する.
            fontSetting.FontStyle = toDtFontStyle(fontStyle, out roundFlag);
            if (true == roundFlag)
            {
                io_roundInfo.RoundedSettings |= DtRoundedSettings.RoundededFont;
            }
            // IsItalic likewise follows FontStyle. The size set next is only divided by 20,
            // without the 96/72 factor used for positions: a source size of 240 becomes 12.
            fontSetting.IsItalic = fontSetting.FontStyle != FontStyles.Normal;

            // テキスト文字サイズを設定する.
            fontSetting.FontSize = ToDtGeometory(fontSize);

            // テキスト内容を設定する.
            pdfSetting.Text = text;

            // 装飾種類によって、フォント情報設定.
            switch (decoration)
            {
                // 標準
                case 0:
                    // Decoration 0 keeps plain text, 1 underlines and 2 strikes through; each
                    // known code clears roundFlag, which would otherwise still hold the italic
                    // result. Any other value, such as 3, adds no decoration and sets
                    // RoundededFont.
                    roundFlag = false;
                    break;

                // 下線.
                case 1:
                    fontSetting.IsUnderline = true;
                    roundFlag = false;
                    break;

                // 取消線.
                case 2:
                    fontSetting.IsStrikethrough = true;
                    roundFlag = false;
                    break;

                // その他.
                default:
                    roundFlag = true;
                    break;
            }

            if (true == roundFlag)
            {
                io_roundInfo.RoundedSettings |= DtRoundedSettings.RoundededFont;
            }

            // The uint color bits are passed on as an int, and text transparency is fixed at 0.0.
            fontSetting.Color = (int)fontColor;
            fontSetting.Transparency = 0.0;

            return pdfSetting;
        }

        /// <summary>
        /// アノテーション情報から、アノテーション情報を設定する矩形情報を取得する.
        /// </summary>
        /// <param name="i_annotationObject">ポケットmethodのコンバート対象アノテーション情報</param>
        /// <returns>テキストコンバート用矩形座標情報.</returns>
        private static Rect analyzeTextAnnotationRect(object i_annotationObject)
        {
            object anoType = i_annotationObject;
            DT_PM_RECT anoRect;
            Type annoType = i_annotationObject.GetType();
            // Reads the Frame of the four text structures and converts it through ToDtPixelRect;
            // any other type throws ArgumentException. The STA worker calls this as well, so a
            // non-text object handed to it fails in the same way.
            if (annoType == typeof(DT_PM_TEXT_W))       // テキスト(Unicode)
            {
                DT_PM_TEXT_W pmText = (DT_PM_TEXT_W)anoType;
                anoRect = pmText.Frame;
            }
            else if (annoType == typeof(DT_PM_TEXT_A))  // テキスト(ASCII)
            {
                DT_PM_TEXT_A pmText = (DT_PM_TEXT_A)anoType;
                anoRect = pmText.Frame;
            }
            else if (annoType == typeof(DT_PM_MEMO_W))       // テキストボックス(Unicode)
            {
                DT_PM_MEMO_W pmText = (DT_PM_MEMO_W)anoType;
                anoRect = pmText.Frame;
            }
            else if (annoType == typeof(DT_PM_MEMO_A))       // テキストボックス(ASCII)
            {
                DT_PM_MEMO_A pmText = (DT_PM_MEMO_A)anoType;
                anoRect = pmText.Frame;
            }
            else                            // 上記以外
            {
                throw new ArgumentException("テキスト以外のオブジェクトが渡されました.", "i_annotationObject");
            }
            // 矩形情報の単位変換処理を行ないWindows矩形座標formに格納する.
            return ToDtPixelRect(ref anoRect);
        }

        /// <summary>
        /// ポケットオブジェクトのスタンプアノテーション情報をStampAnnotationInfoクラスにコンバートする
        /// </summary>
        /// <param name="i_pmAnnotationData">ポケットmethodのコンバート用対象アノテーション格納クラス</param>
        /// <param name="io_roundInfo">Rounded状態保存先.</param>
        /// <returns>コンバート結果のアノテーション情報.</returns>
        public static CDtAbstractAnnotationInfo ConvertDtImageAnnotationInfo(object i_pmAnnotationData, CDtRoundedIwdAnnotationInfo io_roundInfo)
        {

            #region 引数チェック

            if (null == i_pmAnnotationData)
            {
                ArgumentNullException argNullException = new ArgumentNullException("i_pmAnnotationData");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }
            if (null == io_roundInfo)
            {
                ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }

            #endregion

            // The round-info type is recorded before any field is read, so it is set even if a
            // later step throws.
            io_roundInfo.AnnotaionType = DtRoundedIwdAnnotaionType.StampAnnotation;
            // アノテーション格納用インスタンスの生成.   
            CDtStampAnnotationInfo stampAnnotationInfo = new CDtStampAnnotationInfo(AnnotationTypes.ImageStamp);

            // アノテーション情報の格納.
            object annoType = i_pmAnnotationData;
            // The ANSI branch is taken for any type other than DT_PM_IMAGE_W; through the dispatch
            // table that is only DT_PM_IMAGE_A.
            if (annoType.GetType() == typeof(DT_PM_IMAGE_W))
            {
                DT_PM_IMAGE_W text = (DT_PM_IMAGE_W)annoType;
                // テキスト矩形情報の格納.
                DT_PM_RECT tempRect = text.Frame;
                stampAnnotationInfo.ExternalRect = ToDtPixelRect(ref tempRect);

                // The source image path is passed through as it is; no file is read or written
                // here, unlike the iWE bitmap stamp, which writes a TIFF first.
                stampAnnotationInfo.LogoFilePath = text.SourceFilePath;
            }
            else
            {
                DT_PM_IMAGE_A text = (DT_PM_IMAGE_A)annoType;
                DT_PM_RECT tempRect = text.Frame;
                // テキスト矩形情報の格納.
                stampAnnotationInfo.ExternalRect = ToDtPixelRect(ref tempRect);

                stampAnnotationInfo.LogoFilePath = text.SourceFilePath;
            }
            // 規定値の格納.
            stampAnnotationInfo.AppAnnotationType = AnnotationTypes.ImageStamp;
            // Fixed defaults: no rotation, offset or zoom, no surrounding figure, no border, zero
            // colors and transparency values, and not read-only. No rounding flag is ever set for
            // image stamps.
            stampAnnotationInfo.DrawRotateAngle = 0;
            stampAnnotationInfo.RenderingOffset = new Point(0, 0);
            stampAnnotationInfo.ZoomRate = 1.0;
            stampAnnotationInfo.CircumFigureType = StampBoxTypes.None;
            stampAnnotationInfo.BorderlineStyle = LineTypes.None;
            stampAnnotationInfo.BorderlineWidth = 0;
            stampAnnotationInfo.FillColor24Bit = 0;
            stampAnnotationInfo.StrokeColor24Bit = 0;
            stampAnnotationInfo.TransFill = 0;
            stampAnnotationInfo.TransStroke = 0;
            stampAnnotationInfo.ReadOnly = false;

            return stampAnnotationInfo;
        }

        /// <summary>
        /// ポケットテキストアノテーション情報をFreeTextAnnotationInfoクラスにコンバートする
        /// </summary>
        /// <param name="i_pmAnnotationData">ポケットmethodのコンバート用対象アノテーション格納クラス</param>
        /// <param name="io_roundInfo">Rounded状態保存先.</param>
        /// <returns>コンバート結果のアノテーション情報.</returns>
        public CDtAbstractAnnotationInfo ConvertDtTextAnnotationInfo(object i_pmAnnotationData, CDtRoundedIwdAnnotationInfo io_roundInfo)
        {

            #region 引数チェック

            if (null == i_pmAnnotationData)
            {
                ArgumentNullException argNullException = new ArgumentNullException("i_pmAnnotationData");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }
            if (null == io_roundInfo)
            {
                ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }

            #endregion

            // An instance method because it reads m_textPropertySetting and, off the dispatcher
            // thread, the handoff events; both exist only after PrepareConvertTextAnnotation.
            io_roundInfo.AnnotaionType = DtRoundedIwdAnnotaionType.TextAnnotation;
            // アノテーション情報格納用インスタンスの生成.   
            CDtFreeTextAnnotationInfo freeTextAnnotationInfo = new CDtFreeTextAnnotationInfo(AnnotationTypes.FreeText);

            // アノテーション情報の格納.
            object annoType = i_pmAnnotationData;

            // 規定値の格納.
            freeTextAnnotationInfo.AppAnnotationType = AnnotationTypes.FreeText;
            freeTextAnnotationInfo.DrawRotateAngle = 0;
            freeTextAnnotationInfo.RenderingOffset = new Point(0, 0);
            freeTextAnnotationInfo.ZoomRate = 1.0;
            freeTextAnnotationInfo.CircumFigureType = StampBoxTypes.None;
            freeTextAnnotationInfo.BorderlineStyle = LineTypes.None;
            freeTextAnnotationInfo.BorderlineWidth = 0;
            // Free text gets the fill value marked DT_RGBNONE, no border and a TransStroke of 1.0,
            // whereas the text box converter takes fill, border and line color from the record and
            // uses a TransStroke of 0.
            freeTextAnnotationInfo.FillColor24Bit = unchecked((int)0x80000000);     // DT_RGBNONE
            freeTextAnnotationInfo.StrokeColor24Bit = 0;
            freeTextAnnotationInfo.TransFill = 0;
            freeTextAnnotationInfo.TransStroke = 1.0;

            // テキスト矩形情報の格納.
            DT_PM_RECT tempRect;
            // DT_PM_TEXT_W is matched exactly; everything else is unboxed as DT_PM_TEXT_A.
            if (annoType.GetType() == typeof(DT_PM_TEXT_W))
            {
                DT_PM_TEXT_W text = (DT_PM_TEXT_W)annoType;
                tempRect = text.Frame;
            }
            else
            {
                DT_PM_TEXT_A text = (DT_PM_TEXT_A)annoType;
                tempRect = text.Frame;
            }
            // analyzeTextAnnotationRect below converts the same Frame again, so the layout
            // rectangle always equals ExternalRect here.
            freeTextAnnotationInfo.ExternalRect = ToDtPixelRect(ref tempRect);
            // テキスト設定情報.
            CDtPDFTextBoxSettings pdfSetting = createPdfTextBoxSettings(i_pmAnnotationData, io_roundInfo);
            // テキストの位置
            Rect testRect = analyzeTextAnnotationRect(i_pmAnnotationData);

            // On the dispatcher thread, or with no WPF Application, layout runs inline. Otherwise
            // the object is parked in m_annotationObject and this thread blocks until the worker
            // has stored m_textInfoList. The worker rebuilds its own settings from that object and
            // discards its rounding flags, so the flags this call records come only from the
            // createPdfTextBoxSettings call above.
            if (isCurrentThread())
            {
                m_textInfoList = CDtPDFTextInfoAnalyzer.GetPDFTextInfo(freeTextAnnotationInfo.AppAnnotationType, testRect, pdfSetting, null, null, null);
            }
            else
            {
                m_annotationObject = i_pmAnnotationData;
                // Reset has to come before Set: the worker sets this event at the end of every
                // round, so without the reset the WaitOne below could return on the previous
                // round's signal and read stale text info.
                m_CallThreadWaitEvent.Reset();
                m_STAWaitEvent.Set();
                m_CallThreadWaitEvent.WaitOne();
            }
            // m_textInfoList is shared instance state and must hold this call's result before the
            // rich text is built; both branches above finish that before continuing. Free text is
            // always left-aligned.
            freeTextAnnotationInfo.RichTextData = CDtPDFTextInfoAnalyzer.MakePDFRichTextData(freeTextAnnotationInfo.AppAnnotationType, testRect, DtHorizontalAlignment.Left, pdfSetting.CultureInfo, m_textInfoList, pdfSetting);

            return freeTextAnnotationInfo;
        }

        /// <summary>
        /// テキストボックス情報をFreeTextAnnotationInfoクラスにコンバートする
        /// </summary>
        /// <param name="i_pmAnnotationData">ポケットmethodのコンバート用対象アノテーション格納クラス</param>
        /// <param name="io_roundInfo">Rounded状態保存先.</param>
        /// <returns>コンバート結果のアノテーション情報.</returns>
        public CDtAbstractAnnotationInfo ConvertDtTextBoxAnnotationInfo(object i_pmAnnotationData, CDtRoundedIwdAnnotationInfo io_roundInfo)
        {

            #region 引数チェック

            if (null == i_pmAnnotationData)
            {
                ArgumentNullException argNullException = new ArgumentNullException("i_pmAnnotationData");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }
            if (null == io_roundInfo)
            {
                ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }

            #endregion

            // Text boxes keep the record's border style, width, fill and line color, whereas the
            // free-text converter fixes them.
            io_roundInfo.AnnotaionType = DtRoundedIwdAnnotaionType.Const_DT_PM_MEMO;
            // アノテーション情報格納用インスタンスの生成.   
            CDtFreeTextAnnotationInfo freeTextAnnotationInfo = new CDtFreeTextAnnotationInfo(AnnotationTypes.TextBox);

            // アノテーション情報の格納.
            object annoType = i_pmAnnotationData;

            // 規定値の格納.
            freeTextAnnotationInfo.AppAnnotationType = AnnotationTypes.TextBox;
            freeTextAnnotationInfo.DrawRotateAngle = 0;
            freeTextAnnotationInfo.RenderingOffset = new Point(0, 0);
            freeTextAnnotationInfo.ZoomRate = 1.0;
            freeTextAnnotationInfo.CircumFigureType = StampBoxTypes.None;
            freeTextAnnotationInfo.TransFill = 0;
            freeTextAnnotationInfo.TransStroke = 0;


            bool roundFlag = false;

            // テキスト矩形情報の格納.
            DT_PM_RECT tempRect;
            short lineType;
            uint frameSurfaceColor;
            uint lineColor;
            short arrange;
            // DT_PM_MEMO_W is matched exactly; everything else is unboxed as DT_PM_MEMO_A.
            if (annoType.GetType() == typeof(DT_PM_MEMO_W))
            {
                DT_PM_MEMO_W memo = (DT_PM_MEMO_W)annoType;
                tempRect = memo.Frame;
                arrange = memo.TextArrange;
                lineType = memo.LineType;
                frameSurfaceColor = memo.FrameSurfaceColor;
                lineColor = memo.LineColor;
            }
            else
            {
                DT_PM_MEMO_A memo = (DT_PM_MEMO_A)annoType;
                tempRect = memo.Frame;
                arrange = memo.TextArrange;
                lineType = memo.LineType;
                frameSurfaceColor = memo.FrameSurfaceColor;
                lineColor = memo.LineColor;
            }
            freeTextAnnotationInfo.ExternalRect = ToDtPixelRect(ref tempRect);
            // 変化を入力されたアノテーション情報から生成する
            freeTextAnnotationInfo.BorderlineStyle = toDtLineType(lineType, out roundFlag);
            // Line code examples: 5 gives DashDot with width 0.75, 3 gives Solid with width 6.0,
            // and an unknown code gives None and width 0 and sets Roundeded.
            if (true == roundFlag)
            {
                io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
            }
            freeTextAnnotationInfo.BorderlineWidth = CDtToAnnotationInfo.ToDtLineWidth(lineType, out roundFlag);
            if (true == roundFlag)
            {
                io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
            }
            freeTextAnnotationInfo.FillColor24Bit = (int)frameSurfaceColor;
            freeTextAnnotationInfo.StrokeColor24Bit = (int)lineColor;
            // A fill of 0xffffffff is replaced with the value marked DT_RGBNONE after the raw cast
            // above; the line color is never replaced.
            if (frameSurfaceColor == 0xffffffff)
            {
                freeTextAnnotationInfo.FillColor24Bit = unchecked((int)0x80000000);     // DT_RGBNONE
            }

            // テキスト設定情報.
            CDtPDFTextBoxSettings pdfSetting = createPdfTextBoxSettings(i_pmAnnotationData, io_roundInfo);
            // テキストの位置
            Rect testRect = analyzeTextAnnotationRect(i_pmAnnotationData);

            // Same inline-or-handoff logic as the free-text converter. The worker recognizes memo
            // structures through analyzeTextAnnotationType and lays them out as TextBox, the same
            // type used here.
            if (isCurrentThread())
            {
                m_textInfoList = CDtPDFTextInfoAnalyzer.GetPDFTextInfo(freeTextAnnotationInfo.AppAnnotationType, testRect, pdfSetting, null, null, null);
            }
            else
            {
                m_annotationObject = i_pmAnnotationData;
                m_CallThreadWaitEvent.Reset();
                m_STAWaitEvent.Set();
                m_CallThreadWaitEvent.WaitOne();
            }


            DtHorizontalAlignment align = DtHorizontalAlignment.Left;
            // TextArrange 1, 2 and 3 select left, center and right; 0 or any other value falls
            // back to left without a rounding flag.
            switch (arrange)
            {
                case 1:
                    align = DtHorizontalAlignment.Left;
                    break;
                case 2:
                    align = DtHorizontalAlignment.Center;
                    break;
                case 3:
                    align = DtHorizontalAlignment.Right;
                    break;
                default:
                    align = DtHorizontalAlignment.Left;
                   break;
            }
            // Unlike the free-text path, the alignment chosen above is passed to the rich-text
            // builder.
            freeTextAnnotationInfo.RichTextData = CDtPDFTextInfoAnalyzer.MakePDFRichTextData(freeTextAnnotationInfo.AppAnnotationType, testRect, align, pdfSetting.CultureInfo, m_textInfoList, pdfSetting);

            return freeTextAnnotationInfo;
        }

        /// <summary>
        /// ポケット線アノテーション情報をLineAnnotationInfoクラスにコンバートする
        /// </summary>
        /// <param name="i_pmAnnotationData">ポケットmethodのコンバート用対象アノテーション格納クラス</param>
        /// <param name="io_roundInfo">Rounded状態保存先.</param>
        /// <returns>コンバート結果のアノテーション情報.</returns>
        public static CDtAbstractAnnotationInfo ConvertDtLineAnnotationInfo(object i_pmAnnotationData, CDtRoundedIwdAnnotationInfo io_roundInfo)
        {
            #region 引数チェック

            if (null == i_pmAnnotationData)
            {
                ArgumentNullException argNullException = new ArgumentNullException("i_pmAnnotationData");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }
            if (null == io_roundInfo)
            {
                ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }

            #endregion
            // The W and A branches below are identical apart from the type they unbox.
            io_roundInfo.AnnotaionType = DtRoundedIwdAnnotaionType.LineAnnotation;
            bool roundFlag = false; //アノテーション情報に丸め込みが発生したかどうか
            // アノテーション情報の格納.
            object annoType = i_pmAnnotationData;
            // アノテーション格納用インスタンスの生成.   
            CDtLineAnnotationInfo lineAnnotationInfo = new CDtLineAnnotationInfo(AnnotationTypes.Line);
            if (annoType.GetType() == typeof(DT_PM_LINE_W))
            {
                DT_PM_LINE_W text = (DT_PM_LINE_W)annoType;

                // 開始座標情報の格納.
                DT_PM_POINT tempPoint = text.Start;
                // Each point is scaled on its own, so the line may run in any direction and no
                // rectangle with a width or height is formed.
                lineAnnotationInfo.StartPoint = ToDtPixelPoint(ref tempPoint);

                // 終了座標情報の格納.
                tempPoint = text.End;
                lineAnnotationInfo.EndPoint = ToDtPixelPoint(ref tempPoint);

                // 線色情報の格納.
                // ポケットメソッドでは境界線色と内部塗潰色に同様の形式値が入る
                lineAnnotationInfo.LineStrokeColor24Bit = (int)text.LineColor;
                lineAnnotationInfo.LineFillColor24Bit = (int)text.LineColor;

                // 線スタイル情報の格納.
                lineAnnotationInfo.LineStyle = toDtLineType(text.LineType, out roundFlag);

                if (true == roundFlag)
                {
                    io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
                }

                lineAnnotationInfo.LineWidth = CDtToAnnotationInfo.ToDtLineWidth(text.LineType, out roundFlag);

                if (true == roundFlag)
                {
                    io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
                }

                // Line-end codes: 0 none, 1 the open arrow Allow, 2 triangle, 5 circle. Codes 3, 4
                // and any other value give None and set Roundeded.
                lineAnnotationInfo.LineStartPointStyle = toDtLineEndType(text.StartStyle, out roundFlag);
                if (true == roundFlag)
                {
                    io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
                }
                // Start and end styles are converted independently, and either one being unknown
                // is enough to set the flag.
                lineAnnotationInfo.LineEndPointStyle = toDtLineEndType(text.EndStyle, out roundFlag);
                if (true == roundFlag)
                {
                    io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
                }
            }
            else
            {
                DT_PM_LINE_A text = (DT_PM_LINE_A)annoType;

                // 開始座標情報の格納.
                DT_PM_POINT tempPoint = text.Start;
                lineAnnotationInfo.StartPoint = ToDtPixelPoint(ref tempPoint);

                // 終了座標情報の格納.
                tempPoint = text.End;
                lineAnnotationInfo.EndPoint = ToDtPixelPoint(ref tempPoint);

                // 線色情報の格納.
                // ポケットメソッドでは境界線色と内部塗潰色に同様の形式値が入る
                lineAnnotationInfo.LineStrokeColor24Bit = (int)text.LineColor;
                lineAnnotationInfo.LineFillColor24Bit = (int)text.LineColor;

                // 線スタイル情報の格納.
                lineAnnotationInfo.LineStyle = toDtLineType(text.LineType, out roundFlag);

                if (true == roundFlag)
                {
                    io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
                }

                lineAnnotationInfo.LineWidth = CDtToAnnotationInfo.ToDtLineWidth(text.LineType, out roundFlag);

                if (true == roundFlag)
                {
                    io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
                }

                lineAnnotationInfo.LineStartPointStyle = toDtLineEndType(text.StartStyle, out roundFlag);
                if (true == roundFlag)
                {
                    io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
                }
                lineAnnotationInfo.LineEndPointStyle = toDtLineEndType(text.EndStyle, out roundFlag);
                if (true == roundFlag)
                {
                    io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
                }

            }
            // 規定値の格納.
            lineAnnotationInfo.AppAnnotationType = AnnotationTypes.Line;
            // Defaults: no rotation or offset, zoom 1, and zero stroke and fill transparency
            // values.
            lineAnnotationInfo.DrawRotateAngle = 0;
            lineAnnotationInfo.RenderingOffset = new Point(0, 0);
            lineAnnotationInfo.ZoomRate = 1;
            lineAnnotationInfo.TransLineStroke = 0;
            lineAnnotationInfo.TransLineFill = 0;


            return lineAnnotationInfo;
        }

        /// <summary>
        /// ポケット矩形情報をSquareAnnotationInfoクラスにコンバートする
        /// </summary>
        /// <param name="i_pmAnnotationData">ポケットmethodのコンバート用対象アノテーション格納クラス</param>
        /// <param name="io_roundInfo">Rounded状態保存先.</param>
        /// <returns>コンバート結果のアノテーション情報.</returns>
        public static CDtAbstractAnnotationInfo ConvertDtRectAnnotationInfo(object i_pmAnnotationData, CDtRoundedIwdAnnotationInfo io_roundInfo)
        {
            #region 引数チェック

            if (null == i_pmAnnotationData)
            {
                ArgumentNullException argNullException = new ArgumentNullException("i_pmAnnotationData");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }
            if (null == io_roundInfo)
            {
                ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }

            #endregion
            // Line type, width and colors come from the record; only an unknown line code sets a
            // rounding flag here.
            io_roundInfo.AnnotaionType = DtRoundedIwdAnnotaionType.RectangleAnnotation;
            bool roundFlag = false; //アノテーション情報に丸め込みが発生したかどうか
            // アノテーション情報の格納.
            object annoType = i_pmAnnotationData;
            // アノテーション格納用インスタンスの生成.   
            CDtSquareAnnotationInfo squareAnnotationInfo = new CDtSquareAnnotationInfo(AnnotationTypes.RectAngle);

            // Kept as the raw uint so the 0xffffffff test below compares the unconverted value
            // rather than the int cast.
            uint backGroundColor; //この情報がDT_RGBNONEだったら背景色なし

            if (annoType.GetType() == typeof(DT_PM_RECT_W))
            {
                DT_PM_RECT_W text = (DT_PM_RECT_W)annoType;
                // テキスト矩形情報の格納.
                DT_PM_RECT tempRect = text.Frame;
                squareAnnotationInfo.ExternalRect = ToDtPixelRect(ref tempRect);
                // 線色情報の格納.
                squareAnnotationInfo.BorderlineStyle = toDtLineType(text.LineType, out roundFlag);
                if (true == roundFlag)
                {
                    io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
                }
                squareAnnotationInfo.BorderlineWidth = CDtToAnnotationInfo.ToDtLineWidth(text.LineType, out roundFlag);

                if (true == roundFlag)
                {
                    io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
                }

                // The fill is assigned here and overwritten below when the surface color is
                // 0xffffffff.
                squareAnnotationInfo.FillColor24Bit = (int)text.FrameSurfaceColor;
                squareAnnotationInfo.StrokeColor24Bit = (int)text.LineColor;
                backGroundColor = text.FrameSurfaceColor;
            }
            else
            {
                DT_PM_RECT_A text = (DT_PM_RECT_A)annoType;
                // テキスト矩形情報の格納.
                DT_PM_RECT tempRect = text.Frame;
                squareAnnotationInfo.ExternalRect = ToDtPixelRect(ref tempRect);
                // 線色情報の格納.
                squareAnnotationInfo.BorderlineStyle = toDtLineType(text.LineType, out roundFlag);
                if (true == roundFlag)
                {
                    io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
                }

                squareAnnotationInfo.BorderlineWidth = CDtToAnnotationInfo.ToDtLineWidth(text.LineType, out roundFlag);

                if (true == roundFlag)
                {
                    io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
                }

                squareAnnotationInfo.FillColor24Bit = (int)text.FrameSurfaceColor;
                squareAnnotationInfo.StrokeColor24Bit = (int)text.LineColor;
                backGroundColor = text.FrameSurfaceColor;
            }
            // 規定値の格納.
            squareAnnotationInfo.AppAnnotationType = AnnotationTypes.RectAngle;
            squareAnnotationInfo.DrawRotateAngle = 0;
            squareAnnotationInfo.RenderingOffset = new Point(0, 0);
            squareAnnotationInfo.ZoomRate = 1;
            squareAnnotationInfo.CircumFigureType = StampBoxTypes.None;
            // Example: FrameSurfaceColor 0xffffffff becomes the value marked DT_RGBNONE; any other
            // value, including 0, keeps its int cast.
            if (backGroundColor == 0xffffffff)
            {
                squareAnnotationInfo.FillColor24Bit = unchecked((int)0x80000000);     // DT_RGBNONE
            }

	        squareAnnotationInfo.TransFill = 0;
	        squareAnnotationInfo.TransStroke = 0;

			return squareAnnotationInfo;
        }


        /// <summary>
        /// ポケット角丸矩形情報をSquareAnnotationInfoクラスにコンバートする
        /// </summary>
        /// <param name="i_pmAnnotationData">ポケットmethodのコンバート用対象アノテーション格納クラス</param>
        /// <param name="io_roundInfo">Rounded状態保存先.</param>
        /// <returns>コンバート結果のアノテーション情報.</returns>
        public static CDtAbstractAnnotationInfo ConvertDtRoundRectAnnotationInfo(object i_pmAnnotationData, CDtRoundedIwdAnnotationInfo io_roundInfo)
        {
            #region 引数チェック

            if (null == i_pmAnnotationData)
            {
                ArgumentNullException argNullException = new ArgumentNullException("i_pmAnnotationData");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }
            if (null == io_roundInfo)
            {
                ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }

            #endregion
            io_roundInfo.AnnotaionType = DtRoundedIwdAnnotaionType.RectangleAnnotation;
            // Rounded corners have no counterpart in the square info, so Roundeded is set
            // unconditionally. With that bit already set, the flags returned by the line
            // conversions below could add nothing and are not checked.
            io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;

            bool roundFlag = false; //アノテーション情報に丸め込みが発生したかどうか
            // アノテーション情報の格納.
            object annoType = i_pmAnnotationData;
            // アノテーション格納用インスタンスの生成.   
            CDtSquareAnnotationInfo squareAnnotationInfo = new CDtSquareAnnotationInfo(AnnotationTypes.RectAngle);

            uint backGroundColor; //この情報がDT_RGBNONEだったら背景色なし

            // Tests i_pmAnnotationData directly; annoType holds the same reference.
            if (i_pmAnnotationData.GetType() == typeof(DT_PM_ROUNDRECT_W))
            {
                DT_PM_ROUNDRECT_W text = (DT_PM_ROUNDRECT_W)annoType;
                // テキスト矩形情報の格納.
                DT_PM_RECT tempRect = text.Frame;
                squareAnnotationInfo.ExternalRect = ToDtPixelRect(ref tempRect);
                // 線色情報の格納.
                squareAnnotationInfo.BorderlineStyle = toDtLineType(text.LineType, out roundFlag);

                squareAnnotationInfo.BorderlineWidth = CDtToAnnotationInfo.ToDtLineWidth(text.LineType, out roundFlag);

                squareAnnotationInfo.FillColor24Bit = (int)text.FrameSurfaceColor;
                squareAnnotationInfo.StrokeColor24Bit = (int)text.LineColor;
                backGroundColor = text.FrameSurfaceColor;
            }
            else
            {
                DT_PM_ROUNDRECT_A text = (DT_PM_ROUNDRECT_A)annoType;
                // テキスト矩形情報の格納.
                DT_PM_RECT tempRect = text.Frame;
                squareAnnotationInfo.ExternalRect = ToDtPixelRect(ref tempRect);
                // 線色情報の格納.
                squareAnnotationInfo.BorderlineStyle = toDtLineType(text.LineType, out roundFlag);

                squareAnnotationInfo.BorderlineWidth = CDtToAnnotationInfo.ToDtLineWidth(text.LineType, out roundFlag);

                squareAnnotationInfo.FillColor24Bit = (int)text.FrameSurfaceColor;
                squareAnnotationInfo.StrokeColor24Bit = (int)text.LineColor;
                backGroundColor = text.FrameSurfaceColor;
            }
            // 規定値の格納.
            squareAnnotationInfo.AppAnnotationType = AnnotationTypes.RectAngle;
            squareAnnotationInfo.DrawRotateAngle = 0;
            squareAnnotationInfo.RenderingOffset = new Point(0, 0);
            squareAnnotationInfo.ZoomRate = 1;
            squareAnnotationInfo.CircumFigureType = StampBoxTypes.None;
            // Same 0xffffffff substitution as plain rectangles; the result is an ordinary
            // RectAngle, and no corner information is carried over.
            if (backGroundColor == 0xffffffff)
            {
                squareAnnotationInfo.FillColor24Bit = unchecked((int)0x80000000);     // DT_RGBNONE
            }
            squareAnnotationInfo.TransFill = 0;
            squareAnnotationInfo.TransStroke = 0;
            return squareAnnotationInfo;
        }

        /// <summary>
        /// ポケット円情報をCircleAnnotationInfoクラスにコンバートする
        /// </summary>
        /// <param name="i_pmAnnotationData">ポケットmethodのコンバート用対象アノテーション格納クラス</param>
        /// <param name="io_roundInfo">Rounded状態保存先.</param>
        /// <returns>コンバート結果のアノテーション情報.</returns>
        public static CDtAbstractAnnotationInfo ConvertDtCircleAnnotationInfo(object i_pmAnnotationData, CDtRoundedIwdAnnotationInfo io_roundInfo)
        {
            #region 引数チェック

            if (null == i_pmAnnotationData)
            {
                ArgumentNullException argNullException = new ArgumentNullException("i_pmAnnotationData");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }
            if (null == io_roundInfo)
            {
                ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }

            #endregion
            // The Frame is the ellipse's bounding box and is converted like any rectangle; line
            // type and colors follow the rectangle converter.
            io_roundInfo.AnnotaionType = DtRoundedIwdAnnotaionType.EllipseAnnotation;
            bool roundFlag = false; //アノテーション情報に丸め込みが発生したかどうか
            // アノテーション情報の格納.
            object annoType = i_pmAnnotationData;
            // アノテーション格納用インスタンスの生成.   
            CDtCircleAnnotationInfo circleAnnotationInfo = new CDtCircleAnnotationInfo(AnnotationTypes.Ellipse);

            uint backGroundColor; //この情報がDT_RGBNONEだったら背景色なし

            if (i_pmAnnotationData.GetType() == typeof(DT_PM_CIRCLE_W))
            {
                DT_PM_CIRCLE_W text = (DT_PM_CIRCLE_W)annoType;

                // テキスト矩形情報の格納.
                DT_PM_RECT tempRect = text.Frame;
                circleAnnotationInfo.ExternalRect = ToDtPixelRect(ref tempRect);
                // 線色情報の格納.
                circleAnnotationInfo.BorderlineStyle = toDtLineType(text.LineType, out roundFlag);
                if (true == roundFlag)
                {
                    io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
                }

                circleAnnotationInfo.BorderlineWidth = CDtToAnnotationInfo.ToDtLineWidth(text.LineType, out roundFlag);

                if (true == roundFlag)
                {
                    io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
                }

                circleAnnotationInfo.FillColor24Bit = (int)text.FrameSurfaceColor;
                circleAnnotationInfo.StrokeColor24Bit = (int)text.LineColor;
                backGroundColor = text.FrameSurfaceColor;
            }
            else
            {
                DT_PM_CIRCLE_A text = (DT_PM_CIRCLE_A)annoType;

                // テキスト矩形情報の格納.
                DT_PM_RECT tempRect = text.Frame;
                circleAnnotationInfo.ExternalRect = ToDtPixelRect(ref tempRect);
                // 線色情報の格納.
                circleAnnotationInfo.BorderlineStyle = toDtLineType(text.LineType, out roundFlag);
                if (true == roundFlag)
                {
                    io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
                }

                circleAnnotationInfo.BorderlineWidth = CDtToAnnotationInfo.ToDtLineWidth(text.LineType, out roundFlag);

                if (true == roundFlag)
                {
                    io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
                }

                circleAnnotationInfo.FillColor24Bit = (int)text.FrameSurfaceColor;
                circleAnnotationInfo.StrokeColor24Bit = (int)text.LineColor;
                backGroundColor = text.FrameSurfaceColor;
            }
            // 規定値の格納.
            circleAnnotationInfo.AppAnnotationType = AnnotationTypes.Ellipse;
            circleAnnotationInfo.DrawRotateAngle = 0;
            circleAnnotationInfo.RenderingOffset = new Point(0, 0);
            circleAnnotationInfo.ZoomRate = 1;
            circleAnnotationInfo.CircumFigureType = StampBoxTypes.None;
            // Same background test as the rectangle converters, applied to the raw
            // FrameSurfaceColor.
            if (backGroundColor == 0xffffffff)
            {
                circleAnnotationInfo.FillColor24Bit = unchecked((int)0x80000000);     // DT_RGBNONE
            }
            circleAnnotationInfo.TransFill = 0;
            circleAnnotationInfo.TransStroke = 0;
            return circleAnnotationInfo;
        }

        /// <summary>
        /// ポケットマーカー情報をSquareAnnotationInfoクラスにコンバートする
        /// </summary>
        /// <param name="i_pmAnnotationData">ポケットmethodのコンバート用対象アノテーション格納クラス</param>
        /// <param name="io_roundInfo">Rounded状態保存先.</param>
        /// <returns>コンバート結果のアノテーション情報.</returns>
        public static CDtAbstractAnnotationInfo ConvertDtMakerAnnotationInfo(object i_pmAnnotationData, CDtRoundedIwdAnnotationInfo io_roundInfo)
        {
            #region 引数チェック

            if (null == i_pmAnnotationData)
            {
                ArgumentNullException argNullException = new ArgumentNullException("i_pmAnnotationData");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }
            if (null == io_roundInfo)
            {
                ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
                CDtDefines.LOGGER.LogError("{0}", new object[] { argNullException.Message });
                throw argNullException;
            }

            #endregion
            // Markers become semi-transparent filled rectangles: only Frame and SurfaceColor are
            // read, there is no border, and both transparency values are 0.6. Nothing here sets a
            // rounding flag.
            io_roundInfo.AnnotaionType = DtRoundedIwdAnnotaionType.HighlightAnnotation;
            // アノテーション格納用インスタンスの生成.   
            CDtSquareAnnotationInfo squareAnnotationInfo = new CDtSquareAnnotationInfo(AnnotationTypes.Highlight);

            // アノテーション情報の格納.
            object annoType = i_pmAnnotationData;
            if (annoType.GetType() == typeof(DT_PM_MARKER_W))
            {
                DT_PM_MARKER_W text = (DT_PM_MARKER_W)annoType;

                // テキスト矩形情報の格納.
                DT_PM_RECT tempRect = text.Frame;
                squareAnnotationInfo.ExternalRect = ToDtPixelRect(ref tempRect);
                squareAnnotationInfo.FillColor24Bit = (int)text.SurfaceColor;

            }
            else
            {
                DT_PM_MARKER_A text = (DT_PM_MARKER_A)annoType;
                // テキスト矩形情報の格納.
                DT_PM_RECT tempRect = text.Frame;
                squareAnnotationInfo.ExternalRect = ToDtPixelRect(ref tempRect);
                squareAnnotationInfo.FillColor24Bit = (int)text.SurfaceColor;
            }
            // 規定値の格納.
            squareAnnotationInfo.AppAnnotationType = AnnotationTypes.Highlight;
            squareAnnotationInfo.DrawRotateAngle = 0;
            squareAnnotationInfo.RenderingOffset = new Point(0, 0);
            squareAnnotationInfo.ZoomRate = 1;
            squareAnnotationInfo.CircumFigureType = StampBoxTypes.None;
            squareAnnotationInfo.BorderlineStyle = LineTypes.None;
            squareAnnotationInfo.BorderlineWidth = 0;
            squareAnnotationInfo.StrokeColor24Bit = 0;
            squareAnnotationInfo.TransFill = 0.6;
            squareAnnotationInfo.TransStroke = 0.6;

            return squareAnnotationInfo;
        }

        /// <summary>
        /// ポケット矩形塗残し情報をSquareAnnotationInfoクラスにコンバートする
        /// </summary>
        /// <param name="i_pmAnnotationData">ポケットmethodのコンバート用対象アノテーション格納クラス</param>
        /// <param name="io_roundInfo">Rounded状態保存先.</param>
        /// <returns>コンバート結果のアノテーション情報.</returns>
        public static CDtAbstractAnnotationInfo ConvertDtMaskAnnotationInfo(object i_pmAnnotationData, CDtRoundedIwdAnnotationInfo io_roundInfo)
        {
            #region 引数チェック

            if (null == i_pmAnnotationData)
            {
                ArgumentNullException argNullException = new ArgumentNullException("i_pmAnnotationData");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }
            if (null == io_roundInfo)
            {
                ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }

            #endregion
            // Masks ignore every color in the record: the shape is filled with white through
            // makeColorref(Colors.White), with no border and zero transparency values.
            io_roundInfo.AnnotaionType = DtRoundedIwdAnnotaionType.Const_DT_PM_RECTMASK;
            // アノテーション格納用インスタンスの生成.   
            CDtSquareAnnotationInfo squareAnnotationInfo = new CDtSquareAnnotationInfo(AnnotationTypes.MaskRectAngle);

            // アノテーション情報の格納.
            object annoType = i_pmAnnotationData;
            if (annoType.GetType() == typeof(DT_PM_RECTMASK_W))
            {
                DT_PM_RECTMASK_W text = (DT_PM_RECTMASK_W)annoType;
                // テキスト矩形情報の格納.
                DT_PM_RECT tempRect = text.Frame;
                squareAnnotationInfo.ExternalRect = ToDtPixelRect(ref tempRect);
            }
            else
            {
                DT_PM_RECTMASK_A text = (DT_PM_RECTMASK_A)annoType;
                // テキスト矩形情報の格納.
                DT_PM_RECT tempRect = text.Frame;
                squareAnnotationInfo.ExternalRect = ToDtPixelRect(ref tempRect);
            }
            // 規定値の格納.
            squareAnnotationInfo.AppAnnotationType = AnnotationTypes.MaskRectAngle;
            squareAnnotationInfo.DrawRotateAngle = 0;
            squareAnnotationInfo.RenderingOffset = new Point(0, 0);
            squareAnnotationInfo.ZoomRate = 1;
            squareAnnotationInfo.CircumFigureType = StampBoxTypes.None;
            squareAnnotationInfo.BorderlineStyle = LineTypes.None;
            squareAnnotationInfo.BorderlineWidth = 0;
            // The same white fill is used for every rectangle mask, regardless of the record.
            squareAnnotationInfo.FillColor24Bit = makeColorref(Colors.White);
            squareAnnotationInfo.StrokeColor24Bit = 0;
            squareAnnotationInfo.TransFill = 0.0;
            squareAnnotationInfo.TransStroke = 0.0;

            return squareAnnotationInfo;
        }
        /// <summary>
        /// ポケット円塗残し情報をCircleAnnotationInfoクラスにコンバートする
        /// </summary>
        /// <param name="i_pmAnnotationData">ポケットmethodのコンバート用対象アノテーション格納クラス</param>
        /// <param name="io_roundInfo">Rounded状態保存先.</param>
        /// <returns>コンバート結果のアノテーション情報.</returns>
        public static CDtAbstractAnnotationInfo ConvertDtRoundMakerAnnotationInfo(object i_pmAnnotationData, CDtRoundedIwdAnnotationInfo io_roundInfo)
        {
            #region 引数チェック

            if (null == i_pmAnnotationData)
            {
                ArgumentNullException argNullException = new ArgumentNullException("i_pmAnnotationData");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }
            if (null == io_roundInfo)
            {
                ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
                CDtDefines.LOGGER.LogError(argNullException.Message);
                throw argNullException;
            }

            #endregion
            // Registered for DT_PM_CIRCLEMASK_W and DT_PM_CIRCLEMASK_A; it produces a white
            // MaskEllipse over the record's Frame with the same defaults as the rectangle mask.
            io_roundInfo.AnnotaionType = DtRoundedIwdAnnotaionType.Const_DT_PM_CIRCLEMASK;
            // アノテーション格納用インスタンスの生成.   
            CDtCircleAnnotationInfo circleAnnotationInfo = new CDtCircleAnnotationInfo(AnnotationTypes.MaskEllipse);

            // アノテーション情報の格納.
            object annoType = i_pmAnnotationData;
            if (i_pmAnnotationData.GetType() == typeof(DT_PM_CIRCLEMASK_W))
            {
                DT_PM_CIRCLEMASK_W text = (DT_PM_CIRCLEMASK_W)annoType;
                // テキスト矩形情報の格納.
                DT_PM_RECT tempRect = text.Frame;
                circleAnnotationInfo.ExternalRect = ToDtPixelRect(ref tempRect);
            }
            else
            {
                DT_PM_CIRCLEMASK_A text = (DT_PM_CIRCLEMASK_A)annoType;
                // テキスト矩形情報の格納.
                DT_PM_RECT tempRect = text.Frame;
                circleAnnotationInfo.ExternalRect = ToDtPixelRect(ref tempRect);
            }
            // 規定値の格納.
            circleAnnotationInfo.AppAnnotationType = AnnotationTypes.MaskEllipse;
            circleAnnotationInfo.DrawRotateAngle = 0;
            circleAnnotationInfo.RenderingOffset = new Point(0, 0);
            circleAnnotationInfo.ZoomRate = 1;
            circleAnnotationInfo.CircumFigureType = StampBoxTypes.None;
            circleAnnotationInfo.BorderlineStyle = LineTypes.None;
            circleAnnotationInfo.BorderlineWidth = 0;
            circleAnnotationInfo.FillColor24Bit = makeColorref(Colors.White);
            circleAnnotationInfo.StrokeColor24Bit = 0;
            circleAnnotationInfo.TransFill = 0.0;
            circleAnnotationInfo.TransStroke = 0.0;

            return circleAnnotationInfo;
        }

        #endregion

        #region プライベート メソッド

        /// <summary>
        /// iWEアノテーション情報からテキストのコンバート用設定情報を生成する.
        /// </summary>
        /// <param name="i_annotationObject">iWEアノテーションクラス</param>
        /// <param name="io_roundInfo">Rounded状態保存先.</param>
        /// <returns>テキストのコンバート用設定情報.</returns>
        private CDtPDFTextBoxSettings createPdfTextBoxSettings(CDtDMAnnotation i_annotationObject, CDtRoundedIweAnnotationInfo io_roundInfo )
        {
            // テキスト取得
            string text = i_annotationObject.Win32Font.Text;
            // サイズ取得
            double fontSize = i_annotationObject.Win32Font.Size;
            // Bold
            bool bBold = i_annotationObject.Win32Font.IsBold;
            // Italic
            bool bItalic = i_annotationObject.Win32Font.IsItalic;
            // UnderLine
            bool bUnderLine = i_annotationObject.Win32Font.IsUnderLine;
            // StrikeOut 打ち消し線
            bool bStrikeOut = i_annotationObject.Win32Font.IsStrikeOut;
            // All text properties come from Win32Font; the annotation's own colors and rectangle
            // are not read here.
            Color clrColor = i_annotationObject.Win32Font.Color;

            bool roundFlag = false;     //アノテーション情報に丸め込みが発生したかどうか

            // テキスト設定情報生成
            CDtPDFTextBoxSettings pdfSetting = new CDtPDFTextBoxSettings();
            // Unlike the iWD overload, a new font-settings object is built and attached at the
            // end, and the size is used as given without division by 20.
            CDtPDFTextBoxFontSettings fontSetting = new CDtPDFTextBoxFontSettings();
            pdfSetting.Text = text;
            fontSetting.FontSize = fontSize;
            // A Face containing '@' sets RoundededFont and stores the untrimmed face. roundFlag
            // then stays true into the bold check below, which adds the same bit again and clears
            // it.
            string tempString = toMakeFontName(i_annotationObject.Win32Font.Face, out roundFlag);
            if (true == roundFlag)
            {
                io_roundInfo.RoundedSettings |= DtRoundedSettings.RoundededFont;
                io_roundInfo.FontName = i_annotationObject.Win32Font.Face;
            }
            // Writes into the instance-wide m_textPropertySetting, which this method, the iWD
            // overload and the STA worker all reuse; the values copied out below hold only until
            // the next call changes them.
            m_textPropertySetting.FontName = tempString;
            // マッチング結果がnullか空っぽ文字列だった場合に、システム定義を取得. 
            if ((null == m_textPropertySetting.FontFamily) || (string.IsNullOrEmpty(m_textPropertySetting.FontFamily.Source)))
            {
                m_textPropertySetting.FontName = getDefalutFontName();
            }

            // IsBold is assigned and read straight back; a read-back value that differs from the
            // record's flag sets RoundededFont.
            m_textPropertySetting.IsBold = bBold;
            // 取得値と上書き値が違っていた場合
            if (m_textPropertySetting.IsBold != bBold)
            {
                roundFlag = true;
            }
            if (true == roundFlag)
            {
                io_roundInfo.RoundedSettings |= DtRoundedSettings.RoundededFont;
                roundFlag = false;
            }

            // Same read-back check for italic; roundFlag was cleared after the bold check, so only
            // this comparison decides it.
            m_textPropertySetting.IsItalic = bItalic;
            // 取得値と上書き値が違っていた場合
            if (m_textPropertySetting.IsItalic != bItalic)
            {
                roundFlag = true;
            }
            if (true == roundFlag)
            {
                io_roundInfo.RoundedSettings |= DtRoundedSettings.RoundededFont;
                roundFlag = false;
            }
            fontSetting.FontName = m_textPropertySetting.FontName;
            fontSetting.FontFamily = m_textPropertySetting.FontFamily;
            // The font color goes through makeColorref. Weight and style come from the settings
            // object rather than from the raw flags, while underline and strike-out are copied
            // straight from the record.
            fontSetting.Color = CDtToAnnotationInfo.makeColorref(clrColor);
            fontSetting.FontStretch = m_textPropertySetting.FontStretch;
            fontSetting.IsBold = m_textPropertySetting.IsBold;
            fontSetting.FontWeight = m_textPropertySetting.FontWeight;
            fontSetting.IsItalic = m_textPropertySetting.IsItalic;
            fontSetting.FontStyle = m_textPropertySetting.FontStyle;
            fontSetting.IsUnderline = bUnderLine;
            fontSetting.IsStrikethrough = bStrikeOut;
            pdfSetting.TextFontSettings = fontSetting;
            // テキストボックスのみCultureInfo取得必須
            pdfSetting.CultureInfo = m_textPropertySetting.CultureInfo;

            return pdfSetting;
        }
        /// <summary>
        /// テキストに渡すフォント情報がMatchingの結果がnull、または空っぽだった場合
        /// Windows定義の日本語名を取得する
        /// </summary>
        /// <returns></returns>
        private static string getDefalutFontName()
        {
            string retString = null;
            // Reads the localized family names of the system caption font. Lookup order: the
            // culture returned for MatchingCulture, then the one for InvariantCulture, then the
            // dictionary's first entry; the result is null when the dictionary is empty.
            LanguageSpecificStringDictionary fontNameDictionary = SystemFonts.CaptionFontFamily.FamilyNames;
            XmlLanguageConverter convert = new XmlLanguageConverter();
            // OS上の日本語判定処理
            CultureInfo cultureInfoJP = CDtFontManager.GetFontNameCulture(DtFontNameCultureTypes.MatchingCulture);
            // XmlLanguageConverter turns the culture's Name into the XmlLanguage key that the
            // family-name dictionary is indexed by.
            XmlLanguage xmlLangJP = convert.ConvertFrom(null, cultureInfoJP, cultureInfoJP.Name) as XmlLanguage;
            if (false == fontNameDictionary.TryGetValue(xmlLangJP, out retString))
            {
                CultureInfo cultureInfoEN = CDtFontManager.GetFontNameCulture(DtFontNameCultureTypes.InvariantCulture);
                XmlLanguage xmlLangEN = convert.ConvertFrom(null, cultureInfoEN, cultureInfoEN.Name) as XmlLanguage;
                if (false == fontNameDictionary.TryGetValue(xmlLangEN, out retString))
                {
                    if (0 < fontNameDictionary.Count)
                    {
                        retString = fontNameDictionary.ElementAt(0).Value;
                    }
                }
            }
            return retString;
        }
        /// <summary>
        /// アノテーション情報から、アノテーション種別を取得する.
        /// </summary>
        /// <param name="i_annotationObject">ポケットmethodのコンバート対象アノテーション情報格納クラス</param>
        /// <returns>アノテーション情報.</returns>
        private static AnnotationTypes analyzeTextAnnotationType(object i_annotationObject)
        {
            // コールしたクラスに対応するアノテーション種別を返す.
            AnnotationTypes annotationType;
            // Used only by the iWD worker thread: text structures lay out as FreeText and memo
            // structures as TextBox, the same AppAnnotationType the calling converter sets for
            // that object.
            Type annoType = i_annotationObject.GetType();
            if (annoType == typeof(DT_PM_TEXT_W))       // テキスト(Unicode)
            {
                annotationType = AnnotationTypes.FreeText;
            }
            else if (annoType == typeof(DT_PM_TEXT_A))  // テキスト(ASCII)
            {
                annotationType = AnnotationTypes.FreeText;
            }
            else if (annoType == typeof(DT_PM_MEMO_W))  // テキストボックス(Unicode)
            {
                annotationType = AnnotationTypes.TextBox;
            }
            else if (annoType == typeof(DT_PM_MEMO_A))  // テキストボックス(ASCII)
            {
                annotationType = AnnotationTypes.TextBox;
            }
            else                                        // 上記以外
            {
                throw new ArgumentException("テキスト以外のオブジェクトが渡されました.", "i_annotationObject");
            }

            return annotationType;
        }

        /// <summary>
        /// フォント名文字列をテキストコンバート用のフォント名に変換する.
        /// </summary>
        /// <param name="i_pmFontName">丸め対象のポケットアノテーションのフォント名文字列</param>
        /// <param name="o_roundFlag">丸め込みの発生有無.</param>
        /// <returns>テキストコンバート用のフォント名文字列.</returns>
        private static string toMakeFontName(string i_pmFontName, out bool o_roundFlag)
        {
            // The search finds '@' at any position, but TrimStart removes only leading ones.
            // Examples: "@Foo" gives "Foo" with the flag set, "@@Foo" gives "Foo", "A@B" comes
            // back unchanged but flagged, and a name without '@' is returned as it is. A null name
            // makes IndexOf throw NullReferenceException.
            string retName = string.Empty;
            // 初期化
            o_roundFlag = false;
            // Pocket文書・フォント名は、専用であることを示す修飾子"@"を含んでいる可能性がある（例："@ＭＳ 明朝"）
            if (-1 < i_pmFontName.IndexOf('@', 0))
            {
                // 専用であることを示す修飾子"@"を除去.
                retName = i_pmFontName.TrimStart(new char[] { '@' });
                // 丸め込みが発生したと報告する.
                o_roundFlag = true;
            }
            else
            {
                retName = i_pmFontName;
            }
            return retName;
        }

        /// <summary>
        /// ポケットの線種情報よりテキスト用線種情報に変換する
        /// </summary>
        /// <param name="i_pmLineType">ポケットの線種情報.</param>
        /// <param name="o_isRound">変換後の値が推測値かどうか</param>
        /// <returns>テキスト用線種情報.</returns>
        private static LineTypes toDtLineType(short i_pmLineType, out bool o_isRound)
        {
            LineTypes lineType = LineTypes.None;
            o_isRound = false;
            // Codes 1 to 3 all map to Solid and differ only in width (see ToDtLineWidth); 4 to 7
            // map to Dot, DashDot, DashDotDot and Dash, and 0 to None. Any other code also gives
            // None but sets o_isRound, which is how every caller detects an unknown border code.
            switch (i_pmLineType)
            {
                case 0:
                    lineType = LineTypes.None;
                    break;
                case 1:
                    lineType = LineTypes.Solid;
                    break;
                case 2:
                    lineType = LineTypes.Solid;
                    break;
                case 3:
                    lineType = LineTypes.Solid;
                    break;
                case 4:
                    lineType = LineTypes.Dot;
                    break;
                case 5:
                    lineType = LineTypes.DashDot;
                    break;
                case 6:
                    lineType = LineTypes.DashDotDot;
                    break;
                case 7:
                    lineType = LineTypes.Dash;
                    break;
                default:
                    lineType = LineTypes.None;
                    o_isRound = true;
                    break;
            }
            return lineType;
        }

        /// <summary>
        /// ポケットの線端種別をテキスト用線端種別に変換する
        /// </summary>
        /// <param name="i_pmLineEndType">ポケットの線端種別.</param>
        /// <param name="o_isRound">変換後の値が推測値かどうか.</param>
        /// <returns>テキスト用線端種情報.</returns>
		private static LineEndTypes toDtLineEndType(short i_pmLineEndType, out bool o_isRound)
        {
            LineEndTypes lineEndType = LineEndTypes.None;
            o_isRound = false;
            // Only 0, 1, 2 and 5 are recognized; gaps such as 3 and 4 fall to the default and are
            // reported as approximated.
            switch (i_pmLineEndType)
            {
                case 0:
                    lineEndType = LineEndTypes.None;
                    break;
                case 1:
                    lineEndType = LineEndTypes.Allow;
                    break;
                case 2:
                    lineEndType = LineEndTypes.Triangle;
                    break;
                case 5:
                    lineEndType = LineEndTypes.Circle;
                    break;
                default:
                    lineEndType = LineEndTypes.None;
                    o_isRound = true;
                    break;
            }
            return lineEndType;
        }

        /// <summary>
        /// ポケットのスタイル種別をテキスト用スタイル種別に変換する
        /// </summary>
        /// <param name="i_pmFontStyle">ポケットのスタイル種別.</param>
        /// <param name="o_isRound">変換後の値が推測値かどうか.</param>
        /// <returns>テキスト用スタイル種情報.</returns>
        private static FontWeight toDtFontWeight(short i_pmFontStyle, out bool o_isRound)
        {
            // Codes 3 and 4 map to ExtraBold rather than Bold; codes 1 and 2 and every unknown
            // code give Regular, and only the unknown ones set o_isRound.
            FontWeight fontWeight = FontWeights.Regular;
            o_isRound = false;
            // フォントスタイル(太字)を設定する.
            switch (i_pmFontStyle)
            {
                case 1:
                    fontWeight = FontWeights.Regular;
                    break;
                case 2:
                    fontWeight = FontWeights.Regular;
                    break;
                case 3:
                    fontWeight = FontWeights.ExtraBold;
                    break;
                case 4:
                    fontWeight = FontWeights.ExtraBold;
                    break;

                default:
                    o_isRound = true;
                    break;
            }
            return fontWeight;
        }

        /// <summary>
        /// ポケットのスタイル種別をテキスト用フォントスタイル種別に変換する
        /// </summary>
        /// <param name="i_pmFontStyle">ポケットのスタイル種別.</param>
        /// <param name="o_isRound">変換後の値が推測値かどうか.</param>
        /// <returns>テキスト用フォントスタイル種情報.</returns>
        private static FontStyle toDtFontStyle(short i_pmFontStyle, out bool o_isRound)
        {
            // Mirrors toDtFontWeight for the slant: codes 2 and 4 are italic, 1 and 3 normal, and
            // anything else normal and flagged.
            FontStyle fontStyle = FontStyles.Normal;
            o_isRound = false;
            // フォントスタイル(斜体)を設定する.
            switch (i_pmFontStyle)
            {
                case 1:
                    fontStyle = FontStyles.Normal;
                    break;
                case 2:
                    fontStyle = FontStyles.Italic;
                    break;
                case 3:
                    fontStyle = FontStyles.Normal;
                    break;
                case 4:
                    fontStyle = FontStyles.Italic;
                    break;

                default:
                    o_isRound = true;
                    break;
            }
            return fontStyle;
        }

        /// <summary>
        /// ポケットオブジェクトのカラー設定値をDocumentTrekオブジェクトのカラー設定値に変換する
        /// </summary>
        /// <param name="i_pmColor">変換対象の設定値</param>
        /// <returns>変換されたカラー設定値</returns>
        private static int makeColorref(Color i_pmColor)
        {
            // Every conversion from System.Windows.Media.Color in this class goes through this
            // helper, including the white mask fills and the iWE font colors.
            return CDtDataConvertCommon.ConvertToRGB(i_pmColor);
        }

        /// <summary>
        /// テキストを表示するスレッドを起動しているかどうかを取得する.
        /// </summary>
        /// <returns>true:不要.　false:必須</returns>
        private static bool isCurrentThread()
        {
            // Starts as true, so with no WPF Application or no dispatcher the caller lays out text
            // itself. Only when an Application exists and its dispatcher thread differs from the
            // calling thread does this return false, and the converters then use the STA worker.
            bool isCurrentThreadFlag = true;
            if ((null != Application.Current) && (null != Application.Current.Dispatcher))
            {
                if (!(Application.Current.Dispatcher.Thread == Thread.CurrentThread))
                {
                    isCurrentThreadFlag = false;
                }
            }
            return isCurrentThreadFlag;
        }
        /// <summary>
        /// テキスト表示用のSTAThread.
        /// </summary> 
        private void getTextInfoSTAThread()
        {
            try
            {
                // The shadow window is created on this thread and closed in the finally block on
                // the same thread.
                CDtPDFModelCommon.InitializeCalculateShadowWindow(null);
                while (m_textThreadFlag)
                {
                    // Blocks until a converter sets the event or DisposeConvertTextAnnotation
                    // wakes it; the flag is tested again afterwards so a shutdown wake-up does no
                    // work.
                    m_STAWaitEvent.WaitOne();
                    if (m_textThreadFlag)
                    {
                        // pdfSettingを再取得
                        CDtRoundedIwdAnnotationInfo roundInfo = new CDtRoundedIwdAnnotationInfo();
                        // Settings are rebuilt from m_annotationObject with a throwaway
                        // round-info, because only the object is shared and not the caller's
                        // settings; only the layout result goes back to the caller.
                        CDtPDFTextBoxSettings pdfSetting = createPdfTextBoxSettings(m_annotationObject, roundInfo);
                        AnnotationTypes annotationType = analyzeTextAnnotationType(m_annotationObject);
                        // テキストの位置
                        Rect testRect = analyzeTextAnnotationRect(m_annotationObject);
                        // テキスト情報を取得
                        m_textInfoList = CDtPDFTextInfoAnalyzer.GetPDFTextInfo(annotationType, testRect, pdfSetting, null, null, null);
                    }
                    // Resetting before signaling the caller keeps the loop from running a second
                    // round on the same signal; the caller reads m_textInfoList only after this
                    // Set.
                    m_STAWaitEvent.Reset();
                    m_CallThreadWaitEvent.Set();
                }
            }
            finally
            {
                try
                {
                    // BeginInvokeShutdown queues a shutdown on this thread's dispatcher, and
                    // Dispatcher.Run processes the queue until that shutdown runs, so the
                    // dispatcher is shut down before the thread ends.
                    CDtPDFModelCommon.CloseCalculateShadowWindow();
                    Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                    Dispatcher.Run();
                }
                finally
                {
                    if (null != m_getTextInfoSTAThreadFinishEvent)
                    {
                        // Set in the innermost finally, so the wait in
                        // DisposeConvertTextAnnotation ends even when closing the window or
                        // running the dispatcher throws.
                        m_getTextInfoSTAThreadFinishEvent.Set();
                    }
                }
            }
        }
        /// <summary>
        /// テキスト表示用のSTAThread.
        /// </summary> 
        private void getDmTextInfoSTAThread()
        {
            try
            {
                // Same life cycle as the iWD worker; only the work step inside the loop differs.
                CDtPDFModelCommon.InitializeCalculateShadowWindow(null);
                while (m_textThreadFlag)
                {
                    m_STAWaitEvent.WaitOne();
                    if (m_textThreadFlag)
                    {
                        // pdfSettingを再取得
                        CDtRoundedIweAnnotationInfo roundInfo = new CDtRoundedIweAnnotationInfo();
                        // Settings come from m_dmAnnotationObject through the iWE overload. The
                        // layout rectangle is built from the raw position and size with no
                        // scaling, the same rectangle the caller uses as ExternalRect, and the
                        // type is always TextBox.
                        CDtPDFTextBoxSettings pdfSetting = createPdfTextBoxSettings(m_dmAnnotationObject, roundInfo);
                        AnnotationTypes annotationType = AnnotationTypes.TextBox;
                        // テキストの位置
                        Rect testRect = new Rect(m_dmAnnotationObject.PositionStartX, m_dmAnnotationObject.PositionStartY, m_dmAnnotationObject.Width, m_dmAnnotationObject.Height);
                        // テキスト情報を取得
                        m_textInfoList = CDtPDFTextInfoAnalyzer.GetPDFTextInfo(annotationType, testRect, pdfSetting, null, null, null);
                    }
                    m_STAWaitEvent.Reset();
                    m_CallThreadWaitEvent.Set();
                }
            }
            finally
            {
                try
                {
                    CDtPDFModelCommon.CloseCalculateShadowWindow();
                    Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                    Dispatcher.Run();
                }
                finally
                {
                    if (null != m_getTextInfoSTAThreadFinishEvent)
                    {
                        m_getTextInfoSTAThreadFinishEvent.Set();
                    }
                }
            }
        }

        #endregion

		#region iWEアノテーションコンバート用メソッド

		/// <summary>
		/// iWEビットマップスタンプ情報をStampAnnotationInfoクラスにコンバートする
		/// </summary>
		/// <param name="i_dmAnnotationData">IWEアノテーション情報</param>
		/// <param name="io_roundInfo">Rounded状態保存先.</param>
		/// <returns>コンバート結果のアノテーション情報.</returns>
		private CDtAbstractAnnotationInfo convertDtBitmapstampAnnotationInfo(CDtDMAnnotation i_dmAnnotationData, CDtRoundedIweAnnotationInfo io_roundInfo)
		{
			#region 引数チェック

			if (null == i_dmAnnotationData)
			{
				ArgumentNullException argNullException = new ArgumentNullException("i_dmAnnotationData");
				CDtDefines.LOGGER.LogError(argNullException.Message);
				throw argNullException;
			}
			if (null == io_roundInfo)
			{
				ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
				CDtDefines.LOGGER.LogError(argNullException.Message);
				throw argNullException;
			}

			#endregion
			// An instance method because it reads m_imageSavePath, which
			// DivideCallIweAnnotationConvertMethod sets just before calling.
			io_roundInfo.AnnotaionType = DtRoundedIweAnnotaionType.BitmapStamp;
			// アノテーション格納用インスタンスの生成.   
			CDtStampAnnotationInfo stampAnnotationInfo = new CDtStampAnnotationInfo(AnnotationTypes.Stamp);

			// Receives the generated path that is used both for writing the TIFF and as
			// LogoFilePath.
			string m_savePath = string.Empty;
			using (var gen = new RNGCryptoServiceProvider())
			{
				var data = new byte[3];
				bool checkFile = false;
				do
				{
					// Three non-zero random bytes form the file name through
					// BitConverter.ToString; for example, bytes 0x1A, 0x2B and 0x3C give
					// "1A-2B-3C.tif". The loop draws new bytes while the existence check on the
					// combined path, made through DirectoryInfo, reports true.
					gen.GetNonZeroBytes(data);
					var name = BitConverter.ToString(data) + ".tif";
					var combinName = Path.Combine(m_imageSavePath, name);
					if (!(new DirectoryInfo(combinName).Exists))
					{
						m_savePath = combinName;
						checkFile = false;
					}
					else
					{
						checkFile = true;
					}
				} while (checkFile);
			}

			// The stamp bitmap is written to the generated path before the info object refers to
			// it; the last argument is passed to the converter unchanged.
			CDtImageConvert.BitmapSource2TiffFile(i_dmAnnotationData.BitmapStamp, m_savePath, 1);
			// テキスト矩形情報の格納.
			stampAnnotationInfo.ExternalRect = new Rect(i_dmAnnotationData.PositionStartX, i_dmAnnotationData.PositionStartY, i_dmAnnotationData.Width, i_dmAnnotationData.Height);

			// Position and size were used as given, with no unit conversion. The info is created
			// as Stamp, but AppAnnotationType below is set to ImageStamp.
			stampAnnotationInfo.LogoFilePath = m_savePath;
			// 規定値の格納.
			stampAnnotationInfo.AppAnnotationType = AnnotationTypes.ImageStamp;
			stampAnnotationInfo.DrawRotateAngle = 0;
			stampAnnotationInfo.RenderingOffset = new Point(0, 0);
			stampAnnotationInfo.ZoomRate = 1.0;
			stampAnnotationInfo.CircumFigureType = StampBoxTypes.None;
			stampAnnotationInfo.BorderlineStyle = LineTypes.None;
			stampAnnotationInfo.BorderlineWidth = 0;
			stampAnnotationInfo.FillColor24Bit = 0;
			stampAnnotationInfo.StrokeColor24Bit = 0;
			stampAnnotationInfo.TransFill = 0;
			stampAnnotationInfo.TransStroke = 0;
			stampAnnotationInfo.ReadOnly = false;

			return stampAnnotationInfo;
		}
		/// <summary>
		/// IWEの矩形マーカー情報をSquareAnnotationInfoクラスにコンバートする
		/// </summary>
		/// <param name="i_dmAnnotationData">IWEアノテーション情報</param>
		/// <param name="io_roundInfo">Rounded状態保存先.</param>
		/// <returns>コンバート結果のアノテーション情報.</returns>
		private static CDtAbstractAnnotationInfo convertDtMakerAnnotationInfo(CDtDMAnnotation i_dmAnnotationData, CDtRoundedIweAnnotationInfo io_roundInfo)
		{
			#region 引数チェック

			if (null == i_dmAnnotationData)
			{
				ArgumentNullException argNullException = new ArgumentNullException("i_dmAnnotationData");
				CDtDefines.LOGGER.LogError(argNullException.Message);
				throw argNullException;
			}
			if (null == io_roundInfo)
			{
				ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
				CDtDefines.LOGGER.LogError("{0}", new object[] { argNullException.Message });
				throw argNullException;
			}

			#endregion
			// Same output shape as the iWD marker, a filled rectangle with no border and
			// transparency values of 0.6, but the rectangle comes unscaled from position and size
			// and the fill from BackGroundColor.
			io_roundInfo.AnnotaionType = DtRoundedIweAnnotaionType.Marker;

			// アノテーション情報格納用インスタンスの生成.   
			CDtSquareAnnotationInfo squareAnnotationInfo = new CDtSquareAnnotationInfo(AnnotationTypes.Highlight);

			// 開始位置と、終了位置
			squareAnnotationInfo.ExternalRect = new Rect(i_dmAnnotationData.PositionStartX, i_dmAnnotationData.PositionStartY, i_dmAnnotationData.Width, i_dmAnnotationData.Height);

			int tempColor = makeColorref(i_dmAnnotationData.BackGroundColor);
			squareAnnotationInfo.FillColor24Bit = tempColor;

			// 規定値の格納.
			squareAnnotationInfo.AppAnnotationType = AnnotationTypes.Highlight;
			squareAnnotationInfo.DrawRotateAngle = 0;
			squareAnnotationInfo.RenderingOffset = new Point(0, 0);
			squareAnnotationInfo.ZoomRate = 1;
			squareAnnotationInfo.CircumFigureType = StampBoxTypes.None;
			squareAnnotationInfo.BorderlineStyle = LineTypes.None;
			squareAnnotationInfo.BorderlineWidth = 0;
			squareAnnotationInfo.StrokeColor24Bit = 0;
			squareAnnotationInfo.TransFill = 0.6;
			squareAnnotationInfo.TransStroke = 0.6;

			return squareAnnotationInfo;
		}
		/// <summary>
		/// テキストボックス情報をFreeTextAnnotationInfoクラスにコンバートする
		/// </summary>
		/// <param name="i_dmAnnotationData">ポケットmethodのコンバート用対象アノテーション格納クラス</param>
		/// <param name="io_roundInfo">Rounded状態保存先.</param>
		/// <returns>コンバート結果のアノテーション情報.</returns>
		private CDtAbstractAnnotationInfo convertDtTextBoxAnnotationInfo(CDtDMAnnotation i_dmAnnotationData, CDtRoundedIweAnnotationInfo io_roundInfo)
		{
			#region 引数チェック

			if (null == i_dmAnnotationData)
			{
				ArgumentNullException argNullException = new ArgumentNullException("i_dmAnnotationData");
				CDtDefines.LOGGER.LogError(argNullException.Message);
				throw argNullException;
			}
			if (null == io_roundInfo)
			{
				ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
				CDtDefines.LOGGER.LogError(argNullException.Message);
				throw argNullException;
			}

			#endregion
			// All four text-like kinds share this converter, so the kind is recorded here, and an
			// unexpected kind is recorded as TextStamp. Every kind becomes a TextBox info
			// regardless of which it is.
			switch (i_dmAnnotationData.Kind)
			{
				case DtDMAnnotationKinds.TextStamp:
					io_roundInfo.AnnotaionType = DtRoundedIweAnnotaionType.TextStamp;
					break;
				case DtDMAnnotationKinds.Memo:
					io_roundInfo.AnnotaionType = DtRoundedIweAnnotaionType.Memo;
					break;
				case DtDMAnnotationKinds.Text:
					io_roundInfo.AnnotaionType = DtRoundedIweAnnotaionType.Text;
					break;
				case DtDMAnnotationKinds.Hilight:
					io_roundInfo.AnnotaionType = DtRoundedIweAnnotaionType.Hilight;
					break;
				default:
					io_roundInfo.AnnotaionType = DtRoundedIweAnnotaionType.TextStamp;
					break;
			}
			// アノテーション情報格納用インスタンスの生成.   
			CDtFreeTextAnnotationInfo freeTextAnnotationInfo = new CDtFreeTextAnnotationInfo(AnnotationTypes.TextBox);
			// 規定値の格納.
			freeTextAnnotationInfo.AppAnnotationType = AnnotationTypes.TextBox;
			freeTextAnnotationInfo.DrawRotateAngle = 0;
			freeTextAnnotationInfo.RenderingOffset = new Point(0, 0);
			freeTextAnnotationInfo.ZoomRate = 1.0;
			freeTextAnnotationInfo.CircumFigureType = StampBoxTypes.None;
			freeTextAnnotationInfo.TransFill = 0;
			freeTextAnnotationInfo.TransStroke = 0;

			// 文字表示エリア
			freeTextAnnotationInfo.ExternalRect = new Rect(i_dmAnnotationData.PositionStartX, i_dmAnnotationData.PositionStartY, i_dmAnnotationData.Width, i_dmAnnotationData.Height);
			// テキスト内容情報.
			if (i_dmAnnotationData.Kind == DtDMAnnotationKinds.Memo)
			{
				// Only Memo gets a visible solid border. The other kinds keep the width but use
				// NoLines.
				freeTextAnnotationInfo.BorderlineWidth = i_dmAnnotationData.LineWidth;
				freeTextAnnotationInfo.BorderlineStyle = LineTypes.Solid;
			}
			else
			{
				freeTextAnnotationInfo.BorderlineWidth = i_dmAnnotationData.LineWidth;
				freeTextAnnotationInfo.BorderlineStyle = LineTypes.None;
			}
			// Fill and stroke are set here; the stroke takes the font color, since no line color
			// is read for text.
			freeTextAnnotationInfo.FillColor24Bit = makeColorref(i_dmAnnotationData.BackGroundColor);
			freeTextAnnotationInfo.StrokeColor24Bit = makeColorref(i_dmAnnotationData.Win32Font.Color);
			// Only fully transparent black, ARGB (0, 0, 0, 0), counts as no background; any other
			// color with zero alpha, such as #00FFFFFF, keeps its converted value.
			if (i_dmAnnotationData.BackGroundColor == Color.FromArgb(0, 0, 0, 0))
			{
				freeTextAnnotationInfo.FillColor24Bit = unchecked((int)0x80000000);	 // DT_RGBNONE
			}

			// テキスト設定情報.
			CDtPDFTextBoxSettings pdfSetting = createPdfTextBoxSettings(i_dmAnnotationData, io_roundInfo);
			// Off the dispatcher thread the object goes to m_dmAnnotationObject, so
			// PrepareConvertTextAnnotation must have started the Iwe worker; the reset-then-set
			// order is the same as in the iWD converters.
			if (isCurrentThread())
			{
				m_textInfoList = CDtPDFTextInfoAnalyzer.GetPDFTextInfo(freeTextAnnotationInfo.AppAnnotationType, freeTextAnnotationInfo.ExternalRect, pdfSetting, null, null, null);
			}
			else
			{
				m_dmAnnotationObject = i_dmAnnotationData;
				m_CallThreadWaitEvent.Reset();
				m_STAWaitEvent.Set();
				m_CallThreadWaitEvent.WaitOne();
			}
			// Always left-aligned; the layout rectangle is ExternalRect, unscaled.
			freeTextAnnotationInfo.RichTextData = CDtPDFTextInfoAnalyzer.MakePDFRichTextData(freeTextAnnotationInfo.AppAnnotationType, freeTextAnnotationInfo.ExternalRect, DtHorizontalAlignment.Left, pdfSetting.CultureInfo, m_textInfoList, pdfSetting);

			return freeTextAnnotationInfo;
		}

		/// <summary>
		/// ポケットのBox情報をSquareAnnotationInfoクラスにコンバートする
		/// </summary>
		/// <param name="i_dmAnnotationData">IWEアノテーション情報</param>
		/// <param name="io_roundInfo">Rounded状態保存先.</param>
		/// <returns>コンバート結果のアノテーション情報.</returns>
		private static CDtAbstractAnnotationInfo convertDtBoxAnnotationInfo(CDtDMAnnotation i_dmAnnotationData, CDtRoundedIweAnnotationInfo io_roundInfo)
		{
			#region 引数チェック

			if (null == i_dmAnnotationData)
			{
				ArgumentNullException argNullException = new ArgumentNullException("i_dmAnnotationData");
				CDtDefines.LOGGER.LogError(argNullException.Message);
				throw argNullException;
			}
			if (null == io_roundInfo)
			{
				ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
				CDtDefines.LOGGER.LogError(argNullException.Message);
				throw argNullException;
			}

			#endregion
			io_roundInfo.AnnotaionType = DtRoundedIweAnnotaionType.Box;

			// アノテーション情報格納用インスタンスの生成.   
			CDtSquareAnnotationInfo squareAnnotationInfo = new CDtSquareAnnotationInfo(AnnotationTypes.RectAngle);

			// 開始位置と、終了位置
			squareAnnotationInfo.ExternalRect = new Rect(i_dmAnnotationData.PositionStartX, i_dmAnnotationData.PositionStartY, i_dmAnnotationData.Width, i_dmAnnotationData.Height);

			// Shapes from this format always get a solid border with the record's LineWidth; there
			// is no code mapping, so no rounding flag is ever set here.
			squareAnnotationInfo.BorderlineStyle = LineTypes.Solid;
			squareAnnotationInfo.BorderlineWidth = i_dmAnnotationData.LineWidth;
			squareAnnotationInfo.FillColor24Bit = makeColorref(i_dmAnnotationData.BackGroundColor);
			squareAnnotationInfo.StrokeColor24Bit = makeColorref(i_dmAnnotationData.LineColor);

			// 規定値の格納.
			squareAnnotationInfo.AppAnnotationType = AnnotationTypes.RectAngle;
			squareAnnotationInfo.DrawRotateAngle = 0;
			squareAnnotationInfo.RenderingOffset = new Point(0, 0);
			squareAnnotationInfo.ZoomRate = 1;
			squareAnnotationInfo.CircumFigureType = StampBoxTypes.None;

			// Fully transparent black becomes the value marked DT_RGBNONE, as in the text box
			// converter.
			if (i_dmAnnotationData.BackGroundColor == Color.FromArgb(0, 0, 0, 0))
			{
				squareAnnotationInfo.FillColor24Bit = unchecked((int)0x80000000);	 // DT_RGBNONE
			}
			squareAnnotationInfo.TransFill = 0;
			squareAnnotationInfo.TransStroke = 0;

			return squareAnnotationInfo;
		}
		/// <summary>
		/// ポケットの楕円情報をCircleAnnotationInfoクラスにコンバートする
		/// </summary>
		/// <param name="i_dmAnnotationData">IWEアノテーション情報</param>
		/// <param name="io_roundInfo">Rounded状態保存先.</param>
		/// <returns>コンバート結果のアノテーション情報.</returns>
		private static CDtAbstractAnnotationInfo convertDtEllipseAnnotationInfo(CDtDMAnnotation i_dmAnnotationData, CDtRoundedIweAnnotationInfo io_roundInfo)
		{
			#region 引数チェック

			if (null == i_dmAnnotationData)
			{
				ArgumentNullException argNullException = new ArgumentNullException("i_dmAnnotationData");
				CDtDefines.LOGGER.LogError(argNullException.Message);
				throw argNullException;
			}
			if (null == io_roundInfo)
			{
				ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
				CDtDefines.LOGGER.LogError(argNullException.Message);
				throw argNullException;
			}

			#endregion
			io_roundInfo.AnnotaionType = DtRoundedIweAnnotaionType.Ellipse;

			// アノテーション情報格納用インスタンスの生成.   
			CDtCircleAnnotationInfo circleAnnotationInfo = new CDtCircleAnnotationInfo(AnnotationTypes.Ellipse);

			// 開始位置と、終了位置
			circleAnnotationInfo.ExternalRect = new Rect(i_dmAnnotationData.PositionStartX, i_dmAnnotationData.PositionStartY, i_dmAnnotationData.Width, i_dmAnnotationData.Height);

			// Identical to the box converter except for the Ellipse types.
			circleAnnotationInfo.BorderlineStyle = LineTypes.Solid;
			circleAnnotationInfo.BorderlineWidth = i_dmAnnotationData.LineWidth;
			circleAnnotationInfo.FillColor24Bit = makeColorref(i_dmAnnotationData.BackGroundColor);
			circleAnnotationInfo.StrokeColor24Bit = makeColorref(i_dmAnnotationData.LineColor);

			// 規定値の格納.
			circleAnnotationInfo.AppAnnotationType = AnnotationTypes.Ellipse;
			circleAnnotationInfo.DrawRotateAngle = 0;
			circleAnnotationInfo.RenderingOffset = new Point(0, 0);
			circleAnnotationInfo.ZoomRate = 1;
			circleAnnotationInfo.CircumFigureType = StampBoxTypes.None;

			if (i_dmAnnotationData.BackGroundColor == Color.FromArgb(0, 0, 0, 0))
			{
				circleAnnotationInfo.FillColor24Bit = unchecked((int)0x80000000);	 // DT_RGBNONE
			}
			circleAnnotationInfo.TransFill = 0;
			circleAnnotationInfo.TransStroke = 0;

			return circleAnnotationInfo;
		}
		/// <summary>
		/// ポケットの直線情報をLineAnnotationInfoクラスにコンバートする
		/// </summary>
		/// <param name="i_dmAnnotationData">IWEアノテーション情報</param>
		/// <param name="io_roundInfo">Rounded状態保存先.</param>
		/// <returns>コンバート結果のアノテーション情報.</returns>
		private static CDtAbstractAnnotationInfo convertDtLineAnnotationInfo(CDtDMAnnotation i_dmAnnotationData, CDtRoundedIweAnnotationInfo io_roundInfo)
		{
			#region 引数チェック

			if (null == i_dmAnnotationData)
			{
				ArgumentNullException argNullException = new ArgumentNullException("i_dmAnnotationData");
				CDtDefines.LOGGER.LogError(argNullException.Message);
				throw argNullException;
			}
			if (null == io_roundInfo)
			{
				ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
				CDtDefines.LOGGER.LogError(argNullException.Message);
				throw argNullException;
			}

			#endregion
			io_roundInfo.AnnotaionType = DtRoundedIweAnnotaionType.Line;

			// The end point is the start plus Width and Height, which act as offsets: a start of
			// (10, 20) with Width 30 and Height 40 ends at (40, 60).
			bool roundFlag = false; //アノテーション情報に丸め込みが発生したかどうか
			// 開始座標情報の格納.
			CDtLineAnnotationInfo lineAnnotationInfo = new CDtLineAnnotationInfo(AnnotationTypes.Line)
			{
				StartPoint = new Point(i_dmAnnotationData.PositionStartX, i_dmAnnotationData.PositionStartY),
				EndPoint = new Point(i_dmAnnotationData.PositionStartX + i_dmAnnotationData.Width, i_dmAnnotationData.PositionStartY + i_dmAnnotationData.Height),
				// 線色情報の格納.
				// ポケットメソッドでは境界線色と内部塗潰色に同様の形式値が入る
				LineStrokeColor24Bit = makeColorref(i_dmAnnotationData.LineColor),
				LineFillColor24Bit = makeColorref(i_dmAnnotationData.LineColor),
				// 線スタイル情報の格納.
				LineStyle = LineTypes.Solid,
				LineWidth = i_dmAnnotationData.LineWidth,
			};

			// Returns the start style then the end style; both entries always exist, so the
			// indexing below stays in range.
			IList<LineEndTypes> lineTypes = dmLineTypeToDtLineType(i_dmAnnotationData.LineStyle, i_dmAnnotationData.ArrowStyle, out roundFlag);
			// All three matching branches set the same Roundeded bit. When LineStyle is None the
			// helper sets the flag, but none of these branches matches, so a plain line is not
			// reported as rounded.
			if (true == roundFlag)
			{
				if (DtLineStyle.Start == i_dmAnnotationData.LineStyle)
				{
					io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
				}
				else if (DtLineStyle.End == i_dmAnnotationData.LineStyle)
				{
					io_roundInfo.RoundedSettings |= DtRoundedSettings.Roundeded;
				}
				else if (DtLineStyle.Both == i_dmAnnotationData.LineStyle)
				{
					io_roundInfo.RoundedSettings |= (DtRoundedSettings.Roundeded | DtRoundedSettings.Roundeded);
				}
			}
			lineAnnotationInfo.LineStartPointStyle = lineTypes[0];
			lineAnnotationInfo.LineEndPointStyle = lineTypes[1];

			// 規定値の格納.
			lineAnnotationInfo.AppAnnotationType = AnnotationTypes.Line;
			lineAnnotationInfo.DrawRotateAngle = 0;
			lineAnnotationInfo.RenderingOffset = new Point(0, 0);
			lineAnnotationInfo.ZoomRate = 1;
			lineAnnotationInfo.TransLineStroke = 0;
			lineAnnotationInfo.TransLineFill = 0;

			return lineAnnotationInfo;
		}
		/// <summary>
		/// ポケットの長方形マーカー情報をSquareAnnotationInfoクラスにコンバートする
		/// </summary>
		/// <param name="i_dmAnnotationData">IWEアノテーション情報</param>
		/// <param name="io_roundInfo">Rounded状態保存先.</param>
		/// <returns>コンバート結果のアノテーション情報.</returns>
		private static CDtAbstractAnnotationInfo convertDtMaskBoxAnnotationInfo(CDtDMAnnotation i_dmAnnotationData, CDtRoundedIweAnnotationInfo io_roundInfo)
		{
			#region 引数チェック

			if (null == i_dmAnnotationData)
			{
				ArgumentNullException argNullException = new ArgumentNullException("i_dmAnnotationData");
				CDtDefines.LOGGER.LogError(argNullException.Message);
				throw argNullException;
			}
			if (null == io_roundInfo)
			{
				ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
				CDtDefines.LOGGER.LogError(argNullException.Message);
				throw argNullException;
			}

			#endregion
			// Mask shapes ignore the record's colors and line width and always produce a white,
			// borderless shape over the unscaled rectangle.
			io_roundInfo.AnnotaionType = DtRoundedIweAnnotaionType.BoxMask;

			// アノテーション情報格納用インスタンスの生成.   
			CDtSquareAnnotationInfo squareAnnotationInfo = new CDtSquareAnnotationInfo(AnnotationTypes.MaskRectAngle);

			// 開始位置と、終了位置
			squareAnnotationInfo.ExternalRect = new Rect(i_dmAnnotationData.PositionStartX, i_dmAnnotationData.PositionStartY, i_dmAnnotationData.Width, i_dmAnnotationData.Height);
			// 規定値の格納.
			squareAnnotationInfo.AppAnnotationType = AnnotationTypes.MaskRectAngle;
			squareAnnotationInfo.DrawRotateAngle = 0;
			squareAnnotationInfo.RenderingOffset = new Point(0, 0);
			squareAnnotationInfo.ZoomRate = 1;
			squareAnnotationInfo.CircumFigureType = StampBoxTypes.None;
			squareAnnotationInfo.BorderlineStyle = LineTypes.None;
			squareAnnotationInfo.BorderlineWidth = 0;
			squareAnnotationInfo.FillColor24Bit = makeColorref(Colors.White);
			squareAnnotationInfo.StrokeColor24Bit = 0;
			squareAnnotationInfo.TransFill = 0.0;
			squareAnnotationInfo.TransStroke = 0.0;

			return squareAnnotationInfo;
		}
		/// <summary>
		/// ポケットの楕円塗残し情報をCircleAnnotationInfoクラスにコンバートする
		/// </summary>
		/// <param name="i_dmAnnotationData">IWEアノテーション情報</param>
		/// <param name="io_roundInfo">Rounded状態保存先.</param>
		/// <returns>コンバート結果のアノテーション情報.</returns>
		private static CDtAbstractAnnotationInfo convertDtMaskEllipseAnnotationInfo(CDtDMAnnotation i_dmAnnotationData, CDtRoundedIweAnnotationInfo io_roundInfo)
		{
			#region 引数チェック

			if (null == i_dmAnnotationData)
			{
				ArgumentNullException argNullException = new ArgumentNullException("i_dmAnnotationData");
				CDtDefines.LOGGER.LogError(argNullException.Message);
				throw argNullException;
			}
			if (null == io_roundInfo)
			{
				ArgumentNullException argNullException = new ArgumentNullException("io_roundInfo");
				CDtDefines.LOGGER.LogError(argNullException.Message);
				throw argNullException;
			}

			#endregion
			// Same as the box mask but producing a MaskEllipse.
			io_roundInfo.AnnotaionType = DtRoundedIweAnnotaionType.EllipseMask;

			// アノテーション情報格納用インスタンスの生成.   
			CDtCircleAnnotationInfo circleAnnotationInfo = new CDtCircleAnnotationInfo(AnnotationTypes.MaskEllipse);

			// 開始位置と、終了位置
			circleAnnotationInfo.ExternalRect = new Rect(i_dmAnnotationData.PositionStartX, i_dmAnnotationData.PositionStartY, i_dmAnnotationData.Width, i_dmAnnotationData.Height);
			// 規定値の格納.
			circleAnnotationInfo.AppAnnotationType = AnnotationTypes.MaskEllipse;
			circleAnnotationInfo.DrawRotateAngle = 0;
			circleAnnotationInfo.RenderingOffset = new Point(0, 0);
			circleAnnotationInfo.ZoomRate = 1;
			circleAnnotationInfo.CircumFigureType = StampBoxTypes.None;
			circleAnnotationInfo.BorderlineStyle = LineTypes.None;
			circleAnnotationInfo.BorderlineWidth = 0;
			circleAnnotationInfo.FillColor24Bit = makeColorref(Colors.White);
			circleAnnotationInfo.StrokeColor24Bit = 0;
			circleAnnotationInfo.TransFill = 0.0;
			circleAnnotationInfo.TransStroke = 0.0;

			return circleAnnotationInfo;
		}

		/// <summary>
		/// 位置情報から線先種別情報を読み取る
		/// </summary>
		/// <param name="i_dtLineStyle">iWE線种座標位置情報</param>
		/// <param name="i_dtArrowStyle">iWE矢印設定情報.</param>
		/// <param name="o_isRound">変換後の値が推測値かどうか.</param>
		/// <returns>テキストの線端形式情報.</returns>
		private static IList<LineEndTypes> dmLineTypeToDtLineType(DtLineStyle i_dtLineStyle, DtArrowStyle i_dtArrowStyle, out bool o_isRound)
		{
			IList<LineEndTypes> lineTypes = new List<LineEndTypes>();
			LineEndTypes arrowStyle = LineEndTypes.None;
			o_isRound = false;
			// Start puts the converted arrow in slot 0, End in slot 1, and Both in both slots.
			// Example: End with Triangle gives [None, Triangle] with no flag, and Both with
			// TriangleTypeV gives [Allow, Allow] with the flag. None and unknown styles give
			// [None, None] and set the flag.
			switch (i_dtLineStyle)
			{
				case DtLineStyle.Start:
					arrowStyle = dmLineTypeToArrowStyle(i_dtArrowStyle, out o_isRound);
					lineTypes.Add(arrowStyle);
					lineTypes.Add(LineEndTypes.None);
					break;
				case DtLineStyle.End:
					arrowStyle = dmLineTypeToArrowStyle(i_dtArrowStyle, out o_isRound);
					lineTypes.Add(LineEndTypes.None);
					lineTypes.Add(arrowStyle);
					break;
				case DtLineStyle.Both:
					arrowStyle = dmLineTypeToArrowStyle(i_dtArrowStyle, out o_isRound);
					lineTypes.Add(arrowStyle);
					// The same arrow style is converted a second time; o_isRound ends up holding
					// the second result, which equals the first for the same input.
					arrowStyle = dmLineTypeToArrowStyle(i_dtArrowStyle, out o_isRound);
					lineTypes.Add(arrowStyle);
					break;
				case DtLineStyle.None:
				default:
					lineTypes.Add(LineEndTypes.None);
					lineTypes.Add(LineEndTypes.None);
					o_isRound = true;
					break;
			}

			return lineTypes;
		}
		/// <summary>
		/// 位置情報から線先形式を読み取る
		/// </summary>
		/// <param name="i_dtArrowStyle">iWE線端形式座標情報</param>
		/// <param name="o_isRound">変換後の値が推測値かどうか.</param>
		/// <returns>テキストの線先形式情報.</returns>
		private static LineEndTypes dmLineTypeToArrowStyle(DtArrowStyle i_dtArrowStyle, out bool o_isRound)
		{
			LineEndTypes lineStyle = LineEndTypes.None;
			o_isRound = false;
			switch (i_dtArrowStyle)
			{
				case DtArrowStyle.TypeV:
					lineStyle = LineEndTypes.Allow;
					break;
				// TriangleTypeV is mapped to the open arrow and reported as approximated.
				case DtArrowStyle.TriangleTypeV:
					lineStyle = LineEndTypes.Allow;
					o_isRound = true;
					break;
				case DtArrowStyle.Triangle:
					lineStyle = LineEndTypes.Triangle;
					break;
				case DtArrowStyle.Circle:
					lineStyle = LineEndTypes.Circle;
					break;
				case DtArrowStyle.Diamond:
					lineStyle = LineEndTypes.Diamond;
					break;

				case DtArrowStyle.None:
				default:
					lineStyle = LineEndTypes.None;
					// None is reported too. A line whose style asks for arrows but whose arrow
					// style is None sets the flag.
					o_isRound = true;
					break;
			}
			return lineStyle;
		}
		#endregion

		#region Disposeパターンの実装
		/// <summary>
		/// リソースを解放する.
		/// </summary>
		public void Dispose()
        {
            // Releases the event handles but does not stop the STA worker, so
            // DisposeConvertTextAnnotation has to run first; otherwise the worker may still be
            // waiting on m_STAWaitEvent.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソースを解放する.
        /// </summary>
        /// <param name="i_disposing">Dispose済みであるかどうか.</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // After the first call further calls do nothing. The handles may already have been
            // closed by DisposeConvertTextAnnotation, and disposing a WaitHandle again is allowed.
            if (false == m_disposed)
            {
                if (i_disposing)
                {
                    if (null != m_CallThreadWaitEvent)
                    {
                        m_CallThreadWaitEvent.Dispose();
                        m_CallThreadWaitEvent = null;
                    }
                    if (null != m_STAWaitEvent)
                    {
                        m_STAWaitEvent.Dispose();
                        m_STAWaitEvent = null;
                    }
                    if (null != m_getTextInfoSTAThreadFinishEvent)
                    {
                        m_getTextInfoSTAThreadFinishEvent.Dispose();
                        m_getTextInfoSTAThreadFinishEvent = null;
                    }
                }
            }
            // Set even when called with false, so a later call with true no longer releases the
            // handles.
            m_disposed = true;
        }
        #endregion

		/// <summary>
		/// テキストコンバート準備を行う場合の入力区分です.
		/// </summary>
		public enum DtConvertAnnotationKind
		{
			/// <summary>
			/// 入力区分無し.
			/// </summary>
			None = 0,
			/// <summary>
			/// iWD区分.
			/// </summary>
			Iwd,
			/// <summary>
			/// iWE区分
			/// </summary>
			Iwe,

		}
	}
}
