using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.TakeoffPlugin.Utils;
using Autodesk.Pelvotor.Api.Controls;
using System.Windows.Controls;
using System.Windows;
using Autodesk.Pelvotor.TakeoffPlugin.VM;
using Autodesk.Pelvotor.Api.DocumentParts;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.Api.DataTools;
using Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff
{
    /// <summary>
    /// TakeoffToSelection is 0, so it is the default value of this type.
    /// </summary>
    public enum ModelTakeoffOperationType
    {
        TakeoffToSelection, ///<Takeoff from toobar while quantity pane is activated.
        TakeoffToRoot,      ///<Takeoff from context menu while model item(s) are selected.
        ItemViewDragDrop,   ///<Drag and drop from model to tree.
        DetailPaneDragDrop, ///<Drag and drop from model to step.
        ObjectPaneDragDrop, ///<Drag and drop from model to object.
    }

    /// <summary>
    /// Has no access modifier, so it is internal to its assembly, unlike the public
    /// ModelTakeoffOperationType.
    /// </summary>
    enum ModelItemType
    {
        /// <summary>
        /// Unknown is 0, the default for an unset value.
        /// </summary>
        Unknown,
        TakeoffableModelItem,       ///<Non-collection node containing takeoffable objects.
        ParentOfTakeoffableModelItem,///<Non-collection node containing takeoffable objects.
        NonTakeoffableModelItem,    ///<Non-collection node that can't be taken off.
        CollectionModelItem,        ///<Non-terminal collection node.
        TerminalCollectionModelItem ///<Terminal collection node.
    };
}
