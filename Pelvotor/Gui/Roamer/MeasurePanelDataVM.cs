/*
 * Holds a plain snapshot of one measurement: the tool used, the start and end points with their
 * point info lists, the difference and the result. The constructor stores its arguments as given,
 * except the result tuple, which it splits into type and value; all fields stay public and
 * writable.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui.Common.VM;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    public class MeasurePanelDataVM : BaseVM
    {
        public MeasurePanelDataVM(
            Tool tool_used,
            Point3D Start, List<PointInfo> start_data,
            Point3D End, List<PointInfo> end_data,
            Point3D difference,
            Tuple<MeasurementType, double> result
        ) : base("MeasurePanelDataVM")
        {
            m_tool_used = tool_used;
            m_start_data = start_data;
            m_end_data = end_data;
            m_difference = difference;
            m_result_type = result.Item1;
            m_result_value = result.Item2;
            m_start = Start;
            m_end = End;
        }

        public Tool m_tool_used;
        public Point3D m_start;
        public List<PointInfo> m_start_data;
        public Point3D m_end;
        public List<PointInfo> m_end_data;
        public Point3D m_difference;
        public MeasurementType m_result_type;
        public double m_result_value;
    }
}
