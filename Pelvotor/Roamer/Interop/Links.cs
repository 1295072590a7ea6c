/*
 * Static pass-throughs to LcRmLinks for hyperlink work: reading the current hyperlink and its
 * item, opening a link, copying and updating links, managing attachment points and categories, and
 * building a browse filter. Methods that take a Document pass its State rather than the document
 * itself.
 */
using System;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Roamer.Interop;

namespace Autodesk.Pelvotor.Roamer.Interop
{
  public class Links
  {
    public static ModelItem GetCurrentHyperlinkItem(Document doc)
    {
      return LcRmLinks.GetCurrentHyperlinkItem(doc.State);
    }

    public static Hyperlink GetCurrentHyperlink(Document doc)
    {
      return LcRmLinks.GetCurrentHyperlink(doc.State);
    }

    public static void ShellExecute(Hyperlink link, Document doc, ModelItem item)
    {
      LcRmLinks.ShellExecute(link, doc.State, item);
    }

    /// <summary>
    /// Returns whatever LcRmLinks.Copy produces, unchanged.
    /// </summary>
    public static Hyperlink Copy(Hyperlink link) => LcRmLinks.Copy(link);

    public static void Update(Hyperlink link, string name, string url, NamedConstant category)
    {
      LcRmLinks.Update(link, name, url, category);
    }

    public static int GetNumberAttachmentPoints(Hyperlink link)
    {
      return LcRmLinks.GetNumAttachmentPoints(link);
    }

    public static void ClearAttachmentPoints(Hyperlink link)
    {
      LcRmLinks.ClearAttachmentPoints(link);
    }

    public static void AddAttachmentPoint(IntPtr hWnd, Document doc, ModelItem item, Hyperlink link)
    {
      LcRmLinks.AddAttachPoint(hWnd, doc.State, item, link);
    }

    public static NamedConstant GetCategory(Hyperlink link) => LcRmLinks.GetCategory(link);

    /// <summary>
    /// initial_build is forwarded unchanged together with the document state and item.
    /// </summary>
    public static NamedConstantCollection GetCategories(Document doc, ModelItem item, bool initial_build)
    {
      return LcRmLinks.GetCategories(doc.State, item, initial_build);
    }

    public static string BuildBrowseFilter() => LcRmLinks.BuildBrowseFilter();
  }
}
