// Stand-in for the host tool's entity classes, which can't be had here: ECU configurations, module
// configurations and their containers, with only the members BSWPluginBase uses. This is not the
// host tool.
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.Entities.EcuConfigurations.Core;
using torneTec.SystemDesk.Entities.SoftwareSystems.Implementation;
using torneTec.SystemDesk.Entities.SoftwareSystems.InternalBehaviour;
using torneTec.SystemDesk.Entities.SoftwareSystems.SoftwareComponent;

namespace torneTec.SystemDesk.Entities.EcuConfigurations
{
    /// <summary>An ECU configuration: its modules and its software composition.</summary>
    public class EcuConfiguration : Entity
    {
        private readonly List<ModuleConfiguration> modules = new List<ModuleConfiguration>();

        /// <summary>Creates an empty ECU configuration.</summary>
        public EcuConfiguration(string name)
            : base(null)
        {
            Name = name;
            EcuSWComposition = new EcuSoftwareComposition(this);
        }

        /// <summary>The module configurations.</summary>
        public IEnumerable<ModuleConfiguration> Modules
        {
            get { return modules; }
        }

        /// <summary>The software composition.</summary>
        public EcuSoftwareComposition EcuSWComposition { get; }

        /// <summary>Adds a module configuration named by the last segment of the definition path.</summary>
        public ModuleConfiguration AddNewModuleConfiguration(string definitionReference)
        {
            return AddTo(modules, new ModuleConfiguration(this, definitionReference));
        }

        /// <summary>The component's first behaviour, or null.</summary>
        public InternalBehaviourEntityValue GetSelectedInternalBehavior(AtomicSoftwareComponentValue swc)
        {
            return swc.InternalBehaviours.FirstOrDefault();
        }

        /// <summary>The first implementation of the component's first behaviour, or null.</summary>
        public ImplementationEntityValue GetSelectedImplementation(AtomicSoftwareComponentValue swc)
        {
            return GetSelectedInternalBehavior(swc)?.Implementations.FirstOrDefault();
        }
    }

    /// <summary>The software composition of an ECU configuration.</summary>
    public class EcuSoftwareComposition : Entity
    {
        private readonly List<AtomicSoftwareComponentValue> components = new List<AtomicSoftwareComponentValue>();

        /// <summary>Creates an empty composition.</summary>
        public EcuSoftwareComposition(Entity owner) : base(owner) { }

        /// <summary>The atomic software components.</summary>
        public IEnumerable<AtomicSoftwareComponentValue> AtomicSoftwareComponentValues
        {
            get { return components; }
        }

        /// <summary>Adds an unnamed component.</summary>
        public AtomicSoftwareComponentValue AddNewAtomicSoftwareComponentValue()
        {
            return AddTo(components, new AtomicSoftwareComponentValue(this));
        }
    }

    /// <summary>A module configuration.</summary>
    public class ModuleConfiguration : ContainerOwner
    {
        /// <summary>Creates an empty module configuration of the definition.</summary>
        public ModuleConfiguration(Entity owner, string definitionReference)
            : base(owner, definitionReference)
        {
            Name = definitionReference.Split('/').Last();
        }

        /// <summary>The file of the module definition.</summary>
        public string DefinitionFilename { get; set; }

        /// <summary>The implementation that describes the module.</summary>
        public ImplementationEntityValue ModuleDescription { get; set; }

        /// <summary>The top containers.</summary>
        public IEnumerable<EcuConfigurationContainer> Container
        {
            get { return Containers; }
        }

        /// <summary>Adds a container with the definition below the module's.</summary>
        public EcuConfigurationContainer AddNewContainer(string definitionName)
        {
            return AddContainer(definitionName);
        }
    }
}

namespace torneTec.SystemDesk.Entities.EcuConfigurations.Core
{
    /// <summary>Type of a parameter value.</summary>
    public enum ParameterType
    {
        Enumeration,
        Integer,
        Float
    }

    /// <summary>Type of a reference value.</summary>
    public enum ReferenceTypeEnum
    {
        Definition
    }

