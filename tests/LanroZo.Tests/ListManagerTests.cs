using System;
using Act.Framework;
using Act.Framework.Contacts;
using Xunit;

namespace LanroZo.Tests
{
    public class ListManagerTests
    {
        //===========================================
        // Job 2: every record of a type
        //===========================================
        [Fact]
        public void RetrieveList_ListsTheContacts()
        {
            ListManager lm = new ListManager(new ActFramework(), 'C');
            lm.Logon(TestPad.Make(), "chris", "secret");

            Assert.True(lm.RetrieveList());
            Assert.Equal(3, lm.Count);
            Assert.Equal("Ann", ((Contact)lm[0]).Name);
            Assert.Null(lm.GetItem(3));
        }
    }
}
