// Host API stand-in: Autodesk.Pelvotor.Api.Application's options.
using System;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        public static ApplicationOptions Options { get; } = new ApplicationOptions();
    }
}
