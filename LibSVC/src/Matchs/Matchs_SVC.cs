/*
 * Prepares a playable match from a calendar entry and closes it once it is over. CreateMatchJoue
 * is the entry point. It builds both sides through CreerEquipeMatchJoue, which creates each
 * player, assigns shirt numbers and sets the coach's starting irritation. It then either records a
 * forfeit or fills in the hall, rules, home side, shot data, play systems and referees. FinMatch
 * runs at the end: it saves the statistics or the forfeit, updates achievements and rankings, and
 * clears the static MatchJoue._This. Every method catches its own exceptions and reports them to
 * Monitoring; the non-void ones fall back to false, null or 0.
 */
using LibDAO.Achievements;
using LibDAO.Classements;
using LibDAO.Competitions;
using LibDAO.Equipes;
using LibDAO.Humains;
using LibDAO.Joueurs;
using LibDAO.Tactiques;
using LibMEMOIRE.Calendriers;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Systemes;
using LibMETIER.Achievements;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Salle;
using LibMETIER.Humains;
using LibMETIER.Joueurs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;
using LibMETIER.Matchs.Joue.Coachs;
using LibMETIER.Systemes;
using LibSVC.Achievements;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Coachs;
using LibSVC.Comparaisons;
using LibSVC.Competitions;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Humains;
using LibSVC.Joueurs;
using LibSVC.Systemes;
using LibSVC.Tactiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LibCONSTANTES.Competitions;

namespace LibSVC.Matchs
{
	public partial class Matchs_SVC
	{
		private const string nomClasse = "Matchs_SVC";

