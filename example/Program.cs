// Example: BSWPluginBase on a small ECU configuration built in the automation stand-in of stubs/.
using System;
using System.IO;
using System.Linq;
using torneTec.SystemDesk.Components.AutomationFacade;
using torneTec.SystemDesk.Libraries.BSWPluginBase.Automation;

namespace Example
{
    /// <summary>
    /// Builds a one-ECU configuration in the in-memory model and adds a module configuration to it.
    /// It then drives AutomationHelper step by step: the module's component, behaviour,
    /// implementation and runnable; the task for that runnable; the task's sample time; and the
    /// runnables mapped to the task. Each result feeds a later call. Last, it renders a one-line
    /// template for the module.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // The Project holds this Application, which EcuConfiguration.Root finds by walking
            // Parent links up to the project.
            var project = new Project("Project", new Application());
            var ecuConfiguration = project.ArSystems.Add("System").HardwareTopology.EcuInstances.Add("Ecu").EcuConfigurations.Add("EcuConfiguration");
            // The module configuration takes its name from the last segment of the definition
            // path, Com, so in this model its qualified path is
            // /Project/System/Ecu/EcuConfiguration/Com.
            var com = ecuConfiguration.ModuleConfigurations.Add(@".\BswPlugins\torneTec_Com.arxml", "/torneTec/Com");

            var implementation = AutomationHelper.CreateOrGetImplementation(com);
            var internalBehavior = AutomationHelper.CreateOrGetInternalBehavior(com);
            var runnable = AutomationHelper.CreateOrGetRunnable(internalBehavior, "Com_MainFunction");
            Console.WriteLine("Component:      " + AutomationHelper.GetQualifiedName(AutomationHelper.GetExistingAtomicSwc(com)));
            Console.WriteLine("Behaviour:      " + AutomationHelper.GetQualifiedName(internalBehavior));
            Console.WriteLine("Implementation: " + AutomationHelper.GetQualifiedName(implementation));
            Console.WriteLine("Runnable:       " + AutomationHelper.GetQualifiedName(runnable));

            var task = AutomationHelper.MapMainFunctionToTask(runnable, "Task10ms", ecuConfiguration);
            Console.WriteLine("Task:           " + AutomationHelper.GetQualifiedName(task));

            AutomationHelper.SetTaskSampleTime(task, 0.01);
            // Prints the comparison both with the value just set and with a different one.
            Console.WriteLine("Sample time:    0.01 set, compared with 0.01: " + AutomationHelper.CompareTaskSampleTime(task, 0.01)
                + ", with 0.005: " + AutomationHelper.CompareTaskSampleTime(task, 0.005));

            var mapped = AutomationHelper.SearchRunnablesMappedToTask(ecuConfiguration, task).Select(r => r.Name);
            Console.WriteLine("Mapped to task: " + string.Join(", ", mapped));

            string templateFile = Path.Combine(Path.GetTempPath(), "Com_Cfg.h.st");
            // The placeholders use Com, the name the module configuration got from its definition
            // path.
            File.WriteAllText(templateFile, "#define $Com.Name$_MODULE_NAME \"$Com.Name$\"");
            var templateHelper = new TemplateAutomationHelper(templateFile, com);
            templateHelper.ProcessTemplate();
            Console.WriteLine("Rendered " + templateHelper.OutputFileName + ": " + File.ReadAllText(templateHelper.OutputFileName));
        }
    }
}
