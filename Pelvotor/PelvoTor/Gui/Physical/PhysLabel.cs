using System;

namespace PelvoTor.Gui.Physical {
  /// <summary>
  /// Wrapper for a Label Interface.
  /// </summary>
  public class PhysLabel : PhysLabeledControl {
    /// <summary>
    /// Create a basic label.
    /// This overridden version uses this class's minimum size for the
    /// base control. This avoids the situation where a label wraps
    /// multi-lined text to fit in the default size for a label, with only
    /// the top line visible.
    /// </summary>
    protected override void SetBaseControl() {
      baseControl = new System.Windows.Forms.Label();
      // Note: This assignment must be after the baseControl assignment
      // as we are only wanting to force the height to be large enough
      // for a single line of text and the minimum size of a label is
      // 100 x 23.
      baseControl.MinimumSize = baseControl.PreferredSize;
    }

    /// <summary>
    /// Override to initialize the UI with the logical configuration.
    /// </summary>
    /// <param name="logic">Corresponding Logic Interface.</param>
    override public void Init(Interface.ILogicalControl logic) {
      base.Init(logic);
      if (logic != null) {
        // Only LogLabel carries an alignment; other logical controls keep the label's current
        // alignment.
        Logic.LogLabel logLabel = logic as Logic.LogLabel;
        if (logLabel != null) {
          TextAlign = logLabel.AlignText;
        }
      }
    }

    /// <summary>
    /// Event handler for received events.
    /// </summary>
    /// <param name="sender">The logical interface sending the event.</param>
    /// <param name="e">The type of event.</param>
    override public void EventReceiver(object sender, 
      System.EventArgs e) {
      // A null argument is rejected before the type test, so no event is silently dropped.
      if (e == null) {
        throw new System.ArgumentNullException("e");
      }
      Events.TextAlignArgs ta;
      // Alignment events are handled here, and every other event goes to the base class.
      if ((ta = e as Events.TextAlignArgs) != null) {
        TextAlign = ta.TextAlignment;
      }
      else {
        base.EventReceiver(sender, e);
      }
    }

    /// <summary>
    /// The text alignment.
    /// </summary>
    public Interface.AlignH TextAlign {
      // Only the three middle-row alignments are recognised; any other alignment reads back as
      // LEFT.
      get {
        System.Windows.Forms.Label myLabel = 
          baseControl as System.Windows.Forms.Label;
        switch (myLabel.TextAlign) {
          case System.Drawing.ContentAlignment.MiddleLeft:
            return Interface.AlignH.LEFT;
          case System.Drawing.ContentAlignment.MiddleCenter:
            return Interface.AlignH.CENTER;
          case System.Drawing.ContentAlignment.MiddleRight:
            return Interface.AlignH.RIGHT;
        }
        return Interface.AlignH.LEFT;
      }
      set {
        System.Windows.Forms.Label myLabel =
          baseControl as System.Windows.Forms.Label;
        // Every alignment maps to the middle row, so vertical position is always centred.
        switch (value) {
          case Interface.AlignH.LEFT:
            myLabel.TextAlign = 
              System.Drawing.ContentAlignment.MiddleLeft;
            break;
          case Interface.AlignH.CENTER:
            myLabel.TextAlign = 
              System.Drawing.ContentAlignment.MiddleCenter;
            break;
          case Interface.AlignH.RIGHT:
            myLabel.TextAlign = 
              System.Drawing.ContentAlignment.MiddleRight;
            break;
        }
      }
    }
  }
}
