// Stand-in for the host tool's automation facade, which can't be had here: the interfaces and
// enums that BSWPluginBase calls, with only the members it uses. Model.cs holds a plain in-memory
// implementation of them. This is not the host tool.
namespace torneTec.SystemDesk.Components.AutomationFacade
{
    /// <summary>Message modes of a plug-in run.</summary>
    public enum PluginMessageMode
    {
    }

    /// <summary>Direction of an interface on a port.</summary>
    public enum InterfaceClass
    {
        INTERFACE_SERVER,
        INTERFACE_CLIENT
    }

    /// <summary>Type of a parameter value.</summary>
    public enum ParameterType
    {
        PARAMETER_ENUM,
        PARAMETER_INTEGER,
        PARAMETER_FLOAT
    }

    /// <summary>Type of a reference value.</summary>
    public enum ReferenceType
    {
        REFERENCEVALUE_REFERENCE
    }

    /// <summary>Kind of an atomic software component.</summary>
    public enum BasicSoftwareComponent
    {
        SOFTWARE_COMPONENT_STANDARD
    }

    /// <summary>Any object of the automation model.</summary>
    public interface IAutomationBase
    {
        /// <summary>The collection or object that holds this one; null at the top.</summary>
        object Parent { get; }
    }

    /// <summary>An automation object together with the host entity behind it.</summary>
    public interface IAutomationBaseInternal : IAutomationBase
    {
        /// <summary>The entity behind this object; it has a QualifiedName with a FullPath.</summary>
        object Entity { get; }
    }

    /// <summary>The running host tool.</summary>
    public interface IApplication
    {
        /// <summary>Whether the tool runs without asking the user.</summary>
        bool BatchMode { get; set; }

        /// <summary>The element selected in the tool.</summary>
        object SelectedElement { get; }
    }

    /// <summary>A project.</summary>
    public interface IProject : IAutomationBase
    {
        /// <summary>The project library.</summary>
        IProjectLibrary Library { get; }
    }

    /// <summary>The library of a project.</summary>
    public interface IProjectLibrary : IAutomationBase
    {
        /// <summary>The top folders of the library.</summary>
        ElementCollection<LibraryFolder> Folders { get; }
    }

    /// <summary>The systems of a project.</summary>
    public interface IArSystems : IAutomationBase
    {
    }

    /// <summary>A system.</summary>
    public interface IArSystem : IAutomationBase
    {
    }

    /// <summary>The hardware topology of a system.</summary>
    public interface IHardwareTopologyValue : IAutomationBase
    {
    }

    /// <summary>The ECU instances of a hardware topology.</summary>
    public interface IEcuInstanceValues : IAutomationBase
    {
    }

    /// <summary>An ECU instance.</summary>
    public interface IEcuInstanceValue : IAutomationBase
    {
    }

    /// <summary>The ECU configurations of an ECU instance.</summary>
    public interface IEcuConfigurations : IAutomationBase
    {
    }

    /// <summary>An ECU configuration.</summary>
    public interface IEcuConfiguration : IAutomationBase
    {
        /// <summary>The application at the top of the tree.</summary>
        IApplication Root { get; }

        /// <summary>The ECU software composition.</summary>
        IEcuSoftwareComposition EcuSWComposition { get; }

        /// <summary>The module configurations.</summary>
        IModuleConfigurations ModuleConfigurations { get; }

        /// <summary>The BSW connections.</summary>
        BswConnections BswConnections { get; }

        /// <summary>Returns an object[] of all software components of the composition.</summary>
        object GetAllSoftwareComponents();

        /// <summary>Returns the selected internal behaviour of the component, or null.</summary>
        IInternalBehaviorValue GetSelectedInternalBehavior(IAtomicSoftwareComponentValue swc);

        /// <summary>Returns the selected implementation of the component, or null.</summary>
        IImplementationValue GetSelectedImplementation(IAtomicSoftwareComponentValue swc);
    }

    /// <summary>The module configurations of an ECU configuration.</summary>
    public interface IModuleConfigurations : IAutomationBase
    {
        /// <summary>A snapshot of the module configurations.</summary>
        IModuleConfiguration[] Elements { get; }

        /// <summary>Adds a module configuration of the given definition.</summary>
        IModuleConfiguration Add(string definitionFileName, string definitionReference);
    }

    /// <summary>A module configuration.</summary>
    public interface IModuleConfiguration : IAutomationBase
    {
        /// <summary>The name.</summary>
        string Name { get; }

        /// <summary>The path of the module definition.</summary>
        string DefinitionReference { get; }

