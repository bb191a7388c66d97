// Stand-in for the application definition tool's entry points (outside code, GUIDE point 7): the
// dialogs that the console's application tasks open.
using System;
using Obrotro.PasswordManager.Admin.Entities;

namespace Obrotro.PasswordManager.Admin.CommonUI
{
    /// <summary>
    /// Builds the application definition tool's dialogs for a store.
    /// </summary>
    public static class ADTCore
    {
        /// <summary>
        /// The dialog that creates an application in the store.
        /// </summary>
        public static AppDefinitionWizard GetCreateApplicationWizard(IStorageReference store)
        {
            return new AppDefinitionWizard(store);
        }

        /// <summary>
        /// The dialog that edits the named application; throws EntityNotFoundException when the
        /// store has no such application.
        /// </summary>
        public static ApplicationEditingPropertyDialog GetEditApplicationPropertyDialog(IStorageReference store, string appName)
        {
            return new ApplicationEditingPropertyDialog(store, appName);
        }

        /// <summary>
        /// The dialog that lists the store's application templates and creates applications from
        /// them.
        /// </summary>
        public static ManageTemplateForm ManageTemplates(IStorageReference store)
        {
            return new ManageTemplateForm(store);
        }
    }
}
