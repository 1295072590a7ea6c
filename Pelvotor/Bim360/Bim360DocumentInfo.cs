/*
 * Records which parts of a document come from BIM 360: the root resource parsed from the
 * document's own file name, and each loaded model whose file name parses as a plain model. Two
 * dictionaries map each such model's version id to its position in document.Models and back, so
 * callers can move between remote ids and local model indexes.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Bim360;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Pelvotor.Bim360
{
  internal class Bim360DocumentInfo
  {
    public Bim360DocumentInfo(Document document)
    {
      Document = document;
      RootModel = null;
      Models = new Collection<ResourceInfo>();
      Id2IndexDict = new Dictionary<Guid, int>();
      Index2IdDict = new Dictionary<int, Guid>();

      // A document with no loaded models keeps the empty collections and a null RootModel.
      if (document.Models.FirstOrDefault() == null)
        return;

      ResourceInfo rm;
      if (Autodesk.Pelvotor.Api.Application.Bim360.TryParseBim360Uri(document.FileName, out rm))
      {
        switch (rm.Type)
        {
        case ResourceType.Model:
        case ResourceType.MergedModel:
          RootModel = rm;
          break;
        default:
          break;
        }
      }

      foreach (var model in document.Models)
      {
        if (Autodesk.Pelvotor.Api.Application.Bim360.TryParseBim360Uri(model.FileName, out rm))
        {
          switch (rm.Type)
          {
          case ResourceType.Model:
            Models.Add(rm);
            // Indexes count all of document.Models, not Models: with loaded models [A model, B
            // local file, C model], Models holds A and C while the map holds A→0 and C→2. Add
            // throws if two models share a version id.
            Id2IndexDict.Add(rm.VersionId, document.Models.IndexOf(model));
            Index2IdDict.Add(document.Models.IndexOf(model), rm.VersionId);
            break;
          case ResourceType.MergedModel:
          case ResourceType.Snapshot:
          default:
            break;
          }
        }
      }
    }

    public ResourceInfo RootModel { private set; get; } //either ResourceType.Model or ResourceType.MergedModel
    public Collection<ResourceInfo> Models { private set; get; }
    public Dictionary<Guid, int> Id2IndexDict { private set; get; }
    public Dictionary<int, Guid> Index2IdDict { private set; get; }
    public Document Document { private set; get; }
  }
}
