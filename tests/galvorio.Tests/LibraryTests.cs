/*
 * Unit checks for two shared library helpers. CUtility.DataHasChanged is tested on data sets whose
 * changes are measured against a baseline fixed by AcceptChanges. EventWrapper is tested as a
 * relay for broadcast events that keeps handler exceptions from reaching the caller.
 */
using System;
using System.Data;
using galvorio.Common;
using NUnit.Framework;
using Wayfarer.BroadCast.Common;

namespace galvorio.Tests
{
    public class CUtilityTests
    {
        static DataSet Saved()
        {
            DataSet ds = new DataSet();
            DataTable t = ds.Tables.Add("T");
            t.Columns.Add("Name", typeof(string));
            t.Columns.Add("Price", typeof(decimal));
            t.Rows.Add("a", 1.0m);
            // AcceptChanges makes this row the original values, so every later edit is judged
            // against it.
            ds.AcceptChanges();
            return ds;
        }

        [Test]
        public void DataHasChangedRules()
        {
            // A null or table-less data set counts as unchanged.
            Assert.IsFalse(CUtility.Instance.DataHasChanged(null));
            Assert.IsFalse(CUtility.Instance.DataHasChanged(new DataSet()));

            DataSet ds = Saved();
            Assert.IsFalse(CUtility.Instance.DataHasChanged(ds), "unchanged");
            ds.Tables[0].Rows[0]["Name"] = " a ";
            // Text that differs only in surrounding blanks, and a decimal that differs only in
            // scale (1.0 against 1.00), do not count as changes.
            ds.Tables[0].Rows[0]["Price"] = 1.00m;
            Assert.IsFalse(CUtility.Instance.DataHasChanged(ds), "only blanks and decimal places");
            ds.Tables[0].Rows[0]["Price"] = 2m;
            Assert.IsTrue(CUtility.Instance.DataHasChanged(ds), "a changed number");

            ds = Saved();
            ds.Tables[0].Rows[0]["Name"] = "b";
            Assert.IsTrue(CUtility.Instance.DataHasChanged(ds), "a changed text");

            ds = Saved();
            ds.Tables[0].Rows.Add("c", 3m);
            Assert.IsTrue(CUtility.Instance.DataHasChanged(ds), "an added row");

            ds = Saved();
            // Delete on an accepted row marks it Deleted instead of removing it, and that mark
            // must count as a change.
            ds.Tables[0].Rows[0].Delete();
            Assert.IsTrue(CUtility.Instance.DataHasChanged(ds), "a deleted row");
        }
    }

    public class EventWrapperTests
    {
        [Test]
        public void RelaysBroadcastsAndSwallowsErrors()
        {
            EventWrapper wrapper = new EventWrapper();
            // Broadcasting with no subscribers must not throw.
            Assert.DoesNotThrow(() => wrapper.BroadCasting("nobody listens"));

            string heard = null;
            BroadCastEventHandler handler = delegate (string info) { heard = info; };
            wrapper.LocalBroadCastEvent += handler;
            wrapper.BroadCasting("hello");
            Assert.AreEqual("hello", heard);

            wrapper.LocalBroadCastEvent -= handler;
            wrapper.LocalBroadCastEvent += delegate (string info) { throw new InvalidOperationException(); };
            // A handler that throws must not stop the broadcast call.
            Assert.DoesNotThrow(() => wrapper.BroadCasting("fails"));
            // For a MarshalByRefObject, a null lifetime service means its remoting lease never
            // expires.
            Assert.IsNull(wrapper.InitializeLifetimeService(), "the relay's lease never ends");
        }
    }
}
