// Stand-in for the host tool's entity classes, which can't be had here: the base of every entity
// and the library link status, with only the members BSWPluginBase uses. This is not the host tool.
using System;
using System.Collections.Generic;

namespace torneTec.SystemDesk.Entities
{
    /// <summary>An entity of the model, owned by the entity it was added to.</summary>
    public class Entity
    {
        /// <summary>Creates an entity owned by <paramref name="owner"/>.</summary>
        public Entity(Entity owner)
        {
            Owner = owner;
        }

        /// <summary>The unique id.</summary>
        public Guid Id { get; } = Guid.NewGuid();

        /// <summary>The entity this one was added to; null at the top.</summary>
        public Entity Owner { get; }

        /// <summary>The name; null for an entity that has none.</summary>
        public string Name { get; set; }

        /// <summary>The "/"-joined names from the top, such as "/Ecu/ComSwc".</summary>
        public string QualifiedName
        {
            get
            {
                string path = string.Empty;
                for (Entity entity = this; entity != null; entity = entity.Owner)
                {
                    if (entity.Name != null)
                    {
                        path = "/" + entity.Name + path;
                    }
                }

                return path;
            }
        }

        /// <summary>Adds the entity to the list and returns it.</summary>
        protected static T AddTo<T>(List<T> list, T entity)
        {
            list.Add(entity);
            return entity;
        }
    }
}

namespace torneTec.SystemDesk.Entities.EntityFoundation.TypedElements
{
    /// <summary>The state of a value's link to its library type.</summary>
    public enum LibraryLinkStatusEnum
    {
        UpToDate
    }
}
