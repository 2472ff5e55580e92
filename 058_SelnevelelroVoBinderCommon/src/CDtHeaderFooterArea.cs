/*
 * Holds the settings of one header or footer area: which area it is, three position slots (left,
 * center, right), a draw option and a flag that swaps left and right. SerializeXml writes these as
 * a run of sibling elements led by a version string. DeserializeXml reads them back only when the
 * stored major version is not above the current one, and it overwrites just the values it finds.
 * CreateInstance loads shared defaults once from an XML file in the common application data
 * folder, under a lock, and returns a clone of them stamped with the requested area. Equals,
 * GetHashCode, ToString and Clone cover the same six values, while Dispose releases the three
 * positions and sets them to null.
 */
namespace Selnevel.elroVo.Binder.Common
{
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.DocumentModel.Common;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Reflection;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// ヘッダーフッターエリア情報
    /// </summary>
    [Serializable]
    public class CDtHeaderFooterArea : IDtXmlSerializable, IDisposable
    {
        /// <summary>
        /// Only the major part of this value decides what DeserializeXml accepts: data written as
        /// "1.0" or "1.9" loads, but data written as "2.0" is skipped entirely. SerializeXml writes
        /// this value whatever version was read.
        /// </summary>
        private const string VERSION = "1.0";

        /// <summary>
        /// CreateInstance joins this name with a backslash to the common application data folder of
        /// "BinderLib" to find the shared default settings.
        /// </summary>
        private const string DEFAULT_FILENAME = "DefaultHeaderFooterArea.xml";

        /// <summary>
        /// SerializeXml never writes this element; it is only looked up in the defaults file, where
        /// the serialized values sit under it.
        /// </summary>
        private const string XML_ELEMENTNAME_ROOT = "HeaderFooterArea";
        /// <summary>
        /// These names tie SerializeXml to DeserializeXml and to existing files. Renaming one makes
        /// stored values of that element unreadable, and the matching property then keeps its
        /// current value.
        /// </summary>
        private const string XML_ELEMENTNAME_VERSION = "Version";
        private const string XML_ELEMENTNAME_AREA = "Area";
        private const string XML_ELEMENTNAME_LEFT = "Left";
        private const string XML_ELEMENTNAME_CENTER = "Center";
        private const string XML_ELEMENTNAME_RIGHT = "Right";
        private const string XML_ELEMENTNAME_DRAWOPTION = "DrawOption";
        private const string XML_ELEMENTNAME_ISREVERSELEFTRIGHTPOSITION = "IsReverseLeftRightPosition";

        /// <summary>
        /// デフォルト設定データ用このクラスのインスタンス
        /// </summary>
        /// <remarks>
        /// ヘッダオンリーやフッタオンリーの時に利用するHeaderFooterArea         
        /// ため、実際の使用する時に初期化を行う場合があります。(lazy init)
        /// </remarks>
        private static CDtHeaderFooterArea s_defaultSettings;

        /// <summary>
        /// デフォルト設定データ初期化用のロックオブジェクト
        /// </summary>
        private static object s_lockObject = new object();


        /// <summary>
        /// ヘッダー、フッター
        /// </summary>
        public enum DtArea
        {
            /// <summary>
            /// 無し
            /// </summary>
            None, 

            /// <summary>
            /// ヘッダー
            /// </summary>
            Header, 

            /// <summary>
            /// フッター
            /// </summary>
            Footer 
        }

        /// <summary>
        /// Set only at the end of Dispose(true), so a second Dispose does nothing; a call with
        /// false leaves it unset.
        /// </summary>
        private bool m_disposed = false;

        /// <summary>
        /// ヘッダーフッター(ヘッダー or フッター)
        /// </summary>
        public DtArea Area
        {
            get;
            set;
        }

        /// <summary>
        /// 左欄情報
        /// </summary>
        public CDtHeaderFooterPosition Left
        {
            get;
            set;
        }

        /// <summary>
        /// 中央欄情報
        /// </summary>
        public CDtHeaderFooterPosition Center
        {
            get;
            set;
        }

        /// <summary>
        /// 右欄情報
        /// </summary>
        public CDtHeaderFooterPosition Right
        {
            get;
            set;
        }

        /// <summary>
        /// 描画オプション
        /// </summary>
        public DtHeaderFooterDrawOption DrawOption
        {
            get;
            set;
        }

