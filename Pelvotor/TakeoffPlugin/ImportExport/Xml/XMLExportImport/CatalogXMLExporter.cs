/*
 * Writes a takeoff tree to an indented UTF-8 XML file. The file has a Takeoff root element in a
 * versioned schema namespace, which holds an optional Catalog element and then a configuration
 * hook that the base class leaves empty. TakeoffNodeToXML opens the writer into m_writer, and
 * every Serialize method writes through that shared field, so they work only while it is open. The
 * walk is depth first and dispatches on node type. For each node it writes the table columns as
 * attributes, then the variables, then the children. Each visited node advances a counter after
 * its children finish, and that counter over a precomputed node total drives progress reporting
 * and cancellation.
 */
using System;
using System.Text;
using System.Xml;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Common;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Model;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Utility;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.XMLExportImport
{

    /// <summary>
    /// Members are virtual so a subclass can change the schema version, add a configuration section
    /// or change how any node kind is written.
    /// </summary>
    public class CatalogXMLExporter : IXMLExporter
    {
        #region Public class
        /// <summary>
        /// Used by the writer settings below: one tab per nesting level and CRLF between elements.
        /// </summary>
        public const string ElementIndent   = "\t";
        public const string NewLine         = "\r\n";

        public const string Formula         = "Formula";
        public const string Units           = "Units";
        public const string W3SchemaURl     = "http://www.w3.org/2001/XMLSchema";
        /// <summary>
        /// The root namespace is built from this prefix, then the value of RetrieveSchemaVersion,
        /// then SchemaPostFix.
        /// </summary>
        public const string SchemaUrlPrefix = "http://download.autodesk.com/us/pelvotor/schemas/";
        public const string Version         = "nw-TakeoffCatalog-10.0";
        public const string SchemaPostFix   = ".xsd";
        #endregion


        #region IXMLExporter Members
        public virtual void TakeoffNodeToXML(TakeoffNode takeoff, string filename, Progress progress)
        {
            // Stored so UpdateProgress can report; a null progress turns off both reporting and
            // cancellation checks.
            ShowProgress = progress;

            var xmlWriterSettings = new XmlWriterSettings
            {
                Indent = true,
                NewLineChars = NewLine,
                IndentChars = ElementIndent,
                Encoding = Encoding.UTF8
            };

            // m_writer refers to this writer only inside the using block, and the file is closed
            // even when ActionCancelled is thrown partway through the walk.
            using (m_writer = XmlWriter.Create(filename, xmlWriterSettings))
            {
                SerializeTakeoffNode(takeoff);
            }
        }

        /// <summary>
        /// Requires m_writer to be open already. The order is fixed: the namespace attribute must
        /// follow the start element before any child content, then the catalog, then the
        /// configuration section.
        /// </summary>
        public virtual void SerializeTakeoffNode(TakeoffNode takeoff)
        {
            // Serialize top group element
            var schemaURL = SchemaUrlPrefix + RetrieveSchemaVersion() + SchemaPostFix;
            // For the base class the default namespace ends in the Version constant followed by
            // .xsd.
            m_writer.WriteStartElement("Takeoff", schemaURL);

            AddVersionToRootNode();

            SerializeCatalogFile(takeoff);

            SerializeConfigFile();

            // Close the root element
            m_writer.WriteEndElement();
        }

        protected virtual void AddVersionToRootNode()
        {
            var schemaURL = SchemaUrlPrefix + RetrieveSchemaVersion() + SchemaPostFix;
            // Declares the xs prefix for the W3C XML Schema namespace on the root; this must run
            // before any child element, because XmlWriter rejects attributes once content has
            // started.
            m_writer.WriteAttributeString("xmlns", "xs", null, W3SchemaURl);
        }

        protected virtual string RetrieveSchemaVersion()
        {
            // Overriding this changes the namespace written on the root element.
            return Version;
        }

        public virtual void SerializeConfigFile()
        {
            //Base writer does not serialize a configuration file
        }

        public virtual void SerializeCatalogFile(TakeoffNode takeoff)
        {
            // It is valid to export nothing
            // The catalog file will be empty
            if (takeoff.RootNodes.Count == 0)
            {
                // Returning here leaves the Takeoff root with no Catalog element and reports no
                // progress, since TotalNodeCount is not set on this path.
                return;
            }

            // The total is one for the takeoff itself plus every node below it. For example, one
            // ItemGroup holding two Items gives 1 + 3 = 4, and progress then reads 1/4 and 2/4 for
            // the items, 3/4 for the group and 4/4 after the Catalog closes.
            TotalNodeCount = CountTakeoffNodeNumber(takeoff);
            // Reset so that an exporter used again starts counting from zero.
            m_current_node_count = 0;

            // Begin catalog
            m_writer.WriteStartElement("Catalog");

            foreach (var node in takeoff.RootNodes)
            {
                // Root nodes of any other type write nothing and add no progress step, though
                // CountNodeBaseNumber still counted them and their subtrees.
                if (node is ItemGroupNode)
                    SerializeItemGroupNode(node as ItemGroupNode);
                else if (node is ItemNode)
                    SerializeItemNode(node as ItemNode);
                else if (node is ResourceGroupNode)
                    SerializeResourceGroupNode(node as ResourceGroupNode);
                else if (node is ResourceNode)
                    SerializeResourceNode(node as ResourceNode);
            }
            m_writer.WriteEndElement();

            // Update the progress when finish serialization
            IncrementAndUpdateProgress();
        }

        public virtual void SerializeItemGroupNode(ItemGroupNode itemGroup)
        {
            var itemGroupEntity = itemGroup.Entity as ItemGroupEntity;
            // The table supplies the column names used as attribute names, so the XML attribute
            // names come from the table schema rather than from literals.
            var takeoffTable = itemGroupEntity.GetTakeoffTable() as ItemGroupTable;

            m_writer.WriteStartElement("ItemGroup");
            // All attributes are written before SerializeTakeoffVariableCollection, because
            // XmlWriter cannot add attributes to an element once child content exists.
            // ToXMLAttributes leaves out null values.
            ToXMLAttributes(takeoffTable.Name.Name,     itemGroupEntity.Name);
            ToXMLAttributes(takeoffTable.Description.Name, itemGroupEntity.Description);
            ToXMLAttributes(takeoffTable.WBS.Name,      itemGroupEntity.WBS);
            ToXMLAttributes(takeoffTable.CatalogId.Name,itemGroupEntity.CatalogId.ToString());


            SerializeTakeoffVariableCollection(itemGroupEntity.Variables);

            foreach (var childNode in itemGroup.Children)
            {
                // Item groups nest only item groups and items; other child types are skipped.
                if (childNode is ItemGroupNode)
                    SerializeItemGroupNode(childNode as ItemGroupNode);
                else if (childNode is ItemNode)
                    SerializeItemNode(childNode as ItemNode);
            }
            m_writer.WriteEndElement();

            // Update the progress when finish serialization
            IncrementAndUpdateProgress();
        }

        public virtual void SerializeItemNode(ItemNode item)
        {
            var itemEntity = item.Entity as ItemEntity;
            var takeoffTable = itemEntity.GetTakeoffTable() as ItemTable;

            m_writer.WriteStartElement("Item");
            ToXMLAttributes(takeoffTable.Name.Name, itemEntity.Name);
            ToXMLAttributes(takeoffTable.Description.Name,  itemEntity.Description);
            ToXMLAttributes(takeoffTable.WBS.Name,          itemEntity.WBS);
            // Double columns go through DoubleToNeutralString, while color and catalog id use
            // their own ToString.
            ToXMLAttributes(takeoffTable.Transparency.Name, DoubleToNeutralString(itemEntity.Transparency));
            ToXMLAttributes(takeoffTable.Color.Name,        itemEntity.Color.ToString());
            ToXMLAttributes(takeoffTable.LineThickness.Name,DoubleToNeutralString(itemEntity.LineThickness));
            ToXMLAttributes(takeoffTable.CatalogId.Name,    itemEntity.CatalogId.ToString());

            SerializeTakeoffVariableCollection(itemEntity.Variables);

            foreach (var childNode in item.Children)
            {
                // Steps get full elements, and object children only advance progress.
                if (childNode is StepNode)
                    SerializeStepNode(childNode as StepNode);
                else if (childNode is ObjectNode)
                    SerializeObjectNode(childNode as ObjectNode);
            }
            m_writer.WriteEndElement();

            // Update the progress when finish serialization
            IncrementAndUpdateProgress();
        }

        /// <summary>
        /// Writes no element; the call only lets object nodes advance the counter that included
        /// them in the total.
        /// </summary>
        public virtual void SerializeObjectNode(ObjectNode objectNode)
        {
            // Update the progress when finish serialization
            IncrementAndUpdateProgress();
        }

        public virtual void SerializeStepNode(StepNode step)
        {
            var stepEntity = step.Entity as StepEntity;
            var takeoffTable = stepEntity.GetTakeoffTable() as StepTable;

            m_writer.WriteStartElement("Step");
            ToXMLAttributes(takeoffTable.Name.Name,            stepEntity.Name);
            ToXMLAttributes(takeoffTable.Description.Name,     stepEntity.Description);
            ToXMLAttributes(takeoffTable.CatalogId.Name,       stepEntity.CatalogId.ToString());

            SerializeTakeoffVariableCollection(stepEntity.Variables);

            foreach (var childNode in step.Children)
            {
                // StepResource children get elements, and ObjectStep children only advance
                // progress.
                if (childNode is StepResourceNode)
                    SerializeStepResourceNode(childNode as StepResourceNode);
                else if (childNode is ObjectStepNode)
                    SerializeObjectStepNode(childNode as ObjectStepNode);
            }
            m_writer.WriteEndElement();

            // Update the progress when finish serialization
            IncrementAndUpdateProgress();
        }

        public virtual void SerializeObjectStepNode(ObjectStepNode objectStepNode)
        {
            // Update the progress when finish serialization
            IncrementAndUpdateProgress();
        }

        public virtual void SerializeResourceGroupNode(ResourceGroupNode resourceGroup)
        {
            var resourceGroupEntity = resourceGroup.Entity as ResourceGroupEntity;
            var takeoffTable = resourceGroupEntity.GetTakeoffTable() as ResourceGroupTable;

            m_writer.WriteStartElement("ResourceGroup");
            ToXMLAttributes(takeoffTable.Name.Name, resourceGroupEntity.Name);
            ToXMLAttributes(takeoffTable.Description.Name,  resourceGroupEntity.Description);
            ToXMLAttributes(takeoffTable.RBS.Name,          resourceGroupEntity.RBS);
            ToXMLAttributes(takeoffTable.CatalogId.Name,    resourceGroupEntity.CatalogId.ToString());

            SerializeTakeoffVariableCollection(resourceGroupEntity.Variables);

            foreach (var childNode in resourceGroup.Children)
            {
                // Resource groups nest only resource groups and resources.
                if (childNode is ResourceGroupNode)
                    SerializeResourceGroupNode(childNode as ResourceGroupNode);
                else if (childNode is ResourceNode)
                    SerializeResourceNode(childNode as ResourceNode);
            }

            m_writer.WriteEndElement();

            // Update the progress when finish serialization
            IncrementAndUpdateProgress();
        }

        public virtual void SerializeResourceNode(ResourceNode resource)
        {
            var resourceEntity = resource.Entity as ResourceEntity;
            var takeoffTable = resourceEntity.GetTakeoffTable() as ResourceTable;

            m_writer.WriteStartElement("Resource");
            ToXMLAttributes(takeoffTable.Name.Name,     resourceEntity.Name);
            ToXMLAttributes(takeoffTable.Description.Name,  resourceEntity.Description);
            ToXMLAttributes(takeoffTable.RBS.Name,          resourceEntity.RBS);
            ToXMLAttributes(takeoffTable.CatalogId.Name,    resourceEntity.CatalogId.ToString());

            SerializeTakeoffVariableCollection(resourceEntity.Variables);

            foreach (var childNode in resource.Children)
            {
            }
            m_writer.WriteEndElement();

            // Update the progress when finish serialization
            IncrementAndUpdateProgress();
        }

        public virtual void SerializeStepResourceNode(StepResourceNode stepResource)
        {
            var stepResourceEntity = stepResource.Entity as StepResourceEntity;
            var takeoffTable = stepResourceEntity.GetTakeoffTable() as StepResourceTable;

            m_writer.WriteStartElement("StepResource");
            ToXMLAttributes(takeoffTable.Description.Name,      stepResourceEntity.Description);
            ToXMLAttributes(takeoffTable.CatalogId.Name,        stepResourceEntity.CatalogId.ToString());
            // Writes the entity's ResourceCatalogId under a fixed attribute name instead of a
            // table column name.
            ToXMLAttributes("ResourceCatalogId", stepResourceEntity.ResourceCatalogId.ToString());

            SerializeTakeoffVariableCollection(stepResourceEntity.Variables);

            foreach (var childNode in stepResource.Children)
            {
                if (childNode is ObjectResourceNode)
                    SerializeObjectResourceNode(childNode as ObjectResourceNode);
            }
            m_writer.WriteEndElement();

            // Update the progress when finish serialization
            IncrementAndUpdateProgress();
        }

        public virtual void SerializeObjectResourceNode(ObjectResourceNode objectResourceNode)
        {
            // Update the progress when finish serialization
            IncrementAndUpdateProgress();
        }

        /// <summary>
        /// Works in two passes. The first stops at the first exportable variable, so an element
        /// whose variables are all fixed or unset gets no empty VariableCollection. The second
        /// passes every variable on, and SerializeTakeoffVariable filters out the unexportable ones
        /// again.
        /// </summary>
        public virtual void SerializeTakeoffVariableCollection(TakeoffVariableCollection collection)
        {
            bool isAnyVariableValid = false;
            foreach (TakeoffVariable variable in collection)
            {
                if (IsTakeoffVariableHaveValidValue(variable))
                {
                    isAnyVariableValid = true;
                    break;
                }
            }
            // If no variable have valid value then don't call m_writer.WriteStartElement("VariableCollection").
            if (isAnyVariableValid)
            {
                m_writer.WriteStartElement("VariableCollection");
                foreach (TakeoffVariable variable in collection)
                {
                    SerializeTakeoffVariable(variable);
                }
                m_writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Only Input and Private variables qualify. For those, the result is true when a non-fixed
        /// formula is set or non-fixed units are set. For example, an Input variable with a fixed
        /// formula and null units returns false, and every other purpose returns false.
        /// </summary>
        public virtual bool IsTakeoffVariableHaveValidValue(TakeoffVariable variable)
        {
            TakeoffVariableDefinition definition = variable.Definition;
            if ((definition.Purpose == Purpose.Input) ||
                (definition.Purpose == Purpose.Private))
            {
                if (!definition.HasFixedFormula && !variable.IsFormulaNull)
                {
                    return true;
                }

                if (!definition.HasFixedUnits && !variable.IsUnitsNull)
                {
                    return true;
                }
            }
            return false;
        }

        public virtual void SerializeTakeoffVariable(TakeoffVariable variable)
        {
            bool isVariableValid = IsTakeoffVariableHaveValidValue(variable);
            // Export the variable only if it has valid value.
            if (isVariableValid)
            {
                TakeoffVariableDefinition definition = variable.Definition;

                m_writer.WriteStartElement("Variable");
                // Every exported variable carries its definition name, even if only one of Formula
                // or Units follows.
                ToXMLAttributes("Name", definition.Name);

                //Only export if variable is not fixed and have value associate
                if (!definition.HasFixedFormula && !variable.IsFormulaNull)
                {
                    // Each field repeats its own check from IsTakeoffVariableHaveValidValue, so a
                    // variable with a set formula but fixed units is written with only Name and
                    // Formula.
                    ToXMLAttributes(Formula, variable.Formula);
                }

                if (!definition.HasFixedUnits && !variable.IsUnitsNull)
                {
                    ToXMLAttributes(Units, variable.Units.ToString());
                }

                m_writer.WriteEndElement();
            }
        }
        #endregion

        #region Public Static Method

        public static string DoubleToNeutralString(double number)
        {
            // Used for the Transparency and LineThickness attributes of items.
            return DatabaseUtility.DoubleToNeutralString(number);
        }
        #endregion

        #region Protected Class Instances
        protected void ToXMLAttributes(string attribute, string value)
        {
            // Null means the attribute is left out entirely; an empty string is still written as
            // an empty attribute.
            if (value == null)
                return;
            m_writer.WriteAttributeString(attribute, value);
        }

        protected void IncrementAndUpdateProgress()
        {
            // Called after a node's children are done, so a parent is counted only once its whole
            // subtree has been written.
            m_current_node_count++;
            UpdateProgress();
        }

        protected void UpdateProgress()
        {
            if(ShowProgress != null)
            {
                // Reports a fraction of the total; with a total of 4 and a count of 3 this reports
                // 0.75.
                ShowProgress.Update((float)m_current_node_count / (float)TotalNodeCount);
                if (ShowProgress.IsCanceled)
                {
                    // Checked after every update, so a cancellation stops the walk inside
                    // whichever Serialize method is running and propagates out of TakeoffNodeToXML
                    // after the writer is disposed.
                    throw new ActionCancelled(string.Empty);
                }
            }
        }

        // Recursively count the total number of takeoff nodes
        private int CountTakeoffNodeNumber(TakeoffNode node)
        {
            // Starts at one for the takeoff itself, matching the final increment after the Catalog
            // element closes.
            int totoalCount = 1;
            foreach (var rootNode in node.RootNodes)
            {
                totoalCount += CountNodeBaseNumber(rootNode);
            }

            return totoalCount;
        }

        private int CountNodeBaseNumber(NodeBase node)
        {
            // One for this node plus all of its descendants; a leaf counts as 1.
            int totoalCount = 1;
            foreach (var rootNode in node.Children)
            {
                totoalCount += CountNodeBaseNumber(rootNode);
            }

            return totoalCount;
        }
        #endregion

        #region Protected Data
        /// <summary>
        /// Shared by all Serialize methods; TakeoffNodeToXML sets it for the length of its using
        /// block.
        /// </summary>
        protected XmlWriter m_writer;
        /// <summary>
        /// Incremented by IncrementAndUpdateProgress and reset at the start of each catalog.
        /// </summary>
        protected int m_current_node_count;
        protected Progress ShowProgress { get; private set; }
        /// <summary>
        /// Set in SerializeCatalogFile before any increment, so the division in UpdateProgress uses
        /// the size of the current tree.
        /// </summary>
        protected int TotalNodeCount { get; set; }
        #endregion
    }
}
