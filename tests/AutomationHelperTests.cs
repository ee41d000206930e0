/*
 * Tests AutomationHelper against the in-memory model AutomationModel builds: a project, system,
 * ECU and ECU configuration with module configurations and a software composition. The tests cover
 * finding the objects above a module and resolving interface and data types by library path. They
 * also cover putting interfaces on ports and finding the ports that use them, and creating or
 * reusing a module's component, behaviour, implementation and runnables. The rest map main
 * functions to OS tasks through SchM and RTE containers, and store and compare task sample times.
 * Each test builds its own model, so no state is shared between them.
 */
using System;
using System.Linq;
using torneTec.SystemDesk.Components.AutomationFacade;
using torneTec.SystemDesk.Libraries.BSWPluginBase.Automation;
using Xunit;

namespace BSWPluginBase.Tests
{
    public class AutomationHelperTests
    {
        #region Automation objects

        [Fact]
        public void InitializeAutomationVars_FindsTheObjectsAboveAModuleConfiguration()
        {
            // The same application is passed in so the SystemDesk object found above the module
            // can be checked by identity.
            var application = new Application();
            var ecuConfiguration = AutomationModel.NewEcuConfiguration(application);
            var com = ecuConfiguration.AddModule("Com");

            var objects = AutomationHelper.InitializeAutomationVars(com);

            Assert.Same(com, objects.ModuleConfig);
            Assert.Same(ecuConfiguration, objects.EcuConfig);
            Assert.Same(application, objects.SystemDesk);
            Assert.Same(ecuConfiguration.EcuSWComposition, objects.EcuSwComposition);
            // This path and the one at 446 show the tree NewEcuConfiguration builds: Project,
            // System, Ecu and EcuConfig above the modules.
            Assert.Equal("/Project/System", AutomationHelper.GetQualifiedName(objects.System));
            Assert.Same(objects.Project.Library, objects.ProjectLibrary);
            Assert.Equal("/Project", AutomationHelper.GetQualifiedName(objects.Project));
            Assert.Same(ecuConfiguration, AutomationHelper.GetEcuConfiguration(com));
            Assert.Same(ecuConfiguration.EcuSWComposition, AutomationHelper.GetEcuSoftwareComposition(com));
            Assert.Equal("/Project/System/Ecu/EcuConfig/Com", AutomationHelper.GetQualifiedName(com));

            // No component has been added yet, so neither the check nor the lookup of ComSwc, the
            // module name plus Swc, finds one.
            Assert.False(AutomationHelper.CheckForExistingSwc(com));
            Assert.Null(AutomationHelper.GetSoftwareComponent(com, "ComSwc"));
            Assert.Null(AutomationHelper.GetAutomationConnection());
        }

        [Fact]
        public void ObjectLookups_GiveNullOffTheTree()
        {
            // A module list with a null owner gives a module with no ECU configuration above it.
            var detached = new ModuleConfigurations(null).Add("Com.arxml", "/torneTec/Com");

            // Lookups give null for a null or detached module rather than throwing, and
            // InitializeAutomationVars still returns an object, with EcuConfig null.
            Assert.Null(AutomationHelper.GetEcuConfiguration(null));
            Assert.Null(AutomationHelper.GetEcuConfiguration(detached));
            Assert.Null(AutomationHelper.GetSoftwareComponent(detached, "ComSwc"));
            Assert.Null(AutomationHelper.InitializeAutomationVars(detached).EcuConfig);
        }

        [Fact]
        public void GetSoftwareComponent_IgnoresCase()
        {
            var ecuConfiguration = AutomationModel.NewEcuConfiguration();
            var com = ecuConfiguration.AddModule("Com");
            var swc = ecuConfiguration.EcuSWComposition.AtomicSoftwareComponents.Add("ComSwc");

            // All upper case still finds ComSwc, so component names are compared without regard to
            // case.
            Assert.Same(swc, AutomationHelper.GetSoftwareComponent(com, "COMSWC"));
        }

        #endregion

        #region Library lookups

