/*
 * Represents the question-based authentication node in the tree as a fixed object with no
 * caller-supplied data. The constructor binds it to QuestionBasedAuthenticationCmoType, sets a
 * localised name and uses a well-known GUID as its identifier. The description is localised again
 * on every read rather than stored. The identifier joins the question-based authentication type
 * with that GUID, the four icon properties return the matching icon in normal and 16-colour forms,
 * and the sort priority is a fixed 90.
 */
using System.Drawing;
using Obrotro.CMI.CmiInterface;
using Obrotro.PasswordManager.Admin.CommonControls;
using Obrotro.PasswordManager.UI.Localisation;
using Obrotro.PasswordManager.UI.Helpers;
using System;


namespace Obrotro.PasswordManager.UI.CmoTypes.QuestionBasedAuthentication
{
    /// <summary>
    /// QuestionBasedAuuthentication object represents the Question Based Authentication in the left navigation tree.
    /// </summary>
    [Serializable()]
    class QuestionBasedAuthenticationCmo : MpmCmoBase
    {
        #region Constructors and Destructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public QuestionBasedAuthenticationCmo() : base(QuestionBasedAuthenticationCmoType.Instance)
        {
            // The name is localised once when the node is built, so later reads of Name return
            // this stored text.
            m_name = LocalisedString.Load("PasswordManager_NodeName_", "QuestionBasedAuthentication");
            // Every instance gets the same well-known GUID, so all instances share one
            // GlobalObjectIdentifier.
            m_uid = PasswordManagerWellKnownGuid.QuestionBasedAuthentication;
        }

        #endregion

        #region ICmo Properties

        [CmiDetailColumn(1,100,"PasswordManager_Prop_QuestionBasedAuthentication_Attrib_Name")]
        public override string Name
        {
            get
                {
                return m_name;
            }
        }

        [CmiDetailColumn(2,400,"PasswordManager_Prop_QuestionBasedAuthentication_Attrib_Description")]
        public override string LocalisedDescription
        {
            get
            {
                // Loaded from resources on each read instead of kept in a field, unlike PolicyCmo,
                // which stores its description.
                return LocalisedString.Load("PasswordManager_Prop_", "QuestionBasedAuthentication_Description");
            }
        }

        #endregion

        #region ICmo Properties
        public override string GlobalObjectIdentifier
        {
            get
            {
                // Combines the question-based authentication type with the fixed GUID, separated
                // by a colon, as policies do with their own type and GUID.
                return CmoTypeEnum.PM_QUESTIONBASEDAUTHENTICATION  + ":" +  m_uid;
            }
        }
        public override Image SmallIcon
        {
            get
            {
                return IconLibrary.GetSmallImage(IconLibrary.IconId.QuestionBasedAuthentication, false);
            }
        }

        public override Image LargeIcon
        {
            get
            {
                return IconLibrary.GetLargeImage(IconLibrary.IconId.QuestionBasedAuthentication, false);
            }
        }

        public override Image SmallIcon16Colors
        {
            get
            {
                return IconLibrary.GetSmallImage(IconLibrary.IconId.QuestionBasedAuthentication, true);
            }
        }

        public override Image LargeIcon16Colors
        {
            get
            {
                return IconLibrary.GetLargeImage(IconLibrary.IconId.QuestionBasedAuthentication, true);
            }
        }

        internal override int TreeNodeSortPriority
        {
            get
            {
                // A fixed ordering value; policy nodes use 190.
                return 90;
            }
        }
        #endregion
    }
}
