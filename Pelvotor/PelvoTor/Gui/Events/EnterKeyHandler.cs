namespace PelvoTor.Gui.Events
{
    /// <summary>
    /// User has pressed enter
    /// This differs from the KeyPress event in that it is only concerned with
    /// the resolution of the textfield, rather than individual characters
    /// </summary>
    public delegate void EnterKeyHandler(string text);
}
