/*
 * Pins down how BswcHelper builds and finds a module's component, internal behaviour,
 * implementation and runnables, moves a component's library link, maps main functions to OS tasks
 * and stores task sample times. Each test starts from a fresh EcuConfiguration, so counts of
 * modules, containers and components can be asserted exactly. Most tests create main functions
 * through NewMainFunction, which chains CreateOrGetInternalBehavior and CreateOrGetRunnable. Later
 * lookups such as GetOsTaskForMainFunction and SearchRunnablesMappedToTask are then checked
 * against what the mapping calls built.
 */
using System.Linq;
using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Entities.EcuConfigurations.Core;
using torneTec.SystemDesk.Entities.Projects;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;
using torneTec.SystemDesk.Libraries.BSWPluginBase;
using Xunit;

namespace BSWPluginBase.Tests
{
    public class BswcHelperTests
    {
        /// <summary>
        /// Returns a runnable named after the module plus "_MainFunction". The cast holds because
        /// the implementation's owner is the internal behaviour, as the first test's qualified name
        /// confirms.
        /// </summary>
        private static RunnableValue NewMainFunction(EcuConfiguration ecuConfiguration, string name)
        {
            var module = ecuConfiguration.AddNewModuleConfiguration("/torneTec/" + name);
            var implementation = BswcHelper.CreateOrGetInternalBehavior(module);
            return BswcHelper.CreateOrGetRunnable((InternalBehaviourEntityValue)implementation.Owner, name + "_MainFunction");
        }

        #region Component, behaviour, implementation, runnable

        [Fact]
        public void CreateOrGetInternalBehavior_CreatesTheModulesServiceComponentOnce()
        {
            var ecuConfiguration = new EcuConfiguration("Ecu");
            var com = ecuConfiguration.AddNewModuleConfiguration("/torneTec/Com");

            var implementation = BswcHelper.CreateOrGetInternalBehavior(com);
            var internalBehaviour = (InternalBehaviourEntityValue)implementation.Owner;
            var runnable = BswcHelper.CreateOrGetRunnable(internalBehaviour, "Com_MainFunction");

            // The component is named after the module plus "Swc". The qualified name below shows
            // the chain of component ComSwc, behaviour IB_Com and implementation Impl_Com, and the
            // implementation also becomes the module's ModuleDescription.
            var swc = BswcHelper.GetSoftwareComponent(com, "ComSwc");
            Assert.Same(swc, Assert.Single(ecuConfiguration.EcuSWComposition.AtomicSoftwareComponentValues));
            Assert.Equal(BasicSoftwareComponentKind.ServiceComponent, swc.BasicSoftwareComponentKind);
            Assert.Equal("/Ecu/ComSwc/IB_Com/Impl_Com", implementation.QualifiedName);
            Assert.Same(implementation, com.ModuleDescription);
            Assert.Equal("Com_MainFunction", runnable.Symbol);

            // A second round returns the same objects and adds no runnable. The component lookup
            // is case-sensitive, so "comswc" finds nothing, and a null module gives null.
            Assert.Same(implementation, BswcHelper.CreateOrGetInternalBehavior(com));
            Assert.Same(runnable, BswcHelper.CreateOrGetRunnable(internalBehaviour, "Com_MainFunction"));
            Assert.Single(internalBehaviour.Runnables);
            Assert.Null(BswcHelper.GetSoftwareComponent(com, "comswc"));
            Assert.Null(BswcHelper.GetSoftwareComponent((ModuleConfiguration)null, "ComSwc"));
        }

        [Fact]
        public void CreateOrGetInternalBehavior_AddsWhatAnExistingComponentLacks()
        {
            var ecuConfiguration = new EcuConfiguration("Ecu");
            var com = ecuConfiguration.AddNewModuleConfiguration("/torneTec/Com");
            // A component already named ComSwc, with a behaviour but no implementation, is reused:
            // the helper adds Impl_Com under that behaviour instead of creating a second
            // component.
            var swc = ecuConfiguration.EcuSWComposition.AddNewAtomicSoftwareComponentValue();
            swc.Name = "ComSwc";
            var internalBehaviour = swc.AddNewInternalBehaviour();

            var implementation = BswcHelper.CreateOrGetInternalBehavior(com);

            Assert.Same(internalBehaviour, implementation.Owner);
            Assert.Equal("Impl_Com", implementation.Name);
            Assert.Single(ecuConfiguration.EcuSWComposition.AtomicSoftwareComponentValues);
        }

        #endregion

        #region Library link

