// Stand-in for the host tool's config services (torneTec.CmnEcuConfigBaseServices), which can't be
// had here: modules, containers, parameters and list-backed container and parameter lists, with
// only the members BSWPluginBase uses. This is not the host tool.
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.CmnEcuConfigBaseServices
{
    /// <summary>A module, as handed to a template.</summary>
    public interface IModule
    {
        /// <summary>The name.</summary>
        string Name { get; }
    }

    /// <summary>A container of a module.</summary>
    public interface IModuleContainer
    {
        /// <summary>The name.</summary>
        string Name { get; }
    }

    /// <summary>The containers of a module or container.</summary>
    public interface IContainers<TContainer> : IEnumerable<TContainer>
        where TContainer : IModuleContainer
    {
        /// <summary>The number of containers.</summary>
        int Count { get; }

        /// <summary>The container at the index.</summary>
        TContainer this[int index] { get; }

        /// <summary>The container of that name, or null.</summary>
        TContainer GetContainerByName(string name);

        /// <summary>Adds a new container of that name.</summary>
        TContainer AddNew(string name);

        /// <summary>Removes the container at the index.</summary>
        void RemoveAt(int index);
    }

    /// <summary>The values of a multi-value parameter.</summary>
    public interface IParameters<T>
    {
        /// <summary>The number of values.</summary>
        int Count { get; }

        /// <summary>The value at the index.</summary>
        T this[int index] { get; }

        /// <summary>Whether the value is held.</summary>
        bool Contains(T item);

        /// <summary>Adds the value.</summary>
        void Add(T item);

        /// <summary>Removes the value at the index.</summary>
        void RemoveAt(int index);
    }

    /// <summary>A list of containers that creates new ones through the function it is given.</summary>
    public class Containers<TContainer> : List<TContainer>, IContainers<TContainer>
        where TContainer : IModuleContainer
    {
        private readonly Func<string, TContainer> create;

        /// <summary>Creates an empty list that makes a container from a name.</summary>
        public Containers(Func<string, TContainer> create)
        {
            this.create = create;
        }

        /// <summary>The container of that name, or null.</summary>
        public TContainer GetContainerByName(string name)
        {
            return this.FirstOrDefault(c => c.Name == name);
        }

        /// <summary>Adds a new container of that name.</summary>
        public TContainer AddNew(string name)
        {
            TContainer container = create(name);
            Add(container);
            return container;
        }
    }

    /// <summary>A list of parameter values.</summary>
    public class Parameters<T> : List<T>, IParameters<T>
    {
    }

    /// <summary>A module configuration.</summary>
    public class Module : IModule
    {
        /// <summary>Creates the module.</summary>
        public Module(string name)
        {
            Name = name;
        }

        /// <summary>The name.</summary>
        public string Name { get; }

        /// <summary>The id of the module configuration in the project.</summary>
        public Guid SourceGuid { get; } = Guid.NewGuid();
    }

    /// <summary>A container of a module configuration.</summary>
    public class ContainerBase : IModuleContainer
    {
        /// <summary>Creates the container.</summary>
        public ContainerBase(string name)
        {
            Name = name;
        }

        /// <summary>The name.</summary>
        public string Name { get; }

        /// <summary>The id of the container in the project.</summary>
        public Guid SourceGuid { get; } = Guid.NewGuid();

        /// <summary>The reference string of the container: its name.</summary>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>A parameter of a container.</summary>
    public class ParameterBase
    {
        /// <summary>The id of the parameter value in the project.</summary>
        public Guid SourceGuid { get; } = Guid.NewGuid();
    }
}
