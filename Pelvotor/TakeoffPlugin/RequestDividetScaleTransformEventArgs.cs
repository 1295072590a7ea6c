/*
 * Request-style event data: the raiser supplies the original points, and a handler answers by
 * setting Handled and PointsWithoutScaleTransform. Until a handler answers, Handled is false and
 * the result is null.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.TakeoffPlugin
{
    public class RequestDividetScaleTransformEventArgs : EventArgs
    {
        public RequestDividetScaleTransformEventArgs(List<Point2D> pts)
        {
            OriginalPoints = pts;
            Handled = false;
            PointsWithoutScaleTransform = null;
        }

        public List<Point2D> OriginalPoints { get; private set; }

        public Boolean Handled { get; set; }
        
        public List<Point2D> PointsWithoutScaleTransform { get; set; }
    }
}
