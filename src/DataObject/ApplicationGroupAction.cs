using System;

namespace Obrotro.PasswordManager.UI.DataObject
{
    /// <summary>
    /// What the application group dialog does with the group it shows.
    /// </summary>
    internal enum ApplicationGroupAction
    {
        /// <summary>Creates a new group.</summary>
        Create,
        /// <summary>Saves the changes to an existing group.</summary>
        Update,
        /// <summary>Shows the group only.</summary>
        View
    }
}
