using System;
using System.Data;

namespace Model
{
	/// <summary>
	/// A serial letter: its edex_sb_serienbrief row, the extra columns and its recipients.
	/// </summary>
	public class serienbrief
	{
		public int serienbriefnr;
		public string bezeichnung;
		public int verantwortlich;
		public int postzustellung;
		public DateTime dokumentdatum;
		public int zustaendig;
		public int unterschriftlinks;
		public int unterschriftrechts;
		public int team;
		public DateTime archivdatum;
		public DateTime termin;
		public string bemerkung;
		public DateTime erstellt_am;
		public DateTime mutiert_am;
		public int mutierer;
		public bool aktiv;
		public int status;
		public int dokumenttypnr;
		public int windowwidth;
		public int windowheight;
		public int treewidth;
		public int inBearbeitung;
		public int fehlerhaft;
		public int erstellt;
		public int gedruckt;
		public int bestaetigt;
		public int ausgeloest;
		public int vertrag;
		public int ppfaktura;
		public int officevorlagenr;
		public int toapproval;
		public int approved;
		public int approval1;
		public int approval2;
		public int faksimile;
		public int ohneunterschrift;

		/// <summary>
		/// The recipients; stored as XML with the letter.
		/// </summary>
		public DataSet dsempfaenger = new DataSet();
	}
}
