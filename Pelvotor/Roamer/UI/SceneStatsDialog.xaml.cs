using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Common;
using Autodesk.Pelvotor.Gui.Common.View;
using Autodesk.Pelvotor.Roamer.Interop;

#nullable disable

namespace Autodesk.Pelvotor.Roamer.UI
{
    /// <summary>
    /// Contains basic stats about the current scene.
    /// Mainly this is for support purposes, to pass interesting data back for bug
    /// reporting, but maybe also for anyone curious as to what's in their files.
    /// </summary>
    /// <remarks>
    /// Be aware that there is an equivalent VB6 dialog (COLCommandSceneStatsDlg).
    /// </remarks>
    public partial class SceneStatsDialog : OKCancelDialog
    {
        private IList<SceneStatsItem> m_data;

        public SceneStatsDialog()
        {
            InitializeComponent();
            // Statistics are taken once from the main document when the dialog is built and do not
            // refresh afterwards.
            m_data = SceneStats.Build(Autodesk.Pelvotor.Api.Application.MainDocument);

            // Currently not using VM/binding for this - just directly write the
            // stats into the Dialog when it is created, as very static anyway.
            // NOTE - it was discovered in testing that if the dialog is shown
            // before the state has completed loading, items may be missed or
            // incorrectly counted.
            string longest_string = "";
            foreach (SceneStatsItem item in m_data)
            {
                Paragraph para = new Paragraph();
                // The longest section title or content line is tracked to size the page width
                // below.
                if (item.Name.Length > longest_string.Length)
                    longest_string = item.Name;
                para.Inlines.Add(new Bold(new Run(item.Name)));
                para.Inlines.Add(new LineBreak());
                
                foreach (string content in item.Content)
                {
                    para.Inlines.Add(new Run(content));
                    para.Inlines.Add(new LineBreak());
                    // Tabs count as 8 spaces so tab-separated lines measure close to how wide they
                    // render.
                    string revised_string = content.Replace("\t", "        "); // replace tabs with 8 spaces
                    if (revised_string.Length > longest_string.Length)
                        longest_string = revised_string;
                }

                u_doc.Blocks.Add(para);

                // Tab-separated table rows become a bordered grid; the first row sets the column
                // count and is shown in bold.
                if (item.TableContent != null && item.TableContent.Any())
                {
                    var container = new InlineUIContainer();
                    var border = new System.Windows.Controls.Border();
                    border.BorderThickness = new Thickness(1);
                    border.BorderBrush = new SolidColorBrush(Colors.Black);
                    var grid = new System.Windows.Controls.Grid();
                    grid.HorizontalAlignment = HorizontalAlignment.Left;
                    border.Child = grid;
                    container.Child = border;
                    int cols = item.TableContent.First().Split('\t').Length;
                    for (int i = 0; i < cols; i++)
                        grid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = System.Windows.GridLength.Auto });
                    for (int i = 0; i < item.TableContent.Count; i++)
                        grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition { Height = System.Windows.GridLength.Auto });

                    for (int i = 0; i < item.TableContent.Count; i++)
                    {
                        var split = item.TableContent[i].Split('\t');
                        // A row with more fields than the first row would land in columns with no
                        // definition.
                        for (int j = 0; j < split.Length; j++)
                        {
                            Inline inline = new Run(split[j]);
                            if (i == 0) // bold first row
                                inline = new Bold(inline);
                            var content_elem = new System.Windows.Controls.TextBlock(inline);
                            content_elem.Margin = new Thickness(0, 0, 8, 0);
                            // Only the first column may be left-aligned, when the item asks for
                            // it; all other cells are right-aligned.
                            if (j == 0 && item.LeftAlignFirstColumn)
                                content_elem.HorizontalAlignment = HorizontalAlignment.Left;
                            else
                                content_elem.HorizontalAlignment = HorizontalAlignment.Right;
                            System.Windows.Controls.Grid.SetRow(content_elem, i);
                            System.Windows.Controls.Grid.SetColumn(content_elem, j);
                            grid.Children.Add(content_elem);
                        }
                    }
                    para.Inlines.Add(container);
                }
            }

            // Do this after we have filled in the text to set initial size
            // Measure the longest string to determine sizing of the window. Yeah, it's a bit horrible but gets it
            // close enough for a window layout measure (which is all this is used for).
            var dpi = VisualTreeHelper.GetDpi(this);
            // A run of 'N' characters as long as the longest line gives a rough width estimate;
            // table rows are not included.
            var sb = new System.Text.StringBuilder(longest_string.Length);
            for (int i = 0; i < longest_string.Length; i++)
                sb.Append('N');
            var ft = new FormattedText(sb.ToString(), Thread.CurrentThread.CurrentCulture, FlowDirection.LeftToRight, new Typeface(u_doc.FontFamily, u_doc.FontStyle, u_doc.FontWeight, u_doc.FontStretch), u_doc.FontSize, u_doc.Foreground, dpi.PixelsPerDip);
            // For example, a 40-character line sets the page to forty 'N' widths plus 50.
            u_doc.PageWidth = ft.Width + 50; // enough extra to look nice, then cut off by the scroll viewport
        }

        /// <summary>
        /// Copies plain text: the title, a blank line, the content lines, then raw table rows with
        /// their tabs intact.
        /// </summary>
        private void DoCopy(object sender, RoutedEventArgs e)
        {
            var sb = new System.Text.StringBuilder();
            foreach (SceneStatsItem item in m_data)
            {
                sb.AppendLine(item.Name);
                sb.AppendLine();
                foreach (string content in item.Content)
                    sb.AppendLine(content);
                if (item.TableContent != null)
                {
                    foreach (string content in item.TableContent)
                        sb.AppendLine(content);
                }
                sb.AppendLine();
            }
            ClipboardUtils.SetText(sb.ToString());
        }
    }
}
