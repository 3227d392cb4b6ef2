/*
 * Service for players held in memory. Lookups go through Joueurs_Memoire.CorrespondanceIdJoueurs,
 * an id-to-index map into Joueurs_Memoire.ListeJoueurs, and ids missing from the map are loaded
 * from the database through Joueurs_DAO and InstancierJoueur without being cached. Roster moves,
 * retirements and deletions edit the team lists in EquipesClubs_Memoire and the player objects,
 * and write the matching rows through the DAO. SupprimerUnJoueur leaves null slots that
 * CreateHastable compacts before it rebuilds the map, and RechercherJoueurParId triggers that
 * rebuild itself when it meets a stale index. Periodic passes handle daily contract endings,
 * ageing, fatigue and injuries inside one transaction, monthly or yearly language and affinity
 * growth, and retirement draws, all using the shared Partie_Memoire.random. The rest turns player
 * data into random trade or recruitment picks, star ratings, and localised strings, colours and
 * images.
 */
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Data.SQLite;
using LibBDD;
using LibCONSTANTES.Competitions;
using LibCONSTANTES.Competitions.Clubs;
using LibDAO.Joueurs;
using LibDAO.Contrats;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMEMOIRE.Options;
using LibMETIER;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Geographie;
using LibMETIER.Humains.Affinites;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibMETIER.Joueurs.Morals;
using LibMETIER.Joueurs.Morals.Negatifs;
using LibMETIER.Contrats;
using LibMETIER.Scouting;
using LibMEMOIRE.Equipes;
using LibMEMOIRE.Joueurs;
using LibSVC.Equipes;
using LibSVC.Messageries;
using LibSVC.Humains;
using LibSVC.Geographie;
using LibSVC.Comparaisons;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes.Staffs;
using LibSVC.Contrats;
using LibSVC.Coachs;
using LibTRANSVERSE.Helper;
using LibSVC.Entrainements;
using System.Globalization;
using LibMETIER.Contrats;
using LibSVC.Tactiques;
using LibSVC.Scouting;
using LibSVC.Devises;
using LibSVC.Design;
using UnityEngine;
using LibTRANSVERSE;

namespace LibSVC.Joueurs
{
    public class Joueurs_SVC
    {
        /// <summary>
        /// Class name put in front of every Monitoring.Exception message, followed by " &gt; " and
        /// the method name. The recruitment handlers of the seven-parameter overload insert a
        /// branch label between the two.
        /// </summary>
        private const string nomClasse = "Joueurs_SVC";

        /// <summary>
        /// Attaches display notes and scouting report to a loaded player. When no notes exist,
        /// hidden notes are created and saved for his team. Interests are loaded from the database
        /// unless the caller passes them, and the national team is resolved only when a country has
        /// been chosen.
        /// </summary>
        public static Joueur InstancierJoueur(Joueur jou, AfficherNotes affichageNotes, RapportScouting rapport, List<JoueurInteret> _interets = null)
        {
            // Errors in any step are logged and the player is still returned, possibly with only
            // part of these fields set.
            try
            {
                // A null player skips every step, and null is returned unchanged.
                if (jou != null)
                {
                    // Whatever the caller passes replaces the player's current notes and report,
                    // null included. A null report stays null, while null notes are rebuilt just
                    // below.
                    jou.AffichageNotes = affichageNotes;
                    jou.RapportSurLeJoueur = rapport;
                    if (jou.AffichageNotes == null)
                    {
                        // Fresh notes get the player's team id and player id before
                        // AfficherNotes_SVC.Creer saves them, so the stored row is linked to both
                        // from the start.
                        jou.AffichageNotes = new AfficherNotes(false);
                        jou.AffichageNotes.IdEquipe = jou.EtatCivil.IdEquipe;
                        jou.AffichageNotes.IdJoueur = jou.EtatCivil.IdJoueur;
                        AfficherNotes_SVC.Creer(jou.AffichageNotes);
                    }
                    else
                    {
                        // Loaded notes only get their team id refreshed from the player's current
                        // team. The player id they carry is left as loaded.
                        jou.AffichageNotes.IdEquipe = jou.EtatCivil.IdEquipe;
                    }
                    // A caller that already holds the interests passes them to avoid one query per
                    // player.
                    if (_interets == null)
                        jou.Mental.ListeInterets = Interets_Equipes_SVC.RechercherTousLesInteretsDUnJoueur(jou.EtatCivil.IdJoueur);
                    else
                        jou.Mental.ListeInterets = _interets;

                    // Only a positive chosen country resolves the national team, looked up for the
                    // player's sex. Otherwise EquipeNationaleChoisie keeps whatever value it was
                    // loaded with.
                    if (jou.EtatCivil.IdPaysSelectionChoisie > 0)
                        jou.EtatCivil.EquipeNationaleChoisie = LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleIdParPays(jou.EtatCivil.IdPaysSelectionChoisie, jou.EtatCivil.Sexe);
                }
            }
            catch (Exception e)
            {
                // The exception is only logged, so callers always get the player back and can't
                // tell whether the notes or interests were attached.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("InstancierJoueur"));
            }
            return jou;
        }

        public static void EnleverJoueur(int idj)
        {
            int i = ((int)Joueurs_Memoire.CorrespondanceIdJoueurs[idj]);
        }

