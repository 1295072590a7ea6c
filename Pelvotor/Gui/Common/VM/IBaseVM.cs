using System;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Gui.Common.VM
{
    /// <summary>
    /// What every view model (BaseVM) offers its views: an id, change notification and disposal.
    /// </summary>
    public interface IBaseVM : INotifyPropertyChanged, IDisposable
    {
        string Uid { get; }
    }
}
