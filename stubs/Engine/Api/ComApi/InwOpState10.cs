// Engine stand-in: Autodesk.Pelvotor.Api.Interop.ComApi.InwOpState10, the COM API's view of the
// document: it makes property objects and sets user-defined property tabs on model items (by model
// index and item path id): a tab is the item's user-defined category of that name
// (LcOpPropertyOverrideElement), which the properties panel lists.
using System.Linq;
using Autodesk.Pelvotor.Api.DocumentParts;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    public class InwOpState10
    {
        public object ObjectFactory(nwEObjectType type, object a, object b)
        {
            switch (type)
            {
                case nwEObjectType.eObjectType_nwOaProperty: return new InwOaProperty();
                case nwEObjectType.eObjectType_nwOaPropertyVec: return new InwOaPropertyVec();
                default: return null;
            }
        }

        /// <summary>Sets (replaces) the user-defined tab of that name on the active document's item; none where no item stands.</summary>
        public void SetUserDefined(int modelIndex, string pathId, string tabName, InwOaPropertyVec properties)
        {
            Document document = Application.ActiveDocument;
            ModelItem item = document.Models.ResolvePathId(new ModelItemPathId { ModelIndex = modelIndex, PathId = pathId });
            if (item == null)
                return;
            var tab = new LcOaPropOverrideCategory();
            tab.SetUserName(tabName);
            tab.SetProperties(new DataPropertyCollection(properties.Properties().Select(p =>
                new DataProperty(p.name ?? p.UserName, p.UserName ?? p.name, VariantData.FromDisplayString(System.Convert.ToString(p.value))))));
            LcOaPropOverrideCatVec tabs = LcOpPropertyOverrideElement.GetCategories(document.State, item);
            tabs.RemoveAll(c => c.GetName().DisplayName == tabName);
            tabs.Add(tab);
            LcOpPropertyOverrideElement.SetCategories(document.State, item, tabs);
        }
    }
}
