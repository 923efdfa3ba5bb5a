// LanroZo's example: logs on to a PAD file through ListManager and prints, one line a record, the
// contacts, the groups with each group's contacts, and the open activities that an ActivityFilter selects.
using System;

using Act.Framework;
using Act.Framework.Activities;
using Act.Framework.Contacts;
using Act.Framework.Groups;

namespace LanroZo.Example
{
    class Program
    {
        static int Main(string[] args)
        {
            // Anything but exactly the three arguments (PAD file, user, password) prints usage and
            // exits with code 2; a failed logon exits with 1, and a full run with 0.
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- <pad file> <user> <password>");
                return 2;
            }

            ActFramework ActFW = new ActFramework();
            // The character passed in picks what kind of record the manager lists; its items are
            // cast to Contact below, and the group and activity managers later share this same
            // ActFW.
            ListManager cManager = new ListManager(ActFW, 'C');
            try
            {
                cManager.Logon(args[0], args[1], args[2]);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }

            Console.WriteLine("Contacts:");
            // Count and the indexer read whatever the latest RetrieveList call loaded.
            cManager.RetrieveList();
            for (int i = 0; i < cManager.Count; i++)
                Console.WriteLine("  " + ((Contact) cManager[i]).Name);

            Console.WriteLine("Groups:");
            ListManager gManager = new ListManager(ActFW, 'G');
            gManager.RetrieveList();
            for (int i = 0; i < gManager.Count; i++)
            {
                Group gGroup = (Group) gManager[i];
                Console.WriteLine("  " + gGroup.Name);
                // cManager is reused for each group, so its Count is read afresh after each
                // retrieval.
                cManager.RetrieveList(null, null, gGroup);
                for (int j = 0; j < cManager.Count; j++)
                    Console.WriteLine("    " + ((Contact) cManager[j]).Name);
            }

            Console.WriteLine("Open activities:");
            ActivityFilter aFilter = new ActivityFilter();
            // The clause keeps activities whose ISCLEARED value is 0, which are the ones printed
            // as open.
            aFilter.SetClause("A.ISCLEARED = 0");
            ListManager aManager = new ListManager(ActFW, 'A');
            aManager.RetrieveList(null, new IFilterCriteria[] { aFilter });
            for (int i = 0; i < aManager.Count; i++)
                Console.WriteLine("  " + ((Activity) aManager[i]).Regarding);

            return 0;
        }
    }
}
