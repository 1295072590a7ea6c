using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

using PelvoTor.Gui.Events;
using PelvoTor.Gui.Interface;
using PelvoTor.Gui.Logic;
using dotnet = System.Windows.Forms;
using dotnetutils = PelvoTor.Gui.Utilities;

namespace PelvoTor.Gui.Physical
{
  #region PhysTextBox

  /// <summary>
  /// This is an example specifically designed for illustrating attributes
  /// that can be set when the graphical user interface builder is constructed.
  /// It illustrates the link between the logical control and the physical control
  /// as well as showing an example of how to receive events from the physical control.
  /// </summary>
  public class PhysTextBox : PhysEditControl
  {
    #region Control construction

    /// <summary>
    /// Create the physical instance of the control
    /// </summary>
    protected override void SetBaseControl()
    {
      // Every other member casts baseControl to TextBox, so this must stay a TextBox or those
      // casts yield null.
      baseControl = new TextBox();
    }

    /// <summary>
    /// Overriding this method is optional. If you do not override it no style
    /// will be applied to the base control. If your control needs special initialisation
    /// of the base control then this is the place ot do it.
    /// </summary>
    protected override void SetControlStyle()
    {
      baseControl.AutoSize = false;
      // Pins the minimum to the designer default size so layout can grow the box but never shrink
      // it below that.
      baseControl.MinimumSize = baseControl.Size;
    }

    /// <summary>
    /// Connect events from the base control
    /// </summary>
    protected override void ConnectBaseControl()
    {
      TextBox tb = baseControl as TextBox;
      tb.TextChanged += OnTextChanged;
      tb.LostFocus += OnLostFocus;

      // Base wiring runs after the TextBox handlers are attached.
      base.ConnectBaseControl();
    }
    /// <summary>
    /// This method was overridden from PhysControl. It is called by a creation visitor
    /// once all physical controls have been created to ensure initial state is properly set.
    /// </summary>
    /// <param name="logic">Logic control that we build from</param>
    public override void Init(ILogicalControl logic)
    {
      base.Init(logic);
      LogTextBox logBox = logic as LogTextBox;
      if (logBox != null)
      {
        TextBox physBox = baseControl as TextBox;
        // simplest way of overriding the basic properties
        physBox.Multiline = logBox.MultiLine;
        // Set text so we can create properties based on that
        physBox.Text = logBox.Text;
        // Goes through the property so the AlignH value is mapped to HorizontalAlignment.
        TextAlign = logBox.AlignText;
      }
    }
    #endregion

    /// <summary>
    /// This method was overridden from PhysControl. You need to override it to 
    /// receive event sent from the logical control or from other components.
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="e">The event arguments</param>
    public override void EventReceiver(object sender, EventArgs e)
    {
      if (e == null)
      {
        // A null argument is rejected rather than passed to the base class.
        throw new ArgumentNullException("e");
      }

      TextChangeArgs change = e as TextChangeArgs;
      if (change != null)
      {
        // The setter skips equal text, so echoing back the logical control's own text raises no
        // second TextChanged.
        Text = change.Text;
        return;
      }

      // Process a text select
      SelectedTextArgs sel = e as SelectedTextArgs;
      if (sel != null)
      {
        // Select only reports a change when start or length differ, which keeps the logical side
        // from receiving its own selection back.
        Select(sel.StartChar, sel.Length);
        return;
      }

      TextAlignArgs textAlign = e as TextAlignArgs;
      if (textAlign != null)
      {
        // Alignment is the last handled type; anything else falls through to the base class.
        TextAlign = textAlign.TextAlignment;
      }
      else
      {
        // call base class method in case it can handle the event
        base.EventReceiver(sender, e);
      }
    }

    /// <summary>
    /// The text shown in the underlying TextBox.
    /// </summary>
    public string Text
    {
      get { return baseControl.Text; }
      set
      {
        // Assigning identical text is skipped so no redundant TextChanged is raised.
        if (baseControl.Text != value)
        {
          // passing the text on will cause a text changed event to be fired
          baseControl.Text = value;
        }
      }
    }

    public AlignH TextAlign
    {
      get
      {
        TextBox tb = baseControl as TextBox;
        // Any alignment outside the three mapped values reads back as LEFT.
        switch (tb.TextAlign)
        {
          case HorizontalAlignment.Left:
            return AlignH.LEFT;
          case HorizontalAlignment.Center:
            return AlignH.CENTER;
          case HorizontalAlignment.Right:
            return AlignH.RIGHT;
          default:
            return AlignH.LEFT;
        }
      }
      set
      {
        TextBox tb = baseControl as TextBox;
        // AlignH values other than the three listed leave the current alignment unchanged.
        switch (value)
        {
          case AlignH.LEFT:
            tb.TextAlign = HorizontalAlignment.Left;
            break;
          case AlignH.CENTER:
            tb.TextAlign = HorizontalAlignment.Center;
            break;
          case AlignH.RIGHT:
            tb.TextAlign = HorizontalAlignment.Right;
            break;
        }
      }
    }

