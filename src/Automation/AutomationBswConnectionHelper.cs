/*
 * Gathers, at construction, the existing BSW connections of the ECU configuration that touch a
 * port of the given component, grouped by that port. CreateOrGetBswConnection returns a matching
 * connection or adds a new one, and marks the result as required. Dispose deletes each gathered
 * connection that was never marked required, so every connection to keep must be requested before
 * the helper is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.SystemDesk.Components.AutomationFacade;

namespace torneTec.SystemDesk.Libraries.BSWPluginBase.Automation
{
    /// <summary>
    /// Helper class for managing BSW connections between basic software and basic application software.
    /// </summary>
    public class AutomationBswConnectionHelper : IDisposable
    {
        /// <summary>
        /// The component whose ports key the connection map and validate requested ports.
        /// </summary>
        private readonly IAtomicSoftwareComponentValue swc;
        private readonly IEcuConfiguration ecuConfiguration;

        /// <summary>
        /// Connections grouped by the port of swc they attach to.
        /// </summary>
        private readonly Dictionary<IPortValue, List<IBswConnection>> bswConnections =
            new Dictionary<IPortValue, List<IBswConnection>>();

        /// <summary>
        /// Connections handed out by CreateOrGetBswConnection; only these survive Dispose.
        /// </summary>
        private readonly List<IBswConnection> requiredConnections = new List<IBswConnection>();

        /// <summary>
        /// Constructor
        /// </summary>
        public AutomationBswConnectionHelper(IAtomicSoftwareComponentValue basicSwc)
        {
            swc = basicSwc;

            // The component must sit two levels below an ECU software composition: its parent is
            // the component collection, whose parent must be the composition, otherwise
            // construction fails.
            IEcuSoftwareComposition ecuSwComposition = ((IAtomicSoftwareComponentValues)basicSwc.Parent).Parent as IEcuSoftwareComposition;
            if (ecuSwComposition == null)
            {
                throw new System.ArgumentException("Software component is not located in ECU SW composition.");
            }

            // The composition's parent is cast to the ECU configuration, which owns the connection
            // list that is searched and extended.
            ecuConfiguration = (IEcuConfiguration)ecuSwComposition.Parent;

            foreach (IBswConnection existingConnection in ecuConfiguration.BswConnections.Elements)
            {
                // remove incomplete bswConnections
                if (existingConnection.FirstPort == null && existingConnection.SecondPort == null)
                {
                    existingConnection.Delete();
                }

                // A connection is filed once: under FirstPort if that belongs to swc, else under
                // SecondPort, so one with both ends at swc is listed only under FirstPort.
                if (existingConnection.FirstPort != null && basicSwc.Ports.Contains(existingConnection.FirstPort))
                {
                    AddConnection(existingConnection.FirstPort, existingConnection);
                }
                else if (existingConnection.SecondPort != null && basicSwc.Ports.Contains(existingConnection.SecondPort))
                {
                    AddConnection(existingConnection.SecondPort, existingConnection);
                }
            }
        }

        /// <summary>
        /// Checks if requested BSW connection exists. If not, it is created.
        /// </summary>
        /// <param name="bswPort">Port at BSW</param>
        /// <param name="applPort">Port of basic application software</param>
        public IBswConnection CreateOrGetBswConnection(IPortValue bswPort, IPortValue applPort)
        {
            // check if requested port is really located at this bsw software component
            if (!swc.Ports.Contains(bswPort))
            {
                throw new ArgumentException("Port is not located at basic software component.");
            }

            List<IBswConnection> connections;
            if (bswConnections.TryGetValue(bswPort, out connections))
            {
                // Either end may equal applPort, so the order of the ends does not matter; the
                // first match wins.
                IBswConnection foundConnection = connections.FirstOrDefault(c => ContainsPort(c, applPort));
                if (foundConnection != null)
                {
                    // The Contains check keeps requiredConnections free of duplicates when the
                    // same pair is requested repeatedly.
                    if (!requiredConnections.Contains(foundConnection))
                    {
                        requiredConnections.Add(foundConnection);
                    }

                    return foundConnection;
                }
            }
            else
            {
                // First request for this port: an empty list is registered so the new connection
                // is tracked for later calls and for Dispose.
                connections = new List<IBswConnection>();
                bswConnections.Add(bswPort, connections);
            }

            // The new connection is stored under bswPort, so a second call with the same pair
            // finds it instead of adding another.
            IBswConnection newConnection = ecuConfiguration.BswConnections.Add(bswPort, applPort);
            connections.Add(newConnection);
            if (!requiredConnections.Contains(newConnection))
            {
                requiredConnections.Add(newConnection);
            }

            return newConnection;
        }

        private bool ContainsPort(IBswConnection connection, IPortValue port)
        {
            // Compares references, since == on interface-typed operands uses no overloads.
            return (connection.FirstPort == port || connection.SecondPort == port);
        }

        /// <summary>
        /// Creates the port's list on first use and skips a connection already listed there.
        /// </summary>
        private void AddConnection(IPortValue bswPort, IBswConnection connection)
        {
            List<IBswConnection> connections;
            if (!bswConnections.TryGetValue(bswPort, out connections))
            {
                connections = new List<IBswConnection>();
                bswConnections.Add(bswPort, connections);
            }

            if (!connections.Contains(connection))
            {
                connections.Add(connection);
            }
        }

        /// <summary>
        /// Removes obsolete BSW connections
        /// </summary>
        public void Dispose()
        {
            // For example, if construction found connections A and B at a port and only A was
            // requested afterwards, B is deleted here and A is kept.
            foreach (List<IBswConnection> bswPortConnections in bswConnections.Values)
            {
                foreach (IBswConnection bswPortConnection in bswPortConnections)
                {
                    if (!requiredConnections.Contains(bswPortConnection))
                    {
                        bswPortConnection.Delete();
                    }
                }
            }
        }
    }
}
