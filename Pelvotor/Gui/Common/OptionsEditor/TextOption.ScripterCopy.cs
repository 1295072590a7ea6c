/*
 * Edits a string option in a text box. Refresh copies the option's display string into the box.
 * CommitSelection parses the box text back and writes it only when it differs from the stored
 * value. Both paths throw when the stored data is not of string type.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Logic;
using System;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
    public class TextOption : OptionDataHandle<LogTextBox>, IFocusedControl
    {
        public TextOption(Option data, CreateSettings settings) : base(data, settings)
        {
            MakeFocusable(this);
        }

        public override void Refresh(CreateSettings settings, RefreshState stateSettings)
        {
            // Reads through the caller's lock and refresh state, so the text matches the state
            // being refreshed.
            VariantData data = Option.GetAsData(settings.Lock, stateSettings);

            string value;
            if (data.DataType == VariantDataType.String)
            {
                value = data.ToDisplayString();
            }
            else
            {
                LcUOptionSet container = Option.GetParentSet(settings.Lock);
                // The message names the option, the parent set's type, the option index and its
                // class.
                throw new Exception(Option.GetFullyQualifiedName(settings.Lock) + ": unrecognised string type in " + container.GetType().Name + " option #" + Option.Index + " (class " + Option.GetClassName(settings.Lock) + ")");
            }

            MyControl.Text = value;
        }

        public bool CommitSelection()
        {
            string textString = MyControl.Text;

            // Opens its own lock, because committing is not tied to a refresh's settings.
            using (LcUOptionLock olock = new LcUOptionLock())
            {
                VariantData oldData = Option.GetAsData(olock);
                VariantData newData;

                if (oldData.DataType == VariantDataType.String)
                {
                    newData = VariantData.FromDisplayString(textString);
                }
                else
                {
                    throw new Exception(Option.GetFullyQualifiedName(olock) + ": unrecognised string type");
                }

                // An unchanged value returns success without writing, so no change is recorded and
                // the invalid flag stays as it was.
                if (newData.Equals(oldData)) { return true; }

                bool result = SetData(newData);
                // Marks the control invalid when SetData fails, and valid again when it succeeds.
                ChangeManager.SetIsInvalid(this, !result);
                return result;
            }
        }
    }
}
