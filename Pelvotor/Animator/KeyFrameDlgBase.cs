
/*
 * Builds an OK/Cancel dialog over a new LogContainer, titled from a resource key prefixed with
 * AnimatorPane.CommandPrefix. It begins an edit on the main document's state as it is created, and
 * ends it in Dispose. Each dialog therefore needs to be disposed exactly once to pair BeginEdit
 * with EndEdit. Unit preferences are read once, at creation.
 */
namespace Autodesk.Pelvotor.Animator
{
using PelvoTor.clr;
using System;
using System.Windows.Forms;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Forms;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Logic;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Events;
using static Autodesk.Pelvotor.Gui.Events.CheckArgs;
using Autodesk.Pelvotor.Gui.Resources;
using Autodesk.Pelvotor.Gui.Setup;
	/// <summary>
	/// Base dialog class for all keyframe editing dialogs
	/// </summary>
	public abstract class KeyFrameDlgBase : LogDialog, IDisposable
	{
		/// <summary>
		/// Captured when the dialog is created, so LinearUnits and AngularUnits do not follow
		/// preference changes made while it is open.
		/// </summary>
		private Autodesk.Pelvotor.Api.Units m_linear = (Autodesk.Pelvotor.Api.Units)LcOaUnitProps.GetLinearUnitPref();
		private LcOaUnitAngular m_angular = LcOaUnitProps.GetAngularUnitPref();

		public abstract LcAnKeyFrame	BaseFrame { get; }


		public KeyFrameDlgBase() : base(new LogContainer(),
                                        DialogButtons.OKCancel, Autodesk.Pelvotor.Api.Application.Resources.GetStringSafe(AnimatorPane.CommandPrefix
              					 + "Animator_EditKeyFrame"))
		{
			Autodesk.Pelvotor.Api.Application.MainDocument.State.BeginEdit(string.Empty);
		}

		public void Dispose()
		{
			Autodesk.Pelvotor.Api.Application.MainDocument.State.EndEdit();
		}

		protected Autodesk.Pelvotor.Api.Units			LinearUnits { get { return m_linear;}}
		protected LcOaUnitAngular		AngularUnits { get { return m_angular;}}
	}
}