    /// <summary>An entity that follows a definition.</summary>
    public class DefinedEntity : Entity
    {
        /// <summary>Creates an entity of the definition.</summary>
        public DefinedEntity(Entity owner, string definitionReference)
            : base(owner)
        {
            DefinitionReference = definitionReference;
        }

        /// <summary>The path of the definition.</summary>
        public string DefinitionReference { get; }

        /// <summary>The path of a definition below this one.</summary>
        protected string Below(string definitionName)
        {
            return DefinitionReference + "/" + definitionName;
        }
    }

    /// <summary>An entity that follows a definition and holds containers.</summary>
    public class ContainerOwner : DefinedEntity
    {
        /// <summary>The containers.</summary>
        protected readonly List<EcuConfigurationContainer> Containers = new List<EcuConfigurationContainer>();

        /// <summary>Creates an entity of the definition.</summary>
        public ContainerOwner(Entity owner, string definitionReference) : base(owner, definitionReference) { }

        /// <summary>Adds a container with the definition below this one's.</summary>
        protected EcuConfigurationContainer AddContainer(string definitionName)
        {
            return AddTo(Containers, new EcuConfigurationContainer(this, Below(definitionName)));
        }
    }

    /// <summary>A container of a module configuration.</summary>
    public class EcuConfigurationContainer : ContainerOwner
    {
        private readonly List<ParameterValue> parameterValues = new List<ParameterValue>();
        private readonly List<ReferenceValue> referenceValues = new List<ReferenceValue>();

        /// <summary>Creates an empty container of the definition.</summary>
        public EcuConfigurationContainer(Entity owner, string definitionReference) : base(owner, definitionReference) { }

        /// <summary>The sub-containers.</summary>
        public IEnumerable<EcuConfigurationContainer> SubContainers
        {
            get { return Containers; }
        }

        /// <summary>The parameter values.</summary>
        public IEnumerable<ParameterValue> ParameterValues
        {
            get { return parameterValues; }
        }

        /// <summary>The reference values.</summary>
        public IEnumerable<ReferenceValue> ReferenceValues
        {
            get { return referenceValues; }
        }

        /// <summary>Adds a sub-container with the definition below this one's.</summary>
        public EcuConfigurationContainer AddNewSubContainer(string definitionName)
        {
            return AddContainer(definitionName);
        }

        /// <summary>Adds a parameter value with the definition below this one's.</summary>
        public ParameterValue AddNewParameterValue(string definitionName)
        {
            return AddTo(parameterValues, new ParameterValue(this, Below(definitionName)));
        }

        /// <summary>Adds a reference value with the definition below this one's.</summary>
        public ReferenceValue AddNewReferenceValue(string definitionName)
        {
            return AddTo(referenceValues, new ReferenceValue(this, Below(definitionName)));
        }
    }

    /// <summary>A parameter value.</summary>
    public class ParameterValue : DefinedEntity
    {
        /// <summary>Creates a parameter value of the definition.</summary>
        public ParameterValue(Entity owner, string definitionReference) : base(owner, definitionReference) { }

        /// <summary>The type of the value.</summary>
        public ParameterType EmbeddedType { get; set; }

        /// <summary>The value as text.</summary>
        public string ValueString { get; set; }
    }

    /// <summary>A reference value.</summary>
    public class ReferenceValue : DefinedEntity
    {
        /// <summary>Creates a reference value of the definition, without target.</summary>
        public ReferenceValue(Entity owner, string definitionReference) : base(owner, definitionReference) { }

        /// <summary>The type of the reference.</summary>
        public ReferenceTypeEnum ReferenceType { get; set; }

        /// <summary>The target of the reference.</summary>
        public ValueReference ValueReference { get; } = new ValueReference();
    }

    /// <summary>The target of a reference value.</summary>
    public class ValueReference
    {
        private Entity targetObject;

        /// <summary>The kind of the target, such as "CONTAINER".</summary>
        public string TargetType { get; set; }

        /// <summary>The target; setting it sets <see cref="TargetPath"/> to its qualified name.</summary>
        public Entity TargetObject
        {
            get
            {
                return targetObject;
            }

            set
            {
                targetObject = value;
                TargetPath = value?.QualifiedName;
            }
        }

        /// <summary>The qualified name of the target.</summary>
        public string TargetPath { get; private set; }
    }
}
