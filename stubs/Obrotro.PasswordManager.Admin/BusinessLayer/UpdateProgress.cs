// Stand-in for the business layer's progress notifications (outside code).
namespace Obrotro.PasswordManager.Admin.BusinessLayer
{
    /// <summary>
    /// What a long operation is doing; the name is the id of its text
    /// ("PasswordManager_Progress_" + name).
    /// </summary>
    public enum ProgressType
    {
        Updating,
        Deleting,
        Renaming,
        Redirecting,
        Exporting,
        Importing
    }

    public interface IProgressNotification
    {
        ProgressType Type { get; set; }
        string CurrentItemName { get; set; }
        int CurrentItem { get; set; }
        int TotalItems { get; set; }
    }

    /// <summary>
    /// One step of a long operation: item CurrentItem of TotalItems, named CurrentItemName.
    /// </summary>
    public class ProgressNotification : IProgressNotification
    {
        private ProgressType m_type;
        private string m_currentItemName = string.Empty;
        private int m_currentItem;
        private int m_totalItems;

        public ProgressNotification()
        {
        }

        public ProgressNotification(ProgressType type, string currentItemName, int currentItem, int totalItems)
        {
            m_type = type;
            m_currentItemName = currentItemName;
            m_currentItem = currentItem;
            m_totalItems = totalItems;
        }

        public ProgressType Type { get { return m_type; } set { m_type = value; } }
        public string CurrentItemName { get { return m_currentItemName; } set { m_currentItemName = value; } }
        public int CurrentItem { get { return m_currentItem; } set { m_currentItem = value; } }
        public int TotalItems { get { return m_totalItems; } set { m_totalItems = value; } }

        /// <summary>
        /// Tells the callback (when there is one) about a step.
        /// </summary>
        internal static void Notify(UpdateProgress progress, ProgressType type, string itemName, int item, int total)
        {
            if (progress != null)
            {
                progress(new ProgressNotification(type, itemName, item, total));
            }
        }
    }

    public delegate void UpdateProgress(IProgressNotification notification);
}
