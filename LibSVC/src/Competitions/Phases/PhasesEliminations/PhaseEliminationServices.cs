using System;
using System.Data.SQLite;
using System.Collections.Generic;
using System.Linq;
using LibBDD;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibLOCA;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Calendriers;
using LibSVC.Calendriers;
using LibSVC.Equipes;
using LibSVC.Objectifs;
using LibMEMOIRE.Partie;

namespace LibSVC.Competitions.Phases.PhasesEliminations
{
	public class PhaseEliminationServices : PhaseElimination
	{
		public PhaseEliminationServices(SQLiteDataReader r) : base(r) { }

		public PhaseEliminationServices(int id, int id_competition, byte ordre, byte provenance_equipes, byte ecart_matchs, int date_debut, byte type_date_debut, 
			byte type_repartition, byte type, byte nombre_matchs, byte nombre_equipe_total, byte type_classement, byte nombre_equipes_qualifiees, byte nombre_matchs_finale, byte tour_max)
			: base(id, id_competition, ordre, provenance_equipes, ecart_matchs, date_debut, type_date_debut, type_repartition, type, 
			nombre_matchs, nombre_equipe_total, type_classement, nombre_equipes_qualifiees, nombre_matchs_finale, tour_max)
		{
		}

		protected void InsererLesObjectifsDesEquipes(Competition competition, List<int> equipes, DateTime date_debut_phase)
		{
			int decalage = Phases_SVC.RechercherDecalageBudget(competition, (byte)(Ordre + 1));
			List<ObjectifCompetition> lst_obj = Objectifs_SVC.RechercherTousLesObjectifsSTADUneCompetition(competition, this._ordre);
			List<Equipe> team_list = equipes.Select(u => Equipes_SVC.RechercherEquipeParId(u)).ToList();

			for (int i = 0; i < equipes.Count; i++)
			{
				Objectifs_SVC.AjouterObjectifAUneEquipe(competition, equipes[i], this, lst_obj, team_list, decalage);

				//Recherche s'il faut cr?er un ?venement pour le retour des vacances (Mer 25 Fev 2015 18:20:22)
				if (competition is LibMETIER.Competitions.Clubs.CompetitionClub)
					EquipesClubs_SVC.AjouterLEvenementRetourDeVacances(equipes[i], date_debut_phase.AddMonths(-1));
			}
		}

		protected void FaireRevenirLesEquipesClubsDeVacances(Competition competition, List<int> equipes_qualifiees, DateTime dateDebut)
		{
			//Recherche s'il faut cr?er un ?venement pour le retour des vacances (Mer 25 Fev 2015 18:20:22)
			if (competition is LibMETIER.Competitions.Clubs.CompetitionClub)
			{
				for (int i = 0; i < equipes_qualifiees.Count; i++)
					EquipesClubs_SVC.AjouterLEvenementRetourDeVacances(equipes_qualifiees[i], dateDebut.AddMonths(-1));
			}
		}

