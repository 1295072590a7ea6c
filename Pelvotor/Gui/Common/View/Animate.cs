using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    /// <summary>
    /// Provides support for animation of frame images
    /// </summary>
    public static class Animate
    {
        /// <summary>
        /// Initializes static members of the <see cref="Animate" /> class.
        /// </summary>
        static Animate()
        {
            // Registered in the static constructor so ImageProperty is set before any XAML can use
            // the attached property.
            ImageProperty =
                DependencyProperty.RegisterAttached("Image", typeof(ObjectAnimationUsingKeyFrames), typeof(Animate),
                    new PropertyMetadata(ImageChanged));
        }

        /// <summary>
        /// Gets the image property.
        /// </summary>
        /// <value>The image property.</value>
        public static DependencyProperty ImageProperty { get; private set; }

        /// <summary>
        /// Gets the image property on the object
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(Image))]
        public static ObjectAnimationUsingKeyFrames GetImage(DependencyObject obj)
        {
            return (ObjectAnimationUsingKeyFrames) obj.GetValue(ImageProperty);
        }

        /// <summary>
        /// Sets the image property on the object
        /// </summary>
        public static void SetImage(DependencyObject obj, ObjectAnimationUsingKeyFrames value)
        {
            obj.SetValue(ImageProperty, value);
        }

        /// <summary>
        /// Initializes the image when the property changes
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void ImageChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ObjectAnimationUsingKeyFrames animation = (ObjectAnimationUsingKeyFrames) e.NewValue;
            // Attaching this property to anything other than an Image throws here.
            Image image = (Image) obj;

            // Nothing starts when the value is set; the storyboard is built and started on Loaded.
            image.Loaded += ImageLoaded;
        }

        /// <summary>
        /// Links the animation to the image when the image has been loaded
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private static void ImageLoaded(object sender, RoutedEventArgs e)
        {
            // Only the image's own Loaded event is handled.
            if (sender != e.OriginalSource)
            {
                return;
            }

            // Each Loaded builds and starts a fresh storyboard, so an image that is unloaded and
            // loaded again restarts the animation.
            Image image = (Image) sender;
            ObjectAnimationUsingKeyFrames animation = GetImage(image);
            Storyboard board = new Storyboard();
            board.Children.Add(animation);
            Storyboard.SetTarget(animation, image);
            // Key frame values are assigned to Image.Source, so each must be an ImageSource.
            Storyboard.SetTargetProperty(animation, new PropertyPath(Image.SourceProperty));
            board.Begin();
        }
    }
}
