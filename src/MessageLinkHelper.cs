using System;
using torneTec.CmnEcuConfigBaseServices;

namespace torneTec.SystemDesk.Libraries.BSWPluginBase
{
    /// <summary>
    /// Builds the XML entity links that checker messages use to point back at a configuration
    /// element by its source guid.
    /// </summary>
    public static class MessageLinkHelper
    {
        /// <summary>
        /// Generates message links for different configuration elements
        /// </summary>
        /// <param name="o">Object of ContainerBase, ParameterBase or Module</param>
        /// <returns>Link string</returns>
        public static string GenerateMessageLink(Object o)
        {
            // The type checks run in a fixed order and the first match wins, so an object of more
            // than one of these types gets the container link.
            ContainerBase containerBase = o as ContainerBase;

            if (containerBase != null)
            {
                return GetEcuConfigurationContainerLink(containerBase.SourceGuid);
            }

            ParameterBase parameterBase = o as ParameterBase;

            if (parameterBase != null)
            {
                return GetParameterValueLink(parameterBase.SourceGuid);
            }

            Module module = o as Module;

            if (module != null)
            {
                return GetModuleConfigurationLink(module.SourceGuid);
            }

            // Null or any other type yields an empty link rather than an exception.
            return String.Empty;
        }

        /// <summary>
        /// Get module configuration link for checker validate messages
        /// </summary>
        /// <param name="guid">The guid for the module configuration</param>
        /// <returns>Link string</returns>
        public static string GetModuleConfigurationLink(Guid guid)
        {
            // The guid is written in its default hyphenated form, and the type names the entity
            // class together with its assembly identity, so both must match what the consumer
            // resolves.
            return "<entity>" +
                       "<guid>" + guid + "</guid>" +
                       "<type>" + "torneTec.SystemDesk.Entities.EcuConfigurations.ModuleConfiguration, " + "torneTec.SystemDesk.Entities, Version=1.0.0.0, Culture=neutral, PublicKeyToken=f9604847d8afbfbb" + "</type>" +
                       "<qualified-name></qualified-name>" +
                       "</entity>";
        }

        /// <summary>
        /// Get parameter value link for checker validate messages
        /// </summary>
        /// <param name="guid">The guid for the parameter value</param>
        /// <returns>Link string</returns>
        public static string GetParameterValueLink(Guid guid)
        {
            return "<entity>" +
                       "<guid>" + guid + "</guid>" +
                       "<type>" + "torneTec.SystemDesk.Entities.EcuConfigurations.Core.ParameterValue, " + "torneTec.SystemDesk.Entities, Version=1.0.0.0, Culture=neutral, PublicKeyToken=f9604847d8afbfbb" + "</type>" +
                       "<qualified-name></qualified-name>" +
                       "</entity>";
        }

        /// <summary>
        /// Get ecu configuration container link for checker validate messages
        /// </summary>
        /// <param name="guid">The guid for the ecu configuration container</param>
        /// <returns>Link string</returns>
        public static string GetEcuConfigurationContainerLink(Guid guid)
        {
            return "<entity>" +
                       "<guid>" + guid + "</guid>" +
                       "<type>" + "torneTec.SystemDesk.Entities.EcuConfigurations.Core.EcuConfigurationContainer, " + "torneTec.SystemDesk.Entities, Version=1.0.0.0, Culture=neutral, PublicKeyToken=f9604847d8afbfbb" + "</type>" +
                       "<qualified-name></qualified-name>" +
                       "</entity>";
        }
    }
}
