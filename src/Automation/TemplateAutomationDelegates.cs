/*
 * Declares a void callback that receives a module configuration, a string-to-string parameter map
 * and a plugin message mode.
 */
using System.Collections.Generic;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.Components.AutomationFacade;

namespace torneTec.SystemDesk.Libraries.BSWPluginBase.Automation
{
    public delegate void ImportTemplateDelegate(IModuleConfiguration moduleConfiguration, Dictionary<string, string> parameters, PluginMessageMode pluginMessageMode);
}
