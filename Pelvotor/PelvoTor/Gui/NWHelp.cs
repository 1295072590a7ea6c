/*
 * Finds and opens help through WinForms Help.ShowHelp. GetHelp finds the IHelp ancestor whose
 * HelpFile and HelpID feed ShowHelp, and each ShowHelp overload resolves the file through
 * GetLocaleHelp before opening it. A static IgnoreHelpRequest flag is shared by all callers and
 * makes the topic overloads return false while set.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

using PelvoTor.Gui.Interface;

namespace PelvoTor.Gui
{
	public class NWHelp
	{
		static bool ignoreRequest = false;
		public static bool IgnoreHelpRequest { get { return ignoreRequest; } set { ignoreRequest = value; } }

		/// <summary>
		/// Starts at the parent, so ctrl itself is never returned; the search ends at the first
		/// top-level Form and gives null if no IHelp ancestor came first.
		/// </summary>
		public static IHelp GetHelp(Control ctrl)
		{
			Control c = ctrl.Parent;
			while (c != null)
			{
				if (c is Form && (c as Form).TopLevel) // Dialogs are forms and should not maachy up the tree
					break;
				if (c is IHelp)
					return c as IHelp;
				c = c.Parent;
			}
			return null;
		}

		public static bool ShowHelp(IHelp helpObject)
		{
			if (IgnoreHelpRequest)
				return false;

			string hf = helpObject.HelpFile;
			int hid = helpObject.HelpID;

			return ShowHelp(hf, hid);
		}

		public static bool ShowHelp(string helpFile, int topicId)
		{
			return ShowHelp(helpFile, topicId, false);
		}

		public static bool ShowHelp(string helpFile, int topicId, bool suppressErrors)
		{
			if (IgnoreHelpRequest)
				return false;
			// The flag is set before any check and not cleared here, so afterwards every topic
			// request returns false until a caller sets IgnoreHelpRequest back to false.
			IgnoreHelpRequest = true;
			if (string.IsNullOrEmpty(helpFile)) {
				if (!suppressErrors)
					NWMessageBox.Show(NWString.GetResString("GenericGUI_HelpErrorMsg0"), NWString.GetResString("GenericGUI_HelpErrorCaption"));
				return false;
			}

			string localizedHelp = string.Empty;

			if (!GetLocaleHelp(helpFile, ref localizedHelp)) {
				if (!suppressErrors)
					NWMessageBox.Show(NWString.GetResString("GenericGUI_HelpErrorMsg1") + helpFile, NWString.GetResString("GenericGUI_HelpErrorCaption"));
				return false;
			}

			// A zero topic counts as no topic and gets the same message as a missing file.
			if (topicId == 0) {
				if (!suppressErrors)
					NWMessageBox.Show(NWString.GetResString("GenericGUI_HelpErrorMsg0"), NWString.GetResString("GenericGUI_HelpErrorCaption"));
				return false;
			}
			try {
				Help.ShowHelp(null, localizedHelp,
				              HelpNavigator.TopicId, topicId.ToString());
				return true;
			} catch {
				if (!suppressErrors)
					NWMessageBox.Show(NWString.GetResString("GenericGUI_HelpErrorMsg2") + topicId, NWString.GetResString("GenericGUI_HelpErrorCaption"));
				return false;
			}
		}

		public static bool ShowHelp(string helpFile)
		{
			if (string.IsNullOrEmpty(helpFile)) {
				NWMessageBox.Show(NWString.GetResString("GenericGUI_HelpErrorMsg0"), NWString.GetResString("GenericGUI_HelpErrorCaption"));
				return false;
			}

			string localizedHelp = string.Empty;

			if (!GetLocaleHelp(helpFile, ref localizedHelp)) {
				NWMessageBox.Show(NWString.GetResString("GenericGUI_HelpErrorMsg1") + helpFile, NWString.GetResString("GenericGUI_HelpErrorCaption"));
				return false;
			}
			Help.ShowHelp(null, localizedHelp, HelpNavigator.TableOfContents);
			return true;
		}
		static string defaultHelp = null;
		public static string DefaultHelpFile { get { return defaultHelp; } set { defaultHelp = value; } }

		public static bool GetLocaleHelp(string helpFile, ref string localisedHelpFile)
		{
			FileInfo info = new FileInfo(helpFile);
			// A path like C:\docs\app.chm whose folder exists is kept; a bare name, or one whose
			// folder is missing, becomes StartupPath\app.chm.
			int slash = helpFile.LastIndexOf("\\");
			if (slash > 0)
			{
				DirectoryInfo dir = new DirectoryInfo(info.DirectoryName);
				if (!dir.Exists)
					helpFile = Application.StartupPath + "\\" + info.Name;
			}
			else
			{
				helpFile = Application.StartupPath + "\\" + info.Name;
			}
			info = new FileInfo(helpFile);
			// For app.chm this gives base name ...\app and extension .chm, passed separately to
			// clr.LcUResource.FindResourceFile, whose result and out value are returned.
			int extPos = info.FullName.IndexOf(info.Extension);
			string baseName = info.FullName.Remove(extPos);
			return clr.LcUResource.FindResourceFile(baseName, info.Extension, out localisedHelpFile);
		}


	}
}
