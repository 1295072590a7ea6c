using System;

namespace Pelvotor.Glue.Rest
{
    /// <summary>See <c CRef="DateTimeImpl"/>. The interface can then be mocked for testing.</summary>
    public interface IDateTime
    {
        DateTime UtcNow { get; }
    }
}
