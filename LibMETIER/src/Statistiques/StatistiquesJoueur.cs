/*
 * Holds one player's line for a single match, tied to a team, match, competition, phase and
 * country, on top of the counters inherited from Statistiques. It can be built empty, from
 * identifiers, or from one SQLite result row. It can also compute its evaluation score and export
 * its counters as one comma-separated line. Playing time is treated as milliseconds, as the minute
 * conversion here and the seconds conversion in the player totals show.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Statistiques
{
	[Serializable]
	public class StatistiquesJoueur : Statistiques
	{
		#region Attributs
		private int _idEquipe;
		private int _idMatch;
		private int _idJoueur;
		private int _idCompetition;
		private byte _typeCompetition;
		private int _idPhase;
		private int _paysId;
		private byte _cinqMajeur;
		public double valeurHommeDuMatch = 0;
		#endregion

		#region Constructeurs
		/// <summary>
		/// Sets only the player id; team, competition, phase and _cinqMajeur start at zero.
		/// </summary>
		public StatistiquesJoueur(int id_joueur = 0)
		{
			_idJoueur = id_joueur;
			_cinqMajeur = 0;
			_idEquipe = 0;
			_idCompetition = 0;
			_idPhase = 0;
		}

		public StatistiquesJoueur(int id_joueur, int id_equipe, int id_competition, int id_phase)
		{
			_idJoueur = id_joueur;
			_cinqMajeur = 0;
			_idEquipe = id_equipe;
			_idCompetition = id_competition;
			_idPhase = id_phase;
		}

		/// <summary>
		/// Reads every field from the current row of r, so the query must supply each named column.
		/// On any failure the exception is logged and fields not yet read keep their default
		/// values.
		/// </summary>
		public StatistiquesJoueur (SQLiteDataReader r)
		{
			try
			{
				_idJoueur = Convert.ToInt32(r["id_joueur"]);
				_idCompetition = Convert.ToInt32(r["id_championnat"]);
				_typeCompetition = Convert.ToByte(r["type_competition"]);
				_idPhase = Convert.ToInt32(r["id_phase"]);
				_paysId = Convert.ToInt32(r["pays_id"]);
				_idEquipe = Convert.ToInt32(r["id_equipe"]);
				_idMatch = Convert.ToInt32(r ["match_id"]);
				TempsDeJeu = Convert.ToInt32(r ["minute"]);
				Points = Convert.ToInt16(r ["points"]);
				TirsTentes = Convert.ToByte(r ["tir_tente"]);
				TirsReussis = Convert.ToByte(r ["tir_reussi"]);
				TroisPtsTente = Convert.ToByte(r ["trois_pts_tente"]);
				TroisPtsReussi = Convert.ToByte(r ["trois_pts_reussi"]);
				LfTentes = Convert.ToByte(r ["lf_tente"]);
				LfReussis = Convert.ToByte(r ["lf_reussi"]);
				RebondsDef = Convert.ToByte(r ["rebond_def"]);
				RebondsOff = Convert.ToByte(r ["rebond_off"]);
				Contres = Convert.ToByte(r ["contre"]);
				PassesDecisives = Convert.ToByte(r ["passe_decisive"]);
				Interceptions = Convert.ToByte(r ["interception"]);
				Fautes = Convert.ToByte(r ["faute"]);
				FautesProvoquees = Convert.ToByte(r ["faute_provoquee"]);
				BallesPerdues = Convert.ToByte(r ["balle_perdue"]);
				Evaluation = Convert.ToInt16(r ["evaluation"]);
				_cinqMajeur = Convert.ToByte(r["cinq_majeur"]);
			}
			catch (Exception e)
			{
				Monitoring.Exception(e,this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
			}
		}
		#endregion

		#region Méthodes
		/// <summary>
		/// Emits 17 counters in this fixed order, made shots before attempts, so any reader of the
		/// line depends on that order; no header and no identifiers are written.
		/// </summary>
		public string ToCSV()
		{
			return Points + "," + TirsReussis + "," + TroisPtsReussi + "," + LfReussis + "," + TirsTentes + "," + TroisPtsTente + "," + LfTentes + "," + RebondsDef + "," + RebondsOff + "," + Interceptions + "," + BallesPerdues + "," + TempsDeJeu + "," + Evaluation + "," + Fautes + "," + FautesProvoquees + "," + Contres + "," + PassesDecisives;
		}

		/// <summary>
		/// Adds points, rebounds, assists, steals and blocks, then subtracts missed shots, missed
		/// free throws and turnovers. For example, 20 points, 5+2 rebounds, 4 assists, 1 steal and
		/// 1 block with 8/15 shots, 4/6 free throws and 3 turnovers gives 33 - (7 + 2 + 3) = 21.
		/// Convert.ToInt16 throws if the result leaves the Int16 range.
		/// </summary>
		public void CalculerEvaluation()
		{
			Evaluation = Convert.ToInt16(Points + RebondsDef + RebondsOff + PassesDecisives + Interceptions + Contres - (TirsTentes - TirsReussis + (LfTentes - LfReussis) + BallesPerdues)); 
		}
		#endregion

		#region Propriétés
		/// <summary>
		/// Converts milliseconds to minutes rounded to one decimal, e.g. 150000 gives 2.5; the
		/// string uses the current culture's decimal separator.
		/// </summary>
		public string NombreDeMinutesAVirguleStr{get { return Math.Round(((double)TempsDeJeu / 60000),1).ToString(); } }
		public int IdEquipe {get {return _idEquipe;} set {_idEquipe = value;} }
		public int IdMatch {get { return _idMatch; }set { _idMatch = value; } }
		public int IdJoueur {get {return _idJoueur;} set {_idJoueur = value;} }
		public int IdCompetition {get {return _idCompetition;} set {_idCompetition = value;} }
		public byte TypeCompetition {get {return _typeCompetition;} set {_typeCompetition = value;} }
		public int IdPhase {get {return _idPhase;} set {_idPhase = value;} }
		public int PaysId { get { return _paysId; } set { _paysId = value; } }
		/// <summary>
		/// Read-only: only the SQLite constructor sets it, from the row.
		/// </summary>
		public byte CinqMajeur { get { return _cinqMajeur; } }
		#endregion
	}
}
