// Host API stand-in: Autodesk.Pelvotor.Api.Progress, the members a long operation reports through: how
// far it is (0 to 1) and whether it was cancelled.
namespace Autodesk.Pelvotor.Api
{
    public partial class Progress
    {
        /// <summary>The fraction done, 0 to 1, as last reported.</summary>
        public double Fraction { get; private set; }

        public bool IsCanceled { get; private set; }

        public void Cancel()
        {
            IsCanceled = true;
        }

        /// <summary>Reports the fraction done; false once the operation was cancelled.</summary>
        public bool Update(double fraction)
        {
            Fraction = fraction;
            return !IsCanceled;
        }
    }
}