    /// <summary>
    /// Select a range of characters, the number of characters selected will be length
    /// starting with startChar from the beginning of the text is selected
    /// </summary>
    /// <param name="startChar">Start selection from this character</param>
    /// <param name="length">Length of text to select</param>
    public void Select(int startChar, int length)
    {
      TextBox tb = baseControl as TextBox;
      // Reselecting the same range is a no-op and raises no selection event.
      if (tb.SelectionStart != startChar || tb.SelectionLength != length)
      {
        tb.Select(startChar, length);
        OnSelectionChanged();
      }
    }

    public int SelectionStart
    {
      get
      {
        TextBox tb = baseControl as TextBox;
        return tb.SelectionStart;
      }
    }

    public int SelectionLength
    {
      get
      {
        TextBox tb = baseControl as TextBox;
        return tb.SelectionLength;
      }
    }

    protected virtual void OnSelectionChanged()
    {
      // Moving a caret with nothing selected before or after is not a selection change. Example:
      // start 3 length 0 moving to start 5 length 0 is ignored.
      if (oldSelectionLength == 0 && SelectionLength == 0)
        return;

      // Remembers the last reported range so repeated key and mouse events report each new
      // selection once.
      if (SelectionStart != oldSelectionStart || SelectionLength != oldSelectionLength)
      {
        oldSelectionStart = SelectionStart;
        oldSelectionLength = SelectionLength;
        SelectedTextArgs args = new SelectedTextArgs(SelectionStart, SelectionLength);
        OnBaseControlEvent(this, args);
      }
    }

    protected virtual void OnTextChanged(object o, EventArgs e)
    {
      TextChangeArgs text = new TextChangeArgs(Text);
      OnBaseControlEvent(this, text);
    }

    private void OnLostFocus(object sender, EventArgs e)
    {
      TextBox tb = baseControl as TextBox;
      // Losing focus is reported with the same EnterKeyArgs as pressing Return, so both commit the
      // current text.
      OnBaseControlEvent(this, new EnterKeyArgs(tb.Text));
    }

    protected override void OnKeyDown(object o, KeyEventArgs e)
    {
      TextBox tb = baseControl as TextBox;
      // Selection is checked on every key and mouse event because TextBox raises no event when the
      // selection moves.
      OnSelectionChanged();
      if (e.KeyCode == Keys.Return)
      {
        // Return also commits the text, and base handling still runs afterwards.
        OnBaseControlEvent(this, new EnterKeyArgs(tb.Text));
      }
      base.OnKeyDown(o, e);
    }

    protected override void OnKeyUp(object o, KeyEventArgs e)
    {
      OnSelectionChanged();
      base.OnKeyUp(o, e);
    }

    protected override void OnMouseDown(object o, MouseEventArgs e)
    {
      OnSelectionChanged();
      base.OnMouseDown(o, e);
    }

    protected override void OnMouseUp(object o, MouseEventArgs e)
    {
      OnSelectionChanged();
      base.OnMouseUp(o, e);
    }

    /// <summary>
    /// This method is a public method that you need to override allowing you to 
    /// validate the user entered data.
    /// </summary>
    public override dotnetutils.ValidationState ValidateData()
    {
      if (Validator == null)
      {
        // With no validator assigned any text counts as valid.
        return dotnetutils.ValidationState.Valid;
      }
      else
      {
        return Validator.Validate(Text);
      }
    }

    private int oldSelectionStart;
    private int oldSelectionLength;
  }

  #endregion

  #region PhysNumericTextBox

  /// <summary>
  /// This is an example specifically designed for illustrating attributes
  /// that can be set when the graphical user interface builder is constructed.
  /// It illustrates the link between the logical control and the physical control
  /// as well as showing an example of how to receive events from the physical control.
  /// </summary>
  public class PhysNumericTextBox : PhysTextBox
  {
    /// <summary>
    /// Overriding this method is optional. If you do not override it no style
    /// will be applied to the base control. If your control needs special initialisation
    /// of the base control then this is the place ot do it.
    /// </summary>
    protected override void SetControlStyle()
    {
      BaseCtrl.AutoSize = false;
      // Half the default width. Example: a default width of 100 gives 50, which also becomes the
      // minimum.
      BaseCtrl.Size = new Size(BaseCtrl.Width / 2, BaseCtrl.Height);
      BaseCtrl.MinimumSize = BaseCtrl.Size;
    }
  }
  #endregion
}
