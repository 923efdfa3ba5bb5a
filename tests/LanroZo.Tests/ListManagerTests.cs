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
            ActFramework ActFW = new ActFramework();
            ActFW.LogOn(TestPad.Make(), "chris", "secret");
            ListManager lm = new ListManager(ActFW, 'C');

            Assert.True(lm.RetrieveList());
            Assert.Equal(3, lm.Count);
            Assert.Equal("Ann", ((Contact)lm[0]).Name);
            Assert.Null(lm.GetItem(3));
        }
    }
}
