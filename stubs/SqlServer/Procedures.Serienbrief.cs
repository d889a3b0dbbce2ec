// Stand-in for SQL Server, for this project's tests and example only (it is not the real server).
// This file holds the serial-letter procedures: the partner check table TMPSB_<manr> (create, check) and
// sp_edex_sb_fill_sbdata, which reserves document keys for the rows of a letter's data table EDKB09_<nr>.
namespace SqlServerStandIn;

public static partial class Procedures
{
    /// <summary>sp_edex_sb_check_partner_create_table(@manr): (re)creates the employee's empty check table and returns it.</summary>
    public static void sp_edex_sb_check_partner_create_table(ProcCall call)
    {
        string table = "TMPSB_" + call.Int("manr");
        call.Exec($"drop table if exists {table}");
        call.Exec($"create table {table} (Partnernr int, Status int, Rowid int, Fehlercode int, BLKunde int)");
        call.Result($"select * from {table}");
    }

    /// <summary>sp_edex_sb_check_partner(@manr, @vertrag, @doktypnr): each row with a partner number (Status not -1)
    /// passes (Status 1, Fehlercode 0) when that partner exists, else fails (Status -1, Fehlercode 3); returns the rows.</summary>
    public static void sp_edex_sb_check_partner(ProcCall call)
    {
        string table = "TMPSB_" + call.Int("manr");
        string known = $"exists (select 1 from partner where partner.partnernr = {table}.Partnernr)";
        call.Exec($"update {table} set Status = case when {known} then 1 else -1 end, Fehlercode = case when {known} then 0 else 3 end where ifnull(Status, 0) <> -1");
        call.Result($"select * from {table} order by Rowid");
    }

    /// <summary>sp_edex_sb_fill_sbdata(@serienbriefnr, @ROWCOUNT, @dokumentid out, @bedr out, @preview): reserves one
    /// 'Dokument' key per row of EDKB09_<nr> (two when the letter's document type has bedr = 1), returns the rows with
    /// empty Dokumentid and dokumentidbdr columns; @dokumentid = the first reserved key.</summary>
    public static void sp_edex_sb_fill_sbdata(ProcCall call)
    {
        int nr = call.Int("serienbriefnr");
        string table = "EDKB09_" + nr;
        int bedr = Convert.ToInt32(call.Scalar("select ifnull(t.bedr, 0) from edex_sb_serienbrief s join dokumenttyp t on t.dokumenttypnr = s.dokumenttypnr where s.serienbriefnr = $nr", ("nr", nr)) ?? 0L);
        long keys = (long)call.Scalar($"select count(*) from {table}") * (bedr == 1 ? 2 : 1);
        call.Exec("update key_tabelle set key_wert = key_wert + $n where beschreibung = 'Dokument'", ("n", keys));
        long last = (long)call.Scalar("select key_wert from key_tabelle where beschreibung = 'Dokument'");
        call.Out("dokumentid", (int)(last - keys + 1));
        call.Out("bedr", bedr);
        call.Result($"select *, '' as Dokumentid, '' as dokumentidbdr from {table} order by IntEintragnr");
    }
}