        /// <summary>
        /// Each call makes a new project, so two calls give libraries sharing no objects; the
        /// returned folder lies at the path Lib/Sub inside the library.
        /// </summary>
        private static LibraryFolder NewLibraryFolder(out IProjectLibrary library)
        {
            library = new Project("Project", new Application()).Library;
            return library.Folders.Add("Lib").Folders.Add("Sub");
        }

        [Fact]
        public void GetInterfaceTypeFromLibrary_FindsTheInterfaceWithItsKind()
        {
            var sub = NewLibraryFolder(out var library);
            var senderReceiver = sub.SenderReceiverInterfaces.Add("If");
            var dataType = sub.DataTypes.Add("UInt8");

            // A leading slash is optional: both spellings find the same interface, and Type holds
            // the interface of its kind rather than a concrete class.
            var withSlash = AutomationHelper.GetInterfaceTypeFromLibrary(library, new[] { "/Lib/Sub/If" });
            var withoutSlash = AutomationHelper.GetInterfaceTypeFromLibrary(library, new[] { "Lib/Sub/If" });

            Assert.Same(senderReceiver, withSlash.InterfaceType);
            Assert.Equal(typeof(ISenderReceiverInterfaceValue), withSlash.Type);
            Assert.Same(senderReceiver, withoutSlash.InterfaceType);
            Assert.Same(dataType, AutomationHelper.GetDataTypeFromLibrary(library, "Lib/Sub/UInt8"));
        }

        [Fact]
        public void GetInterfaceTypeFromLibrary_TakesTheFirstMatchingPathAndGivesNullForNone()
        {
            var sub = NewLibraryFolder(out var library);
            var calibration = sub.CalPrmInterfaces.Add("Cal");
            sub.ModeSwitchInterfaces.Add("Mode");

            // Paths are tried in order: the first fails because folder Missing doesn't exist, the
            // second finds Cal, so Mode is never reached though it would match.
            var found = AutomationHelper.GetInterfaceTypeFromLibrary(library, new[] { "/Lib/Missing/Mode", "/Lib/Sub/Cal", "/Lib/Sub/Mode" });

            Assert.Same(calibration, found.InterfaceType);
            Assert.Equal(typeof(ICalPrmInterfaceValue), found.Type);
            // Null when no path resolves, whether the folder (Other) or the element (None) is
            // missing, and also for an empty list.
            Assert.Null(AutomationHelper.GetInterfaceTypeFromLibrary(library, new[] { "/Other/Sub/Mode", "/Lib/Sub/None" }));
            Assert.Null(AutomationHelper.GetInterfaceTypeFromLibrary(library, new string[0]));
        }

        [Fact]
        public void GetInterfaceTypeFromLibrary_PrefersClientServerForANameOfSeveralKinds()
        {
            var sub = NewLibraryFolder(out var library);
            // The sender-receiver interface is added first, so client-server winning at 524
            // doesn't come from insertion order.
            sub.SenderReceiverInterfaces.Add("If");
            var clientServer = sub.ClientServerInterfaces.Add("If");

            var found = AutomationHelper.GetInterfaceTypeFromLibrary(library, new[] { "Lib/Sub/If" });

            Assert.Same(clientServer, found.InterfaceType);
            Assert.Equal(typeof(IClientServerInterfaceValue), found.Type);
        }

        #endregion

        #region Port interfaces