        /// <summary>
        /// ヘーダー情報(左欄/右欄)の設定を反転させるかどうか
        /// </summary>
        public bool IsReverseLeftRightPosition
        {
            get;
            set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtHeaderFooterArea()
        {
            // Each slot starts as a new empty position, so Equals, GetHashCode, Clone and
            // SerializeXml can use them on a fresh instance. Area, DrawOption and the flag keep
            // their type defaults: None for Area and false for the flag.
            try
            {
                this.Left = new CDtHeaderFooterPosition();
                this.Center = new CDtHeaderFooterPosition();
                this.Right = new CDtHeaderFooterPosition();
            }
            finally
            {
            }
        }

        /// <summary>
        /// XMLシリアライズ処理
        /// </summary>
        /// <returns>シリアライズ結果(文字列)</returns>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", MessageId = "ToXml")]
        public string SerializeXml()
        {
            // The result has no enclosing element; the caller has to wrap it, as the defaults file
            // read by CreateInstance does with the root element.
            string ret = string.Empty;

            try
            {
                // Version is written first because DeserializeXml needs it: without a Version
                // element nothing else is read.
                ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_VERSION, VERSION);
                ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_AREA, this.Area);
                ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_LEFT, this.Left);
                ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_CENTER, this.Center);
                ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_RIGHT, this.Right);
                ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_DRAWOPTION, this.DrawOption);
                ret += CDtXmlSerializer.ToXml(XML_ELEMENTNAME_ISREVERSELEFTRIGHTPOSITION, this.IsReverseLeftRightPosition);
            }
            finally
            {
            }

            return ret;
        }

        /// <summary>
        /// XMLデシリアライズ処理
        /// </summary>
        /// <param name="i_element">対象XMLノード</param>
        public void DeserializeXml(XmlNode i_element)
        {
            try
            {
                // When ToObject yields null for Version, the method returns without touching any
                // property, so the instance keeps the values it already had.
                object obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_VERSION);

                if (obj != null)
                {
                    // The stored text needs at least major and minor parts, because System.Version
                    // rejects a bare "1". That exception leaves this method, since the finally
                    // block catches nothing.
                    Version version = new Version((string)obj);
                    Version version_major = new Version(VERSION);

                    // メジャーバージョンが同じか下位であれば読み込み
                    if (version.Major <= version_major.Major)
                    {
                        // Each following element is optional. A null result keeps the property's
                        // current value, so a partial file only overlays what it contains.
                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_AREA);

                        if (obj != null)
                        {
                            // The casts here and for DrawOption and the flag assume the serializer
                            // returns the boxed enum or bool; any other type raises
                            // InvalidCastException.
                            this.Area = (DtArea)obj;
                        }

                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_LEFT);
                        if (obj != null)
                        {
                            this.Left = obj as CDtHeaderFooterPosition;
                        }

                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_CENTER);
                        if (obj != null)
                        {
                            this.Center = obj as CDtHeaderFooterPosition;
                        }

                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_RIGHT);
                        if (obj != null)
                        {
                            this.Right = obj as CDtHeaderFooterPosition;
                        }

                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_DRAWOPTION);
                        if (obj != null)
                        {
                            this.DrawOption = (DtHeaderFooterDrawOption)obj;
                        }

                        obj = CDtXmlSerializer.ToObject(i_element, XML_ELEMENTNAME_ISREVERSELEFTRIGHTPOSITION);
                        if (obj != null)
                        {
                            this.IsReverseLeftRightPosition = (bool)obj;
                        }
                    }
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Hash 値を取得
        /// </summary>
        /// <returns>このインスタンスの Hash値</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object)")]
        public override int GetHashCode()
        {
            // XOR combines the six hashes, so equal instances give equal hashes as long as each
            // component's hash agrees with its own Equals. Identical Left and Right hashes cancel
            // out, so together they add nothing to the result.
            int result = 0;
            try
            {
                // The start and end log entries both use the runtime type name. The end entry sits
                // in finally, so it records the result even when a component throws.
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
                result ^= this.Area.GetHashCode();
                // This needs non-null positions; after Dispose has set them to null, this line
                // throws NullReferenceException.
                result ^= this.Left.GetHashCode();
                result ^= this.Center.GetHashCode();
                result ^= this.Right.GetHashCode();
                result ^= this.DrawOption.GetHashCode();
                result ^= this.IsReverseLeftRightPosition.GetHashCode();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// このインスタンスの情報を含む String を取得
        /// </summary>
        /// <returns> このCDtHeaderFooterArea のすべてのプロパティを表す文字列</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object,System.Object,System.Object,System.Object,System.Object)")]
        public override string ToString()
        {
            string ret = string.Empty;

            try
            {
                // Each position is printed through its own ToString. A position set to null by
                // Dispose prints as empty text, giving for example "( Area: Header, Left: , ...".
                StringBuilder buf = new StringBuilder();
                buf.AppendFormat(CultureInfo.CurrentCulture, "( ");
                buf.AppendFormat(CultureInfo.CurrentCulture, "Area: {0}", this.Area);
                buf.AppendFormat(CultureInfo.CurrentCulture, ", Left: {0}", this.Left);
                buf.AppendFormat(CultureInfo.CurrentCulture, ", Center: {0}", this.Center);
                buf.AppendFormat(CultureInfo.CurrentCulture, ", Right: {0}", this.Right);
                buf.AppendFormat(CultureInfo.CurrentCulture, ", DrawOption: {0}", this.DrawOption);
                buf.AppendFormat(CultureInfo.CurrentCulture, ", IsReverseLeftRightPosition: {0}", this.IsReverseLeftRightPosition);
                buf.AppendFormat(CultureInfo.CurrentCulture, " )");
                ret = buf.ToString();
            }
            catch (Exception)
            {
                ret = string.Empty;
                throw;
            }

            return ret;
        }

        /// <summary>
        /// このインスタンスの各プロパティが等しいか判定
        /// </summary>
        /// <param name="obj">判定対象インスタンス</param>
        /// <returns>このインスタンスの各プロパティが等しかったら true,それ以外は false</returns>
        public override bool Equals(object obj)
        {
            bool ret = false;

            try
            {
                // A null argument or one of another type gives false. After that, each check runs
                // only while all earlier ones matched, so the first difference decides the result.
                CDtHeaderFooterArea target = obj as CDtHeaderFooterArea;
                ret = target != null;

                if (ret)
                {
                    ret = this.Area.Equals(target.Area);
                }

                if (ret)
                {
                    // Left, Center and Right are compared through their own Equals, so this
                    // instance's positions must be non-null.
                    ret = this.Left.Equals(target.Left);
                }

                if (ret)
                {
                    ret = this.Center.Equals(target.Center);
                }

                if (ret)
                {
                    ret = this.Right.Equals(target.Right);
                }

                if (ret)
                {
                    ret = this.DrawOption.Equals(target.DrawOption);
                }

                if (ret)
                {
                    ret = this.IsReverseLeftRightPosition.Equals(target.IsReverseLeftRightPosition);
                }
            }
            finally
            {
            }

            return ret;
        }

        /// <summary>
        /// 複製インスタンス生成
        /// </summary>
        /// <returns>複製インスタンス</returns>
        public CDtHeaderFooterArea Clone()
        {
            CDtHeaderFooterArea ret = null;

            try
            {
                // The positions made by the constructor are replaced below by clones of this
                // instance's positions, so the copy shares no position object with the original.
                ret = new CDtHeaderFooterArea();

                ret.Area = this.Area;
                ret.Left = this.Left.Clone();
                ret.Center = this.Center.Clone();
                ret.Right = this.Right.Clone();
                ret.DrawOption = this.DrawOption;
                ret.IsReverseLeftRightPosition = this.IsReverseLeftRightPosition;
            }
            finally
            {
            }

            return ret;
        }

        /// <summary>
        /// インスタンス生成
        /// </summary>
        /// <param name="i_area">対象エリア(ヘッダ orフッタ)</param>
        /// <returns>指定対象エリアに合ったデフォルト情報のインスタンス</returns>
        public static CDtHeaderFooterArea CreateInstance(DtArea i_area)
        {
            // This stays null, and is returned as null, when the defaults file cannot be opened.
            CDtHeaderFooterArea ret = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null);

                // ヘッダオンリー、フッタオンリー用のインスタンスのスレッドセーフ
                lock (s_lockObject)
                {
                    // Loading happens only while nothing is cached. If opening the file fails, the
                    // field stays null and the next call tries the file again.
                    if (s_defaultSettings == null)
                    {
                        // Builds "<common app data path>\DefaultHeaderFooterArea.xml";
                        // InvariantCulture keeps the formatting independent of the user's locale.
                        string filePath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", CIwAppEnvironment.GetCommonAppDataPath("BinderLib", LocaleType.Neutral), DEFAULT_FILENAME);

                        XmlNode node = CDtXmlSerializer.Open(filePath);

                        if (node != null)
                        {
                            s_defaultSettings = new CDtHeaderFooterArea();
                            // Values are read from the root element's child, so the defaults file
                            // must keep them under HeaderFooterArea. A Version with a higher major
                            // number leaves the cache holding plain constructor values.
                            s_defaultSettings.DeserializeXml(CDtXmlSerializer.GetChild(node, XML_ELEMENTNAME_ROOT));
                        }
                    }

                    if (s_defaultSettings != null)
                    {
                        // A clone is returned so callers can change or dispose their copy without
                        // touching the cached defaults that later calls share.
                        ret = s_defaultSettings.Clone();
                        // The requested area replaces whatever Area the defaults file stored, so
                        // one cached object serves both header and footer requests.
                        ret.Area = i_area;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", ret);
            }

            return ret;
        }
        
        /// <summary>
        /// 資源を解放するアプリケーション定義のタスクを実行します。
        /// </summary>
        public void Dispose()
        {
            string METHOD_NAME = nameof(CDtHeaderFooterArea) + "." + CIwLogger.GetMethodName(nameof(Dispose));

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(METHOD_NAME, null);

                // Releases the positions first; SuppressFinalize then tells the runtime that this
                // object needs no finalization.
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(METHOD_NAME, null);
            }
        }

        /// <summary>
        /// 解放する
        /// </summary>
        /// <remarks>
        /// Dispose(Boolean)メソッドで解放するオブジェクトが、IDisposableを実装しているオブジェクトの場合は、Disposeメソッドの実装でDisposeする
        /// Dispose(Boolean)メソッドは、2つの異なるシナリオで呼び出されます。
        /// 1つ目は、アプリケーションのコードから呼び出すシナリオです。
        ///  このシナリオでは、アプリケーションのコードからDisposeメソッドが直接(あるいは間接的に)呼び出されることで、派生クラスと基底クラスの管理対象オブジェクト及び管理対象外オブジェクトを解放することが出来ます。
        /// 2つ目は、ファイナライザから呼び出すシナリオです。
        ///  このシナリオでは、管理対象オブジェクトが使用する他の管理対象オブジェクト及び、呼び出し先でFinallizeを行うオブジェクトにはアクセスしません。
        /// 管理対象オブジェクトがIDisposableを実装している場合は、Disposeを呼び出します。(参照されているオブジェクトが呼び出し先でDisposeの呼出しを行わない場合)
        /// 管理対象外のリソースを解放します。
        /// ファイナライザ内で、必ず、派生クラスでオーバーライドされた仮想Disposeメソッドに、falseを渡して、直接呼び出してください。派生クラスのコードは実行しない。
        /// </remarks>
        /// <param name="i_disposing">dispose が実行されている場合は true。それ以外の場合は false。</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "解放処理はエラーが発生したとしてもアプリケーション動作に影響を与えない為、全てのExceptionを捕捉する。")]
        protected virtual void Dispose(bool i_disposing)
        {
            string METHOD_NAME = nameof(CDtHeaderFooterArea) + "." + CIwLogger.GetMethodName("Dispose");

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(METHOD_NAME, "Argument1 = {0}", i_disposing);

                // Calls after a completed Dispose(true) do nothing, so each position is disposed
                // only once through this instance.
                if (!m_disposed)
                {
                    // With false nothing is released, and m_disposed stays false.
                    if (i_disposing)
                    {
                        if (this.Left != null)
                        {
                            // Each position is disposed and its property set to null. The null
                            // checks let this run even if a position was already set to null
                            // through its public setter.
                            this.Left.Dispose();
                            this.Left = null;
                        }

                        if (this.Center != null)
                        {
                            this.Center.Dispose();
                            this.Center = null;
                        }

                        if (this.Right != null)
                        {
                            this.Right.Dispose();
                            this.Right = null;
                        }

                        // The instance is marked disposed only after all three positions are
                        // released. If one Dispose throws, the flag stays false and the exception
                        // is logged and rethrown.
                        m_disposed = true;
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(METHOD_NAME, null);
            }
        }
    }
}