        /// <summary>The implementation that describes the module.</summary>
        object ModuleDescription { get; set; }

        /// <summary>The containers of the module.</summary>
        ISubContainers SubContainers { get; }
    }

    /// <summary>The sub-containers of a module configuration or a container.</summary>
    public interface ISubContainers : IAutomationBase
    {
        /// <summary>A snapshot of the containers.</summary>
        ISubContainer[] Elements { get; }

        /// <summary>Adds a container with the name and the definition below its owner's.</summary>
        ISubContainer Add(string name, string definitionName);
    }

    /// <summary>A container.</summary>
    public interface ISubContainer : IAutomationBase
    {
        /// <summary>The name.</summary>
        string Name { get; }

        /// <summary>The unique id.</summary>
        string UUID { get; }

        /// <summary>The path of the container definition.</summary>
        string DefinitionReference { get; }

        /// <summary>The sub-containers.</summary>
        ISubContainers SubContainers { get; }

        /// <summary>The reference values.</summary>
        ReferenceValues ReferenceValues { get; }

        /// <summary>The parameter values.</summary>
        ParameterValues ParameterValues { get; }
    }

    /// <summary>A reference value of a container.</summary>
    public interface IReferenceValue : IAutomationBase
    {
        /// <summary>The path of the reference definition.</summary>
        string DefinitionReference { get; }

        /// <summary>The type of the reference.</summary>
        ReferenceType ReferenceType { get; set; }

        /// <summary>The referenced object.</summary>
        object Target { get; set; }
    }

    /// <summary>A parameter value of a container.</summary>
    public interface IParameterValue : IAutomationBase
    {
        /// <summary>The path of the parameter definition.</summary>
        string DefinitionReference { get; }

        /// <summary>The type of the parameter.</summary>
        ParameterType ParameterType { get; set; }

        /// <summary>The value as text.</summary>
        string ValueString { get; set; }
    }

    /// <summary>The software composition of an ECU configuration.</summary>
    public interface IEcuSoftwareComposition : IAutomationBase
    {
        /// <summary>The atomic software components.</summary>
        IAtomicSoftwareComponentValues AtomicSoftwareComponents { get; }
    }

    /// <summary>The atomic software components of a composition.</summary>
    public interface IAtomicSoftwareComponentValues : IAutomationBase
    {
        /// <summary>A snapshot of the components.</summary>
        IAtomicSoftwareComponentValue[] Elements { get; }

        /// <summary>Adds a component.</summary>
        IAtomicSoftwareComponentValue Add(string name);
    }

    /// <summary>An atomic software component.</summary>
    public interface IAtomicSoftwareComponentValue : IAutomationBase
    {
        /// <summary>The name.</summary>
        string Name { get; }

        /// <summary>The kind of the component.</summary>
        BasicSoftwareComponent Kind { get; set; }

        /// <summary>The ports.</summary>
        ElementCollection<IPortValue> Ports { get; }

        /// <summary>The internal behaviours.</summary>
        IInternalBehaviorValues InternalBehaviors { get; }
    }

    /// <summary>The internal behaviours of a component.</summary>
    public interface IInternalBehaviorValues : IAutomationBase
    {
        /// <summary>A snapshot of the behaviours.</summary>
        IInternalBehaviorValue[] Elements { get; }

        /// <summary>Adds a behaviour.</summary>
        IInternalBehaviorValue Add(string name);
    }

    /// <summary>An internal behaviour.</summary>
    public interface IInternalBehaviorValue : IAutomationBase
    {
        /// <summary>The implementations.</summary>
        IImplementationValues Implementations { get; }

        /// <summary>The runnables.</summary>
        ElementCollection<IRunnableValue> Runnables { get; }
    }

    /// <summary>The implementations of an internal behaviour.</summary>
    public interface IImplementationValues : IAutomationBase
    {
        /// <summary>A snapshot of the implementations.</summary>
        IImplementationValue[] Elements { get; }

        /// <summary>Adds an implementation.</summary>
        IImplementationValue Add(string name);
    }

    /// <summary>An implementation.</summary>
    public interface IImplementationValue : IAutomationBase
    {
    }

    /// <summary>A runnable.</summary>
    public interface IRunnableValue : IAutomationBase
    {
        /// <summary>The unique id.</summary>
        string UUID { get; }

        /// <summary>The name.</summary>
        string Name { get; set; }

        /// <summary>The C symbol.</summary>
        string Symbol { get; set; }
    }

    /// <summary>An RTE event.</summary>
    public interface IRteEventValue
    {
        /// <summary>The runnable the event starts.</summary>
        IRunnableValue Runnable { get; }
    }