        [Fact]
        public void AddInterfaceToPort_PicksTheSideAndTheChecksFindThePortsThatUseIt()
        {
            var sub = NewLibraryFolder(out var library);
            sub.ClientServerInterfaces.Add("Service");
            var interfaceType = AutomationHelper.GetInterfaceTypeFromLibrary(library, new[] { "Lib/Sub/Service" });
            var ecuConfiguration = AutomationModel.NewEcuConfiguration();
            var server = ecuConfiguration.EcuSWComposition.AtomicSoftwareComponents.Add("ServerSwc");
            var client = ecuConfiguration.EcuSWComposition.AtomicSoftwareComponents.Add("ClientSwc");
            var provided = server.Ports.Add("P");
            var required = client.Ports.Add("R");
            client.Ports.Add("Unused");

            // The flag picks the side: true gives a server interface, false a client one, and the
            // returned value becomes the port's Interface.
            var serverInterface = (IClientServerInterfaceValue)AutomationHelper.AddInterfaceToPort(interfaceType, provided, true);
            var clientInterface = (IClientServerInterfaceValue)AutomationHelper.AddInterfaceToPort(interfaceType, required, false);

            Assert.Equal(InterfaceClass.INTERFACE_SERVER, serverInterface.InterfaceMode);
            Assert.Equal(InterfaceClass.INTERFACE_CLIENT, clientInterface.InterfaceMode);
            Assert.Same(serverInterface, provided.Interface);
            // The check holds only on the side the interface was added for; likewise
            // GetInterfaceFromPort gives null for the other side.
            Assert.True(AutomationHelper.CheckInterfaceUsage(interfaceType, provided, true));
            Assert.False(AutomationHelper.CheckInterfaceUsage(interfaceType, provided, false));
            Assert.Same(clientInterface, AutomationHelper.GetInterfaceFromPort(interfaceType, required, false));
            Assert.Null(AutomationHelper.GetInterfaceFromPort(interfaceType, required, true));
            // GetInterfaceType maps a port's interface back to the library object it came from.
            Assert.Equal(interfaceType.InterfaceType, AutomationHelper.GetInterfaceType(serverInterface).InterfaceType);

            // The result maps each port whose interface matches on the asked side to its
            // component; the client's Unused port has no interface and is left out.
            var providers = AutomationHelper.GetPortsOfSwcsWithInterface(ecuConfiguration, interfaceType, true);
            Assert.Equal(provided, Assert.Single(providers).Key);
            Assert.Same(server, providers[provided]);
            Assert.Same(client, Assert.Single(AutomationHelper.GetPortsOfSwcsWithInterface(ecuConfiguration, interfaceType, false)).Value);
        }

        [Fact]
        public void AddInterfaceToPort_SetsEachKindByItsClassName()
        {
            var sub = NewLibraryFolder(out _);
            // One port takes all three interfaces in turn; each call replaces the one before, as
            // 577 shows.
            var port = new AtomicSoftwareComponentValue(null, "Swc").Ports.Add("P");

            // The kind comes from a concrete class here, from an interface at 572 and from
            // AutomationCalibrationInterfaceValue at 575; each yields an interface of the matching
            // kind and side.
            var modeSwitch = AutomationHelper.AddInterfaceToPort(new LibraryInterfaceType(typeof(ModeSwitchInterfaceValue), sub.ModeSwitchInterfaces.Add("M")), port, false);
            Assert.Equal(InterfaceClass.INTERFACE_CLIENT, ((IModeSwitchInterfaceValue)modeSwitch).InterfaceMode);

            var sender = AutomationHelper.AddInterfaceToPort(new LibraryInterfaceType(typeof(ISenderReceiverInterfaceValue), sub.SenderReceiverInterfaces.Add("S")), port, true);
            Assert.Equal(InterfaceClass.INTERFACE_SERVER, ((ISenderReceiverInterfaceValue)sender).InterfaceMode);

            var calibration = AutomationHelper.AddInterfaceToPort(new LibraryInterfaceType(typeof(AutomationCalibrationInterfaceValue), sub.CalPrmInterfaces.Add("C")), port, false);
            Assert.Equal(InterfaceClass.INTERFACE_CLIENT, ((ICalPrmInterfaceValue)calibration).InterfaceMode);
            Assert.Same(calibration, port.Interface);
        }

