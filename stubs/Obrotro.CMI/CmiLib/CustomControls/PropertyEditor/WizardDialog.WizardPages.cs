// Stand-in for the console library's wizard (outside code): its page members as the console names
// them, with IWizardPage (LicensingControl inserts and removes pages through them).
using System;
using Obrotro.CMI.CmiInterface;

namespace Obrotro.CMI.CmiLib.CustomControls.PropertyEditor
{
    public partial class WizardDialog
    {
        /// <summary>
        /// Inserts a page before another one (at the end if that one is not in the wizard).
        /// </summary>
        public void InsertPage(IWizardPage before, IWizardPage page)
        {
            InsertPage(before as PageBase, (PageBase)page);
        }

        /// <summary>
        /// Takes a page out of the wizard.
        /// </summary>
        public void RemovePage(IWizardPage page)
        {
            RemovePage(page as PageBase);
        }

        /// <summary>
        /// Whether the page is one of the wizard's.
        /// </summary>
        public bool ContainsPage(IWizardPage page)
        {
            return ContainsPage(page as PageBase);
        }

        /// <summary>
        /// The page after (forward) or before the given one; null at either end.
        /// </summary>
        public IWizardPage NextPage(IWizardPage current, bool forward)
        {
            return NextPage(current as PageBase, forward);
        }
    }
}
