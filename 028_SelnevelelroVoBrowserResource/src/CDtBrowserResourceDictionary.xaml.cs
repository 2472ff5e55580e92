/*
 * Lets several dictionaries in XAML name the same Source URI while loading it only once: the first
 * instance per URI loads the file and registers itself in a static map, and each later instance
 * merges that first one.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Selnevel.elroVo.Browser.Resource
{
    /// <summary>
    /// Cache for Resource Files
    /// </summary>
    public class CDtBrowserResourceDictionary : ResourceDictionary
    {
        public CDtBrowserResourceDictionary()
        {
        }

        private static Dictionary<Uri, ResourceDictionary> s_sharedDictionaries =
                                                   new Dictionary<Uri, ResourceDictionary>();


        private Uri m_sourceUri;
        public new Uri Source
        {
            get
            {
                return this.m_sourceUri;
            }
            set
            {
                this.m_sourceUri = value;
                // The static map is read and written without a lock and is never cleared, so
                // registered dictionaries stay referenced for the life of the process.
                if (!s_sharedDictionaries.ContainsKey(value))
                {
                    base.Source = value;
                    s_sharedDictionaries.Add(value, this);
                }
                else
                {
                    this.MergedDictionaries.Add(s_sharedDictionaries[value]);
                }
            }
        }
    }
}
