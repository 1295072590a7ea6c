/*
 * Cycles the exclusive selection through the markups found under one point. Initialize must run
 * first to store the starting markup and point. The first SwitchNext or SwitchPrevious builds and
 * caches the hit list. Each later call steps forward or backward with wraparound and skips entries
 * that the manager no longer holds or shows.
 */
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Takeoff;

namespace Autodesk.Pelvotor.TakeoffPlugin.Takeoff2D
{
  public class TabSwitchSelectCommand : Takeoff2DCommand
  {
    private Takeoff2DMarkup m_initial_markup = null;
    private Point2D m_initial_point = null;

    private List<Takeoff2DMarkup> m_list = null;
    /// <summary>
    /// Holds the index of the selected markup in m_list, and stays 0 if the initial markup is not
    /// among the hits.
    /// </summary>
    private int m_cur_pos;

    public TabSwitchSelectCommand(Takeoff2DToolHandle handle, TakeoffMarkupManager manager)
      :base(handle, manager)
    {
    }

    public void Initialize(Takeoff2DMarkup markup, Point2D point)
    {
      this.m_initial_markup = markup;
      this.m_initial_point = point;
    }

    public void SwitchNext()
    {
      GenerateMarkupList();
      if (m_list.Count > 0 &&
        m_cur_pos >= 0 && m_cur_pos < m_list.Count)
      {
        int temp = m_cur_pos;
        while(true)
        {
          temp++;
          if (temp == m_list.Count)
          {
            // Wrapping to -1 lets the next increment land on 0. Example: with three hits and
            // m_cur_pos 2, temp goes to 3, then -1, then 0.
            temp = -1;
          }
          else if (temp == m_cur_pos)
          {
            break;
          }
          else if (m_manager.ContainsMarkup(m_list[temp].Id) && 
            m_manager.GetMarkup(m_list[temp].Id).Visible == true)
          {
            break;
          }
        }
        // If every other entry is missing or hidden, temp returns to m_cur_pos and the selection
        // stays unchanged.
        if (temp != m_cur_pos)
        {
          m_cur_pos = temp;
          m_manager.SetMarkupSelectedExclusive(new Takeoff2DMarkup[] { m_list[temp] } );
        }
      }
    }

    public void SwitchPrevious()
    {
      GenerateMarkupList();
      if (m_list.Count > 0 &&
        m_cur_pos >= 0 && m_cur_pos < m_list.Count)
      {
        int temp = m_cur_pos;
        while(true)
        {
          temp--;
          if (temp == -1)
          {
            // Setting temp to Count makes the next decrement land on the last index.
            temp = m_list.Count;
          }
          else if (temp == m_cur_pos)
          {
            break;
          }
          else if (m_manager.ContainsMarkup(m_list[temp].Id) &&
            m_manager.GetMarkup(m_list[temp].Id).Visible == true)
          {
            break;
          }
        }
        if (temp != m_cur_pos)
        {
          m_cur_pos = temp;
          m_manager.SetMarkupSelectedExclusive(new Takeoff2DMarkup[] { m_list[temp] } );
        }
      }
    }

    public override bool EndCommand(bool complete)
    {
      // Returns false without removing the command from the handle.
      return false;
    }
    
    protected void GenerateMarkupList()
    {
      if (m_list == null)
      {
        m_list = new List<Takeoff2DMarkup>();
        foreach (var markup in this.m_manager.MarkupCollection)
        {
          // Backouts are excluded. The list stores the markup reported by the hit test, and that
          // markup is matched by Id against the initial markup.
          if (markup.Type == MarkupType.eBackout)
          {
            continue;
          }
          HitTestResult result = markup.HitTest(m_initial_point, HitType.eAll);
          if (result != null)
          {
            m_list.Add(result.Markup);
          }
        }

        for (int i = 0; i < m_list.Count; i++)
        {
          if (m_initial_markup.Id == m_list[i].Id)
          {
            m_cur_pos = i;
            break;
          }
        }
      }
    }
  }
}
