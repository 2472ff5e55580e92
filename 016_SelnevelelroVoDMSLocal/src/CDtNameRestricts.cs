/*
 * Loads the name-restriction XML embedded in the assembly and derives the maximum location length
 * from it. GetRestrictsString reads the resource once and keeps the text, with its declaration, in
 * a static field. LocationMaxLength parses that text for a length.max value under a url element
 * and caches the number.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace Selnevel.elroVo.DMS.Local
{
    internal static class CDtNameRestricts
    {
        private static string s_restricts = null;
        private static int s_locationMaxLength = 0;

        public static int LocationMaxLength
        {
            get
            {
                // A value of zero or less means not yet computed. A parsed value of 0 or less is
                // therefore re-read on every call.
                if (s_locationMaxLength <= 0)
                {
                    bool found = false;

                    string restrictsString = CDtNameRestricts.GetRestrictsString();
                    // XmlDocument keeps its default of dropping insignificant whitespace. The
                    // ChildNodes.Count == 1 checks below rely on whitespace not appearing as
                    // nodes.
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(restrictsString);

                    XmlElement root = doc.DocumentElement;
                    // The expected shape is a root with exactly one child, whose url child has
                    // exactly one length.max child holding a single text node. Any other shape
                    // leaves found false.
                    if (root.HasChildNodes && root.ChildNodes.Count == 1)
                    {
                        XmlNode nameRestrictNode = root.ChildNodes[0];
                        if (nameRestrictNode.HasChildNodes)
                        {
                            // Every matching url element is visited, so if there are several, the
                            // last one wins.
                            foreach(XmlNode childNode in nameRestrictNode.ChildNodes)
                            {
                                if ("url".Equals(childNode.Name)
                                    && childNode.HasChildNodes
                                    && childNode.ChildNodes.Count == 1)
                                {
                                    XmlNode lengthMaxNode = childNode.FirstChild;
                                    if ("length.max".Equals(lengthMaxNode.Name)
                                        && lengthMaxNode.HasChildNodes
                                        && lengthMaxNode.ChildNodes.Count == 1)
                                    {
                                        // The value is parsed with the current thread's culture.
                                        // Non-numeric text throws FormatException here.
                                        s_locationMaxLength = 
                                            Convert.ToInt32(lengthMaxNode.FirstChild.Value, Thread.CurrentThread.CurrentCulture);
                                        found = true;
                                    }
                                }
                            }
                        }
                        
                    }

                    if (!found)
                    {
                        // The default is 220 when the XML lacks the expected shape.
                        s_locationMaxLength = 220;
                    }
                }
                return s_locationMaxLength;
            }
        }


        public static string GetRestrictsString()
        {
            // Emptiness is the not-loaded test, so an empty resource text would be reloaded on
            // every call.
            if (string.IsNullOrEmpty(s_restricts))
            {
                s_restricts = getNameRestricts();
            }
            return s_restricts;
        }

        private static string getNameRestricts()
        {
            XDocument doc = loadTemplate();
            // XDocument.ToString omits the declaration, so it is prepended. A document without one
            // would make Declaration null and throw here.
            return doc.Declaration.ToString() + doc.ToString();
        }

        private static XDocument loadTemplate()
        {
            const string resourceName = "Selnevel.elroVo.DMS.Local.Template.NameRestrict.xml";
            System.IO.Stream stream = null;
            try
            {
                // GetManifestResourceStream returns null for a missing resource, and StreamReader
                // then throws ArgumentNullException.
                stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                using (TextReader tr = new StreamReader(stream))
                {
                    // The reader now owns the stream and closes it when disposed. Nulling the
                    // local keeps the finally block from closing it again; that block acts only if
                    // creating the reader failed.
                    stream = null;
                    // PreserveWhitespace keeps the resource's whitespace in the cached text.
                    return XDocument.Load(tr, LoadOptions.PreserveWhitespace);
                }
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                    ((IDisposable)stream).Dispose();
                    stream = null;
                }
            }
        }
    }
}
