using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(CollectionBehavior.CollectionPerAssembly, DisableTestParallelization = true)]
[assembly: TestCaseOrderer("AnElfyWinter.Tests.JobOrder", "AnElfyWinter.Tests")]

namespace AnElfyWinter.Tests
{
    /// <summary>
    /// All tests share the one game of the run, so they run in the order a player meets the jobs:
    /// the classes in this list's order, each class's tests in the order they are written.
    /// </summary>
    public class JobOrder : ITestCaseOrderer
    {
        static readonly string[] Classes = { "StartTests" };

        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases
                .OrderBy(t => System.Array.IndexOf(Classes, t.TestMethod.TestClass.Class.Name.Split('.').Last()))
                .ThenBy(t => t.TestMethod.Method.ToRuntimeMethod().MetadataToken);
        }
    }
}
