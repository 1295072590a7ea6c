/*
 * Keeps one process-wide view of the BIM 360 resources in the active document and raises events
 * when they change or when BIM 360 refreshes finish. Setup waits until a document is active. It
 * then hooks that document's model-list and file-name events and the BIM 360 refresh events. Each
 * change rebuilds a fresh Bim360DocumentInfo and compares it with the previous one.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Bim360;
using System;
using System.Collections.ObjectModel;

namespace Autodesk.Pelvotor.Bim360
{
  public class Bim360StateWatcher
  {
    private static Bim360StateWatcher m_instance;
    public static Bim360StateWatcher GetInstance()
    {
      if (m_instance == null)
      {
        m_instance = new Bim360StateWatcher();
      }
      return m_instance;
    }
    private Bim360StateWatcher()
    {
      if (Autodesk.Pelvotor.Api.Application.ActiveDocument != null)
      {
        CompleteInit();
        return;
      }

      // With no active document yet, setup is put off until the first ActiveDocumentChanged that
      // brings one.
      Autodesk.Pelvotor.Api.Application.ActiveDocumentChanged += new EventHandler<EventArgs>(Application_ActiveDocumentChanged);
    }

    private void Application_ActiveDocumentChanged(object sender, EventArgs e)
    {
      if (Autodesk.Pelvotor.Api.Application.ActiveDocument != null)
      {
        // Unsubscribing first makes CompleteInit run only once, so the document and refresh
        // handlers are not attached twice.
        Autodesk.Pelvotor.Api.Application.ActiveDocumentChanged -= Application_ActiveDocumentChanged;
        CompleteInit();
      }
    }

    private void CompleteInit()
    {
      m_activeModelInfo = new Bim360DocumentInfo(Api.Application.ActiveDocument);

      if (Api.Application.ActiveDocument.Models != null)
      {
        // Handlers attach to the document that is active at this moment, while ModelStateChanged
        // reads whichever document is active when it runs.
        Api.Application.ActiveDocument.Models.CollectionChanged += new EventHandler<EventArgs>(LoadedModelsChanged);
      }
      Autodesk.Pelvotor.Api.Application.ActiveDocument.FileNameChanged += new EventHandler<EventArgs>(FileNameChanged);

      Autodesk.Pelvotor.Api.Application.Bim360.RefreshBeginning += new EventHandler(Bim360_RefreshBeginning);
      Autodesk.Pelvotor.Api.Application.Bim360.RefreshComplete += new EventHandler(Bim360_RefreshComplete);
    }

    public bool IsRefreshing
    {
      get
      {
        return m_refresh_requests > 0;
      }
    }

    private void Bim360_RefreshBeginning(object sender, EventArgs e)
    {
      m_refresh_requests++;
    }

    private void Bim360_RefreshComplete(object sender, EventArgs e)
    {
      // Refreshes may overlap. After two begins, the first complete leaves the count at 1 and
      // raises nothing. The second brings it to 0 and raises Bim360ModelsRefreshed once.
      m_refresh_requests--;

      // Raise event once all refresh requests have been finished
      if (m_refresh_requests == 0 && Bim360ModelsRefreshed != null)
      {
        Bim360ModelsRefreshed(sender, e);
      }
    }

    public ResourceInfo LoadedFile
    {
      get
      {
        if (m_activeModelInfo == null)
        {
          return null;
        }
        return m_activeModelInfo.RootModel;
      }
    }

    public Collection<ResourceInfo> LoadedModels
    {
      get
      {
        if (m_activeModelInfo == null)
        {
          // Before setup finishes, callers get an empty collection rather than null.
          return new Collection<ResourceInfo>();
        }
        return m_activeModelInfo.Models;
      }
    }

    private void LoadedModelsChanged(object sender, EventArgs e)
    {
      ModelStateChanged();
    }

    private void FileNameChanged(object sender, EventArgs e)
    {
      ModelStateChanged();
    }

    private void ModelStateChanged()
    {
      var prevInfo = m_activeModelInfo;

      m_activeModelInfo = new Bim360DocumentInfo(Api.Application.ActiveDocument);

      // The event fires only if a BIM 360 root was present before or after the change, so edits to
      // a document that never had one stay silent.
      if (prevInfo?.RootModel != null || m_activeModelInfo.RootModel != null)
      {
        Bim360ModelsChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    private Bim360DocumentInfo m_activeModelInfo;

    public event EventHandler Bim360ModelsChanged;
    public event EventHandler Bim360ModelsRefreshed;

    private int m_refresh_requests;
  }
}
