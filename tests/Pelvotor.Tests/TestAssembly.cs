// The engine stand-in's state (option store, resources, documents) is one per process, as in the
// program: the tests run one at a time, and always in the same order (by class name, then as the tests are written in their class), so
// that a run is repeatable.
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit.Abstractions;
using Xunit;
using Xunit.Sdk;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
[assembly: Xunit.TestCollectionOrderer("Pelvotor.Tests.ByName", "Pelvotor.Tests")]
[assembly: Xunit.TestCaseOrderer("Pelvotor.Tests.ByName", "Pelvotor.Tests")]

namespace Pelvotor.Tests
{
    public class ByName : ITestCollectionOrderer, ITestCaseOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName, StringComparer.Ordinal);
        }

        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(c => ((ReflectionMethodInfo)c.TestMethod.Method).MethodInfo.MetadataToken);
        }
    }
}
