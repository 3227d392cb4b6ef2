/*
 * Manages the in-memory players of memoire_service and mirrors changes to SQLite through direct
 * commands and DAO commands. ListeJoueurs and CorrespondanceIdJoueurs, a map from player id to
 * list position, are shared state that must agree: AjouterJoueur appends and then maps Count - 1,
 * and SupprimerJoueur remaps the players after the removed one. Team membership is held twice, in
 * EtatCivil.IdEquipe and in each club's ListeJoueurs, and LibererJoueur and
 * AjouterJoueurDansEquipeClub change both, using the club at position 0 of ListeEquipeClub for
 * released players. Persist gives a new player an id, inserts it, adds it to memory and then
 * re-enters itself to write the full update.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using DataEditor.SVC.Equipes;
using LibBDD;
using LibDAO.Geographie;
using LibDAO.Joueurs;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Geographie;
using LibMETIER.Joueurs;
using LibTRANSVERSE.Helper;

namespace DataEditor.SVC.Joueurs
{
    public class Joueurs_SVC
    {
        private const string nomClasse = "Joueurs_SVC";
        /// <summary>
        /// Player type from Type_Humain_Enum, stored as a byte constant.
        /// </summary>
        public const byte ID_TYPE_AFFINITE_JOUEUR = (byte)Type_Humain_Enum.JOUEUR;

        public static void InstancierJoueur(Joueur jou)
        {
            try
            {
                if (jou != null)
                {
                    // The notes display object is created once with the player's ids; the team id
                    // is then refreshed on every call, so it follows transfers.
                    if (jou.AffichageNotes == null)
                    {
                        jou.AffichageNotes = new AfficherNotes(true);
                        jou.AffichageNotes.IdEquipe = jou.EtatCivil.IdEquipe;
                        jou.AffichageNotes.IdJoueur = jou.EtatCivil.IdJoueur;
                    }
                    jou.AffichageNotes.IdEquipe = jou.EtatCivil.IdEquipe;
                }
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "InstancierJoueur");
            }

        }

        public static Joueur RechercherJoueurParId(int idj)
        {
            try
            {
                // Uses the id-to-position map rather than a scan; an id not in the map gives null,
                // and any error reading the list is also turned into null.
                if (memoire_service.CorrespondanceIdJoueurs.ContainsKey(idj))
                    return memoire_service.ListeJoueurs[(int)memoire_service.CorrespondanceIdJoueurs[idj]];
                else
                    return null;
            }
            catch
            {
                return null;
            }
        }

        public static List<Joueur> RechercherJoueursParEquipeClub(int idt)
        {
            List<Joueur> abis = new List<Joueur>();
            int i = 0;
            // An unknown club id leaves ec null, and reading its ListeJoueurs then throws to the
            // caller.
            EquipeClub ec = Equipes_SVC.RechercherEquipeClubParId(idt);
            while (i < ec.ListeJoueurs.Count)
            {
                // Each stored player id is resolved through the map; an id not in memory adds a
                // null entry, so the result keeps the club's order and count.
                abis.Add(RechercherJoueurParId(ec.ListeJoueurs[i]));
                i += 1;
            }
            return abis;
        }

        public static List<Joueur> RechercherJoueursAvecEquipeClub()
        {
            List<Joueur> resultat = new List<Joueur>();
            for (int i = 0; i < memoire_service.ListeJoueurs.Count; i++)
            {
                // IdEquipe 0 marks a player without a team, as set by LibererJoueur, so only
                // players attached to a club are kept.
                if ((memoire_service.ListeJoueurs[i]).EtatCivil.IdEquipe > 0)
                {
                    resultat.Add(memoire_service.ListeJoueurs[i]);
                }
            }
            return resultat;
        }

        public static List<Joueur> RechercherTousLesJoueurs()
        {
            // A new list holding the same Joueur objects: callers may add or remove entries
            // without changing memoire_service, but edits to a player are shared.
            List<Joueur> resultat = new List<Joueur>();
            for (int i = 0; i < memoire_service.ListeJoueurs.Count; i++)
            {
                resultat.Add(memoire_service.ListeJoueurs[i]);
            }
            return resultat;
        }
        public static int RechercherCountJoueurs()
        {
            return memoire_service.ListeJoueurs.Count;
        }

        public static void CalculerMoyenneJoueur(int idj, SQLiteConnection connev)
        {
            try
            {
                // An idj absent from the map makes this lookup throw; the catch reports it and
                // nothing is written.
                int index = (int)memoire_service.CorrespondanceIdJoueurs[idj];
                double moyalgo = memoire_service.ListeJoueurs[index].Attributs.Attribut_experience +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_regularite +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_influence +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_placement +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_sang_froid +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_collectif +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_explosivite +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_acc +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_puissance +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_detente +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_endurance +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_vitesse +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_contre +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_rebond_def +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_rebond_off +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_interception +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_defense_ext +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_defense_int +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_creation_shoot +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_tir_interieur +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_penetration +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_passe +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_dribble +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_3_points +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_2_points +
                                 memoire_service.ListeJoueurs[index].Attributs.Attribut_lancer_franc;
                moyalgo = Math.Round((moyalgo / 26.0), 2);
                // The player recomputes its own average, and its Aptitudes.Moyenne and Valeur are
                // what get stored, by the same UPDATE as the Joueur overload.
                memoire_service.ListeJoueurs[index].CalculerMoyenneJoueur(true);
                SQLiteParameter parmoy = new SQLiteParameter("@moy", DbType.Double);
                parmoy.Value = memoire_service.ListeJoueurs[index].Aptitudes.Moyenne;
                using (SQLiteCommand com1bis = new SQLiteCommand("UPDATE DYN_joueur SET moyenne=@moy,joueur_valeur=@valeur WHERE joueur_id=@id",
                    connev
                ))
                {
                    com1bis.Parameters.Add(parmoy);
                    com1bis.Parameters.AddWithValue("@valeur", memoire_service.ListeJoueurs[index].Valeur);
                    com1bis.Parameters.AddWithValue("@id", memoire_service.ListeJoueurs[index].EtatCivil.IdJoueur);
                    com1bis.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                calculs.Erreur("Probleme pour calculer la moyenne" + e.Message);
            }

        }

        public static void CalculerAgeJoueur(Joueur j, SQLiteConnection connev)
        {
            // Age is refreshed in memory from the stored birth day, month and year before being
            // written; errors here are not caught and reach the caller.
            j.EtatCivil.Age = calculs.CalculAge(j.EtatCivil.JourNaissance, j.EtatCivil.MoisNaissance, j.EtatCivil.AnneeNaissance);
            using (SQLiteCommand com1bis =
                new SQLiteCommand(
                    "UPDATE DYN_joueur SET age=@age WHERE joueur_id=@id",
                    connev
                ))
            {
                com1bis.Parameters.AddWithValue("@age", j.EtatCivil.Age);
                com1bis.Parameters.AddWithValue("@id", j.EtatCivil.IdJoueur);
                com1bis.ExecuteNonQuery();
            }
        }

        public static void CalculerMoyenneJoueur(Joueur j, SQLiteConnection connev)
        {
            try
            {
                // Recomputes on the object passed in, which need not be the one in
                // memoire_service; the average is bound as a Double and the value with
                // AddWithValue.
                j.CalculerMoyenneJoueur(true);
                SQLiteParameter parmoy = new SQLiteParameter("@moy", DbType.Double);
                parmoy.Value = j.Aptitudes.Moyenne;
                using (SQLiteCommand com1bis = new SQLiteCommand("UPDATE DYN_joueur SET moyenne=@moy,joueur_valeur=@valeur WHERE joueur_id=@id",
                    connev
                ))
                {
                    com1bis.Parameters.Add(parmoy);
                    com1bis.Parameters.AddWithValue("@valeur", j.Valeur);
                    com1bis.Parameters.AddWithValue("@id", j.EtatCivil.IdJoueur);
                    com1bis.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                calculs.Erreur("Probleme pour calculer la moyenne" + e.Message);
            }

        }

        public static void LibererJoueur(int idj)
        {
            try
            {
                // The old team id must be read before it is cleared, since it is needed to find
                // the club list to remove the player from.
                int idt = RechercherJoueurParId(idj).EtatCivil.IdEquipe;
                RechercherJoueurParId(idj).EtatCivil.IdEquipe = 0;
                // IndexOf gives -1 when the club list does not hold the player, and the removal is
                // then skipped.
                int index = Equipes_SVC.RechercherEquipeClubParId(idt).ListeJoueurs.IndexOf(idj);
                if (index > -1)
                {
                    Equipes_SVC.RechercherEquipeClubParId(idt).ListeJoueurs.RemoveAt(index);
                }
                // Released players are appended to the club at position 0 of ListeEquipeClub, the
                // same list AjouterJoueurDansEquipeClub removes them from.
                memoire_service.ListeEquipeClub[0].ListeJoueurs.Add(idj);

                //mise à jour en bdd
                DatabaseInfos dbinfos = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();

                using (SQLiteCommand com1 =
                    new SQLiteCommand("UPDATE DYN_joueur SET team_id=0 WHERE joueur_id=@id", dbinfos.Item1))
                {
                    com1.Parameters.AddWithValue("@id", idj);
                    com1.ExecuteNonQuery();
                }

                // Contracts still at accepte=0 are moved to state 4; contracts in any other state
                // are left untouched.
                using (SQLiteCommand com2 =
                    new SQLiteCommand(
                        "UPDATE DYN_contrat SET accepte=4 WHERE accepte=0 AND id_joueur=@id",
                        dbinfos.Item1
                    ))
                {
                    com2.Parameters.AddWithValue("@id", idj);
                    com2.ExecuteNonQuery();
                }

                using (SQLiteCommand com3 =
                    new SQLiteCommand(
                        "DELETE FROM DYN_composition WHERE id_joueur=@id",
                        dbinfos.Item1
                    ))
                {
                    com3.Parameters.AddWithValue("@id", idj);
                    com3.ExecuteNonQuery();
                }

                // The connection is closed only when Item2 of the returned DatabaseInfos is set;
                // otherwise it stays open.
                if (dbinfos.Item2) dbinfos.Item1.Close();
            }
            catch (Exception e)
            {
                calculs.Erreur("Probleme LibererJoueur" + e.Message);
            }

        }

        public static void AjouterJoueurDansEquipeClub(int idt, int idj)
        {
            try
            {
                if (RechercherJoueurParId(idj).EtatCivil.Retraite == 0) //on ne doit pas les transferer s'ils sont jouerig
                {
                    try
                    {
                        // List.Remove returns false rather than throwing when the id is absent, so
                        // a player not in the position-0 club passes through unchanged.
                        memoire_service.ListeEquipeClub[0].ListeJoueurs.Remove(idj);
                    }
                    catch
                    {
                        //no need
                    }

                    // A negative or unknown club id still removes the player from the position-0
                    // club but attaches him nowhere, and IdEquipe is left as it was.
                    if (idt >= 0 && Equipes_SVC.RechercherEquipeClubParId(idt) != null)
                    {
                        Equipes_SVC.RechercherEquipeClubParId(idt).ListeJoueurs.Add(idj);
                        // IdEquipe is copied from the found club rather than from idt, keeping
                        // both sides of the membership consistent.
                        RechercherJoueurParId(idj).EtatCivil.IdEquipe =
                            Equipes_SVC.RechercherEquipeClubParId(idt).IdEquipe;
                    }
                }
            }
            catch (Exception e)
            {
                calculs.Erreur("Erreur ajouter joueur dans equipe," + e.Message);
            }
        }

        public static Joueur Persist(Joueur joueur, SQLiteConnection connev)
        {
            try
            {
                if (joueur.EtatCivil.IdJoueur == 0) //Joueur est un nouveau joueur dans ce cas
                {
                    SQLiteCommand com2 = new SQLiteCommand("", connev);
                    int maximumactuel = 0;
                    // In this mode a new id is the first positive id from MainWindow.ID up to, but
                    // excluding, MainWindow.IDMAX that has no player in memory; for example with
                    // ID 5000 and players 5000 and 5001 loaded, 5002 is chosen.
                    if (MainWindow.Dev) //mode création de compétition
                    {
                        int counter = MainWindow.ID;
                        int plustrouve = 0;
                        while (plustrouve == 0 && counter < MainWindow.IDMAX)
                        {
                            if (RechercherJoueurParId(counter) == null && counter > 0) //libre
                            {
                                plustrouve = counter;
                            }

                            counter += 1;
                        }

                        if (plustrouve == 0)
                        {
                            MessageBox.Show("Problem while adding the player. Please contact as soon as possible an administrator !");
                            // -1 fails the check below, so nothing is inserted and the player
                            // keeps id 0.
                            maximumactuel = -1;
                        }
                        else
                        {
                            maximumactuel = plustrouve;
                        }
                    }
                    else
                    {
                        com2.CommandText =
                            "SELECT joueur_id FROM DYN_joueur ORDER BY joueur_id DESC"; //pour connaitre le max existant
                        // ExecuteScalar reads the first row, the highest id, so ids 1 to 120 give
                        // 121; on an empty table it yields null, Convert.ToInt32 turns that into
                        // 0, and the first player gets 1.
                        maximumactuel = Convert.ToInt32(com2.ExecuteScalar()) + 1;
                    }

                    if (maximumactuel > 0)
                    {
                        //ok pour le joueur est les infos de la ligue
                        joueur.SetIdJoueur(maximumactuel);
                        using (SQLiteCommand com = Joueurs_DAO.AjouterJoueur(joueur, true))
                        {
                            calculs.EnvoyerInfosLog(com);
                        }

                        Joueurs_SVC.InstancierJoueur(joueur);
                        AjouterJoueur(joueur);
                        // The id is now non-zero, so this second call takes the update branch and
                        // writes the whole player with UpdateToutLeJoueur after the insert.
                        Persist(joueur, connev);
                    }
                }
                else
                {
                    using (SQLiteCommand cmd = Joueurs_DAO.UpdateToutLeJoueur(joueur))
                    {
                        calculs.EnvoyerInfosLog(cmd);
                    }
                }
            }
            catch (Exception e)
            {
                calculs.Erreur("Probleme pour persister le joueur, " + e.Message);
            }

            // The same object is returned, carrying its new id when one was assigned.
            return joueur;
        }

        public static void AjouterJoueur(Joueur aJoueur)
        {
            // Order matters: the map entry uses Count - 1, so the player must be appended first; a
            // duplicate id makes the map's Add throw after the list already holds the player.
            memoire_service.ListeJoueurs.Add(aJoueur);
            AjouterJoueurCorrespondance(aJoueur);
        }

        /// <summary>
        /// Database rows go first, then memory. Removing from the list shifts later players, and
        /// their index map entries are moved down with them.
        /// </summary>
        public static void SupprimerJoueur(Joueur aJoueur, SQLiteConnection connev)
        {
            // Each delete runs before it is logged; an execution failure propagates to the caller,
            // while a logging failure only shows a message.
            using (SQLiteCommand com1 =
                new SQLiteCommand("DELETE FROM DYN_joueur WHERE joueur_id=" + aJoueur.EtatCivil.IdJoueur, connev))
            {
                com1.ExecuteNonQuery();
                try
                {
                    calculs.EnvoyerInfosLog(com1);
                }
                catch (Exception e)
                {
                    MessageBox.Show("Première erreur à la suppression du joueur" + e.Message);
                }

            }

            using (SQLiteCommand com2 =
                new SQLiteCommand("DELETE FROM DYN_contrat WHERE id_joueur=" + aJoueur.EtatCivil.IdJoueur, connev))
            {
                com2.ExecuteNonQuery();
                try
                {
                    calculs.EnvoyerInfosLog(com2);
                }
                catch (Exception e)
                {
                    MessageBox.Show("Un soucis est survenu dans la suppression du joueur" + e.Message);
                }

            }

            // The position must be read before Remove; entries before it keep their place, so only
            // later players are remapped, e.g. removing index 2 of 5 moves the players at 3 and 4
            // to 2 and 3.
            int indexSupprime = memoire_service.ListeJoueurs.IndexOf(aJoueur);
            memoire_service.ListeJoueurs.Remove(aJoueur);
            memoire_service.CorrespondanceIdJoueurs.Remove(aJoueur.EtatCivil.IdJoueur);
            if (indexSupprime > -1)
            {
                for (int i = indexSupprime; i < memoire_service.ListeJoueurs.Count; i++)
                {
                    memoire_service.CorrespondanceIdJoueurs[memoire_service.ListeJoueurs[i].EtatCivil.IdJoueur] = i;
                }
            }
        }

        internal static void AjouterJoueurCorrespondance(Joueur joueur)
        {
            // Maps the id to the last list position, so it is only correct right after the player
            // is appended.
            memoire_service.CorrespondanceIdJoueurs.Add(joueur.EtatCivil.IdJoueur, memoire_service.ListeJoueurs.Count - 1);
        }

        public static string AfficherValeur(long Valeur)
        {
            //on met un message indiquand la valeur du joueur
            string valeurs = "";
            long essai = 0;
            // Integer division picks the unit: under 1,000 the number is shown as is, under
            // 1,000,000 in thousands, otherwise in millions.
            if ((Valeur / 1000000) < 1)
            {
                if ((Valeur / 1000) < 1)
                {
                    valeurs = Valeur.ToString();
                }
                else
                {
                    // Valeur / 1000 is integer division, so the rounding keeps whole thousands:
                    // 45,678 gives 45, padded to three digits as 045 before the MILLIER resource
                    // text.
                    essai = (long)Math.Round((double)(Valeur / 1000), 1);
                    if (essai < 100) valeurs += "0";
                    if (essai < 10) valeurs += "0";
                    valeurs = valeurs + essai.ToString() + " " + MainWindow.RM.GetString("MILLIER");
                }
            }
            else
            {
                double essai2 = Valeur / 1000000.0;

                // Two decimals in millions: 2,345,678 gives 2.35; a comma decimal separator from
                // the current culture is replaced by a point.
                valeurs = Math.Round(essai2, 2).ToString();

                valeurs = valeurs.Replace(",", ".");
                valeurs = valeurs + " " + MainWindow.RM.GetString("MILLION");
            }

            return valeurs;
        }

        public static string RechercherLienPhoto(int idj)
        {
            string lien =
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\images\photos\" + idj + ".bmp";
            // Falls back to no_photo.bmp beside the executable when no bitmap named after the
            // player id exists; the fallback itself is not checked.
            if (!File.Exists(lien))
            {
                lien = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\images\photos\no_photo.bmp";
            }

            return lien;
        }

        public static string GetPosteString(JoueurAptitudes ja)
        {
            string result = "";
            int test = 0;

            // Each of the five aptitudes at 80 or more adds its abbreviation in fixed order,
            // joined by slashes: meneur 85, arriere 80, ailier 60 gives the meneur and arriere
            // texts separated by a slash; none at 80 gives an empty string.
            if (ja.Aptitude_meneur >= 80)
            {
                result = MainWindow.RM.GetString("ABREV_MENEUR");
                // test records that something was already written, so later matches get a slash
                // separator first.
                test = 1;
            }

            if (ja.Aptitude_arriere >= 80)
            {
                string mad;
                if (test == 1)
                {
                    mad = "/";
                } else { 
                    mad = "";
                }
                result = result + mad + MainWindow.RM.GetString("ABREV_ARRIERE");
                test = 1;
            }

            if (ja.Aptitude_ailier >= 80)
            {
                string mad;
                if (test == 1)
                {
                    mad = "/";
                } else { 
                    mad = "";
                }
                result = result + mad + MainWindow.RM.GetString("ABREV_AILIER");
                test = 1;
            }

            if (ja.Aptitude_interieur >= 80)
            {
                string mad;
                if (test == 1)
                {
                    mad = "/";
                } else { 
                    mad = "";
                }
                result = result + mad + MainWindow.RM.GetString("ABREV_INTERIEUR");
                test = 1;
            }

            if (ja.Aptitude_pivot >= 80)
            {
                string mad;
                if (test == 1)
                {
                    mad = "/";
                } else { 
                    mad = "";
                }
                result = result + mad + MainWindow.RM.GetString("ABREV_PIVOT");
                test = 1;
            }

            return result;
        }

        /// <summary>
        /// Ajoute un cursus à un joueur à la création du joueur
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="_mj"></param>
        /// <param name="annees_effectuees"></param>
        public static void AjouterCursusJoueur(int id_competition, Joueur _mj, byte annees_effectuees)
        {
            //vérifier qu'il n'est pas déjà dans le cursus
            JoueurCursus jc = new JoueurCursus(_mj.EtatCivil.IdJoueur, id_competition)
            {
                AnneesEffectuees = annees_effectuees
            };

            bool insertBDD;


            // The player's AjouterUnCursus return value picks the database action: true inserts a
            // new cursus row, false modifies the existing one.
            insertBDD = _mj.AjouterUnCursus(jc, true);
            if (insertBDD)
            {
                //On l'ajoute à la compétition
                using (SQLiteCommand cc = Cursus_DAO.AjouterUnCursusEditeur(jc))
                {
                    calculs.EnvoyerInfosLog(cc);
                }
            }
            else
            {
                //On le modifie en BDD
                using (SQLiteCommand cc = Cursus_DAO.ModifierUnCursusEditeur(jc))
                {
                    calculs.EnvoyerInfosLog(cc);
                }
            }
        }

        public static void AjouterLangueParlee(Joueur joueur, LangueDeLHumain langueAAjouter)
        {
            try
            {
                // An entry with the same IdLangue is removed first, from the database and the
                // list, so the new one replaces it rather than adding a second.
                var doublonsachercher = joueur.EtatCivil.LanguesParlees.Where(u => u.IdLangue == langueAAjouter.IdLangue).FirstOrDefault();
                if (doublonsachercher != null)
                {
                    SupprimerLangueParlee(doublonsachercher, joueur);
                }
                joueur.EtatCivil.LanguesParlees.Add(langueAAjouter);
                // Memory is updated before the database insert; if the insert throws, the catch
                // logs it and the list keeps the new entry.
                AjouterLangueParlee(langueAAjouter);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "Joueurs_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterLangueParlee"));
            }
        }

        /// <summary>
        /// Writes the language row only; the player's LanguesParlees list is not touched here.
        /// </summary>
        public static void AjouterLangueParlee(LangueDeLHumain langueAAjouter)
        {
            using (SQLiteCommand com = Langues_DAO.AjouterLangueEditeur(langueAAjouter))
            {
                calculs.EnvoyerInfosLog(com);
            }
        }

        public static void SupprimerLangueParlee(LangueDeLHumain langueAAjouter, Joueur joueur)
        {
            // Database row first, then the list; Remove matches by LangueDeLHumain equality, and
            // an entry not in the list is ignored.
            SupprimerLangueParlee(langueAAjouter);
            joueur.EtatCivil.LanguesParlees.Remove(langueAAjouter);
        }

        public static void SupprimerLangueParlee(LangueDeLHumain langueAAjouter)
        {
            // Deletes the database row only; the two-argument overload also removes the entry from
            // the player's list.
            using (SQLiteCommand com = Langues_DAO.SupprimerLangueEditeur(langueAAjouter))
            {
                calculs.EnvoyerInfosLog(com);
            }
        }
    }
}
