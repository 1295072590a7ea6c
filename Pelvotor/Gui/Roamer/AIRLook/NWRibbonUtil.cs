/*
 * Keeps ribbon, quick access toolbar, application menu and help items in step with the commands
 * they stand for, and holds the visual-tree search helpers the ribbon code uses. Callers register
 * items in the static idle lists and the group dictionary. The idle methods then call IdleUpdate
 * on every item that implements IIdleUpdate. The ribbon pass also walks each tab, panel, row
 * panel, list button and list, setting IsVisible from the matching command's Visible flag and
 * hiding containers that have content but no visible children. MergeAIRLookResources must run
 * before InitializeRibbonItem, because tooltips are looked up in the application resources it
 * merges into; InitializeRibbonItem fills blank text, records default text, attaches a tooltip and
 * caches the undo and redo tooltips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Autodesk.Windows;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Common.View;

namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
   using LcUResource = PelvoTor.clr.LcUResource;
   using LcUSession = PelvoTor.clr.LcUSession;
   public static class NWRibbonUtil
   {
      /// <summary>
      /// Default text per item, keyed by item reference. SetItemDefaultText overwrites any earlier
      /// entry, and GetItemDefaultText returns an empty string for an item never recorded; entries
      /// are never removed, so the static dictionary keeps every recorded item referenced.
      /// </summary>
      private static Dictionary<RibbonItem, string> m_default_text_list = new Dictionary<RibbonItem, string>();
      /// <summary>
      /// Null until RibbonItemGroups is assigned; while it is null, UpdateGroupRibbonItems returns
      /// without doing anything.
      /// </summary>
      private static Dictionary<string, RibbonItemCollection> m_ribbon_item_groups;
      /// <summary>
      /// This and the next three lists are assigned through their properties; a null list makes the
      /// matching IdleUpdate method return at once.
      /// </summary>
      private static List<RibbonItem> m_idleUpdateRibbonItems = null;
      private static List<RibbonItem> m_idleUpdateQATItems = null;
      private static List<RibbonItem> m_idleUpdateMenuItems = null;
      private static List<RibbonItem> m_idleUpdateHelpItems = null;
      /// <summary>
      /// Set only after the merged dictionary has been added, so later calls to
      /// MergeAIRLookResources do not add the same dictionaries a second time.
      /// </summary>
      private static bool m_is_resource_merged = false;

      /// <summary>
      /// The application's resources, where the merged ribbon resources and tooltips are looked up.
      /// </summary>
      internal static ResourceDictionary Resources
      {
         get { return Application.Current.Resources; }
      }

      /// <summary>
      /// Contains undo cached tooltip
      /// </summary>
      private static RibbonToolTip m_undo_tooltip;
      /// <summary>
      /// Filled by InitializeTooltip when the undo item is initialised; null before that, or when
      /// that item's tooltip is the placeholder string rather than a RibbonToolTip.
      /// </summary>
      internal static RibbonToolTip UndoToolTip
      {
         get
         {
            return m_undo_tooltip;
         }
      }

      /// <summary>
      /// Contains redo cached tooltip
      /// </summary>
      private static RibbonToolTip m_redo_tooltip;
      /// <summary>
      /// Filled by InitializeTooltip for the redo item, with the same null cases as the undo
      /// tooltip.
      /// </summary>
      internal static RibbonToolTip RedoToolTip
      {
         get
         {
            return m_redo_tooltip;
         }
      }

      /// <summary>
      /// Depth-first search that checks the element before its children and visits children in
      /// index order, returning the first FrameworkElement whose Name matches, or null when nothing
      /// matches or the element is null.
      /// </summary>
      internal static Visual GetDescendantByName(Visual element, string name)
      {
         Visual childVisual;
         if (element == null)
         {
            return null;
         }

         if (element is FrameworkElement && (element as FrameworkElement).Name == name)
         {
            return element;
         }

         childVisual = null;

         // Applying the template first builds the control's template parts into the visual tree,
         // so a control that has not been rendered yet can still report the children searched
         // below.
         if (element is FrameworkElement)
         {
            (element as FrameworkElement).ApplyTemplate();
         }

         for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
         {
            Visual vChild = VisualTreeHelper.GetChild(element, i) as Visual;
            childVisual = GetDescendantByName(vChild, name);
            if (childVisual != null)
            {
               break;
            }
         }

         return childVisual;
      }


      /// <summary>
      /// Matches only elements whose exact runtime type is RibbonItemControl, so subclasses are not
      /// matched, and whose DataContext is a RibbonItem with the given Id. Unlike the search by
      /// name it applies no templates, so it only reaches controls whose children already exist.
      /// </summary>
      internal static Visual GetDescendantById(Visual element, string id)
      {
         Visual childVisual;
         if (element == null)
         {
            return null;
         }


         if (element.GetType() == typeof(RibbonItemControl))
         {
            RibbonItemControl ribbonItemControl = element as RibbonItemControl;
            if (ribbonItemControl != null && ribbonItemControl.DataContext != null)
            {
               RibbonItem item = ribbonItemControl.DataContext as RibbonItem;
               if (item.Id == id)
               {
                  return element;
               }
            }
         }

         childVisual = null;

         for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
         {
            Visual vChild = VisualTreeHelper.GetChild(element, i) as Visual;
            childVisual = GetDescendantById(vChild, id);
            if (childVisual != null)
            {
               break;
            }
         }

         return childVisual;
      }


      /// <summary>
      /// Uses IsInstanceOfType, so an element of a derived type also matches; the element itself is
      /// returned when it matches, before any child is searched.
      /// </summary>
      internal static Visual GetDescendantByType(Visual element, Type typeToFind)
      {
         Visual childVisual;
         if (element == null)
         {
            return null;
         }

         if (typeToFind.IsInstanceOfType(element))
         {
            return element;
         }

         childVisual = null;

         for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
         {
            Visual vChild = VisualTreeHelper.GetChild(element, i) as Visual;
            childVisual = GetDescendantByType(vChild, typeToFind);
            if (childVisual != null)
            {
               break;
            }
         }

         return childVisual;

      }

      /// <summary>
      /// Follows the TemplatedParent chain rather than the visual parent, climbing from a template
      /// part to the control whose template created it, until an element of type T is found; null
      /// when the chain ends. The element passed in must not be null.
      /// </summary>
      internal static T GetTemplatedAncestor<T>(FrameworkElement element) where T : FrameworkElement
      {
         if (element is T)
         {
            return element as T;
         }

         if (element.TemplatedParent != null && element.TemplatedParent is FrameworkElement)
         {
            return GetTemplatedAncestor<T>(element.TemplatedParent as FrameworkElement);
         }

         return null;
      }

      /// <summary>
      /// Refreshes every item in the named group, and one level of children inside list buttons and
      /// lists; an unknown group name or an unset dictionary changes nothing.
      /// </summary>
      internal static void UpdateGroupRibbonItems(string groupName)
      {

         if (m_ribbon_item_groups == null)
         {
            return;
         }

         RibbonItemCollection items = null;
         m_ribbon_item_groups.TryGetValue(groupName, out items);
         if (items != null)
         {
            foreach (RibbonItem item in items)
            {
               UpdateRibbonItem(item as RibbonItem);
               if (item is RibbonListButton)
               {
                  foreach (RibbonItem ribitem in (item as RibbonListButton).Items)
                  {
                     UpdateRibbonItem(ribitem as RibbonItem);
                  }
               }
               else if (item is RibbonList)
               {
                  foreach (RibbonItem ribitem in (item as RibbonList).Items)
                  {
                     UpdateRibbonItem(ribitem as RibbonItem);
                  }
               }
            }
         }
      }

      /// <summary>
      /// An object that implements IIdleUpdate only gets IdleUpdate. Otherwise, if it is an
      /// ICommand, CanExecute is called with the object itself as the parameter and the result is
      /// discarded, so only what CanExecute does while it runs has any effect.
      /// </summary>
      internal static void UpdateRibbonItem(object parameter)
      {
         IIdleUpdate updateItem = parameter as IIdleUpdate;
         if (updateItem != null)
         {
            updateItem.IdleUpdate();
            return;
         }

         System.Windows.Input.ICommand command = parameter as System.Windows.Input.ICommand;
         if (command != null)
         {
            command.CanExecute(parameter);
         }
      }

      internal static List<RibbonItem> IdleUpdateRibbonItems
      {
         get
         {
            return m_idleUpdateRibbonItems;
         }
         set
         {
            m_idleUpdateRibbonItems = value;
         }
      }

      internal static List<RibbonItem> IdleUpdateQATItems
      {
         get
         {
            return m_idleUpdateQATItems;
         }
         set
         {
            m_idleUpdateQATItems = value;
         }
      }

      internal static List<RibbonItem> IdleUpdateMenuItems
      {
         get
         {
            return m_idleUpdateMenuItems;
         }
         set
         {
            m_idleUpdateMenuItems = value;
         }
      }
      internal static List<RibbonItem> IdleUpdateAppFrameHelpItems
      {
         get
         {
            return m_idleUpdateHelpItems;
         }
         set
         {
            m_idleUpdateHelpItems = value;
         }
      }

      /// <summary>
      /// Runs IdleUpdate on the registered ribbon items and then a visibility pass over every tab.
      /// Unlike the quick access toolbar and help passes, this one also recomputes visibility for
      /// panels, rows and lists.
      /// </summary>
      internal static void IdleUpdateRibbonItemsState()
      {
         if (IdleUpdateRibbonItems == null)
            return;

         foreach (var item in IdleUpdateRibbonItems)
         {
            IIdleUpdate updateItem = item as IIdleUpdate;
            if (updateItem != null)
            {
               updateItem.IdleUpdate();
            }
         }

         if (NWRibbonControl.Instance != null && NWRibbonControl.Instance.Tabs != null)
         {
            foreach (var ribbonTab in NWRibbonControl.Instance.Tabs)
            {
               NWRibbonUtil.UpdateVisibleProps(ribbonTab);
            }
         }
      }

      /// <summary>
      /// Quick access toolbar items only get IdleUpdate; no visibility is recomputed here.
      /// </summary>
      internal static void IdleUpdateQATItemsState()
      {
         if (IdleUpdateQATItems == null)
            return;

         foreach (var item in IdleUpdateQATItems)
         {
            IIdleUpdate updateItem = item as IIdleUpdate;
            if (updateItem != null)
            {
               updateItem.IdleUpdate();
            }
         }
      }

      /// <summary>
      /// After the item updates, the application menu recomputes its own visibility when it exists.
      /// </summary>
      internal static void IdleUpdateMenuItemsState()
      {
         if (IdleUpdateMenuItems == null)
            return;

         foreach (var item in IdleUpdateMenuItems)
         {
            IIdleUpdate updateItem = item as IIdleUpdate;
            if (updateItem != null)
            {
               updateItem.IdleUpdate();
            }
         }

         if (NWAppMenu.Instance != null)
         {
            NWAppMenu.Instance.UpdateMenuVisibility();
         }
      }

      /// <summary>
      /// Help menu items of the application frame only get IdleUpdate.
      /// </summary>
      internal static void IdleUpdateAppFrameHelpMenu()
      {
         if (IdleUpdateAppFrameHelpItems == null)
            return;

         foreach (var item in IdleUpdateAppFrameHelpItems)
         {
            IIdleUpdate updateItem = item as IIdleUpdate;
            if (updateItem != null)
            {
               updateItem.IdleUpdate();
            }
         }
      }

      /// <summary>
      /// Recomputes every panel first, then sets plugin tabs visible from UpdatePluginTab; the
      /// visibility of other tabs is not changed here, and a null tab is ignored.
      /// </summary>
      internal static void UpdateVisibleProps(RibbonTab ribbontab)
      {

         if (ribbontab != null)
         {
            for (int index = 0; index < ribbontab.Panels.Count; index++)
            {
               UpdateVisibleProps(ribbontab.Panels[index]);
            }

            if (NWRibbonControl.Instance.IsPluginTab(ribbontab))
            {
               ribbontab.IsVisible = NWRibbonControl.Instance.UpdatePluginTab(ribbontab);
            }
         }

      }

      /// <summary>
      /// Breaks and separators count neither as content nor as visible. Row panels, list buttons
      /// and lists are recomputed by their own overloads. Any other item takes IsVisible from the
      /// command found by its Id, or keeps its current value when none is found, and still counts
      /// as content. Example: a separator plus two buttons whose commands have Visible false gives
      /// foundContent true and foundVisible false, so the panel is hidden.
      /// </summary>
      internal static void UpdateVisibleProps(RibbonPanel ribbonpanel)
      {
         RibbonPanelSource content = ribbonpanel.Source;

         bool foundVisible = false;
         bool foundContent = false;

         for (int index = 0; index < content.Items.Count; index++)
         {
            if (content.Items[index] is RibbonRowPanel)
            {
               UpdateVisibleProps(content.Items[index] as RibbonRowPanel);
               if (content.Items[index].IsVisible == true)
               {
                  foundVisible = true;
               }
               foundContent = true;
            }
            else if (!(content.Items[index] is RibbonPanelBreak) && !(content.Items[index] is RibbonSeparator))
            {
               if (content.Items[index] is RibbonListButton)
               {
                  RibbonListButton tempLB = content.Items[index] as RibbonListButton;
                  UpdateVisibleProps(tempLB);
                  if (tempLB.IsVisible == true)
                  {
                     foundVisible = true;
                  }
                  foundContent = true;
               }
               else if (content.Items[index] is RibbonList)
               {
                  RibbonList tempLB = content.Items[index] as RibbonList;
                  UpdateVisibleProps(tempLB);
                  if (tempLB.IsVisible == true)
                  {
                     foundVisible = true;
                  }
                  foundContent = true;
               }
               else
               {
                  // Items whose Id matches no command keep whatever IsVisible they already had,
                  // and that value still decides whether the panel shows.
                  IBaseCommand logicCmd = CommandManager.FindCommand(content.Items[index].Id);
                  if (logicCmd != null)
                  {
                     content.Items[index].IsVisible = logicCmd.Visible;
                  }
                  if (content.Items[index].IsVisible == true)
                  {
                     foundVisible = true;
                  }
                  foundContent = true;
               }
            }
         }

         // A panel is hidden when it has no counted items or none is visible, and shown again
         // once one of its items is visible.
         if (!foundContent || !foundVisible)
         {
            ribbonpanel.IsVisible = false;
         }
         else
         {
            ribbonpanel.IsVisible = true;
         }
      }

      /// <summary>
      /// Classifies items the same way as a panel, skipping row breaks and separators. Unlike a
      /// panel, a row with no counted items keeps its current IsVisible.
      /// </summary>
      internal static void UpdateVisibleProps(RibbonRowPanel ribbonrowpanel)
      {
         bool foundVisible = false;
         bool foundContent = false;

         for (int index = 0; index < ribbonrowpanel.Items.Count; index++)
         {
            if (!(ribbonrowpanel.Items[index] is RibbonRowBreak) && !(ribbonrowpanel.Items[index] is RibbonSeparator))
            {
               if (ribbonrowpanel.Items[index] is RibbonListButton)
               {
                  RibbonListButton tempLB = ribbonrowpanel.Items[index] as RibbonListButton;
                  UpdateVisibleProps(tempLB);
                  if (tempLB.IsVisible == true)
                  {
                     foundVisible = true;
                  }
                  foundContent = true;
               }
               else if (ribbonrowpanel.Items[index] is RibbonList)
               {
                  RibbonList tempLB = ribbonrowpanel.Items[index] as RibbonList;
                  UpdateVisibleProps(tempLB);
                  if (tempLB.IsVisible == true)
                  {
                     foundVisible = true;
                  }
                  foundContent = true;
               }
               else
               {
                  IBaseCommand logicCmd = CommandManager.FindCommand(ribbonrowpanel.Items[index].Id);
                  if (logicCmd != null)
                  {
                     ribbonrowpanel.Items[index].IsVisible = logicCmd.Visible;
                  }
                  if (ribbonrowpanel.Items[index].IsVisible == true)
                  {
                     foundVisible = true;
                  }
                  foundContent = true;
               }
            }
         }

         // A row holding only breaks and separators is left as it is; the enclosing panel still
         // counts it as content and reads its existing IsVisible.
         if (foundContent)
         {
            ribbonrowpanel.IsVisible = foundVisible;
         }
      }

      /// <summary>
      /// The button's own command sets IsVisible first, but any children then override it: a button
      /// whose command is visible but whose two children are both hidden ends up hidden. Only a
      /// button with no children keeps the value from its own command.
      /// </summary>
      internal static void UpdateVisibleProps(RibbonListButton ribbonlistbutton)
      {
         IBaseCommand logicCmd = CommandManager.FindCommand(ribbonlistbutton.Id);
         if (logicCmd != null)
         {
            ribbonlistbutton.IsVisible = logicCmd.Visible;
         }

         bool foundItem = false;
         for (int index = 0; index < ribbonlistbutton.Items.Count; index++)
         {
            IBaseCommand logicCmdTemp = CommandManager.FindCommand(ribbonlistbutton.Items[index].Id);
            if (logicCmdTemp != null)
            {
               ribbonlistbutton.Items[index].IsVisible = logicCmdTemp.Visible;
            }

            if (ribbonlistbutton.Items[index].IsVisible == true)
            {
               foundItem = true;
            }
         }

         if (ribbonlistbutton.Items.Count > 0)
         {
            ribbonlistbutton.IsVisible = foundItem;
         }
      }


      /// <summary>
      /// Works like the list button rule, except that entries which are not RibbonItem are skipped
      /// and do not count as content; a list with no such entries keeps the value from its own
      /// command.
      /// </summary>
      internal static void UpdateVisibleProps(RibbonList ribbonlist)
      {
         IBaseCommand logicCmd = CommandManager.FindCommand(ribbonlist.Id);
         if (logicCmd != null)
         {
            ribbonlist.IsVisible = logicCmd.Visible;
         }

         bool foundItem = false;
         bool foundcontent = false;
         for (int index = 0; index < ribbonlist.Items.Count; index++)
         {
            RibbonItem item = ribbonlist.Items[index] as RibbonItem;
            if (item != null) 
            {
               foundcontent = true;

               IBaseCommand logicCmdTemp = CommandManager.FindCommand(item.Id);
               if (logicCmdTemp != null)
               {
                  item.IsVisible = logicCmdTemp.Visible;
               }

               if (item.IsVisible)
               {
                  foundItem = true;
               }
            }
         }

         if ( foundcontent )
         {
            ribbonlist.IsVisible = foundItem;
         }
      }

      /// <summary>
      /// Ribbon items grouped by group name.
      /// </summary>
      internal static Dictionary<string, RibbonItemCollection> RibbonItemGroups
      {
         get
         {
            return m_ribbon_item_groups;
         }
         set
         {
            m_ribbon_item_groups = value;
         }
      }


      /// <summary>
      /// Merges NW Custom Ribbon Item resources and their translated resources
      /// if found. Localized tooltips adopt directory structure of Pelvotor GUI resources (from v2012)
      /// e.g. en for US, en-gb for UK, ja for Japanese, etc.
      /// </summary>
      /// <returns></returns>
      /// <example>
      /// /gui/bin/dotnet/NWCustomRibbonItems.xaml -> NWCustomRibbonItems.xaml
      /// /gui/bin/dotnet/en-gb/NWCustomRibbonItems.xaml -> NWCustomRibbonItems.xaml for UK
      /// </example>
      public static void MergeAIRLookResources()
      {
         // The merged resources go into Application.Current.Resources, so a missing WPF
         // application is reported with an explicit exception before anything is loaded.
         if (Application.Current == null) { throw new NullReferenceException("System.Windows.Application.Current must be set."); }
         if (m_is_resource_merged == true) { return; }

         // The base dictionary comes from a component resource in the assembly. The localised
         // files below are merged into it rather than into the application, so everything is added
         // to the application as one entry at the end.
         ResourceDictionary mainDict = ResourceDictionaryHelper.LoadDictionary("/Pelvotor;component/themes/nwcustomribbonitems.xaml");

         //
         // Check if I need translations for tooltips for ribbon items
         //
         string customRibbonTipsFile = "pelvotor_tooltips.xaml";
         string customRibbonTipsPath = string.Empty;
         // A localised copy of the tooltip file is merged only when FindLocalisedDataFile reports
         // one and returns its path; otherwise only the base dictionary's entries are used.
         if (LcUResource.FindLocalisedDataFile(null, customRibbonTipsFile, out customRibbonTipsPath) == true)
         {
            ResourceDictionary tooltipsDict = LoadXamlResources(customRibbonTipsPath) as ResourceDictionary;
            if(tooltipsDict != null)
               mainDict.MergedDictionaries.Add(tooltipsDict);
         }

         //
         // Check if I need AppFrame resources "Menu-Help-Licensing"
         //
         string licensedTipsFile = LcUSession.GetWideString("gui.appframeresources");
         string licensedTipsPath = string.Empty;
         if (LcUResource.FindLocalisedDataFile(null, licensedTipsFile, out licensedTipsPath) == true)
         {
            ResourceDictionary tooltipsDict = LoadXamlResources(licensedTipsPath) as ResourceDictionary;
            if (tooltipsDict != null)
               mainDict.MergedDictionaries.Add(tooltipsDict);
         }

         // Tooltip lookups through the application resources, as in InitializeTooltip, see these
         // entries only after this line. In WPF a dictionary's own keys win over its merged
         // dictionaries, and later merged dictionaries win over earlier ones, so on duplicate keys
         // the base file wins, then the frame resources, then the tooltips.
         Application.Current.Resources.MergedDictionaries.Add(mainDict);
         m_is_resource_merged = true;
      }

      /// <summary>
      /// Helper method to get XAML from resource without executing as an executable.
      /// </summary>
      /// <param name="xamlFile"></param>
      /// <returns></returns>
      internal static Object LoadXamlResources(string xamlFile)
      {
         // Parses a loose XAML file from a path and returns its root object, which the caller
         // casts. With XmlResolver set to null the reader does not fetch external DTDs or
         // entities. Parse errors from XamlReader.Load reach the caller.
         Object xamlObject = null;
         System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(xamlFile);
         reader.XmlResolver = null;
         xamlObject = System.Windows.Markup.XamlReader.Load(reader);
         reader.Close();
         return xamlObject;
      }

      /// <summary>
      /// Initialises text properties for Ribbon/Quick Access Toolbar/AppFrame items. 
      /// </summary>
      /// <param name="item">Ribbon, Quick Access Toolbar or AppFrame item</param>
      /// <param name="logicCmd">Command or Menu instance which is the item's logical handler.</param>
      internal static void InitializeRibbonItemText(RibbonItem item, IBaseCommand logicCmd)
      {
         // Text is filled only when it is null, empty or exactly one space; existing text and a
         // null command leave the item unchanged. The accelerator marker is removed from the
         // command text first.
         if (logicCmd != null)
         {
            if (string.IsNullOrEmpty(item.Text) || item.Text.Equals(" "))
            {
               item.Text = CommandManager.RemoveAccelerator(logicCmd.Text);
            }
         }
      }

      /// <summary>
      /// Only items backed by a ToggleCommand with a SmallestIcon get a new image, decoded at 16 by
      /// 16; the source and decode sizes must be set between BeginInit and EndInit. Other items
      /// keep their current image.
      /// </summary>
      internal static void SetImageToSmallestCommandIcon(RibbonItem item)
      {
         ToggleCommand toggleLogicCmd = CommandManager.FindCommand(item.Id) as ToggleCommand;
         if (toggleLogicCmd != null && toggleLogicCmd.SmallestIcon != null)
         {
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.UriSource = toggleLogicCmd.SmallestIcon;
            bitmap.DecodePixelHeight = 16;
            bitmap.DecodePixelWidth = 16;
            bitmap.EndInit();
            item.Image = bitmap;

         }
      }

      /// <summary>
      /// Initialises text, default text and tooltip of an item from its command or menu.
      /// </summary>
      /// <param name="item"></param>
      internal static void InitializeRibbonItem(RibbonItem item)
      {
         // Commands are searched before menus with the same Id. Text is filled before the default
         // text is recorded, so the recorded value is the filled text. The tooltip comes last
         // because its missing-tooltip placeholder uses item.Text.
         IBaseCommand logicCmd = CommandManager.FindCommand(item.Id);
         if (logicCmd == null)
         {
            logicCmd = CommandManager.FindMenu(item.Id);
         }
         InitializeRibbonItemText(item, logicCmd);
         SetItemDefaultText(item, item.Text);
         InitializeTooltip(item, logicCmd);
      }

      /// <summary>
      /// Set Item default text
      /// </summary>
      /// <param name="item"></param>
      /// <param name="text"></param>
      public static void SetItemDefaultText(RibbonItem item, string text)
      {
         // The indexer adds or overwrites, so recording an item twice keeps only the last text.
         m_default_text_list[item] = text;
      }

      /// <summary>
      /// Initializes the tooltip based upon information in Tooltips.xaml...
      /// </summary>
      /// <param name="item"></param>
      /// <param name="logicCmd"></param>
      public static void InitializeTooltip(RibbonItem item, IBaseCommand logicCmd)
      {
         // An existing tooltip is kept. Otherwise the key "cmd_" plus the Id is tried before the
         // bare Id; for example, the Id RoamerGUI_EDIT_UNDO tries cmd_RoamerGUI_EDIT_UNDO and then
         // RoamerGUI_EDIT_UNDO. A missing key or a resource of another type gives null.
         if (item.ToolTip == null)
         {
            RibbonToolTip tooltip = Application.Current.Resources["cmd_" + item.Id] as RibbonToolTip;
            if (tooltip == null)
            {
               tooltip = Application.Current.Resources[item.Id] as RibbonToolTip;
            }
            if (tooltip != null)
            {
               IToggleCommand tcl = logicCmd as IToggleCommand;
               if (tcl != null)
               {
                  // The shortcut text comes from a toggle command and is null when that command
                  // has no shortcut; other command types leave the tooltip's shortcut as it is.
                  tooltip.Shortcut = (tcl.Shortcut == null) ? (null) : (tcl.Shortcut.ToString());
               }
            }
            item.ToolTip = tooltip;
         }
         if (item.ToolTip == null)
         {
            // Items with no tooltip resource get a plain string that includes their text, so an
            // item with the text Open shows "MISSING TOOLTIP" followed by "(Open)" on the next
            // line.
            item.ToolTip = "MISSING TOOLTIP" + "\n(" + item.Text + ")";
         }
         // The undo and redo tooltips are cached for UndoToolTip and RedoToolTip; the cast gives
         // null when the item ended up with the placeholder string.
         if (item.Id == "RoamerGUI_EDIT_UNDO")
         {
            m_undo_tooltip = item.ToolTip as RibbonToolTip;
         }
         else if (item.Id == "RoamerGUI_EDIT_REDO")
         {
            m_redo_tooltip = item.ToolTip as RibbonToolTip;
         }
      }

      /// <summary>
      /// Returns the text recorded by SetItemDefaultText, or an empty string when the item was
      /// never recorded.
      /// </summary>
      public static string GetItemDefaultText(RibbonItem item)
      {
         return (m_default_text_list.ContainsKey(item) == true) ? m_default_text_list[item] : string.Empty;
      }

      /// <summary>
      /// Builds the Uri from the image's string form, so this only works for images whose string
      /// form is an absolute URI; new Uri throws UriFormatException for other strings. A null image
      /// or an empty string gives null.
      /// </summary>
      public static Uri GetImageUri(ImageSource image)
      {
         if (image == null) { return null; }
         string uriString = image.ToString();
         if (string.IsNullOrEmpty(uriString)) { return null; }

         return new Uri(uriString);
      }
   }
}
