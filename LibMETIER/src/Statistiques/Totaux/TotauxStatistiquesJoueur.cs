/*
 * Accumulates one player's running totals for a competition phase and team as plain integers. Each
 * AjouterStatistiques call adds either one match line or an archived period summary, so totals
 * only grow and nothing resets them. When load_everything is false, only matches, points, rebounds
 * and assists are summed, and every other total stays at zero.
 */
using System;
using System.Data.SQLite;
using LibBDD;
using LibCONSTANTES;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Statistiques.Totaux
{
	public class TotauxStatistiquesJoueur
	{
		private int _idJoueur;
		private int _idEquipe;
		private int _idCompetition;
		private int _idPhase;

		int _nbMatchsJoues;
		int _nbPoints;
		int _nbTirsReussis;
		int _nb3ptsReussis;
		int _nbLfReussis;
		int _nbTirsTentes;
		int _nb3ptsTentes;
		int _nbLfTentes;
		int _nbRebonds;
		int _nbRebondsDefensifs;
		int _nbRebondsOffensifs;
		int _nbInterceptions;
		int _nbBallesPerdues;
		int _nbSecondes;
		int _nbFautes;
		int _nbFautesProvoquees;
		int _nbContres;
		int _nbPasses;
						
		private bool _loadEverything;

		/// <summary>
		/// The arguments come in the order player, competition, phase, then team; every counter
		/// starts at zero.
		/// </summary>
		public TotauxStatistiquesJoueur(int id_joueur, int id_competition, int id_phase, int id_equipe, bool load_everything = true)
		{
			try
			{
				_idJoueur = id_joueur;
				_idCompetition = id_competition;
				_idPhase = id_phase;
				_idEquipe = id_equipe;
				_loadEverything = load_everything;
			}
			catch (Exception e)
			{
				Monitoring.Exception(e,this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
			}
		}

		/// <summary>
		/// Adds an archived summary whose NbMatchsJoues may cover several matches. Its seconds are
		/// added unconverted, unlike the per-match overload, which converts from milliseconds.
		/// </summary>
		public void AjouterStatistiques(StatistiquesArchivesJoueur stats)
		{
			_nbMatchsJoues += stats.NbMatchsJoues;
			_nbPoints += stats.PointsTotalPeriode;
			_nbRebonds += stats.RebondsPeriodes;
			_nbPasses += stats.PassesDecisivesPeriode;
			if (_loadEverything)
			{
				_nbTirsReussis += stats.TirsReussisPeriode;
				_nb3ptsReussis += stats.TirsA3ptsReussisPeriode;
				_nbLfReussis += stats.LFReussisPeriode;
				_nbTirsTentes += stats.TirsTentesPeriode;
				_nb3ptsTentes += stats.TirsA3ptsTentesPeriode;
				_nbLfTentes += stats.LFTentesPeriode;
				_nbRebondsDefensifs += stats.RebondsDefensifsPeriode;
				_nbRebondsOffensifs += stats.RebondsOffensifsPeriode;
				_nbInterceptions += stats.InterceptionsPeriode;
				_nbBallesPerdues += stats.BallesPerduesPeriode;
				_nbSecondes += stats.SecondesPeriode;
				_nbFautes += stats.FautesPeriode;
				_nbFautesProvoquees += stats.FautesProvoqueesPeriode;
				_nbContres += stats.ContresPeriode;

			}
		}

		/// <summary>
		/// Counts each call as one match played, so passing the same line twice counts that match
		/// twice.
		/// </summary>
		public void AjouterStatistiques(StatistiquesJoueur stats)
		{
			_nbMatchsJoues ++;
			_nbPoints += stats.Points;
			_nbPasses += stats.PassesDecisives;
			_nbRebonds += stats.Rebonds;
			if (_loadEverything)
			{
				_nbTirsReussis += stats.TirsReussis;
				_nb3ptsReussis += stats.TroisPtsReussi;
				_nbLfReussis += stats.LfReussis;
				_nbTirsTentes += stats.TirsTentes;
				_nb3ptsTentes += stats.TroisPtsTente;
				_nbLfTentes += stats.LfTentes;
				_nbRebondsDefensifs += stats.RebondsDef;
				_nbRebondsOffensifs += stats.RebondsOff;
				_nbInterceptions += stats.Interceptions;
				_nbBallesPerdues += stats.BallesPerdues;
				// Integer division truncates each match's milliseconds to whole seconds, e.g.
				// 90500 becomes 90, so the sub-second remainder is dropped every time.
				_nbSecondes += stats.TempsDeJeu / 1000;
				_nbFautes += stats.Fautes;
				_nbFautesProvoquees += stats.FautesProvoquees;
				_nbContres += stats.Contres;
			}
		}

		#region Propriétés
		public int IdJoueur {get {return _idJoueur;}}
		public int IdEquipe {get {return _idEquipe;}}
		public int IdCompetition {get{return _idCompetition;}}
		public int IdPhase {get{return _idPhase;}}
		
		/// <summary>
		/// Read-only; totals change only through AjouterStatistiques.
		/// </summary>
		public int NbMatchsJoues {get {return _nbMatchsJoues;} }
		public int NbPoints {get {return _nbPoints;} }
		public int NbTirsReussis {get {return _nbTirsReussis;} }
		public int Nb3ptsReussis {get {return _nb3ptsReussis;} }
		public int NbLfReussis {get {return _nbLfReussis;} }
		public int NbTirsTentes {get {return _nbTirsTentes;} }
		public int Nb3ptsTentes {get {return _nb3ptsTentes;} }
		public int NbLfTentes {get {return _nbLfTentes;} }
		public int NbRebonds {get {return _nbRebonds;} }
		public int NbRebondsDefensifs {get {return _nbRebondsDefensifs;} }
		public int NbRebondsOffensifs {get {return _nbRebondsOffensifs;} }
		public int NbInterceptions {get {return _nbInterceptions;} }
		public int NbBallesPerdues {get {return _nbBallesPerdues;} }
		public int NbSecondes {get {return _nbSecondes;} }
		public int NbFautes {get {return _nbFautes;} }
		public int NbFautesProvoquees {get {return _nbFautesProvoquees;}}
		public int NbContres {get {return _nbContres;}}
		public int NbPasses {get {return _nbPasses;}}
		#endregion	
	}
}
