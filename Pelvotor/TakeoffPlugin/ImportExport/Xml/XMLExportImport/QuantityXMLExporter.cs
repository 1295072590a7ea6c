/*
 * Writes takeoff quantity data as XML. Each object, object-step and object-resource row becomes
 * one element with its ids as attributes, followed by child Variable elements from
 * SerializeTakeoffVariableCollection, and each written row advances progress once. Variables are
 * filtered by IsTakeoffVariableHaveValidValue, whose branch conditions mirror those in
 * SerializeTakeoffVariable, so a Variable element is opened only when at least one attribute
 * besides Name will follow. The version string returned here marks the output as a quantity file.
 */
using System;
using System.Xml;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Node;
using Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.Model;

namespace Autodesk.Pelvotor.TakeoffPlugin.ImportExport.Xml.XMLExportImport
{
    public class QuantityXMLExporter : CatalogXMLExporter
    {
        // Attributes:
        public const string Value = "Value";
        /// <summary>
        /// Attribute names for the pre-conversion value and units of Output variables; the units
        /// attribute text is OriginalUnits, plural.
        /// </summary>
        public const string OriginalValue = "OriginalValue";
        public const string OriginalUnit = "OriginalUnits";
        public const string Error = "Error";
        /// <summary>
        /// Matches the quantity version string that XMLFilePaser.ValidateVersion and
        /// GetCatalogParser accept.
        /// </summary>
        public const string Version = "nw-TakeoffQuantity-10.0";

        protected override string RetrieveSchemaVersion()
        {
            return Version;
        }

        public override void SerializeObjectNode(ObjectNode objectNode)
        {
            // The casts assume the node wraps an ObjectEntity whose table is an ObjectTable; any
            // other entity makes takeoffObject null, and the next member access throws.
            var takeoffObject = objectNode.Entity as ObjectEntity;
            var table = takeoffObject.GetTakeoffTable() as ObjectTable;
            m_writer.WriteStartElement("Object");
            ToXMLAttributes(table.RowId.Name, takeoffObject.RowId.ToString());
            ToXMLAttributes(table.Parent.Name, takeoffObject.Parent.ToString());
            ToXMLAttributes(table.WBS.Name, takeoffObject.WBS);
            // These ids are written only when present and not Guid.Empty, so an unset model item
            // or viewpoint leaves the attribute out; SheetId and Status below are checked only for
            // presence.
            if (takeoffObject.ModelItemId.HasValue &&
                !takeoffObject.ModelItemId.Equals(Guid.Empty))
            {
                ToXMLAttributes(table.ModelItemId.Name, takeoffObject.ModelItemId.ToString());
            }
            if (takeoffObject.SavedViewpointId.HasValue &&
                !takeoffObject.SavedViewpointId.Equals(Guid.Empty))
            {
                ToXMLAttributes(table.SavedViewpointId.Name, takeoffObject.SavedViewpointId.ToString());
            }
            if (takeoffObject.SheetId.HasValue)
            {
                ToXMLAttributes(table.SheetId.Name, takeoffObject.SheetId.ToString());
            }
            if (takeoffObject.Status.HasValue)
            {
                ToXMLAttributes(table.Status.Name, takeoffObject.Status.ToString());
            }

            // Variables are nested inside the Object element, so this must run before
            // WriteEndElement closes it.
            SerializeTakeoffVariableCollection(takeoffObject.Variables);

            m_writer.WriteEndElement();

            IncrementAndUpdateProgress();
        }

        public override void SerializeObjectStepNode(ObjectStepNode objectStepNode)
        {
            var takeoffObject = objectStepNode.Entity as ObjectStepEntity;
            var table = takeoffObject.GetTakeoffTable() as ObjectStepTable;
            m_writer.WriteStartElement("ObjectStep");
            // ObjectId and StepId tie this row to its Object row and its step row by row id.
            ToXMLAttributes(table.RowId.Name, takeoffObject.RowId.ToString());
            ToXMLAttributes(table.ObjectId.Name, takeoffObject.ObjectId.ToString());
            ToXMLAttributes(table.StepId.Name, takeoffObject.StepId.ToString());

            SerializeTakeoffVariableCollection(takeoffObject.Variables);

            m_writer.WriteEndElement();

            IncrementAndUpdateProgress();
        }

        public override void SerializeObjectResourceNode(ObjectResourceNode objectResourceNode)
        {
            var takeoffObject = objectResourceNode.Entity as ObjectResourceEntity;
            var table = takeoffObject.GetTakeoffTable() as ObjectResourceTable;
            m_writer.WriteStartElement("ObjectResource");
            ToXMLAttributes(table.RowId.Name, takeoffObject.RowId.ToString());
            // References an ObjectStep row and a StepResource row rather than the Object directly.
            ToXMLAttributes(table.ObjectStepId.Name, takeoffObject.ObjectStepId.ToString());
            ToXMLAttributes(table.StepResourceId.Name, takeoffObject.StepResourceId.ToString());

            SerializeTakeoffVariableCollection(takeoffObject.Variables);

            m_writer.WriteEndElement();

            IncrementAndUpdateProgress();
        }

