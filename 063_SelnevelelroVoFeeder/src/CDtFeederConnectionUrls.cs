/*
 * Builds the list of feeder site URLs for the current locale. GetFeederUrls asks a
 * CDtFeederUrlsManager for a URL-to-language dictionary and a usage value. getUsageType maps that
 * value to BOTH or OMLY, getCultureUrls filters the dictionary by locale, and
 * getFeederSiteUrlFromGlossaryResource supplies one URL from the application's resources. The
 * resource URL is used on its own when the dictionary is null or when CDtFeederUrlsException is
 * raised, and with BOTH it is added after the locale matches. Failures leave as
 * CDtFeederUrlsException or CDtFeederResourceException, with error codes built from CLASS_ID, a
 * method ID and a detail number.
 */
using Selnevel.iW.Common.Library.Log;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Selnevel.elroVo.Feeder
{
    public static class CDtFeederConnectionUrls
    {
        /// <summary>
        /// クラスID
        /// </summary>
        private static string CLASS_ID = "21";

        /// <summary>
        /// feeder site url リソースキー
        /// </summary>
        private const string FEEDER_SITE_URL = "GL_FED_0005_0001";

        /// <summary>
        /// usage属性に指定する属性値(BOTH)
        /// </summary>
        private const string USAGE_BOTH = "both";

        /// <summary>
        /// usage属性に指定する属性値(only)
        /// </summary>
        private const string USAGE_ONLY = "only";

        /// <summary>
        /// 言語毎Feeder Url配列を取得します.
        /// </summary>
        /// <param name="i_urlManager">URL管理クラス</param>
        /// <returns>URL配列</returns>
        /// <exception cref="CDtFeederUrlsException">ファイル読込に失敗した場合</exception>
        /// <exception cref="CDtFeederResourceException">リソース読込に失敗した場合</exception>
        public static string[] GetFeederUrls(CDtFeederUrlsManager i_urlManager)
        {
            // METHOD_ID goes into both error codes built below: detail "001" when the resource
            // fallback also fails, and "002" for any other failure.
            const string METHOD_ID = "01";
            try
            {
                // 性能ログ開始
                CDtDefines.Logger.LogPerformanceStart("GetFeederUrls");

                // 関数開始ログ
                CDtDefines.Logger.LogFunctionStart("CDtFeederConnectionUrls." + CIwLogger.GetMethodName("GetFeederUrls"));

                CDtFeederUrlsManager urlManager = null;
                // A null argument makes the method create its own manager; passing one in lets the
                // caller choose whose LoadConnectionUrls and usage are read.
                if (i_urlManager == null)
                {
                    urlManager = new CDtFeederUrlsManager();
                }
                else
                {
                    urlManager = i_urlManager;
                }

                // 言語毎urlを読み込む
                Dictionary<string, string> cultureUrlsDict = urlManager.LoadConnectionUrls();

                // ファイルが見つからない場合
                if (cultureUrlsDict == null)
                {
                    // GL_FED_0005_0001 から取得
                    return getFeederSiteUrlFromGlossaryResource();
                }

                // ファイルが見つかった場合

                // usage属性取得
                DtUsageType usageType = getUsageType(urlManager.usage);

                List<string> resultList = null;

                // usageに応じて、URL文字列配列を生成
                switch (usageType)
                {
                    // With BOTH, each source is tried separately and a failure in either is logged
                    // and swallowed, so the result can hold only config URLs, only the resource
                    // URL, or nothing. Example: config gives [u1, u2] and the resource gives g, so
                    // the result is [u1, u2, g]; if config throws, the result is [g].
                    case DtUsageType.BOTH:
                        string[] feederUrls = null;
                        try
                        {
                            // 設定ファイルから取得
                            resultList = getCultureUrls(cultureUrlsDict);
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                        }
                        try
                        {
                            // 地域言語URL情報から取得
                            feederUrls = getFeederSiteUrlFromGlossaryResource();
                        }
                        catch (Exception ex)
                        {
                            CDtDefines.Logger.LogErrorException(ex);
                        }
                        if (resultList == null)
                        {
                            resultList = new List<string>();
                        }
                        if (feederUrls != null)
                        {
                            // Only the first element is taken; the resource lookup always returns
                            // a one-element array, whose entry may be null.
                            resultList.Add(feederUrls[0]);
                        }

                        return resultList.ToArray();

                    // With OMLY, a CDtFeederUrlsException from getCultureUrls is not caught here,
                    // so it reaches the handler below, which returns the resource URL instead.
                    case DtUsageType.OMLY:
                        // 設定ファイルから取得
                        resultList = getCultureUrls(cultureUrlsDict);
                        return resultList.ToArray();

                    default:
                        return getFeederSiteUrlFromGlossaryResource();
                }
            }
            catch (CDtFeederUrlsException)
            {
                // FeederUrlsExceptionをスローしてきたら、リソースファイルからURLを取得する。
                try
                {
                    // Reached when the manager or getCultureUrls throws CDtFeederUrlsException. If
                    // the resource lookup throws as well, the error is wrapped as
                    // CDtFeederResourceException; an exception raised inside this handler does not
                    // reach the general catch below.
                    return getFeederSiteUrlFromGlossaryResource();
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogErrorException(ex);
                    throw new CDtFeederResourceException("feederurls & glossary file load error.",
                                                          ex,
                                                          "FED",
                                                          CDtFeederUtility.CreateFullErrorCode(CLASS_ID, METHOD_ID, "001"));
                }
            }
            catch (Exception ex)
            {
                // Every other exception is logged and wrapped as CDtFeederUrlsException. This
                // includes the CDtFeederArgumentException that getUsageType throws for an unknown
                // usage value.
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtFeederUrlsException("Feederurls file load error.",
                                                  ex,
                                                  "FED",
                                                  CDtFeederUtility.CreateFullErrorCode(CLASS_ID, METHOD_ID, "002"));
            }
            finally
            {
                // 関数終了ログ
                CDtDefines.Logger.LogFunctionEnd("CDtFeederConnectionUrls." + CIwLogger.GetMethodName("GetFeederUrls"));

                // 性能ログ終了
                CDtDefines.Logger.LogPerformanceEnd("GetFeederUrls");
            }
        }

        /// <summary>
        /// usage属性を取得する
        /// </summary>
        /// <param name="i_usage">usage属性値</param>
        /// <returns>usageType</returns>
        /// <exception cref="CDtFeederArgumentException">想定外のusageが格納されていた場合</exception>
        /// <exception cref="CDtFeederUrlsException">usage取得に失敗した場合</exception>
        private static DtUsageType getUsageType( string i_usage )
        {
            const string METHOD_ID = "02";
            try
            {
                // Matching ignores case, so "Both" or "ONLY" are accepted; null or any other value
                // ends in the throw below.
                if (string.Compare(USAGE_BOTH, i_usage, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return DtUsageType.BOTH;
                }
                else if (string.Compare(USAGE_ONLY, i_usage, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return DtUsageType.OMLY;
                }
                else
                {
                    throw new CDtFeederArgumentException("Usage type error.",
                                                          "FED",
                                                          CDtFeederUtility.CreateFullErrorCode(CLASS_ID, METHOD_ID, "001"));

                }
            }
            catch (CDtFeederArgumentException)
            {
                // CDtFeederArgumentExceptionをスローしてきたら、再スローする。
                throw;
            }
            catch (Exception ex)
            {
                // The argument exception is rethrown unchanged by the handler above, so only
                // unexpected failures are wrapped here.
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtFeederUrlsException("Feederurls Usage Type error.",
                                                  ex,
                                                  "FED",
                                                  CDtFeederUtility.CreateFullErrorCode(CLASS_ID, METHOD_ID, "002"));
            }
        }

        /// <summary>
        /// スペック記載ロジックからFeeder URLを返します.
        /// </summary>
        /// <param name="i_urlsDictionary">設定ファイルから取得したURLディクショナリ</param>
        /// <returns>URL配列</returns>
        private static List<string> getCultureUrls(Dictionary<string, string> i_urlsDictionary)
        {
            const string METHOD_ID = "02";

            List<string> resultList = new List<string>();
            try
            {
                string currentCultureString = CDtFeederUtility.GetLocaleString();

                // Keys are URLs and values are language strings. A key is kept when its language
                // equals the current locale string ignoring case, or when its language is null or
                // empty, so such entries are kept for every locale. Example: with locale "en-US"
                // and {a: "en-US", b: "", c: "fr-FR"}, the result is [a, b], in the dictionary's
                // enumeration order.
                foreach (string key in i_urlsDictionary.Keys)
                {
                    string language = i_urlsDictionary[key];
                    if (string.Compare(currentCultureString, language, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        resultList.Add(key);
                    }

                    if (string.IsNullOrEmpty(language))
                    {
                        resultList.Add(key);
                    }
                }
                // Returns an empty list, not null, when nothing matches.
                return resultList;
            }
            catch (Exception ex)
            {
                // Wrapping as CDtFeederUrlsException lets GetFeederUrls fall back to the resource
                // URL in the OMLY case.
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtFeederUrlsException("Feederurls CultureUrls error.",
                                                  ex,
                                                  "FED",
                                                  CDtFeederUtility.CreateFullErrorCode(CLASS_ID, METHOD_ID, "001"));
            }
        }

        /// <summary>
        /// リソースファイルからFeederサイトURLを取得
        /// </summary>
        /// <returns>URL配列</returns>
        private static string[] getFeederSiteUrlFromGlossaryResource()
        {
            // TryFindResource returns null instead of throwing when the key is absent, and the as
            // cast gives null for a non-string resource, so the single array entry can be null.
            // Application.Current must be set.
            string url = Application.Current.TryFindResource(FEEDER_SITE_URL) as string;

            return new[] { url };
        }
    }
}