		/// <summary>
		/// Recherche la date de fin de la phase
		/// </summary>
		/// <param name="competition"></param>
		/// <param name="date_debut_phase"></param>
		/// <param name="tour_initial">Tour ou commence la recherche</param>
		/// <param name="annee"></param>
		/// <returns></returns>
		public DateTime RechercherDateDeFinDePhaseEstimee(Competition competition, DateTime date_debut_phase, byte tour_initial, short annee)
		{
			// Working copy of the start date with the time of day dropped, so the day steps below
			// always land on midnight. If anything below throws, the date reached so far is still
			// returned.
			DateTime date_actuelle_auto_incrementee = new DateTime(date_debut_phase.Year, date_debut_phase.Month, date_debut_phase.Day);

			try
			{
				int nb_matchs = this._nombreMatchs;

				//Recherche le tour initial de la phase
				if (tour_initial == 150)
				{
					tour_initial = CompetitionBrackets_SVC.RechercherTourInitialDeLaPhase(this._listeBrackets, 0, this._nombreEquipesTotal);
				}

				byte tour_actuel = tour_initial;
				// 150 stands for a league matchday, so the first change of round looks up its date
				// as if it followed a regular season day.
				byte tour_precedent = 150;//Le premier tour de la comp?tition avant sa phase est forc?ment une journ?e

				// 200 marks the end of the round sequence, and a TourMax of 0 means the phase has
				// no round limit. For example, with _tourMax = 60 the walk stops after the round
				// numbered 60.
				while (tour_actuel != 200 && (this.TourMax == 0 || tour_actuel <= this._tourMax))
				{
					//Recherche le nombre de matchs pour ce tour
					int nb_matchs_pour_tour_actuel = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour_actuel);
					// A round holding a single tie is a final, which uses its own number of legs
					// instead of _nombreMatchs.
					if (nb_matchs_pour_tour_actuel == 1)
						nb_matchs = this._nombreMatchsFinale;

					// The first round starts on the phase start date itself. Every later round
					// first moves to the following Monday and then to the next calendar date
					// allowed after the previous round.
					if (tour_actuel != tour_initial)
					{
						//On cherche la date actuelle, du lundi suivant si on change de tour
						date_actuelle_auto_incrementee = date_actuelle_auto_incrementee.AddDays(1);
						while (date_actuelle_auto_incrementee.DayOfWeek != DayOfWeek.Monday)
							date_actuelle_auto_incrementee = date_actuelle_auto_incrementee.AddDays(1);

						//On a besoin de chercher la date de la premi?re manche du match, afin de ne pas laisser 0 match avant d'avoir 30 jours d'?cart entre 2 tours
						date_actuelle_auto_incrementee = RechercherLaProchaineDate(date_actuelle_auto_incrementee, 0, annee, tour_precedent, 0);
					}

					//On parcourt les matchs jusqu'? nb_matchs
					int j = 1;
					while (j <= nb_matchs)
					{
						DayOfWeek jour_de_match = RechercherLeJourAuquelSeDisputeLeMatch(j, 0, 0, tour_actuel, date_actuelle_auto_incrementee.DayOfWeek);

						//On recherche la date actuelle correspondant au jour auquel on doit disputer le match
						while (date_actuelle_auto_incrementee.DayOfWeek != jour_de_match)
							date_actuelle_auto_incrementee = date_actuelle_auto_incrementee.AddDays(1);

						int ecart_match = 1;
						// With no fixed match days configured, legs are spaced by _ecartMatchs.
						// Otherwise the spacing passed is 1.
						if (this._listeJoursDeMatch.Count == 0)
							ecart_match = this._ecartMatchs;

						// After the last leg the date is not advanced here; only the day after it
						// is taken once the round is complete.
						if (j < nb_matchs)
							date_actuelle_auto_incrementee = RechercherLaProchaineDate(date_actuelle_auto_incrementee, j, annee, tour_actuel, ecart_match);

						j++;
					}

					//On met ? jour tour pr?c?dent pour conna?tre s'il faut ou non faire sauter le tour
					date_actuelle_auto_incrementee = date_actuelle_auto_incrementee.AddDays(1);
					tour_precedent = tour_actuel;
					// Each phase round is simulated in turn, so the returned date is the day after
					// the last leg of the last round.
					tour_actuel = Calendrier_CONSTANTES.RechercherTourSuivant(tour_actuel);
				}
			}
			catch (Exception e) { Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherDateDeFinDePhaseEstimee")); }
			return date_actuelle_auto_incrementee;
		}

