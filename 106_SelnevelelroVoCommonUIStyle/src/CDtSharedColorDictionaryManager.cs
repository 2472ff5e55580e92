// --- CLASS PROLOG ----------------------------------------------------------
//pp NAMESPACE: Style
//pp CLASS:     CDtSharedColorDictionaryManager
// <summary>
/// 共有するカラー情報を管理するクラスです。
/// </summary>
// ---------------------------------------------------------------------------
using Selnevel.elroVo.Common.SystemSettings.GeneralSystemSettings.Common;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Selnevel.elroVo.CommonUI.Style
{
    /// <summary>
    /// Keeps one loaded colour ResourceDictionary per theme value, loading each lazily on first
    /// request and reusing it afterwards; StyleColor decides which one SharedColorDictionary hands
    /// out.
    /// </summary>
    public static class CDtSharedColorDictionaryManager
    {
        #region Public Properties

        /// <summary>
        /// Setting this loads nothing by itself; the next read of SharedColorDictionary loads or
        /// reuses the dictionary for the new theme, starting from BLUE by default.
        /// </summary>
        public static DtThemeColor StyleColor
        {
            get { return s_styleColor; }
            set { s_styleColor = value; }
        }

        //pp property: SharedColorDictionary
        /// <summary>
        /// 共有するカラー情報の辞書データへの参照を取得します。
        /// </summary>
        /// <value>共有するカラー情報の辞書データへの参照</value>
        public static ResourceDictionary SharedColorDictionary
        {
            get
            {
                // The lock turns create-table, check, load and Add into one step, so two threads
                // asking for an uncached theme cannot both load it and both call Add, which would
                // throw on the duplicate key.
                lock (s_sharedColorDictionaryTableLock)
                {
                    if (s_sharedColorDictionaryTable == null)
                    {
                        s_sharedColorDictionaryTable = new Dictionary<DtThemeColor, ResourceDictionary>();
                    }

                    // Each theme is loaded at most once, so later reads of the same theme return
                    // the same instance and any change made to it is seen by every caller.
                    if (!s_sharedColorDictionaryTable.ContainsKey(s_styleColor))
                    {
                        Uri uri;
                        // Theme to file: BLACK uses 01, BLUE 02, GREEN 03, RED 04, PINK 05; for
                        // example StyleColor = RED loads StyleColor04.xaml.
                        if(s_styleColor == DtThemeColor.BLACK)
                        {
                            uri = new Uri(@"/elroVo.CommonUI.Style;component/StyleColor01.xaml", UriKind.Relative);
                        }
                        else if (s_styleColor == DtThemeColor.BLUE)
                        {
                            uri = new Uri(@"/elroVo.CommonUI.Style;component/StyleColor02.xaml", UriKind.Relative);
                        }
                        else if (s_styleColor == DtThemeColor.GREEN)
                        {
                            uri = new Uri(@"/elroVo.CommonUI.Style;component/StyleColor03.xaml", UriKind.Relative);
                        }
                        else if (s_styleColor == DtThemeColor.RED)
                        {
                            uri = new Uri(@"/elroVo.CommonUI.Style;component/StyleColor04.xaml", UriKind.Relative);
                        }
                        else if (s_styleColor == DtThemeColor.PINK)
                        {
                            uri = new Uri(@"/elroVo.CommonUI.Style;component/StyleColor05.xaml", UriKind.Relative);
                        }
                        else
                       {
                            // Any other theme value falls back to the BLUE file but is
                            // cached under its own key, so it gets a separate instance of the same
                            // colours.
                            uri = new Uri(@"/elroVo.CommonUI.Style;component/StyleColor02.xaml", UriKind.Relative);
                        }
                        // The cast needs the XAML root to be a ResourceDictionary; if loading or
                        // casting throws, nothing is added, so the next read tries again.
                        var dictionary = (ResourceDictionary)Application.LoadComponent(uri);

                        s_sharedColorDictionaryTable.Add(s_styleColor, dictionary);
                    }
                }

                // Looks up the entry for s_styleColor, which the block above has added if it was
                // missing.
                return s_sharedColorDictionaryTable[s_styleColor];
            }
        }

        #endregion

        #region Private Fields
        //pp variable: s_sharedColorDictionaryTable
        /// <summary>
        /// 共有するカラー情報の辞書データを管理するテーブルです。
        /// </summary>
        private static IDictionary<DtThemeColor, ResourceDictionary> s_sharedColorDictionaryTable = null;

        // Preset Theme
        private static DtThemeColor s_styleColor = DtThemeColor.BLUE;
        //pp variable: s_sharedColorDictionaryTableLock
        /// <summary>
        /// 共有するカラー情報の辞書データを管理するテーブルへのアクセス時、排他処理するためのオブジェクトです。
        /// </summary>
        private static object s_sharedColorDictionaryTableLock = new object();

        #endregion
    }
}
