// Host API stand-in: the runtime overrides a SavedViewpoint holds (DocumentSavedViewpoints
// .CaptureRuntimeOverrides): the items hidden and the items' colour and transparency overrides.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Api
{
    public partial class SavedViewpoint
    {
        public class VisibilityOverrides
        {
            public ModelItemCollection Hidden { get; } = new ModelItemCollection();
        }

        public class AppearanceOverrides
        {
            public List<MaterialOverride> MaterialOverrides { get; } = new List<MaterialOverride>();
        }

        private VisibilityOverrides m_visibility { get { return Overrides.Visibility; } }
        private AppearanceOverrides m_appearance { get { return Overrides.Appearance; } }

        public bool ContainsVisibilityOverrides { get { return Overrides.SavesVisibility ?? m_visibility.Hidden.Count > 0; } }

        public bool ContainsAppearanceOverrides { get { return Overrides.SavesAppearance ?? m_appearance.MaterialOverrides.Count > 0; } }

        public VisibilityOverrides GetVisibilityOverrides() { return m_visibility; }

        public AppearanceOverrides GetAppearanceOverrides() { return m_appearance; }

        internal void Capture(DocumentParts.DocumentModels models)
        {
            m_visibility.Hidden.CopyFrom(models.RootItemDescendantsAndSelf.Where(i => i.Appearance.Hidden));
            m_appearance.MaterialOverrides.AddRange(models.MaterialOverrides);
        }
    }

    public partial class DocumentSavedViewpoints
    {
        /// <summary>A saved viewpoint (not added to the saved items) holding the document's runtime overrides.</summary>
        public SavedViewpoint CaptureRuntimeOverrides()
        {
            var saved = new SavedViewpoint();
            saved.Capture(m_document.Models);
            return saved;
        }
    }
}
