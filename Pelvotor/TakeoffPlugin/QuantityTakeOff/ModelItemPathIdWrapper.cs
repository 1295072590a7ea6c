/*
 * Wraps a ModelItemPathId so it can serve as a dictionary or set key, comparing by model index and
 * path id and hashing a text key built once.
 */
using Autodesk.Pelvotor.Api.DocumentParts;

namespace Autodesk.Pelvotor.TakeoffPlugin.QuantityTakeOff
{
  public class ModelItemPathIdWrapper
  {
    private string mStr = string.Empty;
    private int mHashCode;

    public ModelItemPathIdWrapper(ModelItemPathId id)
    {
      ModelId = id;
      // For model index 2 the key starts with "2:" followed by the path id's text; ToString
      // returns the same key.
      mStr = ModelId.ModelIndex.ToString() + ":" + ModelId.PathId;
      mHashCode = mStr.GetHashCode();
    }

    public ModelItemPathId ModelId { get; private set; }

    public override int GetHashCode()
    {
      return mHashCode;
    }

    public override bool Equals(object obj)
    {
      ModelItemPathIdWrapper wrapper = obj as ModelItemPathIdWrapper;
      if (wrapper == null)
      {
        return false;
      }

      return ModelId.ModelIndex == wrapper.ModelId.ModelIndex
        && ModelId.PathId == wrapper.ModelId.PathId;
    }

    public override string ToString()
    {
      return mStr;
    }
  }
}
