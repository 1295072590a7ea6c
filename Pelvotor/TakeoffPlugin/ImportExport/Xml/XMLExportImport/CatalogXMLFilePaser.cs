using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Model;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.XMLExportImport
{
    /// <summary>
    /// Reads a validated takeoff XML file (the elements CatalogXMLExporter and QuantityXMLExporter
    /// write) into a TakeoffNode tree. Attribute names are the table column names; variables keep their
    /// Formula and Units. Derived parsers say where the embedded configuration is.
    /// </summary>
    public abstract class CatalogXMLFilePaser
    {
        private int m_total_node_count;
        private int m_current_node_count;

        protected Progress ShowProgress { get; private set; }

        public abstract string GetConfigFile(XmlNode root);

        public virtual TakeoffNode ParseRoot(XmlNode root, Progress progress)
        {
            ShowProgress = progress;
            var takeoff = new TakeoffNode();
            XmlNode catalog = FindFirstChild(root, "Catalog");
            // Without a Catalog element, the result is an empty takeoff and progress is never
            // reported.
            if (catalog == null)
                return takeoff;

            // The count is taken once, before parsing, so UpdateProgress has a fixed denominator.
            // It counts every descendant element, including VariableCollection and Variable
            // elements, which do not advance the count.
            m_total_node_count = catalog.SelectNodes(".//*").Count;
            m_current_node_count = 0;
            foreach (XmlNode child in Elements(catalog))
            {
                // Elements with other names are skipped. Root groups and items get a null parent.
                switch (child.LocalName)
                {
                    case "ItemGroup": takeoff.RootNodes.Add(ParseItemGroup(child, null)); break;
                    case "Item": takeoff.RootNodes.Add(ParseItem(child, null)); break;
                    case "ResourceGroup": takeoff.RootNodes.Add(ParseResourceGroup(child, null)); break;
                    case "Resource": takeoff.RootNodes.Add(ParseResource(child, null)); break;
                }
            }
            return takeoff;
        }

        protected virtual ItemGroupNode ParseItemGroup(XmlNode element, ItemGroupNode parent)
        {
            var table = DocTakeoff.ItemGroups;
            var entity = new ItemGroupEntity
            {
                Name = Attribute(element, table.Name.Name),
                Description = Attribute(element, table.Description.Name),
                WBS = Attribute(element, table.WBS.Name),
                CatalogId = GuidAttribute(element, table.CatalogId.Name)
            };
            var node = new ItemGroupNode { Entity = entity, Parent = parent };
            ParseVariables(element, node, table);
            foreach (XmlNode child in Elements(element))
            {
                if (child.LocalName == "ItemGroup")
                    node.Children.Add(ParseItemGroup(child, node));
                else if (child.LocalName == "Item")
                    node.Children.Add(ParseItem(child, node));
            }
            // Progress is counted after the children, so each node reports once, in post-order.
            UpdateProgress();
            return node;
        }

        protected virtual ItemNode ParseItem(XmlNode element, ItemGroupNode parent)
        {
            var table = DocTakeoff.Items;
            var entity = new ItemEntity
            {
                Name = Attribute(element, table.Name.Name),
                Description = Attribute(element, table.Description.Name),
                WBS = Attribute(element, table.WBS.Name),
                Transparency = DoubleAttribute(element, table.Transparency.Name),
                Color = (long)DoubleAttribute(element, table.Color.Name),
                LineThickness = DoubleAttribute(element, table.LineThickness.Name),
                CatalogId = GuidAttribute(element, table.CatalogId.Name)
            };
            var node = new ItemNode { Entity = entity, Parent = parent };
            ParseVariables(element, node, table);
            foreach (XmlNode child in Elements(element))
            {
                if (child.LocalName == "Step")
                {
                    var step = ParseStep(child);
                    // Steps get a back-link to their item, while objects get no parent here.
                    step.Item = node;
                    node.Children.Add(step);
                }
                else if (child.LocalName == "Object")
                {
                    node.Children.Add(ParseObject(child));
                }
            }
            UpdateProgress();
            return node;
        }

        protected virtual StepNode ParseStep(XmlNode element)
        {
            var table = DocTakeoff.Steps;
            var entity = new StepEntity
            {
                Name = Attribute(element, table.Name.Name),
                Description = Attribute(element, table.Description.Name),
                CatalogId = GuidAttribute(element, table.CatalogId.Name)
            };
            var node = new StepNode { Entity = entity };
            ParseVariables(element, node, table);
            foreach (XmlNode child in Elements(element))
            {
                if (child.LocalName == "StepResource")
                {
                    var stepResource = ParseStepResource(child);
                    // A step resource keeps a back-link to its step. Object resources get none.
                    stepResource.Step = node;
                    node.Children.Add(stepResource);
                }
                else if (child.LocalName == "ObjectStep")
                {
                    node.Children.Add(ParseObjectStep(child));
                }
            }
            UpdateProgress();
            return node;
        }

        protected virtual StepResourceNode ParseStepResource(XmlNode element)
        {
            var table = DocTakeoff.StepResources;
            var entity = new StepResourceEntity
            {
                Description = Attribute(element, table.Description.Name),
                CatalogId = GuidAttribute(element, table.CatalogId.Name),
                ResourceCatalogId = GuidAttribute(element, "ResourceCatalogId")
            };
            var node = new StepResourceNode { Entity = entity };
            ParseVariables(element, node, table);
            foreach (XmlNode child in Elements(element))
            {
                if (child.LocalName == "ObjectResource")
                    node.Children.Add(ParseObjectResource(child));
            }
            UpdateProgress();
            return node;
        }

        protected virtual ResourceGroupNode ParseResourceGroup(XmlNode element, ResourceGroupNode parent)
        {
            var table = DocTakeoff.ResourceGroups;
            var entity = new ResourceGroupEntity
            {
                Name = Attribute(element, table.Name.Name),
                Description = Attribute(element, table.Description.Name),
                RBS = Attribute(element, table.RBS.Name),
                CatalogId = GuidAttribute(element, table.CatalogId.Name)
            };
            var node = new ResourceGroupNode { Entity = entity, Parent = parent };
            ParseVariables(element, node, table);
            foreach (XmlNode child in Elements(element))
            {
                if (child.LocalName == "ResourceGroup")
                    node.Children.Add(ParseResourceGroup(child, node));
                else if (child.LocalName == "Resource")
                    node.Children.Add(ParseResource(child, node));
            }
            UpdateProgress();
            return node;
        }

        protected virtual ResourceNode ParseResource(XmlNode element, ResourceGroupNode parent)
        {
            var table = DocTakeoff.Resources;
            var entity = new ResourceEntity
            {
                Name = Attribute(element, table.Name.Name),
                Description = Attribute(element, table.Description.Name),
                RBS = Attribute(element, table.RBS.Name),
                CatalogId = GuidAttribute(element, table.CatalogId.Name)
            };
            var node = new ResourceNode { Entity = entity, Parent = parent };
            ParseVariables(element, node, table);
            UpdateProgress();
            return node;
        }

        protected virtual ObjectNode ParseObject(XmlNode element)
        {
            var table = DocTakeoff.Objects;
            var entity = new ObjectEntity
            {
                RowId = (long)DoubleAttribute(element, table.RowId.Name, -1),
                Parent = (long)DoubleAttribute(element, table.Parent.Name, -1),
                WBS = Attribute(element, table.WBS.Name)
            };
            string modelItemId = Attribute(element, table.ModelItemId.Name);
            // new Guid throws FormatException on malformed text, unlike GuidAttribute, which falls
            // back to Guid.Empty.
            if (modelItemId != null) entity.ModelItemId = new Guid(modelItemId);
            string viewpointId = Attribute(element, table.SavedViewpointId.Name);
            if (viewpointId != null) entity.SavedViewpointId = new Guid(viewpointId);
            string sheetId = Attribute(element, table.SheetId.Name);
            // long.Parse rejects fractional text such as "3.0", whereas the id attributes read
            // through DoubleAttribute accept it.
            if (sheetId != null) entity.SheetId = long.Parse(sheetId, CultureInfo.InvariantCulture);
            string status = Attribute(element, table.Status.Name);
            if (status != null) entity.Status = long.Parse(status, CultureInfo.InvariantCulture);
            var node = new ObjectNode { Entity = entity };
            ParseVariables(element, node, table);
            UpdateProgress();
            return node;
        }

        protected virtual ObjectStepNode ParseObjectStep(XmlNode element)
        {
            var table = DocTakeoff.ObjectSteps;
            var entity = new ObjectStepEntity
            {
                RowId = (long)DoubleAttribute(element, table.RowId.Name, -1),
                ObjectId = (long)DoubleAttribute(element, table.ObjectId.Name, -1),
                StepId = (long)DoubleAttribute(element, table.StepId.Name, -1)
            };
            var node = new ObjectStepNode { Entity = entity };
            ParseVariables(element, node, table);
            UpdateProgress();
            return node;
        }

        protected virtual ObjectResourceNode ParseObjectResource(XmlNode element)
        {
            var table = DocTakeoff.ObjectResources;
            var entity = new ObjectResourceEntity
            {
                RowId = (long)DoubleAttribute(element, table.RowId.Name, -1),
                ObjectStepId = (long)DoubleAttribute(element, table.ObjectStepId.Name, -1),
                StepResourceId = (long)DoubleAttribute(element, table.StepResourceId.Name, -1)
            };
            var node = new ObjectResourceNode { Entity = entity };
            ParseVariables(element, node, table);
            UpdateProgress();
            return node;
        }

        /// <summary>
        /// Reads the VariableCollection child into the node and into the entity's variables (the
        /// table's definitions, with the formula and units the file gives). A variable the table does
        /// not define makes the catalog item illegal.
        /// </summary>
        protected virtual void ParseVariables(XmlNode element, NodeBase node, TakeoffTable table)
        {
            // Fresh defaults are made per node, so a variable the file leaves out keeps its
            // default formula and units.
            var variables = table.CreateDefaultInputVariables();
            node.Entity.Variables = variables;
            XmlNode collection = FindFirstChild(element, "VariableCollection");
            if (collection == null)
                return;
            node.TakeoffVariableCollection = new TakeoffVariableCollectionNode();
            foreach (XmlNode child in Elements(collection))
            {
                if (child.LocalName != "Variable")
                    continue;
                var variableNode = new TakeoffVariableNode { VariableName = Attribute(child, "Name"), Properties = new Dictionary<string, string>() };
                // Every attribute except Name is kept, not only Formula and Units.
                foreach (XmlAttribute attribute in child.Attributes)
                {
                    if (attribute.Name != "Name")
                        variableNode.Properties[attribute.Name] = attribute.Value;
                }
                node.TakeoffVariableCollection.Variables.Add(variableNode);

                // A negative index means the table does not define the variable. The exception
                // aborts the whole parse, not just this node.
                int index = variables.Find(variableNode.VariableName);
                if (index < 0)
                    throw new CatalogItemContainsIllegalVariableException(variableNode.VariableName);
                var variable = variables.GetItem(index);
                string value;
                if (variableNode.Properties.TryGetValue(CatalogXMLExporter.Formula, out value))
                    variable.Formula = value;
                TakeoffUnits units;
                // A Units value that does not name a TakeoffUnits member is ignored, and the
                // default units stay. Enum.TryParse here is case-sensitive and also accepts
                // numeric text.
                if (variableNode.Properties.TryGetValue(CatalogXMLExporter.Units, out value) && Enum.TryParse(value, out units))
                    variable.Units = units;
            }
        }

        protected void UpdateProgress()
        {
            m_current_node_count++;
            // The zero check skips the division when the catalog has no descendant elements.
            if (ShowProgress != null && m_total_node_count > 0)
            {
                ShowProgress.Update((double)m_current_node_count / m_total_node_count);
                if (ShowProgress.IsCanceled)
                    throw new ActionCancelled(string.Empty);
            }
        }

        protected static DocumentTakeoff DocTakeoff
        {
            get { return Application.MainDocument.GetTakeoff(); }
        }

        protected static IEnumerable<XmlNode> Elements(XmlNode parent)
        {
            // Only elements are yielded. Text, whitespace and comment nodes are skipped.
            foreach (XmlNode child in parent.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                    yield return child;
            }
        }

        protected static XmlNode FindFirstChild(XmlNode parent, string name)
        {
            foreach (XmlNode child in Elements(parent))
            {
                if (child.LocalName == name)
                    return child;
            }
            return null;
        }

        protected static string Attribute(XmlNode element, string name)
        {
            XmlAttribute attribute = element.Attributes[name];
            // A missing attribute gives null. A present but empty one gives "".
            return attribute == null ? null : attribute.Value;
        }

        protected static Guid GuidAttribute(XmlNode element, string name)
        {
            string value = Attribute(element, name);
            Guid guid;
            // Missing or malformed text gives Guid.Empty rather than throwing.
            return value != null && Guid.TryParse(value, out guid) ? guid : Guid.Empty;
        }

        protected static double DoubleAttribute(XmlNode element, string name, double missing = 0)
        {
            string value = Attribute(element, name);
            // A missing attribute returns the default. Malformed text throws FormatException.
            return value == null ? missing : double.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