        [Fact]
        public void RestoreLibraryLink_LinksTheValueToANewTypeInTheSameFolderAndGroup()
        {
            var swc = new EcuConfiguration("Ecu").EcuSWComposition.AddNewAtomicSoftwareComponentValue();
            swc.Name = "ComSwc";
            var folder = new LibraryFolder("Lib");
            var group = new PackageGroup();
            var type = (AtomicSoftwareComponentType)folder.CreateTypeFromValue(swc);
            group.AddPackageElement(type);

            // Storing returns the linked type and clears the value's link.
            var stored = BswcHelper.StoreLibraryLink(swc);
            Assert.Same(type, stored);
            Assert.Null(swc.LibraryElementLink);

            // Restoring from the stored type creates a new type from the value and puts it in
            // place of the old one in both the folder and the package group, so each still holds
            // one element.
            BswcHelper.RestoreLibraryLink(swc, stored);

            var restored = (AtomicSoftwareComponentType)swc.LibraryElementLink;
            Assert.NotSame(type, restored);
            Assert.Same(restored, Assert.Single(folder.Elements));
            Assert.Same(restored, Assert.Single(group.Elements));
            Assert.Same(group, restored.PackageGroup);

            // Restoring with the type that is already linked keeps that link, and storing from
            // null gives null.
            BswcHelper.RestoreLibraryLink(swc, restored);
            Assert.Same(restored, swc.LibraryElementLink);
            Assert.Null(BswcHelper.StoreLibraryLink(null));
        }

        #endregion

        #region Main functions, runnables and OS tasks

        [Fact]
        public void MapMainFunctionToTask_CreatesTaskSchMAndMappingOnce()
        {
            var ecuConfiguration = new EcuConfiguration("Ecu");
            var mainFunction = NewMainFunction(ecuConfiguration, "Com");

            // The trailing 2 becomes the one parameter of the SchM mapping container. Mapping the
            // same main function to the same task name again returns the existing task and adds no
            // container.
            var task = BswcHelper.MapMainFunctionToTask(mainFunction, "Task10ms", ecuConfiguration, 2);
            Assert.Same(task, BswcHelper.MapMainFunctionToTask(mainFunction, "Task10ms", ecuConfiguration, 2));

            // Mapping creates the Os and SchM module configurations on demand. The test pins the
            // SchM definition file and the task's three parameter values in order.
            var os = Assert.Single(ecuConfiguration.Modules, m => m.DefinitionReference == "/torneTec_Sim/Os");
            var schM = Assert.Single(ecuConfiguration.Modules, m => m.DefinitionReference == "/torneTec/SchM");
            Assert.Equal(@".\BswPlugins\torneTec_SchM_3.2.arxml", schM.DefinitionFilename);
            Assert.Same(task, Assert.Single(os.Container));
            Assert.Equal(new[] { "NON", "0", "1" }, task.ParameterValues.Select(p => p.ValueString));
            var mapping = Assert.Single(schM.Container);
            Assert.Equal("2", Assert.Single(mapping.ParameterValues).ValueString);
            Assert.Same(task, BswcHelper.GetOsTaskForMainFunction(ecuConfiguration, mainFunction));
            Assert.Equal(new[] { mainFunction }, BswcHelper.SearchRunnablesMappedToTask(ecuConfiguration, task));
        }

        [Fact]
        public void MapMainFunctionToTask_MovesTheMainFunctionAndFallsBackToAMappingOfItsName()
        {
            var ecuConfiguration = new EcuConfiguration("Ecu");
            var mainFunction = NewMainFunction(ecuConfiguration, "Com");
            var first = BswcHelper.MapMainFunctionToTask(mainFunction, "Task10ms", ecuConfiguration);
            var second = BswcHelper.MapMainFunctionToTask(NewMainFunction(ecuConfiguration, "Dcm"), "Task5ms", ecuConfiguration);

            // The overload that takes a task object moves the mapping: afterwards the first task
            // has no runnable left, and the lookup finds the second task.
            BswcHelper.MapMainFunctionToTask(mainFunction, second, 1);

            Assert.Same(second, BswcHelper.GetOsTaskForMainFunction(ecuConfiguration, mainFunction));
            Assert.Empty(BswcHelper.SearchRunnablesMappedToTask(ecuConfiguration, first));

            // A runnable from another ECU configuration that only shares the name still resolves
            // to the second task, so the lookup falls back to matching by name.
            var namesake = new EcuConfiguration("Ecu").EcuSWComposition.AddNewAtomicSoftwareComponentValue().AddNewInternalBehaviour().AddNewRunnable();
            namesake.Name = mainFunction.Name;
            Assert.Same(second, BswcHelper.GetOsTaskForMainFunction(ecuConfiguration, namesake));
        }

