/*
 * Builds a looping WPF object animation whose keyframe values are bitmaps composed from the frames
 * of an animated GIF. Setting UriSource clears the keyframes and, for a non-null URI, has
 * MakeGIFAnimation decode the file. UriSource can be set in code, through the constructor, or
 * through GIFAnimationExtension in markup. Each frame's delay, disposal method and placement come
 * from its metadata through FrameInfo. MakeGIFFrame then draws the frame onto a canvas the size of
 * the first frame, on top of the previous composed frame when that frame asked to be combined.
 * Keyframe times are the running sum of delays, and the total becomes the animation's Duration.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    public class GIFAnimation : ObjectAnimationUsingKeyFrames
    {
        static GIFAnimation()
        {
            // Registered in the static constructor, so the property exists before any instance or
            // the UriSource accessors use it; changes go to UriSourceChanged.
            UriSourceProperty = DependencyProperty.Register("UriSource",
                                                            typeof(Uri),
                                                            typeof(GIFAnimation),
                                                            new PropertyMetadata(UriSourceChanged));
        }

        public GIFAnimation()
        {
        }

        public GIFAnimation(Uri uri) : this()
        {
            // Goes through the dependency property, so the change callback rebuilds the keyframes
            // at once.
            UriSource = uri;
        }

        public Uri UriSource
        {
            get => GetUriSource(this);
            set => SetUriSource(this, value);
        }

        public static DependencyProperty UriSourceProperty { get; private set; }

        public static Uri GetUriSource(DependencyObject obj)
        {
            return (Uri)obj.GetValue(UriSourceProperty);
        }

        public static void SetUriSource(DependencyObject obj, Uri value)
        {
            obj.SetValue(UriSourceProperty, value);
        }

        /// <summary>
        /// A non-null URI replaces the keyframes with keyframes for its frames. A null URI clears all keyframes.
        /// </summary>
        private static void UriSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // The cast requires the property to be set on a GIFAnimation; set on any other object,
            // it throws InvalidCastException.
            var animation = (GIFAnimation)obj;
            var uri = (Uri)e.NewValue;
            if (uri != null)
            {
                animation.KeyFrames.Clear();
                MakeGIFAnimation(uri, animation);
            }
            else
            {
                animation.KeyFrames.Clear();
            }
        }

        /// <summary>
        /// Accepts any ObjectAnimationUsingKeyFrames and appends to its KeyFrames without clearing
        /// them; UriSourceChanged clears them first.
        /// </summary>
        public static void MakeGIFAnimation(Uri uri, ObjectAnimationUsingKeyFrames animation)
        {
            var decoder = new GifBitmapDecoder(uri, BitmapCreateOptions.PreservePixelFormat,
                                               BitmapCacheOption.None);

            // A single-frame or empty GIF throws here, so a still image cannot be used as
            // UriSource.
            if (decoder.Frames.Count <= 1)
                throw new InvalidOperationException("GIF does not contain multiple frames");

            // The first frame fixes the canvas size and DPI for every composed frame.
            BitmapSource fullImage = decoder.Frames[0];

            TimeSpan time = TimeSpan.Zero;
            BitmapSource previousFrame = null;
            FrameInfo previousFrameInfo = null;
            foreach (BitmapFrame rawFrame in decoder.Frames)
            {
                var frameInfo = new FrameInfo(rawFrame);
                BitmapSource frameBitmap = MakeGIFFrame(fullImage, rawFrame, frameInfo, previousFrame,
                                                        previousFrameInfo);

                // A discrete keyframe holds its bitmap until the next keyframe time. With delays
                // of 50, 50 and 100 ms, the frames start at 0, 50 and 100 ms and the Duration
                // becomes 200 ms.
                var keyframe = new DiscreteObjectKeyFrame(frameBitmap, time);
                animation.KeyFrames.Add(keyframe);

                time += frameInfo.Delay;

                // The composed bitmap, not the raw frame, is kept, so that combining builds on
                // everything already drawn.
                previousFrame = frameBitmap;
                previousFrameInfo = frameInfo;
            }

            animation.Duration = time;
            animation.RepeatBehavior = RepeatBehavior.Forever;
        }

        private static BitmapSource MakeGIFFrame(BitmapSource fullImage, BitmapSource rawFrame, FrameInfo frameInfo,
                                                 BitmapSource previousFrame, FrameInfo previousFrameInfo)
        {
            var visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                // Only Combine keeps the previous picture. Replace, RestoreBackground,
                // RestorePrevious and any unlisted disposal value start from a transparent canvas.
                // The first frame has no predecessor and always starts blank.
                if (previousFrame != null && previousFrameInfo.DisposalMethod == FrameDisposalMethod.Combine)
                {
                    var imageRect = new Rect(0, 0, fullImage.PixelWidth, fullImage.PixelHeight);
                    dc.DrawImage(previousFrame, imageRect);
                }

                // The raw frame may be smaller than the canvas, and it is drawn at the offset and
                // size read from its image descriptor.
                dc.DrawImage(rawFrame, frameInfo.Rect);
            }

            var bitmap = new RenderTargetBitmap(fullImage.PixelWidth, fullImage.PixelHeight, fullImage.DpiX,
                                                fullImage.DpiY, PixelFormats.Pbgra32);
            bitmap.Render(visual);

            // Freezing makes the bitmap immutable so the animation can use it as a keyframe value.
            bitmap.Freeze();

            return bitmap;
        }

        private enum FrameDisposalMethod
        {
            /// <summary>
            /// The values match the disposal codes read from the graphic control extension, which
            /// are cast straight to this enum.
            /// </summary>
            Replace = 0,
            Combine = 1,
            RestoreBackground = 2,
            RestorePrevious = 3
        }

        /// <summary>
        /// The defaults cover frames without metadata: a 100 ms delay, Replace, and the frame's own
        /// pixel size at the origin.
        /// </summary>
        private class FrameInfo
        {
            public FrameInfo(BitmapFrame frame)
            {
                Delay = TimeSpan.FromMilliseconds(100);
                DisposalMethod = FrameDisposalMethod.Replace;
                Width = frame.PixelWidth;
                Height = frame.PixelHeight;
                Left = 0;
                Top = 0;

                var metadata = frame.Metadata as BitmapMetadata;
                if (metadata != null)
                {
                    var delay = (ushort?)metadata.GetQuery("/grctlext/Delay");
                    if (delay != null)
                        Delay = TimeSpan.FromMilliseconds(10 * delay.Value);

                    var disposal = (byte?)metadata.GetQuery("/grctlext/Disposal");
                    if (disposal != null)
                        DisposalMethod = (FrameDisposalMethod)disposal.Value;

                    var width = (ushort?)metadata.GetQuery("/imgdesc/Width");
                    if (width != null)
                        Width = width.Value;

                    var height = (ushort?)metadata.GetQuery("/imgdesc/Height");
                    if (height != null)
                        Height = height.Value;

                    var left = (ushort?)metadata.GetQuery("/imgdesc/Left");
                    if (left != null)
                        Left = left.Value;

                    var top = (ushort?)metadata.GetQuery("/imgdesc/Top");
                    if (top != null)
                        Top = top.Value;
                }
            }

            public TimeSpan Delay { get; }

            public FrameDisposalMethod DisposalMethod { get; }

            public double Width { get; }

            public double Height { get; }

            public double Left { get; }

            public double Top { get; }

            public Rect Rect
            {
                get { return new Rect(Left, Top, Width, Height); }
            }
        }
    }

    /// <summary>
    /// Each ProvideValue returns a new GIFAnimation, so every markup use decodes the GIF and owns
    /// its own keyframes.
    /// </summary>
    public class GIFAnimationExtension : MarkupExtension
    {
        public GIFAnimationExtension(Uri uri)
        {
            UriSource = uri;
        }

        public Uri UriSource { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new GIFAnimation(UriSource);
        }
    }
}
