/*
 * Submits raw messages through one method whose behavior depends on a flag fixed at construction:
 * in interactive mode, messages whose dialog format is neither xml nor html are also displayed
 * after submission; otherwise messages are only submitted.
 */
using torneTec.SystemDesk.Core;

namespace torneTec.SystemDesk.Libraries.BSWPluginBase
{
    public class MessageWrapper
    {
        private readonly bool _runsInteractive;
        public bool RunsInteractive { get { return _runsInteractive; } }

        public MessageWrapper(bool runsInteractive)
        {
            _runsInteractive = runsInteractive;
        }

        public void Submit(RawMessage message)
        {
            if (_runsInteractive && 
                (message.DialogFormat != DialogFormat.xml) &&
                (message.DialogFormat != DialogFormat.html))
            {
                message.Submit().Display();
            }
            else
            {
                message.Submit();
            }
        }
    }
}
