/*
 * Handles retirement for players and coaches in the running game, using the shared
 * Partie_Memoire.random for every draw. The player pass has two steps.
 * VerifierVolonteDepartRetraiteJoueursDebutSaison stores random retirement wishes through
 * Retraite_DAO. MettreDesJoueursALaRetraite reads those wishes back, confirms some, retires those
 * players and then deletes every wish, so it must run after the first step. Two other passes are
 * independent: one retires players from their national team, and one retires coaches aged 80 or
 * more, giving the human's coach a generated successor. Each pass logs exceptions to Monitoring,
 * and the catch does not undo calls already made.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using LibMETIER.Coachs;
using LibMETIER.Equipes.Nationales;
using LibMEMOIRE.Joueurs;
using LibMETIER.Humains;
using LibMEMOIRE.Partie;
using LibMETIER.Joueurs;
using LibDAO.Humains;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibDAO.Joueurs;
using LibDAO.Coachs;
using LibSVC.Equipes;
using LibMEMOIRE.Coachs;
using LibSVC.Joueurs;
using LibSVC.Contrats;
using LibTRANSVERSE.Helper;
using LibLOCA;
using LibSVC.Design;
using LibSVC.Messageries;
using LibMETIER.Joueurs.Blessures;
using LibSVC.Classements;
using LibSVC.Achievements;
using LibDAO.Achievements;
using LibSVC.Coachs;

namespace LibSVC.Humains
{
    public class Retraite_SVC
    {
        /// <summary>
        /// Prefix for the method label passed to Monitoring.Exception.
        /// </summary>
        private const string nomClasse = "Retraite_SVC";

		/// <summary>
		/// These four members pass straight through to Retraite_DAO.
		/// </summary>
		public static List<Retraite> RechercherTousLesDesirsDeRetraites()
		{
			return Retraite_DAO.RechercherTousLesDesirsDeRetraites();
		}

		public static Retraite RechercherLeDesirDeRetraiteDUnJoueur(int id_joueur)
		{
			return Retraite_DAO.RechercherLeDesirDeRetraiteDUnJoueur(id_joueur);
		}

		public static void InsererDesDesirsDeRetraite(List<Retraite> listeRetraites)
		{
			Retraite_DAO.InsererDesDesirsDeRetraite(listeRetraites);
		}

		public static void SupprimerTousLesDesirsDeRetraites()
		{
			Retraite_DAO.SupprimerTousLesDesirsDeRetraites();
		}

		/// <summary>
		/// Vérifie la volonté de certains joueurs de partir à la retraite
		/// </summary>
		public static void VerifierVolonteDepartRetraiteJoueursDebutSaison()
		{
			try
			{
				// Only players not yet retired are candidates. ToList takes a snapshot, so the
				// loop does not run over the live list.
				List<Joueur> listejoueurs = Joueurs_Memoire.ListeJoueurs.Where(u => u.EtatCivil.Retraite == 0).ToList();
				List<Retraite> listeRetraite = new List<Retraite>();

				foreach (Joueur joueur in listejoueurs)
				{
					// Players aged 31 or under never get a wish.
					if (joueur.EtatCivil.Age > 31)
					{
						double moy = joueur.Aptitudes.Moyenne;
						int age = joueur.EtatCivil.Age;

                        Random random = Partie_Memoire.random;

						// Higher averages and younger ages make k1 larger, which makes the draws
						// below less likely to pass. For example, average 14 at age 33 gives k1 =
						// 14 + 9 = 23, so s1 is drawn from 0 to 22 and is below 7 with probability
						// 7/23.
						int k1 = Convert.ToInt32(moy) + (42 - age);
						int s1 = 7;

						// When k1 is 1 or less, no draw is made and s1 stays 7. The k1 <= 1 clause
						// below then lets the player through.
						if (k1 > 1)
						{
							s1 = random.Next(0, k1);
						}

						// Players over 35 always pass this first gate.
						if (s1 < 7 || k1 <= 1 || age > 35)
						{
							int s2 = 7;

							if (k1 > 1)
							{
								s2 = random.Next(0, k1);
							}

							// The second draw passes below 10. From age 35 there is an extra
							// one-in-three chance, and players over 41 always pass.
							if (s2 < 10 || k1 <= 1 || (age >= 35 && random.Next(0, 3) == 0) || age > 41)
							{
								byte choix = 0;

								int idChampionnat = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(joueur.EtatCivil.IdEquipe);
								// The club's final rank for the current year is used by both
								// branches below.
								short classementFinal = Classements_SVC.RechercherClassementFinalDepuisEquipeId(joueur.EtatCivil.IdEquipe, idChampionnat, Convert.ToInt16(Partie_Memoire.DateActuelle.Year));

								// && binds tighter than ||, so this is three alternatives. For
								// example, age 34 with average 10.5 matches the first one. Such
								// players get choice 1 with probability 1/4 and choice 2
								// otherwise.
								if (age <= 35 && moy < 11 || age < 37 && moy < 12 || age >= 35 && age < 37 && classementFinal > 3)
								{
									choix = (byte) (random.Next(0,4) == 0 ? 1 : 2);
								}
								else
								{
									var derniereBlessure = Blessures_SVC.RechercherDerniereBlessureDuJoueur(joueur.EtatCivil.IdJoueur);
									// Players who match none of these keep choice 0, and no wish
									// is stored for them.
									if (age > 37 && age < 41 && moy < 13 || (derniereBlessure != null && age > 35 && derniereBlessure.DureeBlessure >= 100) || age >= 37 && classementFinal > 2 || age > 41)
									{
										choix = 1;
									}
								}

								if (choix != 0)
								{
									Retraite retraite = new Retraite(joueur.EtatCivil.IdJoueur, choix);
									listeRetraite.Add(retraite);

									// Only players in the human's club produce message 136. The
									// IdEquipe > 0 test keeps players without a club out when no
									// club id is set. The choice is passed along as the last
									// argument.
									if (joueur.EtatCivil.IdEquipe > 0 && joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id)
									{
										string textSexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

										var expMailsCollectifsJoueur = joueur.EtatCivil.NomComplet;
										// The resource key is the message number plus a gender
										// suffix, and #j1 becomes the player's short name.
										var objetMailsCollectifsJoueur = Localisation.GetStringFromResources("MESSAGE_SUJET_136" + textSexe).Replace("#j1", joueur.EtatCivil.NomCourt);
										Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expMailsCollectifsJoueur, objetMailsCollectifsJoueur, 136, 0, joueur.EtatCivil.IdJoueur, (int)choix);
									}
								}
							}
						}
					}
				}

				// All wishes are written in one batch, and nothing is written when the list is
				// empty.
				if (listeRetraite.Count() > 0)
				{
					Retraite_DAO.InsererDesDesirsDeRetraite(listeRetraite);
				}
			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		/// <summary>
		/// Met préalablement les joueurs en retraite.
		/// </summary>
		public static void MettreDesJoueursALaRetraite()
		{
			// Stop is outside the try, so the elapsed time is printed even after an exception.
			Stopwatch sw = new Stopwatch();
			sw.Start();

			try
			{
				Random random = Partie_Memoire.random;
				List<Retraite> listeRetraite = Retraite_DAO.RechercherTousLesDesirsDeRetraites();

				int nbJoueursRetraiteClubs = 0;

				foreach (Retraite r in listeRetraite)
				{
					bool retraiteConfirmee = false;

					int idChampionnat;
					short classementFinal;

					Joueur joueur = Joueurs_SVC.RechercherJoueurParId(r.IdJoueur);

					// Choice 1 always means retirement. Choice 2 is only confirmed by the draws
					// below.
					if (r.ChoixRetraite == 1)
					{
						retraiteConfirmee = true;
					}
					else
					{
						var derniereBlessure = Blessures_SVC.RechercherDerniereBlessureDuJoueur(joueur.EtatCivil.IdJoueur);
						 
						idChampionnat = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(joueur.EtatCivil.IdEquipe);
						classementFinal = Classements_SVC.RechercherClassementFinalDepuisEquipeId(joueur.EtatCivil.IdEquipe, idChampionnat, Convert.ToInt16(Partie_Memoire.DateActuelle.Year));

						// A club ranked 1 never confirms. Rank 2 confirms on a coin flip.
						// Otherwise an injury longer than 100 gives a 1/4 chance, and every player
						// has a final 1/20 chance. Short-circuiting means later draws are only
						// made when the earlier tests fail.
						if (classementFinal != 1 && ((classementFinal == 2 && random.Next(0, 2) == 0) || (derniereBlessure != null && derniereBlessure.DureeBlessure > 100 && random.Next(0, 4) == 0) || random.Next(0, 20) == 0))
						{
							retraiteConfirmee = true;
						}
					}

					if (retraiteConfirmee)
					{
						string textSexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

						// Retirements from the human's club send message 5019 and count toward the
						// achievement. Followed players from other clubs get message 138 instead.
						if (Partie_Memoire.Equipe_id > 0 && joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id)
						{
							var expMailsCollectifsJoueur = joueur.EtatCivil.NomComplet; ;
							var objetMailsCollectifsJoueur = Localisation.GetStringFromResources("MESSAGE_SUJET_5019" + textSexe).Replace("#j1", joueur.EtatCivil.NomComplet);
							Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expMailsCollectifsJoueur, objetMailsCollectifsJoueur, 5019, 0, joueur.EtatCivil.IdJoueur);

							nbJoueursRetraiteClubs++;
						}
						else if (JoueursSuivis_SVC.isJoueurSuivi(joueur.EtatCivil.IdJoueur))
						{
							var expMailsCollectifsJoueur = joueur.EtatCivil.NomComplet;
							var objetMailsCollectifsJoueur = Localisation.GetStringFromResources("MESSAGE_SUJET_138" + textSexe).Replace("#j1", joueur.EtatCivil.NomComplet);
							Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expMailsCollectifsJoueur, objetMailsCollectifsJoueur, 138, 0, joueur.EtatCivil.IdJoueur);
						}

						// Message 5019 is also sent when the player is in the squad of the
						// national team the human manages. A player in both the human's club and
						// that squad therefore gets two messages.
						if(Partie_Memoire.EquipeNationaleId > 0 && joueur.EtatCivil.EquipeNationaleChoisie == Partie_Memoire.EquipeNationaleId && Equipes_SVC.RechercherEquipeParId(Partie_Memoire.EquipeNationaleId).ListeJoueurs.Contains(joueur.EtatCivil.IdJoueur ))
						{
							//Envoyer un email à l'équipe nat
							if (joueur.EtatCivil.EquipeNationaleChoisie == Partie_Memoire.EquipeNationaleId)
							{
								var expMailsCollectifsJoueur = joueur.EtatCivil.NomComplet; ;
								var objetMailsCollectifsJoueur = Localisation.GetStringFromResources("MESSAGE_SUJET_5019" + textSexe).Replace("#j1", joueur.EtatCivil.NomComplet);
								Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expMailsCollectifsJoueur, objetMailsCollectifsJoueur, 5019, 0, joueur.EtatCivil.IdJoueur);
				
							}
						}

						//Passage à la retraite

						Joueurs_SVC.MettreEnRetraite(joueur);
					}
				}

				// Every wish is deleted, including unconfirmed choice 2 wishes, so each season
				// starts from an empty table.
				Retraite_DAO.SupprimerTousLesDesirsDeRetraites();

				// The achievement is granted when three or more of the human's club players retire
				// in one pass.
				if(nbJoueursRetraiteClubs >= 3)
				{
					Achievements_SVC.AjouterAchievment("HOSPICE");
				}

			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}

			sw.Stop();
			Console.WriteLine("Temps pour les retraites des joueurs : " + sw.Elapsed.TotalMilliseconds + "ms");
		}

		/// <summary>
		/// Met préalablement les joueurs en retraite Internationales.
		/// </summary>
		public static void MettreDesJoueursALaRetraiteInternationale()
		{
			try
			{
				// Unlike the club pass, the timer is inside the try, so nothing is printed after
				// an exception.
				Stopwatch sw = new Stopwatch();
				sw.Start();

				// Regroupement des joueurs par équipe nationale
				var repartitionParEquipeNat = LibMEMOIRE.Joueurs.Joueurs_Memoire.ListeJoueurs.Where(u => u.EtatCivil.RetraiteInternationale == 0 && u.EtatCivil.EquipeNationaleChoisie > 0).GroupBy(u => u.EtatCivil.EquipeNationaleChoisie).Select(u => new { EquipeNationaleChoisie = u.Key, Liste = u.ToList() }).ToList();
				Random random = Partie_Memoire.random;

				// There is one group per chosen national team, built from players not yet retired
				// internationally. Each team and its selectable players are looked up once per
				// group.
				for (int i = 0; i < repartitionParEquipeNat.Count(); i++)
				{
					EquipeNationale equipeNat = EquipesNationales_SVC.RechercherEquipeNationaleParId(repartitionParEquipeNat[i].EquipeNationaleChoisie);
					List<Joueur> joueusEqNatSelectionnables = EquipesNationales_SVC.RechercherTousLesJoueursSelectionnables(equipeNat);

					foreach (Joueur joueur in repartitionParEquipeNat[i].Liste)
					{
						if (joueur.EtatCivil.Age > 31 && joueur.EtatCivil.EquipeNationaleChoisie > 0)
						{
							double moy = joueur.Aptitudes.Moyenne;
							int age = joueur.EtatCivil.Age;

							// The formula matches the club pass but uses 36 instead of 42. For
							// example, average 13 at age 33 gives k1 = 16.
							int k1 = Convert.ToInt32(moy) + (36 - age);
							int s1 = 7;

							if (k1 > 1)
							{
								s1 = random.Next(0, k1);
							}

							// Every player reaching this test is over 31, so age >= 28 always
							// holds and only the second draw filters.
							if (s1 < 7 || k1 <= 1 || age >= 28)
							{
								int s2 = 7;

								if (k1 > 1)
								{
									s2 = random.Next(0, k1);
								}

								// For these ages the one-in-three chance always applies, and
								// players aged 35 or more always pass.
								if (s2 < 10 || k1 <= 1 || (age > 30 && random.Next(0, 3) == 0) || age >= 35)
								{
									// Players 35 or older qualify, and players aged 32 to 34 need
									// an average below 12.
									if(age < 30 && moy < 13 || age > 30 && age < 35 && moy < 12 || age >= 35)
									{
										// This counts selectable compatriots with a higher
										// EtatCivil.Moyenne. With fewer than 30 of them the player
										// is kept. For example, 12 better players means no
										// retirement.
										int nb_joueursCenter = joueusEqNatSelectionnables.Where(u => u.EtatCivil.Moyenne > joueur.EtatCivil.Moyenne).Count();

										if (nb_joueursCenter < 30)
										{
											continue;
										}

										// Only the national team the human manages receives
										// message 5020.
										if (Partie_Memoire.EquipeNationaleId > 0 && joueur.EtatCivil.EquipeNationaleChoisie == Partie_Memoire.EquipeNationaleId)
										{
											string textSexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

											var expMailsCollectifsJoueur = joueur.EtatCivil.NomComplet; ;
											var objetMailsCollectifsJoueur = Localisation.GetStringFromResources("MESSAGE_SUJET_5020" + textSexe).Replace("#j1", joueur.EtatCivil.NomComplet);
											Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expMailsCollectifsJoueur, objetMailsCollectifsJoueur, 5020, 0, joueur.EtatCivil.IdJoueur);
										}
										
										// The flag is set in memory and then persisted. The player
										// is removed from the squad only if currently selected.
										joueur.EtatCivil.RetraiteInternationale = 1;
										Joueurs_DAO.MettreLeJoueurALaRetraiteInternationale(joueur);

										if(equipeNat != null && equipeNat.ListeJoueurs.Contains(joueur.EtatCivil.IdJoueur))
										{
											EquipesNationales_SVC.RetirerUnJoueurDeLaSelection(joueur.EtatCivil.IdJoueur, equipeNat);
										}
									}
								}
							}
						}
					}
				}

				sw.Stop();
				Console.WriteLine("Temps pour la retraite internationale : " + sw.Elapsed.TotalMilliseconds + "ms");
			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}

		/// <summary>
		/// Met préalablement les coachs plus agés en retraite.
		/// </summary>
		public static void MettreVieuxCoachsALaRetraite()
		{
			try
			{
				Stopwatch sw = new Stopwatch();
				sw.Start();

				// Coaches not yet retired and aged 80 or more are candidates, taken as a snapshot.
				List<Coach> listeCoach = Coachs_Memoire.ListeCoachs.Where(u => u.Retraite == 0 && u.Age >=80).ToList();

				foreach (Coach coach in listeCoach)
				{
                    // The successor's contracts below use these copies, which are taken before
                    // LibererCoach runs.
                    int idEquipeClub = coach.EquipeId;
                    int idEquipeNat = coach.EquipeNationaleId;


                    // The coach is released from the club and the national team separately,
                    // whichever ids are set.
                    if (coach.EquipeId > 0)
                        Contrats_SVC.LibererCoach(coach, coach.EquipeId);

                    if (coach.EquipeNationaleId > 0)
                        Contrats_SVC.LibererCoach(coach, coach.EquipeNationaleId);

                    // Only the human's coach is replaced.
                    if (coach.IdCoach == Partie_Memoire.Coach_id)
                    {
						//On remplace le coach humain existant par son fils
						Random random = Partie_Memoire.random;

						// The birth year is 30 to 39 years before the current year. The day is
						// capped at 28, so the date is valid in every month. For example, in a
						// 2030 season a draw of 34 gives birth year 1996.
						DateTime dateNaissance = new DateTime(Partie_Memoire.DateActuelle.Year - random.Next(30, 40), random.Next(1, 13), random.Next(1, 29));
						string prenomFils = coach.Prenom + " Junior";
						TimeSpan timeSpan = Partie_Memoire.DateActuelle - dateNaissance;

						// The successor is built from the old coach, keeps the surname, adds
						// Junior to the first name and inherits both team ids.
						Coach nouveauCoach = new Coach(coach, coach.Nom, prenomFils
							, dateNaissance
									, Utils.CalculAge(dateNaissance.Day, dateNaissance.Month, dateNaissance.Year, Partie_Memoire.DateActuelle)
									, idEquipeClub
									, idEquipeNat
									);


						// The club contract runs two years from today at 2000. It is persisted and
						// then attached to the successor.
						if (idEquipeClub > 0)
						{
							//Contrat
							ContratCoach contratClub = new ContratCoachClub(nouveauCoach.IdCoach, idEquipeClub, Partie_Memoire.DateActuelle, Partie_Memoire.DateActuelle.AddYears(2), 2000, 0, Partie_Memoire.DateActuelle,
								0, 0, 0);
							Contrats_SVC.PersistContratCoach(contratClub);
							nouveauCoach.SetContrat(contratClub);
						}

						// If both ids are set, the successor gets both contracts.
						if (idEquipeNat > 0)
						{
							//Contrat
							ContratCoach contratClub = new ContratCoachInternational(nouveauCoach.IdCoach, idEquipeNat, Partie_Memoire.DateActuelle, Partie_Memoire.DateActuelle.AddYears(2), 2000, 0, Partie_Memoire.DateActuelle,
								0);
							Contrats_SVC.PersistContratCoach(contratClub);
							nouveauCoach.SetContrat(contratClub);
						}


						Coachs_SVC.AjouterCoach(nouveauCoach);
						if (idEquipeClub > 0)
						{
							Coachs_SVC.AjouterCoachDansEquipe(coach.EquipeId, nouveauCoach);
						}
						if(idEquipeNat > 0)
						{
							Coachs_SVC.AjouterCoachDansEquipe(coach.EquipeNationaleId, nouveauCoach);
						}

						string textSexe = Design_SVC.RechercherStringSexe(coach.Sexe);

						var expMailsCollectifsJoueur = coach.NomComplet;
						// #c1 becomes the old coach's full name, and both coach ids travel with
						// message 5021.
						var objetMailsCollectifsJoueur = Localisation.GetStringFromResources("MESSAGE_SUJET_5021" + textSexe).Replace("#c1", coach.NomComplet);
						Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, expMailsCollectifsJoueur, objetMailsCollectifsJoueur, 5021, 0, coach.IdCoach, nouveauCoach.IdCoach);
                    }

					// Every listed coach is flagged and persisted as retired, whether or not the
					// human managed them.
					coach.Retraite = 1;
					Coach_DAO.PasserUnCoachALaRetraite(coach);

				}

				sw.Stop();
				Console.WriteLine("Temps pour les retraites des coachs : " + sw.Elapsed.TotalMilliseconds + "ms");
			}
			catch (Exception exc)
			{
				Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
			}
		}
	}
}
