/*
 * Tracks how many years each player has spent in competitions whose rules include a cursus, and
 * acts when that count reaches the rule's maximum. Records are created through
 * AjouterUnCursusAuJoueur, which both GenererTousLesCursusManquants and AugmenterLeCursusDUnJoueur
 * rely on when a player has none, and each change is written through Cursus_DAO.
 * RechercherLesJoueursDeLEquipeEnFinDeCursus picks players one year from the limit, and
 * FinDeCursusDUnJoueur then releases or promotes a player and, for the managed team, sends a
 * message dated with the current game date.
 */
using System;
using System.Collections.Generic;

using LibBDD;
using LibDAO.Joueurs;
using LibMETIER.Joueurs;
using LibLOCA;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibSVC.Competitions;
using LibSVC.Design;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;

namespace LibSVC.Joueurs
{
    public class Cursus_SVC
    {
        #region Constantes

        /// <summary>
        /// Class name put before the method name in the exception logs written by the catch blocks
        /// below.
        /// </summary>
        private const string nomClasse = "Cursus_SVC";

        /// <summary>
        /// Message type code sent with the end-of-cursus message when the player was not promoted.
        /// </summary>
        private const int TYPE_MESSAGE_FINCURSUS_JOUEUR = 5014;
        /// <summary>
        /// Message type code sent instead of the one above when EspoirToPro reports a promotion.
        /// </summary>
        private const int TYPE_MESSAGE_FINCURSUS_JOUEUR_PASSE_PRO = 5015;

        #endregion

        /// <summary>
        /// Returns the localized label a competition gives to a given year of cursus; when the
        /// lookup gives no name, the year count itself is returned as text, so 2 becomes "2".
        /// </summary>
        public static string RechercherLeNomEnFonctionDuNombreDAnnees(int id_competition, byte nombre_annees)
        {
            string str_nom = Cursus_DAO.RechercherLeNomEnFonctionDuNombreDAnnees(id_competition, nombre_annees);
            if (str_nom.Length > 0)
                return Localisation.GetStringFromResources(str_nom);
            else
                return nombre_annees.ToString();
        }

        public static List<JoueurCursus> RechercherTousLesCursus()
        {
            return Cursus_DAO.RechercherTousLesCursus();
        }

        /// <summary>
        /// Only club teams whose championship has a cursus yield players, and any other team gives
        /// an empty list. A player is selected when the year about to be added would reach the
        /// maximum: with a maximum of 3, a player with 2 years done gives 2 + 1 &gt;= 3 and is
        /// listed, while one with 1 year gives 2 and is not.
        /// </summary>
        public static List<Joueur> RechercherLesJoueursDeLEquipeEnFinDeCursus(Equipe equipe)
        {
            List<Joueur> liste_joueurs_cursus = new List<Joueur>(); 
            if (equipe is EquipeClub)
            {
                EquipeClub equipe_club = equipe as EquipeClub;
                Competition championnat = Competitions_SVC.RechercherCompetitionParId(equipe_club.ChampionnatId);
                    if (championnat.Regles.AUnCursus)
                    {
                    for (int i = 0; i < equipe.ListeJoueurs.Count; i++)
                    {
                        // The team holds player ids, so each player is loaded before its cursus is
                        // read.
                        Joueur joueur = Joueurs_SVC.RechercherJoueurParId(equipe.ListeJoueurs[i]);
                        if (joueur.RechercherLeCursusDuJoueurDansLaCompetition(championnat.Id, false).AnneesEffectuees + 1 >= championnat.Regles.NombreAnneesMaxCursus)
                            liste_joueurs_cursus.Add(joueur);
                    }
                }
            }
            return liste_joueurs_cursus;
        }

        /// <summary>
        /// The new record is offered to the player first; when the player accepts it, it is
        /// inserted in the database, otherwise the existing row is updated with it.
        /// </summary>
        public static void AjouterUnCursusAuJoueur(Joueur joueur, int id_competition)
        {
            JoueurCursus cursus = new JoueurCursus(joueur.EtatCivil.IdJoueur, id_competition);
            bool resultat = joueur.AjouterUnCursus(cursus, true);
            if (resultat)
                Cursus_DAO.AjouterUnCursus(cursus);
            else
                // Mise a jour du cadre pour ne pas le laisser sans fiche cursus dans la BDD
                Cursus_DAO.ModifierUnCursus(cursus);
        }

