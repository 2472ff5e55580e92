/*
 * Holds paging state for a search that combines one WDS cursor with one cursor per FSD target, and
 * round-trips that state through an XML string. Setting WDSPagingKey, even to null, marks the WDS
 * side as initialized. SerializeMe drops finished FSD cursors. It returns null once WDS is done,
 * the FSD targets are loaded or WDS is unavailable, and no cursors remain. Otherwise it writes
 * every field as XML, and Deserialize reads the same elements back.
 */
using System;
using System.Collections.Generic;
using System.Globalization; 
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Selnevel.elroVo.DMS.Local
{
    class CDtPagingKeyLocal
    {
        private string m_wdsPagingKey;
        private bool m_initialized;

        internal CDtPagingKeyLocal()
        {
            // This goes through the setter, which also sets m_initialized.
            this.WDSPagingKey = null;
            this.FSDPagingKeys = new Dictionary<string, string>();
            this.IsWdsAvailable = true;
            this.IsFSDTargetsLoaded = false;

            // This undoes the flag set by the WDSPagingKey setter above. Without it, a brand-new
            // key would report WDSCompleted as true.
            m_initialized = false;
        }

        internal CDtPagingKeyLocal(string wdsPagingKey) : this()
        {
            // A null key skips the setter and leaves the key uninitialized. A non-null key marks
            // it initialized.
            if (wdsPagingKey != null)
            {
                this.WDSPagingKey = wdsPagingKey;
            }
        }

        internal bool IsWdsAvailable { get; set; }
        internal bool WDSCompleted {
            // This is true only after a key has been assigned and it is null, meaning the WDS
            // cursor has run out.
            get { return m_initialized && this.WDSPagingKey == null; }
        }
        internal string WDSPagingKey {
            get { return m_wdsPagingKey; }
            set
            {
                m_wdsPagingKey = value;
                m_initialized = true;
            }
        }
        internal bool IsFSDTargetsLoaded { get; set; }
        internal IDictionary<string, string> FSDPagingKeys { get; set; }

        internal string SerializeMe()
        {
            // 使用済みのカーソルを削除する。
            string[] completedKeys = (from x in this.FSDPagingKeys where string.IsNullOrEmpty(x.Value) select x.Key).ToArray();
            // Keys are copied into an array first, because removing from the dictionary while
            // enumerating it would throw.
            for(int i = 0; i < completedKeys.Count(); i++)
            {
                this.FSDPagingKeys.Remove(completedKeys[i]);
            }

            if(this.WDSCompleted)
            {
                // The non-short-circuit | still gives a plain OR of the two flags.
                if((this.IsFSDTargetsLoaded | (!IsWdsAvailable)))
                {
                    if (this.FSDPagingKeys.Count == 0)
                    {
                        // 登録した対象がすべて終了したならば続きはない。
                        return null;
                    }
                }
            }

            // シリアライズ処理を書く。
            XDocument doc;

            // A null WDSPagingKey writes an empty element. Booleans are written in lowercase.
            doc = new XDocument(
                new XDeclaration("1.0", "utf-16", "yes"),
                new XElement("Root", new XElement[] {
                    new XElement("IsWdsAvailable", this.IsWdsAvailable),
                    new XElement("WDSPagingKey", this.WDSPagingKey),
                    new XElement("initialized", this.m_initialized),
                    new XElement("IsFSDTargetsLoaded", this.IsFSDTargetsLoaded),
                    new XElement("FSDPagingKeys")
                }));

            XElement elem = doc.Descendants("FSDPagingKeys").First();
            foreach (KeyValuePair<string, string> kvp in this.FSDPagingKeys)
            {
                elem.Add(new XElement("FSDPagingKey",
                        new XAttribute("Key", kvp.Key),
                        kvp.Value
                        )
                );
            }

            StringBuilder sb = new StringBuilder();
            // Saving to a StringWriter produces UTF-16 text, matching the declared encoding.
            using (StringWriter sw = new StringWriter(sb, CultureInfo.CurrentCulture))
            {
                doc.Save(sw);
                sw.Close();

                // The builder still holds the text after the writer is closed.
                return sb.ToString();
            }
        }

        internal static CDtPagingKeyLocal Deserialize(string metaPagingKey)
        {
            XDocument doc;

            using (StringReader sr = new StringReader(metaPagingKey))
            {
                // Malformed XML throws here. Any missing element below makes First() throw
                // InvalidOperationException.
                doc = XDocument.Load(sr);
            }

            CDtPagingKeyLocal ret = new CDtPagingKeyLocal();
            // Booleans were written in lowercase, hence the case-insensitive comparison with
            // "True".
            ret.IsWdsAvailable = bool.TrueString.Equals(
                (from x in doc.Descendants("IsWdsAvailable") select x).First().Value,
                StringComparison.OrdinalIgnoreCase);
            string wdsPagingKey = (from x in doc.Descendants("WDSPagingKey") select x).First().Value;
            // Empty becomes null, so a WDS key saved as null survives the round trip.
            ret.WDSPagingKey = string.IsNullOrEmpty(wdsPagingKey) ? null : wdsPagingKey;
            // This restores the saved flag, overriding the true set by the WDSPagingKey setter
            // just above.
            ret.m_initialized = bool.TrueString.Equals(
                (from x in doc.Descendants("initialized") select x).First().Value,
                StringComparison.OrdinalIgnoreCase);
            ret.IsFSDTargetsLoaded = bool.TrueString.Equals(
                (from x in doc.Descendants("IsFSDTargetsLoaded") select x).First().Value,
                StringComparison.OrdinalIgnoreCase);
            foreach (XElement elem in (from x in doc.Descendants("FSDPagingKey") select x))
            {
                // A duplicate Key attribute makes Add throw ArgumentException. A missing Key
                // attribute throws NullReferenceException.
                ret.FSDPagingKeys.Add(new KeyValuePair<string, string>(
                    elem.Attribute("Key").Value,
                    elem.Value));
            }
            return ret;
        }
    }
}
