/*
 * Builds a table of strings for exporting saved measurements: one header row, then one row per
 * measurement with its name, result type, unit abbreviation, result value, start and end
 * coordinates with their extra point info, and the difference. GetColumns first scans every
 * measurement's start and end info to decide how many columns each kind of info needs.
 * PointInfoCols then fills exactly that many cells per kind, so every row lines up under the
 * header. PointData separately keeps the view models for one point's info list and remembers which
 * entries were expanded across refreshes.
 */
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Pelvotor.Gui.Roamer
{
    using PelvoTor.clr;
    public static class CSVUtils
    {
        /// <summary>
        /// Returns rows as lists of cells for the caller to format. Coordinates and the difference
        /// pass through translate_linear_display_units_fn, while the result value is written with
        /// its own ToString. An empty input list gives an empty list with no header row, because
        /// the header is only added just before the first data row.
        /// </summary>
        public static List<List<string>> MakeCSV(List<SavedMeasurementVM> savedMeasurementVMs,
            Func<double, double> translate_linear_display_units_fn,
            Func<double, double> translate_angular_display_units_fn,
            Func<double, double> translate_area_display_units_fn
            )
        {
            List<List<string>> csv_values = new List<List<string>>();

            // Column widths per info kind, keyed by InternalName and sorted by it so the header
            // and the data cells use the same order. Start and end info are scanned separately
            // over all measurements, including those whose start or end point is hidden. A null
            // info list counts as empty. Each value is a pair of width and DisplayName.
            List<KeyValuePair<string, Tuple<int, string>>> start_column_lengths = GetColumns(savedMeasurementVMs.SelectMany(vm => vm.m_details.m_start_data ?? new List<PointInfo>()))
                .OrderBy(name_cols => name_cols.Key)
                .ToList();
            List<KeyValuePair<string, Tuple<int, string>>> end_column_lengths = GetColumns(savedMeasurementVMs.SelectMany(vm => vm.m_details.m_end_data ?? new List<PointInfo>()))
                .OrderBy(name_cols => name_cols.Key)
                .ToList();

            List<string> first_row = new List<string>()
            {
                LcUResource.FindString("RoamerGUI_Measure_CSV_Col_Name", "Name*"),
                LcUResource.FindString("RoamerGUI_Measure_CSV_Col_Result_Type", "Result Type*"),
                LcUResource.FindString("RoamerGUI_Measure_CSV_Col_Result_Units", "Result Units*"),
                LcUResource.FindString("RoamerGUI_Measure_CSV_Col_Result", "Result*"),
                LcUResource.FindString("RoamerGUI_Measure_CSV_Col_Start_X", "Start X*"),
                LcUResource.FindString("RoamerGUI_Measure_CSV_Col_Start_Y", "Start Y*"),
                LcUResource.FindString("RoamerGUI_Measure_CSV_Col_Start_Z", "Start Z*")
            };

            // Each info kind gets one labelled header cell followed by width minus one blank
            // cells, matching the cells PointInfoCols writes for it. Example: a kind with width 3
            // and display name N yields "Start N*", "", "" with the default string.
            first_row.AddRange(start_column_lengths
                .Aggregate(new List<string>(), (acc, cur) =>
                {
                    acc.Add(string.Format(LcUResource.FindString("Roamer_GUI_Measure_CSV_Info_Start", "Start {0}*"), cur.Value.Item2));

                    for (int i = 1; i < cur.Value.Item1; i++)
                    {
                        acc.Add("");
                    }

                    return acc;
                })
                );
            first_row.AddRange(new List<String>()
            {
                LcUResource.FindString("RoamerGUI_Measure_CSV_Col_End_X", "End X*"),
                LcUResource.FindString("RoamerGUI_Measure_CSV_Col_End_Y", "End Y*"),
                LcUResource.FindString("RoamerGUI_Measure_CSV_Col_End_Z", "End Z*")
            });
            // Same layout as the start info headers, using the end widths.
            first_row.AddRange(end_column_lengths
                .Aggregate(new List<string>(), (acc, cur) =>
                {
                    acc.Add(string.Format(LcUResource.FindString("Roamer_GUI_Measure_CSV_Info_End", "End {0}*"), cur.Value.Item2));

                    for (int i = 1; i < cur.Value.Item1; i++)
                    {
                        acc.Add("");
                    }

                    return acc;
                })
                );

            first_row.AddRange(new List<string>()
            {
                LcUResource.FindString("RoamerGUI_Measure_CSV_Col_Distance_X", "Difference X*"),
                LcUResource.FindString("RoamerGUI_Measure_CSV_Col_Distance_Y", "Difference Y*"),
                LcUResource.FindString("RoamerGUI_Measure_CSV_Col_Distance_Z", "Difference Z*"),
            });

            // Unit abbreviations are read once from the current angular and linear preferences and
            // reused for every row. The area abbreviation is requested for the linear unit with an
            // extra argument of 2.
            string angular_unit_abbreviation;
            LcOaUnit.GetUnitAbbreviation(LcOaUnitProps.GetAngularUnitPref(), LcOaUnitProps.GetAngularFormatPref(),
                out angular_unit_abbreviation);

            string linear_unit_abbreviation;
            LcOaUnit.GetUnitAbbreviation(LcOaUnitProps.GetLinearUnitPref(), LcOaUnitProps.GetLinearFormatPref(),
                out linear_unit_abbreviation);

            string linear_area_unit_abbreviation;
            LcOaUnit.GetUnitAbbreviation(LcOaUnitProps.GetLinearUnitPref(), LcOaUnitProps.GetLinearFormatPref(),
                out linear_area_unit_abbreviation, 2);

            string not_valid = "";
            // Padding widths for hidden start or end points are summed lazily, on the first
            // measurement that needs them, and cached for the rest of the loop.
            int? start_total_columns = null;
            int? end_total_columns = null;
            foreach (SavedMeasurementVM measurement in savedMeasurementVMs)
            {
                List<string> m_values = new List<string>();

                m_values.Add(measurement.Name);  //Name

                m_values.Add(GetMeasurementName(measurement.m_details.m_result_type)); // Result Type
                // Result Units: the linear abbreviation for distances, the angular one for angles,
                // the area one for areas, and not_valid for any other type, including None.
                m_values.Add(
                    measurement.m_details.m_result_type == MeasurementType.DistanceBetweenPoints
                        ? linear_unit_abbreviation
                        : measurement.m_details.m_result_type ==
                          MeasurementType.AngleMeasurement
                            ? angular_unit_abbreviation
                            : measurement.m_details.m_result_type ==
                              MeasurementType.AreaMeasurement // Result Units
                                ? linear_area_unit_abbreviation
                                : not_valid);

                // A None result type, labelled as a single point, leaves the result cell empty.
                m_values.Add(measurement.m_details.m_result_type == MeasurementType.None
                    ? ""
                    : measurement.m_details.m_result_value.ToString()); // Result
                // For a hidden start point, the three coordinate cells plus every start info
                // column are filled with empty strings so later columns stay aligned. Example:
                // start widths 2 and 3 give 3 + 5 = 8 blanks.
                if (measurement.DisplayStartPoint)
                {
                    m_values.AddRange(MapPoint(measurement.m_details.m_start, translate_linear_display_units_fn)
                        .Select(x => x.ToString()));
                    m_values.AddRange(PointInfoCols(measurement.m_details.m_start_data, start_column_lengths));
                }
                else
                {
                    if (!start_total_columns.HasValue)
                    {
                        start_total_columns = start_column_lengths.Sum(p => p.Value.Item1);
                    }

                    var number_to_add = 3 + start_total_columns.Value;
                    m_values.AddRange(Enumerable.Repeat(string.Empty, number_to_add));
                }

                // Same rule for the end point, using the end widths.
                if (measurement.DisplayEndPoint)
                {
                    m_values.AddRange(
                        MapPoint(measurement.m_details.m_end, translate_linear_display_units_fn)
                            .Select(x => x.ToString()));
                    m_values.AddRange(
                        PointInfoCols(measurement.m_details.m_end_data, end_column_lengths));
                }
                else
                {
                    if (!end_total_columns.HasValue)
                    {
                        end_total_columns = end_column_lengths.Sum(p => p.Value.Item1);
                    }

                    var number_to_add = 3 + end_total_columns.Value;
                    m_values.AddRange(Enumerable.Repeat(string.Empty, number_to_add));
                }

                // A hidden difference becomes three empty cells; it is the last group, so no info
                // padding is needed after it.
                if (measurement.DisplayDifference)
                {
                    m_values.AddRange(MapPoint(measurement.m_details.m_difference,
                            translate_linear_display_units_fn)
                        .Select(x => x.ToString()));
                }
                else
                {
                    m_values.AddRange(Enumerable.Repeat(string.Empty, 3));
                }

                // The header goes in just before the first data row.
                if (csv_values.Count() == 0)
                {
                    csv_values.Add(first_row);
                }

                csv_values.Add(m_values);
            }

            return csv_values;
        }

        /// <summary>
        /// Maps each InternalName to the largest width seen, where width is one cell for ShortInfo
        /// plus one per LongInfo entry. The DisplayName kept is from the entry that first set or
        /// last raised the width; ties keep the earlier one. Example: entries with 2 and then 4
        /// long values give width 5 and the second entry's DisplayName.
        /// </summary>
        private static Dictionary<string, Tuple<int, string>> GetColumns(
            IEnumerable<PointInfo> pointInfoExtraVMs)
        {
            Dictionary<string, Tuple<int, string>>
                lengths =
                    new Dictionary<string, Tuple<int, string>>();
            foreach (PointInfo info in pointInfoExtraVMs)
            {
                int required = 1 + info.LongInfo.Count();

                Tuple<int, string> current_required;
                string name = info.InternalName;
                if (lengths.TryGetValue(name, out current_required))
                {
                    int current = current_required.Item1;
                    if (current < required)
                    {
                        lengths[name] = new Tuple<int, string>(required, info.DisplayName);
                    }
                }
                else
                {
                    lengths.Add(name, new Tuple<int, string>(required, info.DisplayName));
                }
            }

            return lengths;
        }

        /// <summary>
        /// Applies the mapper to X, Y and Z in that order, giving the three coordinate cells.
        /// </summary>
        private static List<double> MapPoint(Point3D pt, Func<double, double> mapper)
        {
            return new List<double> { mapper(pt.X), mapper(pt.Y), mapper(pt.Z) };
        }

        /// <summary>
        /// Writes exactly the width of every column group, in the order given, so the output count
        /// always equals the sum of the widths. For each group it takes the first info with the
        /// matching InternalName and writes its ShortInfo. It then writes LongInfo entries, padded
        /// with empty strings up to width minus one. Example: width 4 and LongInfo a, b give
        /// ShortInfo, a, b, "". An empty group list returns an empty list.
        /// </summary>
        private static List<string> PointInfoCols(IEnumerable<PointInfo> point_info,
            List<KeyValuePair<string, Tuple<int, string>>> plugin_data_length)
        {
            List<string> result = new List<string>();
            if (plugin_data_length.Count > 0)
            {
                for (int plugin_index = 0; plugin_index < plugin_data_length.Count; plugin_index++)
                {
                    bool has_value = false;
                    int required_columns = plugin_data_length[plugin_index].Value.Item1;
                    // A null point_info leaves has_value false, so every group becomes blanks.
                    if (point_info != null)
                    {
                        foreach (PointInfo info in point_info)
                        {
                            if (plugin_data_length[plugin_index].Key == info.InternalName)
                            {
                                has_value = true;
                                string name = info.ShortInfo;
                                List<string> info_value = info.LongInfo?.ToList();
                                result.Add(name);
                                for (int column = 0; column < required_columns - 1; column++)
                                {
                                    if (info_value == null || column >= info_value.Count())
                                    {
                                        result.Add("");
                                    }
                                    else
                                    {
                                        result.Add(info_value[column]);
                                    }
                                }

                                // Stops at the first match, so a repeated name cannot write extra
                                // cells and shift later columns.
                                break;
                            }
                        }
                    }

                    if (!has_value)
                    {
                        for (int column = 0; column < required_columns; column++)
                        {
                            result.Add("");
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// None, used for a single picked point, gets its own label; every other type is named by
        /// MeasureResultVM.MeasurementName.
        /// </summary>
        private static string GetMeasurementName(MeasurementType mt)
        {
            if (mt == MeasurementType.None)
            {
                return LcUResource.FindString("RoamerGUI_Measure_Single_Point_Name", "Single Point*");
            }

            return MeasureResultVM.MeasurementName(mt);
        }
    }

    /// <summary>
    /// Holds the view models for one point's info list and remembers, by InternalName, whether each
    /// expandable entry was showing its long info, so a refreshed list keeps the user's choices.
    /// </summary>
    public class PointData
    {
        /// <summary>
        /// Null until SetInfo is first called; afterwards a list, which is empty when no info was
        /// given.
        /// </summary>
        public IEnumerable<PointInfoExtraVM> Info
        {
            get { return m_info; }
        }

        public PointData()
        {
            m_expand_state = new Dictionary<String, bool>();
        }

        public void SetInfo(IEnumerable<PointInfo> infos)
        {
            m_info = new List<PointInfoExtraVM>();
            // Null or empty input leaves an empty list, but m_expand_state is kept for later
            // calls.
            if (infos == null || !infos.Any())
            {
                return;
            }

            foreach (PointInfo info in infos)
            {
                PointInfoExtraVM extra = new PointInfoExtraVM(info);
                m_info.Add(extra);

                if (extra.HasLongInfo)
                {
                    bool state;
                    // Restores a state saved for this InternalName by an earlier list; entries
                    // never toggled keep the view model's own default.
                    if (m_expand_state.TryGetValue(info.InternalName, out state))
                    {
                        extra.ShowLongInfo = state;
                    }

                    // Any property change on the entry re-records its current ShowLongInfo. Only
                    // entries with long info get this handler.
                    extra.PropertyChanged += (e, s) => { UpdateState(extra); };
                }
            }
        }

        private void UpdateState(PointInfoExtraVM extra)
        {
            m_expand_state[extra.Info.InternalName] = extra.ShowLongInfo;
        }

        private List<PointInfoExtraVM> m_info;
        private Dictionary<String, bool> m_expand_state;
    }
}
