/*
 * Keeps one process-wide cached current user, fetched from the web services on the first read of
 * CurrentUser. Signing in or out in the GUI clears the cache, so the next read fetches again. If
 * the GUI does not exist yet, those handlers are attached once it is created.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Gui.Common.VM;
using Autodesk.Pelvotor.Gui.Generic;
using Autodesk.Pelvotor.Gui.Interface;
using Autodesk.Pelvotor.Gui.Utilities;
using System;

namespace Autodesk.Pelvotor.Roamer.UI
{
  public class AssigneeUtils
  {
    public static readonly AssigneeUtils Instance = new AssigneeUtils();

    private Assignee m_current_user;
    public Assignee CurrentUser
    {
      get
      {
        if (m_current_user == null)
          BuildCurrentUsername();
        return m_current_user;
      }
    }

    private AssigneeUtils()
    {
      if (Application.Gui != null)
        AttachGuiEvents();
      else
        Application.GuiCreated += (s, e) => AttachGuiEvents();
    }

    private void AttachGuiEvents()
    {
      Application.Gui.SignedIn += (s, e) => m_current_user = null;
      Application.Gui.SignedOut += (s, e) => m_current_user = null;
    }

    private void BuildCurrentUsername()
    {
      try
      {
        m_current_user = LcOwWebServices.GetCurrentUser();
      }
      catch
      {
        // Any failure of the lookup falls back to an assignee named after the OS user name.
        m_current_user = new Assignee(Environment.UserName);
      }
    }
  }
}