		/// <summary>
		/// Returns true only when the match is fully set up and can be played. It returns false
		/// after a forfeit has been recorded or when any step throws. If a side comes back null
		/// from CreerEquipeMatchJoue, reading its Joueurs throws, so the outer catch logs the error
		/// and returns false.
		/// </summary>
		public static bool CreateMatchJoue(MatchJoue mj, CalendrierMatch _cm, int idt_joueur, List<CompositionEquipe> compoUser)
		{
			try {
				mj.Equipes = new EquipeMatchJoue[2];
				int iD = _cm.EquipeHome;
				int iD2 = _cm.EquipeAway;
				int idMatch = _cm.IdMatch;
				Equipe equipeById = Equipes_SVC.RechercherEquipeParId(iD);
				Equipe equipeById2 = Equipes_SVC.RechercherEquipeParId(iD2);
				// UserId stays 10 when idt_joueur matches neither team. It becomes 0 or 1 when the
				// user controls the home or away side.
				mj.UserId = 10;
				if (idt_joueur == equipeById.IdEquipe) {
					mj.UserId = 0;
					// Only the user's side is built from compoUser; the opposing side loads its
					// stored composition.
					mj.Equipes[0] = CreerEquipeMatchJoue(mj, equipeById, 0, compoUser);
				} else if (idt_joueur == equipeById2.IdEquipe) {
					mj.UserId = 1;
					mj.Equipes[1] = CreerEquipeMatchJoue(mj, equipeById2, 1, compoUser);
				}
				// This condition fails for the side already built above, so each slot is created
				// exactly once.
				if (iD != idt_joueur) {
					mj.Equipes[0] = CreerEquipeMatchJoue(mj, equipeById, 0);
				}
				if (iD2 != idt_joueur) {
					mj.Equipes[1] = CreerEquipeMatchJoue(mj, equipeById2, 1);
				}
				// A side with fewer than 5 players loses by forfeit and the method returns false
				// without setting anything else up. The home side is checked first, so if both are
				// short, only the home side is recorded as forfeiting.
				if (mj.Equipes[0].Joueurs.Count < 5) {
					DefaiteParForfait(mj.Equipes[0].ObjetEquipe.IdEquipe, mj.Equipes[1].ObjetEquipe.IdEquipe, _cm, Calendrier_SVC.RechercherMatchIsPlayoff(_cm.IdMatch));
				} else if (mj.Equipes[1].Joueurs.Count < 5) {
					DefaiteParForfait(mj.Equipes[1].ObjetEquipe.IdEquipe, mj.Equipes[0].ObjetEquipe.IdEquipe, _cm, Calendrier_SVC.RechercherMatchIsPlayoff(_cm.IdMatch));
				} else {
					// The hall comes from the home club's Salle; a non-club home side gets a
					// SalleMatch with no hall object.
					if (mj.Equipes[0].ObjetEquipe is EquipeClub) {
						mj.Salle = new SalleMatch(EquipesClubs_SVC.RechercherEquipeParId(iD).Salle, mj);
					} else {
						mj.Salle = new SalleMatch(null, mj);
					}
					mj.Salle.EtatSalleObjet.ChoisirFondSalle();
					mj.Score.LogoChamp = "";
					mj.CompetitionDuMatch = Competitions_SVC.RechercherCompetitionDepuisLesParametres(mj.ObjetMatch.IdCompetition, mj.ObjetMatch.Type_competition, mj.ObjetMatch.Pays_id, mj.Equipes[0].ObjetEquipe.Sexe);
					mj.SetTailleTerrain();
					// Friendlies start from default rules (ReglesCompetition(0)). These are
					// replaced by the rules of the home club's league when it has one. Failures
					// here are only logged, so setup continues.
					if (_cm.Type_competition == Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE) {
						try {
							ReglesCompetition globalReglesCompetition = new ReglesCompetition(0);
							Equipe equipe = Equipes_SVC.RechercherEquipeParId(_cm.EquipeHome);
							if (equipe is EquipeClub && ((EquipeClub)equipe).ChampionnatId > 0) {
								LibMETIER.Competitions.Competition competition = Competitions_SVC.RechercherCompetitionParId(((EquipeClub)equipe).ChampionnatId);
								globalReglesCompetition = competition.Regles;
							}
							mj.Score.SetRegles(globalReglesCompetition, 0, 0);
							mj.Score.BilanHome = "";
							mj.Score.BilanAway = "";
						} catch (Exception ex) {
							Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("CreateMatchJoue"));
						}
					} else {
						LibMETIER.Competitions.Competition competition2 = Competitions_SVC.RechercherCompetitionParId(_cm.IdCompetition);
						// The third SetRegles argument comes from VerifierMatchsAR for this
						// calendar entry and competition. Both bilans are computed for the match's
						// phase only.
						mj.Score.SetRegles(competition2.Regles, 0, VerifierMatchsAR(_cm, competition2));
						mj.Score.BilanHome = Equipes_SVC.GetBilanEquipe(_cm.IdCompetition, mj.Equipes[0].ObjetEquipe.IdEquipe, _cm.IdPhase);
						mj.Score.BilanAway = Equipes_SVC.GetBilanEquipe(_cm.IdCompetition, mj.Equipes[1].ObjetEquipe.IdEquipe, _cm.IdPhase);
						string abrevLogo = competition2.AbrevLogo;
						mj.Score.LogoChamp = Competitions_SVC.GetLienLogo(competition2.AbrevLogo);
					}
					// If the returned id matches neither side, EquipeQuiJoueADomicile keeps its
					// previous value.
					int iD3 = Calendrier_SVC.RechercherLEquipeQuiJoueADomicile(_cm, mj.CompetitionDuMatch);
					if (iD3 == mj.Equipes[0].ObjetEquipe.IdEquipe) {
						mj.EquipeQuiJoueADomicile = 0;
					} else if (iD3 == mj.Equipes[1].ObjetEquipe.IdEquipe) {
						mj.EquipeQuiJoueADomicile = 1;
					}
					mj.InitializePathFinders();
					// Shot information is looked up by competition and total regulation length.
					// For example, 4 quarters with a QuartTempsDureeMax of 10 give 40. This call
					// reads values from Score, so it comes after the rule setup above.
					mj.Score.InfosSurLesTirs = InformationsTirsMatchs_DAO.RechercherLesInformationsEnFonctionDuMatch(_cm.IdCompetition, mj.Score.NombreDeQuartsTemps * mj.Score.QuartTempsDureeMax);
					ChargerLesSystemesAUtiliser(mj);
					mj.CoefficientsPourBorner.InitialiserLesCoefficients();
					mj.SetAutorisationsJoueurs();
					mj.StringSexe = Design_SVC.RechercherStringSexe(mj.Equipes[0].ObjetEquipe.Sexe);
					// The number of referees is read from Score.ReglesDuMatch, so this call
					// follows the rule setup.
					InitialiserLesArbitres(mj);
					mj.VerifierMaillot();
					// For competitive matches, this collects the results of the other matches in
					// the same competition on the same date. It skips this match and any match
					// without a result.
					if (mj.CompetitionDuMatch.TypeCompetition != Competitions_CONSTANTES.TYPE_COMPETITION_AMICALE) {
						List<CalendrierMatch> list = Calendrier_SVC.RechercherMatchParDateEtCompetition(mj.ObjetMatch.DateDuMatch, mj.ObjetMatch.IdCompetition);
						if (list.Count > 1) {
							List<ResultatMatch> resultats = Calendrier_SVC.RechercherResultatsDesMatchs(list);
							foreach (CalendrierMatch item in list) {
								if (item.IdMatch != mj.ObjetMatch.IdMatch) {
									ResultatMatch resultatMatch = resultats.FirstOrDefault((ResultatMatch u) => u.IdMatch == item.IdMatch);
									if (resultatMatch != null) {
										mj.ResultatsMatchsEnCours.Add(new TupleGameAndResult(item, resultatMatch));
									}
								}
							}
						}
					}
					return true;
				}
				return false;
			} catch (Exception ex2) {
				Monitoring.Exception(ex2, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("CreateMatchJoue"));
				return false;
			}
		}

