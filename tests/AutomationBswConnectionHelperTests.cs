/*
 * Tests AutomationBswConnectionHelper on a component in an ECU configuration built by
 * AutomationModel. A lookup matches a connection in either port order and creates one only when
 * none matches. Disposing the helper leaves the BSW connections asserted at the end. A port of
 * another component, or a component outside any configuration, raises ArgumentException.
 */
using System;
using torneTec.SystemDesk.Components.AutomationFacade;
using torneTec.SystemDesk.Libraries.BSWPluginBase.Automation;
using Xunit;

namespace BSWPluginBase.Tests
{
    public class AutomationBswConnectionHelperTests
    {
        [Fact]
        public void CreateOrGetBswConnection_KeepsOnlyTheRequestedConnectionsOnDispose()
        {
            var ecuConfiguration = AutomationModel.NewEcuConfiguration();
            var components = ecuConfiguration.EcuSWComposition.AtomicSoftwareComponents;
            var bsw = components.Add("ComSwc");
            var application = components.Add("AppSwc");
            var bswPort = bsw.Ports.Add("Service");
            var obsoletePort = bsw.Ports.Add("Obsolete");
            var applicationPort = application.Ports.Add("Client");
            var otherPort = application.Ports.Add("Other");
            var connections = ecuConfiguration.BswConnections;
            // Stored with the application port first, yet found at 387 from the ComSwc side, so
            // port order doesn't matter to the lookup.
            var reversed = connections.Add(applicationPort, bswPort);
            connections.Add(obsoletePort, applicationPort);
            var foreign = connections.Add(otherPort, applicationPort);
            connections.Add(null, null);

            IBswConnection created;
            using (var helper = new AutomationBswConnectionHelper(bsw))
            {
                Assert.Same(reversed, helper.CreateOrGetBswConnection(bswPort, applicationPort));
                Assert.Same(reversed, helper.CreateOrGetBswConnection(bswPort, applicationPort));
                created = helper.CreateOrGetBswConnection(bswPort, otherPort);
                Assert.Same(bswPort, created.FirstPort);
                Assert.Same(otherPort, created.SecondPort);
            }

            // After Dispose the obsolete connection on a ComSwc port and the portless one are
            // gone. foreign, which touches no ComSwc port, stays, and the remaining connections
            // keep their order.
            Assert.Equal(new[] { reversed, foreign, created }, connections.Elements);
        }

        [Fact]
        public void AutomationBswConnectionHelper_RefusesForeignPortsAndComponents()
        {
            var ecuConfiguration = AutomationModel.NewEcuConfiguration();
            var components = ecuConfiguration.EcuSWComposition.AtomicSoftwareComponents;
            var bsw = components.Add("ComSwc");
            var foreignPort = components.Add("AppSwc").Ports.Add("Client");

            using (var helper = new AutomationBswConnectionHelper(bsw))
            {
                Assert.Throws<ArgumentException>(() => helper.CreateOrGetBswConnection(foreignPort, bsw.Ports.Add("Service")));
            }

            // A component list with a null owner lies outside any ECU configuration, so the
            // constructor itself throws.
            var outside = new AtomicSoftwareComponentValues(null).Add("LooseSwc");
            Assert.Throws<ArgumentException>(() => new AutomationBswConnectionHelper(outside));
        }
    }
}
