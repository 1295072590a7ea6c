namespace PelvoTor.Gui.Events
{
    /// <summary>
    /// The user has changed the selected text in a text-box.
    /// </summary>
    public delegate void TextChangeHandler(string text);
}
