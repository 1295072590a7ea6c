namespace PelvoTor.Gui.Physical
{
	public class PhysGroupBox : PelvoTor.Gui.Physical.PhysLabeledControl
	{
		#region Methods

		/// <summary>
		/// Initialise the control from the specified logical control
		/// </summary>
		/// <param name="logic"></param>
		public override void Init(PelvoTor.Gui.Interface.ILogicalControl logic)
		{
			// The base initialisation runs first so that baseControl exists before the contents
			// are parented onto it.
			base.Init(logic);

			PelvoTor.Gui.Logic.LogGroupBox ctl_logic = logic as PelvoTor.Gui.Logic.LogGroupBox;
			if (ctl_logic != null)
			{
				PelvoTor.Gui.Interface.ILogicalComposite logic_contents = ctl_logic.Contents;
				// Contents are only attached when the composite initialises, so a group box whose
				// composite fails stays empty.
				if (logic_contents.InitializeComposite())
				{
					// The linked logic control is a composite container (for example a panel)
					// containing a physical container. We need to access this physical
					// container and parent it off the control
					PelvoTor.Gui.Interface.IPhysicalContainer phys_container =
						(logic_contents as PelvoTor.Gui.Interface.ILogicalControl).PhysicalControl
						as PelvoTor.Gui.Interface.IPhysicalContainer;
					
					// Add the contents of the container to the control
					System.Windows.Forms.Control base_container =
						phys_container.BaseControl as System.Windows.Forms.Control;
					baseControl.Controls.Add(base_container);
					
					// Fill docking makes the nested container track the group box size, inside the
					// padding set by SetControlStyle.
					base_container.Dock = System.Windows.Forms.DockStyle.Fill;
				}
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Set the base control
		/// </summary>
		protected override void SetBaseControl()
		{
			baseControl = new System.Windows.Forms.GroupBox();
			// The minimum size is crucial when using a GroupBox as an configurable
			// element of a form - otherwise it can be disappear visually
			baseControl.MinimumSize = baseControl.PreferredSize;
			// Starting at the preferred size keeps the initial size equal to the minimum, so an
			// empty box still shows its frame and caption.
			baseControl.Size = baseControl.PreferredSize;
		}

		/// <summary>
		/// Set control styleing options
		/// </summary>
		protected override void SetControlStyle()
		{
			// We need a default margin and container padding 
			// or it looks crap, both vertically and horizontally
			SetPadding(PelvoTor.Gui.Physical.PhysControl.ContainerPadding.All);
			SetMargins(PelvoTor.Gui.Physical.PhysControl.ContainerPadding.All);
		}

		#endregion
	}
}
