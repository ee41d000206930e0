// Stand-in for the host tool's checker messages (torneTec.SystemDesk.Core), which can't be had
// here: a message records that it was submitted and displayed. This is not the host tool.
using System;

namespace torneTec.SystemDesk.Core
{
    /// <summary>The format of a message's text.</summary>
    public enum DialogFormat
    {
        text,
        xml,
        html
    }

    /// <summary>A checker message.</summary>
    public class RawMessage
    {
        /// <summary>Creates a message with its text in the format.</summary>
        public RawMessage(string text, DialogFormat dialogFormat)
        {
            Text = text;
            DialogFormat = dialogFormat;
        }

        /// <summary>The text.</summary>
        public string Text { get; }

        /// <summary>The format of the text.</summary>
        public DialogFormat DialogFormat { get; }

        /// <summary>Whether the message was submitted.</summary>
        public bool Submitted { get; private set; }

        /// <summary>Whether the message was displayed.</summary>
        public bool Displayed { get; private set; }

        /// <summary>Submits the message and returns it.</summary>
        public RawMessage Submit()
        {
            Submitted = true;
            return this;
        }

        /// <summary>Shows the text on the console.</summary>
        public void Display()
        {
            Console.WriteLine(Text);
            Displayed = true;
        }
    }
}