    /// <summary>A BSW connection between two ports.</summary>
    public interface IBswConnection : IAutomationBase
    {
        /// <summary>The first port.</summary>
        IPortValue FirstPort { get; }

        /// <summary>The second port.</summary>
        IPortValue SecondPort { get; }

        /// <summary>Removes the connection from its ECU configuration.</summary>
        void Delete();
    }

    /// <summary>A port of a component.</summary>
    public interface IPortValue : IAutomationBase
    {
        /// <summary>The interface value of the port, or null.</summary>
        object Interface { get; }

        /// <summary>Removes the interface.</summary>
        void RemoveInterface();

        /// <summary>Sets a new server interface linked to the library interface.</summary>
        IClientServerInterfaceValue SetNewServerInterfaceFromLibrary(IClientServerInterfaceType type);

        /// <summary>Sets a new client interface linked to the library interface.</summary>
        IClientServerInterfaceValue SetNewClientInterfaceFromLibrary(IClientServerInterfaceType type);

        /// <summary>Sets a new mode switch sender interface linked to the library interface.</summary>
        IModeSwitchInterfaceValue SetNewModeSwitchSenderInterfaceFromLibrary(IModeSwitchInterfaceType type);

        /// <summary>Sets a new mode switch receiver interface linked to the library interface.</summary>
        IModeSwitchInterfaceValue SetNewModeSwitchReceiverInterfaceFromLibrary(IModeSwitchInterfaceType type);

        /// <summary>Sets a new sender interface linked to the library interface.</summary>
        ISenderReceiverInterfaceValue SetNewSenderInterfaceFromLibrary(ISenderReceiverInterfaceType type);

        /// <summary>Sets a new receiver interface linked to the library interface.</summary>
        ISenderReceiverInterfaceValue SetNewReceiverInterfaceFromLibrary(ISenderReceiverInterfaceType type);

        /// <summary>Sets a new provided calibration interface linked to the library interface.</summary>
        ICalPrmInterfaceValue SetNewProvidedCalibrationInterfaceFromLibrary(ICalPrmInterfaceType type);

        /// <summary>Sets a new required calibration interface linked to the library interface.</summary>
        ICalPrmInterfaceValue SetNewRequiredCalibrationInterfaceFromLibrary(ICalPrmInterfaceType type);
    }

    /// <summary>An interface, in the library or on a port.</summary>
    public interface IBaseOfInterface : IAutomationBase
    {
        /// <summary>The name.</summary>
        string Name { get; }
    }

    /// <summary>A client-server interface in the library.</summary>
    public interface IClientServerInterfaceType : IBaseOfInterface
    {
    }

    /// <summary>A mode switch interface in the library.</summary>
    public interface IModeSwitchInterfaceType : IBaseOfInterface
    {
    }

    /// <summary>A sender-receiver interface in the library.</summary>
    public interface ISenderReceiverInterfaceType : IBaseOfInterface
    {
    }

    /// <summary>A calibration interface in the library.</summary>
    public interface ICalPrmInterfaceType : IBaseOfInterface
    {
    }

    /// <summary>A data type in the library.</summary>
    public interface IDataType : IAutomationBase
    {
    }

    /// <summary>A client-server interface on a port.</summary>
    public interface IClientServerInterfaceValue : IBaseOfInterface
    {
        /// <summary>The library interface.</summary>
        IClientServerInterfaceType LibraryElementLink { get; }

        /// <summary>Server or client.</summary>
        InterfaceClass InterfaceMode { get; }
    }

    /// <summary>A mode switch interface on a port.</summary>
    public interface IModeSwitchInterfaceValue : IBaseOfInterface
    {
        /// <summary>The library interface.</summary>
        IModeSwitchInterfaceType LibraryElementLink { get; }

        /// <summary>Sender (server) or receiver (client).</summary>
        InterfaceClass InterfaceMode { get; }
    }

    /// <summary>A sender-receiver interface on a port.</summary>
    public interface ISenderReceiverInterfaceValue : IBaseOfInterface
    {
        /// <summary>The library interface.</summary>
        ISenderReceiverInterfaceType LibraryElementLink { get; }

        /// <summary>Sender (server) or receiver (client).</summary>
        InterfaceClass InterfaceMode { get; }
    }

    /// <summary>A calibration interface on a port.</summary>
    public interface ICalPrmInterfaceValue : IBaseOfInterface
    {
        /// <summary>The library interface.</summary>
        ICalPrmInterfaceType LibraryElementLink { get; }

        /// <summary>Provided (server) or required (client).</summary>
        InterfaceClass InterfaceMode { get; }
    }
}