		/// <summary>
		/// Recherche la date de fin de la comp?tition
		/// </summary>
		/// <param name="competition"></param>
		/// <param name="date_debut_phase"></param>
		/// <param name="tour_initial">Tour ou commence la recherche</param>
		/// <param name="annee"></param>
		/// <returns></returns>
		public DateTime RechercherDateDeFinDeLaCompetitionEstimee(Competition competition, DateTime date_debut_phase, byte tour_initial, short annee)
		{
			// This value is returned only if the phase estimate throws.
			DateTime date_actuelle_auto_incrementee = new DateTime(date_debut_phase.Year, date_debut_phase.Month, date_debut_phase.Day);

			try
			{
				date_actuelle_auto_incrementee = RechercherDateDeFinDePhaseEstimee(competition, date_debut_phase, tour_initial, annee);

				//Si l'on n'est pas i la derni?re phase, on cherche ? aller ? la fin de la comp?tition
				for (int i = this.Ordre + 1; i < competition.Regles.ListePhases.Count; i++)
				{
					PhaseCompetition phase_act = competition.Regles.RechercherPhaseDepuisIndex((byte)i);
					if (phase_act is PhaseEliminationServices)
						date_actuelle_auto_incrementee = (phase_act as PhaseEliminationServices).RechercherDateDeFinDePhaseEstimee(competition, date_actuelle_auto_incrementee, 150, annee);
				}
			}
			catch (Exception e) { Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherDateDeFinDeLaCompetitionEstimee")); }
			return date_actuelle_auto_incrementee;
		}

		protected override DateTime RechercherDateDebutPhase(Competition competition)
		{
			DateTime date_debut_phase = Partie_Memoire.DateActuelle;

			// TypeDateDebut: 1 is a fixed calendar date, 2 is an offset of DateDebut days from
			// today, and 0 follows the championship date for the first phase or today plus 3 days
			// for later phases. Any other value keeps today's date.
			switch (TypeDateDebut)
			{
				case 1:
					DateTime date_fixe = DateMetier.RechercherDateDepuisSecondes(DateDebut);
					//Si le mois de la date tombe avant la fin de la saison, on passe la date ? l'ann?e qui arrive
					if (date_fixe.Month <= 7)
						date_debut_phase = new DateTime(Calculs.GetAnneeDebut()+1, date_fixe.Month, date_fixe.Day);
					else
						date_debut_phase = new DateTime(Calculs.GetAnneeDebut(), date_fixe.Month, date_fixe.Day);
					// Moves forward by up to 6 days so the phase starts on the same weekday as the
					// stored date.
					while (date_debut_phase.DayOfWeek != date_fixe.DayOfWeek)
						date_debut_phase = date_debut_phase.AddDays(1);
					break;
				case 2:
					date_debut_phase = Partie_Memoire.DateActuelle.AddDays(DateDebut);
					break;
				// This uses the same July cut-off as the fixed-date case, so a championship
				// starting in August stays in the season's first year.
				case 0:
					if (_ordre == 0)
					{
						if (competition.Regles.DateDebutChampionnat.Month <= 7)
							date_debut_phase = new DateTime(Calculs.GetAnneeDebut() + 1, competition.Regles.DateDebutChampionnat.Month, competition.Regles.DateDebutChampionnat.Day);
						else
							date_debut_phase = new DateTime(Calculs.GetAnneeDebut(), competition.Regles.DateDebutChampionnat.Month, competition.Regles.DateDebutChampionnat.Day);
					}
					else
					{
						//On commence 3 jours aprs la date actuelle
						date_debut_phase = Partie_Memoire.DateActuelle.AddDays(3);
					}
					break;
			}

			//Fait dmarrer au lendemain si la date de dbut est anterieure
			if (date_debut_phase < Partie_Memoire.DateActuelle.AddDays(1))
				date_debut_phase = Partie_Memoire.DateActuelle.AddDays(1);

			return date_debut_phase;
		}

		public override TupleSituationTeamInCompetition RetournerLaSituationDeLEquipe(Equipe equipe, short annee, bool equipe_eliminee = false, bool afficher_nom_phase = true)
		{
			Competition compet = Competitions_SVC.RechercherCompetitionParId(this._idCompetition);
			string desc_situation = string.Empty;

			try
			{
				//Ds qu'il y a plus d'une phase le nom apparaitra
				if (compet.Regles.ListePhases.Count == 1)
					afficher_nom_phase = false;

				//Recherche le tour en cours - ATTENTION : la situation de l'equipe ne correspond pas forcment aux matchs, il faut
				//chercher de pahse en phase la situation actuelle de l'equipe, i.e. a quelle tour elle se situe - des branches peuvent
				//avoir termins alors que d'autres sont en cours
				bool trouve_tour = false;
				List<PlayoffsCorrespondance> tousLesMatchsPlayoffsTeamPhase = Calendrier_SVC.RechercherMatchsPlayoffsTriesParTour(this._idCompetition, this._id, annee);
				CalendrierMatch cm = null;
				// This keeps only the ties involving this team, with the highest round first.
				// Entries whose match can no longer be found are dropped.
				List<PlayoffsCorrespondance> _listeEquipe = tousLesMatchsPlayoffsTeamPhase.Where(u => (cm = Calendrier_SVC.RechercherMatchParId(u.IdMatch)) != null && (cm.EquipeHome == equipe.IdEquipe || cm.EquipeAway == equipe.IdEquipe)).OrderByDescending(u => u.Tour).ToList();

				if (_listeEquipe.Count > 0)
				{
					trouve_tour = true;
					string nom_compet = Competitions_SVC.RechercherPhaseFromChampionnat(this._idCompetition, this._id, 0);
					byte tour_actuel = _listeEquipe[0].Tour;
					// The deepest round is measured only within the team's own conference and
					// group, so a team is not marked eliminated because another branch has gone
					// further.
					byte tour_max = tousLesMatchsPlayoffsTeamPhase.OrderByDescending(u => u.Tour).Where(u => u.Conference == _listeEquipe[0].Conference && u.Groupe == _listeEquipe[0].Groupe).Select(e => e.Tour).FirstOrDefault();
				
					//Si la situation actuelle n'est pas le tour_max, alors l'equipe est limine
					if (tour_actuel < tour_max)
					{
						desc_situation += Localisation.GetStringFromResources("COMPETITION_ELIMINEE") + " (" + (afficher_nom_phase ? nom_compet + ", " : "") + RechercherNomDuTourDePlayoff(tour_actuel) + ")";
					}
					else
					{
						// In the deepest round, the caller's equipe_eliminee flag decides whether
						// the round name is wrapped in the eliminated label.
						desc_situation += equipe_eliminee ? Localisation.GetStringFromResources("COMPETITION_ELIMINEE") + " (" : "";
						desc_situation += (afficher_nom_phase ? nom_compet + ", " : "") + RechercherNomDuTourDePlayoff(tour_actuel);
						desc_situation += (equipe_eliminee ? ")" : "");
					}
				}

				//Recherche la situation de l'eqpe dans les phases d'avant
				if (!trouve_tour && this._ordre > 0)
				{
					PhaseCompetition phase_avant = compet.Regles.RechercherPhaseDepuisIndex((byte)(this._ordre - 1));
					if (phase_avant != null)
						return phase_avant.RetournerLaSituationDeLEquipe(equipe, annee, !EstCeQueLEquipeEstEnLicePourCettePhase(equipe, compet), afficher_nom_phase);
				}

			}
			catch (Exception e) { Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RetournerLaSituationDeLEquipe")); }
			return new TupleSituationTeamInCompetition(compet, desc_situation);
		}



		public override string RechercherNomDuTourDePlayoff(byte tour)
		{
			string nom_tour = string.Empty;
			CompetitionNomTour enr = RechercherNomDuTour(tour);
			// A localised name from the round's stored key takes precedence. The built-in names
			// are used only when there is no record or its text is empty. Unknown round numbers
			// give an empty string.
			if (enr == null || ((nom_tour = Localisation.GetStringFromResources(enr.CleLocalisation)).Length == 0))
			{
				switch (tour)
				{
					case 10: nom_tour = Localisation.GetStringFromResources("TOUR_COUPE_128"); break;
					case 20: nom_tour = Localisation.GetStringFromResources("TOUR_COUPE_64"); break;
					case 30: nom_tour = Localisation.GetStringFromResources("TOUR_COUPE_32"); break;
					case 40: nom_tour = Localisation.GetStringFromResources("PLAYOFF_HUITIEME"); break;
					case 50: nom_tour = Localisation.GetStringFromResources("PLAYOFF_QUART"); break;
					case 60: nom_tour = Localisation.GetStringFromResources("PLAYOFF_DEMI"); break;
					case 75: nom_tour = Localisation.GetStringFromResources("PETITE_FINALE"); break;
					case 80: nom_tour = Localisation.GetStringFromResources("PLAYOFF_FINALE"); break;
				}
			}
			return nom_tour;
		}

		public override List<int> RechercherLesEquipesQualifieesAuDebut(Competition competition, List<int> _listeEquipesDejaQualifiees, short annee)
		{
			List<int> liste_equipes = new List<int>();
			try
			{
				// _provenanceEquipes: 0 is qualification from the championship, 2 is another
				// competition with the first already-qualified team as a seed, and 3 is another
				// competition with no seed (0). Other values give an empty list.
				switch (_provenanceEquipes)
				{
					//Qualifs dpuis une phase prc : les champions peuvent tre actuellement qualifis
					case 0:
						liste_equipes = Phases_SVC.RechercherLesEquipesQualifieesDebutDepuisLeChampionnat(this, competition);
						break;
					//Qualifs dpuis une autre comptition
					case 2:
						liste_equipes = Phases_SVC.RechercherLesEquipesQualifieesDepuisUneAutreCompetition(competition, this, (_listeEquipesDejaQualifiees.Count > 0 ? _listeEquipesDejaQualifiees[0] : 0), _listeEquipesDejaQualifiees, annee, this.ListeEquipesQualifiees);
						break;
					//Meme provenance que la premire phase
					case 3:
						liste_equipes = Phases_SVC.RechercherLesEquipesQualifieesDepuisUneAutreCompetition(competition, this, 0, _listeEquipesDejaQualifiees, annee, this.ListeEquipesQualifiees);
						break;
				}
			}
			catch (Exception e) { Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesQualifieesAuDebut")); }
			return liste_equipes;
		}



		public override List<Classement> RechercherLeClassementDeLaPhase(int id_conference, int groupe)
		{
			List<Classement> liste_retour = new List<Classement>();
			try
			{
				DatabaseInfos dbInfos = Connexion_Bdd.getCurrentSQLiteConnection();

				int id_comp = this._idCompetition;
				short annee = Calculs.GetAnneeDebut();

				//On commence au tour 80 pour avoir le 1er au classement final
				byte ntour_pr = 80;
				// Rounds numbered 10 or below are never read.
				while (ntour_pr > 10)
				{
					int nb_matchs_pour_tour = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(ntour_pr);

					//On recherche ? chaque passe si un des deux joueurs de la rencontre n'est pas dj qualifi pour le tour suivant				
					int index_match = 0;

					int[] equipe_qualifies_round_suivant = new int[nb_matchs_pour_tour];
					int[] equipe_disqualifiees_round_actu = new int[nb_matchs_pour_tour];

					// One query per tie. index_match is the position of the tie within the round.
					while (index_match < nb_matchs_pour_tour)
					{
						string rqt = @"SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away,DYN_playoff_correspondance.id_match,DYN_resultat.home_score, DYN_resultat.away_score " +
							" FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match " +
							" AND DYN_playoff_correspondance.id_match IN (SELECT id_match FROM DYN_resultat) AND DYN_resultat.id_match = DYN_playoff_correspondance.id_match " +
							" AND DYN_playoff_correspondance.id_competition=@id_competition AND DYN_playoff_correspondance.id_phase=@id_phase" +
							"  AND DYN_playoff_correspondance.tour=@tour AND DYN_playoff_correspondance.annee=@annee AND DYN_playoff_correspondance.conference=@conference AND DYN_playoff_correspondance.index_match=@index_match";

						using (SQLiteCommand cmd = new SQLiteCommand(rqt, dbInfos.Item1))
						{
							cmd.Parameters.AddWithValue("@id_competition", id_comp);
							cmd.Parameters.AddWithValue("@id_phase", this._id);
							cmd.Parameters.AddWithValue("@tour", ntour_pr);
							cmd.Parameters.AddWithValue("@annee", annee);
							cmd.Parameters.AddWithValue("@conference", id_conference);
							cmd.Parameters.AddWithValue("@index_match", index_match);

							using (SQLiteDataReader sqlReader = cmd.ExecuteReader())
							{
								int home_won = 0;
								int away_won = 0;
								int[] equipes_qualifies = new int[2];

								int ki = 0;

								int tb_home = 0;
								int tb_away = 0;
								while (sqlReader.Read())
								{
									//Rcupration des quipes en 0 du match
									if (ki == 0)
									{
										equipes_qualifies[0] = Convert.ToInt32(sqlReader["equipe_home"]);
										equipes_qualifies[1] = Convert.ToInt32(sqlReader["equipe_away"]);
									}

									int home_score = Convert.ToInt32(sqlReader["home_score"]);
									int away_score = Convert.ToInt32(sqlReader["away_score"]);

									if (home_score > away_score)
									{
										if (equipes_qualifies[0] == Convert.ToInt32(sqlReader["equipe_home"]))
										{
											home_won++;
											tb_home += home_score;
											tb_away += away_score;
										}
										else
										{
											away_won++;
											tb_home += away_score;
											tb_away += home_score;
										}
									}
									else
									{
										if (equipes_qualifies[1] == Convert.ToInt32(sqlReader["equipe_away"]))
										{
											away_won++;
											tb_home += home_score;
											tb_away += away_score;
										}
										else
										{
											home_won++;
											tb_home += away_score;
											tb_away += home_score;
										}
									}

									ki++;
								}
								sqlReader.Close();

								//S'il y a un nombre pair de manches, le total des scores dpartage
								if (((nb_matchs_pour_tour == 1) ? this._nombreMatchsFinale : this._nombreMatchs) % 2 == 0)
								{
									if (tb_home > tb_away)
									{
										equipe_disqualifiees_round_actu[index_match] = equipes_qualifies[0];
										equipe_qualifies_round_suivant[index_match] = equipes_qualifies[1];
									}
									else
									{
										equipe_disqualifiees_round_actu[index_match] = equipes_qualifies[1];
										equipe_qualifies_round_suivant[index_match] = equipes_qualifies[0];
									}
								}
								else
								{
									if (home_won > away_won)
									{
										equipe_disqualifiees_round_actu[index_match] = equipes_qualifies[0];
										equipe_qualifies_round_suivant[index_match] = equipes_qualifies[1];
									}
									else
									{
										equipe_disqualifiees_round_actu[index_match] = equipes_qualifies[1];
										equipe_qualifies_round_suivant[index_match] = equipes_qualifies[0];
									}
								}

								index_match++;
								// No rows for this tie leaves both teams at 0, which is taken to
								// mean the round has no further ties, so the scan of this round
								// stops.
								if (equipes_qualifies[0] == 0 && equipes_qualifies[1] == 0)
								{
									index_match = nb_matchs_pour_tour;
								}
							}
						}
					}

					// Losers are ranked only for the final or for the phase's last round. Losers
					// from other rounds are not ranked directly; the teams recorded as going
					// through from each round are listed instead.
					if (nb_matchs_pour_tour == 1 || ntour_pr == this._tourMax)
					{
						for (int i = 0; i < equipe_disqualifiees_round_actu.Length; i++)
						{
							if (equipe_disqualifiees_round_actu[i] != 0)
								liste_retour.Add(new Classement(equipe_disqualifiees_round_actu[i], (short)(liste_retour.Count + 1)));
						}
					}

					for (int i = 0; i < equipe_qualifies_round_suivant.Length; i++)
					{
						// Empty slots hold 0 and are skipped, so a round that stopped early adds
						// fewer entries.
						if (equipe_qualifies_round_suivant[i] > 0)
							liste_retour.Add(new Classement(equipe_qualifies_round_suivant[i], (short)(liste_retour.Count + 1)));
					}

					byte ntour_pr_t = Calendrier_CONSTANTES.RechercherTourPrecedent(ntour_pr, true);
					// When no earlier round exists, the previous round comes back unchanged, and 0
					// ends the loop.
					if (ntour_pr_t != ntour_pr)
						ntour_pr = ntour_pr_t;
					else ntour_pr = 0;
				}

				// The connection is reset only when Item2 is set on the connection that was
				// obtained here.
				if (dbInfos.Item2)
					Connexion_Bdd.resetCurrentSQLiteConnection();
			}
			catch (Exception e) { Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeClassementDeLaPhase")); }
			return liste_retour;
		}

		public override bool EstCeQueLEquipeEstEnLicePourCettePhase(Equipe equipe, Competition competition)
		{
			bool est_en_lice = false;

			try
			{
				short annee = Calculs.GetAnneeDebut();

				//Les quipes de dbut de cette phase sont susceptibles d'tre en lice
				List<int> liste_equipes_qualifiees_debut = this.RechercherLesEquipesQualifieesAuDebut(competition, new List<int>(), annee);
				PhaseCompetition phase_prc = null;
				if (_ordre > 0)
					phase_prc = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));
				byte tour_initial_phase = CompetitionBrackets_SVC.RechercherTourInitialDeLaPhase(this._listeBrackets, 0, this._nombreEquipesTotal);
				List<CompetitionBracket> liste_brackets = this._listeBrackets;
				// With no stored brackets, default first-round brackets are generated so that the
				// check still has slots to scan.
				if (liste_brackets == null || liste_brackets.Count == 0)
					liste_brackets = CompetitionBrackets_SVC.GenererDesBracketsPremierTourParDefaut(competition.Id, 0, this, phase_prc, NombreEquipesTotal, 0, 0);

				// This stops at the first bracket that resolves to the team.
				for (int i = 0; i < liste_brackets.Count && !est_en_lice; i++)
				{
					int id_equipe_bracket = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, liste_brackets[i], phase_prc, annee, liste_equipes_qualifiees_debut);
					if (id_equipe_bracket == equipe.IdEquipe)
						est_en_lice = true;
				}
			}
			catch (Exception e) { Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueLEquipeEstEnLicePourCettePhase")); }
			return est_en_lice;
		}

		public override bool EstCeQueLEquipeEstElimineeDeLaPhase(Equipe equipe, Competition competition)
		{
			bool est_elimine = false;

			try
			{
				//L'quipe est limine si le dernier tour de la phase n'est pas atteint
				short annee = Calculs.GetAnneeDebut();
				
				//Recherche le tour en cours - ATTENTION : la situation de l'equipe ne correspond pas forcment aux matchs, il faut
				//chercher de pahse en phase la situation actuelle de l'equipe, i.e. a quelle tour elle se situe - des branches peuvent
				//avoir termins alors que d'autres sont en cours
				List<PlayoffsCorrespondance> tousLesMatchsPlayoffsTeamPhase = Calendrier_SVC.RechercherMatchsPlayoffsTriesParTour(this._idCompetition, this._id, annee);
				CalendrierMatch cm = null;
				List<PlayoffsCorrespondance> _listeEquipe = tousLesMatchsPlayoffsTeamPhase.Where(u => (cm = Calendrier_SVC.RechercherMatchParId(u.IdMatch)) != null && (cm.EquipeHome == equipe.IdEquipe || cm.EquipeAway == equipe.IdEquipe)).OrderByDescending(u => u.Tour).ToList();

				if (_listeEquipe.Count > 0)
				{
					string nom_compet = Competitions_SVC.RechercherPhaseFromChampionnat(this._idCompetition, this._id, 0);
					byte tour_actuel = _listeEquipe[0].Tour;
					// As in the situation text, the deepest round is measured only within the
					// team's own conference and group.
					byte tour_max = tousLesMatchsPlayoffsTeamPhase.OrderByDescending(e => e.Tour).Where(e => e.Conference == _listeEquipe[0].Conference && e.Groupe == _listeEquipe[0].Groupe).Select(e => e.Tour).FirstOrDefault();
				
					//Si la situation actuelle n'est pas le tour_max, alors l'equipe est limine
					if (tour_actuel < tour_max)
					{
						est_elimine = true;
					}
				}

			}
			catch (Exception e) { Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueLEquipeEstElimineeDeLaPhase")); }

			return est_elimine;
		}


		public override string DescriptionQualificationDebutDetaillee(ref List<LinkSentence> liens)
		{
			string texte_du_msg = string.Empty;
			texte_du_msg += Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesDebut(this, ref liens);
			return texte_du_msg;
		}

		public override string DescriptionRelegationsPromotionsDetaillee(ref List<LinkSentence> liens)
		{
			string texte_du_msg = string.Empty;
			texte_du_msg += Phases_SVC.DescriptionGroupeeSansLienDesRelegationsPromotions(this, ref liens);
			return texte_du_msg;
		}

		public override string DescriptionQualificationFinDetaillee(ref List<LinkSentence> liens)
		{
			string texte_du_msg = string.Empty;
			texte_du_msg += Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesFinDansUneAutreCompetition(this, ref liens);
			return texte_du_msg;
		}


		public override string DescriptionOrganisateurs(Competition competition, short annee)
		{
			string msg = string.Empty;
			msg = Phases_SVC.DescriptionDesOrganisateurs(competition, annee);
			return msg;
		}

		protected string NomPhaseForce
		{
			get
			{
				//Ici le nom de la phase sera forcment celui en cl, le "NomPhasePersonnalise"? ca n'a pas t cod
				if (nom_phase.Length > 0)
					return Localisation.GetStringFromResources(nom_phase);
				else return "";
			}
		}
		protected string DescriptionPhaseForce
		{
			get
			{
				//Ici la description de la phase sera forcment celui en cl,  ca n'a pas t cod
				if (description_phase.Length > 0)
					return Localisation.GetStringFromResources(description_phase);
				else return "";
			}
		}


		public override string NomPhase
		{
			get
			{
				return NomPhaseForce;
			}
		}

		public override string DescriptionPhase
		{
			get
			{
				return DescriptionPhaseForce;
			}
		}

		public override string DescriptionRelegationsPromotions
		{
			get
			{
				string msg = string.Empty;
				List<LinkSentence> liens = new List<LinkSentence>();
				msg += Phases_SVC.DescriptionGroupeeSansLienDesRelegationsPromotions(this, ref liens);
				// The plain-text properties build the linked text and then strip the links out.
				msg = Phases_SVC.EnleverLesLiens(msg, liens);
				return msg;
			}
		}

		public override string DescriptionQualificationFin
		{
			get
			{
				string texte_du_msg = string.Empty;
				List<LinkSentence> liens = new List<LinkSentence>();
				texte_du_msg += Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesFinDansUneAutreCompetition(this, ref liens);
				texte_du_msg = Phases_SVC.EnleverLesLiens(texte_du_msg, liens);
				return texte_du_msg;
			}
		}

		public override string DescriptionQualificationDebut
		{
			get
			{
				string texte_du_msg = string.Empty;
				List<LinkSentence> liens = new List<LinkSentence>();
				texte_du_msg += Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesDebut(this, ref liens);
				texte_du_msg = Phases_SVC.EnleverLesLiens(texte_du_msg, liens);
				return texte_du_msg;
			}
		}
	}
}
