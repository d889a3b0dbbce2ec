-- Tables, view and reference rows of the document database that DB and the cls* classes use.

create table key_tabelle (
    keynr int identity(1,1) not null primary key,
    beschreibung varchar(255) not null,
    key_wert int not null,
    mandantnr int,
    aktiv bit,
    erstellt_am datetime,
    mutiert_am datetime,
    mutierer int
);

create table mitarbeiter (
    mitarbeiternr int not null primary key,
    vorname varchar(50),
    name varchar(50),
    kurzzeichen varchar(10),
    anrede varchar(50),
    tgnummer varchar(50),
    email varchar(50),
    fax varchar(50),
    telefon varchar(50),
    unterschrift_text varchar(50),
    funktionnr int,
    sprache int,
    fuermandant int not null,
    showtip bit not null,
    partnernr int not null,
    mandantnr int,
    aktiv bit,
    erstellt_am datetime,
    mutiert_am datetime,
    mutierer int,
    Mailempfang bit,
    EdokaMesasge bit,
    funktion varchar(255),
    MailDirektVersenden bit,
    Rang varchar(255),
    MailDokumentrueckgang bit,
    klassifizierung int,
    edoka_mail bit,
    journalisierung bit,
    GebMeldung bit,
    Mail_1 varchar(50),
    validto datetime
);

create table profil (
    profilnr int identity(1,1) not null primary key,
    mitarbeiternr int not null,
    team int,
    standard bit,
    aktiv bit
);

create table partner (
    partnernr int not null primary key,
    name varchar(255),
    vorname varchar(255),
    ort varchar(255),
    aktiv bit
);

create table anwendung (
    anwendungnr int not null primary key,
    bezeichnung varchar(255)
);

create table office_vorlage (
    office_vorlagenr int not null primary key,
    bezeichnung varchar(255),
    anwendungnr int,
    prefix_dokumentname varchar(50)
);

create table office_vorlage_datei (
    office_vorlage_dateinr int not null primary key,
    vorlage varbinary(max),
    dateiname varchar(255)
);

create table dokumenttyp (
    dokumenttypnr int not null primary key,
    bezeichnung varchar(255),
    office_vorlagenr int,
    zu_retournieren bit,
    eldokimport bit,
    nurnative bit,
    aufbewahrungsfrist_elektronisch int,
    aufbewahrungsfrist_physisch int,
    tage_mutation int,
    dbearbeitungszeit int,
    anzahl_tage int,
    unterschrift_pruefung bit default 0,
    unterschrift_links int default 0,
    unterschrift_rechts int default 0,
    bearbeitung_zwingend int default 0,
    bedr int default 0
);

create table dokument (
    dokumentid varchar(22) not null primary key,
    dokumentname varchar(255),
    bezeichnung varchar(255),
    zustelladresse varchar(255),
    anredezustelladresse varchar(255),
    bemerkung varchar(1024),
    colddokumentid varchar(22),
    bedrdokumentid varchar(22),
    loeschgrund varchar(255),
    dokumenttypnr int,
    nrpar00 int,
    statusnr int,
    bck int,
    coldstatus int,
    postzustellung int,
    unterschriftlinks int,
    unterschriftrechts int,
    ersteller int,
    erstellerteam int,
    verantwortlich int,
    zustaendiger int,
    mitarbeiternr int,
    mutierer int,
    mutiererteam int,
    mutierertieam int,
    ma_ausgangsarchivierung int,
    ma_eingangsarchivierung int,
    dokdurchkubeweitergegeben int,
    aufbewahrung_elektronisch int,
    aufbewahrung_phaysisch int,
    bearbeitung_nach_abschluss int,
    bearbeitungszeit_in_minuten int,
    monierung_in_tagen int,
    aktiv bit,
    amsdokument bit,
    auserstuebernahme bit,
    ausgangsarchiviert bit,
    bereit_zur_archivierung bit,
    eingangsarchiviert bit,
    gesperrt bit,
    unvollstaendig bit,
    vertraulich bit,
    zu_retournieren bit,
    zustaendig_kube bit,
    termin datetime,
    erstellungsdatum datetime,
    erstelltam datetime,
    mutiertam datetime,
    faksimile int default 0,
    bearbeitung_zwingend int default 0,
    toapprove int default 0,
    approved int default 0,
    approval1 int default 0,
    approval2 int default 0,
    signiert int default 0
);

create table doks (
    dokumentid varchar(22) not null primary key,
    dokument varbinary(max),
    doktype varchar(10)
);

create table vorlagenfeldregel (
    vorlagenfeldregelnr int not null primary key,
    bezeichnung varchar(255),
    cold_indexfeld int default 0
);

create table vorlagenfeld (
    vorlagenfeldnr int identity(1,1) not null primary key,
    dokumenttypnr int not null,
    vorlagenfeldregelnr int,
    bezeichnung varchar(255),
    cold_indexfeld int default 0,
    mandantnr int,
    aktiv bit,
    erstellt_am datetime,
    mutierer int
);

