using Autodesk.Windows;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
	/// <summary>
	/// NWCookieGenerator implementation
	/// </summary>
	internal class NWCookieGenerator : ICookieGenerator
	{
		/// <summary>
		/// Creates proper cookie for each UI ribbon object.
		/// </summary>
		public string GenerateCookie(object obj)
		{
			// Order matters only if a type derives from another checked here; the first match
			// wins.
			RibbonTab ribbonTab = obj as RibbonTab;
			if( ribbonTab != null )
			{
				// Construct cookie for RibbonTab
				return GenerateRibbonTabCookie(ribbonTab);
			}
			RibbonPanel ribbonPanel = obj as RibbonPanel;
			if( ribbonPanel != null )
			{
				// Construct cookie for RibbonPanel
				return GenerateRibbonPanelCookie(ribbonPanel);
			}
			RibbonItem ribbonItem = obj as RibbonItem;
			if( ribbonItem != null )
			{
				// Construct cookie for RibbonItem
				return GenerateRibbonItemCookie(ribbonItem);
			}
			// Objects that are not a tab, panel or item get no cookie.
			return null;
		}

		/// <summary>
		/// Constructs ribbon tab cookie
		/// </summary>
		public static string GenerateRibbonTabCookie(RibbonTab ribbonTab)
		{
			// Cookie form is "Id_UID"; for Id "Home" and UID "7" this gives "Home_7".
			return string.Format("{0}_{1}", ribbonTab.Id, ribbonTab.UID);
		}

		/// <summary>
		/// Constructs ribbon panel cookie
		/// </summary>
		public static string GenerateRibbonPanelCookie(RibbonPanel ribbonPanel)
		{
			// Uses the panel's Source rather than the panel itself, so the cookie follows the
			// panel source's identity.
			return string.Format("{0}_{1}", ribbonPanel.Source.Id, ribbonPanel.Source.UID);
		}

		/// <summary>
		/// Constructs ribbon item cookie
		/// </summary>
		public static string GenerateRibbonItemCookie(RibbonItem ribbonItem)
		{
			// Same "Id_UID" form as tabs, so a tab and an item with equal Id and UID would get the
			// same cookie.
			return string.Format("{0}_{1}", ribbonItem.Id, ribbonItem.UID);
		}
	}
}
