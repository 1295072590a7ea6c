/*
 * View model for one sheet in a multi-sheet list. It is filled once from a SheetInfo and exposes
 * for binding the sheet's name, type images, thumbnail, state flags and a sorted property table.
 * Renaming, converting and double-clicking call the main document by the sheet's ID rather than
 * changing the fields here. The fields change only through the internal setters and SetName. From
 * construction it polls Application.Idle while the pane is visible, clears IsUnloaded once the
 * document reports the sheet converted, and then unsubscribes.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Utilities;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GUisettings = Autodesk.Pelvotor.Gui.DisplaySettings;

namespace Autodesk.Pelvotor.MultiSheet.VM
{
  using Autodesk.Pelvotor.Api.Interop;
  using LcUResource = PelvoTor.clr.LcUResource;

  public class SheetVM : BaseVM
  {
    private DelegateCommand<object> m_convert_load_sheet;

    private bool m_is_unload;

    private object m_thumbnail;

    private string m_display_name = null;

    private string m_id;

    /// <summary>
    /// Kept from SheetInfo and read again on each Properties get; a disposed collection yields an
    /// empty table.
    /// </summary>
    private InfoPropertyCategoryCollection m_property_categories = null;

    private bool m_active = false;

    private bool m_is_renaming = false;

    /// <summary>
    /// Set while the rename-conflict dialog is open, so that any Name set made during that time
    /// returns early.
    /// </summary>
    private bool m_lost_focus = false;

    private bool m_is_selected = false;

    public event EventHandler IsSelectedChanged;

    internal SheetVM(SheetInfo sheetInfo) : base("SheetVM")
    {
      // Subscribed before the sheet data is set. Application_Idle removes the handler itself once
      // the sheet is loaded, so each instance keeps it until then.
      Application.Idle += Application_Idle;
      SetSheetInfo(sheetInfo);
      DoubleClickCommand = new DelegateCommand<object>(OnDoubleClick);
    }

    public bool IsUnloaded
    {
      get => m_is_unload;
      internal set
      {
        if (m_is_unload == value) return;
        m_is_unload = value;
        OnPropertyChanged(PropertyUtils.GetName(() => IsUnloaded));
      }
    }

    public object Thumbnail
    {
      get
      {
        // A thumbnail loaded from the sheet takes precedence. Without one, a placeholder path is
        // looked up on every get and chosen by Type: Type2D gets the 2D image and every other type
        // gets the 3D one.
        if (m_thumbnail != null)
        {
          return m_thumbnail;
        }

        string file_name = null;
        string full_path = null;
        if (Type == SheetType.Type2D)
        {
          file_name = "multi-sheet_2D_thumb.png";
        }
        else
        {
          file_name = "multi-sheet_3D_thumb.png";
        }
        LcUResource.FindDataFile(GUisettings.ImageSubDir, file_name,
              out full_path, 62u);
        return full_path;
      }

      private set
      {
        if (m_thumbnail == value)
          return;
        m_thumbnail = value;
        OnPropertyChanged(PropertyUtils.GetName(() => Thumbnail));
      }
    }

    public string Name
    {
      get => m_display_name;
      set
      {
        // The setter never stores the value. It asks the document to rename the sheet, and the
        // displayed name changes only when SetName is called.
        if (m_display_name == value) return;
        if (m_lost_focus) return;
        var infoDoc = (DocumentInfo)Application.MainDocument.DocumentInfo;
        var sheetInfo = infoDoc.FindSheet(ID);
        var nameValue = value;
        int number = 1;
        bool is_changed = false;
        // Keeps expanding the name with a number until no sheet has it. The number carries the
        // next suffix between calls, and is_changed records that the typed name was altered.
        while (MultiSheetUtil.HasSameSheetName(nameValue))
        {
          is_changed = true;
          number = MultiSheetUtil.NameExpansionByNumber(ref nameValue, number);
        }

        if (is_changed)
        {
          var message = ((Pelvotor.Api.Plugins.Plugin)MultiSheetDockPane.MyPlugin)
                .TryGetString("Multi_Sheet_Rename_Message");
          string title = NWMessageBox.DefaultCaption;
          var prompt = string.Format(message, nameValue);
          m_lost_focus = true;
          // The dialog asks whether to accept the adjusted name. No abandons the rename, and Yes
          // falls through to apply nameValue.
          var result = NWMessageBox.Show(prompt, title,
                Gui.Interface.DialogButtons.YesNo, NWMessageBox.Icon.Error);
          if (result == Gui.Interface.NWDialogResult.No)
          {
            m_lost_focus = false;
            return;
          }
          m_lost_focus = false;
        }
        // Renames the sheet found by this view model's ID, using the name after any numeric
        // expansion.
        Application.MainDocument.DocumentInfo.EditDisplayName(sheetInfo, nameValue);
      }
    }

    internal void SetName(string name)
    {
      // Used for names coming from the document. Unlike the Name setter, it updates the field and
      // notifies without calling the document.
      if (name == m_display_name) return;
      m_display_name = name;
      OnPropertyChanged(PropertyUtils.GetName(() => Name));
    }

    internal SheetType Type { get; private set; }

    public string TypeImage
    {
      get
      {
        string file = null;
        string fileLocation = null;
        // Types other than Type2D and Type3D give null, as does an image that cannot be found.
        switch (Type)
        {
          case SheetType.Type3D:
            file = "multi-sheet_3D_sheet.png";
            break;

          case SheetType.Type2D:
            file = "multi-sheet_2D_sheet.png";
            break;

          default:
            return null;
        }

        if (ImageUtils.FindImage(file, out fileLocation))
        {
          return fileLocation;
        }
        return null;
      }
    }

    public string ConvertImage
    {
      get
      {
        string fileLocation;
        if (ImageUtils.FindImage("multi-sheet_conversion.png", out fileLocation))
        {
          return fileLocation;
        }
        return null;
      }
    }

    public string ID
    {
      get => m_id;
      private set
      {
        if (m_id == value)
          return;
        m_id = value;
        OnPropertyChanged(PropertyUtils.GetName(() => ID));
      }
    }

    public bool IsActive
    {
      get => m_active;
      internal set
      {
        if (m_active == value) return;
        m_active = value;
        OnPropertyChanged(PropertyUtils.GetName(() => IsActive));
      }
    }

    public bool IsRenaming
    {
      get => m_is_renaming;
      set
      {
        if (m_is_renaming == value) return;
        m_is_renaming = value;
        OnPropertyChanged(PropertyUtils.GetName(() => IsRenaming));
      }
    }

    public bool IsSelected
    {
      get => m_is_selected;
      set
      {
        // PropertyChanged fires before IsSelectedChanged, and both fire only on an actual change.
        if (value != m_is_selected)
        {
          m_is_selected = value;
          OnPropertyChanged(PropertyUtils.GetName(() => IsSelected));
          if (IsSelectedChanged != null)
            IsSelectedChanged(this, EventArgs.Empty);
        }
      }
    }

    public DelegateCommand<object> ConvertSheetCommand
    {
      get
      {
        // Created on first use and reused afterwards, so bindings always get the same command
        // instance.
        if (m_convert_load_sheet == null)
        {
          m_convert_load_sheet = new DelegateCommand<object>(DoConvertSheet);
        }
        return m_convert_load_sheet;
      }
    }

    public ICommand DoubleClickCommand { get; private set; }

    private void OnDoubleClick(object data)
    {
      SwitchLoadSheet();
    }

    private void DoConvertSheet(object obj)
    {
      // Both the NWC cache read and write options must be on before converting. If either is off,
      // the user is asked to turn both on.
      var readenable = LcUOption.GetBoolean("model.nwc.caching.read_enable");
      var writeenable = LcUOption.GetBoolean("model.nwc.caching.write_enable");
      if (!readenable || !writeenable)
      {
        var message = ((Api.Plugins.Plugin)MultiSheetDockPane.MyPlugin)
            .TryGetString("Multi_Sheet_NeedCacheOpen_Message");
        var result = NWMessageBox.Show(message, Gui.Interface.DialogButtons.OKCancel);
        // OK enables both options and Cancel stops without converting. Any other result continues
        // to the conversion with the options unchanged.
        if (result == Gui.Interface.NWDialogResult.OK)
        {
          LcUOption.SetBoolean("model.nwc.caching.read_enable", true);
          LcUOption.SetBoolean("model.nwc.caching.write_enable", true);
        }
        else if (result == Gui.Interface.NWDialogResult.Cancel)
        {
          return;
        }
      }
      Application.MainDocument.TryConvertSheet(this.ID);
    }

    private void SwitchLoadSheet()
    {
      // A double-click makes this sheet the document's active sheet, found by its ID.
      Application.MainDocument.TrySetActiveSheet(this.ID);
    }

    public IList<SheetProperties> Properties
    {
      get
      {
        // Keyed by "category_name", so rows come out sorted by category then property name; a
        // repeated key is made unique before it is added.
        var propertys = new SortedList<string, SheetProperties>();
        if (m_property_categories != null && (!m_property_categories.IsDisposed))
        {
          foreach (var category in m_property_categories)
          {
            var cate_name = category.DisplayName;
            foreach (var property in category.Properties)
            {
              // A blank category name becomes a dash. The check runs for each property but changes
              // cate_name only once.
              if (string.IsNullOrWhiteSpace(cate_name))
              {
                cate_name = "—";
              }
              // Categories named exactly hidden are left out of the table.
              if (cate_name == "hidden")
              {
                continue;
              }
              var data = new SheetProperties();
              data.Category = cate_name;
              data.DisplayName = property.DisplayName.ToString();
              if (property.Value.IsDateTime)
              {
                data.Value = DisplayDateTimeProperty(property.Value.ToDateTime());
              }
              else
              {
                data.Value = property.Value.ToDisplayString();
              }
              var key = data.Category + '_' + data.DisplayName;
              // For example, if General_Name is already taken, the next row with that category and
              // name is stored as General_Name_, and a third as General_Name__.
              while (propertys.ContainsKey(key))
              {
                key += '_';
              }
              propertys.Add(key, data);
            }
          }
        }
        // A new list is built on each get, so it reflects the categories as they are at that
        // moment.
        return propertys.Values;
      }
    }

    private string DisplayDateTimeProperty(DateTime utcTime)
    {
      string utcTimeLabel;

      // The UTC label includes the date only when the UTC and local times fall on different days
      // of the month. For example, 23:30 UTC viewed at UTC+9 is 08:30 the next day locally, so the
      // label also carries the UTC date.
      if (utcTime.Day != utcTime.ToLocalTime().Day)
      {
        utcTimeLabel = utcTime.ToString(
            System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern + " " +
            System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern + " 'GMT'");
      }
      else
      {
        utcTimeLabel = utcTime.ToString(
            System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern + " 'GMT'");
      }

      // The result is the local date and time, followed by the UTC time in parentheses and marked
      // GMT.
      return utcTime.ToLocalTime().ToString(
        System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern + " " +
        System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern) + " (" + utcTimeLabel + ")";
    }

    private void SetSheetInfo(SheetInfo sheet_info)
    {
      // IsActive starts false. IsUnloaded is true while the sheet is not yet converted for
      // loading, which is the state the idle handler waits on.
      this.ID = sheet_info.Id;
      this.SetName(sheet_info.DisplayName);
      this.IsActive = false;
      this.IsUnloaded = !sheet_info.CheckIsConvertedForLoad();
      this.Thumbnail = GetThumbnailByPath(sheet_info.Thumbnail);
      this.Type = sheet_info.SheetType;
      this.m_property_categories = sheet_info.PropertyCategories;
    }

    private BitmapImage GetThumbnailByPath(string path)
    {
      if (string.IsNullOrEmpty(path))
      {
        return null;
      }
      var img = System.Drawing.Image.FromFile(path);
      if (img == null)
      {
        return null;
      }
      // The image is stretched to a fixed 90 by 80 size regardless of its aspect ratio. It is then
      // re-encoded as PNG into memory for the WPF bitmap.
      var resized = new System.Drawing.Bitmap(img, new System.Drawing.Size(90, 80));
      System.IO.Stream stream = new MemoryStream();
      resized.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
      stream.Position = 0;
      var img_source = new BitmapImage();
      img_source.BeginInit();
      // The stream is rewound after Save before it is handed to the bitmap.
      img_source.StreamSource = stream;
      img_source.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
      img_source.EndInit();
      return img_source;
    }

    private void Application_Idle(object sender, EventArgs e)
    {
      // Polling happens only while the multi-sheet pane exists and is visible; otherwise each idle
      // tick does nothing.
      if (MultiSheetDockPane.MyPlugin != null && ((Api.Plugins.DockPanePlugin)MultiSheetDockPane.MyPlugin).Visible)
      {
        // An already loaded sheet needs no polling, so the handler detaches on its first visible
        // tick.
        if (this.IsUnloaded == false)
        {
          Application.Idle -= Application_Idle;
          return;
        }

        var infoDoc = (DocumentInfo)Application.MainDocument.DocumentInfo;
        var sheetInfo = infoDoc.FindSheet(ID);
        // A sheet that can no longer be found by ID keeps the handler attached.
        if (sheetInfo != null && sheetInfo.CheckIsConvertedForLoad())
        {
          this.IsUnloaded = false;
          Application.Idle -= Application_Idle;
        }
      }
    }
  }
}
