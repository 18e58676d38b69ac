/*
 * Sums the Total of the invoices dated in each of the last twelve calendar months, the current one
 * included, into Months and draws them as bars, redrawing on load and on resize.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EltaRix.Model.Doc;

namespace EltaRix.Views
{
    /// <summary>
    /// Invoiced totals of the last twelve months, drawn as bars.
    /// </summary>
    public class Charts : PageBase
    {
        readonly Panel chart = new Panel { Dock = DockStyle.Fill, BackColor = Color.White };

        public Charts() : base("Invoiced per month")
        {
            AddContent(chart);
            chart.Paint += (s, e) => Draw(e.Graphics);
            chart.Resize += (s, e) => chart.Invalidate();
        }

        /// <summary>First day of each month shown, with the total invoiced in it.</summary>
        public Tuple<DateTime, decimal>[] Months { get; private set; } = new Tuple<DateTime, decimal>[0];

        protected override void LoadData()
        {
            // Day 1 of the month eleven months back, so together with the current month twelve
            // months are covered.
            var first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-11);
            var invoices = Uow.Query<Invoice>().Where(x => x.Date >= first).ToList();
            // Invoices dated after the current month are loaded but match no month; a month
            // without invoices sums to 0.
            Months = Enumerable.Range(0, 12).Select(i => first.AddMonths(i))
                .Select(m => Tuple.Create(m, invoices.Where(x => x.Date.Year == m.Year && x.Date.Month == m.Month).Sum(x => x.Total))).ToArray();
            chart.Invalidate();
        }

        void Draw(Graphics g)
        {
            if (Months.Length == 0) return;
            var area = new Rectangle(50, 20, chart.Width - 70, chart.Height - 60);
            // At least 1, so the division below is never by zero; a month at the maximum fills the
            // area's full height.
            decimal max = Math.Max(1, Months.Max(x => x.Item2));
            float width = area.Width / (float)Months.Length;
            g.DrawLine(Pens.Gray, area.Left, area.Bottom, area.Right, area.Bottom);
            for (int i = 0; i < Months.Length; i++)
            {
                float height = (float)(Months[i].Item2 / max) * area.Height;
                float x = area.Left + i * width;
                // Each bar takes the middle 70% of its slot, leaving 15% on each side.
                g.FillRectangle(Brushes.SteelBlue, x + width * 0.15f, area.Bottom - height, width * 0.7f, height);
                g.DrawString(Months[i].Item1.ToString("MMM yy"), Font, Brushes.Black, x + 2, area.Bottom + 4);
                // Only positive totals get an amount label above the bar.
                if (Months[i].Item2 > 0)
                    g.DrawString(Months[i].Item2.ToString("N0"), Font, Brushes.Black, x + 2, area.Bottom - height - 16);
            }
        }
    }
}
