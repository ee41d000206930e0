using torneTec.SystemDesk.Entities.EcuConfigurations;
using torneTec.SystemDesk.Entities.EcuConfigurations.Core;
using torneTec.SystemDesk.Entities.EntityFoundation.TypedElements;
using torneTec.SystemDesk.Entities.Projects;
using torneTec.SystemDesk.Entities.SoftwareSystems.Implementation;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace torneTec.SystemDesk.Libraries.BSWPluginBase
{
    /// <summary>
    /// Helper class for BSW plugins.
    /// </summary>
    public static class BswcHelper
    {
        /// <summary>
        /// The file name of the parameter definition that contains
        /// the OS parameters.
        /// </summary>
        private const string defaultDsSimParamDefFile = @".\BswPlugins\torneTec_Sim_EcuCParamDef_VET_1.0.arxml";

        /// <summary>
        /// The file name of the parameter definition that contains
        /// the RTE parameters.
        /// </summary>
        private const string defaultRteParamDefFile = @".\BswPlugins\torneTec_Rte_3.2.arxml";

        /// <summary>
        /// Creates or gets the <see cref="ImplementationEntityValue"/> of
        /// a <see cref="ModuleConfiguration"/>.
        /// </summary>
        /// <param name="moduleConfiguration">The module configuration.</param>
        /// <returns>If <paramref name="moduleConfiguration"/> has a <see cref="ModuleConfiguration.ModuleDescription" />, it
        /// returns this value object. Otherwise a dedicated SWC 'IB' and 'Impl' is created or loaded from
        /// the existing configuration.</returns>
        public static ImplementationEntityValue CreateOrGetInternalBehavior(ModuleConfiguration moduleConfiguration)
        {
            // An existing module description is returned unchanged. The SWC, internal behaviour
            // and implementation are looked up or created only when it is null, so repeated calls
            // do not create duplicates.
            var impl = moduleConfiguration.ModuleDescription;
            if (impl == null)
            {
                // Assumes the module configuration is owned directly by an EcuConfiguration. Any
                // other owner makes this cast throw.
                var ecuConfiguration = (EcuConfiguration)moduleConfiguration.Owner;
                // The component name is the module name plus "Swc". For example, a module "Com"
                // maps to the component "ComSwc". Later calls find that component by the same
                // name.
                var swcName = moduleConfiguration.Name + "Swc";
                var swcValue = GetSoftwareComponent(ecuConfiguration, swcName);
                if (swcValue == null)
                {
                    // create new, if it does no exist (yet)
                    swcValue = ecuConfiguration.EcuSWComposition.AddNewAtomicSoftwareComponentValue();
                    swcValue.Name = swcName;
                    swcValue.BasicSoftwareComponentKind = BasicSoftwareComponentKind.ServiceComponent;
                }

                // Each of the three elements is reused when it already exists. A missing internal
                // behaviour or implementation is added even to a component that already existed.
                var ib = ecuConfiguration.GetSelectedInternalBehavior(swcValue);
                if (ib == null)
                {
                    ib = swcValue.AddNewInternalBehaviour();
                    ib.Name = "IB_" + moduleConfiguration.Name;
                }

                impl = ecuConfiguration.GetSelectedImplementation(swcValue);
                if (impl == null)
                {
                    // The implementation is added under the internal behaviour from above. That
                    // behaviour may have been created moments earlier.
                    impl = ib.AddNewImplementation();
                    impl.Name = "Impl_" + moduleConfiguration.Name;
                }

                // set as module description (reference from module configuration to impl.)
                moduleConfiguration.ModuleDescription = impl;
            }

            return impl;
        }

        /// <summary>
        /// Creates or gets the runnable with <paramref name="runnableName"/> of an
        /// <see cref="InternalBehaviourEntityValue"/>.
        /// </summary>
        /// <param name="ib">The internal behavior.</param>
        /// <param name="runnableName">Name of the runnable.</param>
        /// <returns>
        /// If a <see cref="RunnableValue"/> with the given name exists, it is returned, otherwise a new
        /// one is created.
        /// </returns>
        public static RunnableValue CreateOrGetRunnable(InternalBehaviourEntityValue ib, string runnableName)
        {
            // Name matching is exact and case-sensitive. The first runnable with that name wins.
            var runnable = ib.Runnables.FirstOrDefault(r => r.Name.Equals(runnableName, StringComparison.InvariantCulture));
            if (runnable == null)
            {
                runnable = ib.AddNewRunnable();
                runnable.Name = runnableName;
                // The symbol is set to the name only when the runnable is created. An existing
                // runnable keeps its own symbol.
                runnable.Symbol = runnableName;
            }

            return runnable;
        }

        /// <summary>
        /// Gets the service component of an ECU configuration.
        /// </summary>
        /// <param name="moduleConfiguration">The module configuration.</param>
        /// <param name="swcName">Name of the swc.</param>
        /// <returns>An instance of <see cref="AtomicSoftwareComponentValue"/> if a component
        /// is found, otherwise it returns <c>null</c>.</returns>
        public static AtomicSoftwareComponentValue GetSoftwareComponent(ModuleConfiguration moduleConfiguration, string swcName)
        {
            // A null module configuration gives a null ECU configuration here. The overload below
            // then returns null instead of throwing.
            var ecuConfiguration = (EcuConfiguration)moduleConfiguration?.Owner;
            return GetSoftwareComponent(ecuConfiguration, swcName);
        }

        /// <summary>
        /// Gets the service component of an ECU configuration.
        /// </summary>
        /// <param name="ecuConfiguration">The ECU configuration.</param>
        /// <param name="swcName">Name of the swc.</param>
        /// <returns>An instance of <see cref="AtomicSoftwareComponentValue"/> if a component
        /// is found, otherwise it returns <c>null</c>.</returns>
        public static AtomicSoftwareComponentValue GetSoftwareComponent(EcuConfiguration ecuConfiguration, string swcName)
        {
            if (ecuConfiguration == null)
            {
                return null;
            }

            // Name matching is ordinal and case-sensitive. When several components share the name,
            // the first one is returned.
            return ecuConfiguration.EcuSWComposition.AtomicSoftwareComponentValues
                .FirstOrDefault(swc => swc.Name.Equals(swcName, StringComparison.InvariantCulture));
        }

        /// <summary>
        /// Temporarily stores the library link for a given <see cref="AtomicSoftwareComponentValue"/>.
        /// </summary>
        /// <param name="swcValue">The SWC value element.</param>
        /// <returns>The library element  type.</returns>
        /// <example>
        /// By default, the automation API does not allow to modify values that are linked library elements. Using this method,
        /// a temporary copy of the component value is created. The library link is removed from the component value.
        /// In order to re-assign the library link, use <see cref="RestoreLibraryLink"/>.
        /// </example>
        public static AtomicSoftwareComponentType StoreLibraryLink(AtomicSoftwareComponentValue swcValue)
        {
            if (swcValue != null)
            {
                // The linked type is read before DeleteLibraryLink, which drops the link. The
                // caller must keep this return value, because RestoreLibraryLink needs it to
                // rebuild the link. Returns null for a null value, and RestoreLibraryLink then
                // does nothing.
                var swcType = (AtomicSoftwareComponentType)swcValue.LibraryElementLink;
                swcValue.DeleteLibraryLink();
                return swcType;
            }

            return null;
        }

        /// <summary>
        /// Restores the the library link for a given SWC value.
        /// </summary>
        /// <param name="swcValue">The SWC value.</param>
        /// <param name="swcType">The SWC type.</param>
        /// <example>
        /// By default, the automation API does not allow to modify values that are linked library elements. Using this method,
        /// a temporary copy of the component value is created. The library link is removed from the component value.
        /// In order to re-assign the library link, use <see cref="StoreLibraryLink(AtomicSoftwareComponentValue)" />.
        /// </example>
        public static void RestoreLibraryLink(AtomicSoftwareComponentValue swcValue, AtomicSoftwareComponentType swcType)
        {
            if (swcValue == null || swcType == null)
            {
                return;
            }

            // Returns without rebuilding when the link status is anything other than UpToDate, or
            // when the value is still linked to the same type Id. A rebuild happens only for an
            // up-to-date value whose link is gone or points to another type.
            if (swcValue.LibraryLinkStatus != LibraryLinkStatusEnum.UpToDate 
                || (swcValue.LibraryElementLink != null && swcValue.LibraryElementLink.Id == swcType.Id))
            {
                // nothing to do as the value is still linked
                return;
            }

            // get type and already added package in library
            var typeFolder = (LibraryFolder)swcType.Owner;
            // The owner folder and package group must be read before Delete. After the delete, the
            // old type can no longer be asked for them.
            var packageGroup = swcType.PackageGroup;

            // drop old type
            swcType.Delete();

            // create new type and add to library
            swcType = (AtomicSoftwareComponentType)typeFolder.CreateTypeFromValue(swcValue);

            // (as commonly used as part of a derived model) assign it to an already added package group
            packageGroup?.AddPackageElement(swcType);
        }

        /// <summary>
        /// Maps the <paramref name="mainFunction" /> to a task. If the task does not exist, it is created.
        /// </summary>
        /// <param name="mainFunction">The main function.</param>
        /// <param name="taskName">Name of the task.</param>
        /// <param name="ecuConfiguration">The ECU configuration.</param>
        /// <param name="positionInTask">The position in task.</param>
        /// <returns>The OS task that was mapped to.</returns>
        /// <example>
        /// If using this with a BSW 4.2 model, it is recommended to call <see cref="OsHelper.CreateOrGetTask" /> first
        /// and use this method with the created task instead of the task name.
        /// </example>
        public static EcuConfigurationContainer MapMainFunctionToTask(RunnableValue mainFunction, string taskName, EcuConfiguration ecuConfiguration, long positionInTask = 0)
        {
            // Any module whose definition reference ends with "/Os" counts as the OS module,
            // whatever its prefix. One is created from the default parameter definition file only
            // when none exists.
            var osModule = ecuConfiguration.Modules.FirstOrDefault(m => m.DefinitionReference.EndsWith("/Os", StringComparison.InvariantCulture));
            if (osModule == null)
            {
                osModule = ecuConfiguration.AddNewModuleConfiguration(@"/torneTec_Sim/Os");
                osModule.DefinitionFilename = defaultDsSimParamDefFile;
            }

            // A task matches only when both its definition reference and its exact name match.
            // Otherwise a new task is added, so a name that differs only in case gives a second
            // task.
            var osTask = osModule.Container.FirstOrDefault(c => c.DefinitionReference.EndsWith("OsTask", StringComparison.InvariantCulture)
            && c.Name.Equals(taskName, StringComparison.InvariantCulture));
            if (osTask == null)
            {
                osTask = osModule.AddNewContainer("OsTask");
                osTask.Name = taskName;

                // create C default OS task settings for a minimum consistent configuration
                var parameterValue = osTask.AddNewParameterValue("OsTaskSchedule");
                parameterValue.EmbeddedType = ParameterType.Enumeration;
                parameterValue.ValueString = "NON";

                parameterValue = osTask.AddNewParameterValue("OsTaskPriority");
                parameterValue.EmbeddedType = ParameterType.Integer;
                parameterValue.ValueString = "0";

                parameterValue = osTask.AddNewParameterValue("OsTaskActivation");
                parameterValue.EmbeddedType = ParameterType.Integer;
                parameterValue.ValueString = "1";
            }

            MapMainFunctionToTask(mainFunction, osTask, positionInTask);
            return osTask;
        }

        /// <summary>
        /// Maps a main function to a task. This requires (at least) the presence of <paramref name="osTask"/> in a
        /// project.
        /// </summary>
        /// <param name="mainFunction">The main function.</param>
        /// <param name="osTask">The os task.</param>
        /// <param name="positionInTask">The position in task.</param>
        /// <example>
        /// If using this with a BSW 4.2 model, it is recommended to call <see cref="OsHelper.CreateOrGetTask" /> first
        /// and use this method with the created task.
        /// </example>
        public static void MapMainFunctionToTask(RunnableValue mainFunction, EcuConfigurationContainer osTask, long positionInTask)
        {
            // Assumes the task's owner's owner is the EcuConfiguration, with the task sitting in a
            // module that sits in the ECU configuration. Any other nesting makes this cast throw.
            var ecuConfiguration = (EcuConfiguration)osTask.Owner.Owner;
            // This may add a SchM module to the configuration as a side effect.
            var schedulerModule = CreateOrGetSchMModuleConfiguration(ecuConfiguration);

            MapMainFunctionToTask(mainFunction, osTask, positionInTask, schedulerModule);
        }

        /// <summary>
        /// Maps a main function to a task. This requires (at least) the presence of <paramref name="osTask"/> in a
        /// project.
        /// </summary>
        /// <param name="mainFunction">The main function.</param>
        /// <param name="osTask">The os task.</param>
        /// <param name="positionInTask">The position in task.</param>
        /// <param name="schMModuleConfiguration">The scheduler module configuration.</param>
        /// <example>
        /// This method directly take the scheduler module configuration and should be used after
        /// <see cref="OsHelper.CreateOrGetTask(string, long, string, EcuConfiguration, string)" /> was called.
        /// </example>
        public static void MapMainFunctionToTask(RunnableValue mainFunction, EcuConfigurationContainer osTask, long positionInTask, ModuleConfiguration schMModuleConfiguration)
        {
            var schedulerMapping = GetMainFunctionMapping(schMModuleConfiguration, mainFunction);
            if (schedulerMapping == null)
            {
                // main function not mapped yet: create new scheduler mapping
                schedulerMapping = schMModuleConfiguration.AddNewContainer("SchMMainFunctionMapping");
                // The mapping takes the main function's name. That name is what the fallback
                // lookup in GetMainFunctionMapping matches on.
                schedulerMapping.Name = mainFunction.Name;

                var schedulerMainFunctionRef = schedulerMapping.AddNewReferenceValue("SchMMainFunctionRef");
                schedulerMainFunctionRef.ReferenceType = ReferenceTypeEnum.Definition;
                schedulerMainFunctionRef.ValueReference.TargetType = "CONTAINER";
                schedulerMainFunctionRef.ValueReference.TargetObject = mainFunction;
            }

            // map to OS (this may create a new one or point to an existing)
            var schedulerMappedToTask = schedulerMapping.ReferenceValues
                 .FirstOrDefault(r => r.DefinitionReference.EndsWith("SchMMappedToTask", StringComparison.InvariantCulture));
            // The task reference is reused when it exists, and its target is always overwritten.
            // Calling again with another task moves the main function instead of adding a second
            // mapping.
            if (schedulerMappedToTask == null)
            {
                schedulerMappedToTask = schedulerMapping.AddNewReferenceValue("SchMMappedToTask");
                schedulerMappedToTask.ReferenceType = ReferenceTypeEnum.Definition;
                schedulerMappedToTask.ValueReference.TargetType = "CONTAINER";
            }

            schedulerMappedToTask.ValueReference.TargetObject = osTask;

            // set value for position within the task
            var schedulerPositionInTask = schedulerMapping.ParameterValues
                 .FirstOrDefault(p => p.DefinitionReference.EndsWith("SchMPositionInTask"));
            if (schedulerPositionInTask == null)
            {
                schedulerPositionInTask = schedulerMapping.AddNewParameterValue("SchMPositionInTask");
                schedulerPositionInTask.EmbeddedType = ParameterType.Integer;
            }

            // The position is written with the invariant culture, so it never gets
            // culture-specific formatting. For example, a position of 3 is written as "3".
            schedulerPositionInTask.ValueString = positionInTask.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the OS task a main function is mapped to or <c>null</c> if the main <paramref name="mainFunction"/> is
        /// not mapped.
        /// </summary>
        /// <param name="ecuConfiguration">The ECU configuration.</param>
        /// <param name="mainFunction">The main function.</param>
        /// <returns>The mapped <see cref="EcuConfigurationContainer" /> or <c>null</c>.</returns>
        public static EcuConfigurationContainer GetOsTaskForMainFunction(EcuConfiguration ecuConfiguration, RunnableValue mainFunction)
        {
            // Even a pure lookup creates the SchM module when it is missing. Calling this method
            // can therefore change the configuration.
            var schedulerModule = CreateOrGetSchMModuleConfiguration(ecuConfiguration);
            var schedulerMapping = GetMainFunctionMapping(schedulerModule, mainFunction);
            if (schedulerMapping == null)
            {
                return null;
            }

            var osMapping = schedulerMapping.ReferenceValues
                 .FirstOrDefault(r => r.DefinitionReference.EndsWith("SchMMappedToTask", StringComparison.InvariantCulture));
            // Returns null for a missing reference or missing target. It also returns null when
            // the target is not a container, through the "as" cast below.
            if (osMapping == null || osMapping.ValueReference == null || osMapping.ValueReference.TargetObject == null)
            {
                return null;
            }

            return osMapping.ValueReference.TargetObject as EcuConfigurationContainer;
        }

        /// <summary>
        /// Sets the task sample time.
        /// </summary>
        /// <param name="osTask">The os task.</param>
        /// <param name="sampleTime">The sample time.</param>
        /// <remarks>
        /// This method is used in 4.2 BSWs (contrary to <c>SchMAssignedTickDuration</c> in BSW 4.0/4.1 use
        /// caseds).
        /// <para>
        /// It has to ensured, that a certain mechanism is used to map the runnables to the tasks. In case of SWS BSW
        /// (using <c>SchM</c> and <c>Os</c> module) this is done using <see cref="OsHelper.CreateOrGetTask" />
        /// and <see cref="MapMainFunctionToTask(RunnableValue, EcuConfigurationContainer, long)" />. In case of standalone
        /// systems it is most likely that not <c>Os</c> and <c>SchM</c> module are present; to use them, the
        /// system is normally derived.
        /// </para>
        /// </remarks>
        public static void SetTaskSampleTime(EcuConfigurationContainer osTask, double sampleTime)
        {
            // Creates the RTE module and the RteUsedOsActivation for this task when they are
            // missing, so setting a sample time always leaves an activation that references the
            // task.
            var ecuConfiguration = (EcuConfiguration)osTask.Owner.Owner;
            var rteModule = CreateOrGetRteModuleConfiguration(ecuConfiguration);
            var rteOsUsedActivation = CreateOrGetUsedOsActivation(rteModule, osTask);

            var parameterValue = rteOsUsedActivation.ParameterValues.FirstOrDefault(
                p => p.DefinitionReference.EndsWith("RteExpectedTickDuration", StringComparison.InvariantCulture));

            if (parameterValue == null)
            {
                parameterValue = rteOsUsedActivation.AddNewParameterValue("RteExpectedTickDuration");
                parameterValue.EmbeddedType = ParameterType.Float;
            }

            // Stored as an invariant-culture float string. For example, 0.01 is written as "0.01",
            // which CompareTaskSampleTime parses back with the same culture.
            parameterValue.ValueString = sampleTime.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Compares the given sample time with sample time the was already assigned (or defined by an upper BSW layer)
        /// to the <paramref name="osTask"/>.
        /// </summary>
        /// <param name="osTask">The OS task.</param>
        /// <param name="sampleTime">The sample time.</param>
        /// <returns>
        /// -1 if <paramref name="sampleTime"/> is less than assiged sample time, 0 if equal and 1 if more.
        /// </returns>
        public static int CompareTaskSampleTime(EcuConfigurationContainer osTask, double sampleTime)
        {
            // Unlike SetTaskSampleTime, this method only reads and never creates modules. Whenever
            // no stored sample time can be found, it returns 1, so callers treat the new sample
            // time as larger and overwrite.
            var ecuConfiguration = (EcuConfiguration)osTask.Owner.Owner;
            var rteModule = ecuConfiguration.Modules.FirstOrDefault(
                m => m.DefinitionReference.EndsWith("/Rte", StringComparison.InvariantCulture));
            if (rteModule == null)
            {
                // should not happen, i.e. sample time is unavailable yet and thus intuitively overwritten
                return 1;
            }

            var rteOsInteraction = rteModule.Container.FirstOrDefault(
                c => c.DefinitionReference.EndsWith("RteOsInteraction", StringComparison.InvariantCulture));
            if (rteOsInteraction == null)
            {
                return 1;
            }

            // The first activation that references the task and has a tick duration decides the
            // result. An activation for the task that has no tick duration is skipped, and the
            // loop continues.
            foreach (var rteUsedOsActivation in rteOsInteraction.SubContainers.Where(c => c.DefinitionReference.EndsWith("RteUsedOsActivation", StringComparison.InvariantCulture)))
            {
                var taskRef = rteUsedOsActivation.ReferenceValues
                    .FirstOrDefault(r => r.DefinitionReference.EndsWith("RteActivationOsTaskRef", StringComparison.InvariantCulture));
                if (taskRef != null && taskRef.ValueReference != null && taskRef.ValueReference.TargetObject != null
                    && taskRef.ValueReference.TargetObject.Id == osTask.Id)
                {
                    var parameterValue = rteUsedOsActivation.ParameterValues.FirstOrDefault(
                        p => p.DefinitionReference.EndsWith("RteExpectedTickDuration", StringComparison.InvariantCulture));
                    if (parameterValue != null)
                    {
                        double assignedSampleTime;
                        if (double.TryParse(parameterValue.ValueString, NumberStyles.Float, CultureInfo.InvariantCulture, out assignedSampleTime))
                        {
                            // Numeric comparison. For example, comparing 0.005 with a stored
                            // "0.01" returns -1. Double.CompareTo returns only -1, 0 or 1.
                            return sampleTime.CompareTo(assignedSampleTime);
                        }

                        // Reached only when the stored text cannot be parsed. The texts are then
                        // compared as strings, and the result follows string ordering, which may
                        // be any sign rather than exactly -1, 0 or 1.
                        return string.Compare(sampleTime.ToString(CultureInfo.InvariantCulture), parameterValue.ValueString, StringComparison.InvariantCulture);
                    }
                }
            }

            // RTE OS activation not found, i.e. not set yet so far
            return 1;
        }

        /// <summary>
        /// Gets the OS task for runnable mapping.
        /// </summary>
        /// <param name="ecuConfiguration">The ECU configuration.</param>
        /// <param name="runnable">The runnable.</param>
        /// <returns>An ECU configuration container that represents OsTask or <c>null</c> if no
        /// mapping exists yet.</returns>
        public static EcuConfigurationContainer GetOsTaskForRunnable(EcuConfiguration ecuConfiguration, RunnableValue runnable)
        {
            // This call creates an RTE module when none exists, so the null check below never
            // triggers, and a lookup can still add a module.
            var rteModule = CreateOrGetRteModuleConfiguration(ecuConfiguration);
            if (rteModule == null)
            {
                return null;
            }

            // Assumes the runnable's owner's owner is an AtomicSoftwareComponentValue, with the
            // runnable sitting in an internal behaviour inside a component. Any other nesting
            // makes the cast throw.
            var mapping = GetRunnableMapping(rteModule, runnable);
            if (mapping == null)
            {
                return null;
            }

            var osMapping = mapping.ReferenceValues
                 .FirstOrDefault(r => r.DefinitionReference.EndsWith("MappedToTaskRef", StringComparison.InvariantCulture));
            if (osMapping == null || osMapping.ValueReference == null || osMapping.ValueReference.TargetObject == null)
            {
                return null;
            }

            return osMapping.ValueReference.TargetObject as EcuConfigurationContainer;
        }

        /// <summary>
        /// Searches the runnables that are mapped to a <paramref name="osTask"/>.
        /// </summary>
        /// <param name="ecuConfiguration">The ECU configuration.</param>
        /// <param name="osTask">The task needs to be identified.</param>
        /// <returns>An enumerable that contains all runnables.</returns>
        public static IEnumerable<RunnableValue> SearchRunnablesMappedToTask(EcuConfiguration ecuConfiguration, EcuConfigurationContainer osTask)
        {
            // A null task yields an empty sequence. Because this is an iterator, nothing runs
            // until the result is enumerated.
            if (osTask != null)
            {
                var rteModule = ecuConfiguration.Modules.FirstOrDefault(
                    m => m.DefinitionReference.EndsWith("/Rte", StringComparison.InvariantCulture));

                if (rteModule != null)
                {
                    // Runnables from RTE runnable entity mappings come first, found through the
                    // RTE event's runnable. SchM main functions mapped to the same task follow. A
                    // runnable that appears in both is yielded twice.
                    foreach (var mapping in rteModule.Container
                        .Where(c => c.DefinitionReference.EndsWith("SwComponentInstance", StringComparison.InvariantCulture)))
                    {
                        foreach (var runnableEntityMapping in mapping.SubContainers
                            .Where(c => c.DefinitionReference.EndsWith("RunnableEntityMapping", StringComparison.InvariantCulture)))
                        {
                            var taskRef = runnableEntityMapping.ReferenceValues.FirstOrDefault(
                                r => r.DefinitionReference.EndsWith("MappedToTaskRef", StringComparison.InvariantCulture));
                            if (taskRef != null && taskRef.ValueReference != null 
                                && taskRef.ValueReference.TargetObject != null 
                                && taskRef.ValueReference.TargetObject.Id == osTask.Id)
                            {
                                var eventRef = runnableEntityMapping.ReferenceValues.FirstOrDefault(
                                    r => r.DefinitionReference.EndsWith("RTEEventRef", StringComparison.InvariantCulture));
                                if (eventRef != null && eventRef.ValueReference != null)
                                {
                                    // Event references whose target is not an RteEventValue, or
                                    // whose event has no runnable, are skipped without error.
                                    var rteEvent = eventRef.ValueReference.TargetObject as RteEventValue;
                                    if (rteEvent != null && rteEvent.RunnableValue != null)
                                    {
                                        yield return rteEvent.RunnableValue;
                                    }
                                }
                            }
                        }
                    }
                }

                // bsw main functions suppport (e.g. used for derived BSW SchM in variable sample task time systems)
                var schMModule = ecuConfiguration.Modules.FirstOrDefault(
                    m => m.DefinitionReference.EndsWith("/SchM", StringComparison.InvariantCulture));
                if (schMModule != null)
                {
                    foreach (var schMMainFunction in schMModule.Container.Where(
                                                        c => c.DefinitionReference.EndsWith("SchMMainFunctionMapping", StringComparison.InvariantCulture)))
                    {
                        var schMTaskRef = schMMainFunction.ReferenceValues.FirstOrDefault(
                            r => r.DefinitionReference.EndsWith("SchMMappedToTask", StringComparison.InvariantCulture));

                        if (schMTaskRef != null && schMTaskRef.ValueReference != null && schMTaskRef.ValueReference.TargetObject != null
                            && schMTaskRef.ValueReference.TargetObject.Id == osTask.Id)
                        {
                            var mainRef = schMMainFunction.ReferenceValues.FirstOrDefault(
                                r => r.DefinitionReference.EndsWith("SchMMainFunctionRef", StringComparison.InvariantCulture));
                            if (mainRef != null && mainRef.ValueReference != null)
                            {
                                // Main function references whose target is not a RunnableValue are
                                // skipped.
                                var mainFunc = mainRef.ValueReference.TargetObject as RunnableValue;
                                if (mainFunc != null)
                                {
                                    yield return mainFunc;
                                }
                            }
                        }
                    }
                }
            }
        }
        #region Helpers
        private static ModuleConfiguration CreateOrGetRteModuleConfiguration(EcuConfiguration ecuConfiguration)
        {
            // A module whose definition reference ends with "/Rte" is taken from any vendor path.
            // One is created from the default RTE definition file only when none exists.
            var rteModuleConfig = ecuConfiguration.Modules.FirstOrDefault(m => m.DefinitionReference.EndsWith("/Rte", StringComparison.InvariantCulture));
            if (rteModuleConfig == null)
            {
                rteModuleConfig = ecuConfiguration.AddNewModuleConfiguration(@"/torneTec/Rte");
                rteModuleConfig.DefinitionFilename = defaultRteParamDefFile;
            }

            return rteModuleConfig;
        }

        private static ModuleConfiguration CreateOrGetSchMModuleConfiguration(EcuConfiguration ecuConfiguration)
        {
            var schedulerModule = ecuConfiguration.Modules.FirstOrDefault(m => m.DefinitionReference.EndsWith("/SchM", StringComparison.InvariantCulture));
            if (schedulerModule == null)
            {
                // The SchM definition path and file name come from resources, unlike the OS and
                // RTE defaults, which are constants in this class.
                schedulerModule = ecuConfiguration.AddNewModuleConfiguration(Properties.Resources.DefaultSchMParameterDefinition);
                schedulerModule.DefinitionFilename = Properties.Resources.DefaultSchMParamDefFilename;
            }

            return schedulerModule;
        }

        private static EcuConfigurationContainer GetRunnableMapping(ModuleConfiguration rteModuleConfiguration, RunnableValue runnable)
        {
            // The component is matched by its qualified name against the reference target paths,
            // not by object identity.
            var swComponent = (string)((AtomicSoftwareComponentValue)runnable.Owner.Owner).QualifiedName;

            // These EndsWith calls use the current culture, unlike the invariant comparisons
            // elsewhere.
            foreach (var mapping in rteModuleConfiguration.Container.Where(a => a.DefinitionReference.EndsWith("SwComponentInstance")))
            {
                var serviceComponentRef = mapping.ReferenceValues.FirstOrDefault(r => r.DefinitionReference.EndsWith("ServiceComponentPrototypeRef"));
                var componentInstanceRef = mapping.ReferenceValues.FirstOrDefault(r => r.DefinitionReference.EndsWith("SoftwareComponentInstanceRef"));

                // Either a service component reference or a software component instance reference
                // may identify the component. Both forms count as a match.
                var serviceComponentMatches = serviceComponentRef != null && swComponent.Equals(serviceComponentRef.ValueReference.TargetPath);
                var componentInstanceMatches = componentInstanceRef != null && swComponent.Equals(componentInstanceRef.ValueReference.TargetPath);
                if (serviceComponentMatches || componentInstanceMatches)
                {
                    foreach (var runnableEntityMapping in mapping.SubContainers.Where(a => a.DefinitionReference.EndsWith("RunnableEntityMapping")))
                    {
                        // The first runnable entity mapping whose runnable reference has the
                        // runnable's Id is returned. Mappings that match only by name are not
                        // considered.
                        var runnableRef = runnableEntityMapping.ReferenceValues.FirstOrDefault(r => r.DefinitionReference.EndsWith("RunnableRef"));

                        if (runnableRef != null && runnableRef.ValueReference != null && runnableRef.ValueReference.TargetObject != null
                            && runnableRef.ValueReference.TargetObject.Id == runnable.Id)
                        {
                            return runnableEntityMapping;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Looks up the SchM main function mapping for a main function. A mapping whose
        /// SchMMainFunctionRef points to the same Id wins and returns at once. A mapping that only
        /// has the same name is remembered as a fallback, and the last such match is the one kept.
        /// Returns null when neither kind of match exists.
        /// </summary>
        private static EcuConfigurationContainer GetMainFunctionMapping(ModuleConfiguration schMModuleConfiguration, RunnableValue mainFunction)
        {
            EcuConfigurationContainer mainFunctionMapping = null;
            foreach (var mapping in schMModuleConfiguration.Container.Where(c => c.DefinitionReference.EndsWith("SchMMainFunctionMapping", StringComparison.InvariantCulture)))
            {
                var schMMainFunction = mapping.ReferenceValues.FirstOrDefault(r => r.DefinitionReference.EndsWith("SchMMainFunctionRef", StringComparison.InvariantCulture));

                if (schMMainFunction != null && schMMainFunction.ValueReference != null && schMMainFunction.ValueReference.TargetObject != null
                    && schMMainFunction.ValueReference.TargetObject.Id == mainFunction.Id)
                {
                    return mapping;
                }

                // This name check runs only when the reference did not match. A later mapping with
                // a matching reference still takes precedence over a name match found earlier.
                if (mapping.Name.Equals(mainFunction.Name, StringComparison.InvariantCulture))
                {
                    // fallback solution: check for same name, in case the SchM mapping is not complete.
                    mainFunctionMapping = mapping;
                }
            }

            return mainFunctionMapping;
        }

        private static EcuConfigurationContainer CreateOrGetUsedOsActivation(ModuleConfiguration rteModuleConfiguration, EcuConfigurationContainer osTask)
        {
            // Creates the RteOsInteraction container when it is missing, so the search below
            // always has a parent to look in.
            var rteOsInteraction = rteModuleConfiguration.Container.FirstOrDefault(c => c.DefinitionReference.EndsWith("RteOsInteraction", StringComparison.InvariantCulture));
            if (rteOsInteraction == null)
            {
                // create new RTE OS connector
                rteOsInteraction = rteModuleConfiguration.AddNewContainer("RteOsInteraction");
            }

            // An existing activation is found by the task's Id, not by name. Renaming the task
            // therefore does not lead to a duplicate activation.
            foreach (var rteUsedOsActivation in rteOsInteraction.SubContainers.Where(c => c.DefinitionReference.EndsWith("RteUsedOsActivation", StringComparison.InvariantCulture)))
            {
                var taskRef = rteUsedOsActivation.ReferenceValues.FirstOrDefault(r => r.DefinitionReference.EndsWith("RteActivationOsTaskRef", StringComparison.InvariantCulture));

                if (taskRef != null && taskRef.ValueReference != null && taskRef.ValueReference.TargetObject != null
                    && taskRef.ValueReference.TargetObject.Id == osTask.Id)
                {
                    return rteUsedOsActivation;
                }
            }

            // if RTE OS connection does not exist, create one:
            var usedOsActivation = rteOsInteraction.AddNewSubContainer("RteUsedOsActivation");
            // The activation is named after the task at creation time. A later rename of the task
            // is not applied to it.
            usedOsActivation.Name = osTask.Name;

            var activationTaskRef = usedOsActivation.AddNewReferenceValue("RteActivationOsTaskRef");
            activationTaskRef.ReferenceType = ReferenceTypeEnum.Definition;
            activationTaskRef.ValueReference.TargetType = "CONTAINER";
            activationTaskRef.ValueReference.TargetObject = osTask;

            return usedOsActivation;
        }
        #endregion Helpers
    }
}
