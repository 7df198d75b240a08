using System;
using System.Collections.Generic;
using System.Linq;
using NNCalendar;
using NNCalendar.Controls;
using SyreRex.IslamicCalender;
using Xunit;

namespace Tests
{
    public class CalendarTests
    {
        [Theory]
        [InlineData(2024, 3, 11, 1, "Ramadan")]
        public void HijriDaysAndMonths(int year, int month, int day, int hijriDay, string hijriMonth)
        {
            var date = new DateTime(year, month, day);
            Assert.Equal(hijriDay, Calender.Day(date));
            Assert.Equal(hijriMonth, Calender.MonthName(date));
        }

        [Fact]
        public void DatesOfAHijriDayInTheYearOfAReference()
        {
            Assert.Equal(new DateTime(2024, 3, 11), Calender.GetDate(new DateTime(2024, 1, 1), IslamicMonths.Ramadan, 1));
            Assert.Equal(new DateTime(2025, 6, 4), Calender.GetDate(new DateTime(2025, 1, 15), IslamicMonths.Dhu_al_Hijjah, 8));

            // The default rows of an academic year start from its own start: a Hijri day already
            // past in that Hijri year comes in the next one.
            var start = Calender.AcademicYearStartDate("2018 - 2019");
            Assert.Equal((new DateTime(2018, 9, 1), new DateTime(2019, 7, 31)), (start, Calender.AcademicYearEndDate("2018 - 2019")));
            Assert.Equal(new DateTime(2019, 5, 6), Calender.RamadanDate(start));
            Assert.Equal(new DateTime(2019, 8, 9), Calender.GetDate(start, IslamicMonths.Dhu_al_Hijjah, 8));
        }

        [Fact]
        public void MonthGridPlacesEventsAcrossWeeksAndTheMonthsEnd()
        {
            var model = new MonthCtrlModel();
            var across = new MonthEvent { Description = "Half term", StartDate = new DateTime(2025, 5, 29), EndDate = new DateTime(2025, 6, 3) };
            var first = new MonthEvent { Description = "First", StartDate = new DateTime(2025, 5, 1), EndDate = new DateTime(2025, 5, 1) };
            model.UpdateView(new DateTime(2025, 5, 15), new List<MonthEvent> { across, first });

            // May 2025 starts on a Thursday: the grid starts on Monday 28 April.
            Assert.Equal(new DateTime(2025, 4, 28), model.Weeks[0].Days[0].Date);
            Assert.False(model.Weeks[0].Days[0].InMonth);
            var firstBand = model.Weeks[0].Bands.Single();
            Assert.Equal((3, 1), (firstBand.Column, firstBand.ColumnSpan));

            // Thursday 29 May to Tuesday 3 June: two bands, the second in the next week row.
            var bands = model.Weeks.SelectMany((w, i) => w.Bands.Where(b => b.Event == across).Select(b => (i, b.Column, b.ColumnSpan))).ToList();
            Assert.Equal(new[] { (4, 3, 4), (5, 0, 2) }, bands);

            // Five periods over the same days each get a lane of their own.
            model.UpdateView(new DateTime(2025, 5, 15), Enumerable.Range(0, 5).Select(i => new MonthEvent { StartDate = new DateTime(2025, 5, 12), EndDate = new DateTime(2025, 5, 16) }).ToList());
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, model.Weeks[2].Bands.Select(x => x.Lane));
        }
    }
}
