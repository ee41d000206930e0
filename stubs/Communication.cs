// Stand-in for the host tool's communication entities (torneTec.SystemDesk.Entities.Communication),
// which can't be had here: PDUs and CAN frame triggerings, with only the members BSWPluginBase
// uses. This is not the host tool.
namespace torneTec.SystemDesk.Entities.Communication
{
    /// <summary>A PDU.</summary>
    public interface IPduValue
    {
        /// <summary>The name.</summary>
        string Name { get; }
    }

    /// <summary>A PDU.</summary>
    public class PduValue : IPduValue
    {
        /// <summary>Creates the PDU.</summary>
        public PduValue(string name)
        {
            Name = name;
        }

        /// <summary>The name.</summary>
        public string Name { get; }
    }

    /// <summary>The triggering of a CAN frame.</summary>
    public class CanFrameTriggeringValue
    {
        /// <summary>Creates the triggering with the frame's identifier.</summary>
        public CanFrameTriggeringValue(long identifier)
        {
            Identifier = identifier;
        }

        /// <summary>The CAN identifier.</summary>
        public long Identifier { get; }
    }
}
