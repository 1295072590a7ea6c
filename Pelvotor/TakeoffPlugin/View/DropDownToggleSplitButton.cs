using Autodesk.Pelvotor.Api.Interop;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;

namespace Autodesk.Pelvotor.TakeoffPlugin.View
{
    using ContextMenu = System.Windows.Controls.ContextMenu;
    using LcUResource = PelvoTor.clr.LcUResource;

    /// <summary>
    /// The template must provide a button named PART_DropDown; without it the drop-down arrow does
    /// nothing.
    /// </summary>
    [TemplatePart(Name = "PART_DropDown", Type = typeof(Button))]
    [System.Windows.Markup.ContentProperty("Items")]
    [DefaultProperty("Items")]
    internal class DropDownToggleSplitButton : System.Windows.Controls.Primitives.ToggleButton
    {
        public static readonly DependencyProperty IsContextMenuOpenProperty =
            DependencyProperty.Register
            (
                "IsContextMenuOpen",
                typeof(bool),
                typeof(DropDownToggleSplitButton),
                new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsContextMenuOpenChanged))
            );

        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register
            (
                "ImageSource",
                typeof(string),
                typeof(DropDownToggleSplitButton),
                new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnImageSourceChanged))
            );

        /// <summary>
        /// A read and write bool property to control if the context menu is open.
        /// </summary>
        public bool IsContextMenuOpen
        {
            get { return (bool)GetValue(IsContextMenuOpenProperty); }
            set { SetValue(IsContextMenuOpenProperty, value); }
        }

        /// <summary>
        /// A read and write string property to control the path of image source.
        /// </summary>
        public string ImageSource
        {
            get { return (string)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        // When the IsContextMenuOpen is changed, open or close the context menu according to the value.
        private static void OnIsContextMenuOpenChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The menu is created on demand, so it is ensured before it is read.
            DropDownToggleSplitButton ddtsb = (DropDownToggleSplitButton)obj;
            ddtsb.EnsureContextMenuIsValid();

            // An empty menu is never opened, so IsContextMenuOpen may become true while no menu
            // shows.
            if (!ddtsb.ContextMenu.HasItems)
            {
                return;
            }

            bool isOpen = (bool)e.NewValue;
            // Only changes IsOpen when it differs, since the Opened and Closed handlers set this
            // property again and would otherwise loop.
            if (isOpen && !ddtsb.ContextMenu.IsOpen)
            {
                ddtsb.ContextMenu.IsOpen = true;
            }
            else if (!isOpen && ddtsb.ContextMenu.IsOpen)
            {
                ddtsb.ContextMenu.IsOpen = false;
            }
        }

        // When ImageSource is changed, change Content_Image source to new path.
        private static void OnImageSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            DropDownToggleSplitButton ddtsb = (DropDownToggleSplitButton)obj;

            // Looks up Content_Image in the applied template; before a template is applied, or
            // without that part, the image is left unchanged.
            Image image = ddtsb.Template.FindName("Content_Image", ddtsb) as Image;
            if (image != null)
            {
                string path = (string)e.NewValue;
                // int 16 width to avoid different sizes of images to occur blury images.
                image.Source = GetBitmapImage(path, 16);
            }
        }

        // Create a ContextMenu of the dropdown, and register events to synchronize the IsContextMenuOpen property.
        private void EnsureContextMenuIsValid()
        {
            // Created only once; its Opened and Closed events keep IsContextMenuOpen in step with
            // the menu, including when the menu closes itself.
            if (ContextMenu == null)
            {
                ContextMenu = new ContextMenu();
                // Anchors the menu below this button instead of at the mouse position.
                ContextMenu.PlacementTarget = this;
                ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                ContextMenu.Opened += (sender, routedEventArgs) => 
                {
                    IsContextMenuOpen = true;
                };
                ContextMenu.Closed += (sender, routedEventArgs) => 
                {
                    IsContextMenuOpen = false; 
                };
            }
        }

        // When the drop down button is clicked, toggle the context menu open or closed.
        private void OnDropdown()
        {
            EnsureContextMenuIsValid();

            if (!ContextMenu.HasItems)
            {
                return;
            }

            // Opening or closing the menu sets IsContextMenuOpen through the Opened and Closed
            // handlers.
            ContextMenu.IsOpen = !IsContextMenuOpen;
        }

        // To load an image as the icon of button according to the image path. 
        private static BitmapImage _GetBitmapImage(string image_name, int width)
        {
            // A null path gives no image rather than a failed Uri.
            if (image_name == null)
            {
                return null;
            }

            string image_path;
            LcUResource.FindDataFile("images", image_name, out image_path);

            BitmapImage icon = new BitmapImage();
            icon.BeginInit();
            icon.UriSource = new Uri(image_path);
            // Decoding at a fixed width, 16 here, gives icons of one size whatever the source
            // file's size.
            icon.DecodePixelWidth = width;
            icon.EndInit();

            return icon;
        }

        /// <summary>
        /// Memoized, so each name and width pair is loaded once and the same BitmapImage is reused
        /// by every button.
        /// </summary>
        static Func<string, int, BitmapImage> GetBitmapImage = MemoUtility.Memoize<string, int, BitmapImage>(_GetBitmapImage);
        // When the drop down button is clicked, call to open the menu.
        void OnDropdownClicked(object sender, RoutedEventArgs e)
        {
            OnDropdown();
            // Handled, so the click on the arrow does not also toggle the button itself.
            e.Handled = true;
        }

        // Setup the event handler for PART_DropDown.
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Looks up the arrow part each time a template is applied, since a new template brings
            // a new button.
            var arrowButton = this.Template.FindName("PART_DropDown", this) as ButtonBase;
            if (arrowButton != null)
            {
                arrowButton.Click += new RoutedEventHandler(OnDropdownClicked);
            }

            // Applies an ImageSource that was set before this template existed.
            Image image = this.Template.FindName("Content_Image", this) as Image;
            if (image != null && ImageSource != null)
            {
                image.Source = GetBitmapImage(ImageSource, 16);
            }
        }

        /// <summary>
        /// A read only propery to expose the ContextMenu's ItemCollction.
        /// </summary>
        public ItemCollection Items
        {
            // Reading Items creates the menu, so items declared in XAML as content go straight
            // into the context menu.
            get
            {
                EnsureContextMenuIsValid();
                return ContextMenu.Items;
            }
        }
    }
}
