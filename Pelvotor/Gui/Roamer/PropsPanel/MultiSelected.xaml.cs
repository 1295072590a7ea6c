/*
 * Code-behind for a control that steps through a multiple selection held by a PropertiesVM data
 * context. It follows data context changes and moves its PropertyChanged handler to the new view
 * model. When TotalItems changes, it sets a minimum width on the item counter, measured in the
 * counter's own font, wide enough for the largest count. The first, previous, next and last
 * handlers set the current item through the view model and, when auto zoom is on, also view that
 * item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Autodesk.Pelvotor.Gui.Roamer.PropsPanel
{
    /// <summary>
    /// Interaction logic for MultiSelected.xaml
    /// </summary>
    public partial class MultiSelected : UserControl
    {
        /// <summary>
        /// The view model this control is subscribed to; null when the data context is not a
        /// PropertiesVM.
        /// </summary>
        PropertiesVM m_props;

        public MultiSelected()
        {
            InitializeComponent();

            DataContextChanged += MultiSelected_DataContextChanged;
        }

        private void MultiSelected_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribes from the old view model first, so that it stops calling this control.
            if(m_props != null)
            {
                m_props.PropertyChanged -=  props_PropertyChanged;
            }

            m_props = e.NewValue as PropertiesVM;

            if(m_props != null)
            {
                m_props.PropertyChanged += props_PropertyChanged;
            }
        }

        private void props_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "TotalItems")
            {
                // Resetting to 0 first means that a single selection keeps no reserved width.
                u_items_text.MinWidth = 0;

                if(m_props.HasMultipleSelected)
                {
                    try
                    {
                        // Digit count of the total; for example, 250 gives floor(2.398) + 1 = 3,
                        // so the measured text is XXX/XXX.
                        var num_chars = (int)Math.Floor(Math.Log10(m_props.TotalItems)) + 1;

                        string chars = "";

                        for(int c=0; c<num_chars; c++)
                        {
                            chars += "X";
                        }

                        var test_text = chars + "/" + chars;

                        var typeface  = new Typeface(u_items_text.FontFamily,
                                                     u_items_text.FontStyle,
                                                     u_items_text.FontWeight,
                                                     u_items_text.FontStretch);

                        // PixelsPerDip makes the measured width match the display scaling in use
                        // for this control.
                        var dpi       = VisualTreeHelper.GetDpi(this);

                        var text      = new System.Windows.Media.FormattedText(test_text,
                                                     System.Threading.Thread.CurrentThread.CurrentUICulture,
                                                     FlowDirection.LeftToRight,
                                                     typeface,
                                                     u_items_text.FontSize,
                                                     Brushes.Black,
                                                     dpi.PixelsPerDip);

                        // Any error while measuring is swallowed, which leaves MinWidth at 0.
                        u_items_text.MinWidth = text.Width;
                    }
                    catch
                    {}
                }
            }
        }

        /// <summary>
        /// Positions are 1-based, with first at 1 and last at TotalItems. Previous and next pass
        /// CurrentItem minus or plus 1 unchanged, so bounds are left to UpdateCurrentItem.
        /// </summary>
        private void PickFirst(object sender, RoutedEventArgs e)
        {
            m_props.UpdateCurrentItem(1);
            MaybeView();
        }
        private void PickPrev(object sender, RoutedEventArgs e)
        {
            m_props.UpdateCurrentItem(m_props.CurrentItem - 1);
            MaybeView();
        }
        private void PickNext(object sender, RoutedEventArgs e)
        {
            m_props.UpdateCurrentItem(m_props.CurrentItem + 1);
            MaybeView();
        }
        private void PickLast(object sender, RoutedEventArgs e)
        {
            m_props.UpdateCurrentItem(m_props.TotalItems);
            MaybeView();
        }

        private void ViewCurrentItem(object sender, RoutedEventArgs e)
        {
            m_props.ViewCurrentItem();
        }

        /// <summary>
        /// The auto zoom setting is read at every step, so a change to it applies from the next
        /// button press.
        /// </summary>
        void MaybeView()
        {
            if(Settings.TheSettings.AutoZoom)
            {
                ViewCurrentItem(null, null);
            }
        }
    }
}
