/*
 * A dialog for creating or editing a rule through a RuleEditorVM. It shows the selected template's
 * rule text with each %n placeholder replaced by a link showing that parameter. Clicking a link
 * opens a value editor at the mouse, and accepting it updates the view model and redraws the text.
 * On OK, Rule is built from the view model's rule with the entered name.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.UI
{
    using Hyperlink = System.Windows.Documents.Hyperlink;

    /// <summary>
    /// Interaction logic for RuleEditor.xaml.
    /// </summary>
    public partial class RuleEditor : OKCancelDialog
    {
        private RuleEditorVM m_vm;

        /// <summary>
        /// The factories differ only in the view model they build and the OK button text.
        /// </summary>
        public static RuleEditor ForNew(RuleType ruleType)
        {
            return new RuleEditor(RuleEditorVM.CreateBlank(ruleType))
            {
                OKText = UIStrings.Create
            };
        }

        public static RuleEditor ForEdit(RuleType ruleType, Rule rule)
        {
            return new RuleEditor(RuleEditorVM.CreateForEdit(ruleType, rule))
            {
                OKText = UIStrings.Save
            };
        }

        /// <summary>
        /// Set only when OK is pressed.
        /// </summary>
        public Rule Rule
        {
            get; private set;
        }

        private RuleEditor(RuleEditorVM vm)
        {
            vm.PropertyChanged += Vm_PropertyChanged;
            m_vm = vm;
            DataContext = m_vm;

            InitializeComponent();

            // u_rule_string exists only after InitializeComponent, so the first render must follow
            // it and needs a template already chosen.
            if (m_vm.SelectedTemplate != null)
            {
                UpdateRuleText();
            }
        }

        protected override void OnOK()
        {
            Rule = m_vm.Rule.CreateCopy();
            Rule.DisplayName = m_vm.Name;
            base.OnOK();
        }

        private void Vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(m_vm.SelectedTemplate))
            {
                // A template supplies a default name only until the user has set one.
                if (!m_vm.NameIsSet)
                {
                    m_vm.Name = m_vm.SelectedTemplate.Name;
                }

                UpdateRuleText();
            }
        }

        /// <summary>
        /// Placeholders %1, %2 and so on are sought in order in the text left after the previous
        /// one. For "Items where %1 exceeds %2" with parameters [property, value], this gives
        /// "Items where ", a link "property", " exceeds ", a link "value", and an empty remainder.
        /// </summary>
        private void UpdateRuleText()
        {
            u_rule_string.Inlines.Clear();
            string remaining = m_vm.SelectedTemplate.RuleText;
            System.Collections.Generic.IEnumerable<string> parameters = m_vm.SelectedTemplate.GetParameters();
            int index = 1;
            foreach (string p in parameters)
            {
                string token = '%' + index.ToString();
                int pos = remaining.IndexOf(token);
                // If a placeholder is missing, rendering stops and the rest of the text is not
                // shown.
                if (pos < 0)
                {
                    // No such parameter.
                    return;
                }

                string before = remaining.Substring(0, pos);
                remaining = remaining.Substring(pos + token.Length);
                u_rule_string.Inlines.Add(before);
                Hyperlink hyperlink = new Hyperlink(new Run(p));
                // The zero-based parameter index that Link_Clicked reads back.
                hyperlink.Tag = index - 1;
                hyperlink.Click += Link_Clicked;
                u_rule_string.Inlines.Add(hyperlink);
                index++;
            }
            u_rule_string.Inlines.Add(remaining);
        }

        private void Link_Clicked(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkContentElement element))
            {
                return;
            }
            try
            {
                int index = (int)element.Tag;
                RuleValueVM value_vm = new RuleValueVM(m_vm, index);
                RuleValue rule_value = new RuleValue(value_vm);
                // The screen point is in device pixels, while Top and Left use device-independent
                // units, so it is divided by the DPI scale. At 150%, (300, 150) becomes (200,
                // 100).
                System.Windows.Point point = PointToScreen(System.Windows.Input.Mouse.GetPosition(this));
                DpiScale dpi = System.Windows.Media.VisualTreeHelper.GetDpi(this);
                point.X /= dpi.DpiScaleX;
                point.Y /= dpi.DpiScaleY;
                rule_value.WindowStartupLocation = WindowStartupLocation.Manual;
                rule_value.Top = point.Y;
                rule_value.Left = point.X;
                // The value is applied, the parameters rechecked and the text redrawn only when
                // the value dialog is accepted.
                if (DialogHelper.ShowModal(rule_value, null).GetValueOrDefault())
                {
                    value_vm.ApplyValue();
                    m_vm.RefreshParameterCheck();
                    UpdateRuleText();
                }
            }
            catch
            {
            }
        }
    }
}
