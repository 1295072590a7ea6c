/*
 * Defines the options-editor controls for special kinds of option and registers them with a
 * ControlFactory under string keys. Each control wraps a widget, reads its shown value from its
 * Option in Refresh, and sends user edits back either through ChangeManager or through its base
 * class's Commit. ColorControl keeps a color as three float sub-options of a set. The unit
 * controls convert between stored and shown integers by a fixed scale. TextAlign mirrors a nested
 * option set as a tree.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Events;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Gui.WinformsWrappers;
using Drawing = System.Drawing;
using System.Windows.Forms;
using IOPath = System.IO.Path;

namespace Autodesk.Pelvotor.Gui.Common.OptionsEditor
{
	using PelvoTor.clr;
	public class CustomControls
	{
		/// <summary>
		/// Binds each option-kind string to the control class that edits it. Only "tree" is
		/// registered with eTOP_LEVEL; every other key is registered with eWITHIN_PANE.
		/// </summary>
		public static void Register( ControlFactory factory )
		{
            CustomControlGenerator.CtrlGenT<ColorControl>.AddControl( factory, "color", ControlFactory.eLevel.eWITHIN_PANE );
            CustomControlGenerator.CtrlGenT<TextAlign>.AddControl( factory, "tree", ControlFactory.eLevel.eTOP_LEVEL );
            CustomControlGenerator.CtrlGenT<FileControl>.AddControl( factory, "filename", ControlFactory.eLevel.eWITHIN_PANE );
            CustomControlGenerator.CtrlGenT<SaveFileControl>.AddControl( factory, "savefilename", ControlFactory.eLevel.eWITHIN_PANE );
			CustomControlGenerator.CtrlGenT<FolderControl>.AddControl( factory, "dirname", ControlFactory.eLevel.eWITHIN_PANE );
			CustomControlGenerator.CtrlGenT<MultiFolderControl>.AddControl(factory, "dirlist", ControlFactory.eLevel.eWITHIN_PANE);
			CustomControlGenerator.CtrlGenT<FontControl>.AddControl( factory, "font", ControlFactory.eLevel.eWITHIN_PANE );
			CustomControlGenerator.CtrlGenT<PercentageControl>.AddControl( factory, "factor", ControlFactory.eLevel.eWITHIN_PANE );
			CustomControlGenerator.CtrlGenT<KilobyteControl>.AddControl( factory, "kilobytes", ControlFactory.eLevel.eWITHIN_PANE );
			// "megabytes" scales the stored value by 1024 * 1024, while "megabytes_in_megs" uses a
			// scale of 1, so that option already holds megabytes.
			CustomControlGenerator.CtrlGenT<MegabyteControl>.AddControl( factory, "megabytes", ControlFactory.eLevel.eWITHIN_PANE );
			CustomControlGenerator.CtrlGenT<MegabyteSpinnerControlInMegs>.AddControl( factory, "megabytes_spinner", ControlFactory.eLevel.eWITHIN_PANE );
			CustomControlGenerator.CtrlGenT<MegabyteControlInMegs>.AddControl( factory, "megabytes_in_megs", ControlFactory.eLevel.eWITHIN_PANE );
            CustomControlGenerator.CtrlGenT<KeyControl>.AddControl(factory, "key", ControlFactory.eLevel.eWITHIN_PANE);
			CustomControlGenerator.CtrlGenT<Point3dControl>.AddControl( factory, "point3d", ControlFactory.eLevel.eWITHIN_PANE );
            CustomControlGenerator.CtrlGenT<FloatSecondsControl>.AddControl(factory, "seconds", ControlFactory.eLevel.eWITHIN_PANE);
			CustomControlGenerator.CtrlGenT<IntMinutesControl>.AddControl( factory, "int_minutes", ControlFactory.eLevel.eWITHIN_PANE );
			CustomControlGenerator.CtrlGenT<IntMinutesSpinnerControl>.AddControl( factory, "minutes_spinner", ControlFactory.eLevel.eWITHIN_PANE );
            CustomControlGenerator.CtrlGenT<HorizontalSetPanel>.AddControl(factory, "horizontal_set", ControlFactory.eLevel.eWITHIN_PANE);
			CustomControlGenerator.CtrlGenT<LabeledSliderControl>.AddControl( factory, "labeled_slider", ControlFactory.eLevel.eWITHIN_PANE );
		}

		/// <summary>
		/// Edits a color option stored as a set whose float members red, green and blue are
		/// expected in the range 0 to 1, and shows it on a color button.
		/// </summary>
		public class ColorControl : ControlHandleT<LogColorButton>
		{
			public ColorControl(Option opt, CreateSettings settings)
				: base(opt, settings)
			{
				MyControl.SelectedColorChanged += MyControl_SelectedColorChanged;
			}

			public override void Refresh(CreateSettings settings, RefreshState stateSettings)
			{
				LcUOptionSet optSet = Option.GetAsSet(settings.Lock);
				double red = optSet.GetFloat( Red );
				double green = optSet.GetFloat( Green );
				double blue = optSet.GetFloat( Blue );

				// Each channel is scaled to 0..255 and truncated, e.g. 0.5 gives (int)127.5 = 127;
				// channels outside 0..1 would give FromArgb an argument outside the byte range,
				// which it rejects.
				Drawing.Color color = Drawing.Color.FromArgb( (int)(red * byte.MaxValue), (int)(green * byte.MaxValue), (int)(blue * byte.MaxValue) );
				MyControl.SelectedColor = color;

				// The enabled state is only written when the caller supplies a RefreshState, and
				// the button is enabled unless the option reports itself disabled.
				if( stateSettings != null )
				{
					bool grayed = false;
					using( VariantData var = new VariantData() )
					{
						grayed = Option.IsDisabled;
					}
					grayed &= Option.IsDisabled;
					stateSettings.Enabled = !grayed;
				}
			}

			public override bool ShouldStretch()
			{
				return false;
			}

			/// <summary>
			/// Writes all three channels back as one set under the option lock, so the option
			/// changes in a single submission. Channels are divided by 255, so a button value of
			/// 127 is stored as about 0.498.
			/// </summary>
			void MyControl_SelectedColorChanged(object sender, ColorChangeArgs e)
			{
				using( new LcUOptionLock() )
				{
					var color = e.Color;

					VariantData data = new VariantData();
                    LcUExOptionSet red_green_blue = new LcUExOptionSet();
                    red_green_blue.DefineFloat(Red, color.R / (double)byte.MaxValue);
                    red_green_blue.DefineFloat(Green, color.G / (double)byte.MaxValue);
                    red_green_blue.DefineFloat(Blue, color.B / (double)byte.MaxValue);
                    ChangeManager.SubmitSet(Option, red_green_blue);
                    // The set is disposed only after SubmitSet has used it.
                    red_green_blue.Dispose();
				}
			}

			public const string Red = "red";
			public const string Green = "green";
			public const string Blue = "blue";
		}

		/// <summary>
		/// Shows an integer option in a larger unit: the stored value is divided by m_scale for
		/// display, a typed value is multiplied by m_scale on commit, and the label gets the unit
		/// name appended.
		/// </summary>
		public class IntScalarControl : IntControl
		{
			public IntScalarControl( Option data, CreateSettings settings, int scale, string label )
				: base( data, settings )
			{
				m_scale = scale;
				m_label = label;
			}

			protected override int GetDisplayValue( CreateSettings settings, RefreshState stateSettings )
			{
				int value = base.GetDisplayValue( settings, stateSettings );
				// Integer division drops the remainder, e.g. 1572864 with a scale of 1048576 shows
				// as 1, and 1500 with a scale of 1024 also shows as 1.
				value /= m_scale;

				if( stateSettings != null )
				{
					string unitSuffix = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe( "RoamerGUI_UnitSuffix" );
					// The label becomes the option's user name, a space, then the resource format
					// string filled with the unit name.
					stateSettings.Label = Option.GetUserName( settings.Lock ) + " " + string.Format( unitSuffix, m_label );
				}

				return value;
			}

			/// <summary>
			/// Returns false without calling base.Commit when the text is not an integer or does
			/// not fit an int, such as "abc" or "99999999999".
			/// </summary>
			protected override bool Commit( string text )
			{
				int val = 0;
				try
				{
					val = int.Parse( text );
				}
				catch( FormatException )
				{
					return false;
				}
				catch( OverflowException )
				{
					return false;
				}

				// This multiply is checked, so a typed value that would exceed int range, e.g. 4096
				// megabytes times 1048576, is refused rather than stored.
				try
				{
					val = checked( val * m_scale );
				}
				catch( OverflowException )
				{
					return false;
				}
				// The scaled value goes through the base class as text, e.g. 5 typed into a
				// kilobyte control commits 5120.
				return base.Commit( val.ToString() );
			}
			/// <summary>
			/// Unit name inserted into the label; m_scale is the factor between the stored and the
			/// shown value and must not be zero, since GetDisplayValue divides by it.
			/// </summary>
			private string m_label;
			private int m_scale;
		}

        public class FloatSecondsControl : FloatControl
        {
            public FloatSecondsControl(Option data, CreateSettings settings)
                : base(data, settings)
            {
            }

            public override void Refresh(CreateSettings settings, RefreshState stateSettings)
            {
                // The base refresh runs first, so the label set below replaces whatever label the
                // base wrote, giving e.g. "Timeout (Seconds)".
                base.Refresh(settings, stateSettings);
                if (stateSettings != null)
                {
                    string labelSeconds = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe( "GenericGUI_Seconds" );
                    stateSettings.Label = string.Format( "{0} ({1})", Option.GetUserName( settings.Lock ), labelSeconds );
                }
            }
        }

		public class IntMinutesControl : IntControl
		{
			public IntMinutesControl( Option data, CreateSettings settings )
				: base( data, settings )
			{
			}

			public override void Refresh( CreateSettings settings, RefreshState stateSettings )
			{
				// Same order as in FloatSecondsControl: the base fills the value, then the label
				// gains the localized minutes unit in parentheses.
				base.Refresh( settings, stateSettings );
				if( stateSettings != null )
				{
					string labelMinutes = Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe( "GenericGUI_Minutes" );
					stateSettings.Label = string.Format( "{0} ({1})", Option.GetUserName( settings.Lock ), labelMinutes );
				}
			}
		}

		public class KilobyteControl : IntScalarControl
		{
			public KilobyteControl( Option data, CreateSettings settings )
				: base( data, settings, 1024, Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe( "RoamerGui_Kilobytes" ) )
			{
			}
		}

		public class MegabyteControl : IntScalarControl
		{
			public MegabyteControl( Option data, CreateSettings settings )
				: base( data, settings, 1024 * 1024, Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe( "RoamerGui_Megabytes" ) )
			{
			}
		}

		public class MegabyteControlInMegs : IntScalarControl
		{
			public MegabyteControlInMegs( Option data, CreateSettings settings )
				: base( data, settings, 1, Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe( "RoamerGui_Megabytes" ) )
			{
			}
		}

		/// <summary>
		/// The spinner controls receive only a unit label and no scale, so they show the stored
		/// value unchanged.
		/// </summary>
		public class MegabyteSpinnerControlInMegs : SpinnerIntControl
		{
			public MegabyteSpinnerControlInMegs( Option data, CreateSettings settings )
				: base( data, settings, Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe( "RoamerGui_Megabytes" ) )
			{
			}
		}

		public class IntMinutesSpinnerControl : SpinnerIntControl
		{
			public IntMinutesSpinnerControl( Option data, CreateSettings settings )
				: base( data, settings, Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe( "GenericGUI_Minutes" ) )
			{
			}
		}

		/// <summary>
		/// Shows the names in a nested option set as a tree; nothing in this class writes back to
		/// the option.
		/// </summary>
		public class TextAlign : ControlHandleT<LogTreeControl>
		{
			public TextAlign( Option opt, CreateSettings settings )
				: base( opt, settings )
			{
			}

			public override void Refresh( CreateSettings settings, RefreshState stateSettings )
			{
				// The tree is cleared first so that repeated refreshes do not append duplicate
				// nodes.
				MyControl.Clear();

				var optSet = Option.GetAsSet( settings.Lock );
				RecurseAddNodes( optSet, null );
			}

			/// <summary>
			/// A null node means the new nodes go at the root of the tree; otherwise they become
			/// children of node, so the depth of the tree follows the nesting of the sets.
			/// </summary>
			void RecurseAddNodes( LcUOptionSet set, ITreeNode node )
			{
				int numSuboptions = set.GetNumOptions();
				for( int s = 0; s != numSuboptions; ++s )
				{
					string name = set.GetName( s );

					NWTreeNode newNode = new NWTreeNode( name );
					if( node == null )
						MyControl.AddNode( newNode );
					else
						node.ChildNodes.AddNode( newNode );

					var subopt = set.GetSubOptions( s );
					// Entries without sub-options end the recursion, and a set with zero options
					// adds nothing.
					if( subopt != null )
						RecurseAddNodes( subopt, newNode );
				}
			}
		}
	}
}
