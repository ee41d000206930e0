// Stand-in for the host tool's automation facade: a plain in-memory model behind the interfaces of
// Interfaces.cs. A tree is built with new Application(), new Project(name, application) and
// Add(...) on each collection. This is not the host tool.
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.SystemDesk.Components.AutomationFacade
{
    /// <summary>The running host tool.</summary>
    public class Application : IApplication
    {
        /// <summary>Whether the tool runs without asking the user.</summary>
        public bool BatchMode { get; set; }

        /// <summary>The element selected in the tool.</summary>
        public object SelectedElement { get; set; }
    }

    /// <summary>A named object of the model; it is its own entity.</summary>
    public class AutomationElement : IAutomationBaseInternal
    {
        /// <summary>Creates an object held by <paramref name="parent"/>.</summary>
        public AutomationElement(object parent, string name)
        {
            Parent = parent;
            Name = name;
        }

        /// <summary>The collection or object that holds this one; null at the top.</summary>
        public object Parent { get; }

        /// <summary>The name; null for an object that has none.</summary>
        public string Name { get; set; }

        /// <summary>The unique id.</summary>
        public string UUID { get; } = Guid.NewGuid().ToString();

        /// <summary>The entity behind this object: the object itself.</summary>
        public object Entity
        {
            get { return this; }
        }

        /// <summary>The qualified name: the "/"-joined names from the top of the tree.</summary>
        public QualifiedPath QualifiedName
        {
            get
            {
                string path = string.Empty;
                for (object node = this; node != null; node = ((IAutomationBase)node).Parent)
                {
                    string name = (node as AutomationElement)?.Name;
                    if (name != null)
                    {
                        path = "/" + name + path;
                    }
                }

                return new QualifiedPath(path);
            }
        }
    }

    /// <summary>The qualified name of an entity.</summary>
    public class QualifiedPath
    {
        /// <summary>Creates the qualified name of the path.</summary>
        public QualifiedPath(string fullPath)
        {
            FullPath = fullPath;
        }

        /// <summary>The "/"-joined names from the top of the tree.</summary>
        public string FullPath { get; }
    }

    /// <summary>An object of an ECU configuration that follows a definition.</summary>
    public class ConfigElement : AutomationElement
    {
        /// <summary>Creates an object of the definition.</summary>
        public ConfigElement(object parent, string name, string definitionReference)
            : base(parent, name)
        {
            DefinitionReference = definitionReference;
        }

        /// <summary>The path of the definition.</summary>
        public string DefinitionReference { get; }

        internal string Below(string definitionName)
        {
            return DefinitionReference + "/" + definitionName;
        }
    }

    /// <summary>A collection of the model, holding its elements in order.</summary>
    public class AutomationCollection<T> : IAutomationBase
        where T : class
    {
        private readonly List<T> elements = new List<T>();

        /// <summary>Creates an empty collection owned by <paramref name="parent"/>.</summary>
        public AutomationCollection(object parent)
        {
            Parent = parent;
        }

        /// <summary>The owner of the collection.</summary>
        public object Parent { get; }

        /// <summary>A snapshot of the elements, so the collection may change while it is walked.</summary>
        public T[] Elements
        {
            get { return elements.ToArray(); }
        }

        /// <summary>Whether the collection holds the element.</summary>
        public bool Contains(T element)
        {
            return elements.Contains(element);
        }

        /// <summary>The element of that name, or null.</summary>
        public T Item(string name)
        {
            return elements.FirstOrDefault(e => (e as AutomationElement)?.Name == name);
        }

        /// <summary>Adds the element and returns it.</summary>
        protected T Append(T element)
        {
            elements.Add(element);
            return element;
        }

        internal void Remove(T element)
        {
            elements.Remove(element);
        }
    }

    /// <summary>A collection whose Add(name) creates its element through the function it is given.</summary>
    public class ElementCollection<T> : AutomationCollection<T>
        where T : class
    {
        private readonly Func<object, string, T> create;

        /// <summary>Creates an empty collection that makes an element from itself and a name.</summary>
        public ElementCollection(object parent, Func<object, string, T> create)
            : base(parent)
        {
            this.create = create;
        }

        /// <summary>Adds a new element of that name.</summary>
        public T Add(string name)
        {
            return Append(create(this, name));
        }
    }

    /// <summary>A project: the top of the tree below the application.</summary>
    public class Project : AutomationElement, IProject
    {
        /// <summary>Creates an empty project of the application.</summary>
        public Project(string name, IApplication application)
            : base(null, name)
        {
            Application = application;
            Library = new ProjectLibrary(this);
            ArSystems = new ArSystems(this);
        }

        /// <summary>The application.</summary>
        public IApplication Application { get; }

        /// <summary>The project library.</summary>
        public IProjectLibrary Library { get; }

        /// <summary>The systems.</summary>
        public ArSystems ArSystems { get; }
    }

    /// <summary>The library of a project.</summary>
    public class ProjectLibrary : AutomationElement, IProjectLibrary
    {
        /// <summary>Creates an empty library.</summary>
        public ProjectLibrary(object parent)
            : base(parent, null)
        {
            Folders = new ElementCollection<LibraryFolder>(this, (p, n) => new LibraryFolder(p, n));
        }

        /// <summary>The top folders.</summary>
        public ElementCollection<LibraryFolder> Folders { get; }
    }

    /// <summary>A folder of the library.</summary>
    public class LibraryFolder : AutomationElement
    {
        /// <summary>Creates an empty folder.</summary>
        public LibraryFolder(object parent, string name)
            : base(parent, name)
        {
            Folders = new ElementCollection<LibraryFolder>(this, (p, n) => new LibraryFolder(p, n));
            ClientServerInterfaces = new ElementCollection<ClientServerInterfaceType>(this, (p, n) => new ClientServerInterfaceType(p, n));
            ModeSwitchInterfaces = new ElementCollection<ModeSwitchInterfaceType>(this, (p, n) => new ModeSwitchInterfaceType(p, n));
            SenderReceiverInterfaces = new ElementCollection<SenderReceiverInterfaceType>(this, (p, n) => new SenderReceiverInterfaceType(p, n));
            CalPrmInterfaces = new ElementCollection<CalPrmInterfaceType>(this, (p, n) => new CalPrmInterfaceType(p, n));
            DataTypes = new ElementCollection<DataType>(this, (p, n) => new DataType(p, n));
        }

        /// <summary>The sub-folders.</summary>
        public ElementCollection<LibraryFolder> Folders { get; }

        /// <summary>The client-server interfaces.</summary>
        public ElementCollection<ClientServerInterfaceType> ClientServerInterfaces { get; }

        /// <summary>The mode switch interfaces.</summary>
        public ElementCollection<ModeSwitchInterfaceType> ModeSwitchInterfaces { get; }

        /// <summary>The sender-receiver interfaces.</summary>
        public ElementCollection<SenderReceiverInterfaceType> SenderReceiverInterfaces { get; }

        /// <summary>The calibration interfaces.</summary>
        public ElementCollection<CalPrmInterfaceType> CalPrmInterfaces { get; }

        /// <summary>The data types.</summary>
        public ElementCollection<DataType> DataTypes { get; }
    }

    /// <summary>A client-server interface in the library.</summary>
    public class ClientServerInterfaceType : AutomationElement, IClientServerInterfaceType
    {
        /// <summary>Creates the interface.</summary>
        public ClientServerInterfaceType(object parent, string name) : base(parent, name) { }
    }

    /// <summary>A mode switch interface in the library.</summary>
    public class ModeSwitchInterfaceType : AutomationElement, IModeSwitchInterfaceType
    {
        /// <summary>Creates the interface.</summary>
        public ModeSwitchInterfaceType(object parent, string name) : base(parent, name) { }
    }

    /// <summary>A sender-receiver interface in the library.</summary>
    public class SenderReceiverInterfaceType : AutomationElement, ISenderReceiverInterfaceType
    {
        /// <summary>Creates the interface.</summary>
        public SenderReceiverInterfaceType(object parent, string name) : base(parent, name) { }
    }

    /// <summary>A calibration interface in the library.</summary>
    public class CalPrmInterfaceType : AutomationElement, ICalPrmInterfaceType
    {
        /// <summary>Creates the interface.</summary>
        public CalPrmInterfaceType(object parent, string name) : base(parent, name) { }
    }

    /// <summary>A data type in the library.</summary>
    public class DataType : AutomationElement, IDataType
    {
        /// <summary>Creates the data type.</summary>
        public DataType(object parent, string name) : base(parent, name) { }
    }

    /// <summary>The systems of a project.</summary>
    public class ArSystems : ElementCollection<ArSystem>, IArSystems
    {
        /// <summary>Creates an empty collection.</summary>
        public ArSystems(object parent) : base(parent, (p, n) => new ArSystem(p, n)) { }
    }

    /// <summary>A system with its hardware topology.</summary>
    public class ArSystem : AutomationElement, IArSystem
    {
        /// <summary>Creates the system.</summary>
        public ArSystem(object parent, string name)
            : base(parent, name)
        {
            HardwareTopology = new HardwareTopologyValue(this);
        }

        /// <summary>The hardware topology.</summary>
        public HardwareTopologyValue HardwareTopology { get; }
    }

    /// <summary>The hardware topology of a system.</summary>
    public class HardwareTopologyValue : AutomationElement, IHardwareTopologyValue
    {
        /// <summary>Creates the topology.</summary>
        public HardwareTopologyValue(object parent)
            : base(parent, null)
        {
            EcuInstances = new EcuInstanceValues(this);
        }

        /// <summary>The ECU instances.</summary>
        public EcuInstanceValues EcuInstances { get; }
    }

    /// <summary>The ECU instances of a hardware topology.</summary>
    public class EcuInstanceValues : ElementCollection<EcuInstanceValue>, IEcuInstanceValues
    {
        /// <summary>Creates an empty collection.</summary>
        public EcuInstanceValues(object parent) : base(parent, (p, n) => new EcuInstanceValue(p, n)) { }
    }

    /// <summary>An ECU instance.</summary>
    public class EcuInstanceValue : AutomationElement, IEcuInstanceValue
    {
        /// <summary>Creates the instance.</summary>
        public EcuInstanceValue(object parent, string name)
            : base(parent, name)
        {
            EcuConfigurations = new EcuConfigurations(this);
        }

        /// <summary>The ECU configurations.</summary>
        public EcuConfigurations EcuConfigurations { get; }
    }

    /// <summary>The ECU configurations of an ECU instance.</summary>
    public class EcuConfigurations : ElementCollection<EcuConfiguration>, IEcuConfigurations
    {
        /// <summary>Creates an empty collection.</summary>
        public EcuConfigurations(object parent) : base(parent, (p, n) => new EcuConfiguration(p, n)) { }
    }

    /// <summary>An ECU configuration.</summary>
    public class EcuConfiguration : AutomationElement, IEcuConfiguration
    {
        /// <summary>Creates an empty ECU configuration.</summary>
        public EcuConfiguration(object parent, string name)
            : base(parent, name)
        {
            EcuSWComposition = new EcuSoftwareComposition(this);
            ModuleConfigurations = new ModuleConfigurations(this);
            BswConnections = new BswConnections(this);
        }

        /// <summary>The application of the project above, or null.</summary>
        public IApplication Root
        {
            get
            {
                for (object node = Parent; node != null; node = ((IAutomationBase)node).Parent)
                {
                    if (node is Project project)
                    {
                        return project.Application;
                    }
                }

                return null;
            }
        }

        /// <summary>The software composition.</summary>
        public IEcuSoftwareComposition EcuSWComposition { get; }

        /// <summary>The module configurations.</summary>
        public IModuleConfigurations ModuleConfigurations { get; }

        /// <summary>The BSW connections.</summary>
        public BswConnections BswConnections { get; }

        /// <summary>Returns an object[] of the composition's components.</summary>
        public object GetAllSoftwareComponents()
        {
            return EcuSWComposition.AtomicSoftwareComponents.Elements.Cast<object>().ToArray();
        }

        /// <summary>The component's first behaviour, or null.</summary>
        public IInternalBehaviorValue GetSelectedInternalBehavior(IAtomicSoftwareComponentValue swc)
        {
            return swc.InternalBehaviors.Elements.FirstOrDefault();
        }

        /// <summary>The first implementation of the component's first behaviour, or null.</summary>
        public IImplementationValue GetSelectedImplementation(IAtomicSoftwareComponentValue swc)
        {
            return GetSelectedInternalBehavior(swc)?.Implementations.Elements.FirstOrDefault();
        }
    }

    /// <summary>The module configurations of an ECU configuration.</summary>
    public class ModuleConfigurations : AutomationCollection<IModuleConfiguration>, IModuleConfigurations
    {
        /// <summary>Creates an empty collection.</summary>
        public ModuleConfigurations(object parent) : base(parent) { }

        /// <summary>Adds a module configuration named by the last segment of the definition path.</summary>
        public IModuleConfiguration Add(string definitionFileName, string definitionReference)
        {
            return Append(new ModuleConfiguration(this, definitionFileName, definitionReference));
        }
    }

    /// <summary>A module configuration.</summary>
    public class ModuleConfiguration : ConfigElement, IModuleConfiguration
    {
        /// <summary>Creates an empty module configuration of the definition.</summary>
        public ModuleConfiguration(object parent, string definitionFileName, string definitionReference)
            : base(parent, definitionReference.Split('/').Last(), definitionReference)
        {
            DefinitionFileName = definitionFileName;
            SubContainers = new SubContainers(this);
        }

        /// <summary>The file of the module definition.</summary>
        public string DefinitionFileName { get; }

        /// <summary>The implementation that describes the module.</summary>
        public object ModuleDescription { get; set; }

        /// <summary>The containers.</summary>
        public ISubContainers SubContainers { get; }
    }

    /// <summary>The containers of a module configuration or a container.</summary>
    public class SubContainers : AutomationCollection<ISubContainer>, ISubContainers
    {
        /// <summary>Creates an empty collection.</summary>
        public SubContainers(object parent) : base(parent) { }

        /// <summary>Adds a container with the name and the definition below its owner's.</summary>
        public ISubContainer Add(string name, string definitionName)
        {
            return Append(new SubContainer(this, name, ((ConfigElement)Parent).Below(definitionName)));
        }
    }

    /// <summary>A container.</summary>
    public class SubContainer : ConfigElement, ISubContainer
    {
        /// <summary>Creates an empty container.</summary>
        public SubContainer(object parent, string name, string definitionReference)
            : base(parent, name, definitionReference)
        {
            SubContainers = new SubContainers(this);
            ReferenceValues = new ReferenceValues(this);
            ParameterValues = new ParameterValues(this);
        }

        /// <summary>The sub-containers.</summary>
        public ISubContainers SubContainers { get; }

        /// <summary>The reference values.</summary>
        public ReferenceValues ReferenceValues { get; }

        /// <summary>The parameter values.</summary>
        public ParameterValues ParameterValues { get; }
    }

    /// <summary>The reference values of a container.</summary>
    public class ReferenceValues : AutomationCollection<IReferenceValue>
    {
        /// <summary>Creates an empty collection.</summary>
        public ReferenceValues(object parent) : base(parent) { }

        /// <summary>Adds a reference value with the definition below its container's.</summary>
        public IReferenceValue Add(string definitionName)
        {
            return Append(new ReferenceValue(this, definitionName, ((ConfigElement)Parent).Below(definitionName)));
        }
    }

    /// <summary>A reference value.</summary>
    public class ReferenceValue : ConfigElement, IReferenceValue
    {
        /// <summary>Creates a reference value without target.</summary>
        public ReferenceValue(object parent, string name, string definitionReference) : base(parent, name, definitionReference) { }

        /// <summary>The type of the reference.</summary>
        public ReferenceType ReferenceType { get; set; }

        /// <summary>The referenced object.</summary>
        public object Target { get; set; }
    }

    /// <summary>The parameter values of a container.</summary>
    public class ParameterValues : AutomationCollection<IParameterValue>
    {
        /// <summary>Creates an empty collection.</summary>
        public ParameterValues(object parent) : base(parent) { }

        /// <summary>Adds a parameter value with the definition below its container's.</summary>
        public IParameterValue Add(string definitionName)
        {
            return Append(new ParameterValue(this, definitionName, ((ConfigElement)Parent).Below(definitionName)));
        }
    }

    /// <summary>A parameter value.</summary>
    public class ParameterValue : ConfigElement, IParameterValue
    {
        /// <summary>Creates a parameter value without value.</summary>
        public ParameterValue(object parent, string name, string definitionReference) : base(parent, name, definitionReference) { }

        /// <summary>The type of the parameter.</summary>
        public ParameterType ParameterType { get; set; }

        /// <summary>The value as text.</summary>
        public string ValueString { get; set; }
    }

    /// <summary>The software composition of an ECU configuration.</summary>
    public class EcuSoftwareComposition : AutomationElement, IEcuSoftwareComposition
    {
        /// <summary>Creates an empty composition.</summary>
        public EcuSoftwareComposition(object parent)
            : base(parent, null)
        {
            AtomicSoftwareComponents = new AtomicSoftwareComponentValues(this);
        }

        /// <summary>The atomic software components.</summary>
        public IAtomicSoftwareComponentValues AtomicSoftwareComponents { get; }
    }

    /// <summary>The atomic software components of a composition.</summary>
    public class AtomicSoftwareComponentValues : ElementCollection<IAtomicSoftwareComponentValue>, IAtomicSoftwareComponentValues
    {
        /// <summary>Creates an empty collection.</summary>
        public AtomicSoftwareComponentValues(object parent) : base(parent, (p, n) => new AtomicSoftwareComponentValue(p, n)) { }
    }

    /// <summary>An atomic software component.</summary>
    public class AtomicSoftwareComponentValue : AutomationElement, IAtomicSoftwareComponentValue
    {
        /// <summary>Creates a component without ports and behaviours.</summary>
        public AtomicSoftwareComponentValue(object parent, string name)
            : base(parent, name)
        {
            Ports = new ElementCollection<IPortValue>(this, (p, n) => new PortValue(p, n));
            InternalBehaviors = new InternalBehaviorValues(this);
        }

        /// <summary>The kind of the component.</summary>
        public BasicSoftwareComponent Kind { get; set; }

        /// <summary>The ports.</summary>
        public ElementCollection<IPortValue> Ports { get; }

        /// <summary>The internal behaviours.</summary>
        public IInternalBehaviorValues InternalBehaviors { get; }
    }

    /// <summary>The internal behaviours of a component.</summary>
    public class InternalBehaviorValues : ElementCollection<IInternalBehaviorValue>, IInternalBehaviorValues
    {
        /// <summary>Creates an empty collection.</summary>
        public InternalBehaviorValues(object parent) : base(parent, (p, n) => new InternalBehaviorValue(p, n)) { }
    }

    /// <summary>An internal behaviour.</summary>
    public class InternalBehaviorValue : AutomationElement, IInternalBehaviorValue
    {
        /// <summary>Creates a behaviour without implementations and runnables.</summary>
        public InternalBehaviorValue(object parent, string name)
            : base(parent, name)
        {
            Implementations = new ImplementationValues(this);
            Runnables = new ElementCollection<IRunnableValue>(this, (p, n) => new RunnableValue(p, n));
        }

        /// <summary>The implementations.</summary>
        public IImplementationValues Implementations { get; }

        /// <summary>The runnables.</summary>
        public ElementCollection<IRunnableValue> Runnables { get; }
    }

    /// <summary>The implementations of an internal behaviour.</summary>
    public class ImplementationValues : ElementCollection<IImplementationValue>, IImplementationValues
    {
        /// <summary>Creates an empty collection.</summary>
        public ImplementationValues(object parent) : base(parent, (p, n) => new ImplementationValue(p, n)) { }
    }

    /// <summary>An implementation.</summary>
    public class ImplementationValue : AutomationElement, IImplementationValue
    {
        /// <summary>Creates the implementation.</summary>
        public ImplementationValue(object parent, string name) : base(parent, name) { }
    }

    /// <summary>A runnable.</summary>
    public class RunnableValue : AutomationElement, IRunnableValue
    {
        /// <summary>Creates the runnable.</summary>
        public RunnableValue(object parent, string name) : base(parent, name) { }

        /// <summary>The C symbol.</summary>
        public string Symbol { get; set; }
    }

    /// <summary>An RTE event that starts a runnable.</summary>
    public class RteEventValue : IRteEventValue
    {
        /// <summary>Creates the event of the runnable.</summary>
        public RteEventValue(IRunnableValue runnable)
        {
            Runnable = runnable;
        }

        /// <summary>The runnable the event starts.</summary>
        public IRunnableValue Runnable { get; }
    }

    /// <summary>The BSW connections of an ECU configuration.</summary>
    public class BswConnections : AutomationCollection<IBswConnection>
    {
        /// <summary>Creates an empty collection.</summary>
        public BswConnections(object parent) : base(parent) { }

        /// <summary>Adds a connection between the two ports.</summary>
        public IBswConnection Add(IPortValue firstPort, IPortValue secondPort)
        {
            return Append(new BswConnection(this, firstPort, secondPort));
        }
    }

    /// <summary>A BSW connection between two ports.</summary>
    public class BswConnection : AutomationElement, IBswConnection
    {
        /// <summary>Creates the connection.</summary>
        public BswConnection(object parent, IPortValue firstPort, IPortValue secondPort)
            : base(parent, null)
        {
            FirstPort = firstPort;
            SecondPort = secondPort;
        }

        /// <summary>The first port.</summary>
        public IPortValue FirstPort { get; }

        /// <summary>The second port.</summary>
        public IPortValue SecondPort { get; }

        /// <summary>Removes the connection from its ECU configuration.</summary>
        public void Delete()
        {
            ((BswConnections)Parent).Remove(this);
        }
    }

    /// <summary>A port of a component.</summary>
    public class PortValue : AutomationElement, IPortValue
    {
        /// <summary>Creates a port without interface.</summary>
        public PortValue(object parent, string name) : base(parent, name) { }

        /// <summary>The interface value, or null.</summary>
        public object Interface { get; private set; }

        /// <summary>Removes the interface.</summary>
        public void RemoveInterface()
        {
            Interface = null;
        }

        /// <summary>Sets a new server interface linked to the library interface.</summary>
        public IClientServerInterfaceValue SetNewServerInterfaceFromLibrary(IClientServerInterfaceType type)
        {
            return Set(new ClientServerInterfaceValue(this, type, InterfaceClass.INTERFACE_SERVER));
        }

        /// <summary>Sets a new client interface linked to the library interface.</summary>
        public IClientServerInterfaceValue SetNewClientInterfaceFromLibrary(IClientServerInterfaceType type)
        {
            return Set(new ClientServerInterfaceValue(this, type, InterfaceClass.INTERFACE_CLIENT));
        }

        /// <summary>Sets a new mode switch sender interface linked to the library interface.</summary>
        public IModeSwitchInterfaceValue SetNewModeSwitchSenderInterfaceFromLibrary(IModeSwitchInterfaceType type)
        {
            return Set(new ModeSwitchInterfaceValue(this, type, InterfaceClass.INTERFACE_SERVER));
        }

        /// <summary>Sets a new mode switch receiver interface linked to the library interface.</summary>
        public IModeSwitchInterfaceValue SetNewModeSwitchReceiverInterfaceFromLibrary(IModeSwitchInterfaceType type)
        {
            return Set(new ModeSwitchInterfaceValue(this, type, InterfaceClass.INTERFACE_CLIENT));
        }

        /// <summary>Sets a new sender interface linked to the library interface.</summary>
        public ISenderReceiverInterfaceValue SetNewSenderInterfaceFromLibrary(ISenderReceiverInterfaceType type)
        {
            return Set(new SenderReceiverInterfaceValue(this, type, InterfaceClass.INTERFACE_SERVER));
        }

        /// <summary>Sets a new receiver interface linked to the library interface.</summary>
        public ISenderReceiverInterfaceValue SetNewReceiverInterfaceFromLibrary(ISenderReceiverInterfaceType type)
        {
            return Set(new SenderReceiverInterfaceValue(this, type, InterfaceClass.INTERFACE_CLIENT));
        }

        /// <summary>Sets a new provided calibration interface linked to the library interface.</summary>
        public ICalPrmInterfaceValue SetNewProvidedCalibrationInterfaceFromLibrary(ICalPrmInterfaceType type)
        {
            return Set(new AutomationCalibrationInterfaceValue(this, type, InterfaceClass.INTERFACE_SERVER));
        }

        /// <summary>Sets a new required calibration interface linked to the library interface.</summary>
        public ICalPrmInterfaceValue SetNewRequiredCalibrationInterfaceFromLibrary(ICalPrmInterfaceType type)
        {
            return Set(new AutomationCalibrationInterfaceValue(this, type, InterfaceClass.INTERFACE_CLIENT));
        }

        private T Set<T>(T value)
        {
            Interface = value;
            return value;
        }
    }

    /// <summary>An interface on a port, linked to a library interface whose name it takes.</summary>
    public class InterfaceValue<TLink> : AutomationElement
        where TLink : IBaseOfInterface
    {
        /// <summary>Creates the interface value of the port.</summary>
        public InterfaceValue(object parent, TLink libraryElementLink, InterfaceClass interfaceMode)
            : base(parent, libraryElementLink.Name)
        {
            LibraryElementLink = libraryElementLink;
            InterfaceMode = interfaceMode;
        }

        /// <summary>The library interface.</summary>
        public TLink LibraryElementLink { get; }

        /// <summary>Server or client side.</summary>
        public InterfaceClass InterfaceMode { get; }
    }

    /// <summary>A client-server interface on a port.</summary>
    public class ClientServerInterfaceValue : InterfaceValue<IClientServerInterfaceType>, IClientServerInterfaceValue
    {
        /// <summary>Creates the interface value.</summary>
        public ClientServerInterfaceValue(object parent, IClientServerInterfaceType link, InterfaceClass mode) : base(parent, link, mode) { }
    }

    /// <summary>A mode switch interface on a port.</summary>
    public class ModeSwitchInterfaceValue : InterfaceValue<IModeSwitchInterfaceType>, IModeSwitchInterfaceValue
    {
        /// <summary>Creates the interface value.</summary>
        public ModeSwitchInterfaceValue(object parent, IModeSwitchInterfaceType link, InterfaceClass mode) : base(parent, link, mode) { }
    }

    /// <summary>A sender-receiver interface on a port.</summary>
    public class SenderReceiverInterfaceValue : InterfaceValue<ISenderReceiverInterfaceType>, ISenderReceiverInterfaceValue
    {
        /// <summary>Creates the interface value.</summary>
        public SenderReceiverInterfaceValue(object parent, ISenderReceiverInterfaceType link, InterfaceClass mode) : base(parent, link, mode) { }
    }

    /// <summary>A calibration interface on a port.</summary>
    public class AutomationCalibrationInterfaceValue : InterfaceValue<ICalPrmInterfaceType>, ICalPrmInterfaceValue
    {
        /// <summary>Creates the interface value.</summary>
        public AutomationCalibrationInterfaceValue(object parent, ICalPrmInterfaceType link, InterfaceClass mode) : base(parent, link, mode) { }
    }
}
