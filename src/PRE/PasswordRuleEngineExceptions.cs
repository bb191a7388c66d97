using System;

namespace Obrotro.PasswordManager.UI.PRE
{
    /// <summary>
    /// Thrown by the password rule engine when a rule cannot be set up or applied at all (for
    /// example a minimum above its maximum). ErrorCode names the fault; it is not a broken
    /// password rule. Deliberately not related to PasswordRuleEngineLocalizedException, so the
    /// callers can catch the two separately.
    /// </summary>
    [Serializable]
    internal class PasswordRuleEngineFatalErrorException : Exception
    {
        #region Private Fields

        private int m_errorCode;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="errorCode">the engine's fault code</param>
        /// <param name="message">what went wrong, for the log</param>
        public PasswordRuleEngineFatalErrorException(int errorCode, string message)
            : base(message)
        {
            m_errorCode = errorCode;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The engine's fault code (see PasswordRuleEngine.FatalInvalidRule and the others).
        /// </summary>
        public int ErrorCode
        {
            get { return m_errorCode; }
        }

        #endregion
    }

    /// <summary>
    /// Thrown by the password rule engine when a password breaks a rule, or when no password can
    /// be generated that keeps them all. Message is the text registered for the rule's error code
    /// through AddErrorText (or the unspecified text).
    /// </summary>
    [Serializable]
    internal class PasswordRuleEngineLocalizedException : Exception
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">the localized text of the broken rule</param>
        public PasswordRuleEngineLocalizedException(string message)
            : base(message)
        {
        }

        #endregion
    }
}
