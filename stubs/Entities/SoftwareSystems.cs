// Stand-in for the host tool's entity classes, which can't be had here: software components, their
// behaviours, runnables and implementations, and library folders, with only the members
// BSWPluginBase uses. This is not the host tool.
using System.Collections.Generic;
using torneTec.SystemDesk.Entities.EntityFoundation.TypedElements;
using torneTec.SystemDesk.Entities.Projects;
using torneTec.SystemDesk.Entities.SoftwareSystems.Implementation;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;

namespace torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent
{
    /// <summary>Kind of a basic software component.</summary>
    public enum BasicSoftwareComponentKind
    {
        ServiceComponent
    }

    /// <summary>An atomic software component in a composition.</summary>
    public class AtomicSoftwareComponentValue : Entity
    {
        private readonly List<InternalBehaviourEntityValue> internalBehaviours = new List<InternalBehaviourEntityValue>();

        /// <summary>Creates a component without behaviours.</summary>
        public AtomicSoftwareComponentValue(Entity owner) : base(owner) { }

        /// <summary>The kind of the component.</summary>
        public BasicSoftwareComponentKind BasicSoftwareComponentKind { get; set; }

        /// <summary>The internal behaviours.</summary>
        public IEnumerable<InternalBehaviourEntityValue> InternalBehaviours
        {
            get { return internalBehaviours; }
        }

        /// <summary>The library type the component is linked to, or null.</summary>
        public Entity LibraryElementLink { get; set; }

        /// <summary>The state of the library link.</summary>
        public LibraryLinkStatusEnum LibraryLinkStatus { get; set; }

        /// <summary>Adds an unnamed internal behaviour.</summary>
        public InternalBehaviourEntityValue AddNewInternalBehaviour()
        {
            return AddTo(internalBehaviours, new InternalBehaviourEntityValue(this));
        }

        /// <summary>Drops the link to the library type; the link status stays as it is.</summary>
        public void DeleteLibraryLink()
        {
            LibraryElementLink = null;
        }
    }

    /// <summary>A software component type in a library folder.</summary>
    public class AtomicSoftwareComponentType : Entity
    {
        /// <summary>Creates a type in the folder.</summary>
        public AtomicSoftwareComponentType(LibraryFolder owner) : base(owner) { }

        /// <summary>The package group the type was added to, or null.</summary>
        public PackageGroup PackageGroup { get; internal set; }

        /// <summary>Removes the type from its folder and its package group.</summary>
        public void Delete()
        {
            ((LibraryFolder)Owner).Remove(this);
            PackageGroup?.Remove(this);
        }
    }
}

namespace torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour
{
    /// <summary>An internal behaviour of a component.</summary>
    public class InternalBehaviourEntityValue : Entity
    {
        private readonly List<RunnableValue> runnables = new List<RunnableValue>();
        private readonly List<ImplementationEntityValue> implementations = new List<ImplementationEntityValue>();

        /// <summary>Creates a behaviour without runnables and implementations.</summary>
        public InternalBehaviourEntityValue(Entity owner) : base(owner) { }

        /// <summary>The runnables.</summary>
        public IEnumerable<RunnableValue> Runnables
        {
            get { return runnables; }
        }

        /// <summary>The implementations.</summary>
        public IEnumerable<ImplementationEntityValue> Implementations
        {
            get { return implementations; }
        }

        /// <summary>Adds an unnamed runnable.</summary>
        public RunnableValue AddNewRunnable()
        {
            return AddTo(runnables, new RunnableValue(this));
        }

        /// <summary>Adds an unnamed implementation.</summary>
        public ImplementationEntityValue AddNewImplementation()
        {
            return AddTo(implementations, new ImplementationEntityValue(this));
        }
    }

    /// <summary>A runnable of an internal behaviour.</summary>
    public class RunnableValue : Entity
    {
        /// <summary>Creates a runnable.</summary>
        public RunnableValue(Entity owner) : base(owner) { }

        /// <summary>The C symbol.</summary>
        public string Symbol { get; set; }
    }

    /// <summary>An RTE event that starts a runnable.</summary>
    public class RteEventValue : Entity
    {
        /// <summary>Creates the event of the runnable.</summary>
        public RteEventValue(RunnableValue runnableValue)
            : base(null)
        {
            RunnableValue = runnableValue;
        }

        /// <summary>The runnable the event starts.</summary>
        public RunnableValue RunnableValue { get; }
    }
}

namespace torneTec.SystemDesk.Entities.SoftwareSystems.Implementation
{
    /// <summary>An implementation of an internal behaviour.</summary>
    public class ImplementationEntityValue : Entity
    {
        /// <summary>Creates an implementation.</summary>
        public ImplementationEntityValue(Entity owner) : base(owner) { }
    }
}

namespace torneTec.SystemDesk.Entities.Projects
{
    /// <summary>A folder of the project library.</summary>
    public class LibraryFolder : Entity
    {
        private readonly List<Entity> elements = new List<Entity>();

        /// <summary>Creates an empty folder.</summary>
        public LibraryFolder(string name)
            : base(null)
        {
            Name = name;
        }

        /// <summary>The types in the folder.</summary>
        public IEnumerable<Entity> Elements
        {
            get { return elements; }
        }

        /// <summary>Creates a type named like the value in this folder and links the value to it.</summary>
        public Entity CreateTypeFromValue(AtomicSoftwareComponentValue value)
        {
            var type = AddTo(elements, new AtomicSoftwareComponentType(this) { Name = value.Name });
            value.LibraryElementLink = type;
            return type;
        }

        internal void Remove(Entity type)
        {
            elements.Remove(type);
        }
    }

    /// <summary>A group of library elements that are packaged together.</summary>
    public class PackageGroup : Entity
    {
        private readonly List<AtomicSoftwareComponentType> elements = new List<AtomicSoftwareComponentType>();

        /// <summary>Creates an empty package group.</summary>
        public PackageGroup()
            : base(null)
        {
        }

        /// <summary>The types in the group.</summary>
        public IEnumerable<AtomicSoftwareComponentType> Elements
        {
            get { return elements; }
        }

        /// <summary>Puts the type into the group.</summary>
        public void AddPackageElement(AtomicSoftwareComponentType type)
        {
            elements.Add(type);
            type.PackageGroup = this;
        }

        internal void Remove(AtomicSoftwareComponentType type)
        {
            elements.Remove(type);
        }
    }
}
