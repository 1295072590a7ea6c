using System;
using System.Xml;
using System.IO;
using System.Globalization;

using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui.Layout
{
	#region NWControlLayoutWriter
	/// <summary>
	/// NWControlLayoutWriter is used to create component layout documents.
	/// This writer class is used to create the layout of the GUI components.
	/// 
	/// This class uses the ControlLayoutType enumeration to define all possible 
	/// child control types.
	/// </summary>
	public class NWControlLayoutWriter : XmlTextWriter
	{
		#region CreateLayoutDoc
		/// <summary>
		/// Creates a XmlDocument containing layout representation of the given
		/// component.
		/// </summary>
		/// <param name="layout"> The root component layout </param>
		/// <returns> The component layout xml document </returns>
		public static XmlDocument CreateLayoutDoc(IControlLayout layout)
		{
			// A null root yields a null document instead of an empty ComponentList, so callers
			// must handle null.
			if (layout == null)
				return null;

			// Create the xml output stream
			MemoryStream outStream = new MemoryStream();

			// Create a temporary layout writer
			NWControlLayoutWriter writer = new NWControlLayoutWriter(outStream);

			// Write the component layout xml document
			writer.StartLayout();
			// Only the root component is written; its children are reached through the recursive
			// AddControls.
			writer.AddComponent(layout);
			writer.EndLayout();
			// The writer buffers output, so it must be flushed before the stream is rewound and
			// read back, or Load would see a truncated document.
			writer.Flush();

			// Create the component layout document
			outStream.Seek(0, SeekOrigin.Begin);
			// The stream is rewound before this point so that Load reads from the first byte
			// rather than from the end of the written data.
			XmlDocument layoutDoc = new XmlDocument();
			layoutDoc.Load(outStream);

			// Close the writer and the stream
			writer.Close();
			// The document is fully loaded into memory before the stream is closed, so the
			// returned XmlDocument does not depend on the stream.
			outStream.Close();

			return layoutDoc;
		}
		#endregion

		#region NWControlLayoutWriter
		/// <summary>
		/// Constructs the component layout writer writing to the given output stream.
		/// </summary>
		/// <param name="outStream"> The stream the layout is written to </param>
		public NWControlLayoutWriter(Stream outStream) : base(outStream, null)
		{
			// The component being written is held here between AddComponent and
			// SaveComponentLayout.
			layout = null;
			// Indented output keeps saved layouts readable; the reader side should not depend on
			// whitespace.
			Formatting = System.Xml.Formatting.Indented;
		}

		/// <summary>
		/// Constructs the component layout writer writing to the given file.
		/// </summary>
		/// <param name="filepath"> The file the layout is written to </param>
		public NWControlLayoutWriter(string filepath) : base(filepath, null)
		{
			layout = null;
			Formatting = System.Xml.Formatting.Indented;
		}
		#endregion

		#region Flush()
		/// <summary>
		/// Flushes whatever is in the buffer to the underlying streams 
		/// </summary>
		public override void Flush()
		{
			base.Flush ();
		}
		#endregion

		#region StartLayout()
		/// <summary>
		/// Writes the start tags for a component layout document:
		/// <ComponentList
		/// </summary>
		public void StartLayout()
		{
			WriteStartDocument();
			// Every GUIComponent element is nested under this single root, so StartLayout must
			// precede any AddComponent and EndLayout must close it.
			WriteStartElement( ComponentListNode );
		}
		#endregion

		#region EndLayout()
		/// <summary>
		/// Writes the end tags for a component layout document:
		/// </ComponentList
		/// </summary>
		public void EndLayout()
		{
			WriteEndElement();
			WriteEndDocument();
		}
		#endregion

		#region AddComponent()
		/// <summary>
		/// Writes the <GUIComponent> element and its child controls to the output stream
		/// </summary>
		/// <param name="componentLayout"> The component layout </param>
		public void AddComponent(IControlLayout componentLayout)
		{
			// A null component is silently skipped and writes no element.
			if (componentLayout != null)
			{
				layout = componentLayout;
				SaveComponentLayout();
			}
		}
		#endregion

		#region SaveComponentLayout()
		/// <summary>
		/// Writes the <GUIComponent> start tag and its children elements/controls
		/// </summary>
		private void SaveComponentLayout()
		{
			// Create the root element of a component
			WriteStartElement( GUIComponentNode );

			// The components name
			WriteAttributeString( NameIDAttribute, layout.Name );

			// Add the controls
			AddControls( layout );

			// End the component
			WriteEndElement();
		}
		#endregion

		#region AddControls()
		/// <summary>
		/// Recursively adds child controls to the component layout document
		/// </summary>
		/// <param name="container"> The container control </param>
		private void AddControls(IControlLayout container)
		{
			// Add the controls
			for ( int k = 0; k < container.ControlCount(); k++ )
			{
				// Get the control
				IControlLayoutItem control = container.Control(k);

				// Start the control tag
				WriteStartElement( control.LayoutType.ToString() );

				// Name
				if (control.Name != null && control.Name.Length > 0)
					WriteAttributeString( NameIDAttribute, control.Name );

				// A component reference only records its type name; its own controls are not
				// expanded here.
				NWControlLayoutRef comp = control as NWControlLayoutRef;
				if ( comp != null )
				{
					// Component ref. Write the attribute and skip the rest
					WriteAttributeString( ComponentRefAttribute, comp.ComponentType );
				}
				else if ( control is IControlLayout )
				{
					// Add control flow for NWFlowLayoutItem
					IFlowLayout flowControl = control as IFlowLayout;
					// Flow layouts write Flow and Wrap before Controls, so a reader can expect
					// these settings ahead of the children.
					if ( flowControl != null )
					{
						WriteElementString( FlowNode, flowControl.Flow.ToString() );
						WriteElementString( WrapNode, flowControl.Wrap.ToString() );

						WriteStartElement( ControlsNode );
						AddControls( flowControl );
						WriteEndElement();
					}
					else
					{
						// Recursive call
						WriteStartElement( ControlsNode );
						// Nesting recurses once per container level, so deep layouts use stack
						// depth proportional to their nesting.
						AddControls( control as IControlLayout );
						WriteEndElement();
					}
				}
				else if ( control is ISplitLayout )
				{
					// Split containers
					AddSplitPanel( control as ISplitLayout );
				}

				// Output the layout/cell properties
				if ( container.LayoutType == ControlLayoutType.Table )
					AddCellProperties(control);
				else
					AddLayoutProperties(control);

				// Close the control tag
				WriteEndElement();
			}
		}
		#endregion

		#region AddSplitPanel()
		/// <summary>
		/// Writes the split layout document elements for the given split layout
		/// </summary>
		/// <param name="layout"> The split panel component layout </param>
		private void AddSplitPanel(ISplitLayout layout)
		{
			// Split is always written, but FixedPane and FixedSplitter appear only when they
			// differ from their defaults, so a reader must treat their absence as None and false.
			WriteElementString( SplitNode, layout.Split.ToString() );

			if (layout.FixedPane != SplitPane.None )
				WriteElementString( FixedPaneNode, layout.FixedPane.ToString() );

			if (layout.FixedSplitter)
				WriteElementString( FixedSplitterNode, layout.FixedSplitter.ToString() );

			// Pane1
			WriteStartElement( Pane1Node );
			// Both panes are always written, even when a pane holds no controls, giving an empty
			// Pane element.
			AddControls(layout.Pane1);
			WriteEndElement();

			// Pane2
			WriteStartElement( Pane2Node );
			AddControls(layout.Pane2);
			WriteEndElement();
		}
		#endregion

		#region AddLayoutProperties()
		/// <summary>
		/// Write the layout properties xml element
		/// </summary>
		/// <param name="control"> The control which properties are written </param>
		private void AddLayoutProperties(IControlLayoutItem control)
		{
			// The parent's layout type decides which block is written: children of a Table get
			// CellProperties and all others get LayoutProperties, never both.
			LayoutProperties layoutProps = control.LayoutProperties;

			// Layout Properties Start tag
			WriteStartElement( LayoutPropertiesNode );

			// Dock
			WriteElementString( DockNode, layoutProps.Dock.ToString() );

			// Horizontal Alignment
			WriteElementString( AlignHNode, layoutProps.HorizontalAlignment.ToString() );

			// Vertical Alignment
			WriteElementString( AlignVNode, layoutProps.VerticalAlignment.ToString() );

			// Resize
			WriteElementString( ResizeNode, layoutProps.Resize.ToString() );

			// Layout Properties End tag
			WriteEndElement();
		}
		#endregion

		#region AddCellProperties()
		/// <summary>
		/// Write the cell properties xml element
		/// </summary>
		/// <param name="control"> The control which properties are written </param>
		private void AddCellProperties(IControlLayoutItem control)
		{
			CellProperties layoutProps = control.CellProperties;

			// Cell Properties Start tag
			WriteStartElement( CellPropertiesNode );

			// StartX
			WriteElementString( StartXNode, layoutProps.StartX.ToString( CultureInfo.InvariantCulture ) );

			// StartY
			WriteElementString( StartYNode, layoutProps.StartY.ToString( CultureInfo.InvariantCulture ) );

			// SpanX
			WriteElementString( SpanXNode, layoutProps.SpanX.ToString( CultureInfo.InvariantCulture ) );

			// SpanY
			WriteElementString( SpanYNode, layoutProps.SpanY.ToString( CultureInfo.InvariantCulture ) );

			// Horizontal Alignment
			WriteElementString( AlignHNode, layoutProps.HorizontalAlignment.ToString() );

			// Vertical Alignment
			WriteElementString( AlignVNode, layoutProps.VerticalAlignment.ToString() );

			// Fill
			WriteElementString( FillNode, layoutProps.Fill.ToString() );

			// Cell Properties End tag
			WriteEndElement();
		}
		#endregion

		#region Constants
		// Element names
		public static readonly string ComponentListNode		= "ComponentList";
		/// <summary>
		/// These names form the saved file format; renaming one would break layouts that are
		/// already stored.
		/// </summary>
		public static readonly string GUIComponentNode		= "GUIComponent";
		public static readonly string ControlsNode			= "Controls";
		public static readonly string Pane1Node				= "Pane1";
		public static readonly string Pane2Node				= "Pane2";
		public static readonly string LayoutPropertiesNode	= "LayoutProperties";
		public static readonly string CellPropertiesNode	= "CellProperties";
		
		// Attribute names
		public static readonly string NameIDAttribute		= "NameID";
		/// <summary>
		/// A control that has this attribute stands in for a whole component, identified by its
		/// type name.
		/// </summary>
		public static readonly string ComponentRefAttribute = "ComponentRef";

		public static readonly string FlowNode				= "Flow";
		public static readonly string WrapNode				= "Wrap";
		public static readonly string SplitNode				= "Split";
		public static readonly string FixedPaneNode			= "FixedPane";
		public static readonly string FixedSplitterNode		= "FixedSplitter";

		public static readonly string DockNode				= "Dock";
		public static readonly string AlignHNode			= "AlignH";
		public static readonly string AlignVNode			= "AlignV";
		public static readonly string ResizeNode			= "Resize";

		public static readonly string StartXNode			= "StartX";
		public static readonly string StartYNode			= "StartY";
		public static readonly string SpanXNode				= "SpanX";
		public static readonly string SpanYNode				= "SpanY";
		public static readonly string FillNode				= "Fill";
		#endregion
		
		#region Members
		private IControlLayout layout;
		#endregion
    }
    #endregion
}
