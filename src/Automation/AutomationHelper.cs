namespace torneTec.SystemDesk.Libraries.BSWPluginBase.Automation
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using System.Linq;
    using torneTec.SystemDesk.Components.AutomationFacade;
    using Properties;

    /// <summary>
    /// Helper class for automation functions.
    /// </summary>
    public static class AutomationHelper
    {
        /// <summary>
        /// Obtains the automation connection.
        /// </summary>
        public static IApplication GetAutomationConnection()
        {
            // Connects through the COM ProgID "SystemDesk.Application.3.2". Any failure, whether
            // the ProgID is unregistered or instance creation fails, is written to the console and
            // becomes a null return, so every caller has to handle null.
            try
            {
                // get Type of SystemDesk application
                Type type = Type.GetTypeFromProgID("SystemDesk.Application.3.2");
                // instantiate an object of the SDApplication and return the interface of the object
                return (IApplication)Activator.CreateInstance(type);
            }
            catch (Exception error)
            {
                Console.WriteLine(error.ToString());
                return null;
            }
        }

        /// <summary>
        /// Returns the port interfaces in the project library.
        /// </summary>
        public static LibraryInterfaceType GetInterfaceTypeFromLibrary(IProjectLibrary library, string[] paths)
        {
            // Tries each candidate path in order and returns the first interface that resolves. It
            // returns null when no path matches, and also when paths is empty.
            string currentPath;
            foreach (var path in paths)
            {
                currentPath = path;
                // A leading slash is stripped so that "/A/B/If" and "A/B/If" resolve the same way.
                // Otherwise Split would produce an empty first element and the root folder lookup
                // would use an empty name.
                if (currentPath.StartsWith("/", StringComparison.InvariantCulture))
                {
                    currentPath = currentPath.Substring(1);
                }

                // Every element except the last is a folder name and the last is the interface
                // name. For example "Lib/Sub/MyIf" gives folder "Lib", then subfolder "Sub", then
                // the interface "MyIf".
                var pathElements = currentPath.Split('/');
                var folder = library.Folders.Item(pathElements[0]);
                // The loop starts at 1 because element 0 already picked the root folder. It stops
                // before the last element, which is the interface name.
                for (int i = 1; i < pathElements.Length - 1; i++)
                {
                    // A missing folder ends the descent early. The null check after the loop then
                    // skips this path and moves on to the next candidate.
                    if (folder == null)
                    {
                        break;
                    }

                    folder = folder.Folders.Item(pathElements[i]);
                }

                if (folder != null)
                {
                    // forward declaration of port interfaces
                    object intf = folder.ClientServerInterfaces.Item(pathElements[pathElements.Length - 1]);
                    // The type variable follows whichever collection produced the hit. The lookup
                    // order is client-server, mode switch, sender-receiver, then calibration, so a
                    // name that exists in several kinds resolves to the first one in that order.
                    Type type = typeof(IClientServerInterfaceValue);

                    if (intf == null)
                    {
                        intf = folder.ModeSwitchInterfaces.Item(pathElements[pathElements.Length - 1]);
                        type = typeof(IModeSwitchInterfaceValue);
                    }

                    if (intf == null)
                    {
                        intf = folder.SenderReceiverInterfaces.Item(pathElements[pathElements.Length - 1]);
                        type = typeof(ISenderReceiverInterfaceValue);
                    }

                    if (intf == null)
                    {
                        intf = folder.CalPrmInterfaces.Item(pathElements[pathElements.Length - 1]);
                        type = typeof(ICalPrmInterfaceValue);
                    }

                    if (intf != null)
                    {
                        // port interfaces are identified: return found interface
                        return new LibraryInterfaceType(type, intf);
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Returns the specified port interface from library.
        /// </summary>
        /// <param name="baseInterface">The type as baseinterface.</param>
        /// <returns>The found interface element.</returns>
        public static LibraryInterfaceType GetInterfaceType(IBaseOfInterface baseInterface)
        {
            // This order decides which wrapper type wins when an object implements more than one
            // of these interfaces.
            Type[] typeArray = new[]
                                   {
                                       typeof(IClientServerInterfaceValue), typeof(ISenderReceiverInterfaceValue),
                                       typeof(IModeSwitchInterfaceValue),
                                       typeof(ICalPrmInterfaceValue)
                                   };

            foreach (var type in typeArray)
            {
                if (type.IsInstanceOfType(baseInterface))
                {
                    // The library link is read through reflection because each value interface
                    // declares its own LibraryElementLink property with no common base member.
                    var property = type.GetProperty("LibraryElementLink");
                    var baseIntf = (IBaseOfInterface)property.GetValue(baseInterface, null);

                    return new LibraryInterfaceType(type, baseIntf);
                }
            }

            // Returns null when baseInterface is none of the four kinds, and also when it is null.
            return null;
        }

        /// <summary>
        /// Return the data type from library.
        /// </summary>
        /// <param name="library">The project library.</param>
        /// <param name="path">The data type path.</param>
        /// <returns>The found data element.</returns>
        public static IDataType GetDataTypeFromLibrary(IProjectLibrary library, string path)
        {
            // Unlike GetInterfaceTypeFromLibrary, this method does not strip a leading slash and
            // does not check for null. A missing folder along the path throws a
            // NullReferenceException instead of returning null.
            var typePathElements = path.Split('/');
            var folder = library.Folders.Item(typePathElements[0]);
            for (int i = 1; i < typePathElements.Length - 1; i++)
            {
                folder = folder.Folders.Item(typePathElements[i]);
            }

            return folder.DataTypes.Item(typePathElements[typePathElements.Length - 1]);
        }

        /// <summary>
        /// Adds a port interface to the specified port.
        /// </summary>
        /// <param name="interfaceType">The port interface.</param>
        /// <param name="port">The port.</param>
        /// <param name="provided">A value indicating whether to add the interface as provided (true) or required (false).</param>
        /// <returns>The instance of the added port interface.</returns>
        public static IBaseOfInterface AddInterfaceToPort(LibraryInterfaceType interfaceType, IPortValue port, bool provided)
        {
            // remove existing interface
            if (port.Interface != null)
            {
                // Any interface already on the port is removed before the new one is set, so the
                // port ends up holding only the interface chosen here.
                port.RemoveInterface();
            }

            // The switch matches on the type name and accepts both the interface name and the
            // implementing class name. This lets a LibraryInterfaceType built from either a value
            // interface or a concrete type reach the right setter. Any other name returns null
            // after the old interface has already been removed.
            switch (interfaceType.Type.Name)
            {
                case "IClientServerInterfaceValue":
                case "ClientServerInterfaceValue":
                    // The provided flag picks the direction. True gives the server side and false
                    // gives the client side.
                    return provided
                               ? (IBaseOfInterface)
                                 port.SetNewServerInterfaceFromLibrary((IClientServerInterfaceType)interfaceType.InterfaceType)
                               : (IBaseOfInterface)
                                 port.SetNewClientInterfaceFromLibrary((IClientServerInterfaceType)interfaceType.InterfaceType);

                // Added mode switch interface to list of interface types
                case "IModeSwitchInterfaceValue":
                // True gives the mode switch sender and false gives the receiver.
                case "ModeSwitchInterfaceValue":
                    return
                        provided
                            ? (IBaseOfInterface)
                              port.SetNewModeSwitchSenderInterfaceFromLibrary((IModeSwitchInterfaceType)interfaceType.InterfaceType)
                            : (IBaseOfInterface)
                              port.SetNewModeSwitchReceiverInterfaceFromLibrary(
                                  (IModeSwitchInterfaceType)interfaceType.InterfaceType);

                case "ISenderReceiverInterfaceValue":
                // True gives the sender and false gives the receiver.
                case "SenderReceiverInterfaceValue":
                    return
                        provided
                            ? (IBaseOfInterface)
                              port.SetNewSenderInterfaceFromLibrary((ISenderReceiverInterfaceType)interfaceType.InterfaceType)
                            : (IBaseOfInterface)
                              port.SetNewReceiverInterfaceFromLibrary(
                                  (ISenderReceiverInterfaceType)interfaceType.InterfaceType);
                case "ICalPrmInterfaceValue":
                // Calibration interfaces are also matched on the class name
                // "AutomationCalibrationInterfaceValue", which does not follow the naming pattern
                // of the other kinds.
                case "AutomationCalibrationInterfaceValue":
                    return
                         provided
                            ? (IBaseOfInterface)
                                port.SetNewProvidedCalibrationInterfaceFromLibrary((ICalPrmInterfaceType)interfaceType.InterfaceType)
                            : (IBaseOfInterface)
                                port.SetNewRequiredCalibrationInterfaceFromLibrary((ICalPrmInterfaceType)interfaceType.InterfaceType);

                // For an unknown kind the port keeps no interface, because the existing one was
                // removed above.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Checks the port interface.
        /// </summary>
        /// <param name="interfaceType">The port interface.</param>
        /// <param name="port">The port.</param>
        /// <param name="provided">A value indicating whether to add the interface as provided (true) or required(false).</param>
        /// <param name="checkElementLink">Checks the library element link if true.</param>
        /// <param name="interfaceObject">The using port interface object.</param>
        /// <returns>The result of the check.</returns>
        private static bool CheckInterfaceOfPort(LibraryInterfaceType interfaceType, IPortValue port, bool provided, bool checkElementLink, out object interfaceObject)
        {
            // interfaceObject stays null on every path that returns false.
            interfaceObject = null;

            var selectedInterface = port.Interface as IBaseOfInterface;

            // An exact type match or assignability to interfaceType.Type both count. This lets a
            // concrete runtime class pass when the expected type is its value interface.
            if (selectedInterface == null
               || (!selectedInterface.GetType().Equals(interfaceType.Type)
                    && !interfaceType.Type.IsInstanceOfType(selectedInterface)))
            {
                return false;
            }

            // InterfaceMode is read through reflection on the expected type, so that type must
            // declare the property. If it does not, property is null and GetValue throws.
            var property = interfaceType.Type.GetProperty("InterfaceMode");
            var mode = (InterfaceClass)property.GetValue(port.Interface, null);

            // Provided maps to INTERFACE_SERVER and required maps to INTERFACE_CLIENT for every
            // interface kind. The same two enum values also serve sender/receiver, mode switch and
            // calibration ports.
            bool returnValue = mode == (provided ? InterfaceClass.INTERFACE_SERVER : InterfaceClass.INTERFACE_CLIENT);
            if (returnValue)
            {
                if (checkElementLink)
                {
                    property = interfaceType.Type.GetProperty("LibraryElementLink");
                    var portLibraryInterface = (IBaseOfInterface)property.GetValue(port.Interface, null);
                    var expectedLibraryInterface = interfaceType.InterfaceType as IBaseOfInterface;

                    // For mode switch and calibration interfaces, the library link must match by
                    // name and also be the same reference. For the other kinds a matching name is
                    // enough, so two different library interfaces with the same name count as a
                    // match.
                    if (interfaceType.Type == typeof(IModeSwitchInterfaceValue) || interfaceType.Type == typeof(ICalPrmInterfaceValue))
                    {
                        returnValue = portLibraryInterface != null && expectedLibraryInterface != null && portLibraryInterface.Name == expectedLibraryInterface.Name && portLibraryInterface == expectedLibraryInterface;
                    }
                    else
                    {
                        returnValue = portLibraryInterface != null && expectedLibraryInterface != null && portLibraryInterface.Name == expectedLibraryInterface.Name;
                    }

                    if (returnValue)
                    {
                        // The interface object is handed out only when the link check also passed.
                        interfaceObject = port.Interface;
                    }
                }
                else
                {
                    // When the link is not checked, only the type and direction have to match.
                    interfaceObject = port.Interface;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the port's interface object when its type and direction match, ignoring the
        /// library link. Otherwise it returns null.
        /// </summary>
        public static object GetInterfaceFromPort(LibraryInterfaceType interfaceType, IPortValue port, bool provided)
        {
            object returnValue;
            // The boolean result is dropped because a null out value already signals a mismatch.
            AutomationHelper.CheckInterfaceOfPort(interfaceType, port, provided, false, out returnValue);

            return returnValue;
        }

        /// <summary>
        /// Checks if the port interface is used by the specified port.
        /// </summary>
        /// <param name="interfaceType">The type of the port interface.</param>
        /// <param name="port">The port value element.</param>
        /// <param name="provided">A value indicating whether to add the interface as provided (true) or required(false).</param>
        /// <returns>The result of the check.</returns>
        public static bool CheckInterfaceUsage(LibraryInterfaceType interfaceType, IPortValue port, bool provided)
        {
            object returndummy;
            // The out value is not needed here. Only the full check, including the library link,
            // matters.
            return CheckInterfaceOfPort(interfaceType, port, provided, true, out returndummy);
        }

        /// <summary>
        /// Gets a list of ports with the specified port interface type that are used by a swc.
        /// </summary>
        /// <param name="ecuConfig">The ECU configuration.</param>
        /// <param name="interfaceType">The port interface.</param>
        /// <param name="provided">A value indicating whether to add the interface as provided (true) or required (false).</param>
        /// <returns>The dictionary with ports and swc.</returns>
        public static Dictionary<IPortValue, IAtomicSoftwareComponentValue> GetPortsOfSwcsWithInterface(IEcuConfiguration ecuConfig, LibraryInterfaceType interfaceType, bool provided)
        {
            Dictionary<IPortValue, IAtomicSoftwareComponentValue> ports = new Dictionary<IPortValue, IAtomicSoftwareComponentValue>();

            // GetAllSoftwareComponents is cast to object[] and may contain non-atomic components.
            // Those are skipped by the "as" cast below.
            foreach (var swcObject in (object[])ecuConfig.GetAllSoftwareComponents())
            {
                IAtomicSoftwareComponentValue atomicSwc = swcObject as IAtomicSoftwareComponentValue;
                if (atomicSwc != null)
                {
                    foreach (var port in atomicSwc.Ports.Elements)
                    {
                        object interfaceObject;
                        if (AutomationHelper.CheckInterfaceOfPort(interfaceType, port, provided, true, out interfaceObject))
                        {
                            // Add throws on a duplicate key. This relies on each port object
                            // appearing under only one component.
                            ports.Add(port, atomicSwc);
                        }
                    }
                }
            }

            return ports;
        }

        /// <summary>
        /// Checks if there is a swc in this container.
        /// </summary>
        /// <param name="moduleConfig">The <see cref="IModuleConfiguration"/> to check.</param>
        /// <returns>True, if the container has a swc, else false.</returns>
        public static bool CheckForExistingSwc(IModuleConfiguration moduleConfig)
        {
            IAtomicSoftwareComponentValue foundSwc = GetExistingAtomicSwc(moduleConfig);
            return (foundSwc != null);
        }

        /// <summary>
        /// Checks if there is a swc in this container.
        /// </summary>
        /// <param name="moduleConfig">The <see cref="IModuleConfiguration"/> to check.</param>
        /// <param name="atomicSwc">Returns the found atomic software component value element.</param>
        /// <returns>True, if the container has a swc, else false.</returns>
        public static bool CheckForExistingSwc(IModuleConfiguration moduleConfig, out IAtomicSoftwareComponentValue atomicSwc)
        {
            atomicSwc = GetExistingAtomicSwc(moduleConfig);
            return (atomicSwc != null);
        }

        /// <summary>
        /// Walks upward from the module description: implementation, then implementation
        /// collection, then internal behaviour, then behaviour collection, then atomic component.
        /// If any step has an unexpected parent type, the result is null instead of an exception.
        /// </summary>
        public static IAtomicSoftwareComponentValue GetExistingAtomicSwc(IModuleConfiguration moduleConfig)
        {
            IImplementationValue implementation = moduleConfig.ModuleDescription as IImplementationValue;
            IAtomicSoftwareComponentValue foundSwc = null;
            if (implementation != null)
            {
                IImplementationValues implementations = implementation.Parent as IImplementationValues;
                IInternalBehaviorValue internalBehavior = null;
                IInternalBehaviorValues internalBehaviors = null;

                if (implementations != null)
                {
                    internalBehavior = implementations.Parent as IInternalBehaviorValue;
                }

                if (internalBehavior != null)
                {
                    internalBehaviors = internalBehavior.Parent as IInternalBehaviorValues;
                }

                if (internalBehaviors != null)
                {
                    foundSwc = internalBehaviors.Parent as IAtomicSoftwareComponentValue;
                }
            }

            return foundSwc;
        }

        /// <summary>
        /// Initializes all automation variables (for optional params <see cref="IApplication.SelectElement"/>).
        /// </summary>
        /// <param name="moduleConfig">The module configuration.</param>
        /// <returns>A combined object with all automation variables.</returns>
        public static AutomationObjects InitializeAutomationVars(IModuleConfiguration moduleConfig)
        {
            // ModuleConfig keeps the argument exactly as passed, so it stays null when the
            // selected element was used instead.
            AutomationObjects returnObject = new AutomationObjects() { ModuleConfig = moduleConfig };

            if (moduleConfig == null)
            {
                // With no module configuration given, the method connects to the running tool,
                // switches on batch mode and takes the current selection. If the connection fails,
                // GetAutomationConnection returns null and every field stays null.
                returnObject.SystemDesk = AutomationHelper.GetAutomationConnection();
                if (returnObject.SystemDesk != null)
                {
                    returnObject.SystemDesk.BatchMode = true;
                    moduleConfig = returnObject.SystemDesk.SelectedElement as IModuleConfiguration;
                }
            }

            if (moduleConfig != null)
            {
                // The hard cast requires the module configuration's parent to be an
                // IModuleConfigurations. The later steps use "as" and null checks, so a broken
                // chain above this point leaves the remaining fields null.
                returnObject.EcuConfig = ((IModuleConfigurations)moduleConfig.Parent).Parent as IEcuConfiguration;

                // SystemDesk is overwritten with the ECU configuration's root even when a
                // connection was opened above. If EcuConfig is null, SystemDesk becomes null.
                returnObject.SystemDesk = returnObject.EcuConfig != null ? returnObject.EcuConfig.Root : null;
                returnObject.EcuSwComposition = returnObject.EcuConfig != null ? returnObject.EcuConfig.EcuSWComposition : null;

                // The chain climbs ECU configuration, ECU instance, hardware topology, system,
                // project and finally library. Each later field is null as soon as any earlier
                // link is missing.
                var ecuInstance = returnObject.EcuConfig != null ? ((IEcuConfigurations)returnObject.EcuConfig.Parent).Parent as IEcuInstanceValue : null;
                var hwTopology = ecuInstance != null ? ((IEcuInstanceValues)ecuInstance.Parent).Parent as IHardwareTopologyValue : null;
                returnObject.System = hwTopology != null ? hwTopology.Parent as IArSystem : null;
                returnObject.Project = returnObject.System != null ? ((IArSystems)returnObject.System.Parent).Parent as IProject : null;
                returnObject.ProjectLibrary = returnObject.Project != null ? returnObject.Project.Library : null;
            }

            return returnObject;
        }

        /// <summary>
        /// Gets the ECU configuration of the selected module configuration
        /// </summary>
        /// <param name="moduleConfiguration">The module</param>
        /// <returns>The ECU configuration</returns>
        public static IEcuConfiguration GetEcuConfiguration(IModuleConfiguration moduleConfiguration)
        {
            // A null module configuration or an unexpected parent type gives null rather than an
            // exception.
            var moduleConfigs = moduleConfiguration != null && moduleConfiguration.Parent is IModuleConfigurations
                ? (IModuleConfigurations)moduleConfiguration.Parent
                : null;

            if (moduleConfigs == null || !(moduleConfigs.Parent is IEcuConfiguration))
            {
                return null;
            }

            return (IEcuConfiguration)moduleConfigs.Parent;
        }

        /// <summary>
        /// Gets the  ECU SW composition
        /// </summary>
        /// <param name="moduleConfiguration">The module configuration</param>
        /// <returns>The ECU SW composition</returns>
        public static IEcuSoftwareComposition GetEcuSoftwareComposition(IModuleConfiguration moduleConfiguration)
        {
            // Unlike GetEcuConfiguration, this method dereferences moduleConfiguration without a
            // null check.
            var moduleConfigs = moduleConfiguration.Parent is IModuleConfigurations
                                    ? (IModuleConfigurations)moduleConfiguration.Parent
                                    : null;
            var ecuConfiguration = moduleConfigs != null && moduleConfigs.Parent is IEcuConfiguration
                                 ? (IEcuConfiguration)moduleConfigs.Parent
                                 : null;

            if (ecuConfiguration == null)
            {
                return null;
            }

            return ecuConfiguration.EcuSWComposition;
        }

        /// <summary>
        /// Gets the atomic software component with the specified name from the module configuration.
        /// </summary>
        /// <param name="moduleConfiguration">The module configuration.</param>
        /// <param name="name">The name.</param>
        /// <returns>The atomic software component with the specified name from module configuration.</returns>
        public static IAtomicSoftwareComponentValue GetSoftwareComponent(IModuleConfiguration moduleConfiguration, string name)
        {
            // Getting the ECU software composition
            var ecuSoftwareComposition = GetEcuSoftwareComposition(moduleConfiguration);

            return GetAtomicSwcValue(ecuSoftwareComposition, name);
        }

        internal static IAtomicSoftwareComponentValue GetAtomicSwcValue(IEcuSoftwareComposition ecuSoftwareComposition, string name)
        {
            if (ecuSoftwareComposition == null)
            {
                return null;
            }

            // Names are compared ignoring case, and the first match wins.
            return ecuSoftwareComposition.AtomicSoftwareComponents.Elements.FirstOrDefault(swc => swc.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Creates a new SchM module configuration if it not already exists.
        /// </summary>
        /// <param name="ecuConfiguration">The <see cref="IEcuConfiguration"/>.</param>
        /// <returns>The <see cref="IModuleConfiguration"/>.</returns>
        public static IModuleConfiguration CreateOrGetSchMModuleConfiguration(IEcuConfiguration ecuConfiguration)
        {
            // The existing SchM configuration is found by a definition reference ending in
            // "/SchM". A new one is added from the resource file and definition only when none
            // exists, so repeated calls do not create duplicates.
            return ecuConfiguration.ModuleConfigurations.Elements.Cast<IModuleConfiguration>().FirstOrDefault(t => t.DefinitionReference.EndsWith("/SchM", StringComparison.InvariantCulture))
                ?? (IModuleConfiguration)ecuConfiguration.ModuleConfigurations.Add(Resources.DefaultSchMParamDefFilename, Resources.DefaultSchMParameterDefinition);
        }

        /// <summary>
        /// Gets the SchM main function mapping for the specified runnable.
        /// </summary>
        /// <param name="schMModuleConfiguration">The SchM module configuration.</param>
        /// <param name="mainFunction">The main function.</param>
        /// <returns>The SchM main function mapping.</returns>
        public static ISubContainer GetMainFunctionMapping(IModuleConfiguration schMModuleConfiguration, IRunnableValue mainFunction)
        {
            // Looks for a mapping whose SchMMainFunctionRef points at the runnable. The match is
            // by UUID, not by reference identity, so it also finds mappings that hold a different
            // wrapper object for the same runnable.
            foreach (var subContainer in schMModuleConfiguration.SubContainers.Elements.Where(c => c.DefinitionReference.EndsWith("SchMMainFunctionMapping", StringComparison.InvariantCulture)))
            {
                var refValue = subContainer.ReferenceValues.Elements.FirstOrDefault(r => r.DefinitionReference.EndsWith("SchMMainFunctionRef", StringComparison.InvariantCulture));
                if (refValue != null && refValue.Target is IRunnableValue && ((IRunnableValue)refValue.Target).UUID.Equals(mainFunction.UUID, StringComparison.InvariantCulture))
                {
                    return subContainer;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the unlinked SchM main function mapping with the specified name.
        /// </summary>
        /// <param name="schMModuleConfiguration">The SchM module configuration.</param>
        /// <param name="mappingName">The SchM main function mapping name.</param>
        /// <returns>The SchM main function mapping.</returns>
        public static ISubContainer GetMainFunctionMapping(IModuleConfiguration schMModuleConfiguration, string mappingName)
        {
            // Only an unlinked mapping is returned, one whose reference exists but has no target.
            // A mapping with this name that points elsewhere is not reused, and a mapping with no
            // reference value at all is not returned either.
            var subContainer = schMModuleConfiguration.SubContainers.Elements.FirstOrDefault(c => c.DefinitionReference.EndsWith("SchMMainFunctionMapping", StringComparison.InvariantCulture)
                && c.Name.Equals(mappingName, StringComparison.InvariantCulture));
            if (subContainer != null)
            {
                var refValue = subContainer.ReferenceValues.Elements.FirstOrDefault(r => r.DefinitionReference.EndsWith("SchMMainFunctionRef", StringComparison.InvariantCulture));
                if (refValue != null && refValue.Target == null)
                {
                    return subContainer;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a new implementation if it not already exists.
        /// </summary>
        /// <param name="moduleConfiguration">The <see cref="IModuleConfiguration"/>.</param>
        /// <returns>The <see cref="IImplementationValue"/>.</returns>
        public static IImplementationValue CreateOrGetImplementation(IModuleConfiguration moduleConfiguration)
        {
            // A hard cast, so a module description that is not an implementation throws here.
            IImplementationValue implementation = (IImplementationValue)moduleConfiguration.ModuleDescription;

            if (implementation == null)
            {
                IEcuConfiguration ecuConfiguration = AutomationHelper.GetEcuConfiguration(moduleConfiguration);
                // The component name is the module name plus "Swc", and the lookup ignores case.
                // If the module configuration has no ECU configuration, ecuConfiguration is null
                // and the Add below throws.
                string swcName = moduleConfiguration.Name + "Swc";
                IAtomicSoftwareComponentValue swc = AutomationHelper.GetSoftwareComponent(moduleConfiguration, swcName);
                if (swc == null)
                {
                    swc = ecuConfiguration.EcuSWComposition.AtomicSoftwareComponents.Add(swcName);
                    // A newly created component is marked as a standard software component.
                    swc.Kind = BasicSoftwareComponent.SOFTWARE_COMPONENT_STANDARD;
                }

                // Existing selected behaviour and implementation are reused, and new ones are
                // added with the "IB_" and "Impl_" prefixes only when none is selected. The
                // implementation is then set as the module description, so later calls take the
                // fast path.
                IInternalBehaviorValue ib = ecuConfiguration.GetSelectedInternalBehavior(swc) ?? swc.InternalBehaviors.Add("IB_" + moduleConfiguration.Name);
                implementation = ecuConfiguration.GetSelectedImplementation(swc) ?? ib.Implementations.Add("Impl_" + moduleConfiguration.Name);
                moduleConfiguration.ModuleDescription = implementation;
            }

            return implementation;
        }

        /// <summary>
        /// Creates a new internal behavior if it not already exists.
        /// </summary>
        /// <param name="moduleConfiguration">The <see cref="IModuleConfiguration"/>.</param>
        /// <returns>The <see cref="IInternalBehaviorValue"/>.</returns>
        public static IInternalBehaviorValue CreateOrGetInternalBehavior(IModuleConfiguration moduleConfiguration)
        {
            // Each step of the walk up is type-checked, so a module description that is not an
            // implementation falls through to creation instead of throwing.
            IImplementationValue implementation = moduleConfiguration != null && moduleConfiguration.ModuleDescription is IImplementationValue
                                                      ? (IImplementationValue)moduleConfiguration.ModuleDescription
                                                      : null;
            IImplementationValues implementations = implementation != null && implementation.Parent is IImplementationValues
                                                        ? (IImplementationValues)implementation.Parent
                                                        : null;
            IInternalBehaviorValue ib = implementations != null && implementations.Parent is IInternalBehaviorValue
                                            ? (IInternalBehaviorValue)implementations.Parent
                                            : null;

            if (ib == null)
            {
                IEcuConfiguration ecuConfiguration = AutomationHelper.GetEcuConfiguration(moduleConfiguration);
                // This dereferences moduleConfiguration, so a null argument that reached this
                // point throws here.
                string swcName = moduleConfiguration.Name + "Swc";
                IAtomicSoftwareComponentValue swc = AutomationHelper.GetSoftwareComponent(moduleConfiguration, swcName);
                if (swc == null)
                {
                    swc = ecuConfiguration.EcuSWComposition.AtomicSoftwareComponents.Add(swcName);
                    swc.Kind = BasicSoftwareComponent.SOFTWARE_COMPONENT_STANDARD;
                }

                ib = ecuConfiguration.GetSelectedInternalBehavior(swc) ?? swc.InternalBehaviors.Add("IB_" + moduleConfiguration.Name);

                // The implementation is set even though only the behaviour is returned. This ties
                // the module description to the new or selected behaviour, so the next call finds
                // it directly.
                implementation = ecuConfiguration.GetSelectedImplementation(swc) ?? ib.Implementations.Add("Impl_" + moduleConfiguration.Name);
                moduleConfiguration.ModuleDescription = implementation;
            }

            return ib;
        }

        
        /// <summary>
        /// Returns the OS task container with the given name and maps the main function to it.
        /// If no task is already existing it will be created.
        /// </summary>
        /// <param name="mainFunction">The main function which should be mapped to the task.</param>
        /// <param name="taskName">Name of the OS task.</param>
        /// <param name="ecuConfiguration">The ECU configuration.</param>
        /// <returns>The OS task container.</returns>
        public static ISubContainer MapMainFunctionToTask(IRunnableValue mainFunction, string taskName, IEcuConfiguration ecuConfiguration)
        {
            // An existing Os configuration is found by a definition reference ending in "/Os".
            // Otherwise one is added from a file path relative to the working directory. Because
            // of the ?? fallback the null check below only catches an Add that returns null.
            var osModuleConfiguration = ecuConfiguration.ModuleConfigurations.Elements.Cast<IModuleConfiguration>().
                FirstOrDefault(t => t.DefinitionReference.EndsWith("/Os", StringComparison.InvariantCulture))
                    ?? (IModuleConfiguration)ecuConfiguration.ModuleConfigurations.Add(@".\BswPlugins\torneTec_Sim_EcuCParamDef_VET_1.0.arxml", @"/torneTec_Sim/Os");

            if (osModuleConfiguration != null)
            {
                // try to get an already defined task 
                var osTask = osModuleConfiguration.SubContainers.Elements.FirstOrDefault(t =>
                                                                                          t.DefinitionReference.EndsWith("OsTask", StringComparison.InvariantCulture) &&
                                                                                          t.Name.Equals(taskName, StringComparison.InvariantCulture));

                if (osTask == null)
                {
                    // A new task gets these start values: schedule "NON", priority 0 and
                    // activation 1. An existing task keeps its own values.
                    osTask = osModuleConfiguration.SubContainers.Add(taskName, "OsTask");

                    var parameterValue = osTask.ParameterValues.Add("OsTaskSchedule");
                    parameterValue.ParameterType = ParameterType.PARAMETER_ENUM;
                    parameterValue.ValueString = "NON";
                    parameterValue = osTask.ParameterValues.Add("OsTaskPriority");
                    parameterValue.ParameterType = ParameterType.PARAMETER_INTEGER;
                    parameterValue.ValueString = "0";
                    parameterValue = osTask.ParameterValues.Add("OsTaskActivation");
                    parameterValue.ParameterType = ParameterType.PARAMETER_INTEGER;
                    parameterValue.ValueString = "1";
                }

                // Through this overload the main function always goes to position 0 in the task.
                MapMainFunctionToTask(mainFunction, osTask, 0);

                return osTask;
            }

            return null;
        }

        /// <summary>
        /// Maps the main function to an <see cref="ISubContainer"/> that represents a OS task type at the specified position of the task.
        /// </summary>
        /// <param name="mainFunction">The <see cref="IRunnableValue"/>.</param>
        /// <param name="osTask">The <see cref="ISubContainer"/> of type OS task.</param>
        /// <param name="positionInTask">The position in the task.</param>
        public static void MapMainFunctionToTask(IRunnableValue mainFunction, ISubContainer osTask, long positionInTask)
        {
            // Each step upward is type-checked. A broken chain yields a null ECU configuration,
            // and the SchM lookup then throws on it.
            ISubContainers osTaskContainers = osTask.Parent is ISubContainers ? (ISubContainers)osTask.Parent : null;
            IModuleConfiguration osConfiguration = osTaskContainers != null && osTaskContainers.Parent is IModuleConfiguration ? (IModuleConfiguration)osTaskContainers.Parent : null;
            IModuleConfigurations osConfigurations = osConfiguration != null && osConfiguration.Parent is IModuleConfigurations ? (IModuleConfigurations)osConfiguration.Parent : null;
            IEcuConfiguration ecuConfiguration = osConfigurations != null && osConfigurations.Parent is IEcuConfiguration ? (IEcuConfiguration)osConfigurations.Parent : null;

            IModuleConfiguration schMModuleConfiguration = CreateOrGetSchMModuleConfiguration(ecuConfiguration);
            MapMainFunctionToTask(mainFunction, osTask, positionInTask, schMModuleConfiguration);
        }

        /// <summary>
        /// Maps the main function to an <see cref="ISubContainer"/> that represents a OS task type at the specified position of the task.
        /// </summary>
        /// <param name="mainFunction">The <see cref="IRunnableValue"/>.</param>
        /// <param name="osTask">The <see cref="ISubContainer"/> of type OS task.</param>
        /// <param name="positionInTask">The position in the task.</param>
        /// <param name="schMModuleConfiguration">The <see cref="IModuleConfiguration"/> that contains the SchM main function mappings.</param>
        public static void MapMainFunctionToTask(IRunnableValue mainFunction, ISubContainer osTask, long positionInTask, IModuleConfiguration schMModuleConfiguration)
        {
            // create or get main function mapping
            var mainFunctionMapping = GetMainFunctionMapping(schMModuleConfiguration, mainFunction);
            // Lookup order is a mapping already linked to this runnable, then an unlinked mapping
            // with the runnable's name, and only then a new one. This avoids duplicate mappings
            // for the same main function.
            if (mainFunctionMapping == null)
            {
                // try to get by name
                mainFunctionMapping = GetMainFunctionMapping(schMModuleConfiguration, mainFunction.Name);
            }

            if (mainFunctionMapping == null)
            {
                mainFunctionMapping = schMModuleConfiguration.SubContainers.Add(mainFunction.Name, "SchMMainFunctionMapping");
            }

            // link main function mapping to main function
            var refValue = mainFunctionMapping.ReferenceValues.Elements.FirstOrDefault(r => r.DefinitionReference.EndsWith("SchMMainFunctionRef", StringComparison.InvariantCulture));
            if (refValue == null)
            {
                refValue = mainFunctionMapping.ReferenceValues.Add("SchMMainFunctionRef");
                refValue.ReferenceType = ReferenceType.REFERENCEVALUE_REFERENCE;
            }

            // The target is set even on an existing reference, so a mapping found by name is
            // relinked to this runnable.
            refValue.Target = mainFunction;

            // link main function mapping to task
            refValue = mainFunctionMapping.ReferenceValues.Elements.FirstOrDefault(r => r.DefinitionReference.EndsWith("SchMMappedToTask", StringComparison.InvariantCulture));
            if (refValue == null)
            {
                refValue = mainFunctionMapping.ReferenceValues.Add("SchMMappedToTask");
                refValue.ReferenceType = ReferenceType.REFERENCEVALUE_REFERENCE;
            }

            // An earlier task target is replaced, so a main function is mapped to one task per
            // mapping container.
            refValue.Target = osTask;

            // position in task
            var posInTask = mainFunctionMapping.ParameterValues.Elements.FirstOrDefault(p => p.DefinitionReference.EndsWith("SchMPositionInTask"));
            if (posInTask == null)
            {
                posInTask = mainFunctionMapping.ParameterValues.Add("SchMPositionInTask");
                posInTask.ParameterType = ParameterType.PARAMETER_INTEGER;
            }

            // The invariant culture keeps the integer free of culture-specific formatting.
            posInTask.ValueString = positionInTask.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Searches for a runnable of the <see cref="IModuleConfiguration"/> of a <see cref="IModuleConfigurations"/> which is mapped to an OS task.
        /// </summary>
        public static IEnumerable<IRunnableValue> SearchRunnablesMappedToTask(IEcuConfiguration ecuConfiguration, ISubContainer osTask)
        {
            // A null task yields an empty sequence. The iterator is lazy, so nothing else in the
            // method runs until the caller enumerates it.
            if (osTask == null)
            {
                yield break;
            }

            // exam container possibility:
            IModuleConfiguration rteModuleConfiguration = ecuConfiguration.ModuleConfigurations.Elements.OfType<IModuleConfiguration>().FirstOrDefault(m => m.DefinitionReference.EndsWith("/Rte", StringComparison.InvariantCulture));
            if (rteModuleConfiguration != null)
            {
                var swComponentInstances = rteModuleConfiguration.SubContainers.Elements.Where(a => a.DefinitionReference.EndsWith("SwComponentInstance", StringComparison.InvariantCulture));
                foreach (var swComponentInstance in swComponentInstances)
                {
                    foreach (var runnableEntityMapping in swComponentInstance.SubContainers.Elements.Where(a => a.DefinitionReference.EndsWith("RunnableEntityMapping", StringComparison.InvariantCulture)))
                    {
                        var mappedToTaskRef = runnableEntityMapping.ReferenceValues.Elements.FirstOrDefault(r => r.DefinitionReference.EndsWith("MappedToTaskRef", StringComparison.InvariantCulture));
                        // Tasks are compared by reference here. This differs from the UUID
                        // comparisons used elsewhere, so a different wrapper for the same task is
                        // not matched.
                        if (mappedToTaskRef == null || mappedToTaskRef.Target != osTask)
                        {
                            continue;
                        }

                        var rteEventRef = runnableEntityMapping.ReferenceValues.Elements.FirstOrDefault(r => r.DefinitionReference.EndsWith("RTEEventRef", StringComparison.InvariantCulture));
                        if (rteEventRef == null)
                        {
                            continue;
                        }

                        var rteEvent = rteEventRef.Target as IRteEventValue;
                        if (rteEvent != null && rteEvent.Runnable != null)
                        {
                            yield return rteEvent.Runnable;
                        }
                    }
                }
            }

            // exam main function possibilitiy
            IModuleConfiguration schMModuleConfiguration = ecuConfiguration.ModuleConfigurations.Elements.OfType<IModuleConfiguration>().FirstOrDefault(m => m.DefinitionReference.EndsWith("/SchM", StringComparison.InvariantCulture));
            if (schMModuleConfiguration != null)
            {
                var mainFunctionMappings = schMModuleConfiguration.SubContainers.Elements.Where(a => a.DefinitionReference.EndsWith("SchMMainFunctionMapping", StringComparison.InvariantCulture));
                foreach (var mainFunctionMapping in mainFunctionMappings)
                {
                    var schMMappedToTask = mainFunctionMapping.ReferenceValues.Elements.FirstOrDefault(r => r.DefinitionReference.EndsWith("SchMMappedToTask", StringComparison.InvariantCulture));
                    if (schMMappedToTask == null || schMMappedToTask.Target != osTask)
                    {
                        continue;
                    }

                    var schMMainFunctionRef = mainFunctionMapping.ReferenceValues.Elements.FirstOrDefault(r => r.DefinitionReference.EndsWith("SchMMainFunctionRef", StringComparison.InvariantCulture));
                    if (schMMainFunctionRef == null)
                    {
                        continue;
                    }

                    var runnable = schMMainFunctionRef.Target as IRunnableValue;
                    if (runnable == null)
                    {
                        continue;
                    }

                    yield return runnable;
                }
            }
        }

        /// <summary>
        /// Sets the sample(cycle) time for the OS task.
        /// </summary>
        /// <param name="osTask">The <see cref="ISubContainer"/> of type OS task.</param>
        /// <param name="sampleTime">The sample time.</param>
        public static void SetTaskSampleTime(ISubContainer osTask, double sampleTime)
        {
            // The ECU configuration is found by walking up from the task. A broken chain gives
            // null, and the RTE lookup below then throws.
            ISubContainers osTaskContainers = osTask.Parent is ISubContainers ? (ISubContainers)osTask.Parent : null;
            IModuleConfiguration osConfiguration = osTaskContainers != null && osTaskContainers.Parent is IModuleConfiguration ? (IModuleConfiguration)osTaskContainers.Parent : null;
            IModuleConfigurations osConfigurations = osConfiguration != null && osConfiguration.Parent is IModuleConfigurations ? (IModuleConfigurations)osConfiguration.Parent : null;
            IEcuConfiguration ecuConfiguration = osConfigurations != null && osConfigurations.Parent is IEcuConfiguration ? (IEcuConfiguration)osConfigurations.Parent : null;

            // get or create module configuration
            IModuleConfiguration rteModuleConfiguration = CreateOrGetRteModuleConfiguration(ecuConfiguration);

            ISubContainer rteUsedOsActivation = CreateOrGetUsedOsActivation(rteModuleConfiguration, osTask);
            var rteExpectedTickDuration = rteUsedOsActivation.ParameterValues.Elements.FirstOrDefault(p => p.DefinitionReference.EndsWith("RteExpectedTickDuration", StringComparison.InvariantCulture));
            if (rteExpectedTickDuration == null)
            {
                rteExpectedTickDuration = rteUsedOsActivation.ParameterValues.Add("RteExpectedTickDuration");
                rteExpectedTickDuration.ParameterType = ParameterType.PARAMETER_FLOAT;
            }

            // The value is stored with the invariant culture, so it always uses a dot as the
            // decimal separator. CompareTaskSampleTime parses it back with the same culture.
            rteExpectedTickDuration.ValueString = sampleTime.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Compares the sample(cycle) time with the existing OS task sample time.
        /// </summary>
        /// <param name="osTask">The os task.</param>
        /// <param name="sampleTime">The sample time.</param>
        /// <returns>Result. << 0 if the sample time is shorter. 0 for equals. >> 0 if the sample is larger. </returns>
        public static int CompareTaskSampleTime(ISubContainer osTask, double sampleTime)
        {
            // Unlike SetTaskSampleTime, this method uses hard casts, so a task outside the
            // expected hierarchy throws InvalidCastException.
            IEcuConfiguration ecuConfiguration = (IEcuConfiguration)((IModuleConfigurations)((IModuleConfiguration)((ISubContainers)osTask.Parent).Parent).Parent).Parent;
            IModuleConfiguration rteModuleConfig = ecuConfiguration.ModuleConfigurations.Elements.OfType<IModuleConfiguration>().FirstOrDefault(m => m.DefinitionReference.EndsWith("/Rte", StringComparison.InvariantCulture));
            if (rteModuleConfig == null)
            {
                // With no RTE configuration the method returns 1, the same as when the given time
                // is larger, so callers treat an unset time as "larger".
                return 1; // act like sample time is larger
            }

            var osInteraction = rteModuleConfig.SubContainers.Elements.FirstOrDefault(c => c.DefinitionReference.EndsWith("RteOsInteraction", StringComparison.InvariantCulture));
            if (osInteraction == null)
            {
                return 1; // act like sample time is larger
            }

            // search for existing os activation container
            foreach (var subContainer in osInteraction.SubContainers.Elements.Where(c => c.DefinitionReference.EndsWith("RteUsedOsActivation", StringComparison.InvariantCulture)))
            {
                var refValue = subContainer.ReferenceValues.Elements.FirstOrDefault(r => r.DefinitionReference.EndsWith("RteActivationOsTaskRef", StringComparison.InvariantCulture));
                // The task is matched by reference only. SetTaskSampleTime links every activation
                // it uses to the task, including one it takes over by name.
                if (refValue != null && refValue.Target == osTask)
                {
                    var param = subContainer.ParameterValues.Elements.FirstOrDefault(p => p.DefinitionReference.EndsWith("RteExpectedTickDuration", StringComparison.InvariantCulture));
                    if (param != null)
                    {
                        // Numeric comparison, so a sample time of 10 against a stored "5" is
                        // larger. Only a stored text that does not parse is compared as a string,
                        // and then only the sign of the result is meaningful.
                        double assignedSampleTime;
                        if (double.TryParse(param.ValueString, NumberStyles.Float, CultureInfo.InvariantCulture, out assignedSampleTime))
                        {
                            return sampleTime.CompareTo(assignedSampleTime);
                        }

                        return string.Compare(sampleTime.ToString(CultureInfo.InvariantCulture), param.ValueString, StringComparison.InvariantCulture);
                    }
                }
            }

            return 1; // act like sample time is larger
        }

        /// <summary>
        /// Gets the <see cref="IParameterValue"/> with the specified name of a <see cref="ISubContainer"/> with the specified name from the specified <see cref="IModuleConfiguration"/>.
        /// </summary>
        public static IParameterValue GetParameterValue(IModuleConfiguration moduleConfiguration, string subContainerName, string parameterName)
        {
            // The container name must follow a "/" at the end of the definition reference. The
            // parameter name is matched as a plain suffix, so "Id" also matches "TaskId".
            var subContainer = moduleConfiguration.SubContainers.Elements.FirstOrDefault(t => t.DefinitionReference.EndsWith("/" + subContainerName, StringComparison.InvariantCulture));
            if (subContainer == null)
            {
                return null;
            }

            return subContainer.ParameterValues.Elements.FirstOrDefault(p => p.DefinitionReference.EndsWith(parameterName, StringComparison.InvariantCulture));
        }

        /// <summary>
        /// Returns the runnable with the given name.
        /// If no runnable is already existing it will be created.
        /// </summary>
        /// <param name="ib">The internal behavior.</param>
        /// <param name="runnableName">The runnable name.</param>
        /// <returns>The runnable.</returns>
        public static IRunnableValue CreateOrGetRunnable(IInternalBehaviorValue ib, string runnableName)
        {
            // A runnable is matched by exact, case-sensitive name.
            IRunnableValue runnable = ib.Runnables.Elements.FirstOrDefault(r => r.Name.Equals(runnableName, StringComparison.InvariantCulture));

            if (runnable == null)
            {
                runnable = ib.Runnables.Add(runnableName);
                // A new runnable gets its name as both Name and Symbol.
                runnable.Name = runnableName;
                runnable.Symbol = runnableName;
            }

            return runnable;
        }

        /// <summary>
        /// Creates new RTE module configuration if it not already exists.
        /// </summary>
        /// <param name="ecuConfiguration">The <see cref="IEcuConfiguration"/>.</param>
        /// <returns>The <see cref="IModuleConfiguration"/>.</returns>
        private static IModuleConfiguration CreateOrGetRteModuleConfiguration(IEcuConfiguration ecuConfiguration)
        {
            // Adds the RTE configuration from a file path relative to the working directory, but
            // only when none ending in "/Rte" exists.
            return ecuConfiguration.ModuleConfigurations.Elements.Cast<IModuleConfiguration>().FirstOrDefault(m => m.DefinitionReference.EndsWith("/Rte", StringComparison.InvariantCulture))
                ?? (IModuleConfiguration)ecuConfiguration.ModuleConfigurations.Add(@".\BswPlugins\torneTec_Rte_3.2.arxml", @"/torneTec/Rte");
        }

        /// <summary>
        /// Returns the RTE OS activation container instance for the given OS task.
        /// If no container is already existing it will be created.
        /// </summary>
        /// <param name="rteModuleConfiguration">The RTE module config container.</param>
        /// <param name="osTask">The OS task.</param>
        /// <returns>The RTE OS activation container instance.</returns>
        private static ISubContainer CreateOrGetUsedOsActivation(IModuleConfiguration rteModuleConfiguration, ISubContainer osTask)
        {
            // create or get RTE OS interaction container
            ISubContainer osInteraction = rteModuleConfiguration.SubContainers.Elements.FirstOrDefault(c => c.DefinitionReference.EndsWith("RteOsInteraction", StringComparison.InvariantCulture)) ?? rteModuleConfiguration.SubContainers.Add("RteOsInteraction", "RteOsInteraction");

            // search for existing os activation container
            foreach (var subContainer in osInteraction.SubContainers.Elements.Where(c => c.DefinitionReference.EndsWith("RteUsedOsActivation", StringComparison.InvariantCulture)))
            {
                var refValue = subContainer.ReferenceValues.Elements.FirstOrDefault(r => r.DefinitionReference.EndsWith("RteActivationOsTaskRef", StringComparison.InvariantCulture));
                // The first choice is an activation whose task reference points at this task by
                // UUID.
                if (refValue != null && refValue.ReferenceType == ReferenceType.REFERENCEVALUE_REFERENCE && refValue.Target != null && refValue.Target is ISubContainer && ((ISubContainer)refValue.Target).UUID.Equals(osTask.UUID, StringComparison.InvariantCulture))
                {
                    return subContainer;
                }
            }

            // try to get by name
            var subContainerByName = osInteraction.SubContainers.Elements.FirstOrDefault(c => c.DefinitionReference.EndsWith("RteUsedOsActivation", StringComparison.InvariantCulture)
                && c.Name.Equals(osTask.Name, StringComparison.InvariantCulture));
            if (subContainerByName != null)
            {
                var refValue = subContainerByName.ReferenceValues.Elements.FirstOrDefault(r => r.DefinitionReference.EndsWith("RteActivationOsTaskRef", StringComparison.InvariantCulture));
                if (refValue != null && refValue.Target == null)
                {
                    refValue.ReferenceType = ReferenceType.REFERENCEVALUE_REFERENCE;
                    refValue.Target = osTask;
                    return subContainerByName;
                }
            }

            // create new RTE used OS activation container
            ISubContainer rteUsedOsActivation = osInteraction.SubContainers.Add(osTask.Name, "RteUsedOsActivation");
            IReferenceValue refOsTask = rteUsedOsActivation.ReferenceValues.Add("RteActivationOsTaskRef");
            refOsTask.ReferenceType = ReferenceType.REFERENCEVALUE_REFERENCE;
            refOsTask.Target = osTask;
            return rteUsedOsActivation;
        }

        /// <summary>
        /// Gets the qualified name.
        /// </summary>
        public static string GetQualifiedName(IAutomationBase element)
        {
            var internalElement = element as IAutomationBaseInternal;
            if (internalElement != null)
            {
                // QualifiedName and FullPath are read through reflection on the internal entity.
                // If either property is missing, or the element is not an internal automation
                // object, the result is null. A null QualifiedName value throws on GetType.
                PropertyInfo qualifiedName = internalElement.Entity.GetType().GetProperty("QualifiedName");
                if (qualifiedName != null)
                {
                    object qualifiedPath = qualifiedName.GetValue(internalElement.Entity, null);
                    PropertyInfo fullPath = qualifiedPath.GetType().GetProperty("FullPath");
                    if (fullPath != null)
                    {
                        return fullPath.GetValue(qualifiedPath, null) as string;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This struct gathers the objects resolved by InitializeAutomationVars. Any member can be
        /// null when the parent chain breaks.
        /// </summary>
        public struct AutomationObjects
        {
            public IApplication SystemDesk { get; set; }
            public IModuleConfiguration ModuleConfig { get; set; }
            public IEcuConfiguration EcuConfig { get; set; }
            public IEcuSoftwareComposition EcuSwComposition { get; set; }
            public IArSystem System { get; set; }
            public IProject Project { get; set; }
            public IProjectLibrary ProjectLibrary { get; set; }
        }
    }
}
