namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Api.Interop;
    using Autodesk.Pelvotor.Gui.Common;

    /// <summary>
    /// An enumerator class which wraps an array of LcAnAnimationGroups
    /// </summary>
    public class AnimGroupEnumerator : SavedItemEnumerator<LcAnAnimationGroup>
    {
        /// <summary>
        /// Construct an enumerator
        /// </summary>
        public AnimGroupEnumerator() : base()
        {
        }

        /// <summary>
        /// The root of the folder tree
        /// </summary>
        public static FolderItem Root
        {
          // Returns null when no document state is initialised yet, so callers of GetRoot must
          // handle a null root.
          get
          {
            LcAnSavedAnimationsElement state = StateI;
            // StateI is read a second time here, so the element is fetched twice per call.
            return (state == null) ? null : StateI.Get();
          }
        }

        /// <summary>
        /// Looks up the saved-animations element for the main document's current state each time it
        /// is read; nothing is cached between calls.
        /// </summary>
        private static LcAnSavedAnimationsElement StateI
        {
            get
            {
                //Added to check if current document is initialised or not
                if (LcAnSavedAnimationsElement.IsInitialised())
                {
                    LcOpState jm = Autodesk.Pelvotor.Api.Application.MainDocument.State;
                    LcAnSavedAnimationsElement root = LcAnSavedAnimationsElement.Get(jm);
                    return root;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Get the folder item at the root of the folder tree
        /// </summary>
        /// <returns></returns>
        public override FolderItem GetRoot()
        {
          return Root;
        }
    }
}
