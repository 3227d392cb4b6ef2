/*
 * Prepares a chosen game database and the human coach for a new season through static methods that
 * run SQL, built from table and column constants, on the connection Connexion_Bdd hands back.
 * ValiderLaCreationDeLaPartie selects the save, prunes rows pointing at missing teams and fills in
 * coach contracts. creerPartieCorrectionBDD resets player state, recomputes player values and adds
 * missing club contracts. ValiderLeChoixDeLEquipe creates the coach, frees the chosen club or
 * national team and sets playable championships. routineThreadGenerationFinDePartie adds the
 * opening calendar event and reads the national team id that ValiderLeChoixDeLEquipe stored in
 * Partie_Memoire.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using System.Data.SQLite;
using System.Collections.Generic;
using System.ComponentModel;

using LibLOCA;
using LibBDD;
using LibDAO;
using LibDAO.Joueurs;
using LibDAO.Contrats;
using LibDAO.Coachs;
using LibDAO.Competitions;
using LibDAO.Equipes.Clubs;
using LibDAO.Parties;

using LibCONSTANTES;

using LibMETIER;
using LibMETIER.Humains;
using LibMETIER.Coachs;
using LibMETIER.Joueurs;
using LibMETIER.Contrats;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;

using Helper = LibTRANSVERSE.Helper;

using LibSVC.Contrats;
using LibSVC.Humains;
using LibSVC.Equipes;
using LibSVC.Equipes.Staffs;
using LibSVC.Coachs;
using LibSVC.Geographie;
using LibSVC.Competitions;
using LibSVC.Competitions.Nationales;
using LibSVC.Entrainements;
using LibSVC.Tutoriels;
using LibSVC.Competitions.Regles;
using LibSVC.Competitions.Clubs;
namespace LibSVC.Partie
{
	/// <summary>
	/// Stateless holder of static new-game routines; the database methods share the connection and
	/// transaction that Connexion_Bdd hands back rather than any field of this class.
	/// </summary>
	public class NouvellePartie_SVC
	{
        /// <summary>
        /// Prefix placed before the method name in every Helper.Monitoring.Exception message of
        /// this class, giving text that starts with 'NouvellePartie_SVC &gt; ' followed by what
        /// GetCurrentMethod returns.
        /// </summary>
        private const string Nom_Classe = "NouvellePartie_SVC";

		#region Methodes Qui Manipulent Des Objets

        /// <summary>
        /// gerer les blessures en debut de partie
        /// </summary>
        /// <param name="connev"></param>
        private static void GererLesBlessuresEnDebutDePartie(SQLiteConnection connev)
        {
            // Called from creerPartieCorrectionBDD with that method's connection, between its
            // CommencerTransaction and CommiterTransaction calls; a failure is logged here and the
            // caller goes on to the value recomputation.
            try
            {
                DateTime _dateActuelleDebutPartie = new DateTime(LibDAO.Parties.NouvellePartie_DAO.RechercherDateDebutPartie(), 7, 1);

                //on enleve toutes les blessures
                using(SQLiteCommand sqlCommand = new SQLiteCommand("UPDATE " + DynamicTables.J_DYN_JOUEUR + " SET " + Champs.DYN_joueur.BLESSE + "=" + Ctes.BLESSE_NON + "" +
                                                                   " WHERE " + Champs.DYN_joueur.BLESSE + " is NULL", connev))
                {
                    // Only rows whose BLESSE column is NULL are set to BLESSE_NON; a player
                    // already holding any other value keeps it, so a second run finds nothing to
                    // change.
                    sqlCommand.ExecuteNonQuery();
                }
           
            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, Nom_Classe + " > " + Helper.MethodInfoHelper.GetCurrentMethod("GererLesBlessuresEnDebutDePartie"));
            }
        }

		public static void ValiderLeChoixDeLEquipe (BackgroundWorker worker, string nom_coach, string prenom_coach, int jour_naissance, int mois_naissance, int annee_naissance,
		                                                                byte sexe_coach, int id_equipe_choisie, int id_equipe_nationale_choisie, int AnneeDebut, int nationalite_coach, List<Tuple<int, byte>> _ListeCheckbox,
		                                                                byte type_coiffure, byte couleur_cheveux, byte type_barbe, byte couleur_peau)
		{
			// Steps run in a fixed order: the start year is written, the next coach id is
			// reserved, any coach on the chosen club or national team is released, the new coach
			// and contracts are created, championship flags are set, and the league-wide setup
			// runs before the commit. An exception outside the championship loop goes to the outer
			// catch and none of the later steps run.
			try
			{
				// Item1 is the SQLiteConnection every command here runs on; Item2 decides, at the
				// end, whether the shared connection is reset.
				DatabaseInfos _databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                int _dateActuelleDebutPartie = AnneeDebut;

                // Writes the chosen start year over every row of the date table; the contract and
                // age dates below use that chosen year too.
                using (SQLiteCommand sqlCommand = new SQLiteCommand("UPDATE " + DynamicTables.J_DYN_DATE + " SET  " + Champs.DYN_date.DATE_ANNEE + "=" + AnneeDebut + " ", _databaseInfos.Item1))
                {
                    sqlCommand.ExecuteNonQuery();
                }

                int _id_coach = 0;
                using (SQLiteCommand sqlCommand = new SQLiteCommand("SELECT " + Champs.DYN_coach.ID_COACH + " FROM " + DynamicTables.J_DYN_COACH + " ORDER BY " + Champs.DYN_coach.ID_COACH + " DESC LIMIT 1", _databaseInfos.Item1))
                {
                    // The new id is one above the highest existing coach id: with ids up to 412
                    // the coach gets 413. On an empty coach table ExecuteScalar returns null,
                    // Convert.ToInt32 turns that into 0, and the coach gets id 1.
                    _id_coach = Convert.ToInt32(sqlCommand.ExecuteScalar()) + 1;
                }

                // Progress is reported only when a worker is supplied, climbing by tens from 10 to
                // 90; BackgroundWorker.ReportProgress throws when WorkerReportsProgress is off,
                // which would land in the outer catch.
                if (worker != null) worker.ReportProgress(10);

                //SUR LA BONNE EQUIPE...
                if (id_equipe_choisie > 0)
                {
                    int id_coach_remplace = 0;
                    using (SQLiteCommand sqlCommand = new SQLiteCommand("SELECT " + Champs.DYN_coach.ID_COACH + " FROM " + DynamicTables.J_DYN_COACH + " WHERE " + Champs.DYN_coach.EQUIPE_ID + "=" + id_equipe_choisie + "", _databaseInfos.Item1))
                    {
                        // ExecuteScalar returns the first column of the first row, so if several
                        // coaches carry this team id only one is released; when none does, null
                        // converts to 0 and the release block is skipped.
                        id_coach_remplace = Convert.ToInt32(sqlCommand.ExecuteScalar());
                    }

                    if (id_coach_remplace > 0)
                    {
                        // The club branch passes 0 as the second argument and the national branch
                        // below passes 1; a null result means no running contract was found and
                        // only the team column is cleared.
                        ContratCoach _contrat_actuel_coach = LibDAO.Contrats.Contrats_DAO.RechercherContratCoachEnCours(id_coach_remplace, 0);

                        if (_contrat_actuel_coach != null)
                        {
                            // The running contract is closed on July 1 of the chosen start year,
                            // the same date the new coach's contract begins, with Accepte set to 4
                            // before it is persisted. With AnneeDebut 2021 the old contract ends
                            // 2021-07-01.
                            _contrat_actuel_coach.Accepte = 4;
                            _contrat_actuel_coach.Fin_annee = Convert.ToInt16(_dateActuelleDebutPartie);
                            _contrat_actuel_coach.Fin_mois = 7;
                            _contrat_actuel_coach.Fin_jour = 1;
                            Contrats_SVC.PersistContratCoach(_contrat_actuel_coach);
                            _contrat_actuel_coach = null;
                        }
                        // Clearing EQUIPE_ID keeps the displaced coach's row but unlinks it from
                        // the club, so no coach row points at the chosen club until the new coach
                        // is inserted.
                        using (SQLiteCommand sqlCommand = new SQLiteCommand("UPDATE " + DynamicTables.J_DYN_COACH + " SET " + Champs.DYN_coach.EQUIPE_ID + "=0 WHERE " + Champs.DYN_coach.ID_COACH + "=" + id_coach_remplace + "", _databaseInfos.Item1))
                        {
                            sqlCommand.ExecuteNonQuery();
                        }

                    }
                }

                if (worker != null) worker.ReportProgress(20);

                //SUR LA BONNE EQUIPE NATIONALE...
                if (id_equipe_nationale_choisie > 0)
                {
                    // Same release sequence as the club branch, matched on EQUIPE_NATIONALE_ID and
                    // clearing only that column, so a displaced coach who also leads a club keeps
                    // the club link.
                    int id_coach_remplace = 0;
                    using (SQLiteCommand sqlCommand = new SQLiteCommand("SELECT " + Champs.DYN_coach.ID_COACH + " FROM " + DynamicTables.J_DYN_COACH + " WHERE " + Champs.DYN_coach.EQUIPE_NATIONALE_ID + "=" + id_equipe_nationale_choisie + "", _databaseInfos.Item1))
                    {
                        id_coach_remplace = Convert.ToInt32(sqlCommand.ExecuteScalar());
                    }

                    if (id_coach_remplace > 0)
                    {
                        ContratCoach _contrat_actuel_coach = LibDAO.Contrats.Contrats_DAO.RechercherContratCoachEnCours(id_coach_remplace, 1);
                        if (_contrat_actuel_coach != null)
                        {
                            _contrat_actuel_coach.Accepte = 4;
                            _contrat_actuel_coach.Fin_annee = Convert.ToInt16(_dateActuelleDebutPartie);
                            _contrat_actuel_coach.Fin_mois = 7;
                            _contrat_actuel_coach.Fin_jour = 1;
                            Contrats_SVC.PersistContratCoach(_contrat_actuel_coach);
                            _contrat_actuel_coach = null;
                        }
                        using (SQLiteCommand sqlCommand = new SQLiteCommand("UPDATE " + DynamicTables.J_DYN_COACH + " SET " + Champs.DYN_coach.EQUIPE_NATIONALE_ID + "=0 WHERE " + Champs.DYN_coach.ID_COACH + "=" + id_coach_remplace + "", _databaseInfos.Item1))
                        {
                            sqlCommand.ExecuteNonQuery();
                        }
                    }
                }

                if (worker != null) worker.ReportProgress(30);

                //CREER LE COACH
                Coach _coach = new Coach
                {
                    IdCoach = _id_coach,
                    Prenom = prenom_coach,
                    Nom = nom_coach,
                    JourNaissance = (byte)jour_naissance,
                    MoisNaissance = (byte)mois_naissance,
                    AnneeNaissance = (Int16)annee_naissance,
                    Attribut_controle_user = Ctes_Coach.ATTRIBUT_USER_CONTROLE_OUI,
                    Sexe = sexe_coach,
                    EquipeId = id_equipe_choisie,
                    EquipeNationaleId = id_equipe_nationale_choisie,
                    NationaliteId = nationalite_coach,
                    TypeBarbe = type_barbe,
                    TypeCoiffure = type_coiffure,
                    CouleurCheveux = couleur_cheveux,
                    CouleurDePeau = couleur_peau
                };
                // The profile is saved from the in-memory Coach before CalculAge runs and before
                // AjouterUnCoach inserts its row.
                Profils_Coachs_SVC.SaveProfile(_coach);


                //on met la date de debut de partie en juillet qd meme pour avoir le coach au bon age
                DateTime _dateCoach = new DateTime(_dateActuelleDebutPartie, 7, 1);

                // The game clock in Partie_Memoire is set to this July 1 date before CalculAge, so
                // the age and any later reader of DateActuelle use the same date.
                LibMEMOIRE.Partie.Partie_Memoire.DateActuelle = _dateCoach;
                _coach.CalculAge(_dateCoach);

				// The row is inserted only after both possible previous coaches were detached, and
				// before any contract is persisted for this id.
				Coach_DAO.AjouterUnCoach(_coach);


                if (worker != null) worker.ReportProgress(40);


                //SI CLUB CHOISI
                if (id_equipe_choisie > 0)
                {
                    //CREER LE CONTRAT DU COACH
                    ContratCoach _contrat = new ContratCoachClub(_id_coach, id_equipe_choisie, _dateCoach, _dateCoach.AddYears(2), 2000, 0, _dateCoach, 0, 0, 0);

                    // The club contract runs two years from July 1 of the start year: AnneeDebut
                    // 2020 gives 2020-07-01 to 2022-07-01, with 2000 as the fifth constructor
                    // argument and the start date repeated as the seventh. When both a club and a
                    // national team are chosen, the coach gets both contracts.
                    Contrats_SVC.PersistContratCoach(_contrat);


                    //AJOUTER ENTRAINEMENT EQUIPE SI NECESSAIRE
                    Entrainement_SVC.AjouterEntrainementEquipe(id_equipe_choisie);
                }


                //SI EQUIPE NATIONALE CHOISIE
                if (id_equipe_nationale_choisie > 0)
                {
                    //CREER LE CONTRAT DU COACH
                    ContratCoach _contrat = new ContratCoachInternational(_id_coach, id_equipe_nationale_choisie, _dateCoach, _dateCoach.AddYears(2), 2000, 0, _dateCoach, 0);

                    // Mirrors the club contract with the same dates and 2000 value, built through
                    // ContratCoachInternational with its shorter argument list;
                    // AjouterEntrainementEquipe then receives the national team id.
                    Contrats_SVC.PersistContratCoach(_contrat);


                    //AJOUTER ENTRAINEMENT EQUIPE SI NECESSAIRE
                    Entrainement_SVC.AjouterEntrainementEquipe(id_equipe_nationale_choisie);

                }


                if (worker != null) worker.ReportProgress(50);

                


                //CHAMPIONNATS JOUABLES COCHEES
                SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();
                // The transaction opened just above stays open past this loop: cohesion,
                // recruitment periods and yearly salaries all run inside it until
                // CommiterTransaction. This inner catch only covers the checkbox loop, so one
                // failing UPDATE is logged, the remaining checkboxes are skipped, and the rest of
                // the setup continues.
                try
                {
					for (int j=0; j<_ListeCheckbox.Count; j++)
					{
						// Item1 is a championship id and Item2 is written verbatim into both JOUE
						// columns: the entry (5, 1) sets JOUE to 1 on every team whose
						// CHAMPIONNAT_ID is 5 and on championship 5 itself. Championships absent
						// from the list keep their flags; an empty list changes nothing, and a
						// null list throws into the inner catch.
						byte _joue_valeur = _ListeCheckbox[j].Item2;
						using (SQLiteCommand sqlCommand = new SQLiteCommand("UPDATE " + DynamicTables.J_DYN_EQUIPE + " SET " + Champs.DYN_equipe.JOUE + "=" + _joue_valeur + " WHERE " +
                                                                            Champs.DYN_equipe.CHAMPIONNAT_ID +
						                                                    "=" + _ListeCheckbox[j].Item1 + "", _databaseInfos.Item1))
						{
							sqlCommand.ExecuteNonQuery();
						}

						//COMPETITIONS AUSSI
                        using (SQLiteCommand sqlCommand = new SQLiteCommand("UPDATE " + DynamicTables.J_DYN_CHAMPIONNAT + " SET " + Champs.DYN_championnat.JOUE + "=" + _joue_valeur + " WHERE " +
                                                                            Champs.DYN_championnat.ID + "=" + _ListeCheckbox[j].Item1 + "", _databaseInfos.Item1))
						{
							sqlCommand.ExecuteNonQuery();
						}
					}
				}
                catch(Exception e)
                {
                    Helper.Monitoring.Exception(e, Nom_Classe + " > " + Helper.MethodInfoHelper.GetCurrentMethod("ValiderLeChoixDeLEquipe"));
                }
                

                if (worker != null) worker.ReportProgress(60);


                //ON IMPACTE L'EQUIPE SUR GAGNE-PETIT
                using (SQLiteCommand sqlCommand = new SQLiteCommand("UPDATE " + DynamicTables.J_DYN_COACH + " SET " + Champs.DYN_coach.EQUIPE_ID + "=" + id_equipe_choisie + ", " + Champs.DYN_coach.EQUIPE_NATIONALE_ID + "=" + id_equipe_nationale_choisie + " " +
                                                                    "WHERE " + Champs.DYN_coach.ATTRIBUT_CONTROLE_USER + "=" + Ctes_Coach.ATTRIBUT_USER_CONTROLE_OUI + "", _databaseInfos.Item1))
                {
                    // The WHERE clause matches every coach flagged as user-controlled, not only
                    // the one just inserted, so each such coach receives these club and national
                    // ids; a chosen id of 0 leaves that link at 0.
                    sqlCommand.ExecuteNonQuery();
                }

                //AJOUTER TOUTES LES LANGUES COMPTABILISEES EN LANGUES DE DEPART DU COACH
                Langues_SVC.AjouterLesLanguesDuCoachCreationPartie(_coach);

                // These ids stay in Partie_Memoire after this call;
                // routineThreadGenerationFinDePartie reads EquipeNationaleId to decide whether to
                // unlock a country's player notes.
                LibMEMOIRE.Partie.Partie_Memoire.Equipe_id = id_equipe_choisie;
                LibMEMOIRE.Partie.Partie_Memoire.EquipeNationaleId = id_equipe_nationale_choisie;


                if (id_equipe_choisie > 0)
                {
                    // Only a club choice triggers this update; a coach taking only a national team
                    // skips it.
                    Coachs_SVC.updateAffichageNotesSignatureCoach(_coach);
                }

                if (worker != null) worker.ReportProgress(70);


                //DONNER LA COHESION A TOUTES LES EQUIPES
                Cohesion_SVC.InitialiserCohesionDeToutesLesEquipes();
				
				//GENERER LES PERIODES DE RECRUTEMENT SI NECESSAIRE
				PeriodesRecrutement_SVC.GenererLesPeriodesDeRecrutementTheoriquesManquantes();

                if (worker != null) worker.ReportProgress(80);

                //MODIFIER LES SALAIRES DES CLUBS DE NIVEAU MOYEN
                CompetitionNiveauMoyen_SVC.GenererLesSalairesAnnuels();

                // Ends the transaction begun before the checkbox loop; the start year, coach
                // release, coach insert and contracts were written before it began.
                Connexion_Bdd.CommiterTransaction(transaction);

                if (worker != null) worker.ReportProgress(90);

                
                //fermer la bdd si besoin
                if (_databaseInfos.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();

			}
			catch (Exception ex)
			{
				// Logs under this method's name; nothing is returned, so the caller sees a failure
				// only through monitoring and a progress value that stops below 90.
				Helper.Monitoring.Exception(ex, Nom_Classe + " > " + Helper.MethodInfoHelper.GetCurrentMethod("ValiderLeChoixDeLEquipe"));
			}
		}


		public static void DeterminerLesCompetitionsJouables(int id_equipe_choisie, List<CompetitionClub> _competitionsATraiter, List<CompetitionClub> _toutesLesCompetitions)
		{
			// Sets TypeDeSimulation in place on each competition of _competitionsATraiter and
			// returns nothing; _toutesLesCompetitions is only searched by Id to read origin
			// competitions. If the two lists share objects, a competition updated earlier changes
			// the type later competitions read, so list order matters.
			try
			{
                DatabaseInfos _databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                for (int i = 0; i < _competitionsATraiter.Count; i++)
                {
                    // Only competitions flagged CetteCompetitionPeutElleEtreJouable go through the
                    // origin check; the rest keep their type unless the bracket lookup below
                    // forces live simulation.
                    if (_competitionsATraiter[i].CetteCompetitionPeutElleEtreJouable)
                    {
                        bool _found_simul = false;
                        // Phases are scanned in order until an origin outside CPU simulation is
                        // found. Each phase with qualified teams overwrites the type: CPU when no
                        // origin qualified, live as soon as one did, and the scan then stops.
                        // Example: phase 0 with no qualified teams is skipped; phase 1 with teams
                        // from a CPU competition and a live one ends with
                        // TYPE_SIMUL_FULL_EN_DIRECT.
                        for (int phase = 0; phase < _competitionsATraiter[i].Regles.ListePhases.Count && _found_simul == false; phase++)
                        {
                            if (_competitionsATraiter[i].Regles.ListePhases[phase].ListeEquipesQualifiees.Count > 0)
                            {
                                byte newTypeSimul = Ctes.TYPE_SIMUL_FULL_EN_DIRECT;

                                for (int j = 0; j < _competitionsATraiter[i].Regles.ListePhases[phase].ListeEquipesQualifiees.Count && _found_simul == false; j++)
                                {
                                    // An IdCompetitionOrigine of 0 or less, or an id missing from
                                    // _toutesLesCompetitions, counts for nothing; a CPU origin
                                    // does not stop the inner loop, which keeps checking the other
                                    // teams.
                                    if (_competitionsATraiter[i].Regles.ListePhases[phase].ListeEquipesQualifiees[j].IdCompetitionOrigine > 0)
                                    {
                                        CompetitionClub _competitionOrigine = _toutesLesCompetitions.Where(u => u.Id == _competitionsATraiter[i].Regles.ListePhases[phase].ListeEquipesQualifiees[j].IdCompetitionOrigine).FirstOrDefault();

                                        if (_competitionOrigine != null)
                                        {
                                            newTypeSimul = _competitionOrigine.TypeDeSimulation;
                                            _found_simul = (_competitionOrigine.TypeDeSimulation != Ctes.TYPE_SIMUL_CPU);
                                        }
                                    }
                                }

                                // The outcome rests on _found_simul alone, so a phase whose
                                // qualified teams have no usable origin makes the competition CPU.
                                newTypeSimul = (_found_simul) ? Ctes.TYPE_SIMUL_FULL_EN_DIRECT : Ctes.TYPE_SIMUL_CPU;
                                _competitionsATraiter[i].TypeDeSimulation = newTypeSimul;
                            }
                        }
                    }

                    // Runs for every competition with at least one phase, playable or not, and can
                    // only raise the type to live, never lower it.
                    if (id_equipe_choisie > 0 && _competitionsATraiter[i].Regles.ListePhases.Count > 0)
                    {
                        //on regarde si l'equipe choisie est en provenance d'une stat d'acces anterieur
                        string listIds = "";
                        // Builds a comma list of this competition's phase ids for the SQL IN
                        // clause: phases 12, 13 and 14 give '12,13,14'.
                        for (int a = 0; a < _competitionsATraiter[i].Regles.ListePhases.Count; a++)
                        {
                            if (a > 0) listIds += ",";
                            listIds += _competitionsATraiter[i].Regles.ListePhases[a].Id;
                        }

                        bool hasEquipe = false;
                        using (SQLiteCommand cmdvd = new SQLiteCommand("SELECT COUNT(*) FROM " + StaticTables.STA_COMPETITION_PHASE_BRACKETS + " WHERE " + StaticChamps.STA_competition_phase_brackets.TYPE_PROVENANCE_EQUIPE + "=" + (int)ProvenanceEquipeEnum.PHASE_QUALIFICATION_ANTERIORITE +
                            " AND " + StaticChamps.STA_competition_phase_brackets.ID_PHASE + " IN (" + listIds + ") AND " + StaticChamps.STA_competition_phase_brackets.ID_COMPETITION_EQUIPE_QUALIFIEE + "=" + id_equipe_choisie
                            , _databaseInfos.Item1))
                        {
                            // Any bracket row in those phases that brings in the chosen id through
                            // PHASE_QUALIFICATION_ANTERIORITE makes the count positive and forces
                            // live simulation, overriding a CPU result from above.
                            hasEquipe = Convert.ToInt32(cmdvd.ExecuteScalar()) > 0;
                        }
                        if (hasEquipe) _competitionsATraiter[i].TypeDeSimulation = Ctes.TYPE_SIMUL_FULL_EN_DIRECT;
                    }
                }


                //fermer la bdd si besoin
                if (_databaseInfos.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
			}
			catch (Exception ex)
			{
				Helper.Monitoring.Exception(ex, Nom_Classe + " > " + Helper.MethodInfoHelper.GetCurrentMethod("DeterminerLesCompetitionsJouables"));
			}
		}








		public static byte ValiderLaCreationDeLaPartie(int sexe, string nom_partie, byte type_bdd, bool tutorielsActivated, BackgroundWorker worker, double minPercentage, double maxPercentage)
		{
            // Result code: 0 when every step finished, 3 when an exception escaped; no other value
            // is assigned.
            byte newGameResult = 0;

            try
            {
                // The save name is stored in Partie_Memoire and handed to Connexion_Bdd before any
                // connection is fetched; an exception in these two calls reaches the outer catch,
                // which sets 3 without logging.
                LibMEMOIRE.Partie.Partie_Memoire.info_db = nom_partie;
                Connexion_Bdd.MettreString(LibMEMOIRE.Partie.Partie_Memoire.info_db);




                //MODIFICATION BASE DE DONNEES
                try
                {
                    DatabaseInfos _databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();
                    // The start year read here dates the tutorials and starts the regenerated
                    // coach contracts on July 1.
                    int _dateActuelleDebutPartie = LibDAO.Parties.NouvellePartie_DAO.RechercherDateDebutPartie();
                    SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();

                    // With tutorials on, all receive the start year as their date; otherwise all
                    // are disabled.
                    if (tutorielsActivated) Tutoriels_SVC.SetDateTousLesTutoriels(_dateActuelleDebutPartie);
                    else Tutoriels_SVC.DesactiverTousLesTutoriels();

                    // Both offer-ignoring flags start false in a new game.
                    LibMEMOIRE.Partie.Partie_Memoire.IgnorerOffresClubs = false;
                    LibMEMOIRE.Partie.Partie_Memoire.IgnorerOffresInternationales = false;

                    ParametresPartie_SVC.MettreAJourTousLesParametres();

                    // Each step value from 10 to 100 goes through ConvertPercentageForLoading with
                    // the caller's minPercentage and maxPercentage, and only the converted int is
                    // reported.
                    if (worker != null) worker.ReportProgress(Helper.Utils.ConvertPercentageForLoading(10, minPercentage, maxPercentage));


                    //si allegee, on supprime certaines donnees
                    if (type_bdd == 1)
                    {
                        // A type_bdd of 1 selects the lightened database; any other value keeps
                        // all data.
                        LibDAO.Parties.NouvellePartie_DAO.AllegerLaBaseDeDonnees();
                    }

                    // The next four DAO cleanups run before the pruning below, so orphaned youth
                    // teams, coach contracts, team halls and championship rules are gone when the
                    // later NOT IN queries compare against the team table.
                    if (worker != null) worker.ReportProgress(Helper.Utils.ConvertPercentageForLoading(30, minPercentage, maxPercentage));

                    /////SUPPRESSION DONNEES RECENTES (ex: plus d'equipe espoir avec le meme noms)
                    //EQUIPES ESPOIRS DONT LES PROS SONT INEXISTANTES
                    LibDAO.Equipes.Clubs.EquipeClub_DAO.SupprimerLesEquipesEspoirsDontLEquipeProEstInexistante();

                    //CONTRATS COACHS
                    LibDAO.Contrats.Contrats_DAO.SupprimerLesContratsDontLEquipeNExistePas();

                    //SALLES EQUIPES
                    LibDAO.Equipes.Clubs.Salle_DAO.SupprimerLesSallesDEquipesInexistantes();

                    //REGLES CHAMPIONNAT ANTERIEUR
                    LibDAO.Competitions.Championnats_DAO.SupprimerLesReglesDontLeChampionnatNExistePas();

                    if (worker != null) worker.ReportProgress(Helper.Utils.ConvertPercentageForLoading(50, minPercentage, maxPercentage));


                    //ON SUPPRIME TOUTES LES EQUIPES VIRTUELLES
                    using (SQLiteCommand sqlCommand = new SQLiteCommand("DELETE FROM " + DynamicTables.J_DYN_CONTRAT + " WHERE " + Champs.DYN_contrat.ID_EQUIPE + " IN (SELECT " +
                                Champs.DYN_equipe.ID_EQUIPE + " FROM " + DynamicTables.J_DYN_EQUIPE + " WHERE " + Champs.DYN_equipe.TYPE_RECRUTEMENT + " = " + Ctes.TYPE_RECRUTEMENT_EQUIPE_VIRTUELLE + ")", _databaseInfos.Item1))
                    {
                        // Removes player contracts attached to any team whose TYPE_RECRUTEMENT is
                        // the virtual type; the team rows themselves are not deleted by this
                        // statement.
                        sqlCommand.ExecuteNonQuery();
                    }
                    using (SQLiteCommand sqlCommand = new SQLiteCommand("DELETE FROM " + DynamicTables.J_DYN_EQUIPE + " WHERE " + Champs.DYN_equipe.EQUIPE_ASSOCIEE + " > 0 AND " + Champs.DYN_equipe.EQUIPE_ASSOCIEE + " NOT IN (SELECT " + Champs.DYN_equipe.ID_EQUIPE + " FROM " + DynamicTables.J_DYN_EQUIPE + ")", _databaseInfos.Item1))
                    {
                        // Deletes teams whose EQUIPE_ASSOCIEE names a team id no longer present;
                        // rows with EQUIPE_ASSOCIEE of 0 or less are kept.
                        sqlCommand.ExecuteNonQuery();
                    }
                    if (worker != null) worker.ReportProgress(Helper.Utils.ConvertPercentageForLoading(60, minPercentage, maxPercentage));

                    //ON MET TOUS LES HUMAINS DE CES EQUIPES VIRTUELLES EN LIBRE
                    using (SQLiteCommand sqlCommand = new SQLiteCommand("SELECT " + Champs.DYN_joueur.JOUEUR_ID + " FROM " + DynamicTables.J_DYN_JOUEUR + " WHERE " +
                                                                        Champs.DYN_joueur.TEAM_ID + " > 0 AND " + Champs.DYN_joueur.TEAM_ID +
                                                                        " NOT IN (SELECT " + Champs.DYN_equipe.ID_EQUIPE + " FROM " + DynamicTables.J_DYN_EQUIPE + ")", _databaseInfos.Item1))
                    {
                        // Each player pointing at a missing team gets TEAM_ID 0 and all of his
                        // contracts ACCEPTE 4, whatever their previous state; the updates run on
                        // the same connection while this reader is open.
                        using (SQLiteDataReader dr = sqlCommand.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                int _id_joueur_trouve = Convert.ToInt32(dr[Champs.DYN_joueur.JOUEUR_ID]);
                                using (SQLiteCommand eraser = new SQLiteCommand("UPDATE " + DynamicTables.J_DYN_JOUEUR + " SET " + Champs.DYN_joueur.TEAM_ID + "=0 WHERE " +
                                                                                Champs.DYN_joueur.JOUEUR_ID + "=" + _id_joueur_trouve, _databaseInfos.Item1))
                                {
                                    eraser.ExecuteNonQuery();
                                }
                                using (SQLiteCommand eraser = new SQLiteCommand("UPDATE " + DynamicTables.J_DYN_CONTRAT + " SET " + Champs.DYN_contrat.ACCEPTE + "=4 WHERE " +
                                                                                Champs.DYN_contrat.ID_JOUEUR + "=" + _id_joueur_trouve, _databaseInfos.Item1))
                                {
                                    eraser.ExecuteNonQuery();
                                }
                            }
                            dr.Close();
                        }
                    }

                    if (worker != null) worker.ReportProgress(Helper.Utils.ConvertPercentageForLoading(70, minPercentage, maxPercentage));

                    //MEME CHOSE POUR COACHS
                    using (SQLiteCommand sqlCommand = new SQLiteCommand("SELECT " + Champs.DYN_coach.ID_COACH + " FROM " + DynamicTables.J_DYN_COACH + " WHERE " +
                                                                        Champs.DYN_coach.EQUIPE_ID + " NOT IN (SELECT " + Champs.DYN_equipe.ID_EQUIPE + " FROM " + DynamicTables.J_DYN_EQUIPE + ")", _databaseInfos.Item1))
                    {
                        // The NOT IN test also matches coaches whose EQUIPE_ID is 0 unless a team
                        // with id 0 exists, and those rows are set to 0 again. The DELETE does not
                        // depend on the row: it drops every coach contract whose team is missing,
                        // so later runs find nothing more.
                        using (SQLiteDataReader dr = sqlCommand.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                int _id_coach_trouve = Convert.ToInt32(dr[Champs.DYN_coach.ID_COACH]);
                                using (SQLiteCommand eraserContrat = new SQLiteCommand("UPDATE " + DynamicTables.J_DYN_COACH + " SET " + Champs.DYN_coach.EQUIPE_ID + "=0 WHERE " +
                                    Champs.DYN_coach.ID_COACH + "=" + _id_coach_trouve + "; " +
                                    "DELETE FROM " + DynamicTables.J_DYN_CONTRAT_COACH + " WHERE " + Champs.DYN_contrat_coach.ID_EQUIPE + " NOT IN (SELECT " + Champs.DYN_equipe.ID_EQUIPE + " FROM " + DynamicTables.J_DYN_EQUIPE + ")", _databaseInfos.Item1))
                                {
                                    eraserContrat.ExecuteNonQuery();
                                }
                            }
                            dr.Close();
                        }
                    }

                    using (SQLiteCommand eraserContrat = new SQLiteCommand("UPDATE " + DynamicTables.J_DYN_CONTRAT + " SET " + Champs.DYN_contrat.ACCEPTE + "=4 WHERE " +
                                    Champs.DYN_contrat.ACCEPTE + "=0 AND " + Champs.DYN_contrat.ID_JOUEUR + " IN (SELECT " + Champs.DYN_joueur.JOUEUR_ID + " FROM " + DynamicTables.J_DYN_JOUEUR + " WHERE " + Champs.DYN_joueur.TEAM_ID + "=0)", _databaseInfos.Item1))
                    {
                        // Players now at TEAM_ID 0 have any contract still at ACCEPTE 0 moved to
                        // 4, the same value written for detached players above.
                        eraserContrat.ExecuteNonQuery();
                    }

                    // Draft picks are generated for Competition.LIGUE_NBA_ID only, after the team
                    // table has been pruned.
                    Drafts_SVC.GenererTousLesPicks(Competition.LIGUE_NBA_ID);

                    if (worker != null) worker.ReportProgress(Helper.Utils.ConvertPercentageForLoading(80, minPercentage, maxPercentage));

                    //ON REGENERE LES CONTRATS COACHS DANS LE CAS DE PARTIE AVEC HACK D'INCOMPATIBILITE ENTRE EQUIPES
                    using (SQLiteCommand sqlCommand = new SQLiteCommand("SELECT * FROM " + DynamicTables.J_DYN_COACH + " WHERE " + Champs.DYN_coach.EQUIPE_ID + ">0 AND " + Champs.DYN_coach.ID_COACH +
                                                                            " NOT IN (SELECT " + Champs.DYN_contrat_coach.ID_COACH + " FROM " + DynamicTables.J_DYN_CONTRAT_COACH +
                                                                            " WHERE " + Champs.DYN_contrat_coach.ACCEPTE + "=0 AND " + Champs.DYN_contrat_coach.TYPE_CONTRAT + "=" + Ctes_Contrat.TYPE_CONTRAT_COACH_CLUB + ")", _databaseInfos.Item1))
                    {
                        // Coaches with a club but no ACCEPTE 0 club-type contract get a new one
                        // lasting two years from July 1 of the start year: start 2019 gives
                        // 2019-07-01 to 2021-07-01. Each row has its own try, so one failing coach
                        // is logged and the loop continues.
                        using (SQLiteDataReader dr = sqlCommand.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                try
                                {
                                    DateTime _dateDeb = new DateTime(_dateActuelleDebutPartie, 7, 1);
                                    ContratCoach _contrat = new ContratCoachClub(Convert.ToInt32(dr[Champs.DYN_coach.ID_COACH]), Convert.ToInt32(dr[Champs.DYN_coach.EQUIPE_ID]), _dateDeb,
                                                    _dateDeb.AddYears(2), 2000, 0, _dateDeb, 0, 0, 0);

                                    Contrats_SVC.PersistContratCoach(_contrat);
                                }
                                catch (Exception ex)
                                {
                                    Helper.Monitoring.Exception(ex, Nom_Classe + " > " + Helper.MethodInfoHelper.GetCurrentMethod("ValiderLaCreationDeLaPartie"));
                                }
                            }
                            dr.Close();
                        }
                    }

                    if (worker != null) worker.ReportProgress(Helper.Utils.ConvertPercentageForLoading(90, minPercentage, maxPercentage));

                    //CONTRATS COACHS NATIONALS
                    using (SQLiteCommand sqlCommand = new SQLiteCommand("SELECT * FROM " + DynamicTables.J_DYN_COACH + " WHERE " + Champs.DYN_coach.EQUIPE_NATIONALE_ID + ">0 AND " + Champs.DYN_coach.ID_COACH +
                                                                            " NOT IN (SELECT " + Champs.DYN_contrat_coach.ID_COACH + " FROM " + DynamicTables.J_DYN_CONTRAT_COACH +
                                                                            " WHERE " + Champs.DYN_contrat_coach.ACCEPTE + "=0 AND " + Champs.DYN_contrat_coach.TYPE_CONTRAT + "=" + Ctes_Contrat.TYPE_CONTRAT_COACH_NATIONALE + ")", _databaseInfos.Item1))
                    {
                        // Same step for national-team coaches, checked against the national
                        // contract type and built with ContratCoachInternational.
                        using (SQLiteDataReader dr = sqlCommand.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                try
                                {
                                    DateTime _dateDeb = new DateTime(_dateActuelleDebutPartie, 7, 1);
                                    ContratCoach _contrat = new ContratCoachInternational(Convert.ToInt32(dr[Champs.DYN_coach.ID_COACH]), Convert.ToInt32(dr[Champs.DYN_coach.EQUIPE_NATIONALE_ID]), _dateDeb,
                                                    _dateDeb.AddYears(2), 2000, 0, _dateDeb, 0);

                                    Contrats_SVC.PersistContratCoach(_contrat);
                                }
                                catch (Exception ex)
                                {
                                    Helper.Monitoring.Exception(ex, Nom_Classe + " > " + Helper.MethodInfoHelper.GetCurrentMethod("ValiderLaCreationDeLaPartie"));
                                }
                            }
                            dr.Close();
                        }
                    }

                    // All changes from the tutorials to the coach contracts are committed
                    // together, and SauvegarderPartie is reached only after the commit.
                    Connexion_Bdd.CommiterTransaction(transaction);
                    
                    //on sauvegarde de suite la partie creee en cas de crash
                    Connexion_Bdd.SauvegarderPartie();

                    if (worker != null) worker.ReportProgress(Helper.Utils.ConvertPercentageForLoading(100, minPercentage, maxPercentage));
                    
                    //fermer la bdd si besoin
                    if (_databaseInfos.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
                }
                catch(Exception e)
                {
                    Helper.Monitoring.Exception(e, Nom_Classe + " > " + Helper.MethodInfoHelper.GetCurrentMethod("ValiderLaCreationDeLaPartie"));
                    // Logged and returned to the caller as 3; the commit, save and final progress
                    // report are not reached on this path.
                    newGameResult = 3;
                }
            }
            catch
            {
                newGameResult = 3;
            }

            return newGameResult;
		}


        public static List<string[]> RechercherToutesLesBasesLocales()
        {
            // Returns pairs of {display label, file name without extension}; an error stops the
            // scan and returns the entries gathered so far.
            List<string[]> _databases = new List<string[]>();
            try
            {
                // Only files ending in .pbmsave inside FOLDER_LOCAL_DATABASE are listed; a missing
                // folder makes Directory.GetFiles throw, giving an empty list.
                string[] _listDatabasesSauvees = Directory.GetFiles(Connexion_Bdd.FOLDER_LOCAL_DATABASE, "*.pbmsave");

                for (int i = 0; i < _listDatabasesSauvees.Length; i++)
                {
                    string[] _parts = _listDatabasesSauvees[i].Split('/', '.');
                    // Splitting on '/' and '.' leaves the extension last and the base name just
                    // before it: 'saves/mygame.pbmsave' gives 'mygame'.
                    string _file = _parts[_parts.Length - 2];
                    // Comparisons are case-insensitive; the default database is shown under the
                    // localized NEW_GAME_DATABASE_DEFAULT label, files matching
                    // NOM_BDD_SAVE_COMPRESSEE_SUCCESS are left out, and any other name is shown as
                    // itself.
                    if (_file.ToLowerInvariant().Equals(Connexion_Bdd.NOM_BDD_DEFAULT.ToLowerInvariant())) _databases.Add(new string[2] { Localisation.GetStringFromResources("NEW_GAME_DATABASE_DEFAULT"), _file });
                    else if(_file.Length >= Connexion_Bdd.PREFIX_HISTO.Length + 4 && _file.Substring(0, Connexion_Bdd.PREFIX_HISTO.Length).ToLowerInvariant().Equals(Connexion_Bdd.PREFIX_HISTO.ToLowerInvariant()))
                    {
                        // A historical name is the prefix, a four-digit year, then optional text
                        // after one separator character: prefix plus '2019_Euro_Cup' gives year
                        // 2019, extra text 'Euro Cup, ' and a season label with '#s' replaced by
                        // '2019/2020'. Non-digit year characters make int.Parse throw, ending the
                        // scan in the catch.
                        int _anneeHisto = int.Parse(_file.Substring(Connexion_Bdd.PREFIX_HISTO.Length, 4));
                        string _headerInfosSupps = "";
                        if (_file.Length > Connexion_Bdd.PREFIX_HISTO.Length + 4) _headerInfosSupps = _file.Substring(Connexion_Bdd.PREFIX_HISTO.Length + 5).Replace("_", " ") + ", ";
                        _databases.Add(new string[2] { Localisation.GetStringFromResources("HISTORICAL_DB_NAME") + Localisation.GetColon() + _headerInfosSupps + Localisation.GetStringFromResources("PHASE_QUALIFICATION_ANTERIORITE").Replace("#s", _anneeHisto + "/" + (_anneeHisto + 1).ToString()), _file });
                    }
                    else if (_file.ToLowerInvariant() != Connexion_Bdd.NOM_BDD_SAVE_COMPRESSEE_SUCCESS.ToLowerInvariant()) _databases.Add(new string[2] { _file, _file }); 
                }
            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, Nom_Classe + " > " + Helper.MethodInfoHelper.GetCurrentMethod("RechercherToutesLesBasesLocales"));
            }

            return _databases;
        }

        public static void routineThreadCorrectionBDD(object param, BackgroundWorker worker, double minPercentage, double maxPercentage)
        {
            // Forwards the worker and percentage bounds to creerPartieCorrectionBDD, which catches
            // its own exceptions as well.
            try
            {
                //REGENERER LES VALEURS DE JOUEURS
                creerPartieCorrectionBDD(worker, minPercentage, maxPercentage);
            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, Nom_Classe + " > " + Helper.MethodInfoHelper.GetCurrentMethod("routineThreadCorrectionBDD"));
            }
        }

        /// <summary>
        /// mettre a jour la valeur des joueurs, etc
        /// Uniquement dans cette partie pour les corrections de BDD
        /// </summary>
        public static void creerPartieCorrectionBDD(BackgroundWorker worker, double minPercentage, double maxPercentage)
        {
            // Season-start corrections run inside one transaction: team and national-team status,
            // player fatigue, form and defaults, injuries, per-player value, average and age, team
            // and championship JOUE flags, contracts, missing cursus and staff, and youth-team
            // placement, then commit and save. The NULL defaults are written before the value
            // loop, so each Joueur is built from rows with LOYAUTE and JOUEUR_VALEUR filled in.
            try
            {
                DatabaseInfos _databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();


                SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();


                //EQUIPES : enlever les vacances et se mettre en saison
                LibDAO.Equipes.Clubs.EquipeClub_DAO.MettreToutesLesEquipesEnVacances();
                // --effectifs modifiables
				LibDAO.Equipes.Nationales.EquipesNationales_DAO.PasserTousLesEffectifsModifiables(true);
                // National teams are made editable and taken out of selection before the players
                // are recomputed.
                LibDAO.Equipes.Nationales.EquipesNationales_DAO.ChangerLeStatutEnSelectionDeToutesLesEquipes(false);

                if (worker != null) worker.ReportProgress(Helper.Utils.ConvertPercentageForLoading(10, minPercentage, maxPercentage));


                //JOUEURS : remettre la fatigue et la forme a plat
                using (SQLiteCommand sqlCommand = new SQLiteCommand("UPDATE " + DynamicTables.J_DYN_JOUEUR + " SET " + Champs.DYN_joueur.FATIGUE + " =0, " + Champs.DYN_joueur.FORME + " =0", _databaseInfos.Item1))
                {
                    // FATIGUE and FORME are zeroed for every player, not only NULL ones; LOYAUTE
                    // and JOUEUR_VALEUR below are written only where NULL, with 10 and 0.
                    sqlCommand.ExecuteNonQuery();
                }
                using (SQLiteCommand sqlCommand = new SQLiteCommand("UPDATE " + DynamicTables.J_DYN_JOUEUR + " SET " + Champs.DYN_joueur.LOYAUTE + "=10 WHERE " + Champs.DYN_joueur.LOYAUTE + " IS NULL", _databaseInfos.Item1))
                {
                    sqlCommand.ExecuteNonQuery();
                }
                using (SQLiteCommand sqlCommand = new SQLiteCommand("UPDATE " + DynamicTables.J_DYN_JOUEUR + " SET " + Champs.DYN_joueur.JOUEUR_VALEUR + "=0 WHERE " + Champs.DYN_joueur.JOUEUR_VALEUR + " IS NULL", _databaseInfos.Item1))
                {
                    sqlCommand.ExecuteNonQuery();
                }
                if (worker != null) worker.ReportProgress(Helper.Utils.ConvertPercentageForLoading(30, minPercentage, maxPercentage));


                // The same connection is passed, so the injury update runs between this method's
                // transaction start and commit.
                GererLesBlessuresEnDebutDePartie(_databaseInfos.Item1);


                //MAJ VALEUR
                using (SQLiteCommand sqlCommand = new SQLiteCommand("SELECT * FROM " + DynamicTables.J_DYN_JOUEUR + " ORDER BY " + Champs.DYN_joueur.JOUEUR_NOM + " ASC", _databaseInfos.Item1))
                {
                    using (SQLiteDataReader dr = sqlCommand.ExecuteReader())
                    {
                        int NB_DE_JOUEURS = 0;
                        // Computed once before the loop and passed to every Joueur constructor,
                        // together with the open connection and IsOpenDatabaseCrypted.
                        DateTime _dateActuelleDebutPartie = new DateTime(LibDAO.Parties.NouvellePartie_DAO.RechercherDateDebutPartie(), 7, 1);

                        while (dr.Read())
                        {
                            try
                            {
                                // Each row is loaded into a Joueur, its average recomputed, then
                                // value, average and age written back by JOUEUR_ID; a failing
                                // player is logged and skipped while the loop moves on.
                                Joueur _joueur = new Joueur(dr, _databaseInfos.Item1, _dateActuelleDebutPartie, Connexion_Bdd.IsOpenDatabaseCrypted, true, true, true);

                                //si jamais la moyenne n'est pas bonne on la change
                                _joueur.CalculerMoyenneJoueur(true);

                                //sqlite ne marche plus avec le point dans les requetes
                                SQLiteParameter param = new SQLiteParameter("@moy", DbType.Double);
                                param.Value = _joueur.EtatCivil.Moyenne;

                                using (SQLiteCommand sqlCommandSousJoueur = new SQLiteCommand("UPDATE " + DynamicTables.J_DYN_JOUEUR + " SET " + Champs.DYN_joueur.JOUEUR_VALEUR + "=" + _joueur.Valeur + ", " + Champs.DYN_joueur.MOYENNE + "=@moy, "
                                               + Champs.DYN_joueur.AGE + "=" + _joueur.EtatCivil.Age + " WHERE " + Champs.DYN_joueur.JOUEUR_ID + "=" + Convert.ToInt32(dr[Champs.DYN_joueur.JOUEUR_ID]) + "", _databaseInfos.Item1))
                                {
                                    // Value and age are concatenated into the SQL text, while the
                                    // average travels as the @moy parameter of type Double,
                                    // attached before ExecuteNonQuery.
                                    sqlCommandSousJoueur.Prepare();
                                    sqlCommandSousJoueur.Parameters.Add(param);
                                    sqlCommandSousJoueur.ExecuteNonQuery();
                                }
                            }
                            catch(Exception e)
                            {
                                Helper.Monitoring.Exception(e, Nom_Classe + " > " + Helper.MethodInfoHelper.GetCurrentMethod("creerPartieCorrectionBDD"));
                            }
                            NB_DE_JOUEURS++;
                        }

                        //fermer le Data Reader
                        dr.Close();
                    }
                }

                if (worker != null) worker.ReportProgress(Helper.Utils.ConvertPercentageForLoading(60, minPercentage, maxPercentage));

                //EQUIPES : jouer et open les restrictions
                using (SQLiteCommand sqlCommand = new SQLiteCommand("UPDATE " + DynamicTables.J_DYN_EQUIPE + " SET " + Champs.DYN_equipe.JOUE + "=1", _databaseInfos.Item1))
                {
                    // Every team gets JOUE 1 and every championship JOUE 0; the checkbox loop in
                    // ValiderLeChoixDeLEquipe writes per-championship values into these same two
                    // columns.
                    sqlCommand.ExecuteNonQuery();
                }
                using (SQLiteCommand sqlCommand = new SQLiteCommand("UPDATE " + DynamicTables.J_DYN_CHAMPIONNAT + " SET " + Champs.DYN_championnat.JOUE + "=0", _databaseInfos.Item1))
                {
                    sqlCommand.ExecuteNonQuery();
                }

                if (worker != null) worker.ReportProgress(Helper.Utils.ConvertPercentageForLoading(70, minPercentage, maxPercentage));

                //ON CORRIGE LES CONTRATS DE DEBUT DE PARTIE
                CorrigerLesContratsEnDebutDepartie();

                //on corrige aussi le champ status des contrats NBA
                LibDAO.Contrats.ContratsNBA_DAO.CorrigerLesContratsNBAEnDebutDePartie();

                // Runs after the player contracts and the NBA status field have been handled,
                // still inside this method's transaction.
                LibDAO.Joueurs.Cursus_DAO.GenererTousLesCursusManquants();

                if (worker != null) worker.ReportProgress(Helper.Utils.ConvertPercentageForLoading(80, minPercentage, maxPercentage));

                //on genere les staffs manquants
                Staff_SVC.GenererHumainsPourLeStaff();

                //l'equipe espoir peut partir en mvt de fin de saison...
                Evenements_SVC.AffecterLesEquipesEspoirsDansLeurChampionnat();

                // The commit precedes SauvegarderPartie, as in ValiderLaCreationDeLaPartie.
                Connexion_Bdd.CommiterTransaction(transaction);

                Connexion_Bdd.SauvegarderPartie();

                if (worker != null) worker.ReportProgress(Helper.Utils.ConvertPercentageForLoading(100, minPercentage, maxPercentage));
                //fermer la bdd si besoin
                if (_databaseInfos.Item2) Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch(Exception ex)
            {
                Helper.Monitoring.Exception(ex, Nom_Classe + " > " + Helper.MethodInfoHelper.GetCurrentMethod("creerPartieCorrectionBDD"));
            }
        }



        private static void CorrigerLesContratsEnDebutDepartie()
        {
            // Runs from creerPartieCorrectionBDD on the shared connection, between its transaction
            // start and commit. Only players on club-type teams, not retired, with no ACCEPTE 0
            // contract for their current team are selected.
            try
            {
                DatabaseInfos _databaseInfos = Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand sqlCommand = new SQLiteCommand("SELECT " + Champs.DYN_joueur.JOUEUR_ID + "," + Champs.DYN_joueur.TEAM_ID + " FROM " + DynamicTables.J_DYN_JOUEUR + " WHERE " + Champs.DYN_joueur.TEAM_ID + " != 0 AND " + Champs.DYN_joueur.RETRAITE + " != " + Ctes.RETRAITE_OUI + " " +
                                                                        "AND " + Champs.DYN_joueur.JOUEUR_ID + " NOT IN  (SELECT " + Champs.DYN_contrat.ID_JOUEUR + " FROM " + DynamicTables.J_DYN_CONTRAT + " WHERE " + Champs.DYN_contrat.ID_JOUEUR + "=" + Champs.DYN_joueur.JOUEUR_ID + " " +
                                                                        "AND " + Champs.DYN_contrat.ACCEPTE + "=0 AND " + Champs.DYN_contrat.ID_EQUIPE + "=" + Champs.DYN_joueur.TEAM_ID + ") " +
                                                                        "AND (SELECT " + Champs.DYN_equipe.TYPE_RECRUTEMENT + " FROM " + DynamicTables.J_DYN_EQUIPE + " WHERE " + Champs.DYN_equipe.ID_EQUIPE +
                                                                        "=" + Champs.DYN_joueur.TEAM_ID + ")=" + Ctes.TYPE_RECRUTEMENT_CLUB + "", _databaseInfos.Item1))
                {

                    using (SQLiteDataReader dr = sqlCommand.ExecuteReader())
                    {
                        DateTime _dateActuelleDebutPartie = new DateTime(LibDAO.Parties.NouvellePartie_DAO.RechercherDateDebutPartie(), 7, 1);

                        while (dr.Read())
                        {
                            int _id_joueur = Convert.ToInt32(dr[Champs.DYN_joueur.JOUEUR_ID]);
                            int _id_equipe = Convert.ToInt32(dr[Champs.DYN_joueur.TEAM_ID]);

                            // The player's current contract is archived at July 1 of the start
                            // year before the replacement is persisted.
                            LibDAO.Contrats.Contrats_DAO.ArchiverContratJoueur(_id_joueur, _dateActuelleDebutPartie);

                            //on ajoute le contrat a l'equipe
                            ContratJoueur _contrat = new ContratJoueurSimple(_id_joueur, _id_equipe, 0, _dateActuelleDebutPartie, _dateActuelleDebutPartie.AddYears(1)
                                                            , 1000, false, false, Ctes_Contrat.TYPE_CONTRACTUEL_REMPLACANT,
                                                           Ctes_Contrat.TYPE_PLAISIR_CONSTANT, Ctes_Contrat.TYPE_PLAISIR_CONSTANT, Ctes_Contrat.MAJEUR_CONTRAT_IGNORER, _dateActuelleDebutPartie);

                            // The replacement lasts one year from July 1 of the start year, with
                            // 1000 as the sixth argument, TYPE_CONTRACTUEL_REMPLACANT and
                            // TYPE_PLAISIR_CONSTANT twice: start 2021 gives 2021-07-01 to
                            // 2022-07-01.
                            LibDAO.Contrats.Contrats_DAO.PersistContratJoueur(_contrat);
                        }

                        //fermer le Data Reader
                        dr.Close();
                    }
                }

                //fermer la bdd si besoin
                if (_databaseInfos.Item2) _databaseInfos.Item1.Close();
            }
            catch (Exception ex) { Helper.Monitoring.Exception(ex, Nom_Classe + " > " + Helper.MethodInfoHelper.GetCurrentMethod("CorrigerLesContratsEnDebutDepartie")); }
        }

        public static void routineThreadGenerationFinDePartie(object param)
        {
            // param must convert to the chosen club id through Convert.ToInt32, and a null param
            // gives 0. Objectives, the opening calendar event and competition venues are created
            // in one transaction, followed by the national-team note unlock.
            try
            {
                int id_equipe_choisie = Convert.ToInt32(param);

                SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();

                int _dateActuelleDebutPartie = LibDAO.Parties.NouvellePartie_DAO.RechercherDateDebutPartie();

                Evenements_SVC.DefinirObjectifs(id_equipe_choisie);

                //ajout des etapes necessaires
                Evenements_SVC.AjouterEvenement(0, LibCONSTANTES.Evenements.CODE_DATE_CALENDRIER_DEBUT, 7, _dateActuelleDebutPartie, new Evenements.CreerCalendrier(), 0, 0, 0, 0, 0, 0, 0, 0, 0, "");

                CompetitionsNationales_SVC.GenererLesLieuxDesCompetitions();

                // EquipeNationaleId is the value ValiderLeChoixDeLEquipe stored in Partie_Memoire;
                // 0 or less skips the unlock.
                if(LibMEMOIRE.Partie.Partie_Memoire.EquipeNationaleId > 0)
                {
                    EquipesNationales_SVC.DebloquerLesNotesDesJoueursDuPays(EquipesNationales_SVC.RechercherEquipeNationaleParId(LibMEMOIRE.Partie.Partie_Memoire.EquipeNationaleId));
                }

                Connexion_Bdd.CommiterTransaction(transaction);
            }
            catch (Exception ex)
            {
                Helper.Monitoring.Exception(ex, Nom_Classe + " > " + Helper.MethodInfoHelper.GetCurrentMethod("routineThreadGenerationFinDePartie"));
            }
        }
		#endregion

		#region Methodes Qui Ne Manipulent Pas D'Objets
        /// <summary>
        /// Returns the start year from NouvellePartie_DAO, the value this class turns into July 1
        /// dates; there is no try block, so DAO exceptions reach the caller.
        /// </summary>
        public static int RechercherDateDebutPartie()
        {
            return LibDAO.Parties.NouvellePartie_DAO.RechercherDateDebutPartie();
        }
		#endregion
	}
}
