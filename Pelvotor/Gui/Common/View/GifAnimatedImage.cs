/*
 * Image control that plays an animated GIF by animating its integer FrameIndex property from 0 to
 * the last frame index. On each change it shows the decoder's frame at that index as Source. A GIF
 * is loaded from a stream in the constructor, or from a URI through GifSource or MakeFromUri. Both
 * paths build the looping animation and show frame 0, but the animation only starts in OnRender.
 * Frames are shown raw at a fixed 100 ms per frame, whatever delays or disposal the GIF itself
 * stores.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    public class GifAnimatedImage : Image
    {
        /// <summary>
        /// Its change callback is what swaps Source; the animation never touches Source directly.
        /// </summary>
        public static readonly DependencyProperty FrameIndexProperty =
            DependencyProperty.Register("FrameIndex", typeof(int), typeof(GifAnimatedImage),
                                        new UIPropertyMetadata(0, ChangingFrameIndex));

        public static readonly DependencyProperty GifSourceProperty = DependencyProperty.Register(
            "GifSource", typeof(Uri), typeof(GifAnimatedImage),
            new UIPropertyMetadata(null, ChangingGifSource));

        private Int32Animation m_anim;
        /// <summary>
        /// Cleared whenever a new animation replaces the old one, so that OnRender knows to start
        /// it.
        /// </summary>
        private bool m_animation_is_working;
        private GifBitmapDecoder m_gif_decoder;

        public GifAnimatedImage()
        {
        }

        public GifAnimatedImage(Stream fileStream)
        {
            m_gif_decoder = new GifBitmapDecoder(fileStream, BitmapCreateOptions.PreservePixelFormat,
                                                 BitmapCacheOption.Default);
            // The duration is Count/10 whole seconds plus the remainder as milliseconds, which is
            // 100 ms per frame. For example, 25 frames give 2 s and (2.5 - 2) * 1000 = 500 ms, so
            // 2.5 s. The Int32Animation interpolates the index linearly across that span.
            m_anim = new Int32Animation(0,
                                        m_gif_decoder.Frames.Count - 1,
                                        new Duration(new TimeSpan(0,
                                                                  0,
                                                                  0,
                                                                  m_gif_decoder.Frames.Count / 10,
                                                                  (int)
                                                                  (((double)m_gif_decoder.Frames.Count / 10 -
                                                                    m_gif_decoder.Frames.Count / 10) * 1000))));
            m_anim.RepeatBehavior = RepeatBehavior.Forever;
            Source = m_gif_decoder.Frames[0];
        }

        public void MakeFromUri(Uri uri)
        {
            try
            {
                // If the decoder throws IOException, the method returns and the previous GIF and
                // animation stay as they were; other exceptions propagate.
                m_gif_decoder = new GifBitmapDecoder(uri, BitmapCreateOptions.PreservePixelFormat,
                                                     BitmapCacheOption.Default);
            }
            catch (IOException)
            {
                return;
            }

            // Removes the running animation so the old decoder's indices no longer drive
            // FrameIndex. The reset flag then lets the next render start the new animation.
            BeginAnimation(FrameIndexProperty, null);
            m_animation_is_working = false;

            m_anim = new Int32Animation(0,
                                        m_gif_decoder.Frames.Count - 1,
                                        new Duration(new TimeSpan(0,
                                                                  0,
                                                                  0,
                                                                  m_gif_decoder.Frames.Count / 10,
                                                                  (int)
                                                                  (((double)m_gif_decoder.Frames.Count / 10 -
                                                                    m_gif_decoder.Frames.Count / 10) * 1000))));
            m_anim.RepeatBehavior = RepeatBehavior.Forever;
            Source = m_gif_decoder.Frames[0];
            // Requests a render so that OnRender runs and begins the new animation.
            InvalidateVisual();
        }

        public int FrameIndex
        {
            get => (int)GetValue(FrameIndexProperty);

            set => SetValue(FrameIndexProperty, value);
        }

        private static void ChangingFrameIndex(DependencyObject obj, DependencyPropertyChangedEventArgs ev)
        {
            var my_image = obj as GifAnimatedImage;
            // The new value indexes the current decoder's frames, so a decoder must be loaded and
            // the index must lie within its frame count.
            my_image.Source = my_image.m_gif_decoder.Frames[(int)ev.NewValue];
            my_image.InvalidateVisual();
        }

        public Uri GifSource
        {
            get => (Uri)GetValue(GifSourceProperty);

            set => SetValue(GifSourceProperty, value);
        }

        private static void ChangingGifSource(DependencyObject obj, DependencyPropertyChangedEventArgs ev)
        {
            GifAnimatedImage image = obj as GifAnimatedImage;
            // A null GifSource is ignored, so clearing the property keeps the current GIF playing.
            if (image == null || ev.NewValue == null)
            {
                return;
            }

            image.MakeFromUri(ev.NewValue as Uri);
        }

        /// <summary>
        /// The animation starts on the first render rather than at construction. The flag makes
        /// BeginAnimation run only once per loaded GIF.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            // With no GIF loaded there is no animation, and the control renders as a plain Image.
            if (m_anim != null)
            {
                if (!m_animation_is_working)
                {
                    BeginAnimation(FrameIndexProperty, m_anim);
                    m_animation_is_working = true;
                }
            }
        }
    }
}
