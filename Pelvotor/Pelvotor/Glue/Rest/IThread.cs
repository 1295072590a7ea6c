namespace Pelvotor.Glue.Rest
{
    /// <summary>See <c CRef="ThreadImpl"/>. The interface can then be mocked for testing.</summary>
    public interface IThread
    {
        void Sleep(int millisecondsTimeout, string id);
    }
}
