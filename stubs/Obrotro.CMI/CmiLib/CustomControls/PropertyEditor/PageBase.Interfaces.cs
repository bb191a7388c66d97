// Stand-in for the console library's property editor page (outside code): the page as the
// console's IWizardPage and IPropertyPage, which the host and EditDeploymentPropertyDialog use.
using System;
using Obrotro.CMI.CmiInterface;

namespace Obrotro.CMI.CmiLib.CustomControls.PropertyEditor
{
    public partial class PageBase : IWizardPage, IPropertyPage
    {
    }
}
