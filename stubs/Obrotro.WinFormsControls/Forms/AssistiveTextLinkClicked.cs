// Stand-in for the WinForms controls library's assistive-text link event (Obrotro.WinFormsControls.Forms,
// outside code).
using System;

namespace Obrotro.WinFormsControls.Forms
{
    /// <summary>
    /// Handles a click on the link of an assistive text.
    /// </summary>
    public delegate void AssistiveTextLinkClickedHandler(object sender, AssistiveTextLinkClickedEventArgs e);

    /// <summary>
    /// The link that was clicked.
    /// </summary>
    public class AssistiveTextLinkClickedEventArgs : EventArgs
    {
        private string m_link;

        public AssistiveTextLinkClickedEventArgs(string link)
        {
            m_link = link;
        }

        /// <summary>
        /// The link's target.
        /// </summary>
        public string Link
        {
            get { return m_link; }
        }
    }
}
