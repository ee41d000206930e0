// Stand-in for the host tool's system entities, which can't be had here: only the types that
// BSWPluginBase's AnalyzeSystemDelegate names. This is not the host tool.
namespace torneTec.SystemDesk.Entities.Systems
{
    /// <summary>A system.</summary>
    public class SystemValue
    {
    }
}

namespace torneTec.SystemDesk.Entities.Systems.ConnectionAnalysis
{
    /// <summary>The connection analysis of a system.</summary>
    public class ConnectionAnalyzer
    {
        /// <summary>The kinds of analysis.</summary>
        public enum AnalysisType
        {
        }
    }
}
