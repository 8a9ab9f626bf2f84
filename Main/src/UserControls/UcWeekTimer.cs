using System;
using telvedor;
using telvedor.Ixnera;

namespace Main.UserControls
{
    /// <summary>
    /// Grid editor of one week timer dataset: a row per switch point, eight a day from Monday on
    /// (field "Weektimer n" is day n / 8, point n % 8), with its hour, minute and action number.
    /// Action 0 is an empty switch point, shown without a time.
    /// </summary>
    public class UcWeekTimer : Core5Grid, IUcSdo
    {
        private const int PointsPerDay = 8, Points = 7 * PointsPerDay;
        private const int ColDay = 1, ColHour = 2, ColMinute = 3, ColAction = 4;

        private bool rebuilding;

        public ClsSdo Sdo { get; set; }

        private ClsSdoWeekTimer WeekTimer => (ClsSdoWeekTimer)Sdo;

        public UcWeekTimer(ClsSdo sdo, ClsUnitSettings unitSettings)
        {
            Sdo = sdo;
            Sdo.SetUnitSettings(unitSettings);
            Cols = ColAction + 1;
            Rows = Points + 1;
            Column(0).Width = 3;
            Column(ColDay).Width = 90;
            Cell(0, ColDay).Text = "Day";
            Cell(0, ColHour).Text = "Hour";
            Cell(0, ColMinute).Text = "Minute";
            Cell(0, ColAction).Text = "Action";
            CellChange += UcWeekTimer_CellChange;
            Rebuild();
        }

        public void ResetUnit(ClsUnitSettings unitSettings)
        {
            Sdo.SetUnitSettings(unitSettings);
            Rebuild();
        }

        public void Rebuild()
        {
            rebuilding = true;
            for (int point = 0; point < Points; point++)
            {
                FieldWeekTimer field = WeekTimer[point];
                int row = point + 1;
                // DayOfWeek starts on Sunday: day 0 is Monday, day 6 wraps to Sunday
                Cell(row, ColDay).Text = point % PointsPerDay == 0 ? ((DayOfWeek)((point / PointsPerDay + 1) % 7)).ToString() : "";
                Cell(row, ColDay).Locked = true;
                Cell(row, ColHour).Text = field.IsActive ? field.Hour.ToString() : "";
                Cell(row, ColMinute).Text = field.IsActive ? field.Minute.ToString() : "";
                Cell(row, ColAction).Text = field.Action.ToString();
            }
            rebuilding = false;
        }

        /// <summary>An edited cell goes into its switch point; a value that is no number or out of range is refused and the grid shows the field again.</summary>
        private void UcWeekTimer_CellChange(object sender, CellChangeEventArgs e)
        {
            if (rebuilding || e.Row < 1 || e.Row > Points)
                return;

            FieldWeekTimer field = WeekTimer[e.Row - 1];
            switch (byte.TryParse(Cell(e.Row, e.Col).Text, out byte value) ? e.Col : 0)
            {
                case ColHour when value < 24:
                    field.Hour = value;
                    break;
                case ColMinute when value < 60:
                    field.Minute = value;
                    break;
                case ColAction:
                    field.Action = value;
                    break;
            }
            Rebuild();
        }
    }
}