		/// <summary>
		/// Creates as many referees as the rules require, each a random Personne drawn with
		/// mj.Aleatoire. Hairstyles of the listed types are removed from the candidate list first.
		/// If a step throws partway through, the referees already added stay in mj.Arbitres.
		/// </summary>
		private static void InitialiserLesArbitres(MatchJoue mj)
		{
			try {
				List<Coiffure> list = Coiffures_SVC.RechercherToutesLesCoiffures(0);
				list.RemoveAll((Coiffure u) => u.TypeCoiffure == 3 || u.TypeCoiffure == 4 || u.TypeCoiffure == 5 || u.TypeCoiffure == 6 || u.TypeCoiffure == 7 || u.TypeCoiffure == 8 || u.TypeCoiffure == 10 || u.TypeCoiffure == 13 || u.TypeCoiffure == 14 || u.TypeCoiffure == 17 || u.TypeCoiffure == 18 || u.TypeCoiffure == 102 || u.TypeCoiffure == 109);
				for (int i = 0; i < mj.Score.ReglesDuMatch.NombreArbitres; i++) {
					byte pSexe = 0;
					// Next(0, 6) yields 0 to 5. When the home side's Sexe is 1, values 0 to 2 give
					// pSexe 1, a 3 in 6 chance. Otherwise only 5 does, a 1 in 6 chance.
					if (mj.Equipes[0].ObjetEquipe.Sexe == 1) {
						if (mj.Aleatoire.Next(0, 6) <= 2) {
							pSexe = 1;
						}
					} else if (mj.Aleatoire.Next(0, 6) == 5) {
						pSexe = 1;
					}
					Personne personne = new Personne();
					personne.GenererPersonneAleatoire(mj.Aleatoire, pSexe, list);
					ArbitreMatch arbitreMatch = new ArbitreMatch((byte)i, personne);
					arbitreMatch.InitEnervement();
					mj.Arbitres.Add(arbitreMatch);
				}
			} catch (Exception ex) {
				Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("InitialiserLesArbitres"));
			}
		}

		/// <summary>
		/// Builds one side of the match and returns null if anything outside the guarded sub-steps
		/// throws. The text variable records how far the build got, and it is logged together with
		/// whether a composition was supplied and whether the team is the player's own club or
		/// national team.
		/// </summary>
		public static EquipeMatchJoue CreerEquipeMatchJoue(MatchJoue parent, Equipe equipe, byte home, List<CompositionEquipe> compoUser = null)
		{
			string text = "0";
			bool flag = equipe.IdEquipe == Partie_Memoire.Equipe_id || equipe.IdEquipe == Partie_Memoire.EquipeNationaleId;
			bool flag2 = compoUser == null;
			try {
				EquipeMatchJoue equipeMatchJoue = new EquipeMatchJoue(equipe, Coachs_SVC.RechercherCoachParEquipe(equipe.IdEquipe), parent);
				InitEnervementCoach(equipeMatchJoue);
				text += "1";
				equipeMatchJoue.RangEquipe = home;
				try {
					// The home side wears CouleurHome with CouleurAway as its second kit; the away
					// side uses the reverse. If the conversion throws, fixed fallback colours are
					// used: blue for home, red for away, white for both second kits.
					if (home == 0) {
						equipeMatchJoue.CouleurMaillot = equipeMatchJoue.ObjetEquipe.CouleurHome.GetColorFromARGB32();
						equipeMatchJoue.CouleurMaillot2 = equipeMatchJoue.ObjetEquipe.CouleurAway.GetColorFromARGB32();
					} else {
						equipeMatchJoue.CouleurMaillot2 = equipeMatchJoue.ObjetEquipe.CouleurHome.GetColorFromARGB32();
						equipeMatchJoue.CouleurMaillot = equipeMatchJoue.ObjetEquipe.CouleurAway.GetColorFromARGB32();
					}
				} catch {
					Debug.LogWarning("Creer equipe match joue pb color");
					if (home == 0) {
						equipeMatchJoue.CouleurMaillot = Color.blue;
						equipeMatchJoue.CouleurMaillot2 = Color.white;
					} else {
						equipeMatchJoue.CouleurMaillot = Color.red;
						equipeMatchJoue.CouleurMaillot2 = Color.white;
					}
				}
				text += "2";
				equipeMatchJoue.Joueurs = new List<JoueurMatchJoue>();
				equipeMatchJoue.NbJoueur = 0;
				// When compoUser is given it is the same list object, so the RemoveAll and the
				// filtering below also remove entries from the caller's list.
				List<CompositionEquipe> list = compoUser ?? Tactiques_SVC.RechercherLesCompositionsDeLEquipe(equipe.IdEquipe);
				text = text + "count:" + list.Count;
				// Entries with Poste 7 are dropped. The rest are sorted by Poste, so entries with
				// Poste below 6, which are flagged as starters (cinq = 1), come first.
				list.RemoveAll((CompositionEquipe u) => u.Poste == 7);
				list = list.OrderBy((CompositionEquipe u) => u.Poste).ToList();
				text += "-3";
				foreach (CompositionEquipe item in list) {
					int iD = item.IdJoueur;
					byte cinq = 0;
					if (item.Poste < 6) {
						cinq = 1;
					}
					// Only the first 12 entries become players. NbJoueur counts every entry here
					// and is reset to the real number of players after the loop. If
					// CreerJoueurMatchJoue returns null, InitEnervement throws and the whole
					// method returns null.
					if (equipeMatchJoue.NbJoueur < 12) {
						JoueurMatchJoue joueurMatchJoue = CreerJoueurMatchJoue(Joueurs_SVC.RechercherJoueurParId(iD), cinq, equipeMatchJoue, parent.ObjetMatch, item);
						joueurMatchJoue.InitEnervement();
						equipeMatchJoue.AjouterJoueur(joueurMatchJoue);
					}
					equipeMatchJoue.NbJoueur++;
				}
				InitialiserLesNumerosDeMaillot(equipe, equipeMatchJoue.Joueurs);
				equipeMatchJoue.NbJoueur = equipeMatchJoue.Joueurs.Count;
				// For a team the user controls, the formation is read from storage and the
				// play-style values come from the coach's TypeJeu. A TypeJeu outside 0 to 4 leaves
				// these values unchanged.
				if (Equipes_SVC.EstCeQueJeControleCetteEquipe(equipeMatchJoue.ObjetEquipe.IdEquipe)) {
					equipeMatchJoue.Type_formation = (int)Tactiques_DAO.RechercherFormationDeLEquipe(equipeMatchJoue.ObjetEquipe.IdEquipe);
					switch (equipeMatchJoue.Coach.TypeJeu) {
					case 0:
						equipeMatchJoue.DureePossession = 2;
						equipeMatchJoue.Pressing = 85;
						equipeMatchJoue.DistanceTirs = 35;
						equipeMatchJoue.TypeDefense = 0;
						break;
					case 1:
						equipeMatchJoue.DureePossession = 1;
						equipeMatchJoue.Pressing = 78;
						equipeMatchJoue.DistanceTirs = 40;
						equipeMatchJoue.TypeDefense = 0;
						break;
					case 2:
						equipeMatchJoue.DureePossession = 1;
						equipeMatchJoue.Pressing = 74;
						equipeMatchJoue.DistanceTirs = 50;
						equipeMatchJoue.TypeDefense = 0;
						break;
					case 3:
						equipeMatchJoue.DureePossession = 1;
						equipeMatchJoue.Pressing = 69;
						equipeMatchJoue.DistanceTirs = 60;
						equipeMatchJoue.TypeDefense = 3;
						break;
					case 4:
						equipeMatchJoue.DureePossession = 0;
						equipeMatchJoue.Pressing = 62;
						equipeMatchJoue.DistanceTirs = 75;
						equipeMatchJoue.TypeDefense = 3;
						break;
					}
					equipeMatchJoue.TypeDefense = 0;
				} else {
					// Teams not controlled by the user get fixed values, the same ones used for
					// TypeJeu 2.
					try {
						equipeMatchJoue.DureePossession = 1;
						equipeMatchJoue.Pressing = 74;
						equipeMatchJoue.DistanceTirs = 50;
						equipeMatchJoue.TypeDefense = 0;
					} catch {
						equipeMatchJoue.Type_formation = 0;
						switch (equipeMatchJoue.Coach.TypeJeu) {
						case 0:
							equipeMatchJoue.DureePossession = 2;
							equipeMatchJoue.Pressing = 85;
							equipeMatchJoue.DistanceTirs = 35;
							equipeMatchJoue.TypeDefense = 0;
							break;
						case 1:
							equipeMatchJoue.DureePossession = 1;
							equipeMatchJoue.Pressing = 78;
							equipeMatchJoue.DistanceTirs = 40;
							equipeMatchJoue.TypeDefense = 0;
							break;
						case 2:
							equipeMatchJoue.DureePossession = 1;
							equipeMatchJoue.Pressing = 74;
							equipeMatchJoue.DistanceTirs = 50;
							equipeMatchJoue.TypeDefense = 0;
							break;
						case 3:
							equipeMatchJoue.DureePossession = 1;
							equipeMatchJoue.Pressing = 69;
							equipeMatchJoue.DistanceTirs = 60;
							equipeMatchJoue.TypeDefense = 3;
							break;
						case 4:
							equipeMatchJoue.DureePossession = 0;
							equipeMatchJoue.Pressing = 62;
							equipeMatchJoue.DistanceTirs = 75;
							equipeMatchJoue.TypeDefense = 3;
							break;
						}
						equipeMatchJoue.TypeDefense = 0;
					}
				}
				text += 4;
				try {
					int i = 0;
					// The first players in the sorted list, at most five, take defensive slots 1
					// to 5. Then every player's aggression is set from the team's Pressing.
					// NbJoueur equals Joueurs.Count at this point, so the second loop covers the
					// full list.
					for (; i <= 4 && i < equipeMatchJoue.Joueurs.Count; i++) {
						equipeMatchJoue.Joueurs[i].DefenseurPoste = i + 1;
						equipeMatchJoue.Joueurs[i].ChangerDAgressivite(equipeMatchJoue.Pressing, 0, true, true);
					}
					text += 5;
					for (i = 0; i <= equipeMatchJoue.NbJoueur - 1; i++) {
						equipeMatchJoue.Joueurs[i].ChangerDAgressivite(equipeMatchJoue.Pressing, 0, true, true);
					}
				} catch (Exception ex) {
					Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("CreerEquipeMatchJoue"));
				}
				// Team averages are computed last, after all players and settings are in place.
				equipeMatchJoue.CalculerMoyenne();
				return equipeMatchJoue;
			} catch (Exception ex2) {
				Monitoring.Exception(ex2, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("CreerEquipeMatchJoue") + "last iteration : " + text + ", ma compo est null:" + flag2 + ", mon equipe=" + flag);
				return null;
			}
		}

		/// <summary>
		/// Sets the coach's starting irritation from the two season counts returned by
		/// RechercherResultatsMatchsSurLaSaison, then scales it by composure. For example,
		/// SangFroid 10 gives a factor of 1.0, 20 gives 0.5 and 0 gives 1.5. The scaled value also
		/// becomes EnervementMin.
		/// </summary>
		private static void InitEnervementCoach(EquipeMatchJoue retour)
		{
			try {
				int[] array = Calendrier_SVC.RechercherResultatsMatchsSurLaSaison(retour.ObjetEquipe.IdEquipe);
				if (array[0] + array[1] > 15) {
					double value = 100 * array[0] / (array[0] + array[1]);
					retour.Coach.Enervement = Convert.ToSingle(29.8188);
				} else if (array[0] + array[1] > 10 && array[1] >= 7) {
					retour.Coach.Enervement = 10.0;
				}
				float num = Convert.ToSingle(-0.05 * retour.Coach.SangFroid + 1.5);
				retour.Coach.Enervement *= num;
				retour.Coach.EnervementMin = retour.Coach.Enervement;
			} catch (Exception ex) {
				Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("InitEnervementCoach"));
			}
		}

		/// <summary>
		/// Irritation starts at 50 minus half the player's morale and is then scaled by patience.
		/// For example, morale 60 gives 20, and Patience 10 gives a factor of 1.0, so the result
		/// stays 20. The value is also stored as EnervementMin.
		/// </summary>
		private static void InitEnervementJoueur(JoueurMatchJoue retour)
		{
			try {
				retour.Enervement = Convert.ToSingle(-0.5 * retour.ObjetJoueur.EtatDuJoueur.GetMoralJoueur() + 50.0);
				float num = Convert.ToSingle(-0.05 * (double)retour.ObjetJoueur.Mental.Patience + 1.5);
				retour.Enervement *= num;
				retour.EnervementMin = retour.Enervement;
			} catch (Exception ex) {
				Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("InitEnervementJoueur"));
			}
		}

		/// <summary>
		/// Non-club teams number their players 4, 5, 6 and so on in list order. Club players first
		/// keep their club number if it is below 100, not yet taken, and they currently belong to
		/// this team. The dictionary maps each number to a player id, which prevents duplicate
		/// numbers.
		/// </summary>
		private static void InitialiserLesNumerosDeMaillot(Equipe equipe, List<JoueurMatchJoue> joueurs)
		{
			try {
				if (!(equipe is EquipeClub)) {
					for (int i = 0; i < joueurs.Count; i++) {
						joueurs[i].NumeroMaillot = Convert.ToByte(i + 4);
					}
					return;
				}
				Dictionary<byte, int> dictionary = new Dictionary<byte, int>();
				for (int j = 0; j < joueurs.Count; j++) {
					if (joueurs[j].ObjetJoueur.EtatCivil.NumeroActuelEnClub < 100 && !dictionary.ContainsKey(joueurs[j].ObjetJoueur.EtatCivil.NumeroActuelEnClub) && joueurs[j].ObjetJoueur.EtatCivil.IdEquipe == equipe.IdEquipe) {
						joueurs[j].NumeroMaillot = joueurs[j].ObjetJoueur.EtatCivil.NumeroActuelEnClub;
						dictionary.Add(joueurs[j].ObjetJoueur.EtatCivil.NumeroActuelEnClub, joueurs[j].ObjetJoueur.EtatCivil.IdJoueur);
					}
				}
				// Players still without a number get the lowest free number from 4 upward. For
				// example, if 4 and 5 are kept from club numbers, the next two players get 6 and
				// 7.
				byte b = 4;
				for (int k = 0; k < joueurs.Count; k++) {
					if (!dictionary.ContainsValue(joueurs[k].ObjetJoueur.EtatCivil.IdJoueur)) {
						while (dictionary.ContainsKey(b)) {
							b = (byte)(b + 1);
						}
						joueurs[k].NumeroMaillot = b;
						dictionary.Add(b, joueurs[k].ObjetJoueur.EtatCivil.IdJoueur);
						b = (byte)(b + 1);
					}
				}
			} catch (Exception ex) {
				Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("InitialiserLesNumerosDeMaillot"));
			}
		}

		/// <summary>
		/// Wraps a Joueur for the match and sets its position label from its aptitudes and its
		/// short team name from the player's own team id. It returns null on failure.
		/// </summary>
		private static JoueurMatchJoue CreerJoueurMatchJoue(Joueur joueur, byte Cinq, EquipeMatchJoue parent, CalendrierMatch game, CompositionEquipe composition)
		{
			try {
				JoueurMatchJoue joueurMatchJoue = new JoueurMatchJoue(joueur, Cinq, parent, game, composition);
				joueurMatchJoue.Poste = Joueurs_SVC.GetPosteString(joueur.Aptitudes);
				joueurMatchJoue.Equipe = Equipes_SVC.RechercherNomCourtEquipe(joueur.EtatCivil.IdEquipe);
				return joueurMatchJoue;
			} catch (Exception ex) {
				Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("CreerJoueurMatchJoue"));
				return null;
			}
		}

		/// <summary>
		/// Adds each editable system that has a JoueurQuiTire above 0 to the static
		/// Systemes_MEMOIRE cache, unless its id is already there. The match then receives every
		/// cached system, including ones cached earlier, and each has its end type computed.
		/// </summary>
		private static void ChargerLesSystemesAUtiliser(MatchJoue mj)
		{
			try {
				mj.Systemes = new List<Systeme>();
				List<Systeme> list = Systemes_SVC.RecherchesTouslesObjetsSystemesEditables();
				for (int i = 0; i < list.Count; i++) {
					if (list[i].JoueurQuiTire > 0 && Systemes_MEMOIRE.SystemesEnMemoire.FindIndex((Systeme u) => u.IdSysteme == list[i].IdSysteme) == -1) {
						Systemes_MEMOIRE.SystemesEnMemoire.Add(list[i]);
					}
				}
				for (int j = 0; j < Systemes_MEMOIRE.SystemesEnMemoire.Count; j++) {
					mj.Systemes.Add(Systemes_MEMOIRE.SystemesEnMemoire[j]);
				}
				for (int k = 0; k < mj.Systemes.Count; k++) {
					mj.Systemes[k].CalculerTypeDeFin();
				}
			} catch (Exception ex) {
				Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("ChargerLesSystemesAUtiliser"));
			}
		}

		/// <summary>
		/// Rounds to two decimals through Convert.ToInt32, for example 2.347 becomes 234.7, then
		/// 235, then 2.35. Values too large for an int throw in the conversion, and the method then
		/// returns 0.0.
		/// </summary>
		private static double TronquerFloat(double f)
		{
			try {
				int num = 0;
				num = Convert.ToInt32(100.0 * f);
				return (double)num / 100.0;
			} catch (Exception ex) {
				Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("TronquerFloat"));
				return 0.0;
			}
		}

		/// <summary>
		/// A side counts as the winner only if it outscored the other, so both sides are false on a
		/// tie. Each side's ratings are computed, all non-null players are sorted by the
		/// man-of-the-match comparer, and the top player's id is returned. The method returns 0
		/// when there are no players or an error occurs.
		/// </summary>
		private static int TrouverHommeDuMatch(MatchJoue Parent)
		{
			try {
				List<JoueurMatch> list = new List<JoueurMatch>();
				for (int i = 0; i <= 1; i++) {
					bool pGagnant = i == 0 && Parent.Score.GetPointsHome() > Parent.Score.GetPointsAway() || (i == 1 && Parent.Score.GetPointsAway() > Parent.Score.GetPointsHome());
					Parent.Equipes[i].CalculerEvaluation(pGagnant);
					for (int j = 0; j < Parent.Equipes[i].Joueurs.Count; j++) {
						if (Parent.Equipes[i].Joueurs[j] != null) {
							list.Add(Parent.Equipes[i].Joueurs[j]);
						}
					}
				}
				list.Sort(ComparaisonStatistiques.TrierStatistiquesParValeurHommeDuMatchDesc);
				if (list.Count > 0) {
					return list[0].ObjetJoueur.EtatCivil.IdJoueur;
				}
			} catch (Exception ex) {
				Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("TrouverHommeDuMatch"));
			}
			return 0;
		}

		/// <summary>
		/// Match states 50 and 51 go through TerminerLeMatchParForfait instead of SauverStats.
		/// Achievements and rankings are updated only after that step. MatchJoue._This is cleared
		/// last, so an earlier exception leaves it set.
		/// </summary>
		public static void FinMatch(MatchJoue Parent)
		{
			try {
				Parent.Score.IsMatchTermine = true;
				if (Parent.EtatDuMatch == 51 || Parent.EtatDuMatch == 50) {
					TerminerLeMatchParForfait(Parent);
				} else {
					SauverStats(Parent);
				}
				Achievements_SVC.AjouterAchievementFinDematch(Parent);
				Classements_SVC.MettreAJourTousLesClassements(0);
				MatchJoue._This = null;
			} catch (Exception ex) {
				Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("FinMatch"));
			}
		}
	}
}
