/*
 * Prism aggregator event whose payload is a Type.
 */
using Microsoft.Practices.Prism.Events;
using System;

namespace Autodesk.Pelvotor.Clash
{
  public class ActivateTab : CompositePresentationEvent<Type>
  {
  }
}