create table dokumentinfo_wert (
    dokumentid varchar(22) not null,
    vorlagenfeldnr int not null,
    wert varchar(max),
    primary key (dokumentid, vorlagenfeldnr)
);

create table dokumentcoldindexwert (
    dokumentid varchar(22) not null,
    indextyp int not null,
    coldfeldnr int not null,
    wert varchar(255),
    primary key (dokumentid, indextyp, coldfeldnr) with (ignore_dup_key = on)
);

create table status_bezeichnung (
    status_bezeichnungnr int not null primary key,
    bezeichnung varchar(50)
);

create table dokumentstatus (
    dokumentstatusnr int not null primary key,
    dokumenttypnr int,
    statustypnr int,
    status_bezeichnungnr int,
    reihenfolge int not null,
    folgestatus_durch_anderen_verantwortlichen bit not null,
    dokumentbearbeitung_moeglich bit not null,
    erledigung_ab int not null,
    dokument_ausgangsarchivieren bit,
    dokument_bearbeitung_abgeschlossen bit,
    mandantnr int,
    aktiv bit,
    erstellt_am datetime,
    mutiert_am datetime,
    mutierer int,
    statustyp int
);

create table dokument_status (
    dokument_statusnr int identity(1,1) not null primary key,
    dokumenitid varchar(22),
    status_bezeichnungnr int,
    bezeichnung varchar(50),
    reihenfolge varchar(50),
    folgestatus_durch_anderen_verantwortlichen bit,
    dokument_bearbeitung_moeglich bit,
    erledigung_ab int,
    dokument_ausgangsarchivierung bit,
    dokument_bearbeitung_abgeschlossen bit,
    aktiv bit,
    erstellt_am datetime,
    mutierer int,
    erledigt bit default 0
);

create table DokInBearbeitung (
    dokumentid varchar(22) not null,
    mitarbeiternr int,
    datum datetime,
    erstellung varchar(50),
    dokumentname varchar(255),
    stationsname varchar(255)
);

create table notizen (
    notiznr int identity(1,1) not null primary key,
    dokumentid varchar(22),
    betreff varchar(255),
    notiz varchar(max),
    mandantnr int,
    aktiv bit,
    erstellt_am datetime,
    mutiert_am datetime,
    mutierer int,
    ersteller int
);

create table edex_sb_serienbrief (
    serienbriefnr int identity(1,1) not null primary key,
    bezeichnung varchar(255),
    verantwortlich int,
    postzustellung int,
    dokumentdatum datetime,
    zustaendig int,
    unterschriftlinks int,
    unterschriftrechts int,
    team int,
    archivdatum datetime,
    termin datetime,
    bemerkung varchar(1024),
    erstellt_am datetime,
    mutiert_am datetime,
    mutierer int,
    aktiv bit,
    status int,
    dokumenttypnr int,
    windowwidth int,
    windowheight int,
    treewidth int,
    fehlerhaft int,
    inBearbeitung int,
    erstellt int,
    gedruckt int,
    bestaetigt int,
    ausgeloest int,
    bldossier int,
    faktura int,
    office_vorlagenr int,
    toapprove int,
    approved int,
    approval1 int,
    approval2 int,
    faksimile int,
    ohneunterschrift int
);

create table edex_sb_empfaenger (
    empfaengernr int identity(1,1) not null primary key,
    serienbriefnr int not null,
    xmldata varbinary(max)
);

create table edex_sb_serienbrief_dokument (
    sbdokumentnr int identity(1,1) not null primary key,
    serienbriefnr int not null,
    eintragnr int,
    dokument varbinary(max),
    dokumentid varchar(22)
);

create table edex_sb_vorlage (
    serienbriefnr int not null primary key,
    vorlage varbinary(max),
    doctype varchar(10)
);

create table edk_data (
    rowid int identity(1,1) not null primary key,
    tgnummer varchar(50),
    erstellt_am datetime,
    status varchar(10),
    mutiert_am datetime,
    data varbinary(max)
);

create table edk_log (
    rowid int identity(1,1) not null primary key,
    status varchar(10),
    mitarbeiternr int,
    tgnummer varchar(50),
    verarbeitet_am datetime,
    datum datetime,
    data varbinary(max),
    dateiname varchar(255)
);

create view View_Get_Base64Doc as
select dbo.BinaryToBase64(doks.dokument) as base64, doks.doktype,
    RIGHT(dokument.dokumentname, CHARINDEX('.', REVERSE(dokument.dokumentname)) - 1) as extension,
    doks.dokumentid
from doks inner join dokument on doks.dokumentid = dokument.dokumentid;

insert into key_tabelle (beschreibung, key_wert, mandantnr, aktiv) values ('Dokument', 0, 1, 1);

insert into status_bezeichnung (status_bezeichnungnr, bezeichnung) values (1, 'In Bearbeitung');
insert into status_bezeichnung (status_bezeichnungnr, bezeichnung) values (-2, 'Abgeschlossen');
