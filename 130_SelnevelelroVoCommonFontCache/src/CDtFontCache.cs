/*
 * Keeps a process-wide map from WPF Typeface to its per-culture Win32 family names, backed by a
 * text cache file so a later run can match installed typefaces against the file instead of opening
 * every font. GetWin32FamilyNames loads the map once under a lock. It reads the per-user file,
 * seeding it from a common-folder copy when missing, and falls back to scanning all system fonts
 * and rewriting the file when reading fails. ReadCacheFile and the font scan both fill the map and
 * a list of hash codes for typefaces without usable names, and WriteCacheFile serializes both.
 * Refresh rebuilds the per-user file, and the install-time methods write or delete the common
 * copy.
 */
namespace Selnevel.elroVo.Common.FontCache
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Media;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Common.Library.IO;
    
    /// <summary>
    /// FontFamily、Typefaceキャッシュ生成・削除・比較
    /// </summary>
    public static class CDtFontCache
    {
        /// <summary>
        /// File name joined to both the local and the common application data folder; the local
        /// copy is read and rewritten at runtime, the common one is only a seed for it and is
        /// written and deleted by the install methods.
        /// </summary>
        private static string s_CacheFileName = "elroVo.FontCache.txt";

        // フォントファミリ名_標準(=Regular) Hash値、フォントファミリ名リスト
        private static Dictionary<Typeface, IDictionary<CultureInfo, string>> s_TypefaceWin32FamilyNamesDictionary = null;

        // フォントにWin32FamilyNames情報を持たないTypefaceのハッシュコード
        // 「Win32FamilyNames情報を持っていない→次回処理時、再毎回検索に入る」を避けるために、
        // 持ってないときのHashコードをもち、かつ、持ってないときのエラーを出さないときのデータを探す時に比較に使うことで
        // 探す時間短縮する
        private static List<int> s_NoWin32FontNameTypeFaceHashList = new List<int>();
        /// <summary>
        /// Guards the shared dictionary and hash list in GetWin32FamilyNames and Refresh;
        /// CheckFontCacheAPI and the install methods run without taking it.
        /// </summary>
        private static object s_Lock = new object();

        /// <summary>
        /// FontCacheファイルを生成し、Typefaceのハッシュコードとフォントファミリ名リストのペアを返す
        /// </summary>
        /// <param name="typeface">対象のTypeface</param>
        /// <returns>フォント名リスト（カルチャ、フォント名）</returns>
        public static IDictionary<CultureInfo, string> GetWin32FamilyNames(Typeface typeface)
        {
            lock (s_Lock)
            {
                try
                {
                    // The dictionary stays null until ReadCacheFile or
                    // MakeTypefaceWin32FamilyNamesPair adds an entry, so once any entry exists
                    // later calls skip the file entirely and go straight to the lookup.
                    if (s_TypefaceWin32FamilyNamesDictionary == null)
                    {
                        // 書き込み許可の付いてるフォルダ
                        string writableFilePath = CIwAppEnvironment.GetLocalAppDataPath(CDtDefines.COMPONENT_ID, LocaleType.Neutral);
                        if (!Directory.Exists(writableFilePath))
                        {
                            Directory.CreateDirectory(writableFilePath);
                        }
                        writableFilePath = writableFilePath + "\\" + s_CacheFileName;

                        // 最初に読もうとした時に書こうとした場合、
                        // 2回目は強制的にみんなフォルダになるように設定
                        bool isRead = false;
                        // isCopy allows one copy attempt from the common folder, made or not, and
                        // isWrite one forced rebuild; a third failure is rethrown, so the retry
                        // loop cannot repeat forever through this path.
                        bool isCopy = false;
                        bool isWrite = false;

                        // 書き込もうとして失敗したらみんなになるから、
                        // それで読んで。それでだめならエラーにする
                        do
                        {
                            // ローカルAppDataになくて、共通ＡｐｐＤａｔａにあるならコピー
                            if (!File.Exists(writableFilePath))
                            {
                                // Seeds the local cache from the copy CreateFontCacheAtInstall
                                // writes; setting isCopy here keeps the catch block from copying
                                // the same common file a second time.
                                string commonFilePath = CIwAppEnvironment.GetCommonAppDataPath(CDtDefines.COMPONENT_ID, LocaleType.Neutral) + "\\" + s_CacheFileName;
                                if (File.Exists(commonFilePath))
                                {
                                    File.Copy(commonFilePath, writableFilePath);
                                    isCopy = true;
                                }
                            }

                            // ReadCacheFile returning false (no file, or an argument or IO error
                            // while parsing) leads to a full scan and rewrite; any exception from
                            // read, scan or write lands in the catch below.
                            try
                            {
                                // キャッシュファイル読み出し
                                if (!ReadCacheFile(writableFilePath))
                                {
                                    // キャッシュファイルが存在しないか、壊れてて全読出できないなのでキャッシュをつくる
                                    MakeTypefaceWin32FamilyNamesPairList();

                                    // キャッシュファイル出力
                                    WriteCacheFile(writableFilePath);
                                }
                                // Reached only when the read, or the scan plus write, finished
                                // without throwing, which ends the loop.
                                isRead = true;
                            }
                            catch (Exception)
                            {
                                // 書きこむの失敗しても壊れたファイルやキャッシュファイルを消しておく
                                File.Delete(writableFilePath);

                                // コピーしてないなら、みんなになって探して。
                                if (!isCopy)
                                {
                                    // First failure with nothing copied yet: the deleted local
                                    // file is replaced by the common copy when there is one, and
                                    // the loop reads again. For example, a corrupt local file
                                    // whose hash column is not a number throws, is deleted, the
                                    // common copy is read next pass; if that also throws, the
                                    // fonts are scanned and written; a third failure is rethrown
                                    // to the outer catch.
                                    string commonFilePath = CIwAppEnvironment.GetCommonAppDataPath(CDtDefines.COMPONENT_ID, LocaleType.Neutral) + "\\" + s_CacheFileName;
                                    if (File.Exists(commonFilePath))
                                    {
                                        File.Copy(commonFilePath, writableFilePath);
                                    }
                                    isCopy = true;
                                }
                                else
                                {
                                    // 書き込み失敗に係わることしてないし、
                                    // すでにコピーしているのにコピーしてないファイルをみんなフォルダから探さないよ。

                                    // create cache
                                    if (!isWrite)
                                    {
                                        // Entries already added by a partial read are kept, since
                                        // MakeTypefaceWin32FamilyNamesPair never replaces an
                                        // existing key; isRead stays false, so the loop reads the
                                        // freshly written file once more.
                                        MakeTypefaceWin32FamilyNamesPairList();

                                        // キャッシュファイルを読ませようとしたけど読めなかったファイル。
                                        // 書きこもうとしても書きこめないときがあるので、
                                        // もう一度だけ書きこもうとする。
                                        WriteCacheFile(writableFilePath);
                                        isWrite = true;
                                    }
                                    else
                                    {
                                        // キャッシュファイル読み出しの失敗が続くなら、
                                        // 探し尽くしたし、なにやってんのって怒られちゃうよ
                                        throw;
                                    }
                                }
                            }
                        }
                        while (!isRead);
                    }

                    // A typeface the loaded cache lacks falls through to the empty dictionary at
                    // the end; it is not probed here, unlike in the catch path.
                    if (s_TypefaceWin32FamilyNamesDictionary.ContainsKey(typeface))
                    {
                        return s_TypefaceWin32FamilyNamesDictionary[typeface];
                    }
                }
                catch (Exception ex)
                {
                    // Failures during load or lookup are logged and then answered from whatever
                    // the dictionary already holds, if anything.
                    CDtDefines.LOGGER.LogErrorException(ex);
                    if (s_TypefaceWin32FamilyNamesDictionary != null)
                    {
                        // 一回すでに見たデータなら返しちゃう
                        if (s_TypefaceWin32FamilyNamesDictionary.ContainsKey(typeface))
                        {
                            return s_TypefaceWin32FamilyNamesDictionary[typeface];
                        }

                        // 見てないデータなら必要な時だけ探し出し、返しちゃう
                        IDictionary<CultureInfo, string> writableNames = GetWin32FamilyNamesToGlyph(typeface);
                        if (writableNames != null)
                        {
                            return writableNames;
                        }

                        // それでも見つからないならキレイにしてから返しちゃう
                        return new Dictionary<CultureInfo, string>();
                    }

                    // キャッシュ無いなら、すでにログは出してあるので何も返せない
                    throw;
                }
            }

            // Returned when the cache is loaded but has no entry for the typeface, so callers get
            // an empty dictionary rather than null.
            return new Dictionary<CultureInfo, string>();
        }
        
        /// <summary>
        /// キャッシュファイルを消してキャッシュ再生成
        /// </summary>
        public static void Refresh()
        {
            lock (s_Lock)
            {
                try
                {
                    if (s_TypefaceWin32FamilyNamesDictionary == null)
                    {
                        // Created here so Clear works even on a first call; both collections are
                        // emptied before the scan so fonts removed since the last build are not
                        // carried into the rewritten file.
                        s_TypefaceWin32FamilyNamesDictionary = new Dictionary<Typeface, IDictionary<CultureInfo, string>>();
                    }

                    s_TypefaceWin32FamilyNamesDictionary.Clear();
                    s_NoWin32FontNameTypeFaceHashList.Clear();
                    MakeTypefaceWin32FamilyNamesPairList();

                    // 書き込み許可の付いてるフォルダ
                    string writableFilePath = CIwAppEnvironment.GetLocalAppDataPath(CDtDefines.COMPONENT_ID, LocaleType.Neutral);
                    if (!Directory.Exists(writableFilePath))
                    {
                        Directory.CreateDirectory(writableFilePath);
                    }

                    // Writes only the per-user file; the common copy is left as it is.
                    WriteCacheFile(writableFilePath + "\\" + s_CacheFileName);
                }
                catch (Exception ex)
                {
                    CDtDefines.LOGGER.LogErrorException(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// インストール時、FontFamily、Typefaceが生成できるか確認
        /// </summary>
        public static bool CheckFontCacheAPI()
        {
            try
            {
                // Fills the shared dictionary and no-name list as a side effect, without the lock;
                // any exception not handled inside the scan is logged and turned into false.
                MakeTypefaceWin32FamilyNamesPairList();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// インストール時、CommonAppDataにFontCacheファイルを作成
        /// </summary>
        public static bool CreateFontCacheAtInstall()
        {
            try
            {
                string commonFilePath = CIwAppEnvironment.GetCommonAppDataPath(CDtDefines.COMPONENT_ID, LocaleType.Neutral);
                if (!Directory.Exists(commonFilePath))
                {
                    Directory.CreateDirectory(commonFilePath);
                }

                string writableFilePath = commonFilePath + "\\" + s_CacheFileName;
                // Scans installed fonts and writes the result into the common folder, where
                // GetWin32FamilyNames copies it from when a user's local file is missing.
                MakeTypefaceWin32FamilyNamesPairList();

                WriteCacheFile(writableFilePath);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// アンインストール時、CommonAppDataにあるFontCacheファイルを削除
        /// </summary>
        public static bool DeleteFontCacheAtInstall()
        {
            try
            {
                string commonFilePath = CIwAppEnvironment.GetCommonAppDataPath(CDtDefines.COMPONENT_ID, LocaleType.Neutral);
                if (Directory.Exists(commonFilePath))
                {
                    string writableFilePath = commonFilePath + "\\" + s_CacheFileName;
                    if (File.Exists(writableFilePath))
                    {
                        File.Delete(writableFilePath);
                    }
                }

                // Afterwards removes the folder if it is now empty, climbing through empty parents
                // as DeleteFolder does; a folder still holding other files is left in place.
                DeleteFolder(commonFilePath, CDtDefines.COMPONENT_ID);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 全フォントのTypefaceとフォントファミリ名リストのペアを作成
        /// </summary>
        private static void MakeTypefaceWin32FamilyNamesPairList()
        {
            // Visits each installed family once per localized family name, so the same typeface
            // can be reached several times: the dictionary keeps only the first entry, while the
            // no-name list gains one hash per visit.
            try
            {
                // すべてのフォントを探索する。発見したらペア作成
                foreach (FontFamily fontFamily in Fonts.SystemFontFamilies)
                {
                    foreach (string key in fontFamily.FamilyNames.Values)
                    {
                        try
                        {
                            // Re-resolving by name yields the typefaces that name maps to; a name
                            // that cannot form a valid font URI is logged and skipped while the
                            // remaining names are still processed.
                            FontFamily family = new FontFamily(key);
                            foreach (Typeface typeface in family.GetTypefaces())
                            {
                                MakeTypefaceWin32FamilyNamesPair(typeface);
                            }
                        }
                        catch (UriFormatException ex)
                        {
                            CDtDefines.LOGGER.LogErrorException(ex);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// フォントファミリ名リストを生成し、ハッシュと合わせてペアを作成
        /// </summary>
        /// <param name="typeface">対象のTypeface</param>
        private static void MakeTypefaceWin32FamilyNamesPair(Typeface typeface)
        {
            try
            {
                IDictionary<CultureInfo, string> fontNameList = null;
                // Null means no usable Win32 family name, so the typeface's hash goes to the
                // no-name list instead of the dictionary.
                fontNameList = GetWin32FamilyNamesToGlyph(typeface);

                // 辞書に追加
                if (fontNameList != null)
                {
                    if (s_TypefaceWin32FamilyNamesDictionary == null)
                    {
                        s_TypefaceWin32FamilyNamesDictionary = new Dictionary<Typeface, IDictionary<CultureInfo, string>>();
                    }

                    // The first names found for a typeface win; later visits of an equal typeface
                    // are ignored.
                    if (!s_TypefaceWin32FamilyNamesDictionary.ContainsKey(typeface))
                    {
                        s_TypefaceWin32FamilyNamesDictionary.Add(typeface, fontNameList);
                    }
                }
                else
                {
                    // フォントにWin32FamilyNames情報を持っていないときのキャッシュデータを作る
                    s_NoWin32FontNameTypeFaceHashList.Add(typeface.GetHashCode());
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// フォントファミリ名リストを作成
        /// </summary>
        /// <param name="typeface">対象のTypeface</param>
        /// <returns>フォント名リスト（カルチャ、フォント名）</returns>
        private static IDictionary<CultureInfo, string> GetWin32FamilyNamesToGlyph(Typeface typeface)
        {
            try
            {
                CultureInfo enUS = new CultureInfo("en-US");
                CultureInfo cultureInfo = CultureInfo.CurrentCulture;
                bool isGlyphTypeface;
                GlyphTypeface glyphTypeface = null;
                try
                {
                    // A corrupt font file throws FileFormatException, which is logged and treated
                    // like a typeface without glyph data, so it lands in the no-name list instead
                    // of aborting the whole scan.
                    isGlyphTypeface = typeface.TryGetGlyphTypeface(out glyphTypeface);
                }
                catch (FileFormatException ex)
                {
                    // フォントファイルが壊れている場合はWin32FamilyNames情報なしとする
                    CDtDefines.LOGGER.LogErrorException(ex);
                    isGlyphTypeface = false;
                }

                // The current-culture name is checked first and the en-US name only when that
                // lookup gives null; under ja-JP, for instance, a null ja-JP entry leaves the
                // en-US name to decide. When the check passes, the whole per-culture dictionary is
                // returned, not just the matched name.
                if (isGlyphTypeface
                    && glyphTypeface != null
                    && !string.IsNullOrEmpty((glyphTypeface.Win32FamilyNames[cultureInfo] ?? glyphTypeface.Win32FamilyNames[enUS])))
                {
                    return glyphTypeface.Win32FamilyNames;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return null;
        }

        /// <summary>
        /// キャッシュファイル読み出し
        /// </summary>
        /// <param name="filePath">キャッシュファイルパス</param>
        private static bool ReadCacheFile(string filePath)
        {
            try
            {
                // False makes GetWin32FamilyNames scan all fonts and write a new file.
                if (!File.Exists(filePath))
                {
                    // キャッシュファイル存在しない
                    return false;
                }

                // すべてのフォントを探索する。発見したらペア作成
                Hashtable allFontTypefaceNamesHashPairList = new Hashtable();
                // Hash codes of every typeface installed now, in visit order; the Hashtable maps
                // each hash back to the first typeface seen with it, because the file stores only
                // hash codes. Matching therefore depends on a typeface producing the same hash in
                // the writing run and the reading run.
                List<int> allTypefaceNamesHashcodeList = new List<int>();
                // Hashes the file accounts for, either listed on its first line or matched on a
                // later line; used afterwards to find installed fonts the file does not cover.
                List<int> cachedTypefacesHashcodeList = new List<int>();
                foreach (FontFamily fontFamily in Fonts.SystemFontFamilies)
                {
                    foreach (string key in fontFamily.FamilyNames.Values)
                    {
                        try
                        {
                            FontFamily family = new FontFamily(key);
                            foreach (Typeface typeface in family.GetTypefaces())
                            {
                                int hashcode = typeface.GetHashCode();
                                if (!allFontTypefaceNamesHashPairList.ContainsKey(hashcode))
                                {
                                    allFontTypefaceNamesHashPairList.Add(hashcode, typeface);
                                    allTypefaceNamesHashcodeList.Add(hashcode);
                                }
                            }
                        }
                        catch (UriFormatException ex)
                        {
                            CDtDefines.LOGGER.LogErrorException(ex);
                        }
                    }
                }

                // キャッシュファイル読み出し
                bool isNeedToCreate = false;
                try
                {
                    // First line holds comma-separated hashes of typefaces without Win32 names and
                    // may be empty; each later line is a hash followed by culture-name and
                    // family-name pairs, e.g. 12345,en-US,Arial,ja-JP,Arial gives hash 12345 with
                    // two entries.
                    using (StreamReader sr = new StreamReader(filePath, Encoding.UTF8))
                    {
                        int lineIndex = 0;
                        while (sr.Peek() > -1)
                        {
                            string buffer = sr.ReadLine();
                            lineIndex++;
                            if (lineIndex == 1)
                            {
                                if (!string.IsNullOrEmpty(buffer))
                                {
                                    // Win32FamilyNames情報を持っていないフォントのハッシュ値を1行目に保存
                                    string[] hashColumns = buffer.Split(',');
                                    foreach (string value in hashColumns)
                                    {
                                        cachedTypefacesHashcodeList.Add(int.Parse(value, CultureInfo.CurrentCulture));
                                        // Appended to the shared no-name list without clearing it
                                        // first, so a second read in the same process adds the
                                        // same hashes again.
                                        s_NoWin32FontNameTypeFaceHashList.Add(int.Parse(value, CultureInfo.CurrentCulture));
                                    }
                                }
                            }
                            else
                            {
                                // key="Typeface", value={カルチャ"en-US", フォント名}
                                string[] columns = buffer.Split(',');
                                // int.Parse throws FormatException for an empty or non-numeric
                                // first column; that type is not among those turned into false
                                // below, so it reaches the caller.
                                int typefaceHashcode = int.Parse(columns[0], CultureInfo.CurrentCulture);
                                if (!allFontTypefaceNamesHashPairList.ContainsKey(typefaceHashcode))
                                {
                                    // キャッシュが保存されている端末に対して、別のフォントファミリがインストールされた端末に
                                    // インストール時時に作成されたCommonAppData内のキャッシュファイルがコピーされた場合は
                                    // 別のフォントファミリが読みだせなく、キャッシュ作成しなおしとなり、
                                    // 別端末でインストール時に作成したキャッシュを使えない
                                    isNeedToCreate = true;
                                    // A line for a typeface not installed here is dropped and
                                    // forces a rewrite, which trims the file to this machine's
                                    // fonts.
                                    continue;
                                }

                                Typeface typeface = (Typeface)allFontTypefaceNamesHashPairList[typefaceHashcode];
                                cachedTypefacesHashcodeList.Add(typefaceHashcode);
                                Dictionary<CultureInfo, string> fontNameList = new Dictionary<CultureInfo, string>();
                                // Columns after the hash are taken two at a time; an odd count
                                // makes columns[i + 1] out of range, and that exception also
                                // reaches the caller.
                                for (int i = 1; i < columns.Length; i += 2)
                                {
                                    // An unknown culture name gives CultureNotFoundException and a
                                    // repeated culture makes Add throw, both ArgumentException
                                    // types, so either ends the read with false.
                                    fontNameList.Add(CultureInfo.GetCultureInfo(columns[i]), columns[i + 1]);
                                }

                                if (s_TypefaceWin32FamilyNamesDictionary == null)
                                {
                                    s_TypefaceWin32FamilyNamesDictionary = new Dictionary<Typeface, IDictionary<CultureInfo, string>>();
                                }

                                // Entries added before a later line fails stay in the shared
                                // dictionary.
                                if (!s_TypefaceWin32FamilyNamesDictionary.ContainsKey(typeface))
                                {
                                    s_TypefaceWin32FamilyNamesDictionary.Add(typeface, fontNameList);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // ファイル読み出しエラーなら、キャッシュは再作成して再度読み書きしてください
                    CDtDefines.LOGGER.LogErrorException(ex);
                    // Argument and IO failures, including derived types, make the caller rebuild;
                    // anything else is rethrown after logging.
                    if (ex is ArgumentException || ex is ArgumentNullException || ex is IOException || ex is FileNotFoundException)
                    {
                        return false;
                    }
                    else
                    {
                        throw;
                    }
                }

                // キャッシュファイルに書かれていないフォントをキャッシュ
                foreach (int allFontTypefaceName in allTypefaceNamesHashcodeList)
                {
                    // Installed typefaces the file did not mention are probed one at a time and
                    // added; typefaces already read from the file are not probed again.
                    if (!cachedTypefacesHashcodeList.Contains(allFontTypefaceName))
                    {
                        // キャッシュファイルから全フォントをキャッシュにしきれないなので、
                        // 全フォント再度キャッシュを作りなおす
                        isNeedToCreate = true;
                        MakeTypefaceWin32FamilyNamesPair((Typeface)allFontTypefaceNamesHashPairList[allFontTypefaceName]);
                    }
                }

                if (isNeedToCreate)
                {
                    // Rewrites the file from the merged in-memory state; a write failure
                    // propagates to the caller.
                    WriteCacheFile(filePath);
                }
            }
            catch (Exception)
            {
                throw;
            }

            // True even when some fonts had to be probed, since the dictionary is complete either
            // way.
            return true;
        }

        /// <summary>
        /// キャッシュファイル出力
        /// </summary>
        /// <param name="filePath">キャッシュファイルパス</param>
        private static void WriteCacheFile(string filePath)
        {
            string tmpFilePath = string.Empty;
            try
            {
                if (File.Exists(filePath))
                {
                    // When the target exists, content goes to a sibling file named
                    // elroVo.FontCache_ plus a new GUID plus .txt and reaches the target through
                    // CIwFile.Replace only after the writer is closed; a missing target is written
                    // in place directly.
                    string tempFileName = Path.GetFileNameWithoutExtension(filePath)
                        + "_" + Guid.NewGuid().ToString() + Path.GetExtension(filePath);

                    tmpFilePath = Path.GetDirectoryName(filePath) + Path.DirectorySeparatorChar + tempFileName;
                }

                using (StreamWriter sw = new StreamWriter(string.IsNullOrEmpty(tmpFilePath) ? filePath : tmpFilePath, false, Encoding.UTF8))
                {
                    string line = string.Empty;

                    // Win32FamilyNames情報を持つフォントは除く
                    if (s_NoWin32FontNameTypeFaceHashList != null)
                    {
                        // Line one joins the no-name hashes with commas, e.g. 101 and -7 give
                        // 101,-7; an empty list still writes an empty line so ReadCacheFile finds
                        // the named entries starting on line two.
                        if (s_NoWin32FontNameTypeFaceHashList.Count() > 0)
                        {
                            foreach (int hashcode in s_NoWin32FontNameTypeFaceHashList)
                            {
                                line += hashcode.ToString(CultureInfo.CurrentCulture) + ",";
                            }

                            line = line.TrimEnd(',');
                            sw.WriteLine(line);
                        }
                        else
                        {
                            sw.WriteLine("");
                        }
                    }

                    if (s_TypefaceWin32FamilyNamesDictionary != null)
                    {
                        foreach (KeyValuePair<Typeface, IDictionary<CultureInfo, string>> pair in s_TypefaceWin32FamilyNamesDictionary)
                        {
                            string line2 = "";
                            // Each later line is the typeface hash followed by culture name and
                            // family name for every entry, trailing comma trimmed; ReadCacheFile
                            // matches that hash against installed typefaces.
                            line2 += pair.Key.GetHashCode().ToString(CultureInfo.CurrentCulture) + ",";
                            foreach (KeyValuePair<CultureInfo, string> kvp in pair.Value)
                            {
                                line2 += kvp.Key.Name + "," + kvp.Value + ",";
                            }
                            
                            line2 = line2.TrimEnd(',');
                            sw.WriteLine(line2);
                        }
                    }
                    else
                    {
                        // With no dictionary, a single empty line follows the first.
                        sw.WriteLine("");
                    }
                }

                //作成後、本当の場所に移動
                if (!string.IsNullOrEmpty(tmpFilePath))
                {
                    // Runs only after the using block has closed the temp file.
                    CIwFile.Replace(tmpFilePath, filePath);
                }
            }
            catch (Exception)
            {
                // キャッシュファイル削除
                if (File.Exists(tmpFilePath))
                {
                    // File.Exists is false for the empty path, so cleanup only touches a temp file
                    // that was actually created, and the existing target stays untouched.
                    File.Delete(tmpFilePath);
                }

                throw;
            }
        }

        /// <summary>
        /// フォルダを除去
        /// </summary>
        /// <param name="path">フォルダパス</param>
        /// <param name="untilFolderName">フォルダ名</param>
        private static void DeleteFolder(string path, string untilFolderName)
        {
            try
            {
                // Does nothing when the folder is missing or still holds files or subfolders,
                // which also ends any climb through parents.
                if (Directory.Exists(path))
                {
                    string[] fileArray = Directory.GetFiles(path, "*.*");
                    string[] dirArray = Directory.GetDirectories(path, "*.*");
                    
                    // Pathにディレクトリもファイルが無い時
                    if (fileArray.Count() == 0 && dirArray.Count() == 0)
                    {
                        // 対象のまでフォルダ削除
                        if (path.EndsWith(untilFolderName, StringComparison.Ordinal))
                        {
                            // Stops after deleting a folder whose path ends with untilFolderName,
                            // compared ordinally.
                            Directory.Delete(path);
                            return;
                        }

                        // Otherwise deletes this empty folder and recurses into its parent, cut
                        // off at the last backslash.
                        Directory.Delete(path);
                        int lastChar = path.LastIndexOf('\\');
                        if (lastChar != 0)
                        {
                            path = path.Substring(0, lastChar);
                            DeleteFolder(path, untilFolderName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Rethrown after logging, so DeleteFontCacheAtInstall logs it once more and
                // returns false.
                throw;
            }
        }
    }
}
