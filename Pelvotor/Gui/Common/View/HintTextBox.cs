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
    public class HintTextBox : TextBox, IComponentConnector
    {
        public static readonly DependencyProperty HintTextProperty = DependencyProperty.Register("HintText", typeof(string), typeof(HintTextBox), new FrameworkPropertyMetadata(string.Empty, OnHintTextChanged)
        {
            BindsTwoWayByDefault = false
        });

        private bool _contentLoaded;

        public string HintText
        {
            get
            {
                return (string)GetValue(HintTextProperty);
            }
            set
            {
                SetValue(HintTextProperty, value);
            }
        }

        private static void OnHintTextChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
        }

        public HintTextBox()
        {
            InitializeComponent();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (IsFocused)
            {
                FrameworkElement frameworkElement = GetTemplateChild("PART_TextBox") as FrameworkElement;
                if (frameworkElement != null)
                {
                    frameworkElement.Focus();
                    Keyboard.Focus(frameworkElement);
                }
            }
        }

        private void ClearText(object sender, RoutedEventArgs e)
        {
            Text = string.Empty;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (!_contentLoaded)
            {
                _contentLoaded = true;
                Uri resourceLocator = new Uri("/Pelvotor;component/wpf/custom%20controls/hinttextbox.xaml", UriKind.Relative);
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
