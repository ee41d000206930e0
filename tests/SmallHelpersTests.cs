/*
 * Covers the smaller helpers. The synchronized container and reference lists keep only what was
 * requested while they were open; the other tests cover message submission and display, GUID-based
 * message links for configuration elements, and PDU naming. Each test builds its inputs directly
 * and checks the returned strings or the final list contents.
 */
using System;
using torneTec.CmnEcuConfigBaseServices;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Entities.Communication;
using torneTec.SystemDesk.Libraries.BSWPluginBase;
using Xunit;

namespace BSWPluginBase.Tests
{
    public class SmallHelpersTests
    {
        #region Synchronized lists

        [Fact]
        public void SynchronizedContainerList_KeepsOnlyTheRequestedContainers()
        {
            var containers = new Containers<ContainerBase>(name => new ContainerBase(name));
            var kept = containers.AddNew("Kept");
            containers.AddNew("Dropped");
            var byComparer = containers.AddNew("ByComparer");
            containers.AddNew("AlsoDropped");

            ContainerBase created;
            // Disposing the list removes every container not returned by CreateOrGetContainer. New
            // containers are appended, so the list first grows to Kept, Dropped, ByComparer,
            // AlsoDropped, New, Other, then shrinks to the four asserted, which leaves New at
            // index 2.
            using (var list = new SynchronizedContainerList<ContainerBase>(containers))
            {
                Assert.Same(kept, list.CreateOrGetContainer("Kept"));
                // A matching comparer returns the existing container even though the requested
                // name differs. A comparer that matches nothing creates a container under the
                // requested name.
                Assert.Same(byComparer, list.CreateOrGetContainer("Unused", c => c.Name.StartsWith("By")));
                created = list.CreateOrGetContainer("New");
                Assert.Equal("Other", list.CreateOrGetContainer("Other", c => false).Name);
            }

            Assert.Equal(new[] { "Kept", "ByComparer", "New", "Other" }, containers.ConvertAll(c => c.Name));
            Assert.Same(created, containers[2]);
        }

        [Fact]
        public void SynchronizedReferenceList_KeepsOnlyTheRequestedReferences()
        {
            var references = new Parameters<string> { "A", "Stale", "B", "Stale2" };

            // References are matched by the container's name. C, requested twice, is added once; A
            // keeps its place although it is requested last; both stale entries go on dispose.
            using (var list = new SynchronizedReferenceList(references))
            {
                Assert.Equal("B", list.CreateOrGetReference(new ContainerBase("B")));
                list.CreateOrGetReference(new ContainerBase("C"));
                list.CreateOrGetReference(new ContainerBase("C"));
                list.CreateOrGetReference(new ContainerBase("A"));
            }

            Assert.Equal(new[] { "A", "B", "C" }, references);
        }

        #endregion

        #region Messages

        [Fact]
        public void Submit_DisplaysOnlyPlainMessagesOfInteractiveRuns()
        {
            var plain = new RawMessage("plain", DialogFormat.text);
            var xml = new RawMessage("<xml/>", DialogFormat.xml);
            var html = new RawMessage("<p/>", DialogFormat.html);
            var batch = new RawMessage("batch", DialogFormat.text);

            var interactive = new MessageWrapper(true);
            interactive.Submit(plain);
            interactive.Submit(xml);
            interactive.Submit(html);
            new MessageWrapper(false).Submit(batch);

            // Every message is submitted, but only the interactive wrapper's text message is
            // displayed. The xml and html messages are not displayed, and nothing is displayed
            // when the run is not interactive.
            Assert.All(new[] { plain, xml, html, batch }, m => Assert.True(m.Submitted));
            Assert.Equal(new[] { true, false, false, false }, Array.ConvertAll(new[] { plain, xml, html, batch }, m => m.Displayed));
        }

        #endregion

        #region Message links

        [Fact]
        public void GenerateMessageLink_LinksEachKindOfElementByItsGuid()
        {
            var container = new ContainerBase("Container");
            var parameter = new ParameterBase();
            var module = new Module("Com");

            // Containers and parameters get the same link as their specific helpers build from
            // SourceGuid. A module's link embeds its GUID and the module configuration type name.
            // Anything else, including null, gives an empty string.
            Assert.Equal(MessageLinkHelper.GetEcuConfigurationContainerLink(container.SourceGuid), MessageLinkHelper.GenerateMessageLink(container));
            Assert.Equal(MessageLinkHelper.GetParameterValueLink(parameter.SourceGuid), MessageLinkHelper.GenerateMessageLink(parameter));
            string moduleLink = MessageLinkHelper.GenerateMessageLink(module);
            Assert.StartsWith("<entity><guid>" + module.SourceGuid + "</guid><type>torneTec.SystemDesk.Entities.EcuConfigurations.ModuleConfiguration, ", moduleLink);
            Assert.Contains(".Core.EcuConfigurationContainer, ", MessageLinkHelper.GenerateMessageLink(container));
            Assert.Contains(".Core.ParameterValue, ", MessageLinkHelper.GenerateMessageLink(parameter));
            Assert.Equal("", MessageLinkHelper.GenerateMessageLink("Com"));
            Assert.Equal("", MessageLinkHelper.GenerateMessageLink(null));
        }

        #endregion

        #region PDU names

        [Fact]
        public void PduHelper_NamesPdusAndGivesEmptyNamesForNull()
        {
            var pdu = new PduValue("Frame1");

            Assert.Equal("ComFrame1", PduHelper.GetComIPduName(pdu));
            Assert.Equal("PduRSrcFrame1", PduHelper.GetPduRPduName(pdu, true));
            Assert.Equal("PduRDestFrame1", PduHelper.GetPduRPduName(pdu, false));
            // The CanIf name appends the triggering's identifier in decimal, so 0x123 becomes 291.
            // A null PDU or a null triggering gives an empty name.
            Assert.Equal("CanIfFrame1291", PduHelper.GetCanIfIPduName(pdu, new CanFrameTriggeringValue(0x123)));
            Assert.Equal("", PduHelper.GetComIPduName(null));
            Assert.Equal("", PduHelper.GetPduRPduName(null, true));
            Assert.Equal("", PduHelper.GetCanIfIPduName(pdu, null));
        }

        #endregion
    }
}