        [Fact]
        public void AddInterfaceToPort_LeavesThePortEmptyForAnUnknownKind()
        {
            var sub = NewLibraryFolder(out var library);
            var clientServer = sub.ClientServerInterfaces.Add("Service");
            var port = new AtomicSoftwareComponentValue(null, "Swc").Ports.Add("P");
            // The port starts with a server interface, so the assertions show that an unknown kind
            // clears it instead of leaving it in place.
            port.SetNewServerInterfaceFromLibrary(clientServer);

            // string names no interface kind, so nothing is added and null comes back.
            Assert.Null(AutomationHelper.AddInterfaceToPort(new LibraryInterfaceType(typeof(string), clientServer), port, true));
            Assert.Null(port.Interface);
            Assert.False(AutomationHelper.CheckInterfaceUsage(AutomationHelper.GetInterfaceTypeFromLibrary(library, new[] { "Lib/Sub/Service" }), port, true));
        }

        [Fact]
        public void CheckInterfaceUsage_NeedsTheSameLibraryObjectForModeSwitchButOnlyTheNameForOthers()
        {
            // Two separate projects, each with an interface named If of the same kind: the objects
            // differ while the names match.
            var first = NewLibraryFolder(out _);
            var second = NewLibraryFolder(out _);
            var port = new AtomicSoftwareComponentValue(null, "Swc").Ports.Add("P");

            port.SetNewModeSwitchSenderInterfaceFromLibrary(first.ModeSwitchInterfaces.Add("If"));
            var otherModeSwitch = new LibraryInterfaceType(typeof(IModeSwitchInterfaceValue), second.ModeSwitchInterfaces.Add("If"));
            // For mode switch the check wants the very library object, so the other project's If
            // doesn't count; GetInterfaceFromPort still returns the port's interface.
            Assert.False(AutomationHelper.CheckInterfaceUsage(otherModeSwitch, port, true));
            Assert.NotNull(AutomationHelper.GetInterfaceFromPort(otherModeSwitch, port, true));

            // This replaces the mode switch interface on the port; for sender-receiver a library
            // type of the same name is enough for the check to pass.
            port.SetNewSenderInterfaceFromLibrary(first.SenderReceiverInterfaces.Add("If"));
            var otherSenderReceiver = new LibraryInterfaceType(typeof(ISenderReceiverInterfaceValue), second.SenderReceiverInterfaces.Add("If"));
            Assert.True(AutomationHelper.CheckInterfaceUsage(otherSenderReceiver, port, true));
        }

        #endregion

        #region Component, behaviour, implementation, runnable

        [Fact]
        public void CreateOrGetImplementation_CreatesTheModulesComponentOnce()
        {
            var ecuConfiguration = AutomationModel.NewEcuConfiguration();
            var com = ecuConfiguration.AddModule("Com");

            // The module has no component yet, so this creates ComSwc with behaviour IB_Com and
            // implementation Impl_Com, as the path at 625 shows.
            var implementation = AutomationHelper.CreateOrGetImplementation(com);
            var internalBehavior = AutomationHelper.CreateOrGetInternalBehavior(com);
            var runnable = AutomationHelper.CreateOrGetRunnable(internalBehavior, "Com_MainFunction");

            var swc = Assert.Single(ecuConfiguration.EcuSWComposition.AtomicSoftwareComponents.Elements);
            Assert.Equal("/Project/System/Ecu/EcuConfig/ComSwc/IB_Com/Impl_Com", AutomationHelper.GetQualifiedName(implementation));
            Assert.Same(swc, AutomationHelper.GetExistingAtomicSwc(com));
            Assert.True(AutomationHelper.CheckForExistingSwc(com, out var found));
            Assert.Same(swc, found);
            // The runnable's symbol is the name passed in.
            Assert.Equal("Com_MainFunction", runnable.Symbol);

            // Second calls return the same objects and add no second component or runnable.
            Assert.Same(implementation, AutomationHelper.CreateOrGetImplementation(com));
            Assert.Same(internalBehavior, AutomationHelper.CreateOrGetInternalBehavior(com));
            Assert.Same(runnable, AutomationHelper.CreateOrGetRunnable(internalBehavior, "Com_MainFunction"));
            Assert.Single(ecuConfiguration.EcuSWComposition.AtomicSoftwareComponents.Elements);
            Assert.Single(internalBehavior.Runnables.Elements);
        }

