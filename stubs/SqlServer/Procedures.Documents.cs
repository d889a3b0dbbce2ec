// Stand-in for SQL Server, for this project's tests and example only (it is not the real server).
// This file holds the document procedures: a document's COLD index and info values, its status rows (create, current,
// list, close, reactivate), a type's field list and new fields, and the hit lists of partners and documents.
namespace SqlServerStandIn;

public static partial class Procedures
{
    /// <summary>SP_Dokument_Cold_Index(@dokumentid, @indextyp): writes COLD fields 1 partner, 2 document type, 3 document
    /// date from the dokument row for that index type; returns the document's rows of that index type.</summary>
    public static void SP_Dokument_Cold_Index(ProcCall call)
    {
        var args = new[] { ("d", (object)call.Str("dokumentid")), ("t", call.Int("indextyp")) };
        call.Exec("""
            insert into dokumentcoldindexwert (dokumentid, indextyp, coldfeldnr, wert)
            select dokumentid, $t, f.nr, case f.nr when 1 then nrpar00 when 2 then dokumenttypnr else date(erstellungsdatum) end
            from dokument, (select 1 as nr union all select 2 union all select 3) f where dokumentid = $d
            on conflict (dokumentid, indextyp, coldfeldnr) do update set wert = excluded.wert
            """, args);
        call.Result("select * from dokumentcoldindexwert where dokumentid = $d and indextyp = $t order by coldfeldnr", args);
    }

    /// <summary>SP_Dokument_Cold_Index_Update(@dokumentid, @coldfeldnr, @value): sets that field's value in the document's
    /// index rows (adds it to index type 1 when it has none); returns those rows.</summary>
    public static void SP_Dokument_Cold_Index_Update(ProcCall call)
    {
        var args = new[] { ("d", (object)call.Str("dokumentid")), ("f", call.Int("coldfeldnr")), ("v", call.Str("value")) };
        if (call.Exec("update dokumentcoldindexwert set wert = $v where dokumentid = $d and coldfeldnr = $f", args) == 0)
            call.Exec("insert into dokumentcoldindexwert (dokumentid, indextyp, coldfeldnr, wert) values ($d, 1, $f, $v)", args);
        call.Result("select * from dokumentcoldindexwert where dokumentid = $d and coldfeldnr = $f order by indextyp", args);
    }

    /// <summary>SP_Dokument_Information_Wert(@dokumentid, @vorlagenfeldnr, @value): inserts or updates the info value.</summary>
    public static void SP_Dokument_Information_Wert(ProcCall call)
    {
        var args = new[] { ("d", (object)call.Str("dokumentid")), ("f", call.Int("vorlagenfeldnr")), ("v", call.Str("value")) };
        call.Exec("""
            insert into dokumentinfo_wert (dokumentid, vorlagenfeldnr, wert) values ($d, $f, $v)
            on conflict (dokumentid, vorlagenfeldnr) do update set wert = excluded.wert
            """, args);
        call.Result("select * from dokumentinfo_wert where dokumentid = $d and vorlagenfeldnr = $f", args);
    }

    /// <summary>sp_dokumentberabeigung_status_erstellen(@dokumentid, @bck, @blsequenz): copies the document type's
    /// dokumentstatus rows, by reihenfolge, into dokument_status, named from status_bezeichnung; returns them.</summary>
    public static void sp_dokumentberabeigung_status_erstellen(ProcCall call)
    {
        var args = new[] { ("d", (object)call.Str("dokumentid")) };
        call.Exec("""
            insert into dokument_status (dokumenitid, status_bezeichnungnr, bezeichnung, reihenfolge,
                folgestatus_durch_anderen_verantwortlichen, dokument_bearbeitung_moeglich, erledigung_ab,
                dokument_ausgangsarchivierung, dokument_bearbeitung_abgeschlossen, aktiv, erstellt_am, mutierer, erledigt)
            select d.dokumentid, s.status_bezeichnungnr, b.bezeichnung, s.reihenfolge, s.folgestatus_durch_anderen_verantwortlichen,
                s.dokumentbearbeitung_moeglich, s.erledigung_ab, s.dokument_ausgangsarchivieren, s.dokument_bearbeitung_abgeschlossen,
                s.aktiv, getdate(), d.mutierer, 0
            from dokument d join dokumentstatus s on s.dokumenttypnr = d.dokumenttypnr
            left join status_bezeichnung b on b.status_bezeichnungnr = s.status_bezeichnungnr
            where d.dokumentid = $d order by s.reihenfolge
            """, args);
        StatusRows(call, args);
    }

    static void StatusRows(ProcCall call, (string, object)[] args) =>
        call.Result("select * from dokument_status where dokumenitid = $d order by cast(reihenfolge as integer), dokument_statusnr", args);

    /// <summary>SP_Dokumentbearbeitung_current_status(@statustext, @dokumentid, @currentstatus out): the document's
    /// first status row of that name (NULL when it has none).</summary>
    public static void SP_Dokumentbearbeitung_current_status(ProcCall call)
    {
        object nr = call.Scalar("select dokument_statusnr from dokument_status where dokumenitid = $d and bezeichnung = $t order by cast(reihenfolge as integer) limit 1",
            ("d", call.Str("dokumentid")), ("t", call.Str("statustext")));
        call.Out("currentstatus", nr == null ? null : Convert.ToInt32(nr));
    }

