// Engine stand-in: Autodesk.Pelvotor.Api.Interop.LcOpLightsElement, a document's lights: a group of
// light items. Edits replace, rename or delete the light at an index and, as the engine does, tell
// the renderer's listeners (RenderInteropExtensions.LightsElementChanged) what changed.
using System;
using System.Linq;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpLightsElement : NativeHandle
    {
        private readonly GroupItem m_lights;

        private LcOpLightsElement()
            : this(RenderDocumentElements.NewInit())
        {
        }

        private LcOpLightsElement(NativeHandleInit init)
            : base(ref init)
        {
            m_lights = GroupItem.InternalCreator(NewNative(), NativeHandleOwnership.Owned, null);
        }

        private static IntPtr NewNative()
        {
            return SavedItem.NewNative<global::LcOpSavedItem>(typeof(GroupItem), "Lights");
        }

        /// <summary>The document's lights element (every document has one).</summary>
        public static LcOpLightsElement Get(PelvoTor.clr.LcOpState state)
        {
            return RenderDocumentElements.Find(state, true, () => new LcOpLightsElement());
        }

        public GroupItem GetLightList()
        {
            return m_lights;
        }

        public LcOpLightItem FindLightByGuid(Guid guid)
        {
            return m_lights.Children.OfType<LcOpLightItem>().FirstOrDefault(l => l.Guid == guid);
        }

        public int FindLightIndex(Guid guid)
        {
            var children = m_lights.Children;
            for (int i = 0; i < children.Count; ++i)
            {
                if (children[i].Guid == guid)
                    return i;
            }
            return -1;
        }

        /// <summary>Adds a light at the end of the list.</summary>
        internal void AddLight(LcOpLightItem light)
        {
            int index = m_lights.Children.Count;
            m_lights.Insert(index, light);
            RenderInteropExtensions.RaiseLightsElementChanged(new SavedItemChangedEventArgs(SavedItemChangedAction.Added) { NewItem = light, NewParent = m_lights, NewIndex = index });
        }

        public static bool TryEditLightCopy(PelvoTor.clr.LcOpState state, GroupItem parent, int index, LcOpLightItem copy, SavedItemParts parts)
        {
            if (parent == null || copy == null || index < 0 || index >= parent.Children.Count)
                return false;
            SavedItem old = parent.Children[index];
            parent.Detach(old);
            parent.Insert(index, copy);
            RenderInteropExtensions.RaiseLightsElementChanged(new SavedItemChangedEventArgs(SavedItemChangedAction.Replaced)
            {
                OldItem = old, OldParent = parent, OldIndex = index, NewItem = copy, NewParent = parent, NewIndex = index, EditedParts = parts
            });
            return true;
        }

        public static bool TryRenameLight(PelvoTor.clr.LcOpState state, GroupItem parent, int index, string name)
        {
            if (parent == null || index < 0 || index >= parent.Children.Count)
                return false;
            SavedItem light = parent.Children[index];
            light.DisplayName = name;
            RenderInteropExtensions.RaiseLightsElementChanged(new SavedItemChangedEventArgs(SavedItemChangedAction.Replaced)
            {
                OldItem = light, OldParent = parent, OldIndex = index, NewItem = light, NewParent = parent, NewIndex = index, EditedParts = SavedItemParts.DisplayName
            });
            return true;
        }

        public static bool TryDeleteLight(PelvoTor.clr.LcOpState state, GroupItem parent, int index)
        {
            if (parent == null || index < 0 || index >= parent.Children.Count)
                return false;
            SavedItem light = parent.Children[index];
            parent.Detach(light);
            RenderInteropExtensions.RaiseLightsElementChanged(new SavedItemChangedEventArgs(SavedItemChangedAction.Removed) { OldItem = light, OldParent = parent, OldIndex = index });
            return true;
        }
    }
}
