/*
 * Groups, for one team within a competition phase, one list of TupleStatJoueur entries per tracked
 * statistic. The constructor records the three identifiers and creates every list empty. Callers
 * fill the lists, either by assigning them through the setters or by adding to a list returned
 * from a getter. GetTotauxFromType selects a list from a TypeStatistiques code, so calling code
 * can work from a statistic code alone.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibCONSTANTES;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Statistiques.Totaux
{
	public class TotauxStatistiquesEquipe
	{
		private int _idEquipe;
		private int _idCompetition;
		private int _idPhase;

		/// <summary>
		/// One list per statistic; each starts empty and becomes null only if a caller assigns null
		/// through the matching setter.
		/// </summary>
		List<TupleStatJoueur> _nbMatchsJoues;
		List<TupleStatJoueur> _nbPoints;
		List<TupleStatJoueur> _nbTirsReussis;
		List<TupleStatJoueur> _nb3ptsReussis;
		List<TupleStatJoueur> _nbLfReussis;
		List<TupleStatJoueur> _nbTirsTentes;
		List<TupleStatJoueur> _nb3ptsTentes;
		List<TupleStatJoueur> _nbLfTentes;
		List<TupleStatJoueur> _nbRebonds;
		List<TupleStatJoueur> _nbRebondsDefensifs;
		List<TupleStatJoueur> _nbRebondsOffensifs;
		List<TupleStatJoueur> _nbInterceptions;
		List<TupleStatJoueur> _nbBallesPerdues;
		List<TupleStatJoueur> _nbSecondes;
		List<TupleStatJoueur> _nbFautes;
		List<TupleStatJoueur> _nbFautesProvoquees;
		List<TupleStatJoueur> _nbContres;
		List<TupleStatJoueur> _nbPasses;
		
		private bool _loadEverything;

		/// <summary>
		/// The arguments come in the order competition, phase, then team; all three are int, so
		/// swapping them still compiles. load_everything defaults to true, and any exception is
		/// logged through Monitoring rather than rethrown.
		/// </summary>
		public TotauxStatistiquesEquipe(int id_competition, int id_phase, int id_equipe, bool load_everything = true)
		{
			try
			{
				_idCompetition = id_competition;
				_idPhase = id_phase;
				_idEquipe = id_equipe;
				_loadEverything = load_everything;
				_nbMatchsJoues = new List<TupleStatJoueur>();
				_nbPoints = new List<TupleStatJoueur>();
				_nbTirsReussis = new List<TupleStatJoueur>();
				_nb3ptsReussis = new List<TupleStatJoueur>();
				_nbLfReussis = new List<TupleStatJoueur>();
				_nbTirsTentes = new List<TupleStatJoueur>();
				_nb3ptsTentes = new List<TupleStatJoueur>();
				_nbLfTentes = new List<TupleStatJoueur>();
				_nbRebonds = new List<TupleStatJoueur>();
				_nbRebondsDefensifs = new List<TupleStatJoueur>();
				_nbRebondsOffensifs = new List<TupleStatJoueur>();
				_nbInterceptions = new List<TupleStatJoueur>();
				_nbBallesPerdues = new List<TupleStatJoueur>();
				_nbSecondes = new List<TupleStatJoueur>();
				_nbFautes = new List<TupleStatJoueur>();
				_nbFautesProvoquees = new List<TupleStatJoueur>();
				_nbContres = new List<TupleStatJoueur>();
				_nbPasses = new List<TupleStatJoueur>();
			}
			catch (Exception e)
			{
				Monitoring.Exception(e,this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
			}
		}

		/// <summary>
		/// Uses the same mapping as the competition totals, plus TPSJ: passing
		/// (byte)TypeStatistiques.TPSJ yields NbSecondes. Any other code without a case returns
		/// null, so callers must check the result. MatchsJoues, NbFautes and NbFautesProvoquees
		/// have no code here. The returned list is the live one held by this object, not a copy.
		/// </summary>
		public List <TupleStatJoueur> GetTotauxFromType(byte type_record)
		{
			switch (type_record) {
			case  (byte)TypeStatistiques.TPSJ : //Temps de jeu
				return NbSecondes;
			case  (byte)TypeStatistiques.PTS : //Points
				return NbPoints;
			case  (byte)TypeStatistiques.R : //Rebonds
				return NbRebonds;
			case  (byte)TypeStatistiques.RD : //Rebonds défensifs
				return NbRebondsDefensifs;
			case  (byte)TypeStatistiques.RO : //Rebonds offensifs
				return NbRebondsOffensifs;
			case  (byte)TypeStatistiques.PD : //Passes décisives
				return NbPasses;
			case  (byte)TypeStatistiques.INT : //Interceptions
				return NbInterceptions;
			case  (byte)TypeStatistiques.CHR : //Contres
				return NbContres;
			case  (byte)TypeStatistiques.TICR : //Tirs réussis
				return NbTirsReussis;
			case  (byte)TypeStatistiques.TICT : //Tirs tentés
				return NbTirsTentes;
			case  (byte)TypeStatistiques.TICR3PTS : // 3 points réussis
				return Nb3ptsReussis;
			case (byte)TypeStatistiques.TICT3PTS : // 3 points tentés
				return Nb3ptsTentes;
			case (byte)TypeStatistiques.LFR : // LF réussis
				return NbLfReussis;
			case (byte)TypeStatistiques.LFT : // LF tentés
				return NbLfTentes;
			case (byte)TypeStatistiques.BAP : // Balles perdues
				return NbBallesPerdues;
			default:
				return null as List<TupleStatJoueur>;
			}
		}
		
		#region Propriétés
		/// <summary>
		/// Identifiers are fixed at construction; no setters.
		/// </summary>
		public int IdEquipe {get {return _idEquipe;}}
		public int IdCompetition {get{return _idCompetition;}}
		public int IdPhase {get{return _idPhase;}}
		
		/// <summary>
		/// Each setter replaces the list reference, so a list fetched before the assignment is no
		/// longer the one held here.
		/// </summary>
		public List <TupleStatJoueur> MatchsJoues {get {return _nbMatchsJoues;} set { _nbMatchsJoues = value;}}
		public List <TupleStatJoueur> NbPoints {get {return _nbPoints;} set { _nbPoints = value;}}
		public List <TupleStatJoueur> NbTirsReussis {get {return _nbTirsReussis;} set { _nbTirsReussis = value;}}
		public List <TupleStatJoueur> Nb3ptsReussis {get {return _nb3ptsReussis;} set { _nb3ptsReussis = value;}}
		public List <TupleStatJoueur> NbLfReussis {get {return _nbLfReussis;} set { _nbLfReussis = value;}}
		public List <TupleStatJoueur> NbTirsTentes {get {return _nbTirsTentes;} set { _nbTirsTentes = value;}}
		public List <TupleStatJoueur> Nb3ptsTentes {get {return _nb3ptsTentes;} set { _nb3ptsTentes = value;}}
		public List <TupleStatJoueur> NbLfTentes {get {return _nbLfTentes;} set { _nbLfTentes = value;}}
		public List <TupleStatJoueur> NbRebonds {get {return _nbRebonds;} set { _nbRebonds = value;}}
		public List <TupleStatJoueur> NbRebondsDefensifs {get {return _nbRebondsDefensifs;} set { _nbRebondsDefensifs = value;}}
		public List <TupleStatJoueur> NbRebondsOffensifs {get {return _nbRebondsOffensifs;} set { _nbRebondsOffensifs = value;}}
		public List <TupleStatJoueur> NbInterceptions {get {return _nbInterceptions;} set { _nbInterceptions = value;}}
		public List <TupleStatJoueur> NbBallesPerdues {get {return _nbBallesPerdues;} set { _nbBallesPerdues = value;}}
		public List <TupleStatJoueur> NbSecondes {get {return _nbSecondes;} set { _nbSecondes = value;}}
		public List <TupleStatJoueur> NbFautes {get {return _nbFautes;} set { _nbFautes = value;}}
		public List <TupleStatJoueur> NbFautesProvoquees {get {return _nbFautesProvoquees;} set { _nbFautesProvoquees = value;}}
		public List <TupleStatJoueur> NbContres {get {return _nbContres;} set { _nbContres = value;}}
		public List <TupleStatJoueur> NbPasses {get {return _nbPasses;} set { _nbPasses = value;}}
		
		#endregion	
	}
}
