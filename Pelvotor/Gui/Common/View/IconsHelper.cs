using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Application = System.Windows.Application;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    using PelvoTor.clr;
    public class IconsHelper : UserControl, IComponentConnector
    {
        private bool _contentLoaded;

        public IconsHelper()
        {
            InitializeComponent();
        }

        public static ImageSource LookupIcon(string resource_name)
        {
            if (!string.IsNullOrWhiteSpace(resource_name))
            {
                if (Application.Current.TryFindResource(resource_name + "Image") is ImageSource result)
                {
                    return result;
                }
                string absPath = string.Empty;
                if (LcUResource.FindDataFile("images", $"{resource_name}.png", out absPath))
                {
                    return GetBitmapImage(absPath, 16);
                }
            }
            return null;
        }

        private static BitmapImage GetBitmapImage(string abs_path, int width)
        {
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.UriSource = new Uri(abs_path);
            bitmapImage.DecodePixelWidth = width;
            bitmapImage.EndInit();
            return bitmapImage;
        }

        public static ImageSource MakeIcon(SavedItem item, int width, int height, params object[] args)
        {
            string iconResourceName = LcOpSavedItem.GetIconResourceName(item);
            if (!string.IsNullOrEmpty(iconResourceName) && Application.Current.TryFindResource(iconResourceName + "Dwg") is DrawingGroup drawingGroup)
            {
                Rect bounds = drawingGroup.Bounds;
                if ((double)width == bounds.Width && (double)height == bounds.Height)
                {
                    return new DrawingImage(drawingGroup);
                }
                DrawingGroup drawingGroup2 = drawingGroup.Clone();
                drawingGroup2.Transform = new ScaleTransform
                {
                    CenterX = bounds.Left + (bounds.Right - bounds.Left) * 0.5,
                    CenterY = bounds.Top + (bounds.Bottom - bounds.Top) * 0.5,
                    ScaleX = (double)width / bounds.Width,
                    ScaleY = (double)height / bounds.Height
                };
                return new DrawingImage(drawingGroup2);
            }
            return null;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (!_contentLoaded)
            {
                _contentLoaded = true;
                Uri resourceLocator = new Uri("/Pelvotor;component/wpf/resource%20dictionaries/iconshelper.xaml", UriKind.Relative);
                Application.LoadComponent(this, resourceLocator);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            _contentLoaded = true;
        }
    }
}
