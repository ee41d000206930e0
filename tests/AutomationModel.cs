/*
 * Builds the smallest automation model that the template tests need: NewEcuConfiguration walks
 * from project through system, hardware topology and ECU instance down to one ECU configuration,
 * and AddModule adds module configurations to it.
 */
using torneTec.SystemDesk.Components.AutomationFacade;

namespace BSWPluginBase.Tests
{
    /// <summary>Builds the automation stand-in's tree down to an ECU configuration.</summary>
    internal static class AutomationModel
    {
        public static EcuConfiguration NewEcuConfiguration(Application application = null)
        {
            var project = new Project("Project", application ?? new Application());
            return project.ArSystems.Add("System").HardwareTopology.EcuInstances.Add("Ecu").EcuConfigurations.Add("EcuConfig");
        }

        public static IModuleConfiguration AddModule(this IEcuConfiguration ecuConfiguration, string name)
        {
            // For "Com" the file name is "Com.arxml" and the definition path ends in "/Com".
            return ecuConfiguration.ModuleConfigurations.Add(name + ".arxml", "/torneTec/" + name);
        }
    }
}
