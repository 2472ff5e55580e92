using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using System.Collections.Generic;


namespace Selnevel.elroVo.DMS.NewDM
{
    /// <summary>
    /// Client to use CabinetList for NewDM. This class can to get CabinetList from CDtClientEnvironment.
    /// </summary>
    internal class CDtCabinetListClient
    {
        /// <summary>
        /// Each getter reads the environment at call time and nothing is cached, so results follow
        /// later changes to the environment.
        /// </summary>
        private CDtClientEnvironment ClientEnvironment { get; set; }
        /// <summary>
        /// Private so that an instance is always built with an environment.
        /// </summary>
        private CDtCabinetListClient() { }

        /// <summary>
        /// The constructor for CDtCabinetListClient.
        /// </summary>
        /// <param name="i_environment">CDtClientEnvironment</param>
        public CDtCabinetListClient(CDtClientEnvironment i_environment)
        {
            // Not null-checked; a null environment fails at the first getter call.
            this.ClientEnvironment = i_environment;
        }

        /// <summary>
        /// Get CabinetCapability from CDtClientEnviroment.
        /// </summary>
        /// <returns>CabinetCapability</returns>
        public CDtCabinetCapability GetCabinetCapability()
        {
            return ClientEnvironment.CabinetCapability;
        }

        /// <summary>
        /// Get CabinetProperties from CDtClientEnviroment.
        /// </summary>
        /// <returns>CabinetProperties</returns>
        public IList<CDtItemProperty> GetCabinetProperties()
        {
            return ClientEnvironment.CabinetProperties;
        }

        /// <summary>
        /// Get CabinetItemPropertyDefinition from CDtClientEnviroment. 
        /// The CabinetItemPropertyDefinition has ExtensionProperties as a list of CDtItemProperty.
        /// </summary>
        /// <returns>CDtCabinetItemPropertyDefinition</returns>
        public CDtCabinetItemPropertyDefinition GetItemPropertyDefinitions()
        {
            return ClientEnvironment.CabinetItemPropertyDefinition;
        }

        /// <summary>
        /// Get ExtensionItemProperties from CDtClientEnviroment.
        /// This method gets ExtensionItemProperties from CabinetItemPropertyDefinition.
        /// </summary>
        /// <returns>ExtensionItemProperties</returns>
        public IList<CDtItemProperty> GetExtensionItemProperties()
        {
            return GetItemPropertyDefinitions().ExtensionProperties;
        }
        /// <summary>
        /// Get nameRestrict from CDtClientEnviroment.
        /// </summary>
        /// <returns>Name restriction</returns>
        public string GetNameRestrict()
        {
            return ClientEnvironment.NameRestrict;
        }
    }
}