        [Fact]
        public void CreateOrGetInternalBehavior_ReusesTheComponentOfTheModuleName()
        {
            var ecuConfiguration = AutomationModel.NewEcuConfiguration();
            var com = ecuConfiguration.AddModule("Com");
            var swc = ecuConfiguration.EcuSWComposition.AtomicSoftwareComponents.Add("ComSwc");
            // A behaviour named other than IB_Com; it is reused because it sits in the component
            // named after the module.
            var existing = swc.InternalBehaviors.Add("Existing");

            Assert.Same(existing, AutomationHelper.CreateOrGetInternalBehavior(com));
            // The implementation is added under the existing behaviour and becomes the module's
            // ModuleDescription.
            Assert.Same(Assert.Single(existing.Implementations.Elements), com.ModuleDescription);
            Assert.Single(ecuConfiguration.EcuSWComposition.AtomicSoftwareComponents.Elements);
        }

        #endregion

        #region Main functions and OS tasks

        /// <summary>
        /// Each call adds a module of that name and returns its runnable name_MainFunction,
        /// creating the component on the way.
        /// </summary>
        private static IRunnableValue NewMainFunction(IEcuConfiguration ecuConfiguration, string name)
        {
            var internalBehavior = AutomationHelper.CreateOrGetInternalBehavior(ecuConfiguration.AddModule(name));
            return AutomationHelper.CreateOrGetRunnable(internalBehavior, name + "_MainFunction");
        }

        [Fact]
        public void MapMainFunctionToTask_CreatesTaskSchMAndMappingOnce()
        {
            var ecuConfiguration = AutomationModel.NewEcuConfiguration();
            var mainFunction = NewMainFunction(ecuConfiguration, "Com");

            // The first call creates the Os and SchM modules, the task and the mapping; the second
            // returns the same task, and the Single checks below show nothing was added.
            var task = AutomationHelper.MapMainFunctionToTask(mainFunction, "Task10ms", ecuConfiguration);
            Assert.Same(task, AutomationHelper.MapMainFunctionToTask(mainFunction, "Task10ms", ecuConfiguration));

            var modules = ecuConfiguration.ModuleConfigurations.Elements;
            var os = Assert.Single(modules, m => m.DefinitionReference == "/torneTec_Sim/Os");
            var schM = Assert.Single(modules, m => m.DefinitionReference == "/torneTec/SchM");
            // A later lookup returns the SchM module already made from the definition file under
            // BswPlugins rather than a second one.
            Assert.Same(schM, AutomationHelper.CreateOrGetSchMModuleConfiguration(ecuConfiguration));
            Assert.Equal(@".\BswPlugins\torneTec_SchM_3.2.arxml", ((ModuleConfiguration)schM).DefinitionFileName);
            Assert.Same(task, Assert.Single(os.SubContainers.Elements));
            // A newly created task's OsTaskSchedule is NON.
            Assert.Equal("NON", AutomationHelper.GetParameterValue(os, "OsTask", "OsTaskSchedule").ValueString);

            var mapping = Assert.Single(schM.SubContainers.Elements);
            Assert.Same(mapping, AutomationHelper.GetMainFunctionMapping(schM, mainFunction));
            // The lookup by runnable finds the mapping while the lookup by name gives null here;
            // at 695 the name lookup finds a mapping added under the runnable's name with an empty
            // reference.
            Assert.Null(AutomationHelper.GetMainFunctionMapping(schM, mainFunction.Name));
            // The first mapping gets SchMPositionInTask 0.
            Assert.Equal("0", AutomationHelper.GetParameterValue(schM, "SchMMainFunctionMapping", "SchMPositionInTask").ValueString);
            Assert.Equal(new[] { mainFunction }, AutomationHelper.SearchRunnablesMappedToTask(ecuConfiguration, task));
        }

