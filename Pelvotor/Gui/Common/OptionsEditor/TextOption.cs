/*
 * Binds a text box to a display-string option. Refresh shows the stored value and throws for any
 * other data type. CommitSelection writes the typed text back under its own lock, skipping
 * unchanged values and marking the handle invalid when the write is rejected.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Logic;
namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
	using PelvoTor.clr;
	public class TextOption : OptionDataHandle<LogTextBox>, IFocusedControl
	{
		public TextOption(Option data, CreateSettings settings) : base(data, settings)
		{
			MakeFocusable(this);
		}

		public override void Refresh(CreateSettings settings, RefreshState stateSettings)
		{
			VariantData vd = Option.GetAsData(settings.Lock, stateSettings);
			VariantDataType type = vd.DataType;
			string value;

			// Only display strings are supported; any other data type throws with the option's
			// name, index and class to identify it.
			switch (type)
			{
				case VariantDataType.DisplayString:
					value = vd.ToDisplayString();
					break;
				default:
					LcUOptionSet parent = Option.GetParentSet(settings.Lock);
					string error = Option.GetFullyQualifiedName(settings.Lock) + ": unrecognised string type in " + parent.GetType().Name +
						" option #" + Option.Index + " (class " + Option.GetClassName(settings.Lock) + ")";
					throw new System.Exception(error);
			}
			// Each refresh overwrites any uncommitted text in the box with the stored value.
			MyControl.Text = value;
		}

		#region IFocusedControl Members

		public bool CommitSelection()
		{
			string new_val = MyControl.Text;
			using (LcUOptionLock lockObj = new LcUOptionLock())
			{
				// The stored value is read first so its data type decides how the text is wrapped,
				// and it is the baseline for the unchanged check.
				VariantData old_val = Option.GetAsData(lockObj);
				VariantData vd;

				VariantDataType type = old_val.DataType;
				switch (type)
				{
					case VariantDataType.DisplayString:
						vd = VariantData.FromDisplayString(new_val);
						break;
					default:
						throw new System.Exception(Option.GetFullyQualifiedName(lockObj) + ": unrecognised string type");
				}
				// An unchanged value counts as a valid commit and sends nothing to the change
				// manager.
				if (vd.Equals(old_val))
				{
					return true;
				}
				bool isChanged = SetData(vd);
				// A rejected write marks the handle invalid, so a set panel skips refreshing it
				// and the typed text stays visible.
				ChangeManager.SetIsInvalid(this, !isChanged);
				return isChanged;
			}
		}

		#endregion
	}
}
