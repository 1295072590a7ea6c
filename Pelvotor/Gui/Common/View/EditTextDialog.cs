using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Autodesk.Pelvotor.Gui.Common.View
{
    public class EditTextDialog : OKCancelDialog, INotifyPropertyChanged, IComponentConnector
    {
        private string m_label = string.Empty;

        private string m_text = string.Empty;

        internal TextBox u_text;

        private bool _contentLoaded;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Label
        {
            get
            {
                return m_label;
            }
            set
            {
                m_label = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Label"));
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LabelVisibility"));
            }
        }

        public Visibility LabelVisibility
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Label))
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        public string Text
        {
            get
            {
                return m_text;
            }
            set
            {
                m_text = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Text"));
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HasText"));
            }
        }

        public bool HasText => !string.IsNullOrWhiteSpace(m_text);

        public EditTextDialog(bool large_text = false)
        {
            GotKeyboardFocus += OnGotFocus;
            InitializeComponent();
            if (large_text)
            {
                u_text.VerticalAlignment = VerticalAlignment.Stretch;
                u_text.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                u_text.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                u_text.AcceptsReturn = true;
                base.MaxHeight = 800.0;
            }
            DataContext = this;
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            GotKeyboardFocus -= OnGotFocus;
            u_text.Focus();
            u_text.SelectAll();
            e.Handled = true;
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (!_contentLoaded)
            {
                _contentLoaded = true;
                Uri resourceLocator = new Uri("/Pelvotor;component/wpf/custom%20controls/edittextdialog.xaml", UriKind.Relative);
                Application.LoadComponent(this, resourceLocator);
            }
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        internal Delegate _CreateDelegate(Type delegateType, string handler)
        {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            if (connectionId == 1)
            {
                u_text = (TextBox)target;
            }
            else
            {
                _contentLoaded = true;
            }
        }
    }
}
