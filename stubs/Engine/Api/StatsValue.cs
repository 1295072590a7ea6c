// Engine stand-in: Autodesk.Pelvotor.Api.Interop.StatsValue, one performance statistic's value and state.
namespace Autodesk.Pelvotor.Api.Interop
{
    public struct StatsValue
    {
        public StatsValue(float value, StatisticState state)
        {
            Value = value;
            State = state;
        }

        public float Value { get; }
        public StatisticState State { get; }
    }
}
