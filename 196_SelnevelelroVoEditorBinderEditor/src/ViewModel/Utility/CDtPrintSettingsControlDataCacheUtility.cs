/*
 * Stores and restores a per-printer print settings control data creation result as an XML string
 * held by the model facade. Saving serializes the result with XmlSerializer into an
 * invariant-culture string and hands it to the facade under the printer name. Loading fetches that
 * string, deserializes it, and on success writes the same string back to the facade. Both methods
 * throw ArgumentNullException for a null facade before doing anything else.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility
{
    /// <summary>
    /// Serializable exception with only a parameterless constructor, so instances carry the default
    /// Exception message and no inner exception.
    /// </summary>
    [Serializable]
    public class CDtPrintSettingsControlDataCreationCancelException : Exception
    {

        public CDtPrintSettingsControlDataCreationCancelException()
        {
        }
    }

    public static class CDtPrintSettingsControlDataCacheUtility
    {
        public static void SavePrintSettingsControlDataCreationResultFile(string i_printerName, CDtModelFacade i_modelFacade, CDtPrintSettingsControlDataCreationResult i_printSettingsControlDataCreationResult)
        {
            if (i_modelFacade == null)
            {
                throw new ArgumentNullException("i_modelFacade");
            }

            using (StringWriter textWriter = new StringWriter(CultureInfo.InvariantCulture))
            {
                // A new serializer is built on each call; if the result type stops being
                // XML-serializable, this constructor throws InvalidOperationException.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(CDtPrintSettingsControlDataCreationResult));
                xmlSerializer.Serialize(textWriter, i_printSettingsControlDataCreationResult);
                i_modelFacade.SetPrintSettingsControlDataCreationResult(i_printerName, textWriter.ToString());
            }
        }

        public static CDtPrintSettingsControlDataCreationResult LoadPrintSettingsControlDataCreationResultFile(string i_printerName, CDtModelFacade i_modelFacade)
        {
            CDtPrintSettingsControlDataCreationResult result = null;
            if (i_modelFacade == null)
            {
                throw new ArgumentNullException("i_modelFacade");
            }

            string cache = i_modelFacade.GetPrintSettingsControlDataCreationResult(i_printerName);
            // A null or empty string skips deserialization, and the method returns null.
            if (string.IsNullOrEmpty(cache) == false)
            {
                using (StringReader textReader = new StringReader(cache))
                {
                    XmlReader xmlReader = XmlReader.Create(textReader);
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(CDtPrintSettingsControlDataCreationResult));

                    // Malformed or mismatched XML makes Deserialize throw
                    // InvalidOperationException, which reaches the caller; the facade is not
                    // written in that case.
                    result = xmlSerializer.Deserialize(xmlReader) as CDtPrintSettingsControlDataCreationResult;
                    if (result != null)
                    {
                        i_modelFacade.SetPrintSettingsControlDataCreationResult(i_printerName, cache);
                    }
                }
            }

            return result;
        }
    }
}
