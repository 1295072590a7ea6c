using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Interop;

namespace Autodesk.Pelvotor.Gui.Interface
{
    /// <summary>
    /// Represents a command that handles a node in a hierarchical tree.
    /// </summary>
    public interface ITreeComboCommand : IBaseCommand, IHelp
    {
        /// <summary>
        /// Executes the command. 
        /// </summary>
        /// <param name="parameter">A command parameter that cannot be resolved by a data store outside the command, such as an index or instance reference.</param>
        /// <param name="value">The value select by the user.</param>
        /// <param name="context">An interface that provides execution contextual information.</param>
        void Execute(object parameter, ITreeIterator value, LcUCIPExecutionContext context);
        /// <summary>
        /// Determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">A command parameter that cannot be resolved by a data store outside the command, such as an index or instance reference.</param>
        /// <param name="value">A set of valid values and/or a default value for configuration</param>
        /// <param name="configId">Known at design time.</param>
        bool CanExecute(object parameter, out ITreeIterator value, out int configId);

        /// <summary>
        /// Selects a node in the tree to perform an operation on. 
        /// </summary>
        /// <remarks>Implemented by the command, not by the UI control.</remarks>
        ITreeIterator TreeIterator { get; }
    }

    /// <summary>
    /// A marker interface to indicate a value that may be a node in a hierarchical tree.
    /// </summary>
    public interface ITreeIterator
    {
        /// <summary>
        /// Human readable text for this node. Corresponds with the Label value of BaseComboLayout.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// True if an icon exists for this node.
        /// </summary>
        bool HasIcon { get; }
        /// <summary>
        /// The name of the icon corresponding with this node. If HasIcon is false this value is null.
        /// </summary>
        string Icon { get; }
        /// <summary>
        /// An enummerable collection of this node's children nodes.
        /// </summary>
        System.Collections.Generic.IEnumerable<ITreeIterator> GetChildren();
        /// <summary>
        /// A value to indicate whether this node can be selected.
        /// </summary>
        bool CanSelect { get; }
        /// <summary>
        /// The path to this node.
        /// </summary>
        /// <remarks>
        /// Paths are 1 biased and are always 1 longer than the iterator operation returning
        /// the iterator. Paths to the root node have no entries; "1" is the node's eldest
        /// sibling (i.e., the topmost node), "2" is the second-eldest sibling on the same
        /// level, and so on.
        /// </remarks>
        List<int> ItemPath { get; }
        /// <summary>
        /// A value to indicate whether this node has child nodes.
        /// </summary>
        bool HasChildren { get; }
    }
}