        [Fact]
        public void MapMainFunctionToTask_LinksAnUnlinkedMappingOfTheSameNameAndSetsThePosition()
        {
            var ecuConfiguration = AutomationModel.NewEcuConfiguration();
            var mainFunction = NewMainFunction(ecuConfiguration, "Com");
            var schM = AutomationHelper.CreateOrGetSchMModuleConfiguration(ecuConfiguration);
            var unlinked = schM.SubContainers.Add(mainFunction.Name, "SchMMainFunctionMapping");
            unlinked.ReferenceValues.Add("SchMMainFunctionRef");
            // Mapping CanIf creates the task and a second SchM mapping.
            var task = AutomationHelper.MapMainFunctionToTask(NewMainFunction(ecuConfiguration, "CanIf"), "Task10ms", ecuConfiguration);

            Assert.Same(unlinked, AutomationHelper.GetMainFunctionMapping(schM, mainFunction.Name));
            // This overload takes the task, position and SchM module; it links the existing
            // mapping instead of adding one, so SchM keeps two containers and 3 is its only
            // parameter.
            AutomationHelper.MapMainFunctionToTask(mainFunction, task, 3, schM);

            Assert.Same(unlinked, AutomationHelper.GetMainFunctionMapping(schM, mainFunction));
            Assert.Equal(2, schM.SubContainers.Elements.Length);
            Assert.Equal("3", unlinked.ParameterValues.Elements.Single().ValueString);
            // The Com mapping was added before the CanIf one, and the result lists Com first.
            Assert.Equal(new[] { "Com_MainFunction", "CanIf_MainFunction" }, AutomationHelper.SearchRunnablesMappedToTask(ecuConfiguration, task).Select(r => r.Name));
        }

        [Fact]
        public void SearchRunnablesMappedToTask_FindsRteMappedRunnablesFirst()
        {
            var ecuConfiguration = AutomationModel.NewEcuConfiguration();
            var mainFunction = NewMainFunction(ecuConfiguration, "Com");
            var task = AutomationHelper.MapMainFunctionToTask(mainFunction, "Task10ms", ecuConfiguration);
            var otherTask = AutomationHelper.MapMainFunctionToTask(NewMainFunction(ecuConfiguration, "Dcm"), "Task5ms", ecuConfiguration);
            var appRunnable = NewMainFunction(ecuConfiguration, "App");
            var rte = ecuConfiguration.AddModule("Rte");
            // RTE mappings sit under a SwComponentInstance; each RunnableEntityMapping points at a
            // task and at an RteEventValue naming the runnable.
            var instance = rte.SubContainers.Add("AppSwc", "SwComponentInstance");
            // App is mapped to task only through the RTE, while Com reaches task through SchM and
            // otherTask through the RTE.
            foreach (var mapped in new[] { Tuple.Create(appRunnable, task), Tuple.Create(mainFunction, otherTask) })
            {
                var runnableMapping = instance.SubContainers.Add(mapped.Item1.Name, "RunnableEntityMapping");
                runnableMapping.ReferenceValues.Add("MappedToTaskRef").Target = mapped.Item2;
                runnableMapping.ReferenceValues.Add("RTEEventRef").Target = new RteEventValue(mapped.Item1);
            }

            // The RTE-mapped App runnable comes before the SchM-mapped Com one, and Com's RTE
            // mapping to otherTask doesn't hide it. A null task gives an empty result.
            Assert.Equal(new[] { appRunnable, mainFunction }, AutomationHelper.SearchRunnablesMappedToTask(ecuConfiguration, task));
            Assert.Empty(AutomationHelper.SearchRunnablesMappedToTask(ecuConfiguration, null));
        }

        #endregion

        #region Task sample times

