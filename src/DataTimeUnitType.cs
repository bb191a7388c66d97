namespace Obrotro.PasswordManager.UI
{
    /// <summary>
    /// The units of a time period. Each member's name is the id of its text
    /// (PasswordManager_Type_ + name).
    /// </summary>
    internal enum DataTimeUnitType
    {
        Second,
        Day,
        Hour,
        Minute,
        Milisecond
    }
}
