/*
 * SceneStatsItem holds one labelled statistics entry made of text lines, optional table rows and a
 * flag for aligning the first column. The factory methods set which parts are present: empty
 * content with null rows, content without rows, rows with empty content, or both. SceneStats has a
 * parameterless constructor that does no work.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public class SceneStatsItem
  {
    public bool LeftAlignFirstColumn = true;
    private string m_name_label;
    private IList<string> m_content;
    private IList<string> m_rows;

    public SceneStatsItem(
      string name_label,
      IList<string> content,
      IList<string> rows,
      bool left_align)
    {
      this.m_name_label = name_label;
      this.m_content = content;
      int index = 0;
      // Trims trailing whitespace from each content line in place, so the caller's list is
      // modified and must allow element assignment; for example "Faces  " becomes "Faces", and
      // leading whitespace is kept. A null content list throws here.
      if (0 < content.Count)
      {
        do
        {
          IList<string> mContent = this.m_content;
          mContent[index] = this.m_content[index].TrimEnd(new char[0]);
          checked { ++index; }
        }
        while (index < this.m_content.Count);
      }
      this.m_rows = rows;
      this.LeftAlignFirstColumn = left_align;
    }

    public static SceneStatsItem CreateEmpty(string label)
    {
      return new SceneStatsItem(label, (IList<string>) new List<string>(), (IList<string>) null, true);
    }

    public static SceneStatsItem CreateTextAndTable(
      string label,
      IList<string> content,
      IList<string> rows,
      bool left_align)
    {
      return new SceneStatsItem(label, content, rows, left_align);
    }

    public static SceneStatsItem CreateText(string label, IList<string> content)
    {
      return new SceneStatsItem(label, content, (IList<string>) null, true);
    }

    public static SceneStatsItem CreateTable(string label, IList<string> rows, bool left_align)
    {
      return new SceneStatsItem(label, (IList<string>) new List<string>(), rows, left_align);
    }

    public string Name
    {
      get => this.m_name_label;
      set => this.m_name_label = value;
    }

    public IList<string> Content
    {
      get => this.m_content;
      // Setting content through this property skips the trimming the constructor does.
      set => this.m_content = value;
    }

    public IList<string> TableContent
    {
      get => this.m_rows;
      set => this.m_rows = value;
    }
  }

  public partial class SceneStats
  {
    public SceneStats()
    {
    }
  }
}
