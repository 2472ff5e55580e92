/*
 * Updates the properties of one DMS item through the web service. UpdateFileProperties validates
 * the item and the property list, then converts each property into a FileProperty holding its
 * canonical name and its value as a string. It sends them all in a single call. If the service
 * reports a duplicate, the method rebuilds the exception so that it carries the path the new name
 * would have.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.NewDM.WebDocumentService;

namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// Its one operation depends on ClientEnvironment, which supplies the cabinet path, the server
    /// date settings, the site path and the web service communicator.
    /// </summary>
    internal class CDtUpdateItemPropertiesClient
    {
        public CDtClientEnvironment ClientEnvironment { get; set; }
        #region コンストラクタ

        /// <summary>
        /// Kept private so that instances are created only with an environment.
        /// </summary>
        private CDtUpdateItemPropertiesClient()
        {
        }

        public CDtUpdateItemPropertiesClient(CDtClientEnvironment i_environment)
        {
            ClientEnvironment = i_environment;
        }
        #endregion

        public void UpdateFileProperties(CDtItem i_item, IList<CDtItemProperty> i_properties)
        {
            CDtArgumentValidator.ValidateArgument(ClientEnvironment.CabinetPath, i_item);
            CDtArgumentValidator.ValidateArgument(i_properties);
            CDtArgumentValidator.ValidateUpdatePropertiesArgument(i_properties);


            // An empty list passes validation but sends nothing to the server.
            if (0 < i_properties.Count)
            {
                // Uses the server's date settings so that date values are formatted as the server
                // expects.
                CDtItemPropertyValueConvertor convertor = new CDtItemPropertyValueConvertor(ClientEnvironment.ServerDateInfo);
                // 引数作成
                List<FileProperty> properties = new List<FileProperty>();
                for (int i = 0; i < i_properties.Count; i++)
                {
                    FileProperty fileProperty = new FileProperty();
                    fileProperty.PropertyName = i_properties[i].CanonicalName;
                    try
                    {
                        // A null value is sent as a null string, which lets the service clear the
                        // property instead of failing in the convertor.
                        if(i_properties[i].Value == null)
                        {
                            fileProperty.PropertyValue = null;
                        }
                        else
                        {
                            fileProperty.PropertyValue = convertor.GetPropertyValueString(i_properties[i]);
                        }
                    }
                    catch (NotImplementedException e)
                    {
                        // The convertor throws NotImplementedException when a value does not fit
                        // its property's format; it is wrapped with the offending property's text.
                        throw Selnevel.elroVo.DMS.Exception.CDtDMSNotImplementedException.NewInstance(
                            "Mismatch ItemProperty.Format to Value. " + "ItemProperty is " + i_properties[i].ToString(), e);
                    }
                    properties.Add(fileProperty);
                }
                FileProperty[] args = properties.ToArray();

                // 更新（重複エラーの場合は、重複したパスを例外に設定する）
                try
                {
                    // All properties go in one request, addressed by the file reference taken from
                    // the item.
                    ClientEnvironment.WebServiceCommunicator.UpdateFileProperties(ClientEnvironment.SitePath, CDtItemParser.GetFileRef(i_item), args);
                }
                catch (Selnevel.elroVo.DMS.Exception.CDtDuplicatedException ex)
                {
                    // The clashing path is built from the new Name property: with a parent URL
                    // /docs, a name of report and an extension .txt, it becomes /docs/report.txt.
                    CDtItemProperty duplicatedName = i_properties.SingleOrDefault(x => x.Item == "Selnevel.elroVo.Name");
                    throw Selnevel.elroVo.DMS.Exception.CDtDuplicatedException.NewInstance(ex.Message,
                        CDtItemParser.GetParentItemUrl(i_item) + "/" + duplicatedName.Value + CDtItemParser.GetExtension(i_item), ex.InnerException);
                }
            }
        }
    }
}
