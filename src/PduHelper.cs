using torneTec.SystemDesk.Entities.Communication;

namespace torneTec.SystemDesk.Libraries.BSWPluginBase
{
    /// <summary>
    /// Derives unit names from the PDU name with a fixed prefix, so the same PDU always maps to the
    /// same name.
    /// </summary>
    public static class PduHelper
    {
        #region Public Methods

        /// <summary>
        /// Calculate the name of a Com IPdu
        /// </summary>
        /// <param name="ipdu"></param>
        /// <returns></returns>
        public static string GetComIPduName(IPduValue ipdu)
        {
            // A null PDU gives an empty name instead of throwing, so callers must check for an
            // empty result.
            if (ipdu == null)
            {
                return string.Empty;
            }

            return "Com" + ipdu.Name;
        }

        /// <summary>
        /// Calculate the name of a Pdur Pdu
        /// </summary>
        /// <param name="ipdu"></param>
        /// <param name="isSource"></param>
        /// <returns></returns>
        public static string GetPduRPduName(PduValue ipdu, bool isSource)
        {
            if (ipdu == null)
            {
                return string.Empty;
            }

            if (isSource == false)
            {
                // Any PDU not marked as a source is named as a destination, for example
                // "PduRDestFoo" against "PduRSrcFoo".
                return "PduRDest" + ipdu.Name;
            }

            return "PduRSrc" + ipdu.Name;
        }

        /// <summary>
        /// Calculate the name of a Canif IPdu
        /// </summary>
        /// <param name="pdu"></param>
        /// <param name="frameTriggering"></param>
        /// <returns></returns>
        public static string GetCanIfIPduName(PduValue pdu, CanFrameTriggeringValue frameTriggering)
        {
            if (pdu == null || frameTriggering == null)
            {
                return string.Empty;
            }

            // The frame identifier is appended directly, so one PDU sent in several frames gets a
            // distinct name per frame, such as "CanIfFoo" plus its identifier.
            return "CanIf" + pdu.Name + frameTriggering.Identifier;
        }
        #endregion
    }
}
