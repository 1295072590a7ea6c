/*
 * Ribbon gallery of color swatches tied to the color command whose Id matches the gallery's Id.
 * All galleries share one static RoutedCommand, bound once for the RibbonItemControl class, and
 * its handlers find the gallery through the sender's DataContext. On idle updates and can-execute
 * queries the gallery reads the command's current color and moves Current to a matching swatch, or
 * to a new unlisted one. On execution, a picked swatch's color or a color chosen in a color dialog
 * is sent to the command. OnInitialized builds the swatch list and ends it with a hidden empty
 * item.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;


using Autodesk.Windows;
using Autodesk.Pelvotor.Gui.Command;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Generic;
using Autodesk.Pelvotor.Api.Interop;
using System.Drawing;
using CommandManager = Autodesk.Pelvotor.Gui.Command.CommandManager;


namespace Autodesk.Pelvotor.Gui.Roamer.AIRLook
{
    public class NWRibbonColorGallery : RibbonGallery, IIdleUpdate
    {
        #region Constructor.

        static NWRibbonColorGallery()
        {
            // Created once per type, so every gallery instance uses the same command object and
            // the single class binding below.
            gGalleryCommand = new RoutedCommand();
            System.Windows.Input.CommandManager.RegisterClassCommandBinding(typeof(RibbonItemControl),
                new CommandBinding(GalleryCommand, OnExecuteGalleryCommand, CanExecuteGalleryCommand));
        }

        public NWRibbonColorGallery()
        {
            // The shared command's execute handler expects its parameter to be either a color item
            // or a menu item.
            CommandHandler = GalleryCommand;
            IsVirtualizing = false;
            Initialized += new EventHandler(NWRibbonColorGallery_Initialized);
        }
        #endregion

        #region Public Properties.

        public static RoutedCommand GalleryCommand
        {
            get
            {
                return gGalleryCommand;
            }
        }
        #endregion

        #region Public Functions.

        /// <summary>
        /// Makes the swatch whose color equals cd current. It tries the current item first, then
        /// the first match in Items, and otherwise makes current a newly created item that is never
        /// added to Items. System.Drawing.Color equality also compares whether a color is named, so
        /// FromArgb(255, 0, 0, 0) does not match the Black swatch and takes the new-item path.
        /// </summary>
        public void SetCurrentColor(System.Drawing.Color cd)
        {
            NWRibbonColorItem rci;
            rci = this.Current as NWRibbonColorItem;

            //If current is correct no need to change anything.
            if (rci != null)
            {
                // A repeated call with the same unlisted color returns here, since the item
                // created for it earlier is already current.
                if (rci.Color == cd)
                {
                    return;
                }
            }

            //Find one and move there.
            int iCnt;
            // Linear search where the first equal swatch wins, so a color listed twice, such as
            // DarkGreen, always resolves to its earlier entry.
            for (iCnt = 0; iCnt < Items.Count; iCnt++)
            {
                rci = Items[iCnt] as NWRibbonColorItem;
                if (rci != null)
                {
                    if (rci.Color == cd)
                    {
                        this.Current = rci;
                        return;
                    }
                }
            }

            //Nothing found so create one and make it current.
            if (m_empty_item != null)
            {
                // Current passes through the hidden empty item before landing on the new item;
                // that item is null until OnInitialized has run.
                this.Current = m_empty_item;
            }

            rci = CreateNWRibbonColorItem(cd);
            if (rci != null)
            {
                this.Current = rci;
            }
        }

        public void IdleUpdate()
        {
            this.CanExecute();
        }

        protected override void OnInitialized(object sender, EventArgs e)
        {
            base.OnInitialized(sender, e);

            // Forty swatches are added in display order, and Black, as item 0, becomes current.
            ItemTemplate = (DataTemplate)System.Windows.Application.Current.Resources["AIRLook_ColorGalleryItemTemplate"];

            AddNWRibbonColorItem(System.Drawing.Color.Black);
            AddNWRibbonColorItem(System.Drawing.Color.Firebrick);
            AddNWRibbonColorItem(System.Drawing.Color.DarkOliveGreen);
            AddNWRibbonColorItem(System.Drawing.Color.DarkGreen);
            AddNWRibbonColorItem(System.Drawing.Color.SlateGray);
            AddNWRibbonColorItem(System.Drawing.Color.DarkBlue);
            AddNWRibbonColorItem(System.Drawing.Color.Indigo);
            AddNWRibbonColorItem(System.Drawing.Color.DimGray);
            AddNWRibbonColorItem(System.Drawing.Color.DarkRed);
            AddNWRibbonColorItem(System.Drawing.Color.SandyBrown);
            AddNWRibbonColorItem(System.Drawing.Color.Olive);
            AddNWRibbonColorItem(System.Drawing.Color.DarkGreen);
            AddNWRibbonColorItem(System.Drawing.Color.DarkSlateGray);
            AddNWRibbonColorItem(System.Drawing.Color.Blue);
            AddNWRibbonColorItem(System.Drawing.Color.DarkSlateBlue);
            AddNWRibbonColorItem(System.Drawing.Color.Gray);
            AddNWRibbonColorItem(System.Drawing.Color.Red);
            AddNWRibbonColorItem(System.Drawing.Color.Orange);
            AddNWRibbonColorItem(System.Drawing.Color.YellowGreen);
            AddNWRibbonColorItem(System.Drawing.Color.Green);
            AddNWRibbonColorItem(System.Drawing.Color.Aqua);
            AddNWRibbonColorItem(System.Drawing.Color.LightBlue);
            AddNWRibbonColorItem(System.Drawing.Color.Violet);
            AddNWRibbonColorItem(System.Drawing.Color.DarkGray);
            AddNWRibbonColorItem(System.Drawing.Color.Magenta);
            AddNWRibbonColorItem(System.Drawing.Color.Goldenrod);
            AddNWRibbonColorItem(System.Drawing.Color.Yellow);
            AddNWRibbonColorItem(System.Drawing.Color.Lime);
            AddNWRibbonColorItem(System.Drawing.Color.MediumTurquoise);
            AddNWRibbonColorItem(System.Drawing.Color.LightSkyBlue);
            AddNWRibbonColorItem(System.Drawing.Color.Plum);
            AddNWRibbonColorItem(System.Drawing.Color.Gainsboro);
            AddNWRibbonColorItem(System.Drawing.Color.HotPink);
            AddNWRibbonColorItem(System.Drawing.Color.BurlyWood);
            AddNWRibbonColorItem(System.Drawing.Color.LightGoldenrodYellow);
            AddNWRibbonColorItem(System.Drawing.Color.LightGreen);
            AddNWRibbonColorItem(System.Drawing.Color.PaleTurquoise);
            AddNWRibbonColorItem(System.Drawing.Color.PowderBlue);
            AddNWRibbonColorItem(System.Drawing.Color.MediumOrchid);

            AddNWRibbonColorItem(System.Drawing.Color.White);


            if (this.Items.Count > 0)
            {
                this.Current = Items[0];
            }

            // Appended after the swatches and hidden, so it takes no visible slot; SetCurrentColor
            // moves Current to it when no swatch matches.
            m_empty_item = new RibbonItem(); //Add the impty item at the end
            m_empty_item.IsVisible = false;
            this.Items.Add(m_empty_item);

        }

        #endregion
        #region Private Functions.
        /// <summary>
        /// Refreshes the gallery from its color command. It is disabled when no IColorCommand has
        /// this Id, otherwise enabled as the command reports. The current color is synced only
        /// while the command can execute, so a disabled gallery keeps its last swatch.
        /// </summary>
        private void CanExecute()
        {
            IColorCommand cmd = CommandManager.FindCommand(this.Id) as IColorCommand;
            if (cmd == null)
            {
                IsEnabled = false;
                return;
            }

            System.Drawing.Color current_color = System.Drawing.Color.Empty;

            int prefcallerinfo = 0;

            bool canExec = cmd.CanExecute(this, out current_color, out prefcallerinfo);
            if (canExec)
            {
                SetCurrentColor(current_color);
            }
            IsEnabled = canExec;
        }

        #endregion
        #region Event Handlers.

        private void NWRibbonColorGallery_Initialized(object sender, EventArgs e)
        {
            NWRibbonUtil.InitializeRibbonItem(this);
        }

        /// <summary>
        /// A RibbonMenuItem parameter opens a color dialog seeded with the saved custom colors,
        /// while an NWRibbonColorItem parameter supplies its own color. The command runs only when
        /// a color was chosen, so a cancelled dialog or any other parameter leaves drawingColor as
        /// Empty and nothing is executed.
        /// </summary>
        private static void OnExecuteGalleryCommand(object sender, ExecutedRoutedEventArgs args)
        {
            NWRibbonColorGallery gallery = ((FrameworkElement)sender).DataContext as NWRibbonColorGallery;

            if (gallery != null)
            {
                System.Drawing.Color drawingColor = System.Drawing.Color.Empty;

                RibbonMenuItem mi = args.Parameter as RibbonMenuItem;
                if (mi != null)
                {
                    System.Windows.Forms.ColorDialog cd = new System.Windows.Forms.ColorDialog();
                    CustomColorUtils.SetCustomColors(cd);

                    if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        System.Drawing.Color dc = cd.Color;
                        // The dialog's color is made current here; for a swatch click Current is
                        // not changed in this handler.
                        gallery.SetCurrentColor(dc);
                        drawingColor = dc;
                        // Custom colors are saved only on OK; a cancelled dialog skips this call.
                        CustomColorUtils.SaveCustomColorSelections(cd);
                    }
                }
                else
                {
                    NWRibbonColorItem rci = args.Parameter as NWRibbonColorItem;
                    if (rci != null)
                    {
                        drawingColor = rci.Color;
                    }
                }

                //Finally set the color if it was selected.

                IColorCommand cmd = CommandManager.FindCommand(gallery.Id) as IColorCommand;
                if (cmd == null)
                {
                    return;
                }

                if (drawingColor != System.Drawing.Color.Empty)
                {
                    cmd.Execute(gallery, drawingColor, LcUCIPExecutionContext.EU_UCIP_CONTEXT_RIBBON);
                }
            }
        }

        /// <summary>
        /// Refreshes the bound gallery on every can-execute query but always answers true; whether
        /// the gallery is usable is carried by its IsEnabled.
        /// </summary>
        private static void CanExecuteGalleryCommand(object sender, CanExecuteRoutedEventArgs args)
        {
            NWRibbonColorGallery gallery = ((FrameworkElement)sender).DataContext as NWRibbonColorGallery;
            if (gallery != null)
            {
                gallery.CanExecute();
            }
            args.CanExecute = true;
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Known colors get their KnownColor name as tooltip, and others use Color.Name, which for
        /// an ARGB color is its hex value; for example, FromArgb(255, 18, 52, 86) gives ff123456.
        /// </summary>
        private NWRibbonColorItem CreateNWRibbonColorItem(System.Drawing.Color cd)
        {
            NWRibbonColorItem rci = new NWRibbonColorItem();
            rci.Color = cd;
            if (cd.IsKnownColor)
            {
                rci.ToolTip = cd.ToKnownColor().ToString();
            }
            else
            {
                rci.ToolTip = cd.Name;
            }
            return rci;

        }

        private void AddNWRibbonColorItem(System.Drawing.Color cd)
        {
            NWRibbonColorItem rci;
            rci = CreateNWRibbonColorItem(cd);
            if (rci != null)
            {

                this.Items.Add(rci);
            }
        }
        #endregion

        #region Members.
        /// <summary>
        /// Shared by all instances and assigned in the static constructor.
        /// </summary>
        private static RoutedCommand gGalleryCommand;

        private RibbonItem m_empty_item = null;
        #endregion
    }
}