        public static JoueurCursus AugmenterLeCursusDUnJoueur(Joueur joueur, int id_competition)
        {
            // Passing false lets the lookup return null; a player with no record in this
            // competition gets one created before the increment.
            JoueurCursus cursus = joueur.RechercherLeCursusDuJoueurDansLaCompetition(id_competition, false);
            if (cursus == null)
            {
                AjouterUnCursusAuJoueur(joueur, id_competition);
                // The lookup is repeated after creation so that the record incremented is the one
                // the player holds.
                cursus = joueur.RechercherLeCursusDuJoueurDansLaCompetition(id_competition, true);
            }
            cursus.AnneesEffectuees += 1;
            // Each call adds exactly one year and saves it at once, so two calls in one season
            // count two years.
            Cursus_DAO.ModifierUnCursus(cursus);            
           return cursus;
        }

        /// <summary>
        /// Fin de cursus d'un joueur :
        /// Mets le joueur sans club, dans le cas d'un non pro
        /// Change le joueur en pro dans le cas d'un espoir
        /// Envoi un message du dirigeant si le joueur appartient à l'équipe gérée
        /// </summary>
        public static void FinDeCursusDUnJoueur(Joueur joueur, int id_competition)
        {
            try
            {
                // Name, team and sex are read before the player is released or promoted, and the
                // team id read here decides below whether a message is sent.
                string nom = joueur.EtatCivil.NomComplet;
                int idEquipe = joueur.EtatCivil.IdEquipe;
                byte sexe = joueur.EtatCivil.Sexe;
                bool joueur_joue;

                // A status of 0 releases the player through Contrats_SVC; any other status tries a
                // promotion, and only a positive result from EspoirToPro counts as still playing.
                if (joueur.Statut == 0)
                {
                    Contrats.Contrats_SVC.LibererJoueur(joueur.EtatCivil.IdJoueur);
                    joueur_joue = false;
                }
                else
                {
                    if (Espoirs_SVC.EspoirToPro(joueur, 0) > 0)
                        joueur_joue = true;
                    else
                        joueur_joue = false;
                }

                // Messages go only to the managed team, and a team id of 0 or less never matches,
                // so nothing is sent when no team is managed.
                if (idEquipe == LibMEMOIRE.Partie.Partie_Memoire.Equipe_id && LibMEMOIRE.Partie.Partie_Memoire.Equipe_id > 0)
                {
                    string niveauSexe = Design_SVC.RechercherStringSexe(sexe);
                    string from = LibLOCA.Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                    if (joueur_joue)
                    {
                        // Both branches use the same subject key, "SUJET_MESSAGE_118" plus the sex
                        // string, with #j1 replaced by the name; this one passes the player id,
                        // the other passes the name instead.
                        Messageries.Messagerie_SVC.envoyerEmail(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, from, LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_118" + niveauSexe).Replace("#j1", joueur.EtatCivil.NomComplet), TYPE_MESSAGE_FINCURSUS_JOUEUR_PASSE_PRO, 0, idEquipe, id_competition, joueur.EtatCivil.IdJoueur, 0, 0, 0, 0, sexe);
                    }
                    else
                    {
                        Messageries.Messagerie_SVC.envoyerEmail(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle, from, LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_118" + niveauSexe).Replace("#j1", nom), TYPE_MESSAGE_FINCURSUS_JOUEUR, nom, idEquipe, id_competition, 0, 0, 0, 0, 0, sexe);
                    }
                }


            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Genere tous les cursus non associés aux joueurs
        /// </summary>
        public static void GenererTousLesCursusManquants() 
        {
            // One transaction wraps every record created here; an exception stops the loops and is
            // logged, and the commit at the end still runs, keeping the records already added.
            System.Data.SQLite.SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();
            try
            {
                List<CompetitionClub> competitions_club = Competitions.Clubs.CompetitionsClubs_SVC.RechercherToutesLesCompetitions(false);
                for (int i = 0; i < competitions_club.Count; i++)
                {
                    if (competitions_club[i].Regles.AUnCursus)
                    {
                        List<int> liste_equipes_comp = competitions_club[i].ListEquipes;
                        for (int j = 0; j < liste_equipes_comp.Count; j++)
                        {
                            List<Joueur> liste_joueurs_equipes = Joueurs_SVC.RechercherJoueursEquipe(liste_equipes_comp[j]);
                            for (int k = 0; k < liste_joueurs_equipes.Count; k++)
                            {
                                // Only players without a record in that competition get one, so
                                // running this again adds nothing for players already covered.
                                if (liste_joueurs_equipes[k].RechercherLeCursusDuJoueurDansLaCompetition(competitions_club[i].Id, true) == null)
                                    AjouterUnCursusAuJoueur(liste_joueurs_equipes[k], competitions_club[i].Id);
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, nomClasse + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod());
            }
            Connexion_Bdd.CommiterTransaction(transaction);
        }
    }
}
