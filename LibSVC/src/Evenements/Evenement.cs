/*
 * Loads scheduled game events from the SQLite table DYN_evenement into the shared in-memory list
 * Evenements_Memoire.ListeEvenements, writes single events back, and offers static lookups and
 * deletions that scan that list. Each row carries a day, month and year, a function name turned
 * into a FonctionEvenement object, nine integer arguments and one string argument.
 * ChargerEvenements must run before any lookup, since every search and delete reads only the list
 * it fills, never the database. Persist inserts or updates by Id, and the name stored in the
 * fonction column has to be one the reader constructor can map back, or the reloaded event gets no
 * function.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LibBDD;
using LibMEMOIRE;
using LibMEMOIRE.Evenements;
using LibMEMOIRE.Partie;
using LibMETIER.Evenements;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;

namespace LibSVC.Evenements
{
    /// <summary>
    /// Concrete event stored in DYN_evenement; IEvenement is its base class here, since the first
    /// constructor chains to base with the same fifteen values.
    /// </summary>
    public class Evenement : IEvenement
    {
        /// <summary>
        /// Log prefix for static methods, which have no instance to call GetType on.
        /// </summary>
        private const string nomClasse = "Evenement";


        #region Charger_tout 

        /// <summary>
        /// Rebuilds the in-memory event list from the given connection; errors are logged through
        /// Monitoring and not rethrown, so callers continue with whatever was loaded.
        /// </summary>
        public static void ChargerEvenements(SQLiteConnection connev)
        {
            try
            {
                // The list is replaced before the query runs, so a failure part-way leaves a new
                // list holding only the rows read so far, and earlier contents are dropped in
                // every case.
                Evenements_Memoire.ListeEvenements = new List<IEvenement>();

                // Only rows whose year is at least the year of Partie_Memoire.DateActuelle are
                // loaded; events from earlier years never reach memory, so no search below can
                // find them.
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_evenement WHERE date_annee>=" + Partie_Memoire.DateActuelle.Year, connev))
                {
                    using (SQLiteDataReader r = command.ExecuteReader())
                    {
                        while (r.Read())
                        {
                            // Each row goes through the reader constructor, which swallows its own
                            // errors, so a row that fails to convert is still added with whatever
                            // fields were set before the failure.
                            Evenements_Memoire.ListeEvenements.Add(new Evenement(r));
                        }
                        r.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Memoire_service, ChargerEvenements, ");
            }
        }

        #endregion
        

        /// <summary>
        /// Builds a new event in code; the defaults let callers give only the arguments their
        /// function uses, leaving the rest at 0 or an empty string, and an Id of 0 makes Persist
        /// insert it.
        /// </summary>
        public Evenement(int _id, byte _date_jour, byte _date_mois, short _date_annee, FonctionEvenement _fonction, int _arg_id, int _arg_id2 = 0, int _arg_id3 = 0, int _arg_id4 = 0, int _arg_id5 = 0, int _arg_id6 = 0, int _arg_id7 = 0, int _arg_id8 = 0, int _arg_id9 = 0, string _arg_id10 = "")
            : base(_id, _date_jour, _date_mois, _date_annee, _fonction, _arg_id, _arg_id2, _arg_id3, _arg_id4, _arg_id5, _arg_id6, _arg_id7, _arg_id8, _arg_id9, _arg_id10)
        {
        }
        /// <summary>
        /// Fills the event from the current row of an open reader; the caller must already have
        /// called Read so that a row is current.
        /// </summary>
        public Evenement(SQLiteDataReader r)
        {
            // A missing column or a value that cannot be converted throws inside this block; the
            // exception is logged and the object keeps the fields assigned up to that point.
            try
            {
                // The function is resolved first from its stored name; an unknown name yields null
                // here but the remaining columns are still read.
                Fonction = RetourneFonctionEvenementDepuisNom(Convert.ToString(r["fonction"]));
                Id = Convert.ToInt32(r["id"]);
                Date_jour = Convert.ToByte(r["date_jour"]);
                Date_mois = Convert.ToByte(r["date_mois"]);
                Date_annee = Convert.ToInt16(r["date_annee"]);
                // Arg_id to Arg_id9 are read as integers and Arg_id10 as text, matching the column
                // types Persist writes.
                Arg_id = Convert.ToInt32(r["arg_id"]);
                Arg_id2 = Convert.ToInt32(r["arg_id2"]);
                Arg_id3 = Convert.ToInt32(r["arg_id3"]);
                Arg_id4 = Convert.ToInt32(r["arg_id4"]);
                Arg_id5 = Convert.ToInt32(r["arg_id5"]);
                Arg_id6 = Convert.ToInt32(r["arg_id6"]);
                Arg_id7 = Convert.ToInt32(r["arg_id7"]);
                Arg_id8 = Convert.ToInt32(r["arg_id8"]);
                Arg_id9 = Convert.ToInt32(r["arg_id9"]);
                Arg_id10 = Convert.ToString(r["arg_id10"]);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        /// <summary>
        /// Maps the name stored in the fonction column to a new instance of the matching
        /// FonctionEvenement subclass; the match is exact and case-sensitive, so a stored name
        /// differing only in case falls to the default branch.
        /// </summary>
        private FonctionEvenement RetourneFonctionEvenementDepuisNom(string nom)
        {
            switch (nom)
            {
                // Names mix snake_case, lowercase run-together words and camel or Pascal case;
                // each must be matched exactly as written here, and a new event kind needs both a
                // case here and a Nom that reproduces the string.
                case "calendrier":
                    return new CreerCalendrier();
                case "nouveau_rapport_observation":
                    return new NouveauRapportObservation();
                case "fin_rapport_observation":
                    return new FinRapportObservation();
                case "choisir_contrat":
                    return new ChoisirContrat();
                case "choisir_contrat_coach":
                    return new ChoisirContratCoach();
                case "rapport_espoir_fin":
                    return new RapportFinEspoir();
                case "espoir_choix":
                    return new EspoirChoix();
                case "verifyplayoff":
                    return new VerifierPlayoff();
                case "simuagrandissementsallebudgetinsufisant":
                    return new SimuAgrandissementSalleBudgetInsufisant();
                case "simuagrandissementsalleaccepte":
                    return new SimuAgrandissementSalleAccepte();
                case "simuagrandissementsallerefuse":
                    return new SimuAgrandissementSalleRefuse();
                case "choisir_transfert":
                    return new ChoisirTransfert();
                case "choisir_pret":
                    return new ChoisirPret();
                case "fin_envoi_offres_transfert":
                    return new FinEnvoiOffresTransfert();
                case "limite_reponse_transfert":
                    return new LimiteReponseTransfert();
                case "limite_reponse_pret":
                    return new LimiteReponsePret();
                case "limite_envoi_contrat":
                    return new LimiteEnvoiContrat();
                case "choisir_trade":
                    return new ChoisirTrade();
                case "envoyer_postulation":
                    return new EnvoyerPostulation();
                case "pronostic":
                    return new Pronostic();
                case "GenererTirageAuSortDraft":
                    return new GenererTirageAuSortDraft();
                case "GenererJoueursInscritsALaDraft":
                    return new GenererJoueursInscritsALaDraft();
                case "SimulerLaDraft":
                    return new SimulerLaDraft();
                case "SupprimerEvenements":
                    return new SupprimerEvenements();
                case "ajouterLesClassementsNonJouables":
                    return new AjouterLesClassementsNonJouables();
                case "reunion_equipe_nationale":
                    return new ReunionEquipeNationale();
                case "fin_equipe_nationale":
                    return new FinEquipeNationale();
                case "finDeModificationDesObjectifs":
                    return new FinDeModificationDesObjectifs();
                case "faireLeRecrutementDesEquipesNonJouables":
                    return new FaireLeRecrutementDesEquipesNonJouables();
                case "fin_phase":
                    return new FinPhase();
                case "fin_tour_phase":
                    return new FinTourPhase();
                case "messages_draft_probables_milieu":
                    return new EnvoyerDesMessagesSurLesJoueursProbablesALaDraftMilieuDeSaison();
                case "retourDeVacances":
                    return new RetourDeVacances();
                case "finDesTravaux":
                    return new FinDesTravaux();
                case "recrutementCoachSelectionsNationales":
                    return new RecrutementCoachSelectionsNationales();
                case "validerLaSelectionNationale":
                    return new ValiderLaSelectionNationale();
                case "fin_periode_scout":
                    return new FinDePeriodeDeScout();
                case "nouveau_rapport_observation_pays":
                    return new NouveauRapportObservationPays();
                case "competitionJouableAPartirDeLaSaisonProchaine":
                    return new PasserUneCompetitionJouable();
                case "competitionNonJouableAPartirDeLaSaisonProchaine":
                    return new PasserUneCompetitionNonJouable();
                case "forcerLesTradesPourLesEquipesNBA":
                    return new ForcerLesTradesPourLesEquipesNBA();
                case "forcerLeRenouvellementDesJoueurs":
                    return new ForcerLeRenouvellementDesJoueurs();
                // Unrecognised names are logged with a null exception and produce a null function;
                // later filters that read Fonction.Nom would throw on such an event.
                default:
                    Monitoring.Exception(null, "Evt ctor missing :" + nom);
                    return null;
            }
        }

        #region Persist

        /// <summary>
        /// Writes the event to DYN_evenement, choosing INSERT or UPDATE from Id; errors are logged
        /// and not rethrown.
        /// </summary>
        public override void Persist()
        {
            try
            {
                // Item1 is the connection to use and Item2 says whether it should be closed once
                // the write is done.
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                
                // Id 0 marks an event never stored; after the insert, Id takes the row id SQLite
                // assigned, so a second Persist call updates that row instead of inserting again.
                if (Id == 0)
                {
                    // Dates and integer arguments are built into the SQL text, while the function
                    // name and the string argument go through the @fonction and @a10 parameters.
                    using (SQLiteCommand command = new SQLiteCommand("INSERT INTO DYN_evenement (date_jour, date_mois, date_annee, fonction, arg_id, arg_id2, arg_id3, arg_id4, arg_id5, arg_id6, arg_id7, arg_id8, arg_id9, arg_id10) " +
                                                                                                    " VALUES(" + Date_jour + ", " + Date_mois + ", " + Date_annee + ", @fonction," +
                                                                                                                 Arg_id + ", " + Arg_id2 + ", " + Arg_id3 + "," + Arg_id4 + "," + Arg_id5 + "," + Arg_id6 + "," + Arg_id7 + "," + Arg_id8 + "," + Arg_id9 + ",@a10)", infos.Item1))
                    {
                        command.Prepare();

                        SQLiteParameter fonct = new SQLiteParameter("@fonction", DbType.String);
                        // The stored name is Fonction.Nom, which must be one of the strings
                        // RetourneFonctionEvenementDepuisNom handles for the event to load again.
                        fonct.Value = Fonction.Nom;
                        command.Parameters.Add(fonct);

                        SQLiteParameter a10 = new SQLiteParameter("@a10", DbType.String);
                        a10.Value = Arg_id10;
                        command.Parameters.Add(a10);

                        //Execute command
                        command.ExecuteNonQuery();

                        // The same command and connection are reused so that last_insert_rowid,
                        // which SQLite tracks per connection, returns the row just inserted.
                        command.CommandText = "select last_insert_rowid()";
                        Id = Convert.ToInt32(command.ExecuteScalar());
                    }
                }
                else
                {
                    // Rewrites every column of the row with this Id, so fields left unchanged in
                    // memory are written back as they are.
                    using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_evenement " +
                                                                                    "SET date_jour=" + Date_jour + ", date_mois=" + Date_mois + ", date_annee=" + Date_annee + ", fonction=@fonction, arg_id=" + Arg_id + ", arg_id2=" + Arg_id2 + ", arg_id3=" + Arg_id3 + ", arg_id4=" + Arg_id4 + ", arg_id5=" + Arg_id5 + ", arg_id6=" + Arg_id6 + ", arg_id7=" + Arg_id7 + ", arg_id8=" + Arg_id8 + ", arg_id9=" + Arg_id9 + ", arg_id10=@a10" +
                                                                                    " WHERE id=" + Id, infos.Item1))
                    {
                        command.Prepare();

                        SQLiteParameter fonct = new SQLiteParameter("@fonction", DbType.String);
                        fonct.Value = Fonction.Nom;
                        command.Parameters.Add(fonct);

                        SQLiteParameter a10 = new SQLiteParameter("@a10", DbType.String);
                        a10.Value = Arg_id10;
                        command.Parameters.Add(a10);

                        //Execute command
                        command.ExecuteNonQuery();
                    }
                }


                // The connection is closed only when Item2 is set; otherwise it stays open for its
                // owner.
                if (infos.Item2)
                    infos.Item1.Close();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("Persist"));

            }
        }

        #endregion
        #region Tools

        //Recherche sur Evenements_Memoire
        public static List<IEvenement> rechercherEvenementsParArgIdEtFonction(string fonction, int arg_id)
        {
            // Exact match on both the function name and Arg_id; returns an empty list when nothing
            // matches.
            return Evenements_Memoire.ListeEvenements.Where(e => e.Arg_id == arg_id).Where(e => e.Fonction.Nom == fonction).ToList();
        }

        /// <summary>
        /// Matches one calendar day, a function name and Arg_id; each date part is compared
        /// separately against the stored byte and short fields.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParArgIdEtFonctionEtDate(string fonction, int arg_id, int date_jour, int date_mois, int date_annee)
        {
            return Evenements_Memoire.ListeEvenements.Where(e => e.Date_jour == date_jour)
                                                              .Where(e => e.Date_mois == date_mois)
                                                              .Where(e => e.Date_annee == date_annee)
                                                              .Where(e => e.Fonction.Nom == fonction)
                                                              .Where(e => e.Arg_id == arg_id)
                                                              .ToList();
        }
        /// <summary>
        /// Same as the date search above, but also requires Arg_id2 to match.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParArgId12EtFonctionEtDate(string fonction, int arg_id, int arg_id2, int date_jour, int date_mois, int date_annee)
        {
            return Evenements_Memoire.ListeEvenements.Where(e => e.Date_jour == date_jour)
                                                              .Where(e => e.Date_mois == date_mois)
                                                              .Where(e => e.Date_annee == date_annee)
                                                              .Where(e => e.Fonction.Nom == fonction)
                                                              .Where(e => (e.Arg_id == arg_id && e.Arg_id2 == arg_id2))
                                                              .ToList();
        }
        /// <summary>
        /// Matches the function name and Arg_id2 only, ignoring all other arguments and the date.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParArgId2EtFonction(string fonction, int arg_id2)
        {
            return Evenements_Memoire.ListeEvenements.Where(e => e.Arg_id2 == arg_id2)
                                                              .Where(e => e.Fonction.Nom == fonction)
                                                              .ToList();
        }
        /// <summary>
        /// All four leading arguments and the function name must match; later arguments are not
        /// compared.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParArgId1234EtFonction(string fonction, int arg_id, int arg_id2, int arg_id3, int arg_id4)
        {
            return Evenements_Memoire.ListeEvenements.Where(e => e.Arg_id2 == arg_id2 && e.Arg_id == arg_id && e.Arg_id3 == arg_id3 && e.Arg_id4 == arg_id4 && e.Fonction.Nom == fonction)
                                                              .ToList();
        }
        /// <summary>
        /// Matches the function name and the first three arguments.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParArgId123EtFonction(string fonction, int arg_id, int arg_id2, int arg_id3)
        {
            return Evenements_Memoire.ListeEvenements.Where(e => e.Arg_id2 == arg_id2 && e.Arg_id == arg_id && e.Arg_id3 == arg_id3 && e.Fonction.Nom == fonction)
                                                              .ToList();
        }
        /// <summary>
        /// Filters on the function name first, then on Arg_id and Arg_id2.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParArgId12EtFonction(string fonction, int arg_id, int arg_id2)
        {
            return Evenements_Memoire.ListeEvenements
                .Where(e => e.Fonction.Nom == fonction)
                .Where(e => e.Arg_id2 == arg_id2 && e.Arg_id == arg_id)
                .ToList();
        }

        /// <summary>
        /// Matches the function name and Arg_id4 only.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParArgId4EtFonction(string fonction, int arg_id4)
        {
            return Evenements_Memoire.ListeEvenements.Where(e => e.Arg_id4 == arg_id4)
                                                              .Where(e => e.Fonction.Nom == fonction)
                                                              .ToList();
        }
        /// <summary>
        /// Returns the single event with this Id; First throws InvalidOperationException when no
        /// event in memory has it, so callers must know the Id was loaded.
        /// </summary>
        public static IEvenement rechercherEvenementsParId(int id)
        {
            return Evenements_Memoire.ListeEvenements.Where(e => e.Id == id).First();
        }

        /// <summary>
        /// Deletes through Evenements_SVC every event whose function name and Arg_id match.
        /// </summary>
        public static void supprimerEvenementsParArgIdEtFonction(string fonction, int arg_id)
        {
            // ToList takes a snapshot before any deletion, so the loop does not enumerate the
            // shared list while it may change.
            List<IEvenement> evenements = Evenements_Memoire.ListeEvenements.Where(e => e.Arg_id == arg_id).Where(e => e.Fonction.Nom == fonction).ToList();
            foreach (IEvenement evenement in evenements)
            {
                Evenements_SVC.SupprimerEvenement(evenement);
            }
        }
        /// <summary>
        /// Deletes events matching the function name and the first four arguments, working on a
        /// snapshot as above.
        /// </summary>
        public static void supprimerEvenementsParArgId1234EtFonction(string fonction, int arg_id, int arg_id2, int arg_id3, int arg_id4)
        {
            List<IEvenement> evenements = Evenements_Memoire.ListeEvenements.Where(e => e.Arg_id == arg_id)
                                                                                        .Where(e => e.Arg_id2 == arg_id2)
                                                                                        .Where(e => e.Arg_id3 == arg_id3)
                                                                                        .Where(e => e.Arg_id4 == arg_id4)
                                                                                        .Where(e => e.Fonction.Nom == fonction)
                                                                                        .ToList();
            foreach (IEvenement evenement in evenements)
            {
                Evenements_SVC.SupprimerEvenement(evenement);
            }
        }  
        /// <summary>
        /// Deletes events matching the function name, Arg_id and Arg_id2.
        /// </summary>
        public static void supprimerEvenementsParArgIdEtArgId2EtFonction(string fonction, int arg_id, int arg_id2)
        {
            List<IEvenement> evenements = Evenements_Memoire.ListeEvenements.Where(e => e.Arg_id == arg_id)
                                                                                        .Where(e => e.Arg_id2 == arg_id2)
                                                                                        .Where(e => e.Fonction.Nom == fonction)
                                                                                        .ToList();
            foreach (IEvenement evenement in evenements)
            {
                Evenements_SVC.SupprimerEvenement(evenement);
            }
        }

        /// <summary>
        /// Deletes events matching the function name and Arg_id2.
        /// </summary>
        public static void supprimerEvenementsParArgId2EtFonction(string fonction, int arg_id2)
        {
            List<IEvenement> evenements = Evenements_Memoire.ListeEvenements.Where(e => e.Arg_id2 == arg_id2)
                                                                                        .Where(e => e.Fonction.Nom == fonction)
                                                                                        .ToList();
            foreach (IEvenement evenement in evenements)
            {
                Evenements_SVC.SupprimerEvenement(evenement);
                // After the service call the event is also removed from the in-memory list; the
                // snapshot taken above keeps this Remove from disturbing the loop.
                Evenements_Memoire.ListeEvenements.Remove(evenement);
            }
        }

        /// <summary>
        /// Arg_id3 is passed as a byte and widened to int for the comparison, so only values 0 to
        /// 255 can be searched for; matching events are deleted through the service and removed
        /// from memory.
        /// </summary>
        public static void supprimerEvenementsParArgId123EtFonction(string fonction, int arg_id, int arg_id2, byte arg_id3)
        {
            List<IEvenement> evenements = Evenements_Memoire.ListeEvenements.Where(e => e.Arg_id2 == arg_id2 && e.Arg_id == arg_id && e.Arg_id3 == arg_id3)
                                                                                        .Where(e => e.Fonction.Nom == fonction)
                                                                                        .ToList();
            foreach (IEvenement evenement in evenements)
            {
                Evenements_SVC.SupprimerEvenement(evenement);
                Evenements_Memoire.ListeEvenements.Remove(evenement);
            }
        }

        /// <summary>
        /// Matches on Arg_id2, Arg_id3 and the function name, then deletes each match through the
        /// service and removes it from the list.
        /// </summary>
        public static void supprimerEvenementsParArgId2ArgId3EtFonction(string fonction, int arg_id2, int arg_id3)
        {
            List<IEvenement> evenements = Evenements_Memoire.ListeEvenements.Where(e => e.Arg_id2 == arg_id2 && e.Arg_id3 == arg_id3)
                                                                                        .Where(e => e.Fonction.Nom == fonction)
                                                                                        .ToList();
            foreach (IEvenement evenement in evenements)
            {
                Evenements_SVC.SupprimerEvenement(evenement);
                Evenements_Memoire.ListeEvenements.Remove(evenement);
            }
        }

        /// <summary>
        /// Matches on Arg_id, a byte Arg_id3 and the function name; each match is deleted through
        /// the service and then taken out of memory.
        /// </summary>
        public static void supprimerEvenementsParArgId13EtFonction(string fonction, int arg_id, byte arg_id3)
        {
            List<IEvenement> evenements = Evenements_Memoire.ListeEvenements.Where(e => e.Arg_id == arg_id && e.Arg_id3 == arg_id3)
                                                                                        .Where(e => e.Fonction.Nom == fonction)
                                                                                        .ToList();
            foreach (IEvenement evenement in evenements)
            {
                Evenements_SVC.SupprimerEvenement(evenement);
                Evenements_Memoire.ListeEvenements.Remove(evenement);
            }
        }

        /// <summary>
        /// Selects events whose Date is strictly earlier than the given date, so events on that
        /// date itself are kept, and deletes each through the service.
        /// </summary>
        public static void supprimerEvenementsParDateAntérieure(string fonction, DateTime date)
        {
            List<IEvenement> evenements = Evenements_Memoire.ListeEvenements
                                                                .Where(e => e.Date < date)
                                                                .ToList();
            foreach (IEvenement evenement in evenements)
            {
                Evenements_SVC.SupprimerEvenement(evenement);
            }
        }
        /// <summary>
        /// Moves every calendar event to year Am and saves it; an event whose year is already Am is
        /// still written again.
        /// </summary>
        public static void changerAnneeCalendrier(int Am, SQLiteConnection connev)
        {
            try
            {
                // An index loop over the live list is used because items are only modified here,
                // never added or removed.
                for (int i = 0; i < Evenements_Memoire.ListeEvenements.Count; i++)
                {
                    // The comparison lowercases the stored name first, so any casing of calendrier
                    // matches here even though the reader constructor needs the exact lowercase
                    // name.
                    if (Evenements_Memoire.ListeEvenements[i].Fonction.Nom.ToLower() == "calendrier")
                    {
                        // Am is cast to short; a value beyond the short range wraps instead of
                        // failing.
                        Evenements_Memoire.ListeEvenements[i].Date_annee = (short)Am;
                        // These events came from the database with a non-zero Id, so Persist
                        // issues an UPDATE of their row.
                        Evenements_Memoire.ListeEvenements[i].Persist();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the loop at that event, leaving earlier events moved and saved
                // and later ones unchanged.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("changerAnneeCalendrier"));
            }

        }
        /// <summary>
        /// Events on an exact day, month and year; the overloads below widen the match to a whole
        /// month and then a whole year.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParDate(int date_jour, int date_mois, int date_annee)
        {
            return Evenements_Memoire.ListeEvenements.Where(e => e.Date_annee == date_annee)
                                                .Where(e => e.Date_jour == date_jour)
                                                .Where(e => e.Date_mois == date_mois)
                                                .ToList();
        }

        /// <summary>
        /// All events in one month of one year, whatever their day.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParDate(int date_mois, int date_annee)
        {
            return Evenements_Memoire.ListeEvenements.Where(e => e.Date_annee == date_annee)
                                                .Where(e => e.Date_mois == date_mois)
                                                .ToList();
        }
        /// <summary>
        /// All events whose year matches; since loading skips years before the current one, earlier
        /// years give an empty list unless events were added in memory.
        /// </summary>
        public static List<IEvenement> rechercherEvenementsParDate(int date_annee)
        {
            return Evenements_Memoire.ListeEvenements.Where(e => e.Date_annee == date_annee)
                                                 .ToList();
        }
        #endregion
    }
}
