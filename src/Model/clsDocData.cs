using System.Data;

namespace Model
{
	/// <summary>
	/// The values a new document is created with (DB.Create_EDOKA_Doc).
	/// </summary>
	public class clsDocData
	{
		public string DokumenttypNr;
		public string PartnerNr;
		public string Bezeichnung;
		public string DokumentDatum;
		public string Termin;
		public string Ersteller;
		public string Verantwortlich;
		public string Zustaendig;
		public string Zustaendig_Kube;
		public string Team;
		public string Unterschrift_Links;
		public string Unterschrift_Rechts;
		public string postzustellung;
		public string zustelladresse;
		public string anrede;
		public string Result_as_PDF;
		public string As_Faksimile;
		public int toapprove;
		public int approved;
		public int approval1;
		public int approval2;
		public bool sign;

		/// <summary>
		/// One row per template field: vorlagenfeldnr, cold_indexfeld, feldwert.
		/// </summary>
		public DataTable dokumentwerte;
	}
}
