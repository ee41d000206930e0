using System;

namespace torneTec.SystemDesk.Libraries.BSWPluginBase.Automation
{
    /// <summary>
    /// Stores the type of an interface and its library implementation type
    /// </summary>
    public class LibraryInterfaceType
    {
        /// <summary>
        /// (.TYPE)
        /// Type of the library implementation
        /// </summary>
        public Type Type { get; set; }

        /// <summary>
        /// (.INTERFACETYPE)
        /// Type of the interface
        /// </summary>
        public Object InterfaceType { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Implementation type</param>
        /// <param name="interfaceType">Interface type</param>
        public LibraryInterfaceType(Type type, Object interfaceType)
        {
            // No null check is made here, so either value may be null, and both can be replaced
            // later through the public setters.
            this.Type = type;
            // InterfaceType is held as Object rather than Type, so any value is accepted and
            // callers must cast it.
            this.InterfaceType = interfaceType;
        }
    }
}