        /// <summary>
        /// Returns true when SerializeTakeoffVariable would write at least one attribute after
        /// Name. Input and Constant variables qualify through a non-fixed Double or Int32 value, a
        /// non-fixed formula, or non-fixed units. Output variables qualify through a non-fixed
        /// value or original value that is a display string or Double, or through non-fixed units
        /// or original units. Any other purpose returns false.
        /// </summary>
        public override bool IsTakeoffVariableHaveValidValue(TakeoffVariable variable)
        {
            var definition = variable.Definition;

            if (definition.Purpose == Purpose.Input || definition.Purpose == Purpose.Constant)
            {
                // A value of None counts as absent, and other value kinds such as display strings
                // do not qualify an Input variable.
                if (!definition.HasFixedValue && variable.Value != VariantData.FromNone())
                {
                    if (variable.Value.IsDouble)
                    {
                        return true;
                    }

                    if (variable.Value.IsInt32)
                    {
                        return true;
                    }
                }
                if (!definition.HasFixedFormula && !variable.IsFormulaNull)
                {
                    return true;
                }
                if (!definition.HasFixedUnits && !variable.IsUnitsNull)
                {
                    return true;
                }

            }
            else if (definition.Purpose == Purpose.Output)
            {
                if (!definition.HasFixedValue)
                {
                    if (variable.Value != VariantData.FromNone())
                    {
                        if (variable.Value.IsDisplayString)
                        {
                            return true;
                        }

                        if (variable.Value.IsDouble)
                        {
                            return true;
                        }
                    }
                    // Computed even when the current value is None, so an Output variable that has
                    // only an original value still qualifies.
                    VariantData originalValue = variable.CalculateOriginalValue();
                    if (originalValue != VariantData.FromNone())
                    {
                        if (originalValue.IsDisplayString)
                        {
                            return true;
                        }

                        if (originalValue.IsDouble)
                        {
                            return true;
                        }
                    }

                }
                if (!definition.HasFixedUnits)
                {
                    if (!variable.IsUnitsNull)
                    {
                        return true;
                    }
                    if (!variable.IsOriginalUnitsNull)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override void SerializeTakeoffVariable(TakeoffVariable variable)
        {
            // Keep the conditions in both methods identical. If this returns true but the branches
            // below write nothing, an element holding only Name is emitted. If the branches would
            // write but this returns false, the variable is dropped.
            bool shouldHasValue = IsTakeoffVariableHaveValidValue(variable);

            if (shouldHasValue)
            {
                var definition = variable.Definition;

                m_writer.WriteStartElement("Variable");
                ToXMLAttributes("Name", definition.Name);

                if (definition.Purpose == Purpose.Input || definition.Purpose == Purpose.Constant)
                {
                    if (!definition.HasFixedValue && variable.Value != VariantData.FromNone())
                    {
                        if (variable.Value.IsDouble)
                        {
                            // Double values are written through DoubleToNeutralString, the same
                            // conversion used for Output values and original values below.
                            ToXMLAttributes(Value, DoubleToNeutralString(variable.ValueToDouble()));
                        }
                        else if (variable.Value.IsInt32)
                        {
                            ToXMLAttributes(Value, Error);
                        }
                    }
                    if (!definition.HasFixedFormula && !variable.IsFormulaNull)
                    {
                        ToXMLAttributes(Formula, variable.Formula);
                    }
                    if (!definition.HasFixedUnits && !variable.IsUnitsNull)
                    {
                        ToXMLAttributes(Units, variable.Units.ToString());
                    }

                }
                else if (definition.Purpose == Purpose.Output)
                {
                    if (!definition.HasFixedValue)
                    {
                        if (variable.Value != VariantData.FromNone())
                        {
                            // Display strings are checked first, so a value that reports both
                            // kinds is written as text.
                            if (variable.Value.IsDisplayString)
                            {
                                ToXMLAttributes(Value, variable.ValueToDisplayString());
                            }
                            else if (variable.Value.IsDouble)
                            {
                                ToXMLAttributes(Value, DoubleToNeutralString(variable.ValueToDouble()));
                            }
                        }
                        // OriginalValue sits beside Value, so the output carries both the current
                        // value and what CalculateOriginalValue returns; either can be written
                        // without the other.
                        VariantData originalValue = variable.CalculateOriginalValue();
                        if (originalValue != VariantData.FromNone())
                        {
                            if (originalValue.IsDisplayString)
                            {
                                ToXMLAttributes(OriginalValue, originalValue.ToDisplayString());
                            }

                            else if (originalValue.IsDouble)
                            {
                                ToXMLAttributes(OriginalValue, DoubleToNeutralString(originalValue.ToDouble()));
                            }
                        }
                    }
                    // Units and OriginalUnits are independent: each is written when set, and both
                    // only when HasFixedUnits is false.
                    if (!definition.HasFixedUnits)
                    {
                        if (!variable.IsUnitsNull)
                        {
                            ToXMLAttributes(Units, variable.Units.ToString());
                        }
                        if (!variable.IsOriginalUnitsNull)
                        {
                            ToXMLAttributes(OriginalUnit, variable.OriginalUnits.ToString());
                        }
                    }
                }

                // Closes the Variable element opened above; nothing at all is written when
                // shouldHasValue is false.
                m_writer.WriteEndElement();

            }
        }
    }
}
