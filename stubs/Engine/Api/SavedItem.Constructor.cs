// Host API stand-in: Autodesk.Pelvotor.Api.SavedItem (partial): a saved item made by a stand-in class that
// owns its native item from the start (the document's top, DocumentInfo).
namespace Autodesk.Pelvotor.Api
{
    public partial class SavedItem
    {
        protected SavedItem()
        {
            m_handle = NewNative<global::LcOpSavedItem>(GetType());
            m_ownership = Internal.ApiImplementation.NativeHandleOwnership.Owned;
        }
    }
}
