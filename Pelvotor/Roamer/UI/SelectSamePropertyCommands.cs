// The program's own class SelectSamePropertyCommands (the main window's scene context menu names it; no
// file holds it), written from its caller ViewCommands: the "select same" commands of the Select menu,
// made afresh each time the menu opens from the current selection. There is one command for each
// property of the first selected item; running it selects every item of the document whose property
// of that category and name has the same value.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Command;

namespace Autodesk.Pelvotor.Roamer.UI
{
    internal static class SelectSamePropertyCommands
    {
        private static readonly List<ToggleCommand> s_commands = new List<ToggleCommand>();

        /// <summary>The commands made by the last CreateDynamicSelectSameCommands.</summary>
        public static IEnumerable<ToggleCommand> DynamicCommands { get { return s_commands; } }

        public static void CreateDynamicSelectSameCommands()
        {
            s_commands.Clear();
            Document document = Application.ActiveDocument;
            ModelItem first = document?.CurrentSelection.SelectedItems.FirstOrDefault();
            if (first == null)
                return;
            foreach (PropertyCategory category in first.PropertyCategories)
            {
                foreach (DataProperty property in category.Properties)
                {
                    NamedConstant categoryName = category.CombinedName, propertyName = property.CombinedName;
                    VariantData value = property.Value;
                    var command = new ToggleCommand("RoamerGUI_SelectSame_" + s_commands.Count);
                    command.Text = category.DisplayName + " > " + property.DisplayName;
                    command.ExecuteHandler = new CommandExecuteHandler(cmd => SelectSame(document, categoryName, propertyName, value));
                    s_commands.Add(command);
                }
            }
        }

        private static void SelectSame(Document document, NamedConstant category, NamedConstant property, VariantData value)
        {
            var same = new ModelItemCollection();
            same.CopyFrom(document.Models.RootItemDescendantsAndSelf.Where(i => Equals(i.PropertyCategories.FindPropertyByCombinedName(category, property)?.Value, value)));
            document.CurrentSelection.CopyFrom(same);
        }
    }
}
