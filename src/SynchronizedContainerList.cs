/*
 * Keeps a container collection in step with the containers a caller asks for. Each create-or-get
 * call finds or adds a container and records it as required. Dispose then removes every container
 * in the collection that was not recorded. Dispose must come after all create-or-get calls, since
 * only containers recorded by then survive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.CmnEcuConfigBaseServices;

namespace torneTec.SystemDesk.Libraries.BSWPluginBase
{
    public class SynchronizedContainerList<TContainer> : IDisposable
        where TContainer : class, IModuleContainer
    {
        private readonly IContainers<TContainer> containers;
        private readonly List<TContainer> requiredContainers;

        public SynchronizedContainerList(IContainers<TContainer> containerList)
        {
            containers = containerList;
            requiredContainers = new List<TContainer>();
        }

        public TContainer CreateOrGetContainer(string name)
        {
            TContainer container = containers.GetContainerByName(name);
            if (container == null)
            {
                container = containers.AddNew(name);
            }

            requiredContainers.Add(container);
            return container;
        }

        public TContainer CreateOrGetContainer(string name, Func<TContainer, bool> comparer)
        {
            // The comparer picks the existing container, so a match may carry a different name;
            // the name is used only when adding a new one.
            TContainer container = containers.FirstOrDefault(comparer);
            if (container == null)
            {
                container = containers.AddNew(name);
            }

            requiredContainers.Add(container);
            return container;
        }

        public void Dispose()
        {
            int i = 0;
            // The index advances only past kept items, because RemoveAt shifts the next item into
            // position i.
            while (i < containers.Count)
            {
                if (requiredContainers.Contains(containers[i]))
                {
                    ++i;
                    continue;
                }
                containers.RemoveAt(i);
            }
        }
    }
}
