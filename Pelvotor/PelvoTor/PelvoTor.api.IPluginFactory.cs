/*
 * Declares the factory contract that turns one attribute into a list of plugin objects.
 */
using System;
using System.Collections.Generic;

namespace PelvoTor
{
    namespace api
    {
        public interface IPluginFactory
        {
            IList<object> CreatePlugins(Attribute attribLoading);
        }
    }
}
