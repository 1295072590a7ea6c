namespace PelvoTor.Gui.Interface
{
}