    /// <summary>SP_Dokumentstatus_statushandling_Select(@dokumentid): the document's status rows.</summary>
    public static void SP_Dokumentstatus_statushandling_Select(ProcCall call) => StatusRows(call, new[] { ("d", (object)call.Str("dokumentid")) });

    /// <summary>sp_edoka_onbase(@fnkt, @dokumentid, @value1): 3 marks status row @value1 done, 4 makes it the document's
    /// status and the document ready for archiving, 8 makes the document active again with mutierer @value1;
    /// returns the row written.</summary>
    public static void sp_edoka_onbase(ProcCall call)
    {
        var args = new[] { ("d", (object)call.Str("dokumentid")), ("v", call.Int("value1")) };
        switch (call.Int("fnkt"))
        {
            case 3:
                call.Exec("update dokument_status set erledigt = 1 where dokument_statusnr = $v and dokumenitid = $d", args);
                call.Result("select * from dokument_status where dokument_statusnr = $v", args);
                return;
            case 4:
                call.Exec("update dokument set statusnr = $v, bereit_zur_archivierung = 1 where dokumentid = $d", args);
                break;
            case 8:
                call.Exec("update dokument set aktiv = 1, mutierer = $v where dokumentid = $d", args);
                break;
            default:
                throw new NotSupportedException($"sp_edoka_onbase: function {call.Int("fnkt")} is not in the stand-in.");
        }
        call.Result("select * from dokument where dokumentid = $d", args);
    }

    /// <summary>SP_Dokumentbearbeitung_Dokumentwerte(@dokumentid, @dokumenttypnr, @CreateNew): one row per field of the
    /// type with its stored value (info value, or COLD index value of index type 1); empty values when @CreateNew = 1.</summary>
    public static void SP_Dokumentbearbeitung_Dokumentwerte(ProcCall call) =>
        call.Result("""
            select f.vorlagenfeldnr, f.bezeichnung, f.cold_indexfeld,
                case when $n = 1 then '' when ifnull(f.cold_indexfeld, 0) = 0 then ifnull(i.wert, '') else ifnull(c.wert, '') end as feldwert
            from vorlagenfeld f
            left join dokumentinfo_wert i on i.dokumentid = $d and i.vorlagenfeldnr = f.vorlagenfeldnr
            left join dokumentcoldindexwert c on c.dokumentid = $d and c.indextyp = 1 and c.coldfeldnr = f.cold_indexfeld
            where f.dokumenttypnr = $t order by f.vorlagenfeldnr
            """, ("d", call.Str("dokumentid")), ("t", call.Int("dokumenttypnr")), ("n", call.Int("CreateNew")));

    /// <summary>sp_vorlagenfeld_insert(@dokumenttypnr, @vorlagenfeldregelnr, @mitarbeiternr, @mandantnr, @iErrorCode out):
    /// adds a field to the type with the rule's name and COLD field.</summary>
    public static void sp_vorlagenfeld_insert(ProcCall call)
    {
        call.Exec("""
            insert into vorlagenfeld (dokumenttypnr, vorlagenfeldregelnr, bezeichnung, cold_indexfeld, mandantnr, aktiv, erstellt_am, mutierer)
            select $t, vorlagenfeldregelnr, bezeichnung, ifnull(cold_indexfeld, 0), $m, 1, getdate(), $ma from vorlagenfeldregel where vorlagenfeldregelnr = $r
            """, ("t", call.Int("dokumenttypnr")), ("r", call.Int("vorlagenfeldregelnr")), ("m", call.Int("mandantnr")), ("ma", call.Int("mitarbeiternr")));
    }

    /// <summary>sp_trefferliste_getdata_new_relaunch(...): @partnerlist = 1: the partners (all when @inrpar00 = 0, else
    /// that one); @doklist = 1: the documents of @doklistpartnernr, active ones unless @alledokumente = 1, filtered by
    /// @doklistdokumentartnr and @searchdocid when given.</summary>
    public static void sp_trefferliste_getdata_new_relaunch(ProcCall call)
    {
        if (call.Int("partnerlist") == 1)
            call.Result("select partnernr, name, vorname, ort, aktiv from partner where $p = 0 or partnernr = $p order by partnernr", ("p", call.Int("inrpar00")));
        if (call.Int("doklist") == 1)
            call.Result("""
                select d.dokumentid, d.bezeichnung, d.dokumentname, d.dokumenttypnr, t.bezeichnung as dokumenttyp, d.nrpar00,
                    d.erstellungsdatum, d.statusnr, d.aktiv
                from dokument d left join dokumenttyp t on t.dokumenttypnr = d.dokumenttypnr
                where d.nrpar00 = $p and ($alle = 1 or d.aktiv = 1) and ($art = 0 or d.dokumenttypnr = $art) and ($id = '' or d.dokumentid = $id)
                order by d.erstellungsdatum desc, d.dokumentid
                """, ("p", call.Int("doklistpartnernr")), ("alle", call.Int("alledokumente")), ("art", call.Int("doklistdokumentartnr")),
                ("id", call.Str("searchdocid")?.Trim() ?? ""));
        call.Out("ihasmessage", 0);
    }
}
