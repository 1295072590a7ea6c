namespace PelvoTor.Gui.Events
{
    /// <summary>
    /// User has changed the selected text in a textbox
    /// </summary>
    public delegate void SelectedTextChangeHandler(int startChar, int length);
}
