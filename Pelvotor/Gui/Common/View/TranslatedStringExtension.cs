/*
 * Markup extensions that resolve a localized string by name when XAML is loaded, passing a
 * fallback text along with the name. The second variant then passes the result through the command
 * manager's accelerator removal. ProvideValue returns a plain string rather than a binding, so the
 * text is fixed at load time.
 */
using System;
using System.Windows;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
	/// <summary>
	/// The translated string extension.
	/// </summary>
	[MarkupExtensionReturnType(typeof(string))]
	public class TranslatedStringExtension : MarkupExtension
	{
		/// <summary>
		/// The constructor arguments allow positional XAML use, for example {TranslatedString name,
		/// fallback}.
		/// </summary>
		public TranslatedStringExtension(string name, string fallback)
		{
			Name = name;
			Fallback = fallback;
		}

		public string Name { get; set; }

		public string Fallback { get; set; }

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return PelvoTor.clr.LcUResource.FindString(Name, Fallback);
		}
	}

	[MarkupExtensionReturnType(typeof(string))]
	public class TranslatedStringCleanedExtension : MarkupExtension
	{
		public TranslatedStringCleanedExtension(string name, string fallback)
		{
			Name = name;
			Fallback = fallback;
		}

		public string Name { get; set; }

		public string Fallback { get; set; }

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// The string is obtained exactly as in TranslatedStringExtension before the
			// accelerator step is applied.
			var string_translation = PelvoTor.clr.LcUResource.FindString(Name, Fallback);
			return Gui.Command.CommandManager.RemoveAccelerator(string_translation);
		}
	}

}
