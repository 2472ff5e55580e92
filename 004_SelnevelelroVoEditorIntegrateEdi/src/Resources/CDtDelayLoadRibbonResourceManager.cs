/*
 * Keeps a process-wide list of ribbon resource dictionaries loaded after startup, merges each into
 * the application's resources once, and reports their string keys. A lock guards the list so that
 * additions and key listing can come from different threads.
 */
using System.Collections.Generic;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Resources
{
    /// <summary>
    /// 起動後に遅れて読み込むリボンのリソース (ツールタブのコントロールなど) を管理する。
    /// 追加したリソースはアプリケーションのリソースにマージし、そのキー (コントロールID) を覚えておく。
    /// </summary>
    internal static class CDtDelayLoadRibbonResourceManager
    {
        /// <summary>排他用オブジェクト</summary>
        private static readonly object s_lockObject = new object();

        /// <summary>追加したリソース</summary>
        private static readonly List<ResourceDictionary> s_resources = new List<ResourceDictionary>();

        /// <summary>
        /// リボンのリソースを追加する (アプリケーションのリソースにマージする。追加済みのものは何もしない)
        /// </summary>
        /// <param name="i_resource">リソース</param>
        internal static void AddRibbonResource(ResourceDictionary i_resource)
        {
            if (i_resource == null)
            {
                return;
            }

            lock (s_lockObject)
            {
                // A dictionary already in the list is ignored, so repeated calls neither merge it
                // twice nor duplicate its keys.
                if (s_resources.Contains(i_resource))
                {
                    return;
                }
                s_resources.Add(i_resource);
            }

            // Merging happens outside the lock. With no current Application the dictionary is only
            // recorded, and its keys are still reported.
            if (Application.Current != null && !Application.Current.Resources.MergedDictionaries.Contains(i_resource))
            {
                Application.Current.Resources.MergedDictionaries.Add(i_resource);
            }
        }

        /// <summary>
        /// 追加したリソースの文字列のキーを取得する
        /// </summary>
        /// <returns>キーの一覧 (追加順)</returns>
        internal static IEnumerable<string> GetResourceKeys()
        {
            List<string> keys = new List<string>();
            HashSet<string> seen = new HashSet<string>();
            lock (s_lockObject)
            {
                foreach (ResourceDictionary resource in s_resources)
                {
                    foreach (object key in resource.Keys)
                    {
                        string stringKey = key as string;
                        // Non-string keys are skipped, and a key found in several dictionaries is
                        // listed once, at its first place. For example, keys a and b in the first
                        // dictionary and b and c in the second give a, b, c.
                        if (stringKey != null && seen.Add(stringKey))
                        {
                            keys.Add(stringKey);
                        }
                    }
                }
            }
            return keys;
        }
    }
}
