/*
 * Lists the installed exchange packages in a dialog and, in the background, asks an app store
 * which of them have updates. AppManager sets an AppManagerVM as its data context. The view model
 * builds one ExchangePackage per package in LcOpDB and, when permitted, queues CheckVersions on
 * the thread pool. CheckVersions posts an XML request and parses the reply, setting HasUpdate and
 * UpdateUrl on matching packages; those setters raise change notifications. UpdateClicked later
 * opens UpdateUrl, and ShowAppStore uses LangHelper to pick the store page language.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Roamer.Interop;
using Forms = System.Windows.Forms;

namespace Autodesk.Pelvotor.Gui.Roamer
{
  using LcOpDB = PelvoTor.clr.LcOpDB;
  using LcUResource = PelvoTor.clr.LcUResource;
  internal static class LangHelper
  {
    private const LcUResourceLocaleInfoType LanguageCodeInfo = (LcUResourceLocaleInfoType)2;

    /// <summary>
    /// Tries the product code first, then the Windows code, and returns the first one found in the
    /// table. For example, "FRA" gives "fr"; an unknown code with Windows code "JPN" gives "ja"; if
    /// neither matches, the result is "en".
    /// </summary>
    public static string GetAppStoreLanguage()
    {
      string code = null, windowsCode = null;
      LcUResource.PelvotorLanguage(ref code, ref windowsCode, LanguageCodeInfo);
      // The table keys are upper case and the lookup is case-sensitive, so both codes are
      // upper-cased first so that a code such as "deu" still matches.
      string upperCode = code.ToUpperInvariant();
      string upperWindowsCode = windowsCode.ToUpperInvariant();
      string appStoreLanguage;
      if (LangHelper.s_supportedLangsToAppStoreLangs.TryGetValue(upperCode, out appStoreLanguage) || LangHelper.s_supportedLangsToAppStoreLangs.TryGetValue(upperWindowsCode, out appStoreLanguage))
        return appStoreLanguage;
      return "en";
    }

    private static readonly Dictionary<string, string> s_supportedLangsToAppStoreLangs = new Dictionary<string, string>
    {
      { "ENU", "en" },
      { "CHS", "zh-CN" },
      { "CHT", "zh-TW" },
      { "DEU", "de" },
      { "ESP", "es" },
      { "FRA", "fr" },
      { "ITA", "it" },
      { "JPN", "ja" },
      { "KOR", "ko" },
      { "RUS", "ru" }
    };
  }

  /// <summary>
  /// Interaction logic for AppManager.xaml
  /// </summary>
  public partial class AppManager : OKCancelDialog
  {
    /// <summary>
    /// The data context is assigned before InitializeComponent so bindings resolve on the first
    /// load. The view model constructor enumerates the packages synchronously.
    /// </summary>
    public AppManager()
    {
      DataContext = new AppManagerVM();
      InitializeComponent();
    }


    /// <summary>
    /// Opens the store home page in the language's path segment through the default URL handler.
    /// Any failure is swallowed, and the event is marked handled only when the launch succeeds.
    /// </summary>
    private void ShowAppStore(object sender, RoutedEventArgs e)
    {
      try
      {
        var url = $"https://apps.autodesk.com/LORRAVEX/{LangHelper.GetAppStoreLanguage()}/Home/Index";
        var uri = new Uri(url);

        Process.Start(uri.ToString());
        e.Handled = true;
      }
      catch
      {
      }
    }


    /// <summary>
    /// The clicked element's DataContext is the package row. Nothing opens until the background
    /// check has set a usable update URL.
    /// </summary>
    private void UpdateClicked(object sender, RoutedEventArgs e)
    {
      if (!(sender is FrameworkElement element))
      {
        return;
      }

      var package = element.DataContext as ExchangePackage;
      if (package == null || !IsWebUrl(package.UpdateUrl))
      {
        return;
      }

      try
      {
        Process.Start(package.UpdateUrl.AbsoluteUri);
        e.Handled = true;
      }
      catch
      {
      }
    }

    /// <summary>
    /// Rejects null, relative and non-web URIs such as file paths, so Process.Start is only handed
    /// http or https addresses.
    /// </summary>
    private static bool IsWebUrl(Uri uri)
    {
      return uri != null && uri.IsAbsoluteUri &&
        (uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeHttp);
    }
  }

  public class AppManagerVMSampleData
  {
    public List<ExchangePackageSampleData> Packages { get; set; }
  }

  /// <summary>
  /// Exchange package plugin
  /// </summary>
  public class ExchangePackage : BaseVM, IExchangePackage
  {
    /// <summary>
    /// IsEnabled reads and writes through this native object on every access, while the other
    /// properties are copied once in the constructor.
    /// </summary>
    readonly LcOpExchangePackage m_package; // Plugin package

    public bool IsEnabled
    {
      get => m_package.GetEnabled();

      set => m_package.SetEnabled(value);
    }

    public string InstallPath { get; private set; }

    public string Name { get; private set; }

    public string Description { get; private set; }

    public string Author { get; private set; }

    public string Version { get; private set; }

    private bool m_has_update;

    /// <summary>
    /// Raises a change notification because the background version check sets this after the row is
    /// already displayed.
    /// </summary>
    public bool HasUpdate
    {
      get => m_has_update;

      set
      {
        m_has_update = value; OnPropertyChanged("HasUpdate");
      }
    }

    private Uri m_update_url;

    /// <summary>
    /// Set only by CheckVersions, and only to an absolute http or https URI; it stays null for
    /// packages without an update.
    /// </summary>
    public Uri UpdateUrl
    {
      get => m_update_url;

      set
      {
        m_update_url = value; OnPropertyChanged("UpdateUrl");
      }
    }

    public string ProductCode { get; private set; }

    public string UpgradeCode { get; private set; }

    public string AppNamespace { get; private set; }

    /// <summary>
    /// Joins namespace and upgrade code with a colon, e.g. "ns" and "{X}" give "ns:{X}".
    /// CheckVersions sends this as the app id and matches replies against it case-insensitively.
    /// </summary>
    public string StoreId
    {
      get { return AppNamespace + ":" + UpgradeCode; }
    }

    public BitmapSource Icon { get; private set; }

    public List<ExchangeComponent> Components { get; private set; }

    #region Constructor and Initializer

    public ExchangePackage(LcOpExchangePackage package) : base("ExchangePackage")
    {
      m_package = package;
      InstallPath = package.GetInstallPath();
      Name = package.GetName();
      Description = package.GetDescription();
      Author = package.GetAuthor();
      Version = package.GetVersion();
      ProductCode = package.GetProductCode();
      UpgradeCode = package.GetUpgradeCode();
      AppNamespace = package.GetAppNamespace();
      Components = new List<ExchangeComponent>();

      // Path.Combine returns the icon path unchanged when it is already rooted. If the file is
      // absent, Icon stays null.
      var iconpath = Path.Combine(InstallPath, package.GetIconPath());
      if (File.Exists(iconpath))
      {
        Icon = new BitmapImage(new Uri(iconpath));
      }

      int countComp = package.GetNumComponents();
      for (int comp = 0; comp < countComp; comp++)
      {
        // Each component's module name is stored as the component's FullPath.
        LcOpExchangeComponent component = package.GetComponent(comp);
        string folder = component.GetModuleName();
        Components.Add(new ExchangeComponent { FullPath = folder});
      }
    }

    #endregion
  }

  public class AppManagerVM
  {
    private List<ExchangePackage> m_packages;

    public IEnumerable<ExchangePackage> Packages
    {
      // Sorted by Name on every read; the underlying list keeps LcOpDB order.
      get { return m_packages.OrderBy(p => p.Name); }
    }

    public bool AppStoreLinkEnabled
    {
      get { return DarkSky.AllowDownloads_Wait(); }
    }

    public AppManagerVM()
    {
      InitList();
    }

    void InitList()
    {
      m_packages = new List<ExchangePackage>();
      int countPackages = LcOpDB.GetNumExchangePackages();
      for (int package = 0; package < countPackages; package++)
      {
        LcOpExchangePackage filePackage = LcOpDB.GetExchangePackage(package);
        ExchangePackage autodeskPackage = new ExchangePackage(filePackage);
        m_packages.Add(autodeskPackage);
      }

      // Check app store for updates
      if (DarkSkyUI.AllowUploads_Wait())
      {
        // The check runs off the UI thread so network latency does not block the dialog. All
        // exceptions are swallowed, so a failed request just leaves every HasUpdate false.
        ThreadPool.QueueUserWorkItem(obj => {
          try {
            CheckVersions();
          }
          catch {}
        });
      }
    }

    /// <summary>
    /// Sends one App entry per package, carrying StoreId as id and ProductCode as version, then
    /// scans the reply for App elements.
    /// </summary>
    void CheckVersions()
    {      
      // Version check
      StringBuilder body = new StringBuilder();
      body.Append(@"<?xml version=""1.0"" encoding=""UTF-8""?>");
      body.Append(@"<Request>");
      body.Append(@"<locale>en_us</locale>");
      body.Append(@"<Apps>");
      foreach (var p in m_packages)
      {
        body.Append(@"<App>");
        body.Append(@"<id>" + p.StoreId + "</id>");
        body.Append(@"<version>" + p.ProductCode + "</version>");
        body.Append(@"</App>");
      }
      body.Append(@"</Apps>");
      body.Append(@"</Request>");

      var request = Encoding.UTF8.GetBytes(body.ToString());

      var uri = new Uri(@"http://apps.autodesk.com/apps/v1/updates");
      WebRequest webrequest = WebRequest.Create(uri);
      webrequest.Method = "POST";
      webrequest.ContentType = "application/xml;charset=UTF-8";
      // The body must be written before GetResponse, which sends the request and waits for the
      // reply.
      using (Stream s = webrequest.GetRequestStream())
      {
        s.Write(request, 0, request.Length);
      }

      using (WebResponse response = webrequest.GetResponse())
      {
        StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
        string responseString = reader.ReadToEnd();

        XmlTextReader xml = new XmlTextReader(new StringReader(responseString));
        // With no resolver, the reader does not fetch external DTDs or entities referenced by the
        // reply.
        xml.XmlResolver = null;
        while (xml.Read())
        {
          if (xml.NodeType == XmlNodeType.Element)
          {
            switch (xml.Name)
            {
              case "App":
                string id = null, status = null;
                bool hasupdate = false;
                string url = null;
                // Steps past the App start tag so the loop begins at its first child.
                xml.Read();
                while (!xml.EOF && (xml.NodeType != XmlNodeType.EndElement || xml.Name != "App"))
                {
                  if (xml.NodeType == XmlNodeType.Element)
                  {
                    switch (xml.Name)
                    {
                      case "id":
                        // ReadElementContentAsString moves past the element's end tag, so the loop
                        // does not call Read again for handled elements.
                        id = xml.ReadElementContentAsString();
                        break;
                      case "updateStatus":
                        status = xml.ReadElementContentAsString();
                        break;
                      case "updateAvailable":
                        // Text that does not parse as a boolean leaves hasupdate false. Parsing is
                        // case-insensitive, so "True" also counts.
                        bool.TryParse(xml.ReadElementContentAsString(), out hasupdate);
                        break;
                      case "via":
                        url = xml.ReadElementContentAsString();
                        break;
                      default:
                        // Unknown child elements are read and discarded so the reader keeps
                        // advancing.
                        xml.ReadElementContentAsString();
                        break;
                    }
                  }
                  else
                  {
                    // Whitespace, text and end tags are skipped one node at a time.
                    xml.Read();
                  }
                }
                // A package is never reset to false here. A match also needs an absolute http or
                // https "via" value, otherwise it is left unchanged.
                if (id != null && hasupdate)
                {
                  // App has update available
                  var package = m_packages.Where(p => p.StoreId.Equals(id, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
                  if (package != null &&
                      Uri.TryCreate(url, UriKind.Absolute, out Uri updateUri) &&
                      (updateUri.Scheme == Uri.UriSchemeHttps || updateUri.Scheme == Uri.UriSchemeHttp))
                  {
                    package.HasUpdate = true;
                    package.UpdateUrl = updateUri;
                  }                  
                }
                break;
            }
          }
        }
        xml.Close();
      }
    }
  }
}
