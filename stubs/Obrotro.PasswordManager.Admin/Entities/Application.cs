// Stand-in for the entities library's application definitions (outside code): the application
// and the page model that tells which fields its forms fill.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obrotro.PasswordManager.Admin.Entities
{
    public enum FieldFunctionValues
    {
        None,
        UserId,
        Password,
        NewPassword,
        ConfirmPassword,
        OtherField1,
        OtherField2
    }

    public enum FormTypeValues
    {
        LogonForm,
        ChangeForm
    }

    public enum TransferMethodValues
    {
        SendKeys,
        ActiveX,
        Java
    }

    public interface IField
    {
        FieldFunctionValues Function { get; }
    }

    public interface IWebField : IField { }
    public interface IJWebField : IField { }
    public interface IHostField : IField { }
    public interface IControlId : IField { }
    public interface IJControlId : IField { }
    public interface IControlIdList : IEnumerable { }
    public interface IJControlIdList : IEnumerable { }

    public interface IPage
    {
        string Name { get; }
        FormTypeValues FormType { get; }
    }

    public interface IWebPage : IPage
    {
        bool IsJavaPage { get; }
        IEnumerable Fields { get; }
        IEnumerable JFields { get; }
    }

    public interface IHostPage : IPage
    {
        IEnumerable Fields { get; }
    }

    public interface IWinPage : IPage
    {
        bool IsJavaPage { get; }
        TransferMethodValues TransferMethod { get; }
        IControlIdList LogonControlIds { get; }
        IControlIdList ChangeControlIds { get; }
        IJControlIdList JLogonControlIds { get; }
        IJControlIdList JChangeControlIds { get; }
        string[] LogonSendKeys { get; }
        string[] ChangeSendKeys { get; }
    }

    public interface IPageList : IEnumerable
    {
        int Count { get; }
    }

    [Serializable]
    public class PageList : List<IPage>, IPageList
    {
    }

    /// <summary>
    /// A field of a web form and what it holds.
    /// </summary>
    [Serializable]
    public class WebField : IWebField
    {
        private FieldFunctionValues m_function;

        public WebField(FieldFunctionValues function)
        {
            m_function = function;
        }

        public FieldFunctionValues Function
        {
            get { return m_function; }
        }
    }

    /// <summary>
    /// A web form of an application.
    /// </summary>
    [Serializable]
    public class WebPage : IWebPage
    {
        private string m_name;
        private FormTypeValues m_formType;
        private List<WebField> m_fields = new List<WebField>();

        public WebPage(string name, FormTypeValues formType)
        {
            m_name = name;
            m_formType = formType;
        }

        public string Name { get { return m_name; } }
        public FormTypeValues FormType { get { return m_formType; } }
        public bool IsJavaPage { get { return false; } }
        public IEnumerable Fields { get { return m_fields; } }
        public IEnumerable JFields { get { return new WebField[0]; } }

        public void AddField(FieldFunctionValues function)
        {
            m_fields.Add(new WebField(function));
        }
    }

    /// <summary>
    /// Maps the send-key strings of a Windows form to the field they type: "{UserId}",
    /// "{Password}", "{OtherField1}"... (the FieldFunctionValues name in braces, any case).
    /// </summary>
    public class SendKeys
    {
        private SendKeys()
        {
        }

        public static FieldFunctionValues GetFieldFunction(string key)
        {
            if (key != null && key.Length > 2 && key.StartsWith("{") && key.EndsWith("}"))
            {
                string name = key.Substring(1, key.Length - 2);
                foreach (FieldFunctionValues function in Enum.GetValues(typeof(FieldFunctionValues)))
                {
                    if (string.Compare(name, function.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return function;
                    }
                }
            }
            return FieldFunctionValues.None;
        }
    }

    public interface IApplication
    {
        string Guid { get; }
        string Name { get; set; }
        string Description { get; set; }
        AppType Type { get; set; }
        IPageList Pages { get; }
    }

    /// <summary>
    /// An application whose passwords the agent manages, with its forms.
    /// </summary>
    [Serializable]
    public class Application : IApplication, IEntityInfo
    {
        private string m_guid = Policy.NewGuid();
        private string m_name = string.Empty;
        private string m_description = string.Empty;
        private AppType m_type = AppType.AccountLogon;
        private PageList m_pages = new PageList();

        public string Guid { get { return m_guid; } }
        public string Name { get { return m_name; } set { m_name = value; } }
        public string Description { get { return m_description; } set { m_description = value; } }
        public AppType Type { get { return m_type; } set { m_type = value; } }
        public IPageList Pages { get { return m_pages; } }

        public void AddPage(IPage page)
        {
            m_pages.Add(page);
        }

        /// <summary>
        /// Checks the name (an issue per broken rule); true when none is broken.
        /// </summary>
        public bool Validate(Obrotro.PasswordManager.Admin.Utilities.Validations.IValidationIssueList issues)
        {
            return Obrotro.PasswordManager.Admin.Utilities.Validations.BusinessValidator.CheckName("Application.Name", m_name, issues);
        }
    }

    public interface IApplicationList : IEnumerable
    {
        int Count { get; }
        void Add(IApplication application);
    }

    [Serializable]
    public class ApplicationList : List<Application>, IApplicationList
    {
        /// <summary>
        /// Adds an application read through its interface.
        /// </summary>
        public void Add(IApplication application)
        {
            base.Add((Application)application);
        }
    }
}