        [Fact]
        public void GetOsTaskForRunnable_FollowsTheRteMappingOfTheRunnablesComponent()
        {
            var ecuConfiguration = new EcuConfiguration("Ecu");
            var runnable = NewMainFunction(ecuConfiguration, "App");
            var task = BswcHelper.MapMainFunctionToTask(NewMainFunction(ecuConfiguration, "Com"), "Task10ms", ecuConfiguration);
            var rte = ecuConfiguration.AddNewModuleConfiguration("/torneTec/Rte");
            var instance = rte.AddNewContainer("SwComponentInstance");
            // runnable.Owner.Owner is the component, because the runnable's owner is the internal
            // behaviour. The RTE instance container refers to that component, and its
            // RunnableEntityMapping sub-container ties runnable, task and event together;
            // GetOsTaskForRunnable follows this path.
            instance.AddNewReferenceValue("ServiceComponentPrototypeRef").ValueReference.TargetObject = runnable.Owner.Owner;
            var mapping = instance.AddNewSubContainer("RunnableEntityMapping");
            mapping.AddNewReferenceValue("RunnableRef").ValueReference.TargetObject = runnable;
            mapping.AddNewReferenceValue("MappedToTaskRef").ValueReference.TargetObject = task;
            mapping.AddNewReferenceValue("RTEEventRef").ValueReference.TargetObject = new RteEventValue(runnable);

            Assert.Same(task, BswcHelper.GetOsTaskForRunnable(ecuConfiguration, runnable));
            // The search returns runnables mapped through the RTE as well as through SchM, here
            // App before Com. An unmapped runnable gives null, and a null task gives an empty
            // result.
            Assert.Equal(new[] { "App_MainFunction", "Com_MainFunction" }, BswcHelper.SearchRunnablesMappedToTask(ecuConfiguration, task).Select(r => r.Name));
            Assert.Null(BswcHelper.GetOsTaskForRunnable(ecuConfiguration, NewMainFunction(ecuConfiguration, "Dcm")));
            Assert.Empty(BswcHelper.SearchRunnablesMappedToTask(ecuConfiguration, null));
        }

        #endregion

        #region Task sample times

        [Fact]
        public void CompareTaskSampleTime_ComparesWithTheStoredSampleTime()
        {
            var ecuConfiguration = new EcuConfiguration("Ecu");
            var task = BswcHelper.MapMainFunctionToTask(NewMainFunction(ecuConfiguration, "Com"), "Task", ecuConfiguration);
            // With no sample time stored yet, 0.001 already compares as greater and gives 1.
            Assert.Equal(1, BswcHelper.CompareTaskSampleTime(task, 0.001));

            BswcHelper.SetTaskSampleTime(task, 5);
            // The result has the sign of the given time minus the stored one: 10 against 5 gives
            // 1, 0.005 against 0.01 gives -1, and equal times give 0.
            Assert.Equal(1, BswcHelper.CompareTaskSampleTime(task, 10));

            BswcHelper.SetTaskSampleTime(task, 0.01);
            Assert.Equal(-1, BswcHelper.CompareTaskSampleTime(task, 0.005));
            Assert.Equal(0, BswcHelper.CompareTaskSampleTime(task, 0.01));

            // Setting a second time overwrites the first: the RTE holds one container with one
            // sub-container named after the task, and its single parameter holds "0.01".
            var rte = Assert.Single(ecuConfiguration.Modules, m => m.DefinitionReference == "/torneTec/Rte");
            var activation = Assert.Single(Assert.Single(rte.Container).SubContainers);
            Assert.Equal("Task", activation.Name);
            Assert.Equal("0.01", Assert.Single(activation.ParameterValues).ValueString);
        }

        [Fact]
        public void CompareTaskSampleTime_ComparesAStoredTextThatIsNoNumberAsText()
        {
            var ecuConfiguration = new EcuConfiguration("Ecu");
            var task = BswcHelper.MapMainFunctionToTask(NewMainFunction(ecuConfiguration, "Com"), "Task", ecuConfiguration);
            BswcHelper.SetTaskSampleTime(task, 1);
            var rte = ecuConfiguration.Modules.Single(m => m.DefinitionReference == "/torneTec/Rte");
            // Replaces the stored value with text that does not parse as a number.
            rte.Container.Single().SubContainers.Single().ParameterValues.Single().ValueString = "x";

            // The comparison then falls back to text: "1" sorts before "x", so the result is
            // negative.
            Assert.True(BswcHelper.CompareTaskSampleTime(task, 1) < 0);
        }

        #endregion
    }
}
