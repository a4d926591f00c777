// Stand-in for the LightGame SDK (ByteDance.Union): plain, answers on the frame loop; see LightGameStandIn.
namespace ByteDance.Union
{
    public class PrivacyTime
    {
        public PrivacyTime(int year, int month, int day)
        {
            Year = year;
            Month = month;
            Day = day;
        }

        internal int Year { get; }

        internal int Month { get; }

        internal int Day { get; }

        public override string ToString()
        {
            return $"{Year:D4}-{Month:D2}-{Day:D2}";
        }
    }
}