        [Fact]
        public void CompareTaskSampleTime_ComparesWithTheStoredSampleTimeAsNumbers()
        {
            var ecuConfiguration = AutomationModel.NewEcuConfiguration();
            var task = AutomationHelper.MapMainFunctionToTask(NewMainFunction(ecuConfiguration, "Com"), "Task", ecuConfiguration);

            // With 5 stored, 10 gives a positive value although as strings "10" sorts before "5",
            // so the values are compared as numbers, positive when the given time is larger.
            AutomationHelper.SetTaskSampleTime(task, 5);
            Assert.True(AutomationHelper.CompareTaskSampleTime(task, 10) > 0);

            // Setting again overwrites: with 0.01 stored, 0.005 is smaller and gives a negative
            // value, and 0.01 gives 0.
            AutomationHelper.SetTaskSampleTime(task, 0.01);
            Assert.True(AutomationHelper.CompareTaskSampleTime(task, 0.005) < 0);
            Assert.Equal(0, AutomationHelper.CompareTaskSampleTime(task, 0.01));

            // SetTaskSampleTime created this Rte module, with one sub-container holding one
            // activation whose single parameter keeps the latest time, 0.01.
            var rte = Assert.Single(ecuConfiguration.ModuleConfigurations.Elements, m => m.DefinitionReference == "/torneTec/Rte");
            var osInteraction = Assert.Single(rte.SubContainers.Elements);
            var activation = Assert.Single(osInteraction.SubContainers.Elements);
            Assert.Equal("0.01", Assert.Single(activation.ParameterValues.Elements).ValueString);

            // An activation prepared under a task's name, with no task target yet, is taken over.
            var task100ms = AutomationHelper.MapMainFunctionToTask(NewMainFunction(ecuConfiguration, "Dcm"), "Task100ms", ecuConfiguration);
            // An activation named after Task100ms whose RteActivationOsTaskRef has no target is
            // taken over instead of a new one being added, so exactly two activations remain.
            var prepared = osInteraction.SubContainers.Add("Task100ms", "RteUsedOsActivation");
            prepared.ReferenceValues.Add("RteActivationOsTaskRef");
            AutomationHelper.SetTaskSampleTime(task100ms, 0.1);
            Assert.Equal(0, AutomationHelper.CompareTaskSampleTime(task100ms, 0.1));
            Assert.Equal(new[] { activation, prepared }, osInteraction.SubContainers.Elements);
        }

        [Fact]
        public void CompareTaskSampleTime_ActsAsLargerWhileNoSampleTimeIsStored()
        {
            var ecuConfiguration = AutomationModel.NewEcuConfiguration();
            var task = AutomationHelper.MapMainFunctionToTask(NewMainFunction(ecuConfiguration, "Com"), "Task", ecuConfiguration);
            var otherTask = AutomationHelper.MapMainFunctionToTask(NewMainFunction(ecuConfiguration, "Dcm"), "Other", ecuConfiguration);

            // With no sample time stored for the task the result is 1, even for a very small time.
            Assert.Equal(1, AutomationHelper.CompareTaskSampleTime(task, 0.001));

            AutomationHelper.SetTaskSampleTime(otherTask, 0.01);
            // A time stored for another task doesn't count for this one.
            Assert.Equal(1, AutomationHelper.CompareTaskSampleTime(task, 0.001));
        }

        [Fact]
        public void SetTaskSampleTime_TakesOverAnUnlinkedActivationOfTheTasksName()
        {
            var ecuConfiguration = AutomationModel.NewEcuConfiguration();
            var task = AutomationHelper.MapMainFunctionToTask(NewMainFunction(ecuConfiguration, "Com"), "Task", ecuConfiguration);
            // Here the Rte module and its OS-interaction container exist before any sample time is
            // set.
            var osInteraction = ecuConfiguration.AddModule("Rte").SubContainers.Add("RteOsInteraction", "RteOsInteraction");
            var unlinked = osInteraction.SubContainers.Add("Task", "RteUsedOsActivation");
            unlinked.ReferenceValues.Add("RteActivationOsTaskRef");

            AutomationHelper.SetTaskSampleTime(task, 0.02);

            // The unlinked activation named Task is reused, so no second activation appears, and
            // it holds 0.02 as its single parameter.
            Assert.Same(unlinked, Assert.Single(osInteraction.SubContainers.Elements));
            Assert.Equal("0.02", Assert.Single(unlinked.ParameterValues.Elements).ValueString);
        }

        #endregion
    }
}