        /// <summary>
        /// Null slots left by SupprimerUnJoueur are removed before indexing, so every id maps to
        /// its real position in ListeJoueurs. Dictionary.Add throws on a duplicate id, which is
        /// caught and leaves the map filled only up to that point.
        /// </summary>
        public static void CreateHastable()
        {
            try
            {
                Joueurs_Memoire.ListeJoueurs.RemoveAll(u => (u == null));
                // The map is emptied before it is refilled, so the ids of players whose slots were
                // compacted away no longer point at a stale index.
                Joueurs_Memoire.CorrespondanceIdJoueurs.Clear();
                // Each key maps to the player's position after compaction. RechercherJoueurParId
                // checks that position against EtatCivil.IdJoueur to detect a stale map.
                for (int i = 0; i < Joueurs_Memoire.ListeJoueurs.Count; i++)
                {
                    Joueurs_Memoire.CorrespondanceIdJoueurs.Add(Joueurs_Memoire.ListeJoueurs[i].EtatCivil.IdJoueur, i);
                }
                // Roster ids with no player in memory are dropped. i2 is decremented after
                // RemoveAt so the element that slid into the freed index is not skipped.
                for (int i = 0; i < EquipesClubs_Memoire.ListeEquipe.Count; i++)
                {
                    for (int i2 = 0; i2 < EquipesClubs_Memoire.ListeEquipe[i].ListeJoueurs.Count; i2++)
                    {
                        // This pass runs only after the map is complete, so membership here means
                        // the player exists somewhere in ListeJoueurs, whatever team id he holds.
                        if (!Joueurs_Memoire.CorrespondanceIdJoueurs.ContainsKey(EquipesClubs_Memoire.ListeEquipe[i].ListeJoueurs[i2]))
                        {
                            EquipesClubs_Memoire.ListeEquipe[i].ListeJoueurs.RemoveAt(i2);
                            i2--;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // After a duplicate id the roster clean-up is skipped as well, and ids missing
                // from the map are then served by RechercherJoueurParId from the database.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("CreateHastable"));
            }
        }


        /// <summary>
        /// Moves a non-retired player onto team idt. He leaves the roster of the first team in
        /// EquipesClubs_Memoire, joins idt's roster and gets idt as his in-memory team id. The
        /// database team id is not written here, and AjouterJoueur follows this call with
        /// UpdateTeamId for that.
        /// </summary>
        public static void AjouterJoueurDansEquipe(int idt, Joueur joueur)
        {
            try
            {
                // Retired players are never put on a roster.
                if (joueur.EtatCivil.Retraite == 0)
                {
                    try
                    {
                        // The player is taken off the first team in the memory list. Any failure
                        // there is swallowed so the move still happens.
                        Equipe _me = EquipesClubs_Memoire.ListeEquipe[0];
                        // Remove drops only the first matching id and does nothing when the id is
                        // absent, so a player not on that roster is unaffected.
                        _me.ListeJoueurs.Remove(joueur.EtatCivil.IdJoueur);
                    }
                    catch
                    {
                    }
                    // If this lookup gives null, the Add below throws and the outer catch logs it.
                    // The player keeps his old team id, but the removal above has already
                    // happened.
                    EquipeClub _me2 = EquipesClubs_SVC.RechercherEquipeParId(idt);
                    // There is no duplicate test, so the same id can end up listed twice if the
                    // player is already on this roster.
                    _me2.ListeJoueurs.Add(joueur.EtatCivil.IdJoueur);
                    joueur.EtatCivil.IdEquipe = idt;
                    // Foreign counts are only refreshed for real clubs (id > 0).
                    if (idt > 0)
                    {
                        EquipesClubs_SVC.UpdateNbEtrangers(_me2);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are only logged, so callers get no signal that the move did not happen.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterJoueurDansEquipe"));
            }
        }


        /// <summary>
        /// Adds the player to a team's ListeJoueursADisposition without changing his own team
        /// fields. A team that can't be found is ignored silently, and the id is appended even if
        /// it is already listed.
        /// </summary>
        public static void AjouterJoueurADispositionDansEquipe(Joueur joueur, int id_equipe)
        {
            try
            {
                Equipe _me2 = Equipes_SVC.RechercherEquipeParId(id_equipe);
                if (_me2 != null)
                {
                    _me2.ListeJoueursADisposition.Add(joueur.EtatCivil.IdJoueur);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterJoueurADispositionDansEquipe"));
            }
        }


        /// <summary>
        /// Puts a youth player's id on a club roster and copies the club's IdEquipe to him in
        /// memory. Unlike AjouterJoueurDansEquipe, there is no retirement test, no removal from
        /// another roster, no foreign-count update and no database write.
        /// </summary>
        public static void AjouterEspoirDansEquipe(int idt, int idj)
        {
            try
            {
                // If the player can't be found, j is null. The roster Add still runs, and the
                // assignment below then throws into the catch, leaving the id on the roster.
                Joueur j = RechercherJoueurParId(idj);
                EquipesClubs_SVC.RechercherEquipeParId(idt).ListeJoueurs.Add(idj);
                j.EtatCivil.IdEquipe = EquipesClubs_SVC.RechercherEquipeParId(idt).IdEquipe;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterEspoirDansEquipe"));
            }
        }


        /// <summary>
        /// The four name helpers are direct pass-throughs to Joueurs_DAO, each taking a nationality
        /// id and a sex.
        /// </summary>
        public static string rechercherUnPrenomAuHasard(int id_nationalite, Byte sexe)
        {
            return Joueurs_DAO.rechercherUnPrenomAuHasard(id_nationalite, sexe);
        }


        public static List<string> rechercherListePrenomAuHasard(int id_nationalite, Byte sexe)
        {
            return Joueurs_DAO.rechercherListePrenomAuHasard(id_nationalite, sexe);
        }


        public static string rechercherUnNomAuHasard(int id_nationalite, Byte sexe)
        {
            return Joueurs_DAO.rechercherUnNomAuHasard(id_nationalite, sexe);
        }


        public static List<string> rechercherListeNomAuHasard(int id_nationalite, Byte sexe)
        {
            return Joueurs_DAO.rechercherListeNomAuHasard(id_nationalite, sexe);
        }


        /// <summary>
        /// The one-field lookups that follow all dereference RechercherJoueurParId's result. An id
        /// that is neither in memory nor loadable therefore throws NullReferenceException in the
        /// caller.
        /// </summary>
        public static Byte RechercherSexeJoueur(int id_joueur)
        {
            return RechercherJoueurParId(id_joueur).EtatCivil.Sexe;
        }


        public static int RechercherEquipeIdJoueur(int id_joueur)
        {
            return RechercherJoueurParId(id_joueur).EtatCivil.IdEquipe;
        }


        public static string RechercherNomCompletJoueur(int id_joueur)
        {
            return RechercherJoueurParId(id_joueur).EtatCivil.NomComplet;
        }


        public static string RechercherNomCourtJoueur(int id_joueur)
        {
            return RechercherJoueurParId(id_joueur).EtatCivil.NomCourt;
        }


        public static string RechercherNomJoueur(int id_joueur)
        {
            return RechercherJoueurParId(id_joueur).EtatCivil.Joueur_nom;
        }


        public static JoueurEtatCivil RechercherJoueurEtatCivil(int id_joueur)
        {
            return RechercherJoueurParId(id_joueur).EtatCivil;
        }

        /// <summary>
        /// Returns the whole JoueurEtat held in EtatDuJoueur, not a single morale value.
        /// </summary>
        public static JoueurEtat RechercherJoueurMoral(int idj)
        {
            return RechercherJoueurParId(idj).EtatDuJoueur;
        }


        public static JoueurAptitudes RechercherJoueurAptitudes(int id_joueur)
        {
            return RechercherJoueurParId(id_joueur).Aptitudes;
        }


        /// <summary>
        /// Pass-through to Joueurs_DAO with the player and team ids.
        /// </summary>
        public static int RechercherCountStatJoueurMoyenne(int idj, int id_equipe)
        {
            return Joueurs_DAO.RechercherCountStatJoueurMoyenne(idj, id_equipe);
        }


        /// <summary>
        /// Loads the player from the database as of the current game date. His display notes are
        /// read with 0 as the second argument, he gets no scouting report, and his interests are
        /// queried from the database. The result is not put into Joueurs_Memoire, so each call for
        /// the same id reads the database again.
        /// </summary>
        public static Joueur RechercherJoueurComplet(int idj)
        {
            return InstancierJoueur(Joueurs_DAO.RechercherJoueurComplet(idj, Partie_Memoire.DateActuelle), Joueurs_DAO.RechercherAffichagesNotes(idj, 0), null, null);
        }

        public static Joueur RechercherJoueurParId(int idj)
        {
            try
            {
                // An id in the map is served from memory, and any other id is loaded in full from
                // the database. When the stored index points at a different player the map is
                // rebuilt. Any exception returns null, so callers must expect null.
                if (Joueurs_Memoire.CorrespondanceIdJoueurs.ContainsKey(idj))
                {
                    int index = Convert.ToInt32(Joueurs_Memoire.CorrespondanceIdJoueurs[idj]);
                    // A null slot left by SupprimerUnJoueur throws on this access, and the catch
                    // below turns it into a null result.
                    if (Joueurs_Memoire.ListeJoueurs[index].EtatCivil.IdJoueur != idj)
                    {
                        CreateHastable();
                        // After the rebuild the id may be gone, for example when its slot was null
                        // and got compacted away. It is then loaded from the database instead.
                        if (!Joueurs_Memoire.CorrespondanceIdJoueurs.ContainsKey(idj))
                            return RechercherJoueurComplet(idj);
                        index = Convert.ToInt32(Joueurs_Memoire.CorrespondanceIdJoueurs[idj]);
                    }
                    return Joueurs_Memoire.ListeJoueurs[index];
                }
                else
                {
                    return RechercherJoueurComplet(idj);
                }
            }
            catch 
            {
                return null;
            }
        }


        public static JoueurMental RechercherJoueurMental(int idj)
        {
            return RechercherJoueurParId(idj).Mental;
        }


        public static AfficherNotes RechercherAffichageNotes(int idj)
        {
            return RechercherJoueurParId(idj).AffichageNotes;
        }

        public static double RechercherJoueurMoyenne(int idj)
        {
            return RechercherJoueurParId(idj).Aptitudes.Moyenne;
        }

        /// <summary>
        /// The returned list is new but holds the same Joueur objects, null slots included.
        /// Changing a player through it changes memory, while adding or removing entries does not.
        /// </summary>
        public static List<Joueur> RechercherTousLesJoueurs()
        {
            List<Joueur> list = new List<Joueur>();
            for (int i = 0; i < Joueurs_Memoire.ListeJoueurs.Count; i++)
            {
                list.Add(Joueurs_Memoire.ListeJoueurs[i]);
            }
            return list;
        }

        /// <summary>
        /// There is no null test here, unlike RechercherIdTousLesJoueurs, so this expects a
        /// compacted list. Any non-zero Blesse value counts as injured.
        /// </summary>
        public static List<Joueur> RechercherTousLesJoueursBlesses()
        {
            return Joueurs_Memoire.ListeJoueurs.Where(u => u.Blesse != 0).ToList();
        }

        public static List<Joueur> RechercherTousLesJoueursQuiPeuventJouerPourLePays(int id_pays, Byte sexe)
        {
            // If the country lookup gives null, the query only throws when a player with no chosen
            // country reaches the nationality test. The && order skips that test for everyone
            // else.
            Pays pays = Pays_SVC.RechercherPaysParId(id_pays);
            // Example: a player with no chosen country whose second nationality belongs to the
            // country qualifies. Once he has chosen another country he no longer qualifies,
            // whatever his nationalities.
            return new List<Joueur>(Joueurs_Memoire.ListeJoueurs.Where(u => u.EtatCivil.Sexe == sexe && u.EtatCivil.RetraiteInternationale == 0 && (u.EtatCivil.IdPaysSelectionChoisie == id_pays || (u.EtatCivil.IdPaysSelectionChoisie == 0 && (pays.EstCeQueLaNationaliteEstContenue(u.EtatCivil.Nationalite) || pays.EstCeQueLaNationaliteEstContenue(u.EtatCivil.Nationalite_bis))))));
        }

        /// <summary>
        /// Ids of every non-retired player, in memory order, with null slots skipped. The
        /// recruitment search uses this as its pool for loans and transfers.
        /// </summary>
        public static List<int> RechercherIdTousLesJoueurs(bool bdd)
        {
            List<int> list = new List<int>();
            for (int i = 0; i < Joueurs_Memoire.ListeJoueurs.Count; i++)
            {
                if (Joueurs_Memoire.ListeJoueurs[i] != null && Joueurs_Memoire.ListeJoueurs[i].EtatCivil.Retraite == 0)
                {
                    list.Add(Joueurs_Memoire.ListeJoueurs[i].EtatCivil.IdJoueur);
                }
            }
            return list;
        }

        /// <summary>
        /// Null slots are counted until CreateHastable compacts the list.
        /// </summary>
        public static int RechercherCountJoueurs()
        {
            return Joueurs_Memoire.ListeJoueurs.Count;
        }

        /// <summary>
        /// Keeps players whose team id is positive, whose team's championship id is positive, and
        /// whose championship Competitions_SVC reports as playable. The &amp;&amp; chain runs the
        /// championship lookup only for players with a team, and the playability test only for a
        /// positive championship id.
        /// </summary>
        public static List<Joueur> RechercherTousLesJoueursJouables(bool bdd)
        {
            List<Joueur> list = new List<Joueur>();            
            int id_champ;            
            for (int i = 0; i < Joueurs_Memoire.ListeJoueurs.Count; i++)
            {
                if (Joueurs_Memoire.ListeJoueurs[i].EtatCivil.IdEquipe > 0
                    && (id_champ = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(Joueurs_Memoire.ListeJoueurs[i].EtatCivil.IdEquipe)) > 0
                    && Competitions_SVC.EstCeQueLeChampionnatEstJouable(id_champ))
                {
                    list.Add(Joueurs_Memoire.ListeJoueurs[i]);
                }
            }
            return list;
        }

        public static List<Joueur> RechercherTousLesJoueursJeunes()
        {
            // Statut 1 players who are not retired. Where().ToList() already builds a list, which
            // the constructor copies once more.
            return new List<Joueur>(Joueurs_Memoire.ListeJoueurs.Where(u => u.Statut == 1 && u.EtatCivil.Retraite == 0).ToList());
        }

        public static List<Joueur> RechercherTousLesJoueursJeunesPourLeRecrutement(int age_min, int age_max, Byte sexe, int nationalite)
        {
            return new List<Joueur>();
        }

        /// <summary>
        /// Players of the given sex with team id 0 and no signed contract found by Contrats_SVC,
        /// best average first. The contract lookup runs once for each candidate.
        /// </summary>
        public static List<Joueur> RechercherTousLesJoueursPourLeRecrutementNonJouable(Byte sexe)
        {
            List<Joueur> list = new List<Joueur>();
            for (int i = 0; i < Joueurs_Memoire.ListeJoueurs.Count; i++)
            {
                if (Joueurs_Memoire.ListeJoueurs[i].EtatCivil.IdEquipe == 0 && Joueurs_Memoire.ListeJoueurs[i].EtatCivil.Sexe == sexe && LibSVC.Contrats.Contrats_SVC.rechercherContratSigneJoueur(Joueurs_Memoire.ListeJoueurs[i].EtatCivil.IdJoueur) == null)
                {
                    list.Add(Joueurs_Memoire.ListeJoueurs[i]);

                }
            }
            // OrderByDescending is a stable sort, so players with equal averages keep their memory
            // order.
            list = list.OrderByDescending(u => u.EtatCivil.Moyenne).ToList();
            return list;
        }

        /// <summary>
        /// Builds per-position benchmarks for the team and passes them to
        /// RechercherJoueurHasardPourTradeSelonPoste. The sort is done on equipe.ListeJoueurs
        /// itself, so the team's roster stays in average order after the call.
        /// </summary>
        public static int RechercherJoueurHasardPourTrade(EquipeClub equipe)
        {
            try
            {

                // The game-wide generator, so trade picks follow the same random sequence as the
                // rest of the game.
                System.Random _random = Partie_Memoire.random;

                // The roster is sorted by average in descending order, so the first three ids are
                // the team's best players. The loop below reads indexes 0 to 2 and throws if the
                // roster has fewer than three, which is caught and turns into 0.
                equipe.ListeJoueurs.Sort(ComparaisonJoueurs.TrierJoueursIntParMoyenneDesc);

                // Indexed by TypesPostes. A slot at 0 is open with no benchmark, -1 is locked by
                // one of the top three, and a positive value is the best bench average at that
                // position.
                double[] poste = new double[6];

                // Each of the three best players locks his first 100-rated position with -1. The
                // else-if chain means only one position per player is locked.
                for (int j = 0; j < 3; j++)
                {
                    // Only a rating of exactly 100 counts as playing a position, both here and in
                    // the candidate filter.
                    JoueurAptitudes apt = RechercherJoueurAptitudes(equipe.ListeJoueurs[j]);
                    Int32[] poste_joueur = apt.Poste;
                    if (poste_joueur[(int)TypesPostes.MENEUR] == 100)
                        poste[(int)TypesPostes.MENEUR] = -1;
                    else if (poste_joueur[(int)TypesPostes.ARRIERE] == 100)
                        poste[(int)TypesPostes.ARRIERE] = -1;
                    else if (poste_joueur[(int)TypesPostes.AILIER] == 100)
                        poste[(int)TypesPostes.AILIER] = -1;
                    else if (poste_joueur[(int)TypesPostes.INTERIEUR] == 100)
                        poste[(int)TypesPostes.INTERIEUR] = -1;
                    else if (poste_joueur[(int)TypesPostes.PIVOT] == 100)
                        poste[(int)TypesPostes.PIVOT] = -1;
                }
                // For the rest of the roster, each still-open position keeps the best average
                // found among players rated 100 there. Again only the first matching open position
                // is updated per player.
                for (int j = 3; j < equipe.ListeJoueurs.Count; j++)
                {
                    // Example: if bench players rated 100 at MENEUR have averages 10.8 and 11.2,
                    // that slot ends at 11.2. With none, it stays at 0.
                    JoueurAptitudes apt2 = RechercherJoueurAptitudes(equipe.ListeJoueurs[j]);
                    Int32[] poste_joueur = apt2.Poste;
                    if (poste[(int)TypesPostes.MENEUR] >= 0 && poste_joueur[(int)TypesPostes.MENEUR] == 100 &&
                        apt2.Moyenne > poste[(int)TypesPostes.MENEUR]) poste[(int)TypesPostes.MENEUR] = apt2.Moyenne;
                    else if (poste[(int)TypesPostes.ARRIERE] >= 0 && poste_joueur[(int)TypesPostes.ARRIERE] == 100 &&
                        apt2.Moyenne > poste[(int)TypesPostes.ARRIERE]) poste[(int)TypesPostes.ARRIERE] = apt2.Moyenne;
                    else if (poste[(int)TypesPostes.AILIER] >= 0 && poste_joueur[(int)TypesPostes.AILIER] == 100 &&
                        apt2.Moyenne > poste[(int)TypesPostes.AILIER]) poste[(int)TypesPostes.AILIER] = apt2.Moyenne;
                    else if (poste[(int)TypesPostes.INTERIEUR] >= 0 && poste_joueur[(int)TypesPostes.INTERIEUR] == 100 &&
                        apt2.Moyenne > poste[(int)TypesPostes.INTERIEUR]) poste[(int)TypesPostes.INTERIEUR] = apt2.Moyenne;
                    else if (poste[(int)TypesPostes.PIVOT] >= 0 && poste_joueur[(int)TypesPostes.PIVOT] == 100 &&
                        apt2.Moyenne > poste[(int)TypesPostes.PIVOT]) poste[(int)TypesPostes.PIVOT] = apt2.Moyenne;
                }

                // Picks among players of other teams, and gives 0 back when nobody fits.
                return RechercherJoueurHasardPourTradeSelonPoste(poste, _random, equipe.IdEquipe);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourTrade"));
                // Fewer than three players, a player that can't be found or any other failure
                // gives 0, the same value as finding no candidate.
                return 0;
            }
        }

        /// <summary>
        /// Recherche d'un joueur pour le trade
        /// </summary>
        /// <param name="poste"></param>
        /// <returns></returns>
        private static int RechercherJoueurHasardPourTradeSelonPoste(double[] poste, System.Random q, int id_equipe)
        {
            // A slot left at 0 accepts any candidate rated 100 there with an average above 0.5, so
            // a position with no bench player rated 100 is the easiest to fill. A locked slot at
            // -1 accepts nobody. Benchmarks come from Aptitudes.Moyenne, while candidates are
            // compared by EtatCivil.Moyenne.
            try
            {
                // Trade candidates are only looked up among the teams of championship 44.
                List<Joueur> list = RechercherJoueursChampionnat(Competitions_CONSTANTES.ID_NBA);
                // A trade candidate must play for another team listed in
                // NBA_CONSTANTES.IDT_EQUIPES, be rated 100 at an open position, and beat the
                // team's best player there by more than 0.5. Example: a best bench point guard at
                // 11.2 needs a candidate above 11.7. Ordering by q.Next() shuffles the matches so
                // FirstOrDefault picks one at random, and it gives 0 when none match.
                int id_joueur = list.Where(i => (i.EtatCivil.IdEquipe != id_equipe && NBA_CONSTANTES.IDT_EQUIPES.Contains(i.EtatCivil.IdEquipe)) &&
                (poste[(int)TypesPostes.MENEUR] > -1 && i.Aptitudes.Aptitude_meneur == 100 && i.EtatCivil.Moyenne > poste[(int)TypesPostes.MENEUR] + 0.5 ||
                (poste[(int)TypesPostes.ARRIERE] > -1 && i.Aptitudes.Aptitude_arriere == 100 && i.EtatCivil.Moyenne > poste[(int)TypesPostes.ARRIERE] + 0.5) ||
                (poste[(int)TypesPostes.AILIER] > -1 && i.Aptitudes.Aptitude_ailier == 100 && i.EtatCivil.Moyenne > poste[(int)TypesPostes.AILIER] + 0.5) ||
                (poste[(int)TypesPostes.INTERIEUR] > -1 && i.Aptitudes.Aptitude_interieur == 100 && i.EtatCivil.Moyenne > poste[(int)TypesPostes.INTERIEUR] + 0.5) ||
                (poste[(int)TypesPostes.PIVOT] > -1 && i.Aptitudes.Aptitude_pivot == 100 && i.EtatCivil.Moyenne > poste[(int)TypesPostes.PIVOT] + 0.5))
                  ).Select(i => i.EtatCivil.IdJoueur).OrderBy(x => q.Next()).FirstOrDefault();
                // The selected int is 0 when nothing matched, and any non-positive id is reported
                // as 0 as well.
                if (id_joueur > 0)
                    return id_joueur;
                return 0;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourTradeSelonPoste"));
                return 0;
            }
        }

        /// <summary>
        /// Concatenates the rosters of every team in the championship, each already sorted by
        /// average. If the competition lookup gives null, this throws to the caller, and in the
        /// trade search that is caught and gives 0.
        /// </summary>
        private static List<Joueur> RechercherJoueursChampionnat(int id_championnat)
        {
            List<Joueur> list = new List<Joueur>();
            CompetitionClub championnat = CompetitionsClubs_SVC.RechercherCompetitionParId(id_championnat);
            for (int i = 0; i < championnat.ListEquipes.Count; i++)
            {
                list.AddRange(RechercherJoueursEquipe(championnat.ListEquipes[i]));
            }
            return list;
        }

        /// <summary>
        /// Documentation -> Le principe est de choisir ensuite dans une liste la 'personne' la plus intéressante selon le poste recherché
        /// </summary>
        /// <returns>L'id du joueur correspondant à ces critères</returns>
        public static int RechercherJoueurHasardPourRecrutement(int idt, int[] Poste, long valmin, long valmax, int ChienMax, int pret_chance, int transfert_chance, int type_joueur)
        {
            // 0 means nothing found. It is also the result of any failure before a player is
            // accepted.
            int retour_int = 0;
            try
            {                                
                System.Random _random = Partie_Memoire.random;
                // chien counts loop passes, not players examined. A pass whose branch throws still
                // counts, because the inner catches let the loop reach the increment.
                int chien = 0;
                bool trouve = false;
                // Only transfert_chance == 1 turns on the transfer branch. Transfer wins over loan
                // when both are set, because it is tested first inside the loop.
                bool transfert = transfert_chance == 1;
                bool pret = false;
                // pret_chance picks the odds of switching to a loan search: 1 gives 1 in 40, 2
                // gives 1 in 25, 3 gives 1 in 15. Any other value never tries a loan.
                switch (pret_chance)
                {
                    case 1:
                        // Random.Next(0, 40) returns 0 to 39, so exactly one value in 40 turns the
                        // loan on. The other cases work the same way with 25 and 15.
                        if (_random.Next(0, 40) == 1)
                        {
                            pret = true;
                        }
                        break;
                    case 2:
                        if (_random.Next(0, 25) == 1)
                        {
                            pret = true;
                        }
                        break;
                    case 3:
                        if (_random.Next(0, 15) == 1)
                        {
                            pret = true;
                        }
                        break;
                }
                // Loans are only possible from July to November. Outside those months pret is
                // forced false whatever the random draw gave.
                if ((Partie_Memoire.DateActuelle.Month < 7) || (Partie_Memoire.DateActuelle.Month > 11))
                {
                    pret = false;
                }
                // If this lookup gives null, the next line throws and the outer catch makes the
                // search return 0 at once.
                EquipeClub _me = EquipesClubs_SVC.RechercherEquipeParId(idt);
                // With no championship the club's own country is used. The starting value 1 is
                // overwritten in both branches.
                int id_pays = 1;
                if (_me.ChampionnatId > 0)
                {
                    id_pays = CompetitionsClubs_SVC.RechercherCompetitionParId(_me.ChampionnatId).ChampionnatPays;
                }
                else
                {
                    id_pays = _me.PaysId;
                }
                // A club without a championship passes a default-constructed Competition to the
                // quota lookups below.
                Competition comp = new Competition();
                if (_me.ChampionnatId > 0)
                {
                    comp = Competitions_SVC.RechercherCompetitionParId(_me.ChampionnatId);
                }
                // Both flags start true, meaning the quotas still have room. The nationality
                // filters in each branch only restrict candidates when a flag is false.
                bool etrangers2 = true;
                bool usa2 = true;
                // Championship 44 is exempt from the foreign and USA quotas. Elsewhere, once the
                // foreign quota is full, only players whose nationality equals the championship
                // country are kept. Once only the USA quota is full, players of nationality 2 are
                // dropped.
                if (_me.ChampionnatId != Competitions_CONSTANTES.ID_NBA)
                {
                    if (_me.NbEtrangers >= CompetitionsClubs_SVC.RechercherEtrangerMax(comp))
                    {
                        etrangers2 = false;
                        usa2 = false;
                    }
                    else
                    {
                        if (_me.NbUSA >= CompetitionsClubs_SVC.RechercherUSAMax(comp))
                        {
                            usa2 = false;
                        }
                    }
                }
                // Holds the random start index into list, not a player id.
                int id_joueur = 0;
                List<int> list = new List<int>();
                Joueur j = null;
                // Loans and transfers draw from every non-retired player. A plain signing draws
                // only from the roster held under team id 0.
                if (pret || transfert)
                {
                    list = RechercherIdTousLesJoueurs(false);
                    // The start index is random so repeated calls don't always try the same
                    // players first. Random.Next(0, 0) returns 0, so an empty list still yields
                    // index 0.
                    id_joueur = _random.Next(0, list.Count);
                }
                else
                {
                    list = RechercherJoueursIdEquipe(0);
                    id_joueur = _random.Next(0, list.Count);
                }
                // rotation is the cursor into list, starting at the random index.
                int rotation = id_joueur;
                try
                {
                    // The loop stops on a hit or after 30 + ChienMax passes. Exceptions raised
                    // inside a branch are logged and the loop goes on, so one bad player record
                    // never aborts the whole search.
                    while (!trouve && chien < (30 + ChienMax))
                    {
                        // Branch order is transfer, then loan, then free agent. transfert and pret
                        // never change inside the loop, so one call searches a single pool with a
                        // single set of filters.
                        if (transfert)
                        {
                            // An empty pool throws on list[0] outside the inner try. The outer
                            // catch logs it and the method returns 0.
                            j = RechercherJoueurParId(list[rotation]);
                            try
                            {
                                // A null player throws on this dereference before the cursor
                                // moves, so the same id is tried again on every remaining pass.
                                int[] apt = j.Aptitudes.Poste;
                                // Transfer targets must be under contract with a club outside
                                // championship 44, injury level at most 1, value inside the
                                // current window, at least the requested aptitude on every
                                // position, not retired, and not already on loan.
                                if (j != null && (etrangers2 || (!etrangers2 && id_pays == j.EtatCivil.Nationalite)) &&
                                    j.Statut == 0 && (usa2 || (!usa2 && j.EtatCivil.Nationalite != 2)) &&
                                    j.EtatCivil.IdEquipe > 0 && EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(j.EtatCivil.IdEquipe) != Competitions_CONSTANTES.ID_NBA &&
                                    j.Blesse <= 1 && j.Aptitudes.Valeur >= valmin && j.Aptitudes.Valeur <= valmax &&
                                    apt[(int)TypesPostes.MENEUR] >= Poste[(int)TypesPostes.MENEUR] &&
                                    apt[(int)TypesPostes.ARRIERE] >= Poste[(int)TypesPostes.ARRIERE] &&
                                    apt[(int)TypesPostes.AILIER] >= Poste[(int)TypesPostes.AILIER] &&
                                    apt[(int)TypesPostes.INTERIEUR] >= Poste[(int)TypesPostes.INTERIEUR] &&
                                    apt[(int)TypesPostes.PIVOT] >= Poste[(int)TypesPostes.PIVOT] && 
                                    j.EtatCivil.Retraite == 0 &&
                                    !LibSVC.Contrats.Pret_SVC.IsJoueurPrete(j.EtatCivil.IdEquipe, j.EtatCivil.IdJoueur))
                                {
                                    // Setting trouve ends the loop at the next while test. chien
                                    // and the value window are still updated once more.
                                    retour_int = j.EtatCivil.IdJoueur;
                                    trouve = true;
                                }
                                else
                                {
                                    // On a miss the cursor jumps a random 1 to Count-1 places and
                                    // falls back to 0 when it passes the end, so every draw is
                                    // equally likely to land anywhere. With a single-element list,
                                    // Next(1, 1) returns 1 and the cursor wraps straight back to
                                    // 0.
                                    rotation += _random.Next(1, list.Count);
                                    if (rotation >= list.Count)
                                    {
                                        rotation = 0;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));
                            }
                        }
                        else
                        {
                            if (pret)
                            {
                                // Same cursor handling as the transfer branch, over the same list
                                // of all non-retired players.
                                j = RechercherJoueurParId(list[rotation]);
                                try
                                {
                                    // A loan target must sit in [team average - 0.5, team average
                                    // + 2). With a team average of 11, players from 10.5 up to
                                    // just under 13 qualify.
                                    double moyenne_equipe = EquipesClubs_SVC.GetMoyenneEquipe(idt);
                                    // No Valeur window is tested in this branch, so the widening
                                    // of valmin and valmax has no effect on loans. The average
                                    // band around the team decides instead.
                                    int[] apt = j.Aptitudes.Poste;
                                    if (j != null && (etrangers2 || (!etrangers2 && id_pays == j.EtatCivil.Nationalite)) &&
                                    j.Statut == 0 && (usa2 || (!usa2 && j.EtatCivil.Nationalite != 2)) &&
                                    j.EtatCivil.IdEquipe > 0 && EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(j.EtatCivil.IdEquipe) != Competitions_CONSTANTES.ID_NBA &&
                                    j.EtatCivil.Moyenne >= moyenne_equipe - 0.5 && j.EtatCivil.Moyenne < moyenne_equipe + 2 && j.Blesse <= 1 &&                                    
                                    apt[(int)TypesPostes.MENEUR] >= Poste[(int)TypesPostes.MENEUR] &&
                                    apt[(int)TypesPostes.ARRIERE] >= Poste[(int)TypesPostes.ARRIERE] &&
                                    apt[(int)TypesPostes.AILIER] >= Poste[(int)TypesPostes.AILIER] &&
                                    apt[(int)TypesPostes.INTERIEUR] >= Poste[(int)TypesPostes.INTERIEUR] &&
                                    apt[(int)TypesPostes.PIVOT] >= Poste[(int)TypesPostes.PIVOT] && 
                                    j.EtatCivil.Retraite == 0 &&
                                    !LibSVC.Contrats.Pret_SVC.IsJoueurPrete(j.EtatCivil.IdEquipe, j.EtatCivil.IdJoueur))
                                    {
                                        retour_int = j.EtatCivil.IdJoueur;
                                        trouve = true;
                                    }
                                    else
                                    {
                                        rotation += _random.Next(1, list.Count);
                                        if (rotation >= list.Count)
                                        {
                                            rotation = 0;
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));                                                                       
                                }
                            }                            
                            else
                            {
                                try
                                {
                                    // Free-agent branch. The pool is team 0's roster, and the
                                    // cursor steps one place at a time.
                                    j = RechercherJoueurParId(list[rotation]);
                                    // Statut 0 is required here and again in the filter below. Any
                                    // other status just moves the cursor one step.
                                    if (j.Statut == 0)
                                    {
                                        if (j != null)
                                        {
                                            int[] apt = j.Aptitudes.Poste;
                                            // Same nationality, quota, injury, value and aptitude
                                            // filters as the transfer branch, without the team,
                                            // championship or loan tests.
                                            if (j != null && (etrangers2 || (!etrangers2 && id_pays == j.EtatCivil.Nationalite)) &&
                                            j.Statut == 0 && (usa2 || (!usa2 && j.EtatCivil.Nationalite != 2)) &&
                                            j.Blesse <= 1 && j.Aptitudes.Valeur >= valmin && j.Aptitudes.Valeur <= valmax &&
                                            apt[(int)TypesPostes.MENEUR] >= Poste[(int)TypesPostes.MENEUR] &&
                                            apt[(int)TypesPostes.ARRIERE] >= Poste[(int)TypesPostes.ARRIERE] &&
                                            apt[(int)TypesPostes.AILIER] >= Poste[(int)TypesPostes.AILIER] &&
                                            apt[(int)TypesPostes.INTERIEUR] >= Poste[(int)TypesPostes.INTERIEUR] &&
                                            apt[(int)TypesPostes.PIVOT] >= Poste[(int)TypesPostes.PIVOT] &&
                                            j.EtatCivil.Retraite == 0)
                                            {
                                                // Teams in championship 44 take a player whose
                                                // cursus there is at most one year and whose average
                                                // is at most 10 only one time in four (Next(0, 4) ==
                                                // 1). Everyone else is accepted as soon as the
                                                // filters pass.
                                                if (EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(idt) != Competitions_CONSTANTES.ID_NBA
                                                    || (EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(idt) == Competitions_CONSTANTES.ID_NBA
                                                    && (!(j.RechercherLeCursusDuJoueurDansLaCompetition(Competitions_CONSTANTES.ID_NBA, true).AnneesEffectuees <= 1 && j.Aptitudes.Moyenne <= 10) || _random.Next(0, 4) == 1)
                                                            ))
                                                {
                                                    retour_int = j.EtatCivil.IdJoueur;
                                                    trouve = true;
                                                }
                                            }
                                            else
                                            {
                                                // The free-agent branch moves one place at a time
                                                // instead of jumping. When a player passes the
                                                // filters but fails the championship-44 draw below,
                                                // the cursor stays put and the same player is
                                                // retried on the next pass.
                                                rotation++;
                                                // Wrapping on == Count is enough here, because this
                                                // branch only ever steps by 1.
                                                if (rotation == list.Count)
                                                {
                                                    rotation = 0;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            rotation++;
                                            if (rotation == list.Count)
                                            {
                                                rotation = 0;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        rotation++;
                                        if (rotation == list.Count)
                                        {
                                            rotation = 0;
                                        }
                                    }

                                }
                                catch (Exception e)
                                {
                                    Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));                                                                        
                                }
                            }
                        }
                        // The value window widens on every pass, whichever branch ran. Example:
                        // valmin 1,000,000 and valmax 2,000,000 become 636,000 and 2,364,000 after
                        // one pass, and 272,000 and 2,728,000 after two.
                        chien++;
                        // valmin and valmax are by-value parameters, so the widening stays local
                        // to this call.
                        valmin -= 364 * 1000;
                        valmax += 364 * 1000;
                    }
                }
                catch (Exception e)
                {
                    Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));                    
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));
            }

            // Returns the accepted player id, or 0.
            return retour_int;

        }

        /// <summary>
        /// Documentation -> Le principe est de choisir ensuite dans une liste la 'personne' la plus intéressante selon le poste recherché
        /// </summary>
        /// <returns>L'id du joueur correspondant à ces critères</returns>
        public static int RechercherJoueurHasardPourRecrutement(int idt, int[] Poste, long valmin, long valmax, int ChienMax, int pret_chance, int transfert_chance)
        {
            // Same search as the eight-parameter overload, with three changes. An empty pool ends
            // the loop at once, and a player that can't be found moves the cursor instead of
            // throwing. Transfers and loans are checked through EstCeQueJePeuxRecruterCeJoueur
            // rather than a fixed ID_NBA exclusion. The loan band here reads Aptitudes.Moyenne
            // instead of EtatCivil.Moyenne.
            int retour_int = 0;
            try
            {
                System.Random _random = Partie_Memoire.random;
                int chien = 0;
                bool trouve = false;
                bool transfert = transfert_chance == 1;
                bool pret = false;
                // Loan odds by pret_chance: 1 → 1/40, 2 → 1/25, 3 → 1/15, anything else → no loan.
                switch (pret_chance)
                {
                    case 1:
                        if (_random.Next(0, 40) == 1)
                        {
                            pret = true;
                        }
                        break;
                    case 2:
                        if (_random.Next(0, 25) == 1)
                        {
                            pret = true;
                        }
                        break;
                    case 3:
                        if (_random.Next(0, 15) == 1)
                        {
                            pret = true;
                        }
                        break;
                }
                // Only months 7 to 11 inclusive keep a drawn loan.
                if ((Partie_Memoire.DateActuelle.Month < 7) || (Partie_Memoire.DateActuelle.Month > 11))
                {
                    pret = false;
                }
                // If this lookup gives null, the next line throws and the method returns 0.
                EquipeClub _me = EquipesClubs_SVC.RechercherEquipeParId(idt);
                int id_pays = 1;
                if (_me.ChampionnatId > 0)
                {
                    id_pays = CompetitionsClubs_SVC.RechercherCompetitionParId(_me.ChampionnatId).ChampionnatPays;
                }
                else
                {
                    id_pays = _me.PaysId;
                }
                Competition comp = new Competition();
                if (_me.ChampionnatId > 0)
                {
                    comp = Competitions_SVC.RechercherCompetitionParId(_me.ChampionnatId);
                }
                bool etrangers2 = true;
                bool usa2 = true;
                // Quota flags work as in the other overload. A full foreign quota clears both
                // flags, and a full RechercherUSAMax quota clears only usa2. ID_NBA clubs skip
                // both tests.
                if (_me.ChampionnatId != Competitions_CONSTANTES.ID_NBA)
                {
                    if (_me.NbEtrangers >= CompetitionsClubs_SVC.RechercherEtrangerMax(comp))
                    {
                        etrangers2 = false;
                        usa2 = false;
                    }
                    else
                    {
                        if (_me.NbUSA >= CompetitionsClubs_SVC.RechercherUSAMax(comp))
                        {
                            usa2 = false;
                        }
                    }
                }
                int id_joueur = 0;
                List<int> list = new List<int>();
                // Transfer and loan searches use every non-retired player, while a plain signing
                // uses team 0's roster.
                if (pret || transfert)
                {
                    list = RechercherIdTousLesJoueurs(false);
                    // Next(0, Count) gives a start between 0 and Count - 1, or 0 on an empty list,
                    // which the loop condition then rejects.
                    id_joueur = _random.Next(0, list.Count);
                }
                else
                {
                    list = RechercherJoueursIdEquipe(0);
                    id_joueur = _random.Next(0, list.Count);
                }
                int rotation = id_joueur;
                try
                {
                    // The Count > 0 guard ends the search at once on an empty pool. Without it,
                    // list[0] would be read from an empty list and throw on every pass until the
                    // watchdog ran out.
                    while (!trouve && chien < (30 + ChienMax) && list.Count > 0)
                    {
                        if (transfert)
                        {
                            // A lookup that returns null is handled below by moving the cursor,
                            // just like a rejected player.
                            Joueur j = RechercherJoueurParId(list[rotation]);
                            try
                            {
                                if (j != null)
                                {
                                    int[] apt = j.Aptitudes.Poste;
                                    // The championship check here goes through
                                    // EstCeQueJePeuxRecruterCeJoueur instead of a fixed exclusion
                                    // of championship 44.
                                    if ((etrangers2 || (!etrangers2 && id_pays == j.EtatCivil.Nationalite)) &&
                                    j.Statut == 0 && (usa2 || (!usa2 && j.EtatCivil.Nationalite != 2)) &&
                                    j.EtatCivil.IdEquipe > 0 && EstCeQueJePeuxRecruterCeJoueur(j, _me) &&
                                    j.Blesse <= 1 && j.Aptitudes.Valeur >= valmin && j.Aptitudes.Valeur <= valmax &&
                                    apt[(int)TypesPostes.MENEUR] >= Poste[(int)TypesPostes.MENEUR] &&
                                    apt[(int)TypesPostes.ARRIERE] >= Poste[(int)TypesPostes.ARRIERE] &&
                                    apt[(int)TypesPostes.AILIER] >= Poste[(int)TypesPostes.AILIER] &&
                                    apt[(int)TypesPostes.INTERIEUR] >= Poste[(int)TypesPostes.INTERIEUR] &&
                                    apt[(int)TypesPostes.PIVOT] >= Poste[(int)TypesPostes.PIVOT] &&
                                    j.EtatCivil.Retraite == 0 &&
                                    !LibSVC.Contrats.Pret_SVC.IsJoueurPrete(j.EtatCivil.IdEquipe, j.EtatCivil.IdJoueur))
                                    {
                                        retour_int = j.EtatCivil.IdJoueur;
                                        trouve = true;
                                    }
                                    else
                                    {
                                        // Example: with 10 ids and the cursor at 7, a jump of 5
                                        // gives 12, which resets to 0 rather than wrapping to 2.
                                        rotation += _random.Next(1, list.Count);
                                        if (rotation >= list.Count)
                                        {
                                            rotation = 0;
                                        }
                                    }
                                }
                                else
                                {
                                    rotation += _random.Next(1, list.Count);
                                    if (rotation >= list.Count)
                                    {
                                        rotation = 0;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Monitoring.Exception(e, nomClasse + " > Transfert > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));
                            }
                        }
                        else
                        {
                            if (pret)
                            {
                                // Loan candidates need a team, approval from
                                // EstCeQueJePeuxRecruterCeJoueur and an average inside the team
                                // band. There is no value window.
                                Joueur j = RechercherJoueurParId(list[rotation]);
                                try
                                {
                                    if (j != null)
                                    {                                                   
                                        // Loan window relative to the recruiting team: average
                                        // from moyenne_equipe - 0.5 inclusive to moyenne_equipe +
                                        // 2 exclusive.
                                        double moyenne_equipe = EquipesClubs_SVC.GetMoyenneEquipe(idt);
                                        int[] apt = j.Aptitudes.Poste;
                                    if (j != null && (etrangers2 || (!etrangers2 && id_pays == j.EtatCivil.Nationalite)) &&
                                    j.Statut == 0 && (usa2 || (!usa2 && j.EtatCivil.Nationalite != 2)) &&
                                    j.EtatCivil.IdEquipe > 0 && EstCeQueJePeuxRecruterCeJoueur(j, _me) &&
                                    j.Aptitudes.Moyenne >= moyenne_equipe - 0.5 && j.Aptitudes.Moyenne < moyenne_equipe + 2 && j.Blesse <= 1 &&                                    
                                    apt[(int)TypesPostes.MENEUR] >= Poste[(int)TypesPostes.MENEUR] &&
                                    apt[(int)TypesPostes.ARRIERE] >= Poste[(int)TypesPostes.ARRIERE] &&
                                    apt[(int)TypesPostes.AILIER] >= Poste[(int)TypesPostes.AILIER] &&
                                    apt[(int)TypesPostes.INTERIEUR] >= Poste[(int)TypesPostes.INTERIEUR] &&
                                    apt[(int)TypesPostes.PIVOT] >= Poste[(int)TypesPostes.PIVOT]
                                    && j.EtatCivil.Retraite == 0 
                                    && !LibSVC.Contrats.Pret_SVC.IsJoueurPrete(j.EtatCivil.IdEquipe, j.EtatCivil.IdJoueur))
                                        {
                                            retour_int = j.EtatCivil.IdJoueur;
                                            trouve = true;
                                        }
                                        else
                                        {
                                            rotation += _random.Next(1, list.Count);
                                            if (rotation >= list.Count)
                                            {
                                                rotation = 0;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        rotation += _random.Next(1, list.Count);
                                        if (rotation >= list.Count)
                                        {
                                            rotation = 0;
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    Monitoring.Exception(e, nomClasse + " > Prêt >  " + MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));                                                                       
                                }
                            }
                            else
                            {
                                try
                                {
                                    // Free agents come from team 0's roster, so no team or
                                    // championship test is applied.
                                    Joueur j = RechercherJoueurParId(list[rotation]);
                                    // A null lookup steps the cursor by one, like a rejected
                                    // player.
                                    if (j != null)
                                    {
                                        int[] apt = j.Aptitudes.Poste;
                                    if ((etrangers2 || (!etrangers2 && id_pays == j.EtatCivil.Nationalite)) &&
                                    j.Statut == 0 && (usa2 || (!usa2 && j.EtatCivil.Nationalite != 2)) &&
                                    j.Blesse <= 1 && j.Aptitudes.Valeur >= valmin && j.Aptitudes.Valeur <= valmax &&
                                    apt[(int)TypesPostes.MENEUR] >= Poste[(int)TypesPostes.MENEUR] &&
                                    apt[(int)TypesPostes.ARRIERE] >= Poste[(int)TypesPostes.ARRIERE] &&
                                    apt[(int)TypesPostes.AILIER] >= Poste[(int)TypesPostes.AILIER] &&
                                    apt[(int)TypesPostes.INTERIEUR] >= Poste[(int)TypesPostes.INTERIEUR] &&
                                    apt[(int)TypesPostes.PIVOT] >= Poste[(int)TypesPostes.PIVOT] && 
                                    j.EtatCivil.Retraite == 0)
                                    {
                                        // Same one-in-four rule as the other overload, for
                                        // low-rated players with at most one year of cursus in
                                        // championship 44.
                                        if (EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(idt) != Competitions_CONSTANTES.ID_NBA
                                            || (EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(idt) == Competitions_CONSTANTES.ID_NBA
                                            && (!(j.RechercherLeCursusDuJoueurDansLaCompetition(Competitions_CONSTANTES.ID_NBA, true).AnneesEffectuees <= 1 && j.Aptitudes.Moyenne <= 10) || _random.Next(0, 4) == 1)
                                                    ))
                                        {
                                            retour_int = j.EtatCivil.IdJoueur;
                                            trouve = true;
                                        }
                                    }
                                    else
                                    {
                                        rotation++;
                                        if (rotation == list.Count)
                                        {
                                            rotation = 0;
                                        }
                                    }
                                }
                                else
                                {
                                    rotation++;
                                    if (rotation == list.Count)
                                    {
                                        rotation = 0;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Monitoring.Exception(e, nomClasse + " > Libre > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));                                  
                            }
                        }
                    }
                    chien++;
                    // Same widening as the other overload: 364,000 is taken off the floor and
                    // added to the ceiling on every pass, whether or not a candidate was examined.
                    valmin -= 364 * 1000;
                    valmax += 364 * 1000;
                    }
                }
                catch (Exception e)
                {
                    Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));                    
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueurHasardPourRecrutement"));
            }

            // Returns the accepted id. It is 0 if the passes ran out, the pool was empty, or a
            // lookup before the loop failed.
            return retour_int;

        }

        /// <summary>
        /// Tells whether a club may recruit from the player's current championship. Team ids 44 and
        /// 71 refuse players from championship 71 and 44 respectively. Every other team refuses
        /// players from either. Errors are logged and leave the answer true.
        /// </summary>
        public static Boolean EstCeQueJePeuxRecruterCeJoueur(Joueur jou, EquipeClub _me)
        {
            // Starts permissive, so a player in no restricted championship, or any error, leaves
            // the answer true.
            bool retour = true;
            try
            {
                int _id_champ_a = 0;
                // The switch tests the recruiting team's own id, not its championship. Only the
                // player's side goes through a championship lookup.
                switch (_me.IdEquipe)
                {
                    case 44:
                        if (EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(jou.EtatCivil.IdEquipe) == Competitions_CONSTANTES.ID_NCAA)
                            retour = false;
                        break;
                    case 71:
                        if (EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(jou.EtatCivil.IdEquipe) == Competitions_CONSTANTES.ID_NBA)
                            retour = false;
                        break;
                    default:
                        // The player's championship is found from his current team. A player
                        // without a team is tested with whatever id that lookup returns for team
                        // 0.
                        int idco = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(jou.EtatCivil.IdEquipe);
                        _id_champ_a = idco;
                        if (idco == Competitions_CONSTANTES.ID_NBA || _id_champ_a == Competitions_CONSTANTES.ID_NCAA)
                            retour = false;
                        break;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueJePeuxRecruterCeJoueur"));
            }
            return retour;
        }

        public static int RechercherAnneeNaissance(int idj)
        {
            return RechercherJoueurParId(idj).EtatCivil.AnneeNaissance;
        }

        public static void FaireProgresserTousLesJoueursJouablesMensuellementLanguesEtAffinites()
        {
            // Runs one monthly step (factor 1) for playable teams that are not on holiday. Teams
            // are grouped by championship so the country and its language are looked up once per
            // group.
            try
            {                
                // The timing only feeds the console line written at the end.
                Stopwatch sw = new Stopwatch();
                sw.Start();
                // The arguments 100, true, true go to RechercherToutesLesEquipes as they stand.
                // Teams on holiday are filtered out here.
                List<EquipeClub> list = EquipesClubs_SVC.RechercherToutesLesEquipes(100, true, true).Where(u => !u.EstEnVacances).ToList();
                // Teams with ChampionnatId 0 share one group, and that group relies on the country
                // fallback below.
                var equipes_groupees = list.GroupBy(u => u.ChampionnatId).Select(u => new { IdChampionnat = u.Key, Liste = u.ToList() }).ToList();
                for (int i = 0; i < equipes_groupees.Count; i++)
                {
                    int id_competition = equipes_groupees[i].IdChampionnat;
                    Pays pays_competition = null;
                    if (id_competition > 0)
                    {
                        // If the competition lookup gives null, reading ChampionnatPays throws,
                        // and the outer catch ends the pass for every group not yet handled.
                        int id_pays = Competitions_SVC.RechercherCompetitionParId(id_competition).ChampionnatPays;
                        pays_competition = Pays_SVC.RechercherPaysParId(id_pays);
                    }
                    // pays_competition is reset for each group. When the group's championship gave
                    // no country, it is filled from the first team with a PaysId and then kept for
                    // the rest of the group.
                    for (int j = 0; j < equipes_groupees[i].Liste.Count; j++)
                    {
                        // A team with no championship falls back to its own country. If it has no
                        // country either, pays_competition stays null and the exception ends the
                        // whole pass through the outer catch.
                        if (pays_competition == null && equipes_groupees[i].Liste[j].PaysId > 0)
                            pays_competition = Pays_SVC.RechercherPaysParId(equipes_groupees[i].Liste[j].PaysId);
                        // Language to learn: a random one among several spoken by 100%, the only
                        // 100% one if there is exactly one, otherwise the most widely spoken. A
                        // country with no language gives 0 and the team is skipped.
                        int idl2 = 0; int nb_langues_100_pays = pays_competition.LanguesParlees.Where(u => u.Pourcentage == 100).Count();
                        // Example: two languages at 100% give one drawn at random per team, a
                        // single one at 100% gives that one, and a country listing 60% and 40%
                        // gives the 60% language.
                        if (nb_langues_100_pays > 1)
                            idl2 = Langues_SVC.RechercherLangueId100RandomDuPays(pays_competition);
                        else if (nb_langues_100_pays == 1)
                            idl2 = pays_competition.LanguesParlees.Find(u => u.Pourcentage == 100).IdLangue;
                        else if (pays_competition.LanguesParlees.Count > 0)
                            idl2 = pays_competition.LanguesParlees.OrderByDescending(u => u.Pourcentage).First().IdLangue;


                        // A team whose country yields no language id gets no language, friendship
                        // or coach step at all.
                        if (idl2 > 0)
                        {
                            // moral_coach stays 100 when the team has no coach. coach then stays
                            // null and the coach steps below are skipped.
                            LibMETIER.Coachs.Coach coach = null;
                            double moral_coach = 100;
                            if (equipes_groupees[i].Liste[j].CoachId > 0)
                            {
                                coach = Coachs_SVC.RechercherCoachParId(equipes_groupees[i].Liste[j].CoachId);
                                moral_coach = Coachs_SVC.GetMoralDuCoach(coach);
                                // The last argument is the step factor, 1 here and 8 in the yearly
                                // pass.
                                Langues_SVC.FaireProgresserLesLanguesDUnCoach(coach, idl2, moral_coach, 1);
                            }
                            // For each player, the teammates he already has a player-player
                            // affinity with are collected. AmisAjoutes counts the friendships
                            // created during this pass, so limits hold within a single pass.
                            var _joueurs = equipes_groupees[i].Liste[j].ListeJoueurs.Select(u => new { JoueurObjet = RechercherJoueurParId(u) }).Select(u => new { JoueurObjet = u.JoueurObjet, AmisAjoutes = new List<int>(), ListeAmis = u.JoueurObjet.EtatDuJoueur.ListeDAffinites.Where(v => v is AffiniteJoueurJoueur && equipes_groupees[i].Liste[j].ListeJoueurs.Contains(v.IdPersonneAimee)).ToList() }).ToList();
                            // ListeAmis holds the player's own affinity objects, so progressing
                            // them changes the player in place. liste below filters these same
                            // anonymous objects, so a friend recorded in a candidate's AmisAjoutes
                            // is seen by every later seeker in the pass.
                            for (int k = 0; k < _joueurs.Count; k++)
                            {
                                // The player's morale drives both his language growth and his
                                // affinity steps for this pass.
                                double moral_joueur = EtatJoueurs_SVC.GetMoralJoueur(_joueurs[k].JoueurObjet);
                                Langues_SVC.FaireProgresserLesLanguesDUnJoueur(_joueurs[k].JoueurObjet, idl2, moral_joueur, 1);
                                // Only players with fewer than 3 teammate friends look for a new
                                // one.
                                if (_joueurs[k].ListeAmis.Count < 3)
                                {
                                    // A friend must share a language learnt to at least 70 with
                                    // the player. The age gap must be under 5 years, or one of the
                                    // two must have sociability 17 or more, or sociability 14 or
                                    // more with a gap under 7.
                                    List<LangueDeLHumain> _languesParlees = _joueurs[k].JoueurObjet.EtatCivil.LanguesParlees.Where(u => u.Apprentissage >= 70).ToList();
                                    // On recherche les attributs idéaux en fonction de la langue parlée
                                    var liste = _joueurs.Where(b => b.JoueurObjet.EtatCivil.IdJoueur != _joueurs[k].JoueurObjet.EtatCivil.IdJoueur
                                        && _joueurs[k].ListeAmis.Where(w => w.TypePersonneAimee == 1 && w.IdPersonneAimee == b.JoueurObjet.EtatCivil.IdJoueur).Count() == 0
                                        && b.JoueurObjet.EtatCivil.LanguesParlees.Where(v => v.Apprentissage >= 70
                                            && (Math.Abs(b.JoueurObjet.EtatCivil.Age - _joueurs[k].JoueurObjet.EtatCivil.Age) < 5
                                                || _joueurs[k].JoueurObjet.Mental.Sociabilite >= 17
                                                || (_joueurs[k].JoueurObjet.Mental.Sociabilite >= 14 && Math.Abs(b.JoueurObjet.EtatCivil.Age - _joueurs[k].JoueurObjet.EtatCivil.Age) < 7)
                                                || b.JoueurObjet.Mental.Sociabilite >= 17
                                                || (b.JoueurObjet.Mental.Sociabilite >= 14 && Math.Abs(b.JoueurObjet.EtatCivil.Age - _joueurs[k].JoueurObjet.EtatCivil.Age) < 7))
                                            && _languesParlees.Where(w => w.IdLangue == v.IdLangue).Count() > 0).Count() > 0)
                                        .OrderByDescending(b => Math.Abs(b.JoueurObjet.EtatCivil.Age - _joueurs[k].JoueurObjet.EtatCivil.Age)).ThenBy(b => b.ListeAmis.Count).ToList();
                                    // Candidates come with the widest age gap first, ties broken
                                    // by the fewest existing friends. Example: teammates 3 and 1
                                    // years apart are tried in that order.
                                    Joueur _ami_ideal = null;
                                    int p = 0;
                                    // liste comes from ToList and is never null. An empty one
                                    // skips the search and leads to the integration check.
                                    if (liste != null && liste.Count > 0)
                                    {
                                        // The first pass takes the first candidate with fewer than
                                        // 3 friends, counting this pass's additions. The second
                                        // pass also accepts candidates with exactly 3.
                                        while (_ami_ideal == null && p < 2)
                                        {
                                            for (int k2 = 0; k2 < liste.Count && _ami_ideal == null; k2++)
                                            {
                                                // Example: a candidate with 2 friends and 1 added
                                                // earlier in this pass has 3. He is passed over on
                                                // the first round and taken on the second.
                                                if ((liste[k2].ListeAmis.Count + liste[k2].AmisAjoutes.Count) < 3 || ((liste[k2].ListeAmis.Count + liste[k2].AmisAjoutes.Count) < 4 && p == 1))
                                                {
                                                    _ami_ideal = liste[k2].JoueurObjet;
                                                    // The seeker's id is recorded on the chosen friend
                                                    // only. The seeker's own AmisAjoutes does not grow,
                                                    // so later seekers still see his earlier count.
                                                    liste[k2].AmisAjoutes.Add(_joueurs[k].JoueurObjet.EtatCivil.IdJoueur);
                                                }
                                            }
                                            p++;
                                        }
                                    }
                                    if (_ami_ideal != null)
                                    {
                                        // The new friendship grows once from 0 for the seeker, and
                                        // the friend gets a mirror affinity with the same value,
                                        // so both sides start equal.
                                        AffiniteJoueurJoueur aff_ami = new AffiniteJoueurJoueur(23, 0, _joueurs[k].JoueurObjet.EtatCivil.IdJoueur, _ami_ideal.EtatCivil.IdJoueur);
                                        aff_ami.FaireProgresserLAffinite(moral_joueur, _joueurs[k].JoueurObjet.Mental.Sociabilite, 1);
                                        // Each side is persisted against its owner, the seeker
                                        // first. Neither affinity joins the ListeAmis lists built
                                        // at the start, so the new friendship gets no friendship
                                        // step below.
                                        Affinites_SVC.PersisterAffinite(aff_ami, _joueurs[k].JoueurObjet);
                                        AffiniteJoueurJoueur aff_ami2 = new AffiniteJoueurJoueur(23, aff_ami.ValeurAffinite, _ami_ideal.EtatCivil.IdJoueur, _joueurs[k].JoueurObjet.EtatCivil.IdJoueur);
                                        Affinites_SVC.PersisterAffinite(aff_ami2, _ami_ideal);
                                    }
                                    else
                                    {
                                        // A player who finds no friend and has no teammate friend
                                        // at all gets an integration morale factor.
                                        if (_joueurs[k].ListeAmis.Count == 0)
                                        {
                                            FacteurMoral fact = new FacteurMoralIntegration(_joueurs[k].JoueurObjet.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, _joueurs[k].JoueurObjet);
                                            EtatJoueurs_SVC.AjouterMoralJoueur(_joueurs[k].JoueurObjet, fact);
                                        }
                                    }
                                }
                                // Teammate friendships found at the start each take one step with
                                // the player's morale and sociability.
                                for (int p = 0; p < _joueurs[k].ListeAmis.Count; p++)
                                {
                                    _joueurs[k].ListeAmis[p].FaireProgresserLAffinite(moral_joueur, _joueurs[k].JoueurObjet.Mental.Sociabilite, 1);
                                }
                                // Affinities between 30 and 70 that are not teammate friendships
                                // fade, so only strong or weak bonds stay stable.
                                List<Affinite> join = _joueurs[k].JoueurObjet.EtatDuJoueur.ListeDAffinites.Where(u => u.ValeurAffinite < 70 && u.ValeurAffinite > 30 && !_joueurs[k].ListeAmis.Contains(u)).ToList();
                                // The bounds are exclusive, so values of exactly 30 and 70 stay
                                // put. The filter ignores the affinity type, so a coach affinity
                                // in that range is passed to FaireRegresserAffinite here and then
                                // progressed again below.
                                for (int p = 0; p < join.Count; p++)
                                {
                                    Affinites_SVC.FaireRegresserAffinite(join[p], _joueurs[k].JoueurObjet, 1);
                                }
                                // Player and coach sides are stepped and saved separately, each
                                // against its owner.
                                if (coach != null)
                                {
                                    //Vis à vis du coach
                                    Affinite affinite = null;
                                    // The player-coach affinity is created at 0 the first time and
                                    // then grows with the player's morale and sociability.
                                    int p = _joueurs[k].JoueurObjet.EtatDuJoueur.ListeDAffinites.FindIndex(u => u is AffiniteJoueurCoach && u.IdPersonneAimee == coach.IdCoach);
                                    // A new player-to-coach affinity is built with code 25 and
                                    // value 0, with the other arguments passed as they stand.
                                    if (p == -1)
                                        affinite = new AffiniteJoueurCoach(25, 0, 1, 2, _joueurs[k].JoueurObjet.EtatCivil.IdJoueur, coach.IdCoach);
                                    else
                                        affinite = _joueurs[k].JoueurObjet.EtatDuJoueur.ListeDAffinites[p];
                                    affinite.FaireProgresserLAffinite(moral_joueur, _joueurs[k].JoueurObjet.Mental.Sociabilite, 1);
                                    Affinites_SVC.PersisterAffinite(affinite, _joueurs[k].JoueurObjet);
                                    // Vis à vis du joueur
                                    Affinite affinite2 = null;
                                    p = coach.ListeDAffinites.FindIndex(u => u is AffiniteJoueurCoach && u.IdPersonneAimee == _joueurs[k].JoueurObjet.EtatDuJoueur.IdJoueur);
                                    if (p == -1)
                                        affinite2 = new AffiniteJoueurCoach(26, 0, 2, 1, coach.IdCoach, _joueurs[k].JoueurObjet.EtatCivil.IdJoueur);
                                    else
                                        affinite2 = coach.ListeDAffinites[p];
                                    // The coach's side grows with the coach's morale and a fixed
                                    // sociability of 10. The last argument (10 here, 8 in the
                                    // yearly version) is given as a literal and does not follow
                                    // the step factor.
                                    affinite2.FaireProgresserLAffinite(moral_coach, 10, 10);
                                    Affinites_SVC.PersisterAffinite(affinite2, coach);
                                }
                            }
                        }
                    }
                }
                sw.Stop();
                // Elapsed time in milliseconds goes to the console only.
                System.Console.WriteLine("progression des langues et des affinités : " + sw.Elapsed.TotalMilliseconds + "ms");
            }
            catch (Exception e)
            {
                // One failing team or player ends the whole pass here. Steps already taken and
                // persisted stay.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FaireProgresserTousLesJoueursJouablesMensuellementLanguesEtAffinites"));
            }
        }

        /// <summary>
        /// Yearly version for non-playable teams, using factor 8 instead of 1. Teams are grouped by
        /// their own country. Friend matching only requires a shared language learnt to 70, with no
        /// age or sociability condition.
        /// </summary>
        public static void FaireProgresserTousLesJoueursNonJouablesAnnuellementLanguesEtAffinites()
        {
            try
            {       
                // Every non-playable team takes part. There is no holiday filter as in the monthly
                // pass.
                List<EquipeClub> list = EquipesClubs_SVC.RechercherToutesLesEquipesNonJouables(100, true).ToList();
                // Grouping by PaysId means each country is looked up once per group.
                var equipes_groupees = list.GroupBy(u => u.PaysId).Select(u => new { IdPays = u.Key, Liste = u.ToList() }).ToList();
                for (int i = 0; i < equipes_groupees.Count; i++)
                {
                    // If the country lookup gives null, the language count below throws and the
                    // outer catch ends the pass.
                    Pays pays_competition = Pays_SVC.RechercherPaysParId(equipes_groupees[i].IdPays);
                    for (int j = 0; j < equipes_groupees[i].Liste.Count; j++)
                    {
                        // Same language choice as the monthly pass. FirstOrDefault can't come back
                        // null on its branch, because exactly one 100% language exists there.
                        int idl2 = 0; int nb_langues_100_pays = pays_competition.LanguesParlees.Where(u => u.Pourcentage == 100).Count();
                        if (nb_langues_100_pays > 1)
                            idl2 = Langues_SVC.RechercherLangueId100RandomDuPays(pays_competition);
                        else if (nb_langues_100_pays == 1)
                            idl2 = pays_competition.LanguesParlees.Where(u => u.Pourcentage == 100).FirstOrDefault().IdLangue;
                        else if (pays_competition.LanguesParlees.Count > 0)
                            idl2 = pays_competition.LanguesParlees.OrderByDescending(u => u.Pourcentage).First().IdLangue;


                        if (idl2 > 0)
                        {
                            LibMETIER.Coachs.Coach coach = null;
                            double moral_coach = 100;
                            if (equipes_groupees[i].Liste[j].CoachId > 0)
                            {
                                coach = Coachs_SVC.RechercherCoachParId(equipes_groupees[i].Liste[j].CoachId);
                                moral_coach = Coachs_SVC.GetMoralDuCoach(coach);
                                Langues_SVC.FaireProgresserLesLanguesDUnCoach(coach, idl2, moral_coach, 8);
                            }
                            var _joueurs = equipes_groupees[i].Liste[j].ListeJoueurs.Select(u => new { JoueurObjet = RechercherJoueurParId(u) }).Select(u => new { JoueurObjet = u.JoueurObjet, AmisAjoutes = new List<int>(), ListeAmis = u.JoueurObjet.EtatDuJoueur.ListeDAffinites.Where(v => v is AffiniteJoueurJoueur && equipes_groupees[i].Liste[j].ListeJoueurs.Contains(v.IdPersonneAimee)).ToList() }).ToList();
                            for (int k = 0; k < _joueurs.Count; k++)
                            {
                                double moral_joueur = EtatJoueurs_SVC.GetMoralJoueur(_joueurs[k].JoueurObjet);
                                Langues_SVC.FaireProgresserLesLanguesDUnJoueur(_joueurs[k].JoueurObjet, idl2, moral_joueur, 8);
                                if (_joueurs[k].ListeAmis.Count < 3)
                                {
                                    List<LangueDeLHumain> languesParlees = _joueurs[k].JoueurObjet.EtatCivil.LanguesParlees.Where(u => u.Apprentissage >= 70).ToList();
                                    // On recherche les attributs idéaux en fonction de la langue parlée
                                    var liste = _joueurs.Where(b => b.JoueurObjet.EtatCivil.IdJoueur != _joueurs[k].JoueurObjet.EtatCivil.IdJoueur && _joueurs[k].ListeAmis.Where(w => w.TypePersonneAimee == 1 && w.IdPersonneAimee == b.JoueurObjet.EtatCivil.IdJoueur).Count() == 0 && b.JoueurObjet.EtatCivil.LanguesParlees.Where(v => v.Apprentissage >= 70 && languesParlees.Where(w => w.IdLangue == v.IdLangue).Count() > 0).Count() > 0).OrderByDescending(b => Math.Abs(b.JoueurObjet.EtatCivil.Age - _joueurs[k].JoueurObjet.EtatCivil.Age)).ThenBy(b => b.ListeAmis.Count).ToList();
                                    // Candidates are ordered as in the monthly pass, widest age
                                    // gap first and then fewest existing friends.
                                    Joueur ami_ideal = null;
                                    int m = 0;
                                    // Same two-pass friend rule as the monthly version: under 3
                                    // friends first, then up to exactly 3.
                                    while (ami_ideal == null && m < 2)
                                    {
                                        for (int k2 = 0; k2 < liste.Count && ami_ideal == null; k2++)
                                        {
                                            if ((liste[k2].ListeAmis.Count + liste[k2].AmisAjoutes.Count) < 3 || ((liste[k2].ListeAmis.Count + liste[k2].AmisAjoutes.Count) < 4 && m == 1))
                                            {
                                                ami_ideal = liste[k2].JoueurObjet;
                                                liste[k2].AmisAjoutes.Add(_joueurs[k].JoueurObjet.EtatCivil.IdJoueur);
                                            }
                                        }
                                        m++;
                                    }
                                    if (ami_ideal != null)
                                    {
                                        AffiniteJoueurJoueur aff_ami = new AffiniteJoueurJoueur(23, 0, _joueurs[k].JoueurObjet.EtatCivil.IdJoueur, ami_ideal.EtatCivil.IdJoueur);
                                        // The new friendship takes a single step with factor 1,
                                        // not 8, so it starts as low as one made in the monthly
                                        // pass.
                                        aff_ami.FaireProgresserLAffinite(moral_joueur, _joueurs[k].JoueurObjet.Mental.Sociabilite, 1);
                                        Affinites_SVC.PersisterAffinite(aff_ami, _joueurs[k].JoueurObjet);
                                        AffiniteJoueurJoueur aff_ami2 = new AffiniteJoueurJoueur(23, aff_ami.ValeurAffinite, ami_ideal.EtatCivil.IdJoueur, _joueurs[k].JoueurObjet.EtatCivil.IdJoueur);
                                        Affinites_SVC.PersisterAffinite(aff_ami2, ami_ideal);
                                    }
                                    else
                                    {
                                        if (_joueurs[k].ListeAmis.Count == 0)
                                        {
                                            FacteurMoral fact = new FacteurMoralIntegration(_joueurs[k].JoueurObjet.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, _joueurs[k].JoueurObjet);
                                            EtatJoueurs_SVC.AjouterMoralJoueur(_joueurs[k].JoueurObjet, fact);
                                        }
                                    }
                                }
                                for (int m = 0; m < _joueurs[k].ListeAmis.Count; m++)
                                {
                                    // Teammate friendships found at the start take the yearly step
                                    // of 8.
                                    _joueurs[k].ListeAmis[m].FaireProgresserLAffinite(moral_joueur, _joueurs[k].JoueurObjet.Mental.Sociabilite, 8);
                                }
                                List<Affinite> join = _joueurs[k].JoueurObjet.EtatDuJoueur.ListeDAffinites.Where(u => u.ValeurAffinite < 70 && u.ValeurAffinite > 30 && !_joueurs[k].ListeAmis.Contains(u)).ToList();
                                for (int m = 0; m < join.Count; m++)
                                {
                                    // Mid-range affinities fade with the same factor 8.
                                    Affinites_SVC.FaireRegresserAffinite(join[m], _joueurs[k].JoueurObjet, 8);
                                }
                                if (coach != null)
                                {
                                    //Vis à vis du coach
                                    Affinite affinite = (from u in _joueurs[k].JoueurObjet.EtatDuJoueur.ListeDAffinites where u is AffiniteJoueurCoach && u.IdPersonneAimee == coach.IdCoach select u).FirstOrDefault();
                                    if (affinite == null)
                                        affinite = new AffiniteJoueurCoach(25, 0, 1, 2, _joueurs[k].JoueurObjet.EtatCivil.IdJoueur, coach.IdCoach);
                                    affinite.FaireProgresserLAffinite(moral_joueur, _joueurs[k].JoueurObjet.Mental.Sociabilite, 8);
                                    Affinites_SVC.PersisterAffinite(affinite, _joueurs[k].JoueurObjet);
                                    // Vis à vis du joueur
                                    Affinite affinite2 = (from u in coach.ListeDAffinites where u is AffiniteJoueurCoach && u.IdPersonneAimee == _joueurs[k].JoueurObjet.EtatDuJoueur.IdJoueur select u).FirstOrDefault();
                                    if (affinite2 == null)
                                        affinite2 = new AffiniteJoueurCoach(26, 0, 2, 1, coach.IdCoach, _joueurs[k].JoueurObjet.EtatCivil.IdJoueur);
                                    affinite2.FaireProgresserLAffinite(moral_coach, 10, 8);
                                    Affinites_SVC.PersisterAffinite(affinite2, coach);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FaireProgresserTousLesJoueursNonJouablesAnnuellementLanguesEtAffinites"));
            }
        }

        /// <summary>
        /// Returns the team's own roster list, not a copy, so callers that edit it edit the team.
        /// If the team lookup gives null, this throws to the caller.
        /// </summary>
        public static List<int> RechercherJoueursIdEquipe(int idt)
        {

            // Id 0 returns the roster held under team 0, which recruitment uses as its pool of
            // players without a club.
            return Equipes_SVC.RechercherEquipeParId(idt).ListeJoueurs;

        }

        /// <summary>
        /// Resolves the team through Equipes_SVC and delegates to the Equipe overload.
        /// </summary>
        public static List<Joueur> RechercherJoueursEquipe(int id_equipe)
        {            
            return RechercherJoueursEquipe(Equipes_SVC.RechercherEquipeParId(id_equipe));
        }

        /// <summary>
        /// Each roster id is resolved through RechercherJoueurParId, so an id that can't be
        /// resolved adds a null entry. A null team throws on the roster access, and the catch
        /// returns an empty list.
        /// </summary>
        public static List<Joueur> RechercherJoueursEquipe(Equipe equipe)
        {
            List<Joueur> list = new List<Joueur>();
            try
            {
                for (int i = 0; i < equipe.ListeJoueurs.Count; i++)
                {
                    list.Add(RechercherJoueurParId(equipe.ListeJoueurs[i]));
                }
                // Team 0 keeps its stored order. Any other team is sorted by average, highest
                // first.
                if (equipe.IdEquipe != 0)
                {
                    list.Sort(ComparaisonJoueurs.TrierJoueursParMoyenneDesc);
                }
            }
            catch (Exception e)
            {
                // On error the list holds the players resolved so far, unsorted.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueursEquipe"));
            }
            return list;
        }

        /// <summary>
        /// EtatDuJoueur objects in roster order, unsorted. Any failure returns a new empty list,
        /// not the part already built.
        /// </summary>
        public static List<JoueurEtat> RechercherJoueursEquipeForme(int idt)
        {
            try
            {
                List<JoueurEtat> list = new List<JoueurEtat>();
                int i = 0;
                EquipeClub _me = EquipesClubs_SVC.RechercherEquipeParId(idt);
                while (i < _me.ListeJoueurs.Count)
                {
                    list.Add(RechercherJoueurParId(_me.ListeJoueurs[i]).EtatDuJoueur);
                    i++;
                }
                return list;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherJoueursEquipeForme"));
                return new List<JoueurEtat>();
            }
        }

        /// <summary>
        /// sexe 100 matches both sexes, and nationalite_bis also lets the second nationality match.
        /// Null slots are skipped.
        /// </summary>
        public static List<Joueur> RechercherJoueursParPays(int pays_id, Boolean nationalite_bis, Byte sexe)
        {
            List<Joueur> list = new List<Joueur>();
            Pays pays = Pays_SVC.RechercherPaysParId(pays_id);
            for (int i = 0; i < Joueurs_Memoire.ListeJoueurs.Count; i++)
            {
                if (Joueurs_Memoire.ListeJoueurs[i] != null && (sexe == 100 || Joueurs_Memoire.ListeJoueurs[i].EtatCivil.Sexe == sexe) &&
                (pays.EstCeQueLaNationaliteEstContenue(Joueurs_Memoire.ListeJoueurs[i].EtatCivil.Nationalite) ||
                (nationalite_bis && pays.EstCeQueLaNationaliteEstContenue(Joueurs_Memoire.ListeJoueurs[i].EtatCivil.Nationalite_bis))))
                {
                    list.Add(Joueurs_Memoire.ListeJoueurs[i]);
                }
            }
            return list;
        }

        /// <summary>
        /// The count comes from the DAO, queried with the Pays object, not from memory.
        /// </summary>
        public static int RechercherLeNombreDeJoueursParPays(int pays_id, Boolean nationalite_bis, Byte sexe)
        {
            return Joueurs_DAO.RechercherLeNombreDeJoueursParPays(Pays_SVC.RechercherPaysParId(pays_id), nationalite_bis, sexe);
        }

        /// <summary>
        /// Filters a copy of the memory list by the name words, then passes it through
        /// TrierSelonRetraite.
        /// </summary>
        public static List<Joueur> RechercherTousLesJoueurs(string[] mots)
        {
            List<Joueur> list = RechercherTousLesJoueurs();
            list = Filtres_Joueurs_SVC.TrierSelonNom(mots, list);
            list = Filtres_Joueurs_SVC.TrierSelonRetraite(list);
            return list;
        }

        public static JoueurAttributs RechercherJoueurAttributs(int idj)
        {
            return RechercherJoueurParId(idj).Attributs;
        }

        /// <summary>
        /// Championship of the player's current team. The player must be resolvable, or this throws
        /// to the caller.
        /// </summary>
        public static int RechercherChampionnatJoueur(int id_joueur)
        {
            return EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(RechercherJoueurParId(id_joueur).EtatCivil.IdEquipe);
        }

        /// <summary>
        /// Resolves the player twice through RechercherEquipeIdJoueur before the club lookup.
        /// </summary>
        public static EquipeClub RechercherEquipeDuJoueur(int idj)
        {
            int idco = RechercherEquipeIdJoueur(idj);
            return EquipesClubs_SVC.RechercherEquipeParId(RechercherEquipeIdJoueur(idj));
        }

        public static double CalculerCoteDuJoueur(Joueur joueur)
        {
            // With potential 0 the factor is 0.7, so an average of 12 gives 42. The factor is
            // exactly 1 at potential 10.
            double retour_double = 0;
            // Rating = average × 5 × (0.03 × potential + 0.7). Example: average 12 with potential
            // 10 gives 12 × 5 × 1.0 = 60. Potential 20 gives 12 × 5 × 1.3 = 78.
            retour_double = joueur.EtatCivil.Moyenne * 5 * ((0.03 * joueur.Attributs.PotentielDouble) + 0.7);
            return retour_double;
        }

        public static double CalculerCoteDuJoueurGlobale(Joueur joueur, int nationalite)
        {
            // The third argument 1 goes to both DAO queries as it stands. max ends up holding the
            // spread between the highest and lowest rating, not the highest. When the two are
            // equal the divisor is 0, and floating-point division then gives infinity or NaN
            // instead of throwing.
            double min = Joueurs_DAO.RechercherLaCoteMinimale(joueur.EtatCivil.Sexe, nationalite, 1);
            double max = Joueurs_DAO.RechercherLaCoteMaximale(joueur.EtatCivil.Sexe, nationalite, 1) - min;
            // Rescales the rating to a 0–100 range between the lowest and highest ratings stored
            // for the same sex and nationality. Example: min 20, max 100, rating 60 gives (60 -
            // 20) × 100 / 80 = 50.
            return (((Joueurs_SVC.CalculerCoteDuJoueur(joueur) - min) * 100) / max);
        }

        public static List<Ville> RechercherLesVillesApprecieesParLeJoueur(Joueur joueur)
        {
            // City affinities keep the city id in IdPersonneAimee, and each one is resolved
            // through Villes_SVC in list order.
            List<Ville> list = new List<Ville>();
            List<Affinite> list2 = joueur.EtatDuJoueur.ListeDAffinites.Where(u => u is AffiniteJoueurVille).ToList();
            for (int i = 0; i < list2.Count; i++)
            {
                Ville v = Villes_SVC.RechercherVilleParId(list2[i].IdPersonneAimee);
                list.Add(v);
            }
            // The birth city is appended only when it is set and not already among the liked
            // cities, so it is not listed a second time.
            if (joueur.EtatCivil.IdVilleNaissance > 0 && list.Where(u => u.Id == joueur.EtatCivil.IdVilleNaissance).Count() == 0)
            {
                var v = Villes_SVC.RechercherVilleParId(joueur.EtatCivil.IdVilleNaissance);
                list.Add(v);
            }
            return list;
        }

        public static void AjouterJoueur(Joueur joueur)
        {
            try
            {
                // The average is computed before the insert so the stored row already carries it.
                joueur.CalculerMoyenneJoueur(true);
                // The row is inserted into the database before anything in memory changes.
                Joueurs_DAO.AjouterJoueur(joueur);
                // With no memory list loaded, only the database row is written.
                if (Joueurs_Memoire.ListeJoueurs != null)
                {
                    // Null notes make InstancierJoueur create and save new notes, and the
                    // interests are read from the database.
                    joueur = InstancierJoueur(joueur, null, null);
                    Joueurs_Memoire.AjouterJoueurEnMemoire(joueur);
                    // A new player with a team gets a shirt number, a place on the roster and his
                    // team id saved. A senior player (Statut 0) without a team is released so he
                    // becomes a free agent.
                    if (joueur.EtatCivil.IdEquipe > 0)
                    {
                        // The shirt number is assigned before the roster change.
                        LibSVC.Equipes.EquipesClubs_SVC.AssignerUnNumeroAuJoueur(LibSVC.Equipes.EquipesClubs_SVC.RechercherEquipeParId(joueur.EtatCivil.IdEquipe), joueur);
                        AjouterJoueurDansEquipe(joueur.EtatCivil.IdEquipe, joueur);
                        // Writes the team id to the database and creates a cursus when the
                        // championship requires one. AjouterJoueurDansEquipe only set the team id
                        // in memory.
                        UpdateTeamId(joueur, joueur.EtatCivil.IdEquipe);
                    }
                    else if (joueur.Statut == 0)
                    {
                        Contrats_SVC.LibererJoueur(joueur.EtatCivil.IdJoueur);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterJoueur"));
            }
        }

        /// <summary>
        /// There is no null check, so an id that can't be resolved throws NullReferenceException to
        /// the caller.
        /// </summary>
        public static void CalculerMoyenneDuJoueur(int idj)
        {
            LibSVC.Joueurs.Joueurs_SVC.CalculerMoyenneDuJoueur(Joueurs_SVC.RechercherJoueurParId(idj));
        }

        public static void CalculerMoyenneDuJoueur(Joueur joueur)
        {
            // Recomputes the average and value in memory, then writes both. Valeur is converted to
            // int for the DAO, so a value outside the Int32 range makes Convert.ToInt32 throw
            // OverflowException, and nothing here catches it.
            joueur.CalculerMoyenneJoueur(true);
            Joueurs_DAO.UpdateMoyenneJoueur(joueur.EtatCivil.IdJoueur, joueur.Aptitudes.Moyenne, Convert.ToInt32(joueur.Aptitudes.Valeur));

        }


        public static void UpdateTousLesAttributsDuJoueur(JoueurAttributs memoire_joueur)
        {
            // The flag is cleared only after the DAO call returns. If the call throws, IsModified
            // stays true.
            new Joueurs_DAO().UpdateTousLesAttributsDuJoueur(memoire_joueur);
            memoire_joueur.IsModified = false;
        }

        public static void UpdateStatutJoueur(Joueur joueur, Byte nouveau_statut)
        {
            // Memory is changed before the database write, so if the write throws, memory keeps
            // the new status.
            joueur.Statut = nouveau_statut;
            Joueurs_DAO.UpdateStatutJoueur(joueur.EtatCivil.IdJoueur, nouveau_statut);
        }

        public static void UpdateTeamId(Joueur joueur, int nouvelle_equipe)
        {
            // Only ids from 1 to 49999 go through the cursus check. A player joining a
            // championship with cursus rules gets one created if he has none there yet.
            if (nouvelle_equipe > 0 && nouvelle_equipe < 50000)
            {
                LibMETIER.Competitions.Competition comp = EquipesClubs_SVC.RechercherChampionnatFromIdDeLEquipe(nouvelle_equipe);
                if (comp != null && comp.Regles.AUnCursus && joueur.RechercherLeCursusDuJoueurDansLaCompetition(comp.Id, false) == null)
                    Cursus_SVC.AjouterUnCursusAuJoueur(joueur, comp.Id);
            }
            // The database is written before memory, and the display-notes object follows the new
            // team.
            Joueurs_DAO.UpdateTeamId(joueur.EtatCivil.IdJoueur, nouvelle_equipe);
            joueur.EtatCivil.IdEquipe = nouvelle_equipe;
            if (joueur.AffichageNotes != null)
                joueur.AffichageNotes.IdEquipe = nouvelle_equipe;
        }

        public static void UpdateDisponibiliteJoueur(int id_joueur, Byte nouvelle_disponibilite)
        {
            // There is no null check, so an id that can't be resolved throws to the caller.
            UpdateDisponibiliteJoueur(RechercherJoueurParId(id_joueur), nouvelle_disponibilite);
        }

        public static void UpdateDisponibiliteJoueur(Joueur joueur, Byte nouvelle_disponibilite)
        {
            // Memory is set before Joueurs_DAO.UpdateDisponibilite, which receives the whole
            // player.
            joueur.EtatCivil.DisponibiliteTransfert = nouvelle_disponibilite;
            Joueurs_DAO.UpdateDisponibilite(joueur);
        }

        public static void UpdateNumeroMaillot(Joueur joueur)
        {
            // Writes the number the player already holds. Choosing the number is done elsewhere,
            // for example by AssignerUnNumeroAuJoueur.
            Joueurs_DAO.UpdateNumeroMaillot(joueur);
        }

        public static void LibererJoueursApresRelegation(int idt)
        {
            try
            {
                // A null list throws on Count and is logged. Null entries are skipped.
                List<ContratJoueur> list = LibSVC.Contrats.Contrats_SVC.RechercherContratsEquipe(idt);
                for (int i = 0; i < list.Count; i++)
                {
                    // Only unaccepted contracts with a relegation-release clause free the player.
                    if (list[i] != null && list[i].Accepte == 0 && list[i].Liberation_relegation == true)
                    {
                        LibSVC.Contrats.Contrats_SVC.LibererJoueur(list[i].Id_joueur);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("LibererJoueursApresRelegation"));
            }
        }

        public static void ModifierAttributsJoueurApresGrosseBlessure(Joueur joueur)
        {
            try
            {
                // After a serious injury, injury frequency goes up by 1, capped at 20. Endurance,
                // speed, explosiveness and acceleration each drop by 1, with a floor of 0. The
                // database is written before memory.
                double freq_blessure = joueur.Attributs.Attribut_frequence_blessure + 1;
                double endurance = joueur.Attributs.Attribut_endurance - 1;
                double vitesse = joueur.Attributs.Attribut_vitesse - 1;
                double explosivite = joueur.Attributs.Attribut_explosivite - 1;
                double acc = joueur.Attributs.Attribut_acc - 1;
                // Example: frequency 19.5 rises to 20.5 and is capped at 20, and endurance 0.4
                // drops to -0.6 and is raised to 0.
                freq_blessure = (freq_blessure > 20) ? 20 : freq_blessure;
                endurance = (endurance < 0) ? 0 : endurance;
                vitesse = (vitesse < 0) ? 0 : vitesse;
                explosivite = (explosivite < 0) ? 0 : explosivite;
                acc = (acc < 0) ? 0 : acc;
                Joueurs_DAO.ModifierAttributsJoueurApresGrosseBlessure(joueur, freq_blessure, endurance, vitesse, explosivite, acc);
                joueur.Attributs.Attribut_frequence_blessure = freq_blessure;
                joueur.Attributs.Attribut_endurance = endurance;
                joueur.Attributs.Attribut_vitesse = vitesse;
                joueur.Attributs.Attribut_explosivite = explosivite;
                joueur.Attributs.Attribut_acc = acc;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ModifierAttributsJoueurApresGrosseBlessure"));
            }
        }

        public static void ModifierFrequenceBlessureAvecAge(Joueur joueur)
        {
            try
            {
                // Ageing adds 0.5 to injury frequency, capped at 20.
                double freq_blessure = joueur.Attributs.Attribut_frequence_blessure + 0.5;
                // Example: 19.8 becomes 20.3 and is capped at 20.
                freq_blessure = (freq_blessure > 20) ? 20 : freq_blessure;
                Joueurs_DAO.ModifierFrequenceBlessureAvecAge(joueur, freq_blessure);
                joueur.Attributs.Attribut_frequence_blessure = freq_blessure;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ModifierFrequenceBlessureAvecAge"));
            }
        }

        public static void FaireEvenementsQuotidiensJoueurs()
        {
            // Every write of the daily pass goes into one transaction. The commit sits outside the
            // try, so whatever ran before a caught exception is still committed.
            SQLiteTransaction trans = Connexion_Bdd.CommencerTransaction();

            try
            {
                // Contrats_SVC supplies the candidate contracts for today's date, and the test
                // below decides which ones are closed.
                List<ContratJoueur> list = LibSVC.Contrats.Contrats_SVC.RechercherContratsFinis(LibMEMOIRE.Partie.Partie_Memoire.DateActuelle);
                for (int i = 0; i < list.Count; i++)
                {
                    // A contract counts as finished if it ends today, or if it ended earlier and
                    // is still in the Accepte == 0 state. This way a contract whose end date was
                    // skipped is still closed on a later day.
                    if (list[i] != null && ((list[i].Fin_jour == LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.Day && list[i].Fin_mois == LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.Month && list[i].Fin_annee == LibMEMOIRE.Partie.Partie_Memoire.DateActuelle.Year && list[i].Accepte == 0) || (list[i].Accepte == 0 && new DateTime((int)list[i].Fin_annee, (int)list[i].Fin_mois, (int)list[i].Fin_jour) < LibMEMOIRE.Partie.Partie_Memoire.DateActuelle)))
                    {
                        // Example: a contract ending on 30 June followed by one starting on 1 July
                        // with the same team is 1 day apart, so it counts as a renewal.
                        ContratJoueur cj = LibSVC.Contrats.Contrats_SVC.rechercherContratSigneJoueur(list[i].Id_joueur);
                        // If the player already has a signed contract with the same team starting
                        // within 2 days of the old one's end, it is a renewal and the player is
                        // not released. A gap of 3 days or more, or a different team, falls
                        // through to release.
                        if (cj != null && list[i].Id_equipe == cj.Id_equipe  && Math.Abs((cj.DateDebutContrat - list[i].DateFinContrat).Days) <= 2) // 2 jours de marge
                        {
                            LibSVC.Contrats.Contrats_SVC.EffectuerLeRenouvellementDUnJoueur(list[i], cj);
                        }
                        else
                        {
                            // The satisfaction step runs before any release, while the player is
                            // still attached to the team he is leaving.
                            Joueur joueur = RechercherJoueurParId(list[i].Id_joueur);
                            EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiQuitteSonEquipe(joueur, EquipesClubs_SVC.RechercherEquipeParId(list[i].Id_equipe));
                            // For Blesse 2, the team's medical pigiste entry whose IdJoueurBlesse
                            // is this player is looked up, and that pigiste's player is released
                            // as well.
                            if (joueur.Blesse == 2)
                            {
                                var pigiste = Contrats_DAO.RechercherLaListeDesPigistesMedicauxDeLEquipe(list[i].Id_equipe).Where(u => u.IdJoueurBlesse == joueur.EtatCivil.IdJoueur).FirstOrDefault();
                                if (pigiste != null)
                                    LibSVC.Contrats.Contrats_SVC.LibererJoueur(RechercherJoueurParId(pigiste.Id_joueur), true);
                            }
                            // The player himself is released after any pigiste tied to him.
                            LibSVC.Contrats.Contrats_SVC.LibererJoueur(joueur, true);
                            // Only the human player's club gets the departure mail. #j1 in the
                            // template is replaced by the short name.
                            if (list[i].Id_equipe == Partie_Memoire.Equipe_id)
                            {
                                LibSVC.Messageries.Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("TITRE_MESSAGE_103").Replace("#j1", RechercherNomCourtJoueur(list[i].Id_joueur)), 5009, "", list[i].Id_joueur, 0, 0, 0, 0, 0, 0, 0);
                            }
                        }
                    }
                }
                // Works on a copy of the player list, so changes to the memory list during the
                // pass don't shift the loop.
                List<Joueur> list4 = RechercherTousLesJoueurs();
                int count = list4.Count;
                for (int i = 0; i < count; i++)
                {
                    // Retired players are skipped entirely, with no ageing, fatigue, morale or
                    // injury step.
                    if (list4[i].EtatCivil.Retraite == 0)
                    {
                        // An average of 2 or less is treated as not yet computed and is rebuilt
                        // before the day's updates.
                        if (list4[i].Aptitudes.Moyenne <= 2)
                        {
                            list4[i].CalculerMoyenneJoueur(true);
                        }
                        // The age goes up on the exact birth day and month. Someone born on 29
                        // February only ages in leap years. Each birthday also raises injury
                        // frequency by 0.5 through ModifierFrequenceBlessureAvecAge.
                        if (list4[i].EtatCivil.JourNaissance == Partie_Memoire.DateActuelle.Day && list4[i].EtatCivil.MoisNaissance == Partie_Memoire.DateActuelle.Month)
                        {
                            list4[i].EtatCivil.Age++;
                            // The age is saved on its own. ModifierFrequenceBlessureAvecAge then
                            // writes the injury frequency in a separate update.
                            Joueurs_DAO.MettreAJourLAgeDuJoueur(list4[i]);
                            ModifierFrequenceBlessureAvecAge(list4[i]);
                        }
                        // Fatigue and morale recovery run every day for every non-retired player.
                        // Injury return is only checked for players with a non-zero injury level.
                        EtatJoueurs_SVC.GestionQuotidienneFatigueJoueur(list4[i]);
                        EtatJoueurs_SVC.RecupererMoralQuotidien(list4[i]);
                        if (list4[i].Blesse != 0)
                        {
                            Blessures_SVC.RegarderSiLeJoueurRevientDeBlessure(list4[i]);
                        }
                    }
                }
                
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FaireEvenementsQuotidiensJoueurs"));
            }
            Connexion_Bdd.CommiterTransaction(trans);
        }

        public static Boolean EstCeQueLeJoueurEstDisponiblePourJouer(Joueur joueur, Equipe equipe, bool verifier_blessures = true)
        {
            // Starts as available. An exception is logged and returns whatever had been decided at
            // that point.
            Boolean _ret = true;
            try
            {
                // With verifier_blessures false, injury is ignored. Otherwise any Blesse above 0
                // makes the player unavailable.
                _ret = !verifier_blessures ? true : joueur.Blesse <= 0;
                // Selection and disposition tests only apply to club teams, and only when the
                // injury test passed. If the team he is placed at can't be found, the
                // TypeAssociation read throws and the catch leaves the answer true.
                if (_ret && equipe is EquipeClub)
                {
                    // Traitement des "joueurs à disposition" (tout en essayant de voir s'il n'est pas suspendu ou blessé gravement)
                    if (EstCeQueLeJoueurEstEnSelection(joueur))
                        _ret = false;
                    else if (joueur.EtatCivil.IdEquipeDisposition > 0 && joueur.EtatCivil.IdEquipeDisposition != equipe.IdEquipe && EquipesClubs_SVC.RechercherEquipeParId(joueur.EtatCivil.IdEquipeDisposition).TypeAssociation == 3)
                        _ret = false;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueLeJoueurEstDisponiblePourJouer"));
            }            
            return _ret;
        }

        public static Boolean EstCeQueLeJoueurEstEnSelection(int id_joueur)
        {
            // There is no null check here. A null player is caught by the overload, which logs it
            // and returns false.
            return EstCeQueLeJoueurEstEnSelection(RechercherJoueurParId(id_joueur));
        }

        public static Boolean EstCeQueLeJoueurEstEnSelection(Joueur joueur)
        {
            Boolean _ret = false;
            try
            {
                // EquipeNationaleChoisie holds a national team id, filled by InstancierJoueur and
                // ChoisirUneSelectionNationale.
                int idSelection = joueur.EtatCivil.EquipeNationaleChoisie;
                if (idSelection > 0)
                {
                    
                    // If the national team can't be found, equipe is null and the player counts as
                    // not called up.
                    EquipeNationale equipe = LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleParId(idSelection);
                    // A player counts as called up only while his national team is in a selection
                    // period and he is on its list.
                    if (equipe != null && equipe.EstEnSelection && equipe.ListeJoueurs.Contains(joueur.EtatCivil.IdJoueur))
                        _ret = true;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueLeJoueurEstEnSelection"));
            }
            return _ret;
        }

        public static Boolean EstCeQueLeJoueurEstEnVacances(Joueur joueur)
        {
            Boolean _ret = false;
            try
            {
                // A null club lookup means the player is not on holiday.
                EquipeClub equipe = (EquipesClubs_SVC.RechercherEquipeParId(joueur.EtatCivil.IdEquipe));
                // A player whose club is on holiday is only on holiday if he is not with his
                // national team.
                if (equipe != null && equipe.EstEnVacances && !EstCeQueLeJoueurEstEnSelection(joueur))
                    _ret = true;
            }
            catch(Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueLeJoueurEstEnVacances"));
            }            
            return _ret;
        }

        public static void MettreEnRetraite(Joueur joueur)
        {
            try
            {
                // The in-memory retirement flag is set first, so later lookups in this method and
                // elsewhere already see the player as retired. The database flag is written
                // further down.
                joueur.EtatCivil.Retraite = 1;
                // Released before the roster and selection clean-up.
                LibSVC.Contrats.Contrats_SVC.LibererJoueur(joueur.EtatCivil.IdJoueur);
                // The player is taken off the roster of the first team in the memory list, the
                // same list AjouterJoueurDansEquipe clears before a move.
                Equipe _me = EquipesClubs_Memoire.ListeEquipe[0];
                _me.ListeJoueurs.Remove(joueur.EtatCivil.IdJoueur);
                // A player on his national team's list is removed from it, and one not listed is
                // left alone.
                if (joueur.EtatCivil.EquipeNationaleChoisie > 0)
                {                    
                    EquipeNationale nat = LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleParId(joueur.EtatCivil.EquipeNationaleChoisie);
                    if (nat != null && nat.ListeJoueurs.Contains(joueur.EtatCivil.IdJoueur))
                    {
                        LibSVC.Equipes.EquipesNationales_SVC.RetirerUnJoueurDeLaSelection(joueur.EtatCivil.IdJoueur, nat);
                    }
                }
                // The database flag is written after the memory clean-up and before the contracts
                // are archived.
                Joueurs_DAO.MettreLeJoueurALaRetraite(joueur.EtatCivil.IdJoueur, false);
                // The current contract is archived at today's date, then all remaining contracts
                // are archived, and only then is the retired player's extra data deleted.
                LibSVC.Contrats.Contrats_SVC.ArchiverContratJoueur(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle);
                LibSVC.Contrats.Contrats_SVC.ArchiverTousLesContratsDuJoueur(joueur.EtatCivil.IdJoueur);
                Joueurs_DAO.SupprimerInformationsSurLesJoueursRetraites(joueur.EtatCivil.IdJoueur);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("MettreEnRetraite"));
            }
        }

        public static void ListerLesRetraites()
        {
            int i = 0;
            while (i < Joueurs_Memoire.ListeJoueurs.Count)
            {
                // Only non-retired players older than 31 are considered. MettreEnRetraite does not remove the
                // player from ListeJoueurs, so the index keeps advancing safely.
                if (Joueurs_Memoire.ListeJoueurs[i] != null && Joueurs_Memoire.ListeJoueurs[i].EtatCivil.Retraite == 0 && Joueurs_Memoire.ListeJoueurs[i].EtatCivil.Age > 31)
                {
                    // Average and age are read once, before MettreEnRetraite can change the
                    // player.
                    double moyenne_joueur = Joueurs_Memoire.ListeJoueurs[i].Aptitudes.Moyenne;
                    int age_joueur = Joueurs_Memoire.ListeJoueurs[i].EtatCivil.Age;
                    // Shared game generator, so retirement draws follow the game's random
                    // sequence.
                    System.Random _random = Partie_Memoire.random;
                    // d weighs the average against the years left before 42. Example: age 33 with
                    // average 11 gives d = 11 + 9 = 20. The first draw retires on Next(0, 20) < 7,
                    // a 7-in-20 chance, and the second on < 10, a 10-in-20 chance. A d of 1 or
                    // less skips both draws and passes both tests.
                    int d = Convert.ToInt32(moyenne_joueur) + (42 - age_joueur);
                    // 7 is what the tests see when no draw is made. It would fail the < 7 test,
                    // which is why d <= 1 is checked on its own.
                    int proba_retraite = 7;
                    if (d > 1)
                    {
                        // Next(0, d) throws for a negative d, which the d > 1 guard never lets
                        // through. Example: a 45-year-old with average 2 has d = -1 and passes
                        // both gates without any draw.
                        proba_retraite = _random.Next(0, d);
                    }
                    // Past 34 the first gate is always passed, whatever the draw.
                    if ((proba_retraite < 7 || d <= 1) || age_joueur > 34)
                    {
                        // Example: age 36 with average 9 gives d = 15. Past 34 the first gate is
                        // passed. The second draw retires on Next(0, 15) < 10, a 10-in-15 chance,
                        // and an average under 10.5 gives no protection.
                        int proba_retraite_neg = 7;
                        // Each miss widens the accepted value window by 364,000 on both sides.
                        // After 10 misses a 1,000,000–2,000,000 range has grown to
                        // -2,640,000–5,640,000, so a long search ends up ignoring value almost
                        // entirely.
                        if (d > 1)
                        {
                            proba_retraite_neg = _random.Next(0, d);
                        }
                        // Past 37 there is an extra one-in-three chance to pass the second gate
                        // even when the draw fails.
                        if ((proba_retraite_neg < 10 || d <= 1) || (age_joueur > 37 && _random.Next(0, 3) == 0))
                        {
                            // A player under 37 with an average above 10.5 never retires here.
                            // Past 41 this protection no longer applies.
                            if (!(age_joueur < 37 && moyenne_joueur > 10.5) || age_joueur > 41)
                            {
                                // Example: age 36 with average 11 is protected whatever the draws.
                                // At 42 the same average no longer protects.
                                MettreEnRetraite(Joueurs_Memoire.ListeJoueurs[i]);
                            }
                        }
                    }
                }
                i++;
            }
        }

        public static string AfficherValeur(long Valeur)
        {
            string text = "";
            long num = 0L;
            Valeur = Convert.ToInt64(Devises_SVC.ConvertirSommeDansMonnaieCourante(Valeur, 0));
            // Amounts under 1,000, negatives included, fall through to plain digits, because
            // integer division of a negative amount gives a result below 1.
            if (Valeur / 1000000L >= 1L)
            {
                // Millions are shown to two decimals with a dot separator. Example: 2,345,678
                // becomes "2.35" followed by the million label.
                double d = (double)Valeur / 1000000.0;
                // double.ToString drops trailing zeros and uses the current culture. So 2,000,000
                // prints as "2", and a comma separator is turned into a dot below.
                text = Math.Round(d, 2).ToString();
                text = text.Replace(",", ".");
                text = text + " " + Localisation.GetStringFromResources("MILLION");
            }
            else if (Valeur / 1000L >= 1L)
            {
                // Integer division truncates, so 12,999 shows as 12 thousands. The amount has
                // already been converted to the current currency at this point.
                num = (long)Math.Round((double)(Valeur / 1000L), 1);
                if (num < 100L)
                {
                    text += "";
                }
                if (num < 10L)
                {
                    text += "";
                }
                text = text + num.ToString() + " " + Localisation.GetStringFromResources("MILLIER");
            }
            else
            {
                // No unit label is added below 1,000.
                text = Valeur.ToString();
            }
            return text;
        }

        public static string GetPosteString(JoueurAptitudes ja)
        {
            string text = "";
            // num records that a label has been written, so each later label is preceded by "/".
            // Example: Aptitude_meneur 85 and Aptitude_arriere 90 give ABREV_MENEUR/ABREV_ARRIERE.
            int num = 0;
            // Lists every position rated 80 or more, separated by "/". An empty string means none
            // reach 80.
            if (ja.Aptitude_meneur >= 80)
            {
                text = Localisation.GetStringFromResources("ABREV_MENEUR");
                num = 1;
            }
            if (ja.Aptitude_arriere >= 80)
            {
                string str;
                if (num == 1)
                {
                    str = "/";
                }
                else
                {
                    str = "";
                }
                text = text + str + Localisation.GetStringFromResources("ABREV_ARRIERE");
                num = 1;
            }
            if (ja.Aptitude_ailier >= 80)
            {
                string str2;
                if (num == 1)
                {
                    str2 = "/";
                }
                else
                {
                    str2 = "";
                }
                text = text + str2 + Localisation.GetStringFromResources("ABREV_AILIER");
                num = 1;
            }
            if (ja.Aptitude_interieur >= 80)
            {
                string str3;
                if (num == 1)
                {
                    str3 = "/";
                }
                else
                {
                    str3 = "";
                }
                text = text + str3 + Localisation.GetStringFromResources("ABREV_INTERIEUR");
                num = 1;
            }
            if (ja.Aptitude_pivot >= 80)
            {
                string str4;
                if (num == 1)
                {
                    str4 = "/";
                }
                else
                {
                    str4 = "";
                }
                text = text + str4 + Localisation.GetStringFromResources("ABREV_PIVOT");
                num = 1;
            }
            return text;
        }

        public static string GetPosteTextuelString(JoueurAptitudes ja, byte sexe)
        {
            // A sex-specific suffix is added to each resource key, so the labels agree with the
            // player's sex.
            string value = Design_SVC.RechercherStringSexe(sexe);
            // Same 80 threshold and "/" joining as GetPosteString, with full position names
            // instead of abbreviations.
            string retour = "";
            int num = 0;
            if (ja.Aptitude_meneur >= 80)
            {
                retour = Localisation.GetStringFromResources("POSTE_MENEUR" + value);
                num = 1;
            }
            if (ja.Aptitude_arriere >= 80)
            {
                string str;
                if (num == 1)
                {
                    str = "/";
                }
                else
                {
                    str = "";
                }
                retour = retour + str + Localisation.GetStringFromResources("POSTE_ARRIERE" + value);
                num = 1;
            }
            if (ja.Aptitude_ailier >= 80)
            {
                string str2;
                if (num == 1)
                {
                    str2 = "/";
                }
                else
                {
                    str2 = "";
                }
                retour = retour + str2 + Localisation.GetStringFromResources("POSTE_AILIER" + value);
                num = 1;
            }
            if (ja.Aptitude_interieur >= 80)
            {
                string str3;
                if (num == 1)
                {
                    str3 = "/";
                }
                else
                {
                    str3 = "";
                }
                retour = retour + str3 + Localisation.GetStringFromResources("POSTE_INTERIEUR" + value);
                num = 1;
            }
            if (ja.Aptitude_pivot >= 80)
            {
                string str4;
                if (num == 1)
                {
                    str4 = "/";
                }
                else
                {
                    str4 = "";
                }
                retour = retour + str4 + Localisation.GetStringFromResources("POSTE_PIVOT" + value);
            }
            return retour;
        }

        /// <summary>
        /// The opposite of GetPosteTextuelString: positions rated under 80, i.e. those still worth
        /// training.
        /// </summary>
        public static List<string> GetListePostesAEntrainer(byte sexe, JoueurAptitudes aptitudes)
        {
            List<string> retour = new List<string>();
            // Each position under 80 adds one label, so a player rated 80 or more everywhere gets
            // an empty list.
            string value = Design_SVC.RechercherStringSexe(sexe);
            if (aptitudes.Aptitude_meneur < 80)
                retour.Add(Localisation.GetStringFromResources("POSTE_MENEUR" + value));
            if (aptitudes.Aptitude_arriere < 80)
                retour.Add(Localisation.GetStringFromResources("POSTE_ARRIERE" + value));
            if (aptitudes.Aptitude_ailier < 80)
                retour.Add(Localisation.GetStringFromResources("POSTE_AILIER" + value));
            if (aptitudes.Aptitude_interieur < 80)
                retour.Add(Localisation.GetStringFromResources("POSTE_INTERIEUR" + value));
            if (aptitudes.Aptitude_pivot < 80)
                retour.Add(Localisation.GetStringFromResources("POSTE_PIVOT" + value));
            return retour;
        }

        public static string GetTailleString(int taille, Boolean abrev, Boolean afficher_texte = true)
        {
            string retour = string.Empty;
            // Heights under 50 give an empty string.
            if (taille >= 50)
            {
                // Unit setting 1 shows feet and inches. 0 and any other value fall back to
                // centimetres.
                switch (Options_Memoire.Params.TYPE_UNITE_TAILLE_JOUEURS)
                {
                    case 1:     // PIEDS
                        {
                            // Height in cm to feet and inches, both rounded down. Example: 198 cm
                            // gives 6 feet (198 / 30.48 = 6.50) and 5 inches ((198 - 182.88) /
                            // 2.54 = 5.95), shown as 6'5.
                            int feet = Convert.ToInt32(Math.Floor(taille / (double)30.48f));
                            // This branch ignores abrev and afficher_texte and always writes the
                            // feet'inches form.
                            int inch = Convert.ToInt32(Math.Floor((taille - (feet * 30.48f)) / (double)2.54f));
                            retour = feet + "'" + inch;
                        } break;
                    case 0:     // CM
                    default:
                        {
                            // afficher_texte false gives the bare number. Otherwise abrev chooses
                            // between the short and long centimetre labels.
                            retour = taille + ((afficher_texte) ? " " + ((abrev) ? Localisation.GetStringFromResources("CM") : Localisation.GetStringFromResources("OPTION_UNITE_TAILLE_CM")) : "");
                        } break;
                }                
            }
            return retour;
        }

        public static string RechercherLePoidsDuJoueurStr(Double poids, Boolean abrev = true, Boolean afficher_texte = true)
        { 
            string retour = string.Empty;
            // Weights under 30 give an empty string. Pounds are kg × 2.2046225 rounded to one
            // decimal, so 90 kg shows 198.4.
            if (poids >= 30)
            {
                // Unit setting 1 shows pounds, and 0 or any other value shows kilograms. Both
                // formats use the current culture's decimal separator.
                switch (Options_Memoire.Params.TYPE_UNITE_POIDS_JOUEURS)
                {
                    //     LIVRES
                    case 1: retour = Math.Round((poids * 2.2046225f), 1) + " " + ((afficher_texte) ? ((abrev) ? Localisation.GetStringFromResources("OPTION_UNITE_POIDS_LIVRES_ABREV") : Localisation.GetStringFromResources("OPTION_UNITE_POIDS_LIVRES")) : ""); break;
                    //     KG
                    case 0:
                    default: retour = Math.Round(poids, 1).ToString(CultureInfo.CurrentCulture) + " " + ((afficher_texte) ? ((abrev) ? Localisation.GetStringFromResources("OPTION_UNITE_POIDS_KG_ABREV") : Localisation.GetStringFromResources("OPTION_UNITE_POIDS_KG")) : ""); break;
                }
            }
            return retour;
        }

        public static Texture2D RechercherLienPhoto(Joueur joueur)
        {
            // A PNG named after the player id in the modding folder's player_faces takes priority
            // over the generated face.
            string path = Path.Combine(Partie_Memoire.PATH_FOLDER_MODDING, "player_faces", joueur.EtatCivil.IdJoueur + ".png");
            // The length test keeps an empty modding path from resolving player_faces relative to
            // the working directory.
            if (Partie_Memoire.PATH_FOLDER_MODDING.Length > 0 && File.Exists(path))
            {
                // ImageExtensions.LoadImage reads the PNG into a texture.
                return ImageExtensions.LoadImage(path);
            }
            // Without a custom file, the face comes from Humains_SVC.
            return LibSVC.Humains.Humains_SVC.RechercherLaFaceDeLaPersonne(joueur);
        }

        public static string RechercherLienSexe(Byte sexe)
        {
            string img = "images\transp.png";
            // Sex 0 and 1 get an absolute path under the application folder. Any other value keeps
            // the default set above.
            switch (sexe)
            {
                case 0:
                    img = Path.Combine(Utils.RechercherLePathDeLApplication(), "images/decor/players/male.png");
                    break;
                case 1:
                    img = Path.Combine(Utils.RechercherLePathDeLApplication(), "images/decor/players/female.png");
                    break;
                default:
                    break;
            }
            return img;
        }

        public static Color CouleurFromPoste(int valeur)
        {
            Color couleur = new Color();
            // 100 shows as bright green, 80–99 yellow-green, 60–79 orange, 40–59 red, and anything
            // lower dark red.
            if (valeur == 100)
            {
                couleur = new Color(0, 1, 0.1137f);
            }
            else if (valeur >= 80)
            {
                couleur = new Color(0.6431f, 1, 0.0274f);
            }
            else if (valeur >= 60)
            {
                couleur = new Color(1, 0.4157f, 0);
            }
            else if (valeur >= 40)
            {
                couleur = Color.red;
            }
            else
            {
                couleur = new Color(0.498f, 0, 0);
            }
            return couleur;
        }

        public static string RechercherLeNomDeLAttribut(byte type_attribut)
        {
            string _retour = string.Empty;
            // Each code maps to one resource key, and 255 gives the average label.
            switch (type_attribut)
            {
                // Codes 26 and any unlisted code return an empty string.
                case 0: // Sur le poste
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_PLACEMENT");
                    break;
                case 1:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_DEF_INT");
                    break;
                case 2:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_DEF_EXT");
                    break;
                case 3:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_INTER");
                    break;
                case 4:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_REB_OFF");
                    break;
                case 5:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_REB_DEF");
                    break;
                case 6:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_3P");
                    break;
                case 7:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_2P");
                    break;
                case 8:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_LF");
                    break;
                case 9:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_DRIBBLE");
                    break;
                case 10:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_PASSE");
                    break;
                case 11:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_DRIVE");
                    break;
                case 12:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_INT");
                    break;
                case 13:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_CONTRE");
                    break;
                case 14:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_SANG");
                    break;
                case 15:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_REGULARITE");
                    break;
                case 16:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_COLLECTIF");
                    break;
                case 17:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_VITESSE");
                    break;
                case 18:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_END");
                    break;
                case 19:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_DETENTE");
                    break;
                case 20:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_PUISSANCE");
                    break;
                case 21:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_ACC");
                    break;
                case 22:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_EXPLOSIVITE");
                    break;
                case 23:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_INFLUENCE");
                    break;
                case 24:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_EXP");
                    break;
                case 25:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_CREATION");
                    break;
                case 27:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_POTENTIEL");
                    break;
                case 28:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_FREQUENCE");
                    break;
                case 29:
                    _retour = Localisation.GetStringFromResources("RAPPORT_I_3");
                    break;
                case 255:
                    _retour = Localisation.GetStringFromResources("JOUEUR_DETAIL_MOYENNE");
                    break;
                default:
                    break;
            }
            return _retour;
        }

        /// <summary>
        /// Recherche du texte associé à l'aptitude
        /// Sur un poste
        /// </summary>
        /// <param name="valeur">Valeur de l'aptitude sur un poste</param>
        /// <returns></returns>
        public static string RechercherAptitudeSurLePosteString(int valeur)
        {
            // Same 100/80/60 bands as CouleurFromPoste. Values above 100 count as 100, and
            // anything under 60, negatives included, gets the JOUEUR_POSTE_0 text.
            if (valeur >= 100)
            {
                return Localisation.GetStringFromResources("JOUEUR_POSTE_100");
            }
            else if (valeur >= 80)
            {
                return Localisation.GetStringFromResources("JOUEUR_POSTE_80");
            }
            else if (valeur >= 60)
            {
                return Localisation.GetStringFromResources("JOUEUR_POSTE_60");
            }
            return Localisation.GetStringFromResources("JOUEUR_POSTE_0");
        }

        public static Tuple<double, string, string> RechercherLeNiveauDuJoueurParRapportALaCompetition(Joueur joueur, int id_competition)
        {
            // Null links, so the returned texts come back with their placeholders already filled.
            return Joueurs_SVC.RechercherLeNiveauDuJoueurParRapportANotreCompetition(joueur, null, id_competition);
        }

        public static Tuple<double, string, string> RechercherLeNiveauDuJoueurParRapportANotreCompetition(Joueur joueur)
        {
            return Joueurs_SVC.RechercherLeNiveauDuJoueurParRapportANotreCompetition(joueur, null);
        }

        public static Tuple<double, string, string> RechercherLeNiveauDuJoueurParRapportANotreCompetition(Joueur joueur, List<LinkSentence> _liens, int id_competition_reference = 0)
        {
            // -1 means no rating. Either there is no scouting report, or the absolute scale was
            // used with a displayed average of 0 or less.
            double etoile = -1;
            string etoile_text = string.Empty;
            string etoile_text_staff = string.Empty;
            string complement_sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
            // Scouting runs first if needed, and the report is then read back from the player.
            Scouting_SVC.ScouterUnJoueurSiNecessaire(joueur);
            RapportScouting rapport_scouting = joueur.RapportSurLeJoueur;
            if (rapport_scouting != null)
            {
                CompetitionNiveauMoyen competition_niveau = null;
                Competition comp = null;
                EquipeClub ma_equipe = null;
                // An explicit reference competition takes priority. Our own league is only tried
                // when the reference gave no level.
                if (id_competition_reference > 0)
                {
                    comp = Competitions_SVC.RechercherCompetitionParId(id_competition_reference);
                    competition_niveau = CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(comp);
                }
                if (Partie_Memoire.Equipe_id > 0 && competition_niveau == null)
                {
                    // ma_equipe is only set on this path, so with a reference competition that has
                    // a level it stays null.
                    ma_equipe = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                    if (ma_equipe.ChampionnatId > 0)
                    {
                        comp = Competitions_SVC.RechercherCompetitionParId(ma_equipe.ChampionnatId);
                        competition_niveau = CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(comp);
                    }
                }
                // Falls back to the absolute scale when no competition level is found, or when
                // comparing against our own league with no club or with a player of the other sex.
                // In that case no text is produced.
                if ((id_competition_reference != 0 && competition_niveau == null) || (id_competition_reference == 0 && (competition_niveau == null || (ma_equipe == null || joueur.EtatCivil.Sexe != ma_equipe.Sexe))))
                {
                    // Example: a displayed average of 11.5 gives 60 on the absolute scale.
                    if (joueur.MoyenneAffichage > 0)
                    {
                        etoile = Joueurs_SVC.GetNiveauEtoilesFromMoyenneJoueur(joueur.MoyenneAffichage);
                    }
                }
                else
                {
                    // Le niveau du joueur par rapport à la compétition
                    double niveauJoueur = rapport_scouting.NiveauJoueur;
                    // Star bands come from the competition's level bounds. Each band splits at its
                    // midpoint: between Min_Mauvais and Min_remplacant it gives 10 or 20, then
                    // 30/40, then 50/60, and at or above Min_star 70 to 100.
                    etoile = Joueurs_SVC.GetNiveauEtoilesFromNiveauJoueur(niveauJoueur, competition_niveau);
                    // Text bands: 0 is too bad, 10 and 20 bad, 30 and 40 rotation, 50 and 60 good,
                    // 70 and 80 star, 90 and 100 big star.
                    if (etoile == 0)
                    {
                        etoile_text = Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_TOO_BAD" + complement_sexe);
                        etoile_text_staff = Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_TOO_BAD_STAFF" + complement_sexe);
                    }
                    else if (etoile <= 20)
                    {
                        etoile_text = Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_BAD" + complement_sexe);
                        etoile_text_staff = Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_BAD_STAFF" + complement_sexe);
                    }
                    else if (etoile <= 40)
                    {
                        etoile_text = Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_ROTATION" + complement_sexe);
                        etoile_text_staff = Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_ROTATION_STAFF" + complement_sexe);
                    }
                    else if (etoile <= 60)
                    {
                        etoile_text = Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_GOOD" + complement_sexe);
                        etoile_text_staff = Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_GOOD_STAFF" + complement_sexe);
                    }
                    else if (etoile >= 90)
                    {
                        etoile_text = Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_BIG_STAR" + complement_sexe);
                        etoile_text_staff = Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_BIG_STAR_STAFF" + complement_sexe);
                    }
                    else
                    {
                        etoile_text = Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_STAR" + complement_sexe);
                        etoile_text_staff = Localisation.GetStringFromResources("LEVEL_PLAYER_COMPETITION_STAR_STAFF" + complement_sexe);
                    }
                    // With a known scout, #s is filled in the staff text. Otherwise the staff text
                    // is the plain text. When _liens is given, #j1 and #c1 are left for the caller
                    // to turn into links.
                    Scout sc = Staff_SVC.RechercherScoutParId(rapport_scouting.IdScout);
                    // comp is the reference competition when one was given, and our own league
                    // otherwise.
                    if (sc != null)
                    {
                        if (_liens != null)
                        {
                            etoile_text_staff = etoile_text_staff.Replace("#s", sc.NomComplet);
                            _liens.Add(new LinkSentence("#j1", joueur.EtatCivil.NomComplet, joueur, false));
                            _liens.Add(new LinkSentence("#c1", comp.NomCompetition, comp, false));
                        }
                        else
                            etoile_text_staff = etoile_text_staff.Replace("#s", sc.NomComplet).Replace("#j1", joueur.EtatCivil.NomComplet).Replace("#c1", comp.NomCompetition);
                    }
                    else
                    {
                        etoile_text_staff = etoile_text;
                        if (_liens != null)
                        {
                            _liens.Add(new LinkSentence("#c1", comp.NomCompetition, comp, false));
                        }
                        else
                            etoile_text_staff = etoile_text_staff.Replace("#c1", comp.NomCompetition);
                    }
                    // #c1 in the plain text is replaced in every case, even when links are being
                    // collected.
                    etoile_text = etoile_text.Replace("#c1", comp.NomCompetition);
                }
            }
            return new Tuple<double, string, string>(etoile, etoile_text, etoile_text_staff);
        }

        public static double GetNiveauEtoilesFromMoyenneJoueur(double moyenneAffichage)
        {
            double etoile = 0;
            // Absolute scale for a displayed average. Example: 12.0 is at least 11.8 but under
            // 12.3, so it gives 70. Anything under 8 gives 0.
            if (moyenneAffichage >= 13.5)
                etoile = 100;
            else if (moyenneAffichage >= 12.9)
                etoile = 90;
            else if (moyenneAffichage >= 12.3)
                etoile = 80;
            else if (moyenneAffichage >= 11.8)
                etoile = 70;
            else if (moyenneAffichage >= 11.2)
                etoile = 60;
            else if (moyenneAffichage >= 10.7)
                etoile = 50;
            else if (moyenneAffichage >= 10.1)
                etoile = 40;
            else if (moyenneAffichage >= 9.5)
                etoile = 30;
            else if (moyenneAffichage >= 8.7)
                etoile = 20;
            else if (moyenneAffichage >= 8)
                etoile = 10;
            else
                etoile = 0;
            return etoile;
        }

        /// <summary>
        /// Midpoint tests use a strict greater-than, so a level exactly on a midpoint takes the
        /// lower value. Each band's midpoint comes from its own Min and Max, while the band itself
        /// ends at the next Min.
        /// </summary>
        public static double GetNiveauEtoilesFromNiveauJoueur(double niveauJoueur, CompetitionNiveauMoyen niveauCompetition)
        {
            double etoile = 0;
            if (niveauJoueur < niveauCompetition.Min_Mauvais)
            {
                etoile = 0;
            }
            else if (niveauJoueur < niveauCompetition.Min_remplacant)
            {
                // Example: Min_Mauvais 6 and Max_mauvais 8 put the midpoint at 7, so 7.2 gives 20
                // and 6.9 gives 10.
                if (niveauJoueur > (niveauCompetition.Min_Mauvais + (niveauCompetition.Max_mauvais - niveauCompetition.Min_Mauvais) / 2))
                    etoile = 20;
                else
                    etoile = 10;
            }
            else if (niveauJoueur < niveauCompetition.Min_bon)
            {
                // Example: Min_remplacant 8 and Max_remplacant 10 put the midpoint at 9, so 9.0
                // gives 30 and 9.1 gives 40.
                if (niveauJoueur > (niveauCompetition.Min_remplacant + (niveauCompetition.Max_remplacant - niveauCompetition.Min_remplacant) / 2))
                    etoile = 40;
                else
                    etoile = 30;
            }
            else if (niveauJoueur < niveauCompetition.Min_star)
            {
                if (niveauJoueur > (niveauCompetition.Min_bon + (niveauCompetition.Max_bon - niveauCompetition.Min_bon) / 2))
                    etoile = 60;
                else
                    etoile = 50;
            }
            else
            {
                // For strong leagues (Max_star above 17) the star tiers use fixed steps above
                // Min_star: more than 1.5 above gives 100, more than 1.1 gives 90, more than 0.6
                // gives 80. Otherwise they are measured against Max_star.
                if (niveauCompetition.Max_star > 17)
                {
                    // Example: with Min_star 15 and Max_star 18, 16.6 gives 100, 16.2 gives 90,
                    // 15.7 gives 80 and 15.3 gives 70.
                    if (niveauJoueur > niveauCompetition.Min_star + 1.5)
                        etoile = 100;
                    else if (niveauJoueur > niveauCompetition.Min_star + 1.1)
                        etoile = 90;
                    else if (niveauJoueur > niveauCompetition.Min_star + 0.6)
                        etoile = 80;
                    else
                        etoile = 70;
                }
                else
                {
                    // Example: with Min_star 14 and Max_star 16, 17.2 gives 100, 16.5 gives 90,
                    // 15.5 gives 80 and 15.0 gives 70.
                    if (niveauJoueur > (niveauCompetition.Max_star + 1))
                        etoile = 100;
                    else if (niveauJoueur > (niveauCompetition.Max_star))
                        etoile = 90;
                    else if (niveauJoueur > (niveauCompetition.Min_star + (niveauCompetition.Max_star - niveauCompetition.Min_star) / 2))
                        etoile = 80;
                    else
                        etoile = 70;
                }
            }
            return etoile;
        }


        public static Tuple<double, string, string, Boolean> RechercherLePotentielDuJoueurParRapportANotreCompetition(Joueur joueur)
        {
            return Joueurs_SVC.RechercherLePotentielDuJoueurParRapportANotreCompetition(joueur, null);
        }

        public static Tuple<double, string, string, Boolean> RechercherLePotentielDuJoueurParRapportANotreCompetition(Joueur joueur, List<LinkSentence> _liens)
        {
            // -1 means no report, or a raw potential of 0 or less on the fallback path.
            double etoile = -1;
            string etoile_text = string.Empty;
            string etoile_text_staff = string.Empty;
            Boolean potentiel_atteint_confirme = false;
            string complement_sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
            Scouting_SVC.ScouterUnJoueurSiNecessaire(joueur);
            RapportScouting rapport_scouting = joueur.RapportSurLeJoueur;
            if (rapport_scouting != null)
            {
                CompetitionNiveauMoyen competition_niveau = null;
                Competition comp = null;
                EquipeClub ma_equipe = null;
                // Only our own club's league is used here. There is no reference-competition
                // variant as for the current level.
                if (Partie_Memoire.Equipe_id > 0)
                {
                    ma_equipe = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id);
                    if (ma_equipe.ChampionnatId > 0)
                    {
                        comp = Competitions_SVC.RechercherCompetitionParId(ma_equipe.ChampionnatId);
                        competition_niveau = CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(comp);
                    }
                }
                // Without a comparable league of the same sex, the raw scouting potential is used.
                // In both cases the potential counts as reached when the estimated ceiling is
                // within 1 of the current average.
                if (!(competition_niveau != null && ma_equipe != null) || joueur.EtatCivil.Sexe != ma_equipe.Sexe)
                {
                    if (rapport_scouting.Potentiel > 0)
                    {
                        
                        // Example: a raw potential of 14 gives 70.
                        etoile = rapport_scouting.Potentiel * 5; // On multiplie par 5 pour avoir un score sur 100

                        // No report is passed on this path, while the relative path below passes
                        // the scouting report.
                        double max_estime = Entrainement_SVC.RechercherLeNiveauMaxEstimeDuJoueur(joueur, null);
                        // Example: an estimated ceiling of 12.4 against an average of 11.6 differs
                        // by 0.8, so the potential counts as reached.
                        if (Math.Abs(max_estime - joueur.EtatCivil.Moyenne) < 1)
                            potentiel_atteint_confirme = true;
                    }
                }
                else
                {
                    double max_estime = Entrainement_SVC.RechercherLeNiveauMaxEstimeDuJoueur(joueur, rapport_scouting);
                    if (Math.Abs(max_estime - joueur.EtatCivil.Moyenne) < 1)
                        potentiel_atteint_confirme = true;
                    // Stars come from the estimated ceiling, not from the raw scouting potential.
                    etoile = GetPotentielEtoilesFromPotentielJoueur(max_estime, competition_niveau);
                    if (etoile == 0)
                    {
                        etoile_text = Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_TOO_BAD" + complement_sexe);
                        etoile_text_staff = Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_TOO_BAD_STAFF" + complement_sexe);
                    }
                    else if (etoile <= 20)
                    {
                        etoile_text = Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_BAD" + complement_sexe);
                        etoile_text_staff = Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_BAD_STAFF" + complement_sexe);
                    }
                    else if (etoile <= 40)
                    {
                        etoile_text = Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_ROTATION" + complement_sexe);
                        etoile_text_staff = Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_ROTATION_STAFF" + complement_sexe);
                    }
                    else if (etoile <= 60)
                    {
                        etoile_text = Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_GOOD" + complement_sexe);
                        etoile_text_staff = Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_GOOD_STAFF" + complement_sexe);
                    }
                    else if (etoile >= 90)
                    {
                        etoile_text = Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_BIG_STAR" + complement_sexe);
                        etoile_text_staff = Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_BIG_STAR_STAFF" + complement_sexe);
                    }
                    else
                    {
                        etoile_text = Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_STAR" + complement_sexe);
                        etoile_text_staff = Localisation.GetStringFromResources("POTENTIAL_PLAYER_COMPETITION_STAR_STAFF" + complement_sexe);
                    }
                    // Placeholders are handled as in the level method: #s comes from the scout,
                    // and #j1 and #c1 are either replaced or left for the links.
                    Scout sc = Staff_SVC.RechercherScoutParId(rapport_scouting.IdScout);
                    if (sc != null)
                    {
                        if (_liens != null)
                        {
                            etoile_text_staff = etoile_text_staff.Replace("#s", sc.NomComplet);
                            _liens.Add(new LinkSentence("#j1", joueur.EtatCivil.NomComplet, joueur, false));
                            _liens.Add(new LinkSentence("#c1", comp.NomCompetition, comp, false));
                        }
                        else
                            etoile_text_staff = etoile_text_staff.Replace("#s", sc.NomComplet).Replace("#j1", joueur.EtatCivil.NomComplet).Replace("#c1", comp.NomCompetition);
                    }
                    else
                    {
                        etoile_text_staff = etoile_text;
                        if (_liens != null)
                        {
                            _liens.Add(new LinkSentence("#c1", comp.NomCompetition, comp, false));
                        }
                        else
                            etoile_text_staff = etoile_text_staff.Replace("#c1", comp.NomCompetition);
                    }
                    etoile_text = etoile_text.Replace("#c1", comp.NomCompetition);
                }
            }
            return new Tuple<double, string, string, Boolean>(etoile, etoile_text, etoile_text_staff, potentiel_atteint_confirme);
        }

        public static double GetPotentielEtoilesFromPotentielJoueur(double niveauJoueurEstime, CompetitionNiveauMoyen niveauCompetition)
        {
            double etoile = 0;

            // Lower bands match GetNiveauEtoilesFromNiveauJoueur, applied to the estimated ceiling
            // instead of the current level.
            if (niveauJoueurEstime < niveauCompetition.Min_Mauvais)
            {
                etoile = 0;
            }
            else if (niveauJoueurEstime < niveauCompetition.Min_remplacant)
            {
                if (niveauJoueurEstime > (niveauCompetition.Min_Mauvais + (niveauCompetition.Max_mauvais - niveauCompetition.Min_Mauvais) / 2))
                    etoile = 20;
                else
                    etoile = 10;
            }
            else if (niveauJoueurEstime < niveauCompetition.Min_bon)
            {
                if (niveauJoueurEstime > (niveauCompetition.Min_remplacant + (niveauCompetition.Max_remplacant - niveauCompetition.Min_remplacant) / 2))
                    etoile = 40;
                else
                    etoile = 30;
            }
            else if (niveauJoueurEstime < niveauCompetition.Min_star)
            {
                if (niveauJoueurEstime > (niveauCompetition.Min_bon + (niveauCompetition.Max_bon - niveauCompetition.Min_bon) / 2))
                    etoile = 60;
                else
                    etoile = 50;
            }
            else
            {
                // Unlike the current-level scale, the star tiers here always use Max_star: more
                // than 1 above gives 100, above it gives 90, above the star-band midpoint gives
                // 80.
                if (niveauJoueurEstime > (niveauCompetition.Max_star + 1))
                    etoile = 100;
                else if (niveauJoueurEstime > (niveauCompetition.Max_star))
                    etoile = 90;
                else if (niveauJoueurEstime > (niveauCompetition.Min_star + (niveauCompetition.Max_star - niveauCompetition.Min_star) / 2))
                    etoile = 80;
                else
                    etoile = 70;
            }

            return etoile;
        }

        public static void ChoisirUneSelectionNationale(Joueur joueur, EquipeNationale equipe)
        {
            try
            {
                // A national team is chosen only once. The main nationality wins over the second
                // one, and nothing is stored if neither belongs to the team's country.
                if (joueur.EtatCivil.IdPaysSelectionChoisie == 0)
                {
                    // Example: a player whose main nationality is outside the team's country but
                    // whose second one is inside gets the second one stored.
                    if (equipe.PaysAssocie.EstCeQueLaNationaliteEstContenue(joueur.EtatCivil.Nationalite))
                        joueur.EtatCivil.IdPaysSelectionChoisie = joueur.EtatCivil.Nationalite;
                    else if (equipe.PaysAssocie.EstCeQueLaNationaliteEstContenue(joueur.EtatCivil.Nationalite_bis))
                        joueur.EtatCivil.IdPaysSelectionChoisie = joueur.EtatCivil.Nationalite_bis;

                    // Saved to the database, then resolved to the national team for the player's
                    // sex.
                    if (joueur.EtatCivil.IdPaysSelectionChoisie > 0)
                    {
                        Joueurs_DAO.ChoisirUneSelection(joueur.EtatCivil.IdJoueur, joueur.EtatCivil.IdPaysSelectionChoisie);
                        joueur.EtatCivil.EquipeNationaleChoisie = LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleIdParPays(joueur.EtatCivil.IdPaysSelectionChoisie, joueur.EtatCivil.Sexe);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirUneSelectionNationale"));
            }
        }

        public static void SupprimerUnJoueur(Joueur joueur)
        {
            try
            {
                // The player is released before the row is deleted so contract bookkeeping still
                // finds him. Affinities and archived contracts are cleared next.
                Contrats_SVC.LibererJoueur(joueur, true);
                // The row is deleted right after the release, before affinities and archived
                // contracts are handled.
                Joueurs_DAO.SupprimerUnJoueur(joueur.EtatCivil.IdJoueur);
                LibSVC.Humains.Affinites_SVC.SupprimerToutesLesAffinitesLieesAuJoueur(joueur);
                LibSVC.Contrats.Contrats_SVC.ArchiverTousLesContratsDuJoueur(joueur.EtatCivil.IdJoueur);
                // Either a chosen team id or a chosen country is enough to look for a selection to
                // take him off.
                if (joueur.EtatCivil.EquipeNationaleChoisie > 0 || joueur.EtatCivil.IdPaysSelectionChoisie > 0)
                {
                    EquipeNationale nat = null;
                    // When only the chosen country is known, the national team is found by country
                    // and sex. Otherwise it is found by its id.
                    if (joueur.EtatCivil.EquipeNationaleChoisie == 0)
                        nat = LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleParPays(joueur.EtatCivil.IdPaysSelectionChoisie, joueur.EtatCivil.Sexe);
                    else
                        nat = LibSVC.Equipes.EquipesNationales_SVC.RechercherEquipeNationaleParId(joueur.EtatCivil.EquipeNationaleChoisie);
                    if (nat != null && nat.ListeJoueurs.Contains(joueur.EtatCivil.IdJoueur))
                    {
                        LibSVC.Equipes.EquipesNationales_SVC.RetirerUnJoueurDeLaSelection(joueur.EtatCivil.IdJoueur, nat);
                    }
                }
                // A player lent out to another team has that link reset to 0 before he is removed
                // from memory.
                if (joueur.EtatCivil.IdEquipeDisposition > 0)
                    LibSVC.Tactiques.Tactiques_SVC.MettreUnJoueurADispositionDUneEquipe(joueur, 0);
                // The slot is set to null instead of being removed, so the indexes of every other
                // player in the map stay valid until CreateHastable compacts the list.
                Joueurs_Memoire.ListeJoueurs[(int)Joueurs_Memoire.CorrespondanceIdJoueurs[joueur.EtatCivil.IdJoueur]] = null;
            } catch (Exception e)
            {
                // A player missing from the map makes the final slot reset throw after all
                // database work is done, and it is logged here.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerUnJoueur"));
            }
        }

        public static void SupprimerTousLesEspoirsTropVieux()
        {
            try
            {
                // Youth players (Statut 1) of 21 or older without a team are deleted. The query is
                // materialised first because SupprimerUnJoueur nulls slots in the list being
                // scanned, and the u != null test skips slots already emptied.
                List<Joueur> list = Joueurs_Memoire.ListeJoueurs.Where(u => u != null && u.EtatCivil.Age >= 21 && u.Statut == 1 && u.EtatCivil.IdEquipe == 0).ToList();
                // Each deletion logs its own errors, so one failure does not stop the remaining
                // deletions.
                for (int i = 0; i < list.Count; i++)
                {
                    SupprimerUnJoueur(list[i]);
                }
            }
            catch(Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("SupprimerTousLesEspoirsTropVieux"));
            }
        }
    }
}
