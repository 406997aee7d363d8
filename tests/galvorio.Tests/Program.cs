using System;
using System.Collections.Generic;
using NUnit.Framework.Api;
using NUnit.Framework.Interfaces;
using NUnit.Framework.Internal;

namespace galvorio.Tests
{
    /// <summary>
    /// Runs every test of this assembly with NUnit's own runner, from this folder, and prints
    /// each failure and the closing count; the exit code is the number of failures.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            NUnitTestAssemblyRunner runner = new NUnitTestAssemblyRunner(new DefaultTestAssemblyBuilder());
            runner.Load(typeof(Program).Assembly, new Dictionary<string, object>());
            ITestFilter filter = args.Length == 0 ? TestFilter.Empty : new Filter(args);
            ITestResult result = runner.Run(TestListener.NULL, filter);
            int passed = 0, failed = 0;
            Report(result, ref passed, ref failed);
            Console.WriteLine(passed + " passed, " + failed + " failed");
            return failed;
        }

        static void Report(ITestResult result, ref int passed, ref int failed)
        {
            if (result.HasChildren)
            {
                foreach (ITestResult child in result.Children)
                    Report(child, ref passed, ref failed);
                return;
            }
            if (result.ResultState.Status == TestStatus.Passed)
            {
                passed++;
                return;
            }
            failed++;
            Console.WriteLine("FAILED " + result.FullName + ": " + result.Message + Environment.NewLine + result.StackTrace);
        }

        /// <summary>Runs only the tests whose full name contains one of the arguments.</summary>
        class Filter : TestFilter
        {
            readonly string[] m_names;
            public Filter(string[] names) { m_names = names; }
            public override bool Match(ITest test)
            {
                foreach (string name in m_names)
                    if (test.FullName.Contains(name)) return true;
                return false;
            }
            public override TNode AddToXml(TNode parentNode, bool recursive) { return parentNode.AddElement("filter"); }
        }
    }
}
