// Host API stand-in: Autodesk.Pelvotor.Api.Progress, how far a long operation is (0 to 1); false once
// it was cancelled.
namespace Autodesk.Pelvotor.Api
{
    public partial class Progress
    {
        /// <summary>The fraction done, 0 to 1, as last reported.</summary>
        public double Fraction { get; private set; }

        /// <summary>Reports the fraction done; false once the operation was cancelled.</summary>
        public bool Update(double fraction)
        {
            Fraction = fraction;
            return !IsCanceled;
        }
    }
}
