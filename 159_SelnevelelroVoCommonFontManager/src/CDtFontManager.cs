/*
 * Maps installed fonts between the names used on the Win32 side and WPF Typefaces. It keeps one
 * table for the whole process, keyed by en-US ("invariant") family name, and builds it lazily
 * under a lock on the first lookup or Initialize call. To build the table, every system typeface
 * becomes a candidate entry. Each name in the Win32 support list (passed to Initialize or fetched
 * from CDtPDFDocument) is then matched to the candidates and merged into one entry, with
 * "@"-prefixed names and faces when it is a vertical font. Public lookups translate between
 * invariant, localized and Win32 names, build Typefaces with a requested style and weight, report
 * which styles a font allows, and return filtered font lists. A few entry points can answer before
 * the table exists by querying WPF font families directly, and style selectability answers
 * computed that way are cached separately.
 */
using System;
using System.Security.Permissions;
using System.Globalization;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Linq;
using Selnevel.elroVo.Common.FontCache;
using Selnevel.elroVo.Common.PDF;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Selnevel.elroVo.Common.FontManager
{
    /// <summary>
    /// フォントマネージャークラス
    /// </summary>
    public static class CDtFontManager
    {
        //Typefaceインスタンス生成及びFontMatchingListEntryオブジェクト取得のためのFontFamily.FamilyNamesのKeyに指定するロケール名
        private const string INVALIANT_CULTURE_LOCALENAME = "en-US";

        //サポートフォントリスト
        private static CDtFontMachingDictionarys s_fontMachingDictionarys = null;

        //サポートフォントリスト(win32フォント)
        private static IList<string> s_win32SupportFontList = null;

        // マッチングリスト構築ロック
        private static readonly object s_lockOfFontMatchingList = new object();

        /// <summary>
        /// フォントスタイル選択可否情報キャッシュ
        /// </summary>
        private static Dictionary<string, CDtFontStyleSelectable>
            s_fontStyleSelectableCaches = null;

        /// <summary>
        /// フォントスタイル選択可否情報キャッシュ用ロックオブジェクト
        /// </summary>
        private static readonly object s_lockOfFontStyleSelectableCaches = new object();

        /// <summary>
        /// ローカライズフォントマッチングリスト
        /// </summary>
        private static Dictionary<string, CDtFontMatchingData> FontMatchingList
        {
            // Every read goes through initializeFontMachingDictionarys, so the first lookup from
            // any public method builds the whole table by scanning all system typefaces. Later
            // reads only take the lock. Keys are invariant names, except for entries whose
            // invariant name collided, which are keyed by their current-culture name.
            get
            {
                initializeFontMachingDictionarys();
                return s_fontMachingDictionarys.FontMatchingList;
            }
        }

        /// <summary>
        /// ローカライズフォントマッチングリストインデックス
        /// </summary>
        private static Dictionary<string, int> FontMatchingIndexList
        {
            // Maps each entry's current-culture name to the position its entry took in
            // FontMatchingList when added. Entries stored under their current-culture name after a
            // collision have no index here. Reading this also builds the table on first use.
            get
            {
                initializeFontMachingDictionarys();
                return s_fontMachingDictionarys.FontMatchingIndexList;
            }
        }

        /// <summary>
        /// フォントマネージャーの初期化
        /// </summary>
        public static void Initialize()
        {
            try
            {
                // Builds the table from the Win32 support list already set, or, if none was set,
                // from the list fetched from CDtPDFDocument. Once the table exists, further calls
                // do nothing.
                initializeFontMachingDictionarys();
            }
            finally
            {

            }
        }
        /// <summary>
        /// フォントマネージャーの初期化
        /// </summary>
        /// <param name="i_win32SupportFontList">Win32サポートフォント名リスト(Win32のフォント名はGetWin32SupportFontListで取得)</param>
        public static void Initialize(IList<string> i_win32SupportFontList)
        {
            try
            {
                // The argument is checked before any lock is taken, so a null list never touches
                // shared state; it is logged and thrown.
                if (i_win32SupportFontList == null)
                {
                    var ex = new ArgumentNullException("i_win32SupportFontList");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                lock (s_lockOfFontMatchingList)
                {
                    // The list is stored only while the table is unbuilt; if the table already
                    // exists the argument is ignored, because the table is never rebuilt. Storing
                    // it under the lock that guards the build ensures getSupportedFontList reads
                    // it.
                    if (s_fontMachingDictionarys == null)
                    {
                        CDtFontManager.s_win32SupportFontList = i_win32SupportFontList;
                    }
                }
                // Builds the table now; if another thread finished the build after the lock above
                // was released, this call returns without work.
                initializeFontMachingDictionarys();
            }
            finally
            {

            }
        }
        /// <summary>
        /// フォントマネージャーの初期化完了状態判定
        /// </summary>
        /// <returns>
        /// true:初期化済み
        /// false:初期化中
        /// </returns>
        public static bool IsInitialized()
        {
            bool ret = false;
            try
            {
                // Only reads the field, so unlike the lookups this never starts the build. The
                // field is assigned only after the table is fully built, so true means every
                // lookup can be served.
                lock (s_lockOfFontMatchingList)
                {
                    if (s_fontMachingDictionarys != null)
                    {
                        ret = true;
                    }
                    else { }
                }
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// 指定フォント名カルチャの取得
        /// </summary>
        /// <param name="i_cultureType">取得するフォント名カルチャの区分</param>
        /// <returns>フォント名カルチャ</returns>
        public static CultureInfo GetFontNameCulture(DtFontNameCultureTypes i_cultureType)
        {
            // en-US is the starting value, so InvariantCulture and any unrecognised enum value
            // both return en-US rather than CultureInfo.InvariantCulture.
            CultureInfo retCulture = new CultureInfo(INVALIANT_CULTURE_LOCALENAME);
            try
            {
                switch (i_cultureType)
                {
                    case DtFontNameCultureTypes.MatchingCulture:
                        {
                            // The system default locale reported by Win32, independent of the
                            // thread's culture settings. getWin32FontNamePair uses this culture to
                            // pick each font's display name, so the table's current-culture names
                            // follow the system locale.
                            uint lcid = NativeMethods.GetSystemDefaultLCID();
                            retCulture = new CultureInfo((int)lcid);
                        }
                        break;

                    case DtFontNameCultureTypes.CurrentUICulture:
                        retCulture = CultureInfo.CurrentUICulture;
                        break;

                    case DtFontNameCultureTypes.InstalledWin32:
                        // The culture the operating system was installed with, as opposed to the
                        // UI culture of the current thread.
                        retCulture = CultureInfo.InstalledUICulture;
                        break;

                    case DtFontNameCultureTypes.InvariantCulture:
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Failures, such as a CultureInfo that cannot be created for the reported LCID,
                // are logged and rethrown unchanged.
                throw;
            }
            finally
            {

            }
            return retCulture;
        }
        /// <summary>
        /// 現在システムカルチャ環境下でのフォント名取得
        /// </summary>
        /// <param name="i_invariantCultureFontName">インバリアントカルチャのフォント名</param>
        /// <returns>現在カルチャのフォント名</returns>
        public static string GetCurentCultureFontName(string i_invariantCultureFontName)
        {
            string ret = string.Empty;
            try
            {
                if (i_invariantCultureFontName == null)
                {
                    var ex = new ArgumentNullException("i_invariantCultureFontName");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                CDtFontMatchingData data;
                // A key lookup, so it succeeds for invariant names and also for the
                // current-culture names under which collided entries were stored. A localized or
                // Win32 name of an ordinary entry is not a key and leads to the exception below.
                var isExist = FontMatchingList.TryGetValue(i_invariantCultureFontName, out data);
                if (isExist)
                {
                    ret = data.CurrentCultureFontName;
                }
                else
                {
                    // Thrown inside the try, so the catch below logs this exception again through
                    // LogErrorException before rethrowing it.
                    var ex = new CDtInvalidFontException("引数が不正なフォント名です");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally { }
            return ret;
        }
        /// <summary>
        /// インバリアントカルチャのフォント名取得
        /// </summary>
        /// <param name="i_cultureFontName">現在カルチャと一致したフォント名</param>
        /// <returns>インバリアントカルチャのフォント名</returns>
        public static string GetInvariantCultureFontName(string i_cultureFontName)
        {
            string ret = string.Empty;
            try
            {
                if (i_cultureFontName == null)
                {
                    var ex = new ArgumentNullException("i_cultureFontName");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                bool isMatched = false;
                // First pass: compares the current-culture name of each entry in the table's
                // enumeration order, and the first hit wins.
                for (int i = 0; i < FontMatchingList.Values.Count; i++)
                {
                    if (FontMatchingList.Values.ElementAt(i).CurrentCultureFontName == i_cultureFontName)
                    {
                        ret = FontMatchingList.Values.ElementAt(i).InvariantCultureFontName;
                        isMatched = true;
                        break;
                    }
                    else { }
                }
                //フォントファミリー名と一致しない場合はWin32ファミリー名としても一致するか判定
                if (!isMatched)
                {
                    // Second pass, run only when the first found nothing: any culture's Win32
                    // family name of an entry, so an English or localized Win32 name still
                    // resolves to that entry's invariant name.
                    for (int i = 0; i < FontMatchingList.Values.Count; i++)
                    {
                        var entry = FontMatchingList.Values.ElementAt(i);
                        isMatched = entry.Win32FamilyNames.Values.Contains(i_cultureFontName);
                        if (isMatched)
                        {
                            ret = entry.InvariantCultureFontName;
                            break;
                        }
                        else { }
                    }
                }
                else { }
                // This method has no catch, so the exception is logged here once and reaches the
                // caller without passing through LogErrorException.
                if (!isMatched)
                {
                    var ex = new CDtInvalidFontException("引数が不正なフォント名です");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
                else { }
            }
            finally { }
            return ret;
        }
        /// <summary>
        /// インバリアントカルチャフォントか判定
        /// </summary>
        /// <param name="i_fontName">フォント名</param>
        /// <returns>
        /// true:インバリアントカルチャのフォント名、false:それ以外
        /// </returns>
        public static bool IsInvariantCultureFontName(string i_fontName)
        {
            bool ret = false;
            try
            {
                if (i_fontName == null)
                {
                    var ex = new ArgumentNullException("i_fontName");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // True only for an exact, case-sensitive key. That includes a collided entry's
                // current-culture name, but not the localized names of ordinary entries. An empty
                // string is allowed and simply not found.
                ret = FontMatchingList.ContainsKey(i_fontName);
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// 指定フォント名のTypefaceインスタンスを生成
        /// </summary>
        /// <param name="i_invariantCultureFontName">インバリアントカルチャのフォント名</param>
        /// <param name="i_italic">取得するTypefaceのスタイルをItalicにするか</param>
        /// <param name="i_bold">取得するTypefaceのウェイトをBoldにするか</param>
        /// <returns>フォント名に対応するTypefaceインスタンス</returns>
        /// <exception cref="ArgumentNullException">i_invatiantCultureFontNameがnull</exception>
        /// <exception cref="CDtInvalidFontException">i_invatiantCultureFontNameが正しくない場合（Win32フォント名が渡された場合も含める）</exception>
        public static Typeface GetTypeface(string i_invariantCultureFontName, bool i_italic, bool i_bold)
        {
            Typeface ret = null;
            try
            {
                if (i_invariantCultureFontName == null)
                {
                    var ex = new ArgumentNullException("i_invariantCultureFontName");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                //通常のフォントマッチングリストを利用できるか判定
                CDtFontMatchingData data = null;
                // First tries the name as a key. For a vertical name such as "@A" whose vertical
                // entry exists, this hit returns that entry's typeface directly.
                var isExist = FontMatchingList.TryGetValue(i_invariantCultureFontName, out data);
                if (isExist)
                {
                    //System.Windows.Media.Typeface作成
                    ret = data.GetTypeface(i_italic, i_bold);
                }
                else
                {
                    // "@"付きFontNameからの取得に失敗したときは"@"なしFontNameからの取得を試みる。

                    var changedFontName = ConvertInvariantCultureFontNameForOnlyFontCache(i_invariantCultureFontName);
                    // The converted name has any leading "@" removed and is replaced by the font's
                    // en-US Win32 family name when one exists. A vertical name with no vertical
                    // entry therefore falls back to the horizontal entry. When no en-US name
                    // exists the original string comes back, and this second lookup misses like
                    // the first.
                    isExist = FontMatchingList.TryGetValue(changedFontName, out data);
                    if (isExist)
                    {
                        //System.Windows.Media.Typeface作成
                        ret = data.GetTypeface(i_italic, i_bold);
                    }
                }
                // isExist holds the result of whichever lookup ran last, so false here means both
                // the direct and the converted lookup missed.
                if (!isExist)
                {
                    //マッチングリストに指定フォント名が存在しない場合は例外へ
                    throw new CDtInvalidFontException("引数が不正なフォント名です");
                }
            }
            catch (CDtInvalidFontException)
            {
                // Invalid-name exceptions are rethrown without logging. Other failures, including
                // the ArgumentNullException above, are logged by the general handler.
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// 指定フォント名のTypefaceインスタンスを生成
        /// </summary>
        /// <param name="i_invariantCultureFontName">インバリアントカルチャのフォント名</param>
        /// <param name="i_fontStyle">取得するTypefaceのスタイル</param>
        /// <param name="i_fontWeight">取得するTypefaceのウェイト</param>
        /// <returns>フォント名に対応するTypefaceインスタンス</returns>
        /// <exception cref="ArgumentNullException">i_invatiantCultureFontNameがnull</exception>
        /// <exception cref="CDtInvalidFontException">i_invatiantCultureFontNameが正しくない場合（Win32フォント名が渡された場合も含める）</exception>
        public static Typeface GetTypeface(string i_invariantCultureFontName, FontStyle i_fontStyle, FontWeight i_fontWeight)
        {
            Typeface ret = null;
            try
            {
                if (i_invariantCultureFontName == null)
                {
                    var ex = new ArgumentNullException("i_invariantCultureFontName");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                //通常のフォントマッチングリストを利用できるか判定
                CDtFontMatchingData data = null;
                // Same two-step lookup as the bool overload. The style and weight reach the entry
                // unchanged, and how an unavailable combination is handled is decided by
                // CDtFontMatchingData.GetTypeface.
                var isExist = FontMatchingList.TryGetValue(i_invariantCultureFontName, out data);
                if (isExist)
                {
                    //System.Windows.Media.Typeface作成
                    ret = data.GetTypeface(i_fontStyle, i_fontWeight);
                }
                else
                {
                    // "@"付きFontNameからの取得に失敗したときは"@"なしFontNameからの取得を試みる。

                    var changedFontName = ConvertInvariantCultureFontNameForOnlyFontCache(i_invariantCultureFontName);
                    isExist = FontMatchingList.TryGetValue(changedFontName, out data);
                    if (isExist)
                    {
                        //System.Windows.Media.Typeface作成
                        ret = data.GetTypeface(i_fontStyle, i_fontWeight);
                    }
                }
                if (!isExist)
                {
                    //マッチングリストに指定フォント名が存在しない場合は例外へ
                    throw new CDtInvalidFontException("引数が不正なフォント名です");
                }
            }
            catch (CDtInvalidFontException)
            {
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// 指定フォント名のTypefaceインスタンスを生成
        /// </summary>
        /// <param name="i_invariantCultureFontName">インバリアントカルチャのフォント名</param>
        /// <param name="i_italic">取得するTypefaceのスタイルをItalicにするか</param>
        /// <param name="i_bold">取得するTypefaceのウェイトをBoldにするか</param>
        /// <param name="i_fontListAction">マッチングリスト未初期化時の動作</param>
        /// <returns>フォント名に対応するTypefaceインスタンス</returns>
        /// <exception cref="ArgumentNullException">i_invatiantCultureFontNameがnull</exception>
        /// <exception cref="CDtInvalidFontException">i_invatiantCultureFontNameが正しくない場合（Win32フォント名が渡された場合も含める）</exception>
        public static Typeface GetTypeface(string i_invariantCultureFontName, bool i_italic, bool i_bold,
            DtFontMatchingListAction i_fontListAction)
        {
            Typeface ret = null;
            try
            {
                // When the table exists, or the caller allows building it, this uses the normal
                // lookup, which may build the table first. NoInitialize without a table derives
                // the typeface from the installed fonts instead. Any other action value leaves the
                // result null.
                if (CDtFontManager.IsInitialized() ||
                    i_fontListAction == DtFontMatchingListAction.Initialize)
                {
                    ret = CDtFontManager.GetTypeface(i_invariantCultureFontName, i_italic, i_bold);
                }
                else if (i_fontListAction == DtFontMatchingListAction.NoInitialize)
                {
                    ret = getTypefaceWithoutMatchingList(i_invariantCultureFontName, i_italic, i_bold);
                }
                else { }
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// フォント名から、スタイル選択可否を取得する
        /// </summary>
        /// <param name="i_fontName">フォント名</param>
        /// <returns>CDtFontStyleSelectableクラスのインスタンス</returns>
        public static CDtFontStyleSelectable GetFontStyleSelectable(string i_fontName)
        {
            CDtFontStyleSelectable ret = null;
            try
            {
                if (i_fontName == null)
                {
                    var ex = new ArgumentNullException("i_fontName");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // Default result. On the initialized path its two flags are filled in; on the
                // other path it is replaced by a cached or freshly computed instance.
                ret = new CDtFontStyleSelectable();
                // With the table built, the answer comes from the entry's flags and is not cached.
                // An unknown name yields false for both flags instead of an exception, after being
                // logged by the callee and again here.
                if (CDtFontManager.IsInitialized())
                {
                    try
                    {
                        ret.ItalicSelectable = CDtFontManager.IsItalicSelectable(i_fontName);
                        ret.BoldSelectable = CDtFontManager.IsBoldSelectable(i_fontName);
                    }
                    catch (CDtInvalidFontException ex)
                    {
                        CDtDefines.LOGGER.LogErrorException(ex);
                        ret.ItalicSelectable = false;
                        ret.BoldSelectable = false;
                    }
                }
                else
                {
                    bool isCached = false;
                    CDtFontStyleSelectable cached = null;
                    // The cache is created on first use and read under its own lock. The analysis
                    // below runs outside the lock, so two threads asking for the same new name may
                    // both compute it, and the later store wins.
                    lock (s_lockOfFontStyleSelectableCaches)
                    {
                        if (s_fontStyleSelectableCaches == null)
                        {
                            s_fontStyleSelectableCaches = new Dictionary<string, CDtFontStyleSelectable>();
                        }
                        else { }

                        // The key is the name exactly as passed, including any "@". So "@A" and
                        // "A" are cached separately even though both are analysed as "A".
                        isCached = s_fontStyleSelectableCaches.TryGetValue(i_fontName, out cached);
                    }

                    if (isCached)
                    {
                        // The cached instance itself is returned, so every caller asking for that
                        // name shares one object.
                        ret = cached;
                    }
                    else
                    {
                        //縦書きフォントの「@」を除いたフォント名で検索する
                        string retSearchFontName = i_fontName;
                        // getTargetTypeface opens a FontFamily with this name and compares it with
                        // Win32 family names, so the vertical marker is removed first.
                        if (retSearchFontName.StartsWith("@", StringComparison.Ordinal))
                        {
                            retSearchFontName = retSearchFontName.Substring(1);
                        }
                        else { }

                        // Collects installed faces whose Win32 family names match the search name.
                        // An empty result leaves both flags false.
                        IList<Typeface> typefaces = getTargetTypeface(retSearchFontName);

                        if (typefaces.Count != 0)
                        {
                            //typefacesを解析して各ウエイトを分析する
                            var weightsPatarn = CDtUtility.GetFontWeightPatarn(typefaces);
                            // The found faces' weights are grouped into normal, italic and oblique
                            // sets. GetFontStyle receives false when there are no upright weights
                            // and true otherwise, and the style it returns selects how the flags
                            // are judged.
                            FontStyle style = FontStyles.Normal;

                            if (weightsPatarn.NormalWeights.Count == 0)
                            {
                                style = CDtFontMatchingData.GetFontStyle(
                                    false,
                                    weightsPatarn.NormalWeights,
                                    weightsPatarn.ItalicWeights,
                                    weightsPatarn.ObliqueWeights);
                            }
                            else
                            {
                                style = CDtFontMatchingData.GetFontStyle(
                                    true,
                                    weightsPatarn.NormalWeights,
                                    weightsPatarn.ItalicWeights,
                                    weightsPatarn.ObliqueWeights);
                            }

                            // The chosen style and the weight groups decide both flags; this
                            // replaces the default instance created above.
                            ret = CDtUtility.GetFontStyleSelectable(style, weightsPatarn);
                        }
                        else
                        {
                            ret.ItalicSelectable = false;
                            ret.BoldSelectable = false;
                        }

                        lock (s_lockOfFontStyleSelectableCaches)
                        {
                            // The result is stored even when both flags are false, so an unknown
                            // font is analysed only once. initializeFontMachingDictionarys clears
                            // these entries when the table is built.
                            s_fontStyleSelectableCaches[i_fontName] = ret;
                        }
                    }
                }
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// 指定フォント名のTypefaceインスタンスのスタイルにイタリック指定可能か判定
        /// </summary>
        /// <param name="i_invariantCultureFontName">インバリアントカルチャのフォント名</param>
        /// <returns>true:指定可能、false:指定不可能</returns>
        /// <exception cref="ArgumentNullException">i_invatiantCultureFontNameがnull</exception>
        /// <exception cref="CDtInvalidFontException">i_invatiantCultureFontNameが正しくない場合</exception>
        public static Boolean IsItalicSelectable(string i_invariantCultureFontName)
        {
            bool ret = false;
            try
            {
                if (i_invariantCultureFontName == null)
                {
                    var ex = new ArgumentNullException("i_invariantCultureFontName");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                CDtFontMatchingData data = null;
                // Same lookup order as GetTypeface: the exact key first, then the en-US Win32 name
                // with any "@" removed.
                bool isExist = FontMatchingList.TryGetValue(i_invariantCultureFontName, out data);
                if (isExist)
                {
                    ret = data.IsItalicSelectable;
                }
                else
                {
                    // "@"付きFontNameからの取得に失敗したときは"@"なしFontNameからの取得を試みる。

                    var changedFontName = ConvertInvariantCultureFontNameForOnlyFontCache(i_invariantCultureFontName);
                    isExist = FontMatchingList.TryGetValue(changedFontName, out data);
                    if (isExist)
                    {
                        ret = data.IsItalicSelectable;
                    }
                }
                // Unlike GetTypeface, this invalid-name exception is logged here and then logged
                // again by the general handler below.
                if (!isExist)
                {
                    //マッチングリストに指定フォント名が存在しない場合は例外へ
                    var ex = new CDtInvalidFontException("引数が不正なフォント名です");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// 指定フォント名のTypefaceインスタンスのウェイトにボールド指定可能か判定
        /// </summary>
        /// <param name="i_invariantCultureFontName">インバリアントカルチャのフォント名</param>
        /// <returns>true:指定可能、false:指定不可能</returns>
        /// <exception cref="ArgumentNullException">i_invatiantCultureFontNameがnull</exception>
        /// <exception cref="CDtInvalidFontException">i_invatiantCultureFontNameが正しくない場合</exception>
        public static Boolean IsBoldSelectable(string i_invariantCultureFontName)
        {
            bool ret = false;
            try
            {
                if (i_invariantCultureFontName == null)
                {
                    var ex = new ArgumentNullException("i_invariantCultureFontName");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                CDtFontMatchingData data = null;
                // Mirrors IsItalicSelectable, reading the bold flag of the same entry.
                var isExist = FontMatchingList.TryGetValue(i_invariantCultureFontName, out data);
                if (isExist)
                {
                    ret = data.IsBoldSelectable;
                }
                else
                {
                    // "@"付きFontNameからの取得に失敗したときは"@"なしFontNameからの取得を試みる。

                    var changedFontName = ConvertInvariantCultureFontNameForOnlyFontCache(i_invariantCultureFontName);
                    isExist = FontMatchingList.TryGetValue(changedFontName, out data);
                    if (isExist)
                    {
                        ret = data.IsBoldSelectable;
                    }
                }
                if (!isExist)
                {
                    //マッチングリストに指定フォント名が存在しない場合は例外へ
                    var ex = new CDtInvalidFontException("引数が不正なフォント名です");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// 指定したTypefaceが斜体か判定
        /// </summary>
        /// <param name="i_typeface">判定対象のTypeface</param>
        /// <param name="i_style">判定したいスタイル</param>
        /// <returns>true:斜体、false:斜体ではない</returns>
        /// <exception cref="ArgumentNullException">i_typefaceがnull</exception>
        /// <exception cref="CDtInvalidFontException">i_typefaceからフォント名が取得できなかった場合</exception>
        public static Boolean IsItalic(Typeface i_typeface, FontStyle i_style)
        {
            bool ret = false;
            try
            {
                if (i_typeface == null)
                {
                    var ex = new ArgumentNullException("i_typeface");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // Finds the entry by typeface. When none matches, GetMatchingData throws
                // CDtInvalidFontException, which passes straight to the caller.
                CDtFontMatchingData matchingData = GetMatchingData(i_typeface);
                if (matchingData != null)
                {
                    // The entry decides whether the requested style counts as italic for this
                    // font.
                    ret = matchingData.IsItalic(i_style);
                }
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// 指定したTypefaceがボールドか判定
        /// </summary>
        /// <param name="i_typeface">判定対象のTypeface</param>
        /// <param name="i_weight">判定したいウェイト</param>
        /// <returns>true:ボールド、false:ボールドではない</returns>
        /// <exception cref="ArgumentNullException">i_typefaceがnull</exception>
        /// <exception cref="CDtInvalidFontException">i_typefaceからフォント名が取得できなかった場合</exception>
        public static Boolean IsBold(Typeface i_typeface, FontWeight i_weight)
        {
            bool ret = false;
            try
            {
                if (i_typeface == null)
                {
                    var ex = new ArgumentNullException("i_typeface");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                CDtFontMatchingData matchingData = GetMatchingData(i_typeface);
                if (matchingData != null)
                {
                    // The entry judges the requested weight together with the typeface's own
                    // style, not a style chosen by the caller.
                    ret = matchingData.IsBold(i_typeface.Style, i_weight);
                }
            }
            finally
            {

            }
            return ret;
        }



        /// <summary>
        /// 指定したフォント名のInvariantCultureFontNameがマッチングリスト内で重複しているか判定する
        /// </summary>
        /// <param name="i_invariantFontName">判定するフォント名</param>
        /// <returns>指定したフォント名のInvariantCultureFontNameがマッチングリスト内で重複しているか(重複していたらtrue)</returns>
        public static Boolean CheckInvariantCultureFontNameCollision(string i_invariantFontName)
        {
            bool ret = false;
            try
            {
                if (i_invariantFontName == null)
                {
                    var ex = new ArgumentNullException("i_invariantFontName");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                //マッチングデータを取得
                IEnumerable<CDtFontMatchingData> data = from v in FontMatchingList.Values
                                                        where v.InvariantCultureFontName.Equals(i_invariantFontName)
                                                        select v;

                if (data != null)
                {
                    // Counts entries whose stored invariant name equals the argument exactly
                    // (case-sensitive), not keys. After a collision the later entry is keyed by
                    // its current-culture name but keeps the shared invariant name. Example: fonts
                    // with en-US name "X" and localized names "A" and "B" give a count of 2 for
                    // "X", so the result is true. A count of 1 gives false, and 0 throws.
                    int count = data.Count();

                    if (1 < count)
                    {
                        ret = true;
                    }
                    else if (count <= 0)
                    {
                        //見つからない場合は例外へ
                        throw new CDtInvalidFontException("not found matched data");
                    }
                    else { }
                }
                else { }
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// 指定フォント名のマッチングデータを取得
        /// </summary>
        /// <param name="i_cultureFontName">現在カルチャで表示上のフォント名</param>
        /// <returns>
        /// 指定フォント名のマッチングデータ
        /// </returns>
        /// <exception cref="CDtInvalidFontException">マッチングデータが見つからない場合</exception>
        public static CDtFontMatchingData GetMatchingData(string i_cultureFontName)
        {
            CDtFontMatchingData ret = null;
            try
            {
                // An empty name is rejected with ArgumentNullException just like null.
                if (string.IsNullOrEmpty(i_cultureFontName))
                {
                    ArgumentNullException argEx = new ArgumentNullException("i_cultureFontName");
                    CDtDefines.LOGGER.LogError("{0}", argEx.Message);
                    throw argEx;
                }

                // Three lookups run in order and the first hit wins: the key (invariant name, or
                // current-culture name after a collision), then the current-culture index, then
                // any culture's Win32 family name.
                bool isMatched = FontMatchingList.TryGetValue(i_cultureFontName, out ret);
                if (!isMatched)
                {
                    int idx = -1;
                    bool isIndexable = FontMatchingIndexList.TryGetValue(i_cultureFontName, out idx);
                    if (isIndexable)
                    {
                        // The stored index is the entry's position when it was added, so this
                        // relies on the values enumerating in insertion order. The table is only
                        // written during the build and only by adding.
                        CDtFontMatchingData data = FontMatchingList.Values.ElementAt(idx);
                        ret = data;
                    }
                    else
                    {
                        //フォントファミリー名と一致しない場合はWin32ファミリー名としても一致するか判定
                        for (int i = 0; i < FontMatchingList.Values.Count; i++)
                        {
                            // Vertical entries carry "@" on their Win32 names, so only
                            // "@"-prefixed names reach vertical entries in this pass.
                            CDtFontMatchingData data = FontMatchingList.Values.ElementAt(i);
                            isMatched = data.Win32FamilyNames.Values.Contains(i_cultureFontName);
                            if (isMatched)
                            {
                                ret = data;
                                break;
                            }
                            else { }
                        }
                    }
                }
                else { }

                if (ret == null)
                {
                    //マッチングリストに指定フォント名が存在しない場合は例外へ
                    throw new CDtInvalidFontException("not found matched data");
                }
                else { }
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// 指定フォント名のマッチングデータを取得
        /// </summary>
        /// <param name="i_typeface">Typefaceインスタンス</param>
        /// <returns>
        /// 指定フォント名のマッチングデータ
        /// </returns>
        /// <exception cref="ArgumentNullException">引数がnull</exception>
        public static CDtFontMatchingData GetMatchingData(Typeface i_typeface)
        {
            CDtFontMatchingData ret = null;
            try
            {
                if (i_typeface == null)
                {
                    ArgumentNullException argEx = new ArgumentNullException("i_typeface");
                    CDtDefines.LOGGER.LogError("{0}", argEx.Message);
                    throw argEx;
                }
                else
                {
                    // First tries typeface equality against each entry's face list, taking the
                    // first entry in enumeration order.
                    IEnumerable<CDtFontMatchingData> dataCollection = from fontData in FontMatchingList.Values
                                                                      where fontData.Typefaces.Contains(i_typeface)
                                                                      select fontData;

                    ret = dataCollection.FirstOrDefault();

                    if (ret == null)
                    {
                        //TypeFaceからWin32ファミリー名を取得してマッチングデータを探す

                        IDictionary<CultureInfo, string> dicWin32FontNames = CDtFontCache.GetWin32FamilyNames(i_typeface);
                        // Fallback when no entry holds an equal face. The typeface's Win32 family
                        // names are fetched, and the first one in dictionary order is looked up by
                        // name.
                        if (dicWin32FontNames != null && 0 < dicWin32FontNames.Count)
                        {
                            //先頭のWin32ファミリー名を取得
                            string wpfFontName = dicWin32FontNames.Values.ElementAt(0);
                            if (!string.IsNullOrEmpty(wpfFontName))
                            {
                                //マッチングテーブルからWin32ファミリー名に合致するデータを取得
                                ret = GetMatchingData(wpfFontName);
                                // GetMatchingData(string) throws CDtInvalidFontException for an
                                // unknown name, so that case leaves this method directly rather
                                // than reaching the null handling here.
                                if (ret != null)
                                {
                                    bool isMatched = false;
                                    // A name match alone is not enough: the entry must also hold a
                                    // face with the same style, weight and stretch, or the result
                                    // is discarded. Example: a bold typeface whose family entry
                                    // holds only regular faces ends in the not-found exception.
                                    foreach (Typeface face in ret.Typefaces)
                                    {
                                        if (face.Style == i_typeface.Style
                                            && face.Weight == i_typeface.Weight
                                            && face.Stretch == i_typeface.Stretch)
                                        {
                                            isMatched = true;
                                            break;
                                        }
                                        else { }
                                    }

                                    if (!isMatched)
                                    {
                                        ret = null;
                                    }
                                    else { }
                                }
                                else { }
                            }
                            else { }
                        }
                        else { }
                    }
                    else { }

                    if (ret == null)
                    {
                        //マッチングリストに一致する情報がない場合は例外へ
                        throw new CDtInvalidFontException("not found matched data");
                    }
                    else { }
                }
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// マッチングフォントリスト取得
        /// </summary>
        /// <returns>マッチングフォントリスト</returns>
        public static ReadOnlyCollection<CDtFontMatchingData> GetMachingFontList()
        {
            ReadOnlyCollection<CDtFontMatchingData> ret = null;
            try
            {
                // Defaults: horizontal fonts only, dropping entries without a real en-US name and
                // entries whose invariant name collided with another.
                ret = GetMachingFontList(
                    DtFontExclusions.CulturedNameAsInvariant |
                    DtFontExclusions.InvariantNamesCollision);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// マッチングフォントリスト取得
        /// </summary>
        /// <param name="i_exclusions">除外ルール</param>
        /// <returns>マッチングフォントリスト</returns>
        public static ReadOnlyCollection<CDtFontMatchingData> GetMachingFontList(DtFontExclusions i_exclusions)
        {
            ReadOnlyCollection<CDtFontMatchingData> ret = null;
            try
            {
                // Horizontal fonts only, combined with the caller's exclusion rules.
                ret = GetMachingFontList(DtFontDirections.Horizontal, i_exclusions);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// マッチングフォントリスト取得
        /// </summary>
        /// <param name="i_fontDirections">フォント方向</param>
        /// <param name="i_exclusions">除外ルール</param>
        /// <returns>マッチングフォントリスト</returns>
        public static ReadOnlyCollection<CDtFontMatchingData> GetMachingFontList(
            DtFontDirections i_fontDirections, DtFontExclusions i_exclusions)
        {
            ReadOnlyCollection<CDtFontMatchingData> ret = null;
            try
            {
                // None is rejected. A value that lacks both the Horizontal and Vertical flags
                // would pass both direction filters below and yield an empty list.
                if (i_fontDirections == DtFontDirections.None)
                {
                    throw new ArgumentException("i_fontDirections==None", "i_fontDirections");
                }
                else { }

                //全フォント
                IEnumerable<CDtFontMatchingData> allFonts = from fontData in FontMatchingList.Values
                               orderby fontData 
                               select fontData;

                //横方向を除外する（すなわち、縦フォントのみ選択）
                if (!i_fontDirections.HasFlag(DtFontDirections.Horizontal))
                {
                    // Without the Horizontal flag only vertical entries remain; with both flags
                    // neither filter applies. The filters compose lazily on the query, which is
                    // sorted by the default comparer of CDtFontMatchingData and runs once, in
                    // ToList.
                    allFonts = from x in allFonts where x.IsVerticalFont select x;
                }
                else { }

                //縦方向を除外する（すなわち、横フォントのみ選択）
                if (!i_fontDirections.HasFlag(DtFontDirections.Vertical))
                {
                    allFonts = from x in allFonts where !x.IsVerticalFont select x;
                }
                else { }

                //インバリアント名を持たないフォントを除外する。
                if (i_exclusions.HasFlag(DtFontExclusions.CulturedNameAsInvariant))
                {
                    // Drops entries whose invariant name is only a copy of the display name,
                    // because the font reported no en-US Win32 name.
                    allFonts = from x in allFonts where x.HasInvariantName select x;
                }
                else { }

                //特定できない名前のフォントの除外
                //・複数フォントの名前に重複している
                if (i_exclusions.HasFlag(DtFontExclusions.InvariantNamesCollision))
                {
                    // Drops entries that were re-keyed by current-culture name after their
                    // invariant name collided; the entry added first under that name stays.
                    allFonts = from x in allFonts where x.HasIdentifiedName select x;
                }
                else { }

                //縦書きゴシック体フォントの除外
                if (i_exclusions.HasFlag(DtFontExclusions.ExcludesVerticalGothic))
                {
                    // Drops only vertical entries whose invariant or current-culture name contains
                    // a gothic marker; horizontal gothic fonts are kept.
                    allFonts = from x in allFonts where !(x.IsVerticalFont && isGothicFont(x)) select x;
                }
                else { }

                // ToList runs the query once and copies the results into a new list. The returned
                // collection is a snapshot holding the same entry objects as the table.
                ret = new ReadOnlyCollection<CDtFontMatchingData>(allFonts.ToList());
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {

            }
            return ret;
        }

        /// <summary>
        /// 指定フォント名カルチャでの表示フォント名を取得する
        /// </summary>
        /// <param name="i_fontName">フォント名</param>
        /// <param name="i_culture">文化圏情報</param>
        /// <returns>指定フォント名カルチャ表示フォント名(文化圏情報から該当情報を取得できない場合は元のフォント名を返却)</returns>
        public static string GetSpecifiedCultureFontName(string i_fontName, System.Globalization.CultureInfo i_culture)
        {
            // Starts as the input, so a lookup miss returns the name unchanged.
            string ret = i_fontName;
            try
            {
                if (string.IsNullOrEmpty(i_fontName))
                {
                    ArgumentNullException argEx = new ArgumentNullException("i_fontName");
                    CDtDefines.LOGGER.LogError("{0}", argEx.Message);
                    throw argEx;
                }
                else { }

                try
                {
                    // Uses the three-step name search, so invariant, current-culture and Win32
                    // names all resolve. Only the not-found exception is swallowed; other errors
                    // propagate.
                    CDtFontMatchingData fontMatchingData = GetMatchingData(i_fontName);
                    if (fontMatchingData != null)
                    {
                        // What GetFontName returns for a culture the entry has no name for is
                        // decided by CDtFontMatchingData.
                        ret = fontMatchingData.GetFontName(i_culture);
                    }
                }
                catch (CDtInvalidFontException)
                {
                    //見つからないときは元のフォント名を返却
                }
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// インバリアントカルチャのフォント名に変換
        /// </summary>
        /// <param name="i_cultureFontName">現在カルチャと一致したフォント名</param>
        /// <returns>インバリアントカルチャのフォント名</returns>
        public static string ConvertInvariantCultureFontName(string i_cultureFontName)
        {
            string ret = i_cultureFontName;
            try
            {
                // Null, empty, and names that are already keys are returned as they are; only
                // other names are translated. A collided entry's current-culture name is a key, so
                // it is returned unchanged too.
                if (!string.IsNullOrEmpty(i_cultureFontName) && !IsInvariantCultureFontName(i_cultureFontName))
                {
                    //文字列がnullじゃなく、まだインバリアントカルチャのフォント名じゃないときは変換を試行する
                    try
                    {
                        // Tries current-culture names, then Win32 family names. On a miss the
                        // original string is kept.
                        ret = GetInvariantCultureFontName(i_cultureFontName);
                    }
                    catch (CDtInvalidFontException)
                    {
                        //見つからないときは入ってた文字列で返却
                    }
                }
            }
            finally { }
            return ret;
        }
        /// <summary>
        /// インバリアントカルチャの情報が不明なフォントに対して、FontCacheでの取得が可能となるフォント名に変換
        /// </summary>
        /// <param name="i_cultureFontName">カルチャフォント名</param>
        /// <returns>フォント名</returns>
        public static string ConvertInvariantCultureFontNameForOnlyFontCache(string i_cultureFontName)
        {
            // Works without the matching table, so calling it never triggers the build.
            string ret = i_cultureFontName;
            try
            {
                if (!string.IsNullOrEmpty(i_cultureFontName))
                {
                    string temp = string.Empty;
                    // Example: "@A" becomes "A", and if that face reports an en-US Win32 name "B"
                    // the result is "B", without the "@".
                    if (i_cultureFontName.StartsWith("@", StringComparison.Ordinal))
                    {
                        //縦書きフォントは「@」を除いたフォント名にする
                        temp = i_cultureFontName.Substring(1);
                    }
                    else
                    {
                        temp = i_cultureFontName;
                    }

                    //typeface生成、及び、Win32ファミリー名を取得
                    Typeface tempTypeface = new Typeface(temp);
                    IDictionary<CultureInfo, string> dicTemp = CDtFontCache.GetWin32FamilyNames(tempTypeface);

                    //en-USのWin32ファミリー名があるか判定
                    CultureInfo viInfo = new CultureInfo(INVALIANT_CULTURE_LOCALENAME);
                    string retValue;
                    // CultureInfo equality compares the culture, so a newly created en-US instance
                    // finds the key. Without an en-US entry the error is logged and the input is
                    // returned, still carrying any "@".
                    if (dicTemp.TryGetValue(viInfo, out retValue))
                    {
                        //あったらそれに置き換え
                        ret = retValue;
                    }
                    else
                    {
                        CDtDefines.LOGGER.LogError("ConvertInvariantCultureFontNameForOnlyFontCache:Invalid FontName");
                    }
                }
            }
            finally { }
            return ret;
        }

        /// <summary>
        /// サポートフォントリスト作成
        /// </summary>
        /// <returns>マッチングフォントリスト</returns>
        private static CDtFontMachingDictionarys getFontMachingDictionarys()
        {
            CDtFontMachingDictionarys ret = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtFontManager." + MethodBase.GetCurrentMethod().Name, null);
                // Both dictionaries are filled from scratch. The result is published by
                // initializeFontMachingDictionarys only after this returns, so no reader sees a
                // half-filled table.
                ret = new CDtFontMachingDictionarys();
                ret.FontMatchingList = new Dictionary<string, CDtFontMatchingData>();
                ret.FontMatchingIndexList = new Dictionary<string, int>();
                List<CDtFontMatchingData> supportedFontList = getSupportedFontList();
                foreach (var supportedFont in supportedFontList)
                {
                    try
                    {
                        // Keyed by invariant name. The index entry records the position just taken
                        // (Count - 1). A duplicate current-culture name only logs a warning and
                        // leaves the earlier index in place.
                        ret.FontMatchingList.Add(supportedFont.InvariantCultureFontName, supportedFont);
                        try
                        {
                            ret.FontMatchingIndexList.Add(
                                supportedFont.CurrentCultureFontName, ret.FontMatchingList.Count - 1);
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.LOGGER.LogWarning("【CurrentCultureFontName】{0}, 【Exception】{1}",
                                supportedFont.CurrentCultureFontName, ex);
                        }
                    }
                    catch (ArgumentException)
                    {
                        //登録されているInvariantCultureFontNameと重複した場合はCurrentCultureFontNameを使用	
                        if (supportedFont.InvariantCultureFontName != supportedFont.CurrentCultureFontName)
                        {
                            // On a duplicate invariant key, the later entry is marked as not
                            // uniquely identified and stored under its current-culture name, with
                            // no index entry. Example: invariant "X" with localized names "A" then
                            // "B" ends up keyed "X" and "B". If the two names are equal the entry
                            // is left out silently; if the current-culture key is also taken it is
                            // left out with a warning.
                            try
                            {
                                supportedFont.HasIdentifiedName = false;
                                ret.FontMatchingList.Add(supportedFont.CurrentCultureFontName, supportedFont);
                            }
                            catch (Exception ex)
                            {
                                CDtDefines.LOGGER.LogWarning("【CurrentCultureFontName】{0}, 【Exception】{1}",
                                    supportedFont.CurrentCultureFontName, ex);
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        // Any other failure for one font is logged and that font is skipped, so
                        // the build carries on.
                        CDtDefines.LOGGER.LogWarning("【InvariantName】{0}, 【Exception】{1}",
                            supportedFont.InvariantCultureFontName, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Failures outside the per-font handling, such as from getSupportedFontList, abort
                // the build. The field then stays null, and the next lookup starts the build
                // again.
                throw;
            }
            finally
            {
                // The end log runs even when the build fails, reporting whatever result object
                // existed at that point.
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtFontManager." + MethodBase.GetCurrentMethod().Name, "return={0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 全サポートフォント取得
        /// </summary>
        /// <returns></returns>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        private static List<CDtFontMatchingData> getSupportedFontList()
        {
            List<CDtFontMatchingData> ret = new List<CDtFontMatchingData>();
            try
            {
                // Candidates come from every system typeface first; the Win32 support list is then
                // matched against them.
                IList<CDtFontMatchingData> wpfDatas = getWin32ToWpfFontMatchingList();
                if (s_win32SupportFontList == null)
                {
                    // Fetched only when Initialize supplied no list, and kept in the field
                    // afterwards.
                    s_win32SupportFontList = getWin32SupportFontList();
                }

                for (int i = 0; i < s_win32SupportFontList.Count; i++)
                {
                    try
                    {
                        string tempFontName = s_win32SupportFontList[i];

                        // A leading "@" marks a vertical font. Matching uses the name without it,
                        // and the vertical entry is rebuilt from the horizontal candidates.
                        bool isVertical = tempFontName.StartsWith("@", StringComparison.Ordinal);
                        if (isVertical)
                        {
                            tempFontName = tempFontName.Substring(1);
                        }
                        else { }

                        // Matching falls through three ordinal, case-sensitive steps: the
                        // candidate's current-culture name, then its invariant name, then any of
                        // its Win32 family names. There is one candidate per system typeface, so a
                        // family with several faces matches several candidates at once.
                        IEnumerable<CDtFontMatchingData> dataCollection =
                            from wpfFont in wpfDatas where wpfFont.CurrentCultureFontName.Equals(tempFontName) select wpfFont;

                        List<CDtFontMatchingData> dataList = new List<CDtFontMatchingData>();
                        if (dataCollection != null)
                        {
                            dataList = dataCollection.ToList();
                        }

                        //見つからなかった場合はInvariant名から探してみる
                        if (dataCollection == null || dataList.Count() == 0)
                        {
                            dataCollection =
                                from wpfFont in wpfDatas where wpfFont.InvariantCultureFontName.Equals(tempFontName) select wpfFont;

                            if (dataCollection != null)
                            {
                                dataList = dataCollection.ToList();
                            }
                        }
                        else { }

                        //それでも見つからない場合は各Win32ファミリー名で見つかるか判定
                        if (dataCollection == null || dataList.Count() == 0)
                        {
                            dataCollection =
                                from wpfFont in wpfDatas where wpfFont.Win32FamilyNames.Values.Contains(tempFontName) select wpfFont;

                            if (dataCollection != null)
                            {
                                dataList = dataCollection.ToList();
                            }
                        }
                        else { }

                        if (dataCollection != null && dataList.Count() > 0)
                        {
                            // A clone of the first match supplies the names and flags of the
                            // merged entry. Its face list is then replaced by the faces of all
                            // matches.
                            var retData = dataList.First().Clone() as CDtFontMatchingData;

                            List<Typeface> typeface = new List<Typeface>();
                            foreach (var data in dataList)
                            {
                                foreach (var face in data.Typefaces)
                                {
                                    FontFamily fontFamily = null;
                                    if (isVertical)
                                    {
                                        // Vertical faces are recreated under an "@"-prefixed
                                        // family source, keeping each face's style, weight and
                                        // stretch.
                                        fontFamily = new FontFamily("@" + face.FontFamily.Source);
                                    }
                                    else
                                    {
                                        fontFamily = new FontFamily(face.FontFamily.Source);
                                    }

                                    Typeface tempTypeface = new Typeface(
                                        fontFamily, face.Style, face.Weight, face.Stretch);

                                    typeface.Add(tempTypeface);
                                }
                            }

                            retData.SetTypefaces(typeface);

                            if (isVertical)
                            {
                                //縦書きフォントならフォント名を「@」付きにして名前登録
                                retData.CurrentCultureFontName = s_win32SupportFontList[i];
                                // The current-culture name becomes the support-list name with its
                                // "@". The invariant name is prefixed only when it is a real en-US
                                // name. An entry without one keeps an unprefixed copy, which can
                                // collide with the horizontal entry's key when the table is built.
                                if (retData.HasInvariantName)
                                {
                                    retData.InvariantCultureFontName = "@" + retData.InvariantCultureFontName;
                                }
                                //Win32ファミリー名にも「@」を付与する
                                var tempDict = new Dictionary<CultureInfo, string>();

                                foreach (var pair in retData.Win32FamilyNames)
                                {
                                    // Every Win32 family name gets the prefix too, so Win32-name
                                    // lookups tell vertical and horizontal entries apart.
                                    tempDict.Add(pair.Key, "@" + pair.Value);
                                }
                                retData.SetWin32FamilyNames(tempDict);
                            }
                            else { }
                            ret.Add(retData);
                        }
                        else
                        {
                            // Names with no installed counterpart are logged and left out of the
                            // table.
                            CDtDefines.LOGGER.LogWarning("【CPDFLSupportFontName】{0}\t(Not Match)", tempFontName);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure for one name is logged and the loop moves on to the next.
                        CDtDefines.LOGGER.LogErrorException(ex);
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

            }
            return ret;
        }

        /// <summary>
        /// ゴシック体フォントであるかを判定する（インバリアント名またはカルチャ名に"Gothic"/"ゴシック"を含む）
        /// </summary>
        /// <param name="i_data">マッチングデータ</param>
        /// <returns>ゴシック体フォントの場合はtrue</returns>
        private static bool isGothicFont(CDtFontMatchingData i_data)
        {
            // A match in either name is enough. The English marker is compared case-insensitively
            // and the Japanese one ordinally; null or empty names are skipped. A leading "@" does
            // not hinder the substring test.
            foreach (string name in new string[] { i_data.InvariantCultureFontName, i_data.CurrentCultureFontName })
            {
                if (!string.IsNullOrEmpty(name) &&
                    (name.IndexOf("Gothic", StringComparison.OrdinalIgnoreCase) >= 0 ||
                     name.IndexOf("ゴシック", StringComparison.Ordinal) >= 0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Win32で使用できるフォント名一覧を取得
        /// </summary>
        /// <returns>フォント名リスト</returns>
        private static IList<string> getWin32SupportFontList()
        {
            IList<string> ret = null;
            try
            {
                // The list of supported font names comes from CDtPDFDocument.
                ret = CDtPDFDocument.GetSupportFontNames();
            }
            finally
            {

            }
            return ret;
        }

        /// <summary>
        /// システムのTypefaceからWin32ファミリー名を持つフォントのマッチングデータのリストを返す
        /// </summary>
        /// <returns>リスト</returns>
        private static List<CDtFontMatchingData> getWin32ToWpfFontMatchingList()
        {
            List<CDtFontMatchingData> ret = null;
            try
            {
                ret = new List<CDtFontMatchingData>();

                // Produces one candidate per system typeface, not per family; getSupportedFontList
                // merges the faces of a family later.
                foreach (Typeface typeface in System.Windows.Media.Fonts.SystemTypefaces)
                {
                    try
                    {
                        IDictionary<CultureInfo, string> dicWin32FamilyNames
                            = CDtFontCache.GetWin32FamilyNames(typeface);

                        if (dicWin32FamilyNames != null)
                        {
                            CDtWin32FontNamePair win32FontNames = getWin32FontNamePair(dicWin32FamilyNames);
                            // Typefaces with no usable Win32 display name are skipped.
                            if (win32FontNames != null && !string.IsNullOrEmpty(win32FontNames.Win32FontName))
                            {
                                CDtFontMatchingData data = new CDtFontMatchingData();

                                //カルチャで表示したFontNameにWin32ファミリー名を登録
                                data.CurrentCultureFontName = win32FontNames.Win32FontName;
                                //インバリアントカルチャのFontNameにUSローカル名を登録
                                //データ未取得
                                if (string.IsNullOrEmpty(win32FontNames.Win32USFontName))
                                {
                                    //USFontNameが無い場合はCurrentFontNameを登録
                                    data.HasInvariantName = false;
                                    // Without an en-US name, the display name is copied into the
                                    // invariant name and HasInvariantName is cleared. The
                                    // CulturedNameAsInvariant exclusion and the vertical renaming
                                    // later test that flag.
                                    win32FontNames.Win32USFontName = win32FontNames.Win32FontName;
                                }
                                else { }
                                data.InvariantCultureFontName = win32FontNames.Win32USFontName;
                                data.SetTypefaces(typeface);
                                data.SetWin32FamilyNames(dicWin32FamilyNames);
                                ret.Add(data);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one typeface is logged and that typeface is skipped.
                        CDtDefines.LOGGER.LogErrorException(ex);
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

            }
            return ret;
        }

        /// <summary>
        /// i_boldに合わせて、指定の構成の取りうるFontWeight要素を取得してくる。
        /// </summary>
        /// <param name="i_bold">boldフラグ</param>
        /// <param name="i_fontWeights">太さ要素の配列</param>
        /// <returns>FontWeight</returns>
        private static FontWeight getFontWeight(bool i_bold, List<FontWeight> i_fontWeights)
        {
            // Returns Normal for an empty list. Otherwise it picks the heaviest weight when bold
            // is requested and the lightest otherwise. Example: for Light, Normal and Bold, bold
            // gives Bold and non-bold gives Light, not Normal.
            FontWeight ret = FontWeights.Normal;

            FontWeight? maxWeight = null;

            foreach (FontWeight str in i_fontWeights)
            {
                if (maxWeight == null)
                {
                    maxWeight = str;
                }
                else
                {
                    // The first weight seeds the search. FontWeight comparison follows its numeric
                    // weight, and in the non-bold case the same variable tracks the lightest
                    // weight.
                    if (i_bold && str > maxWeight)
                    {
                        maxWeight = str;
                    }
                    else if (!i_bold && str < maxWeight)
                    {
                        maxWeight = str;
                    }
                }
            }

            if (maxWeight != null)
            {
                ret = maxWeight.Value;
            }

            return ret;
        }

        /// <summary>
        /// カルチャ-フォント名の組からWin32フォント名とUSフォント名のペアを作成する
        /// </summary>
        /// <param name="i_win32FamilyNames">フォント名</param>
        /// <returns></returns>
        private static CDtWin32FontNamePair getWin32FontNamePair(IDictionary<CultureInfo, string> i_win32FamilyNames)
        {
            // Picks two names from a culture-to-name map. The US name is the en-US entry. The
            // display name prefers the system default locale, then en-US, then the thread's
            // current culture, then whichever entry enumerates first.
            CDtWin32FontNamePair ret = new CDtWin32FontNamePair();
            string win32FontName = string.Empty;
            string win32USFontName = string.Empty;
            CultureInfo enUSCulture = new CultureInfo(INVALIANT_CULTURE_LOCALENAME);
            // Example: with {ja-JP: "A", en-US: "B"}, a ja-JP system gives display "A" and US "B",
            // and an en-US system gives "B" for both. A map holding only de-DE "C" gives display
            // "C" and no US name.
            CultureInfo matchingCulture = CDtFontManager.GetFontNameCulture(
                DtFontNameCultureTypes.MatchingCulture);
            if (i_win32FamilyNames != null)
            {
                if (i_win32FamilyNames.Keys.Contains(enUSCulture))
                {
                    win32USFontName = i_win32FamilyNames[enUSCulture];
                }
                else { }

                if (i_win32FamilyNames.Keys.Contains(matchingCulture))
                {
                    win32FontName = i_win32FamilyNames[matchingCulture];
                }
                else if (!string.IsNullOrEmpty(win32USFontName))
                {
                    win32FontName = win32USFontName;
                }
                else if (i_win32FamilyNames.Keys.Contains(CultureInfo.CurrentCulture))
                {
                    win32FontName = i_win32FamilyNames[CultureInfo.CurrentCulture];
                }
                else if (i_win32FamilyNames.Count > 0)
                {
                    win32FontName = i_win32FamilyNames.ElementAt(0).Value;
                }
                else { }
            }
            else { }

            // Empty results are not assigned, so a property keeps its initial value when no name
            // was found. Callers test Win32FontName with IsNullOrEmpty.
            if (!string.IsNullOrEmpty(win32FontName))
            {
                ret.Win32FontName = win32FontName;
            }
            if (!string.IsNullOrEmpty(win32USFontName))
            {
                ret.Win32USFontName = win32USFontName;
            }

            return ret;
        }

        /// <summary>
        /// フォントマッチングリストインスタンスの初期化
        /// </summary>
        private static void initializeFontMachingDictionarys()
        {
            // Checked under the lock: only the first caller builds the table, and later callers
            // wait on the lock and then find it built.
            lock (s_lockOfFontMatchingList)
            {
                if (s_fontMachingDictionarys == null)
                {
                    s_fontMachingDictionarys = getFontMachingDictionarys();
                    // Lock order is the matching-list lock, then the cache lock;
                    // GetFontStyleSelectable never holds the cache lock while calling
                    // IsInitialized. Answers cached before the table existed are discarded, since
                    // from now on GetFontStyleSelectable answers from the table.
                    lock (s_lockOfFontStyleSelectableCaches)
                    {
                        if (s_fontStyleSelectableCaches != null && s_fontStyleSelectableCaches.Count > 0)
                        {
                            s_fontStyleSelectableCaches.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// FontMatchingListを使わないで指定フォント名のTypefaceインスタンスを生成
        /// </summary>
        /// <param name="i_invariantCultureFontName">インバリアントカルチャのフォント名</param>
        /// <param name="i_italic">取得するTypefaceのスタイルをItalicにするか</param>
        /// <param name="i_bold">取得するTypefaceのウェイトをBoldにするか</param>
        /// <returns>フォント名に対応するTypefaceインスタンス</returns>
        /// <exception cref="ArgumentNullException">i_invatiantCultureFontNameがnull</exception>
        private static Typeface getTypefaceWithoutMatchingList(string i_invariantCultureFontName, bool i_italic, bool i_bold)
        {
            Typeface ret = null;
            try
            {
                if (i_invariantCultureFontName == null)
                {
                    var ex = new ArgumentNullException("i_invariantCultureFontName");
                    CDtDefines.LOGGER.LogError("{0}", ex.Message);
                    throw ex;
                }

                // The matching table is not used: the name is treated as a WPF family name. Style
                // and weight are chosen from the faces that report a matching Win32 name.
                FontFamily family = new FontFamily(i_invariantCultureFontName);

                FontStyle fontStyle = FontStyles.Normal;
                FontWeight fontWeight = FontWeights.Normal;

                //スタイルの成形
                IList<Typeface> typefaces = getTargetTypeface(i_invariantCultureFontName);
                // With no matching faces the typeface is still created with Normal style and
                // weight, so an unknown name does not fail here.
                if (typefaces.Count != 0)
                {
                    CDtFontWeightCollection fontWeithCollection =
                        CDtUtility.GetFontWeightPatarn(typefaces);

                    List<FontWeight> targetWeiths = null;
                    // Italic is chosen when requested or when the font has no upright faces. The
                    // weights then come from the italic group if GetFontStyle returns Italic,
                    // otherwise from the oblique group.
                    if (i_italic || fontWeithCollection.NormalWeights.Count == 0)
                    {
                        fontStyle = CDtFontMatchingData.GetFontStyle(
                            true, fontWeithCollection.NormalWeights, 
                            fontWeithCollection.ItalicWeights, fontWeithCollection.ObliqueWeights);
                        if (fontStyle == FontStyles.Italic)
                        {
                            targetWeiths = fontWeithCollection.ItalicWeights;
                        }
                        else
                        {
                            targetWeiths = fontWeithCollection.ObliqueWeights;
                        }
                    }
                    else
                    {
                        fontStyle = CDtFontMatchingData.GetFontStyle(
                            false, fontWeithCollection.NormalWeights,
                            fontWeithCollection.ItalicWeights, fontWeithCollection.ObliqueWeights);
                        targetWeiths = fontWeithCollection.NormalWeights;
                    }

                    // Heaviest weight of the chosen style group for bold, lightest otherwise.
                    fontWeight = getFontWeight(i_bold, targetWeiths);
                }
                else
                {
                    //存在しない
                }

                // Stretch is always Normal, whatever stretches the font provides.
                ret = new Typeface(family, fontStyle, fontWeight, FontStretches.Normal);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {

            }
            return ret;
        }

        /// <summary>
        /// 使用されるフォントを取得する
        /// </summary>
        /// <param name="i_invariantCultureFontName">フォント名</param>
        /// <returns></returns>
        private static IList<Typeface> getTargetTypeface(string i_invariantCultureFontName)
        {
            List<Typeface> ret = null;
            try
            {
                // Each face of the named family has each of its family names opened as a family.
                // Every face of that family is kept if its Win32 names match the request by
                // display name, en-US name or any culture's name, compared ordinally.
                ret = new List<Typeface>();

                FontFamily family = new FontFamily(i_invariantCultureFontName);

                foreach(Typeface type in family.GetTypefaces())
                {
                    // The outer loops revisit the same family names once per face of the named
                    // family, so the result can contain the same face more than once.
                    foreach(string name in type.FontFamily.FamilyNames.Values)
                    {
                        FontFamily fam2 = new FontFamily(name);

                        foreach (Typeface type2 in fam2.GetTypefaces())
                        {
                            var dict = CDtFontCache.GetWin32FamilyNames(type2);
                            if(dict != null)
                            {
                                // The display name is derived as in the table build, following the
                                // system default locale.
                                var win32Name = getWin32FontNamePair(dict);

                                if (string.Equals(win32Name.Win32FontName, i_invariantCultureFontName) || string.Equals(win32Name.Win32USFontName, i_invariantCultureFontName) || dict.Values.Contains(i_invariantCultureFontName))
                                {
                                    ret.Add(type2);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {

            }
            return ret;
        }
    }
}
