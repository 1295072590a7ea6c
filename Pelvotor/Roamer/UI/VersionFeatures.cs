using System;
using Autodesk.Pelvotor.Api;
using System.ComponentModel;
using System.Reflection;

namespace Autodesk.Pelvotor.Roamer.UI
{
	public static class VersionFeatures
	{
		/// <summary>
		/// Check if a feature is enabled
		/// </summary>
		/// <param name="f">The <see cref="Feature"/> to check if enabled</param>
		/// <returns>True if the feature is enabled</returns>
		public static bool IsEnabled(Feature f)
		{
			// A feature is on when the main document's file version is at least the feature's
			// value, so Feature values must be ordered by version.
			return (int)Autodesk.Pelvotor.Api.Application.MainDocument.FileVersion >= (int)f;
		}

		private static VersionFeaturesImpl s_impl;

		/// <summary>
		/// Creating the impl subscribes to file-name changes for the lifetime of the process.
		/// </summary>
		static VersionFeatures()
		{
			s_impl = new VersionFeaturesImpl();
		}

		/// <summary>
		/// Trigger a PropertyChanged events on all version features
		/// </summary>
		private static void Trigger()
		{
			// Raises a change for every public static property by name, so new feature properties
			// need no extra wiring.
			foreach (PropertyInfo info in typeof(VersionFeatures).GetProperties(BindingFlags.Public | BindingFlags.Static))
			{
				StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(info.Name));
			}
		}
		/// <summary>
		/// Triggered when any VersionFeatures property changes
		/// </summary>
		public static event EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;

		/// <summary>
		/// Determines if the Clash Priority &amp; Status features have been enabled.
		/// </summary>
		public static bool ClashPriority
		{
			get { return IsEnabled(Feature.ClashPriority); }
		}

		/// <summary>
		/// Determines if the Clash Description feature has been enabled.
		/// </summary>
		public static bool ClashDescription
		{
			// This reports the same flag as ClashPriority.
			get { return IsEnabled(Feature.ClashPriority); }
		}

		/// <summary>
		/// Determines if the Clash Resolved feature has been enabled.
		/// </summary>
		public static bool ClashResolved
		{
			get { return IsEnabled(Feature.ClashPriority); }
		}

		/// <summary>
		/// Determines if the Clash Test Default Assignee feature has been enabled.
		/// </summary>
		public static bool ClashTestDefaultAssignee
		{
			get { return IsEnabled(Feature.ClashPriority); }
		}

		/// <summary>
		/// Determines if Clash Test Folder feature has been enabled.
		/// </summary>
		public static bool ClashTestFolders
		{
			get { return IsEnabled(Feature.ClashTestFolders); }
		}

		private class VersionFeaturesImpl
		{
			public VersionFeaturesImpl()
			{
				// FileNameChanged is used as the signal that another file and version may be
				// loaded.
				Application.MainDocument.FileNameChanged += new EventHandler<EventArgs>(Models_SceneLoaded);

				// just in case it's already loaded
				Models_SceneLoaded(null, null);
			}

			private void Models_SceneLoaded(object sender, EventArgs e)
			{
				VersionFeatures.Trigger();
			}
		}
	}
}
