// Stand-in for the message types of the provisioning web service proxy (outside code, generated
// from the service's description): the SPML batch and reset requests and the batch response,
// written so that XmlSerializer gives the element and attribute shapes that the callers read.
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Obrotro.PasswordManager.Service.Proxy.Provisioning
{
    /// <summary>
    /// Base of the SPML messages: the extension elements that a message carries.
    /// </summary>
    [Serializable]
    public abstract class ExtensibleType
    {
        private XmlElement[] m_any;

        /// <summary>
        /// Extension elements; in a batch these are the requests or the responses.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Any
        {
            get { return m_any; }
            set { m_any = value; }
        }
    }

    /// <summary>
    /// How the service works through the requests of a batch.
    /// </summary>
    public enum ProcessingType
    {
        sequential,
        parallel
    }

    /// <summary>
    /// What the service does after a request of a batch has failed.
    /// </summary>
    public enum OnErrorType
    {
        resume,
        exit
    }

    /// <summary>
    /// Whether a request runs before the answer is sent.
    /// </summary>
    public enum ExecutionModeType
    {
        synchronous,
        asynchronous
    }

    /// <summary>
    /// Outcome of a batch.
    /// </summary>
    public enum StatusCodeType
    {
        success,
        failure,
        pending
    }

    /// <summary>
    /// A batch of requests (the extension elements), sent in one call.
    /// </summary>
    [Serializable]
    public class BatchRequestType : ExtensibleType
    {
        private ProcessingType m_processing = ProcessingType.sequential;
        private OnErrorType m_onError = OnErrorType.exit;

        [XmlAttribute]
        public ProcessingType processing
        {
            get { return m_processing; }
            set { m_processing = value; }
        }

        [XmlAttribute]
        public OnErrorType onError
        {
            get { return m_onError; }
            set { m_onError = value; }
        }
    }

    /// <summary>
    /// The answer to a batch: its status, the service's messages when it failed as a whole, and
    /// one response element per request (the extension elements).
    /// </summary>
    [Serializable]
    public class BatchResponseType : ExtensibleType
    {
        private StatusCodeType m_status;
        private string[] m_errorMessage;

        [XmlAttribute]
        public StatusCodeType status
        {
            get { return m_status; }
            set { m_status = value; }
        }

        [XmlElement("errorMessage")]
        public string[] errorMessage
        {
            get { return m_errorMessage; }
            set { m_errorMessage = value; }
        }
    }

    /// <summary>
    /// Resets the data of the user that psoID names. Serialized in no namespace, with psoID in
    /// the reset namespace that ServiceRunningPage queries.
    /// </summary>
    [Serializable]
    public class ResetRequestType : ExtensibleType
    {
        /// <summary>
        /// Namespace of the reset request's psoID element.
        /// </summary>
        public const string ResetNamespace = "http://provision.example/Provision/reset";

        private string m_requestID;
        private PSOIdentifierType m_psoID;
        private ExecutionModeType m_executionMode = ExecutionModeType.synchronous;

        [XmlAttribute]
        public string requestID
        {
            get { return m_requestID; }
            set { m_requestID = value; }
        }

        [XmlAttribute]
        public ExecutionModeType executionMode
        {
            get { return m_executionMode; }
            set { m_executionMode = value; }
        }

        [XmlElement(Namespace = ResetNamespace)]
        public PSOIdentifierType psoID
        {
            get { return m_psoID; }
            set { m_psoID = value; }
        }
    }

    /// <summary>
    /// Names a provisioned object: a user (by FQDN) or a credential (by its id).
    /// </summary>
    [Serializable]
    public class PSOIdentifierType
    {
        private string m_id;

        [XmlAttribute]
        public string ID
        {
            get { return m_id; }
            set { m_id = value; }
        }
    }
}
