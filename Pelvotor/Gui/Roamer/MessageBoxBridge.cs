/*
 * Translates message-box values between the NWMessageBox enums and the Bridge enums. Results go
 * from Bridge into NWMessageBox, while buttons and icons go from NWMessageBox into Bridge. Each
 * static method is a plain switch lookup. A value without a case gets a fixed fallback instead of
 * an exception, so callers always receive a usable value.
 */
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.OdViewDll;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using MFCMessageBoxResult = Bridge.EMsgBoxResult;
    using MFCMessageBoxButtons = Bridge.EMsgBoxButtons;
    using MFCMessageBoxIcon = Bridge.EMsgBoxIcon;

    public class MessageBoxBridge
    {
        public static NWMessageBox.Result GetMessageBoxResult( MFCMessageBoxResult result )
        {
            switch( result )
            {
                case MFCMessageBoxResult.Abort:     return( NWMessageBox.Result.Abort );
                case MFCMessageBoxResult.No:        return( NWMessageBox.Result.No );
                // Timeout has its own NWMessageBox value, so a timed-out box is reported as
                // Timeout rather than falling through to None.
                case MFCMessageBoxResult.Timeout:   return( NWMessageBox.Result.Timeout );
                case MFCMessageBoxResult.Yes:       return( NWMessageBox.Result.Yes );
                // The two enums spell this member differently, Ok against OK.
                case MFCMessageBoxResult.Ok:        return( NWMessageBox.Result.OK );
                case MFCMessageBoxResult.Cancel:    return( NWMessageBox.Result.Cancel );
                case MFCMessageBoxResult.Ignore:    return( NWMessageBox.Result.Ignore );
                case MFCMessageBoxResult.Retry:     return( NWMessageBox.Result.Retry );
            }
            // Any result without a case here comes back as None.
            return( NWMessageBox.Result.None );
        }

        public static MFCMessageBoxButtons GetMessageBoxButtons( NWMessageBox.Buttons buttons )
        {
            switch( buttons )
            {
                case NWMessageBox.Buttons.AbortRetryIgnore: return( MFCMessageBoxButtons.AbortRetryIgnore );
                case NWMessageBox.Buttons.Ok:               return( MFCMessageBoxButtons.Ok );
                case NWMessageBox.Buttons.OkCancel:         return( MFCMessageBoxButtons.OkCancel );
                case NWMessageBox.Buttons.RetryCancel:      return( MFCMessageBoxButtons.RetryCancel );
                case NWMessageBox.Buttons.YesNo:            return( MFCMessageBoxButtons.YesNo );
                case NWMessageBox.Buttons.YesNoCancel:      return( MFCMessageBoxButtons.YesNoCancel );
            }
            // Any button set without a case here is shown with a single Ok button.
            return( MFCMessageBoxButtons.Ok );
        }

        public static MFCMessageBoxIcon GetMessageBoxIcon( NWMessageBox.Icon icon )
        {
            switch( icon )
            {
                // The names differ across the enums: Exclamation becomes Warning, and further down
                // Stop becomes Error.
                case NWMessageBox.Icon.Exclamation: return( MFCMessageBoxIcon.Warning );
                case NWMessageBox.Icon.Information: return( MFCMessageBoxIcon.Information );
                case NWMessageBox.Icon.Query:       return( MFCMessageBoxIcon.Query );
                case NWMessageBox.Icon.Stop:        return( MFCMessageBoxIcon.Error );
            }
            // Any icon without a case here is passed on as Information.
            return( MFCMessageBoxIcon.Information );
        }

    }

}
