// Stand-in for Microsoft.Office.Interop.MSProject.Task, a task of an MS Project plan: its ids, name,
// outline children and the date, cost and text fields (Variant values, as MS Project gives them; a field
// the plan leaves empty holds "NA" for a date, 0 for a cost and "" for a text).
namespace Microsoft.Office.Interop.MSProject
{
    public class Task
    {
        public Task()
        {
            OutlineChildren = new Tasks();
            Name = string.Empty;
            foreach (var property in GetType().GetProperties())
            {
                if (property.PropertyType != typeof(object))
                    continue;
                if (property.Name.Contains("Start") || property.Name.Contains("Finish"))
                    property.SetValue(this, "NA", null);
                else if (property.Name.Contains("Cost"))
                    property.SetValue(this, 0.0, null);
                else
                    property.SetValue(this, string.Empty, null);
            }
        }

        public int ID { get; set; }

        public int UniqueID { get; set; }

        public string Name { get; set; }

        public Tasks OutlineChildren { get; private set; }

        public object Start { get; set; }
        public object ActualStart { get; set; }
        public object EarlyStart { get; set; }
        public object LateStart { get; set; }
        public object Start1 { get; set; }
        public object Start2 { get; set; }
        public object Start3 { get; set; }
        public object Start4 { get; set; }
        public object Start5 { get; set; }
        public object Start6 { get; set; }
        public object Start7 { get; set; }
        public object Start8 { get; set; }
        public object Start9 { get; set; }
        public object Start10 { get; set; }
        public object BaselineStart { get; set; }
        public object Baseline1Start { get; set; }
        public object Baseline2Start { get; set; }
        public object Baseline3Start { get; set; }
        public object Baseline4Start { get; set; }
        public object Baseline5Start { get; set; }
        public object Finish { get; set; }
        public object ActualFinish { get; set; }
        public object EarlyFinish { get; set; }
        public object LateFinish { get; set; }
        public object Finish1 { get; set; }
        public object Finish2 { get; set; }
        public object Finish3 { get; set; }
        public object Finish4 { get; set; }
        public object Finish5 { get; set; }
        public object Finish6 { get; set; }
        public object Finish7 { get; set; }
        public object Finish8 { get; set; }
        public object Finish9 { get; set; }
        public object Finish10 { get; set; }
        public object BaselineFinish { get; set; }
        public object Baseline1Finish { get; set; }
        public object Baseline2Finish { get; set; }
        public object Baseline3Finish { get; set; }
        public object Baseline4Finish { get; set; }
        public object Baseline5Finish { get; set; }
        public object ActualCost { get; set; }
        public object BaselineCost { get; set; }
        public object Baseline1Cost { get; set; }
        public object Baseline2Cost { get; set; }
        public object Baseline3Cost { get; set; }
        public object Baseline4Cost { get; set; }
        public object Baseline5Cost { get; set; }
        public object Baseline6Cost { get; set; }
        public object Baseline7Cost { get; set; }
        public object Baseline8Cost { get; set; }
        public object Baseline9Cost { get; set; }
        public object Baseline10Cost { get; set; }
        public object Cost { get; set; }
        public object Cost1 { get; set; }
        public object Cost2 { get; set; }
        public object Cost3 { get; set; }
        public object Cost4 { get; set; }
        public object Cost5 { get; set; }
        public object Cost6 { get; set; }
        public object Cost7 { get; set; }
        public object Cost8 { get; set; }
        public object Cost9 { get; set; }
        public object Cost10 { get; set; }
        public object FixedCost { get; set; }
        public object RemainingCost { get; set; }
        public object Text1 { get; set; }
        public object Text2 { get; set; }
        public object Text3 { get; set; }
        public object Text4 { get; set; }
        public object Text5 { get; set; }
        public object Text6 { get; set; }
        public object Text7 { get; set; }
        public object Text8 { get; set; }
        public object Text9 { get; set; }
        public object Text10 { get; set; }
        public object Text11 { get; set; }
        public object Text12 { get; set; }
    }
}
