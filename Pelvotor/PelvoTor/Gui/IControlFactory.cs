using System;

using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui
{
    /// <summary>
    /// Defines how logical controls are mapped to physical controls
    /// </summary>
    public interface IControlFactory
    {
        /// <summary>
        /// Associates a logical control type to its corresponding physical control type
        /// </summary>
        /// <param name="logicalCtrl">A logical control</param>
        /// <param name="physicalCtrl">A physical control</param>
        void RegisterControl(Type logicalCtrl, Type physicalCtrl);

        /// <summary>
        /// Creates a physical control corresponding to the input logical control
        /// </summary>
        /// <param name="inputCtrl">A logical control</param>
        /// <param name="outputCtrl">A physical control</param>
        void CreateControl(ref ILogicalControl inputCtrl, out IPhysicalControl outputCtrl);
    }
}
