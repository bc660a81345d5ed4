using System;
using System.Collections.Generic;
using WATIAMClasses;

// Runs one DBProjects job from the command line:
//   item N | contracts | contractors | contract ID | query "SQL" COLUMNS
DBProjects db = DBProjects.Instance();
db.DatabaseName = "infraxchng_revision_3";
switch (args.Length > 0 ? args[0] : "")
{
    case "item":
        int i = int.Parse(args[1]);
        Console.WriteLine(string.Join("\t", db.ItemNumber[i], db.Description[i], db.Section[i],
            db.MajorTaskInfo[i], db.MinroTaskInfo[i]));
        break;
    case "contracts": Print(db.ContractsList()); break;
    case "contractors": Print(db.ContractorsList()); break;
    case "contract": Print(db.GetContractData(args[1])); break;
    case "query": Print(db.SpecificQuery(args[1], ushort.Parse(args[2]))); break;
    default:
        Console.Error.WriteLine("usage: item N | contracts | contractors | contract ID | query \"SQL\" COLUMNS");
        return 2;
}
return 0;

// The lists hold one column each; prints them back as rows, tab-separated.
static void Print(List<string>[] columns)
{
    for (int r = 0; r < columns[0].Count; r++)
    {
        string[] row = new string[columns.Length];
        for (int c = 0; c < columns.Length; c++)
            row[c] = r < columns[c].Count ? columns[c][r] : "";
        Console.WriteLine(string.Join("\t", row));
    }
}
