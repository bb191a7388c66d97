namespace Obrotro.PasswordManager.UI.Helpers
{
    /// <summary>
    /// The way a selected list item is to be moved.
    /// </summary>
    internal enum Direction
    {
        Up,
        Down
    }
}
