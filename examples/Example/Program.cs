// Stores an employee, finds its number by TG number and draws a document key.
// Usage: dotnet run --project examples/Example -- "<connection string>"
using System;
using Database;
using edoka_dms;

DB db = new DB(args[0]);

clsConnectionProvider cp = new clsConnectionProvider();
cp.sConnectionString = args[0];
clsMitarbeiter employee = new clsMitarbeiter();
employee.cpMainConnectionProvider = cp;
employee.iMitarbeiternr = 1001;
employee.sVorname = "Anna";
employee.sName = "Muster";
employee.sTgnummer = "TG1001";
employee.iFuermandant = 1;
employee.bShowtip = false;
employee.iPartnernr = 0;
cp.OpenConnection();
employee.Insert();
cp.CloseConnection(true);
Console.WriteLine("stored employee 1001: Anna Muster, TG1001");

Console.WriteLine("Get_Mitarbeiternr(\"TG1001\") = " + db.Get_Mitarbeiternr("TG1001"));
Console.WriteLine("get_dbkey(\"Dokument\") = " + db.get_dbkey("Dokument"));
