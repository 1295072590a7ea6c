using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    public class SearchBox : UserControl, IComponentConnector
    {
        public static RoutedCommand SearchNext = new RoutedCommand("SearchNext", typeof(SearchBox));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(SearchBox), new FrameworkPropertyMetadata(string.Empty, OnTextChanged)
        {
            BindsTwoWayByDefault = true
        });

        internal Grid u_impl;

        internal TextBox PART_TextBox;

        private bool _contentLoaded;

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        private static void OnTextChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
        }

        public SearchBox()
        {
            InitializeComponent();
            u_impl.DataContext = this;
        }

        public void SetFocused()
        {
            PART_TextBox.Focus();
        }

        private void ClearText(object sender, RoutedEventArgs e)
        {
            Text = string.Empty;
        }

        private void PART_TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && SearchNext.CanExecute(null, null))
            {
                SearchNext.Execute(this, null);
                e.Handled = true;
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (!_contentLoaded)
            {
                _contentLoaded = true;
                Uri resourceLocator = new Uri("/Pelvotor;component/wpf/custom%20controls/searchbox.xaml", UriKind.Relative);
                Application.LoadComponent(this, resourceLocator);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    u_impl = (Grid)target;
                    break;
                case 2:
                    PART_TextBox = (TextBox)target;
                    PART_TextBox.PreviewKeyDown += PART_TextBox_PreviewKeyDown;
                    break;
                case 3:
                    ((Button)target).Click += ClearText;
                    break;
                default:
                    _contentLoaded = true;
                    break;
            }
        }
    }
}
