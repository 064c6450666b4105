using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("AnElfyWinter.Tests.JobOrder", "AnElfyWinter.Tests")]
[assembly: TestCaseOrderer("AnElfyWinter.Tests.JobOrder", "AnElfyWinter.Tests")]

namespace AnElfyWinter.Tests
{
    /// <summary>
    /// All tests share the one game of the run, so they run in the order a player meets the jobs:
    /// the classes (each its own collection) in this list's order, each class's tests in the order
    /// they are written.
    /// </summary>
    public class JobOrder : ITestCaseOrderer, ITestCollectionOrderer
    {
        static readonly string[] Classes = { "StartTests", "MenuTests", "PauseAndGameOverTests", "GameRoomTests", "BeerGameTests", "FoodGameTests", "RaceGameTests", "ToyGameTests", "QuitTests" };

        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            // The class name is the last dotted part of the display name; a class not in the list
            // gets -1 and runs first.
            return testCollections.OrderBy(c => System.Array.IndexOf(Classes, c.DisplayName.Split('.').Last()));
        }

        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            // Metadata tokens follow the order the methods are written in, so tests run top to
            // bottom.
            return testCases.OrderBy(t => t.TestMethod.Method.ToRuntimeMethod().MetadataToken);
        }
    }
}
