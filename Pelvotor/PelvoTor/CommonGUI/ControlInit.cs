/*
 * Builds the base control factory, then also maps OptionTreeControl to the physical tree control
 * before returning it.
 */
using Physical = PelvoTor.Gui.Physical;
using Gui = PelvoTor.Gui;

namespace PelvoTor.CommonGUI
{
public static class ControlInit
{
    public static Gui.NWControlFactory Init()
    {
        Gui.NWControlFactory factory = Gui.ControlInit.Init();
        factory.RegisterControl(typeof(OptionTreeControl), typeof(Physical.PhysTreeControl) );
        return factory;
    }
}

}
