/*
 * Static service over the club teams held in EquipesClubs_Memoire. It finds teams by id through an
 * id-to-index map and filters the in-memory list by country, sex, activity, playability,
 * recruitment type or championship, deriving counts, averages and budget ranks. Teams are linked
 * through IdEquipeAssociee and EquipesAssociees: type-1 links carry the espoir labels and AgeMax
 * ordering, and type-2 links form reserve chains under a top team; many methods walk these links
 * for arenas, capacities, age categories, rosters and display labels. Changes to championship,
 * holiday status or colours are applied to the in-memory object and then saved through
 * EquipeClub_DAO. It also hands out shirt numbers and creates new clubs; most methods log
 * exceptions through Monitoring.Exception and return whatever was built so far.
 */
using System;
using System.IO;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using System.Collections.Generic;
using LibCONSTANTES.Competitions.Clubs;
using LibLOCA;

using LibBDD;

using LibDAO.Equipes;
using LibDAO.Equipes.Clubs;
using LibDAO.Competitions.Clubs;

using LibMEMOIRE.Equipes;
using LibMEMOIRE.Partie;

using LibMETIER.Equipes;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Joueurs;
using LibMETIER.Images;
using LibMETIER.Evenements;
using LibMETIER.Geographie;
using LibMETIER.Competitions;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Statistiques;

using LibSVC.Design;
using LibSVC.Images;
using LibSVC.Joueurs;
using LibSVC.Coachs;
using LibSVC.Evenements;
using LibSVC.Geographie;
using LibSVC.Comparaisons;
using LibSVC.Tactiques;
using LibSVC.Messageries;
using LibSVC.Equipes.Clubs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Competitions;

namespace LibSVC.Equipes
{

    /// <summary>
    /// Holds no instance state: every member is static and reads or writes the shared collections
    /// of EquipesClubs_Memoire, CompetitionsClubs_SVC and Partie_Memoire, so results depend on what
    /// has been loaded into memory before the call.
    /// </summary>
    public class EquipesClubs_SVC
    {
        /// <summary>
        /// Prefix of most Monitoring.Exception messages in this class, followed by the name of the
        /// current method.
        /// </summary>
        public const string nomClasse = "EquipesClubs_SVC";


        #region méthodes statiques

        /// <summary>
        /// Attaches the staff and extra statistics to a loaded team, then derives its
        /// foreign-player counts and its arena. UpdateNbEtrangers needs ListeJoueurs and
        /// ChampionnatId already filled on the object. Any exception is logged and the same object
        /// is still returned, possibly only partly set up.
        /// </summary>
        public static EquipeClub InstancierEquipe(EquipeClub equ, Staff staffEquipe, List<StatistiqueComplementaireEquipe> statsComplementaires)
        {
            try
            {
                equ.StaffObjet = staffEquipe;
                equ.StatsComplementaires = statsComplementaires;
                EquipesClubs_SVC.UpdateNbEtrangers(equ);
                InstancierSalleEquipe(equ);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Equipes_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
            return equ;
        }

        /// <summary>
        /// A team with IdEquipeAssociee above 0 reuses the arena object of the team it points to,
        /// one level up rather than the top of a chain; other teams build a SalleXML from their own
        /// ids. If the lookup returns null or the SalleXML constructor throws, the catch falls back
        /// to initDefaultSalle with the same ids.
        /// </summary>
        public static void InstancierSalleEquipe(EquipeClub equ)
        {
            try
            {
                if (equ.IdEquipeAssociee > 0)
                {
                    equ.Salle = EquipesClubs_SVC.RechercherEquipeParId(equ.IdEquipeAssociee).Salle;
                }
                else
                {
                    equ.Salle = new LibMETIER.Equipes.Salle.SalleXML(equ.IdEquipe, equ.IdSalle);
                }
            }
            catch
            {
                equ.Salle = LibMETIER.Equipes.Salle.SalleXML.initDefaultSalle(equ.IdEquipe, equ.IdSalle);
            }
        }

        /// <summary>
        /// Rechercher une équipe clubs grâce à son id
        /// </summary>
        /// <param name="idt"></param>
        /// <returns></returns>
        public static EquipeClub RechercherEquipeParId(int idt)
        {
            try
            {
                // CorrespondanceIdEquipe maps a team id to its index in ListeEquipe, so a lookup
                // is one key check plus one list access instead of a scan; the (int) cast unboxes
                // the stored index. Unknown ids and any exception, such as an index past the end
                // of the list, give null. Callers that use the result directly expect the id to be
                // loaded.
                if (EquipesClubs_Memoire.CorrespondanceIdEquipe.ContainsKey(idt))
                    return EquipesClubs_Memoire.ListeEquipe[(int)EquipesClubs_Memoire.CorrespondanceIdEquipe[idt]];
                else
                    return null;

            }
            catch
            {
                return null;
            }
        }



        /// <summary>
        /// Rechercher le championnat d'une équipe depuis l'id de celle-ci
        /// </summary>
        /// <param name="idt"></param>
        /// <returns></returns>
        public static CompetitionClub RechercherChampionnatFromIdDeLEquipe(int idt)
        {
            // Two lookups: team to ChampionnatId, then the competition. A ChampionnatId of 0 or
            // less returns null without asking CompetitionsClubs_SVC. The team id must be loaded,
            // as its ChampionnatId is read directly.
            int idchamp = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(idt);
            if (idchamp > 0)
                return CompetitionsClubs_SVC.RechercherCompetitionParId(idchamp);
            return null;
        }

        /// <summary>
        /// Rechercher les équipes d'un championnat grâce à l'id de celui-ci
        /// </summary>
        /// <param name="idc"></param>
        /// <returns></returns>
        public static List<EquipeClub> RechercherEquipeParChampionnat(int idc)
        {
            List<EquipeClub> lequipe = new List<EquipeClub>();
            // idc of 0 or less gives an empty list. Otherwise the competition's ListEquipes ids
            // are resolved in order, one RechercherEquipeParId per id, so an id not in memory adds
            // a null entry instead of being skipped.
            if (idc > 0)
            {
                CompetitionClub champ = CompetitionsClubs_SVC.RechercherCompetitionParId(idc);
                for (int j = 0; j < champ.ListEquipes.Count; j++)
                {
                    lequipe.Add(EquipesClubs_SVC.RechercherEquipeParId(champ.ListEquipes[j]));
                }
            }
            return lequipe;
        }

        /// <summary>
        /// Recherche toutes les équipes d'un pays donné. On peut facultativement trier par sexe.
        /// </summary>
        /// <param name="id_pays"></param>
        /// <param name="sexe"></param>
        /// <param name="categorie_age_calendrier"></param>
        /// <returns></returns>
        public static List<EquipeClub> RechercherToutesLesEquipesDuPays(int id_pays, Byte sexe, Byte categorie_age_calendrier=100)
        {
            // The value 100 for sexe or categorie_age_calendrier turns that filter off; any other
            // value must match exactly. The country test keeps a team when the Pays reports its
            // PaysId as contained, rather than on plain equality of ids. Example: sexe 1 with the
            // default category 100 returns every team of sexe 1 in the country, whatever its age
            // category.
            Pays pays = Pays_SVC.RechercherPaysParId(id_pays);
            List<EquipeClub> list_equipe = new List<EquipeClub>();
            for (int j = 0; j < EquipesClubs_Memoire.ListeEquipe.Count; j++)
            {
                if (pays.EstCeQueLaNationaliteEstContenue(EquipesClubs_Memoire.ListeEquipe[j].PaysId)
                    && (sexe == 100 || EquipesClubs_Memoire.ListeEquipe[j].Sexe == sexe)
                    && (categorie_age_calendrier == 100 || categorie_age_calendrier == EquipesClubs_Memoire.ListeEquipe[j].CategorieAgeCalendrier))
                    list_equipe.Add(EquipesClubs_Memoire.ListeEquipe[j]);
            }
            return list_equipe;
        }

        /// <summary>
        /// Recherche toutes les équipes d'un pays donné. On trie forcément par sexe et les catégories d'age.
        /// </summary>
        /// <param name="id_pays"></param>
        /// <param name="sexe"></param>
        /// <param name="categorie_age"></param>
        /// <returns></returns>
        public static List<EquipeClub> RechercherToutesLesEquipesDuPaysParCategorieAge(int id_pays, Byte sexe, Byte categorie_age)
        {
            // Same scan as RechercherToutesLesEquipesDuPays except that the age category has no
            // wildcard: even 100 must equal the team's CategorieAgeCalendrier, while sexe 100
            // still turns the sex filter off.
            Pays pays = Pays_SVC.RechercherPaysParId(id_pays);
            List<EquipeClub> list_equipe = new List<EquipeClub>();
            for (int j = 0; j < EquipesClubs_Memoire.ListeEquipe.Count; j++)
            {
                if (pays.EstCeQueLaNationaliteEstContenue(EquipesClubs_Memoire.ListeEquipe[j].PaysId)
                    && (sexe == 100 || EquipesClubs_Memoire.ListeEquipe[j].Sexe == sexe)
                    && categorie_age == EquipesClubs_Memoire.ListeEquipe[j].CategorieAgeCalendrier)
                    list_equipe.Add(EquipesClubs_Memoire.ListeEquipe[j]);
            }
            return list_equipe;
        }

        /// <summary>
        /// Rechercher les id d'équipe composant un championnat grâce à son id
        /// </summary>
        /// <param name="idc"></param>
        /// <returns></returns>
        public static List<int> RechercherEquipeIdParChampionnat(int idc, bool bdd)
        {
            // bdd picks the source: true reads the ids from the database through EquipeClub_DAO,
            // false takes the in-memory competition's ListEquipes.
            if (bdd)
            {
                return EquipeClub_DAO.RechercherEquipeIdParChampionnat(idc);
            }
            else
            {
                CompetitionClub champ = CompetitionsClubs_SVC.RechercherCompetitionParId(idc);
                return champ.ListEquipes;
            }
        }


        /// <summary>
        /// Recherche si l'id de l'équipe appartient au champ NBA
        /// </summary>
        /// <param name="id_eq"></param>
        /// <returns></returns>
        public static Boolean EquipeAppartenantAuChampNBA(int id_eq)
        {
            // True only when the id is listed in NBA_CONSTANTES.IDT_EQUIPES; the team's current
            // ChampionnatId plays no part, unlike in RechercherEquipeRecrutementNBA.
            return NBA_CONSTANTES.IDT_EQUIPES.Contains(id_eq);

        }

        /// <summary>
        /// Rechercher le nombre de joueur dans une équipe grâce à l'id de celle-ci
        /// </summary>
        /// <param name="idt"></param>
        /// <returns></returns>
        public static int RechercherNbJoueursDansEquipe(int idt)
        {
            // Counts the ids in ListeJoueurs of the in-memory team; the id must be loaded, as the
            // lookup result is used directly.
            return EquipesClubs_SVC.RechercherEquipeParId(idt).ListeJoueurs.Count;
        }

        /// <summary>
        /// Rechercher le championnat d'une équipe grâce à l'id de celle-ci
        /// </summary>
        /// <param name="idt"></param>
        /// <returns></returns>
        public static int RechercherChampionnatIdFromEquipe(int idt)
        {
            // Returns the stored ChampionnatId; RechercherChampionnatFromIdDeLEquipe treats 0 or
            // less as no championship.
            return RechercherEquipeParId(idt).ChampionnatId;
        }

        /// <summary>
        /// Rechercher le pays d'une équipe grâce à l'id de celle-ci
        /// </summary>
        /// <param name="idEquipe"></param>
        /// <returns></returns>
        public static int RechercherIDPaysEquipe(int idEquipe)
        {
            int id_pays = 0;
            // Scans ListeEquipe linearly instead of using the id map; the id must be present,
            // because FirstOrDefault yields null when nothing matches and PaysId is read from that
            // result.
            id_pays = EquipesClubs_Memoire.ListeEquipe.Where(u => u.IdEquipe == idEquipe).FirstOrDefault().PaysId;
            return id_pays;
        }

        /// <summary>
        /// Recherche toutes les équipes clubs qui possèdent au moins une équipe de jeunes associée
        /// </summary>
        /// <param name="isActive"></param>
        /// <param name="jouable"></param>
        /// <returns></returns>
        public static List<EquipeClub> RechercherToutesLesEquipesQuiOntDesEquipesJeunesAssociees(Boolean isActive, Boolean jouable, bool inclureNotreEquipe = true)
        {
            // A team is kept only when all of these hold: non-null entry, IdEquipe above 0,
            // playable if jouable is set, active if isActive is set, at least one EquipesAssociees
            // entry with TypeAssociation 1, and not the game's own team (Partie_Memoire.Equipe_id)
            // when inclureNotreEquipe is false.
            List<EquipeClub> goodList = new List<EquipeClub>();
            int i = 0;
            while (i < EquipesClubs_Memoire.ListeEquipe.Count)
            {
                if (EquipesClubs_Memoire.ListeEquipe[i] != null && EquipesClubs_Memoire.ListeEquipe[i].IdEquipe > 0 && (!jouable || Equipes_SVC.EstCeQuUneEquipeEstJouable(EquipesClubs_Memoire.ListeEquipe[i])) && (!isActive || EquipesClubs_Memoire.ListeEquipe[i].IsEquipeActive)
                    && EquipesClubs_Memoire.ListeEquipe[i].EquipesAssociees.Where(u => u.TypeAssociation == 1).Count() > 0 && (inclureNotreEquipe || EquipesClubs_Memoire.ListeEquipe[i].IdEquipe != Partie_Memoire.Equipe_id))
                {
                    goodList.Add(EquipesClubs_Memoire.ListeEquipe[i]);
                }
                i++;
            }
            return goodList;
        }

        /// <summary>
        /// Recherche toutes les équipes clubs associées à une équipe de club donnée
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        public static List<EquipeClub> RechercherToutesLesEquipesAssociees(Equipe equipe)
        {
            List<EquipeClub> goodList = new List<EquipeClub>();
            // Flattens the teams linked to equipe. A type-1 link adds only the linked team. A
            // type-2 link adds the linked team after the whole type-2 chain hanging below it.
            for (int i = 0; i < equipe.EquipesAssociees.Count; i++)
            {
                EquipeClub eq = EquipesClubs_SVC.RechercherEquipeParId(equipe.EquipesAssociees[i].IdEquipe);
                // The chain follows the first type-2 entry at each step until a team has none,
                // adding each team on the way. Example: A links B, B links C and C links D, all
                // type 2; for A the result is C, D, B. If B had no type-2 entry, only B would be
                // added.
                if (equipe.EquipesAssociees[i].TypeAssociation == 2 && EquipesClubs_SVC.RechercherEquipeParId(eq.IdEquipe).EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() > 0)
                {
                    EquipeClub eqrg = EquipesClubs_SVC.RechercherEquipeParId((EquipesClubs_SVC.RechercherEquipeParId(eq.IdEquipe).EquipesAssociees.Where(u => u.TypeAssociation == 2).FirstOrDefault().IdEquipe));
                    goodList.Add(eqrg);
                    while (eqrg.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() > 0)
                    {
                        eqrg = EquipesClubs_SVC.RechercherEquipeParId((eqrg.EquipesAssociees.Where(u => u.TypeAssociation == 2).FirstOrDefault().IdEquipe));
                        goodList.Add(eqrg);
                    }
                }
                goodList.Add(eq);
            }
            return goodList;
        }

        /// <summary>
        /// Rechercher toutes les équipes d'un type de sexe donné activées ou non ainsi que jouables ou non
        /// </summary>
        /// <param name="sexe"></param>
        /// <param name="isActive"></param>
        /// <param name="jouable"></param>
        /// <returns></returns>
        public static List<EquipeClub> RechercherToutesLesEquipes(byte sexe = 100, bool isActive = false, bool jouable = false)
        {
            // sexe 100 turns the sex filter off; isActive and jouable narrow the result only when
            // true, so the defaults return every non-null team with a positive id.
            List<EquipeClub> goodList = new List<EquipeClub>();
            int i = 0;
            while (i < EquipesClubs_Memoire.ListeEquipe.Count)
            {
                if (EquipesClubs_Memoire.ListeEquipe[i] != null && (sexe == 100 || sexe == EquipesClubs_Memoire.ListeEquipe[i].Sexe) && EquipesClubs_Memoire.ListeEquipe[i].IdEquipe > 0 && (!isActive || EquipesClubs_Memoire.ListeEquipe[i].IsEquipeActive)
                    && (!jouable || Equipes_SVC.EstCeQuUneEquipeEstJouable(EquipesClubs_Memoire.ListeEquipe[i])))
                {
                    goodList.Add(EquipesClubs_Memoire.ListeEquipe[i]);
                }
                i++;
            }
            return goodList;
        }

        /// <summary>
        /// Rechercher toutes les équipes qui ont le bon type de recrutement.
        /// </summary>
        /// <param name="sexe"></param>
        /// <param name="isActive"></param>
        /// <param name="type_recrutement"></param>
        /// <returns></returns>
        public static List<EquipeClub> RechercherToutesLesEquipesSelonTypeRecrutement(byte sexe = 100, bool isActive = true, bool inclure_jouables = true, bool inclure_non_jouables = true, byte type_recrutement = LibCONSTANTES.Equipes.Recrutements_CONSTANTES.TYPE_RECRUTEMENT_JEUNES, bool inclure_notre_equipe = false)
        {
            // Wraps the single recruitment type into a one-element list for the list overload. The
            // defaults here keep only active teams, leave out the game's own team and use
            // TYPE_RECRUTEMENT_JEUNES.
            return EquipesClubs_SVC.RechercherToutesLesEquipesSelonTypeRecrutement(sexe, isActive, inclure_jouables, inclure_non_jouables, new List<byte>() { type_recrutement }, inclure_notre_equipe);
        }

        /// <summary>
        /// Rechercher toutes les équipes qui ont les bons types de recrutement.
        /// </summary>
        /// <param name="sexe"></param>
        /// <param name="isActive"></param>
        /// <param name="types_recrutement"></param>
        /// <returns></returns>
        public static List<EquipeClub> RechercherToutesLesEquipesSelonTypeRecrutement(byte sexe, bool isActive, bool inclure_jouable, bool inclure_non_jouable, List<byte> types_recrutement, bool inclure_notre_equipe = false)
        {
            // Playability is computed only for teams that already pass the sex, recruitment type,
            // id and activity tests. The include flags work per group: playable teams need
            // inclure_jouable and non-playable ones need inclure_non_jouable. With both false the
            // list is empty; with both true playability filters nothing.
            List<EquipeClub> goodList = new List<EquipeClub>();
            int i = 0;
            while (i < EquipesClubs_Memoire.ListeEquipe.Count)
            {
                if (EquipesClubs_Memoire.ListeEquipe[i] != null && (sexe == 100 || sexe == EquipesClubs_Memoire.ListeEquipe[i].Sexe) && types_recrutement.Contains(EquipesClubs_Memoire.ListeEquipe[i].TypeRecrutement) && EquipesClubs_Memoire.ListeEquipe[i].IdEquipe > 0 && (!isActive || EquipesClubs_Memoire.ListeEquipe[i].IsEquipeActive))
                {
                    Boolean isJouable = Equipes_SVC.EstCeQuUneEquipeEstJouable(EquipesClubs_Memoire.ListeEquipe[i]);
                    if (inclure_jouable & isJouable || inclure_non_jouable && !isJouable)
                        goodList.Add(EquipesClubs_Memoire.ListeEquipe[i]);
                }
                i++;
            }
            // On supprime notre équipe de la liste des équipes proposées
            if (!inclure_notre_equipe && Partie_Memoire.Equipe_id > 0)
                goodList.RemoveAll(u => u.IdEquipe == Partie_Memoire.Equipe_id);
            return goodList;
        }


        /// <summary>
        /// Same filters as RechercherToutesLesEquipes with jouable set, but inverted: only teams
        /// for which EstCeQuUneEquipeEstJouable is false. The sex wildcard 100 and the isActive
        /// rule work the same way.
        /// </summary>
        public static List<EquipeClub> RechercherToutesLesEquipesNonJouables(byte sexe, bool isActive)
        {
            List<EquipeClub> goodList = new List<EquipeClub>();
            int i = 0;
            while (i < EquipesClubs_Memoire.ListeEquipe.Count)
            {
                if (EquipesClubs_Memoire.ListeEquipe[i] != null && (sexe == 100 || sexe == EquipesClubs_Memoire.ListeEquipe[i].Sexe) && EquipesClubs_Memoire.ListeEquipe[i].IdEquipe > 0 && (!isActive || EquipesClubs_Memoire.ListeEquipe[i].IsEquipeActive)
                    && !Equipes_SVC.EstCeQuUneEquipeEstJouable(EquipesClubs_Memoire.ListeEquipe[i]))
                {
                    goodList.Add(EquipesClubs_Memoire.ListeEquipe[i]);
                }
                i++;
            }
            return goodList;
        }

        /// <summary>
        /// Rechercher toutes les équipes du simulateur des deux sexes et non active ou active/désactive.
        /// </summary>
        /// <param name="bdd"></param>
        /// <param name="isActive"></param>
        /// <returns></returns>
        public static List<int> RechercherToutesLesEquipesId(bool bdd, bool isActive)
        {
            // Returns the ids of all non-null teams with a positive id, limited to active teams
            // when isActive is true, taken from the in-memory list.
            List<int> goodList = new List<int>();
            int i = 0;
            while (i < EquipesClubs_Memoire.ListeEquipe.Count)
            {
                if (EquipesClubs_Memoire.ListeEquipe[i] != null && EquipesClubs_Memoire.ListeEquipe[i].IdEquipe > 0 && (EquipesClubs_Memoire.ListeEquipe[i].IsEquipeActive || !isActive))
                {
                    goodList.Add(EquipesClubs_Memoire.ListeEquipe[i].IdEquipe);
                }
                i++;
            }
            return goodList;
        }


        /// <summary>
        /// Rechercher les équipes du SIM n'ayant pas de coach.
        /// </summary>
        /// <returns></returns>
        public static List<EquipeClub> RechercherEquipeSansCoachs()
        {
            // Keeps active teams whose CoachId is 0. The scan starts at index 1, so the entry at
            // index 0 of ListeEquipe is not examined. On an exception the teams found so far are
            // returned.
            var listeEquipeSansCoach = new List<EquipeClub>();
            try
            {
                for (int i = 1; i < EquipesClubs_Memoire.ListeEquipe.Count; i++)
                {
                    if (EquipesClubs_Memoire.ListeEquipe[i] != null && EquipesClubs_Memoire.ListeEquipe[i].CoachId == 0 && EquipesClubs_Memoire.ListeEquipe[i].IsEquipeActive)
                    {
                        listeEquipeSansCoach.Add(EquipesClubs_Memoire.ListeEquipe[i]);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return listeEquipeSansCoach;
        }


        /// <summary>
        /// Rechercher la moyenne d'un championnat grâce à l'id de celui-ci
        /// </summary>
        /// <param name="idc"></param>
        /// <returns></returns>
        public static double RechercherMoyenneChampionnat(int idc)
        {
            // Average of Equipes_SVC.RechercherMoyenneEquipe over the competition's teams.
            // Example: teams rated 60, 70 and 80 give 210 / 3 = 70. A competition with no team
            // divides 0.0 by 0 and yields NaN, since the count is not checked here, unlike in
            // GetMoyenneEquipe.
            double moye = 0;
            CompetitionClub champ = CompetitionsClubs_SVC.RechercherCompetitionParId(idc);
            int j = 0;

            while (j < champ.ListEquipes.Count)
            {
                moye = moye + Equipes_SVC.RechercherMoyenneEquipe(champ.ListEquipes[j]);
                j++;
            }

            moye = moye / champ.ListEquipes.Count;
            return moye;
        }

        /// <summary>
        /// Rechercher l'équipe grâce à l'id d'un coach
        /// </summary>
        /// <param name="idc"></param>
        /// <returns></returns>
        public static EquipeClub RechercherEquipeParCoach(int idc)
        {
            EquipeClub eq = null;
            // The coach's team is read twice: first through RechercherEquipeIdCoach with false, as
            // a guard that must exceed 0, then from the coach object's EquipeId to fetch the team.
            // A coach without a team gives null.
            if (Coachs_SVC.RechercherEquipeIdCoach(idc, false) > 0)
            {
                eq = EquipesClubs_SVC.RechercherEquipeParId(Coachs_SVC.RechercherCoachParId(idc).EquipeId);
            }
            return eq;
        }

        /// <summary>
        /// Rechercher le nombre d'équipe dans la bdd du mode solo.
        /// </summary>
        /// <returns></returns>
        public static int RechercherCountEquipe()
        {
            // Counts every slot in ListeEquipe, including null entries and ids of 0 or less, so it
            // can exceed the number of teams the filtering searches return.
            return EquipesClubs_Memoire.ListeEquipe.Count;
        }

        public static List<EquipeClub> RechercherEquipeRecrutementNBA(int nbjoueurmin)
        {
            // Teams that need players in the ID_NBA championship: active, fewer ids in
            // ListeJoueurs than nbjoueurmin, and not the game's own team. Example: nbjoueurmin 13
            // selects every such team carrying 12 players or fewer.
            List<EquipeClub> listEquipeRecrutement = new List<EquipeClub>();
            int i = 0;
            while (i < EquipesClubs_SVC.RechercherCountEquipe())
            {
                if (EquipesClubs_Memoire.ListeEquipe[i] != null && EquipesClubs_Memoire.ListeEquipe[i].IsEquipeActive && EquipesClubs_Memoire.ListeEquipe[i].ChampionnatId == Competitions_CONSTANTES.ID_NBA && EquipesClubs_Memoire.ListeEquipe[i].ListeJoueurs.Count < nbjoueurmin && EquipesClubs_Memoire.ListeEquipe[i].IdEquipe != Partie_Memoire.Equipe_id)
                {
                    listEquipeRecrutement.Add(EquipesClubs_Memoire.ListeEquipe[i]);
                }
                i++;
            }
            return listEquipeRecrutement;
        }

        /// <summary>
        /// Rechercher le nombre d'équipe avec un budget supérieur. 
        /// </summary>
        /// <param name="ChampionnatId"></param>
        /// <param name="EquipeId"></param>
        /// <returns></returns>
        public static int RechercherCountMeilleurBudget(int ChampionnatId, int EquipeId)
        {
            // Counts teams of the same championship whose Budget is strictly greater than this
            // team's; ties do not count and the team itself is excluded. Example: budgets 5, 8, 8
            // and 3 around a team at 5 give 2, and a team with the largest budget gets 0. Entries
            // are read without a null test, so every id of the championship must be loaded.
            int totalbudget = 0;
            List<EquipeClub> listeEquipeSameChampionnat = EquipesClubs_SVC.RechercherEquipeParChampionnat(ChampionnatId);
            long leBudget = EquipesClubs_SVC.RechercherEquipeParId(EquipeId).Budget;
            for (int i = 0; i < listeEquipeSameChampionnat.Count; i++)
            {
                if (listeEquipeSameChampionnat[i].IdEquipe != EquipeId && listeEquipeSameChampionnat[i].Budget > leBudget)
                {
                    totalbudget++;
                }
            }
            return totalbudget;
        }

        /// <summary>
        /// Rechercher la moyenne d'une équipe grâce à l'id de celle-ci
        /// </summary>
        /// <param name="idt"></param>
        /// <returns></returns>
        public static double GetMoyenneEquipe(int idt)
        {
            // Mean of Joueurs_SVC.RechercherJoueurMoyenne over ListeJoueurs; an empty roster
            // returns 0 instead of dividing by zero. Example: players at 70, 72 and 80 give 222 /
            // 3 = 74.
            double moye = 0;
            EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(idt);
            int i = 0;
            while (i < equipe.ListeJoueurs.Count)
            {
                moye += Joueurs_SVC.RechercherJoueurMoyenne(equipe.ListeJoueurs[i]);
                i++;
            }
            if (equipe.ListeJoueurs.Count > 0)
                moye = moye / equipe.ListeJoueurs.Count;
            return moye;
        }

        /// <summary>
        /// Rechercher l'équipe pro associée à une équipe espoir
        /// </summary>
        /// <param name="equipe_espoir"></param>
        /// <returns></returns>
        public static EquipeClub RechercherEquipeProAssociee(EquipeClub equipe_espoir)
        {
            // Only a team whose own TypeAssociation is 1 and whose IdEquipeAssociee points upward
            // gets a result; type-2 teams and teams without a link get null.
            if (equipe_espoir.TypeAssociation == 1 && equipe_espoir.IdEquipeAssociee > 0)
                return RechercherEquipeParId(equipe_espoir.IdEquipeAssociee);
            else
                return null;
        }

        /// <summary>
        /// Rechercher l'équipe espoir associée à une équipe pro
        /// </summary>
        /// <param name="idt"></param>
        /// <returns></returns>
        public static EquipeClub RechercherEquipeEspoirAssociee(int idt)
        {
            // Takes the first type-1 entry in EquipesAssociees in list order, without looking at
            // AgeMax, so when there are several youth teams only that first one is returned. A
            // team with no type-1 entry gives null.
            EquipeClub me_equipe = EquipesClubs_SVC.RechercherEquipeParId(idt);
            if (me_equipe.EquipesAssociees.Where(u => u.TypeAssociation == 1).Count() > 0)
                return EquipesClubs_SVC.RechercherEquipeParId(me_equipe.EquipesAssociees.Where(u => u.TypeAssociation == 1).FirstOrDefault().IdEquipe);
            else
                return null;
        }


        /// <summary>
        /// Rechercher la capacité de la salle de l'équipe
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        public static int RechercherCapaciteSalle(EquipeClub equipe)
        {
            // Any team with IdEquipeAssociee above 0, youth or reserve, uses the capacity of the
            // team that link points to, one level up, just as InstancierSalleEquipe shares the
            // arena.
            if (equipe.IdEquipeAssociee > 0)
            {
                return EquipesClubs_SVC.RechercherEquipeParId(equipe.IdEquipeAssociee).CapaciteSalle;
            }
            else
            {
                return equipe.CapaciteSalle;
            }
        }

        /// <summary>
        /// Recherche les équipes d'un championnat pour savoir qui on peut entraîner l'équipe 
        /// du joueur
        /// </summary>
        /// <param name="id_championnat"></param>
        /// <returns></returns>
        public static List<EquipeClub> RechercherEquipesParChampionnatPourEntrainement(int id_championnat, Boolean equipe_user, int id_equipe_user)
        {
            // The list holds the championship's teams in ListEquipes order. id_championnat of 0 or
            // less, or an exception, returns what was collected so far.
            List<EquipeClub> list_equipe = new List<EquipeClub>();
            try
            {
                if (id_championnat > 0)
                {
                    CompetitionClub champ = CompetitionsClubs_SVC.RechercherCompetitionParId(id_championnat);
                    for (int j = 0; j < champ.ListEquipes.Count; j++)
                    {
                        bool test = false;

                        // Every team other than id_equipe_user is kept, and that one too when
                        // equipe_user is true. Only the entry equal to id_equipe_user reaches the
                        // second test; in ID_NCAA it is kept when
                        // RechercherConferenceIdDepuisEquipeId returns equal values for the two
                        // ids compared, which are then both id_equipe_user.
                        if (champ.ListEquipes[j] != id_equipe_user || equipe_user)
                            test = true;
                        else if (id_championnat == Competitions_CONSTANTES.ID_NCAA && CompetitionsClubs_SVC.RechercherConferenceIdDepuisEquipeId(champ.ListEquipes[j]) == CompetitionsClubs_SVC.RechercherConferenceIdDepuisEquipeId(id_equipe_user))
                            test = true;

                        if (test)
                        {
                            list_equipe.Add(RechercherEquipeParId(champ.ListEquipes[j]));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return list_equipe;
        }


        public static List<Joueur> RechercherJoueursEquipeParPoste(int id_equipe, Int32[] postes)
        {
            // postes holds one minimum per aptitude at indexes 0 to 4, in the order meneur,
            // arrière, ailier, intérieur and pivot, and a player must meet all of them. Example:
            // {0,0,0,50,50} keeps players with at least 50 in both the intérieur and pivot
            // aptitudes. Ids that resolve to no player are skipped.
            List<Joueur> list_joueurs = new List<Joueur>();
            try
            {
                EquipeClub me_equipe = RechercherEquipeParId(id_equipe);
                for (int i = 0; i < me_equipe.ListeJoueurs.Count; i++)
                {
                    Joueur me_joueur = Joueurs_SVC.RechercherJoueurParId(me_equipe.ListeJoueurs[i]);
                    if (me_joueur != null && me_joueur.Aptitudes.Aptitude_meneur >= postes[0] && me_joueur.Aptitudes.Aptitude_arriere >= postes[1]
                        && me_joueur.Aptitudes.Aptitude_ailier >= postes[2] && me_joueur.Aptitudes.Aptitude_interieur >= postes[3]
                        && me_joueur.Aptitudes.Aptitude_pivot >= postes[4])
                    {
                        list_joueurs.Add(me_joueur);
                    }
                }

                // On trie les joueurs du plus fort aux plus faible. ( pour eviter aux joueurs d'être mal placé dans la vue par les TT !!)
                if (id_equipe != 0)
                {
                    // Sorting is skipped for id_equipe 0, where the list keeps the ListeJoueurs
                    // order.
                    list_joueurs.Sort(Comparaisons.ComparaisonJoueurs.TrierJoueursParMoyenneDesc);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return list_joueurs;
        }


        /// <summary>
        /// Recherche toutes les équipes du championnat avec leur division. Seul moyen de récupérer les divisions d'un championnat.
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="division"></param>
        /// <returns></returns>
        public static List<EquipeDivision> RechercherEquipesDeLaDivision(int id_competition, Byte division)
        {
            // Delegates straight to ConferenceChampionnat_DAO, so the divisions come from the
            // database and not from memory.
            return ConferenceChampionnat_DAO.RechercherEquipesDeLaDivision(id_competition, division);
        }

        public static TupleSituationTeamInCompetition RechercherLaSituationDUneEquipeDansSonChampionnatNational(EquipeClub equipe)
        {
            TupleSituationTeamInCompetition tuple = null;
            short annee = Calculs.GetAnneeDebut();

            // Uses the team's national championship (ChampionnatId), resolved through
            // Competitions_SVC, and passes true to
            // RechercherLaSituationDUneEquipeDansLaCompetition; a team with a ChampionnatId of 0
            // or less gets null.
            int idt = equipe.ChampionnatId;
            if (idt > 0)
            {
                tuple = Equipes_SVC.RechercherLaSituationDUneEquipeDansLaCompetition(equipe, Competitions_SVC.RechercherCompetitionParId(idt), true);
            }

            return tuple;
        }

        /// <summary>
        /// Recherche l'équipe senior du club
        /// </summary>
        /// <param name="equipe_reserve"></param>
        /// <returns></returns>
        public static EquipeClub RechercherLEquipePremiere(EquipeClub equipe_reserve)
        {
            // The first step up through IdEquipeAssociee is always taken; further steps are taken
            // only while the current team is itself a type-2 team with a parent. Example: R2
            // points to R1 and R1 to P, both type 2, and P has no parent; starting from R2 the
            // method returns P. A type-1 team stops at its direct parent, and a team without a
            // parent gives null.
            if (equipe_reserve.IdEquipeAssociee > 0)
            {
                EquipeClub me_equipe = EquipesClubs_SVC.RechercherEquipeParId(equipe_reserve.IdEquipeAssociee);
                // On remonte d'abaord jusqu'à trouver l'équipe maitre.
                while (me_equipe.IdEquipeAssociee > 0 && me_equipe.TypeAssociation == 2)
                {
                    me_equipe = EquipesClubs_SVC.RechercherEquipeParId(me_equipe.IdEquipeAssociee);
                }
                return me_equipe;
            }
            else
                return null;
        }

        /// <summary>
        /// Recherche l'équipe de catégorie d'âge au dessus
        /// </summary>
        /// <param name="_meEspoir"></param>
        /// <returns></returns>
        public static EquipeClub RechercherLEquipeDeCategorieDAgeAuDessus(EquipeClub _meEspoir)
        {
            // Goes to the parent team and picks, among its type-1 links, the one with the smallest
            // AgeMax strictly above this team's. Example: a parent with youth teams at 16, 18 and
            // 21, called from the 18 team, returns the 21 team; from the 21 team it returns null,
            // as it does for a team without a parent.
            if (_meEspoir.IdEquipeAssociee > 0)
            {
                EquipeClub me_equipe = EquipesClubs_SVC.RechercherEquipeParId(_meEspoir.IdEquipeAssociee);
                EquipeAssociee ea = me_equipe.EquipesAssociees.Where(u => u.TypeAssociation == 1 && u.AgeMax > _meEspoir.AgeMax).OrderBy(u => u.AgeMax).FirstOrDefault();
                if (ea != null)
                    return EquipesClubs_SVC.RechercherEquipeParId(ea.IdEquipe);
            }
            return null;
        }

        /// <summary>
        /// Recherche l'équipe de catégorie d'âge juste en dessous
        /// </summary>
        /// <param name="_meEspoir"></param>
        /// <returns></returns>
        public static EquipeClub RechercherLEquipeDeCategorieDAgeEnDessous(EquipeClub _meEspoir)
        {
            // Mirror of the search above: the largest type-1 AgeMax strictly below this team's.
            // With youth teams at 16, 18 and 21, the 18 team gets the 16 team and the 16 team gets
            // null.
            if (_meEspoir.IdEquipeAssociee > 0)
            {
                EquipeClub me_equipe = EquipesClubs_SVC.RechercherEquipeParId(_meEspoir.IdEquipeAssociee);
                EquipeAssociee ea = me_equipe.EquipesAssociees.Where(u => u.TypeAssociation == 1 && u.AgeMax < _meEspoir.AgeMax).OrderByDescending(u => u.AgeMax).FirstOrDefault();
                if (ea != null)
                    return EquipesClubs_SVC.RechercherEquipeParId(ea.IdEquipe);
            }
            return null;
        }

        /// <summary>
        /// Recherche les JoueursCalendrier (espoirs ou non) qui sont en fin d'espoir ou qui quittent l'équipe des juniors pour les seniors
        /// </summary>
        /// <param name="equipe"></param>
        /// <returns></returns>
        public static List<Joueur> RechercherLesJoueursQuiQuittentLEquipeEnFinDeSaison(EquipeClub equipe, Competition competition, int decalage_annee = 0)
        {
            // A competition whose Regles.AUnCursus is set uses Cursus_SVC's end-of-cursus list and
            // does not use decalage_annee. A null competition, or one without a cursus, uses the
            // last-year espoir players, with true and decalage_annee passed on.
            if (competition != null && competition.Regles.AUnCursus)
            {
                return Cursus_SVC.RechercherLesJoueursDeLEquipeEnFinDeCursus(equipe);
            }
            else
            {
                return Espoirs_SVC.RechercherLesJoueursEspoirsDansLeurDerniereAnnee(equipe, true, decalage_annee);
            }
        }

        /// <summary>
        /// Recherche les joueurs de l'équipe de catégorie d'âge en dessous qui sont promus dans l'équipe en fin de saison
        /// </summary>
        /// <returns></returns>
        public static List<Joueur> RechercherLesJoueursQuiSontPromusDansLEquipeEnFinDeSaison(EquipeClub equipe)
        {
            // Candidates come from the next lower age category found by
            // RechercherLEquipeDeCategorieDAgeEnDessous. That search needs a parent, so a team
            // without IdEquipeAssociee gets an empty list. The espoir search here runs with false
            // and no year offset.
            EquipeClub me = RechercherLEquipeDeCategorieDAgeEnDessous(equipe);
            if (me != null && me.AgeMax < equipe.AgeMax)
            {
                return Espoirs_SVC.RechercherLesJoueursEspoirsDansLeurDerniereAnnee(me, false, 0);
            }
            else
                return new List<Joueur>();
        }

        public static void CompleterLesJoueursAvecLesEspoirsEtLesReserves(List<Joueur> _joueurs, EquipeClub equipe)
        {
            try
            {
                // Changes _joueurs in place. First, each team returned by
                // RechercherToutesLesEquipesAssociees (linked youth teams and reserve chains) adds
                // its full roster.
                if (equipe.EquipesAssociees.Count > 0)
                {
                    List<EquipeClub> joueursEspoirs = EquipesClubs_SVC.RechercherToutesLesEquipesAssociees(equipe);
                    for (int p = 0; p < joueursEspoirs.Count; p++)
                    {
                        _joueurs.AddRange(Joueurs_SVC.RechercherJoueursEquipe(joueursEspoirs[p].IdEquipe));
                    }
                }

                // Then players placed at this team's disposition are added unless one with the
                // same IdJoueur is already present. When the team has an age limit (AgeMax not 0)
                // and the player is older, he is not added and
                // MettreUnJoueurADispositionDUneEquipe is called for him with 0. Example: with
                // AgeMax 18, a 19-year-old at disposition is not added. An exception stops the
                // filling and leaves what was added so far.
                for (int dd = 0; dd < equipe.ListeJoueursADisposition.Count; dd++)
                {
                    Joueur me_joueur = Joueurs_SVC.RechercherJoueurParId(equipe.ListeJoueursADisposition[dd]);

                    if (_joueurs.Where(u => u.EtatCivil.IdJoueur == equipe.ListeJoueursADisposition[dd]).Count() == 0)
                    {
                        if (equipe.AgeMax != 0 && me_joueur.EtatCivil.Age > equipe.AgeMax)
                            Tactiques_SVC.MettreUnJoueurADispositionDUneEquipe(me_joueur, 0);
                        else
                            _joueurs.Add(me_joueur);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public static Boolean IsItADerby(EquipeClub equipeClub1, EquipeClub equipeClub2)
        {
            Boolean is_derby = false;
            try
            {
                Ville monFichierVille1 = null;
                Ville monFichierVille2 = null;
                // A derby needs both teams to have a city id above 0 and both cities to be found.
                // Their distance from RechercherLaDistanceEntreDeuxVilles must then be 70 or less,
                // with 70 included. A missing city or any exception gives false.
                if (equipeClub1.IdVille > 0 && equipeClub2.IdVille > 0)
                {
                    monFichierVille1 = Villes_SVC.RechercherVilleParId(equipeClub1.IdVille);
                    monFichierVille2 = Villes_SVC.RechercherVilleParId(equipeClub2.IdVille);
                    if (monFichierVille1 != null && monFichierVille2 != null)
                        is_derby = Villes_SVC.RechercherLaDistanceEntreDeuxVilles(monFichierVille1, monFichierVille2) <= 70;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return is_derby;
        }

        /// <summary>
        /// Modifier le championnat d'une équipeClub. 
        /// </summary>
        /// <param name="id_equipe"></param>
        /// <param name="id_competition"></param>
        public static void ModifierChampionnatEquipeClub(int id_equipe, int id_competition, int ancien_championnat)
        {
            // Updates the in-memory team, then the database, then both competition lists.
            // ancien_championnat comes from the caller and is not read from the team, so it must
            // be the former ChampionnatId for the old list to lose the id. Either id at 0 skips
            // that list, and the new list gets the id appended even if it is already there.
            EquipesClubs_SVC.RechercherEquipeParId(id_equipe).ChampionnatId = id_competition;
            EquipeClub_DAO.ModifierChampionnatEquipeClub(id_equipe, id_competition);

            if (ancien_championnat > 0)
                CompetitionsClubs_SVC.RechercherCompetitionParId(ancien_championnat).ListEquipes.Remove(id_equipe);

            if (id_competition > 0)
                CompetitionsClubs_SVC.RechercherCompetitionParId(id_competition).ListEquipes.Add(id_equipe);
        }

        public static void AjouterPrimeEquipe(int idt, int prime, int id_champ)
        {
            try
            {
                // Only the game's own team gets the notification email, and it is sent before the
                // budget update. Both steps share one try, so a failure while sending also skips
                // MiseAJourBudgetActuelEquipe. The prime and id_champ travel as message arguments.
                if (Partie_Memoire.Equipe_id == idt)
                {
                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("SUJET_PRIME"), 79, id_champ, prime, 0, 0, 0, 0, 0, 0, 0);
                }

                Budgets_SVC.MiseAJourBudgetActuelEquipe(idt, prime);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Modification des couleurs d'une équipe
        /// </summary>
        /// <param name="_equipe"></param>
        /// <param name="logo"></param>
        public static void ModifierCouleursEquipe(Equipe _equipe, LogoEquipe logo)
        {
            // Couleurs[0] becomes the home colour and Couleurs[1] the away colour, so the logo
            // must carry at least two colours. The in-memory team changes first, then the DAO
            // saves it.
            _equipe.CouleurHome = logo.Couleurs[0];
            _equipe.CouleurAway = logo.Couleurs[1];
            EquipeClub_DAO.ModifierCouleursEquipe(_equipe);
        }


        /// <summary>
        /// Mettre à jour le nombre d'étrangers de l'équipe
        /// </summary>
        /// <param name="idt"></param>
        public static void UpdateNbEtrangers(int idt)
        {
            // Resolves the in-memory team and delegates to the object overload; the id must be
            // loaded.
            EquipeClub me_equipe = RechercherEquipeParId(idt);
            EquipesClubs_SVC.UpdateNbEtrangers(me_equipe);
        }

        /// <summary>
        /// Mettre à jour le nombre d'étrangers de l'équipe
        /// </summary>
        /// <param name="me"></param>
        public static void UpdateNbEtrangers(EquipeClub me)
        {
            try
            {
                // Recounts from scratch only for a team with a championship; a team with
                // ChampionnatId 0 keeps its previous counts.
                if (me.ChampionnatId != 0)
                {
                    Joueur me_joueur = null;
                    me.NbUSA = 0;
                    me.NbEtrangers = 0;
                    Competition me_comp = CompetitionsClubs_SVC.RechercherCompetitionParId(me.ChampionnatId);
                    // The reference country is the competition's NationaliteJoueursNationaux when
                    // set (above 0), otherwise its ChampionnatPays.
                    Pays me_pays = Pays_SVC.RechercherPaysParId((me_comp.Regles.NationaliteJoueursNationaux > 0 ? me_comp.Regles.NationaliteJoueursNationaux : me_comp.ChampionnatPays));
                    for (int i = 0; i < me.ListeJoueurs.Count; i++)
                    {
                        me_joueur = Joueurs_SVC.RechercherJoueurParId(me.ListeJoueurs[i]);
                        int nationalite = me_joueur.EtatCivil.Nationalite;
                        int nationalite_bis = me_joueur.EtatCivil.Nationalite_bis;

                        // A player is foreign when his first nationality is not contained in the
                        // reference country and his second is either absent (0) or not contained
                        // either; one contained nationality is enough to count as national.
                        // Nationality 2 raises NbUSA for national players, and for foreign players
                        // only outside ID_NBA and with no second nationality. Example outside the
                        // NBA, with 2 not contained: a player with only 2 adds 1 to both counters;
                        // with 2 plus a contained second nationality he adds to NbUSA only.
                        if (!me_pays.EstCeQueLaNationaliteEstContenue(nationalite)
                            && (nationalite_bis == 0 || !me_pays.EstCeQueLaNationaliteEstContenue(nationalite_bis)))
                        {
                            me.NbEtrangers++;
                            if (me.ChampionnatId != Competitions_CONSTANTES.ID_NBA && nationalite == 2 && nationalite_bis == 0)
                            {
                                me.NbUSA++;
                            }
                        }
                        else if (nationalite == 2)
                        {
                            me.NbUSA++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure both counters are zeroed rather than left half-counted, and the
                // log message carries the team and competition ids.
                me.NbEtrangers = 0;
                me.NbUSA = 0;
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod() + " > id_equipe : " + me.IdEquipe + "> competition :" + me.ChampionnatId);
            }
        }

        public static void AjouterLEvenementRetourDeVacances(int id_equipe, DateTime date)
        {
            // Keeps one pending "retourDeVacances" event per team. With none, a new
            // RetourDeVacances event is added at date; an existing one is only moved earlier, so
            // the earliest requested return wins. Example: an event pending on the 20th moves to
            // the 15th when asked for the 15th, and stays on the 20th when asked for the 25th.
            IEvenement me_evenement = Evenement.rechercherEvenementsParArgIdEtFonction("retourDeVacances", id_equipe).FirstOrDefault();
            if (me_evenement == null)
            {
                Evenements_SVC.AjouterEvenement(0, date, new RetourDeVacances(), id_equipe);
            }
            else if (date < me_evenement.Date)
            {
                me_evenement.Date = date;
                Evenements_SVC.UpdateDateEvenement(me_evenement);
            }
        }

        public static void FaireRevenirUneEquipeDeVacances(int id_equipe)
        {
            EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(id_equipe);
            // Memory and database change only when the status actually flips, so a repeated call
            // makes no DAO write.
            if (equipe.EstEnVacances)
            {
                equipe.EstEnVacances = false;
                EquipeClub_DAO.ChangerLeStatutDeVacancesDUneEquipe(id_equipe, false);
            }
        }

        public static void MettreUneEquipeEnVacances(int id_equipe)
        {
            EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(id_equipe);
            // Mirror of FaireRevenirUneEquipeDeVacances: EstEnVacances becomes true in memory and
            // in the database only if the team was not already on holiday.
            if (!equipe.EstEnVacances)
            {
                equipe.EstEnVacances = true;
                EquipeClub_DAO.ChangerLeStatutDeVacancesDUneEquipe(id_equipe, true);
            }
        }


        public static void FaireRevenirDeVacancesLesEquipes(List<int> id_equipes, DateTime date)
        {
            // The flag is not cleared here. For each team currently on holiday a return event is
            // scheduled at date through AjouterLEvenementRetourDeVacances, and teams not on
            // holiday are skipped.
            for (int i = 0; i < id_equipes.Count; i++)
            {
                EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(id_equipes[i]);
                if (equipe.EstEnVacances)
                {
                    AjouterLEvenementRetourDeVacances(equipe.IdEquipe, date);
                }
            }
        }

        public static void AssignerDesNumerosDeMaillotAChaqueJoueur(EquipeClub equipe)
        {
            try
            {
                // maillots maps each shirt number taken in this team to the IdJoueur wearing it.
                Dictionary<byte, int> maillots = new Dictionary<byte, int>();

                // Players are ordered by Moyenne, best first, so when two share a number the
                // better one keeps it. A number below 100 not yet taken is reserved; any other
                // number, duplicate or 100 and above, becomes 255, which
                // ChercherUnNumeroPourLeJoueur treats as needing a number. Example: two players
                // wearing 7, rated 80 and 65: the 80 keeps 7 and the 65 gets 255. A kept 0 stays
                // reserved, so its player is renumbered elsewhere.
                List<Joueur> liste_joueurs = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursEquipe(equipe).OrderByDescending(u => u.EtatCivil.Moyenne).ToList();
                for (int j = 0; j < liste_joueurs.Count; j++)
                {
                    if (liste_joueurs[j].EtatCivil.NumeroActuelEnClub < 100 && !maillots.ContainsKey(liste_joueurs[j].EtatCivil.NumeroActuelEnClub))
                    {
                        maillots.Add(liste_joueurs[j].EtatCivil.NumeroActuelEnClub, liste_joueurs[j].EtatCivil.IdJoueur);
                    }
                    else
                        liste_joueurs[j].EtatCivil.NumeroActuelEnClub = 255;
                }

                // Fallback counters: players whose AptitudePrincipale is 3 or less start looking
                // at 4, the others at 10. Each counter moves past the numbers it hands out, for
                // all players of this call.
                Byte numero_actuel_exterieur = 4;
                Byte numero_actuel_interieur = 10;
                for (int i = 0; i < liste_joueurs.Count; i++)
                {
                    ChercherUnNumeroPourLeJoueur(liste_joueurs[i], ref maillots, ref numero_actuel_exterieur, ref numero_actuel_interieur);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        public static void AssignerUnNumeroAuJoueur(EquipeClub equipe, Joueur joueur)
        {
            try
            {
                Dictionary<byte, int> maillots = new Dictionary<byte, int>();

                List<Joueur> liste_joueurs = LibSVC.Joueurs.Joueurs_SVC.RechercherJoueursEquipe(equipe);
                // The target player is set to 255 so he always gets a new number. The others keep
                // theirs in roster order, without sorting; later duplicates are set to 255 on
                // their objects but are not renumbered here. The counters restart at 4 and 10 for
                // this single assignment.
                joueur.EtatCivil.NumeroActuelEnClub = 255;
                for (int j = 0; j < liste_joueurs.Count; j++)
                {
                    if (liste_joueurs[j].EtatCivil.NumeroActuelEnClub < 100 && !maillots.ContainsKey(liste_joueurs[j].EtatCivil.NumeroActuelEnClub))
                    {
                        maillots.Add(liste_joueurs[j].EtatCivil.NumeroActuelEnClub, liste_joueurs[j].EtatCivil.IdJoueur);
                    }
                    else
                        liste_joueurs[j].EtatCivil.NumeroActuelEnClub = 255;
                }
                byte numero_actuel_exterieur = 4;
                byte numero_actuel_interieur = 10;
                ChercherUnNumeroPourLeJoueur(joueur, ref maillots, ref numero_actuel_exterieur, ref numero_actuel_interieur);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <param name="joueur"></param>
        /// <param name="maillots"></param>
        /// <param name="numero_actuel_exterieur"></param>
        /// <param name="numero_actuel_interieur"></param>
        private static void ChercherUnNumeroPourLeJoueur(Joueur joueur, ref Dictionary<Byte, int> maillots, ref byte numero_actuel_exterieur, ref byte numero_actuel_interieur)
        {
            try
            {
                // Only players marked 0 or 255 get a number, and any other value is left as is.
                // The favourite number is used when it is below 100 and free.
                if (joueur.EtatCivil.NumeroActuelEnClub == 0 || joueur.EtatCivil.NumeroActuelEnClub == 255)
                {
                    if (joueur.EtatCivil.NumeroFavori < 100 && !maillots.ContainsKey(joueur.EtatCivil.NumeroFavori))
                        joueur.EtatCivil.NumeroActuelEnClub = joueur.EtatCivil.NumeroFavori;
                    else
                    {
                        // Otherwise counting starts at the group's counter and skips taken
                        // numbers. Example: an outside player with counter 4 and numbers 4 and 5
                        // taken gets 6, and the outside counter becomes 7. Convert.ToByte throws
                        // OverflowException when num is 255, and the catch logs it.
                        byte num = 0;
                        if (joueur.Aptitudes.AptitudePrincipale <= 3)
                            num = numero_actuel_exterieur;
                        else
                            num = numero_actuel_interieur;

                        while (maillots.ContainsKey(num))
                        {
                            num++;
                        }
                        joueur.EtatCivil.NumeroActuelEnClub = num;

                        if (joueur.Aptitudes.AptitudePrincipale <= 3)
                            numero_actuel_exterieur = Convert.ToByte(num + 1);
                        else
                            numero_actuel_interieur = Convert.ToByte(num + 1);
                    }


                    // The number is reserved in maillots before the next player is handled, then
                    // saved through Joueurs_SVC.UpdateNumeroMaillot.
                    maillots.Add(joueur.EtatCivil.NumeroActuelEnClub, joueur.EtatCivil.IdJoueur);
                    Joueurs_SVC.UpdateNumeroMaillot(joueur);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        public static void CreerEquipe(EquipeClub equipe)
        {
            try
            {
                // The arena name is the short name plus " arena". For the logo file name, spaces
                // and apostrophes become underscores, and if any character is still invalid for a
                // file name the base becomes "custom_team".
                string nomSalle = equipe.NomCourtEquipe + " arena";
                string abrevLogo = equipe.AbrevNom.Replace(" ", "_");
                abrevLogo = abrevLogo.Replace("'", "_");
                if (abrevLogo.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
                {
                    abrevLogo = "custom_team";
                }
                int count = 0;

                // Picks a free PNG name in the modding team_logos folder: the base first, then
                // base0, base1 and so on. Example: if ABC.png and ABC0.png exist, the logo is
                // named ABC1.
                string value = abrevLogo;
                string path = System.IO.Path.Combine(Partie_Memoire.PATH_FOLDER_MODDING, "team_logos");
                while (File.Exists(System.IO.Path.Combine(path, value + ".png")))
                {
                    value = abrevLogo + count.ToString();
                    count++;
                }
                abrevLogo = value;

                equipe.AbrevLogo = abrevLogo;
                List<RessourceGenerationImage> listeRessourceExt = RessourcesGenerationImages_SVC.RechercherTouteLesRessourcesDunType(1);
                List<RessourceGenerationImage> listeRessourceInt = RessourcesGenerationImages_SVC.RechercherTouteLesRessourcesDunType(2);

                // Budget and wage bill come from the amount RechercherPlusPetitBudget returns for
                // the championship: Budget takes it as is and MasseSalariale takes 40 % of it,
                // rounded. Example: 1,000,000 gives a wage bill of 400,000.
                int maxBudgetChampionnat = EquipeClub_DAO.RechercherPlusPetitBudget(equipe.ChampionnatId);
                int salaireSeniorMax = Convert.ToInt32(Math.Round(0.4 * maxBudgetChampionnat, 0));

                equipe.Budget = maxBudgetChampionnat;
                equipe.MasseSalariale = salaireSeniorMax;

                // The team is written by CreerEquipeClub before its logo, arena name and roster
                // removal are applied, and before its youth team is looked up by IdEquipe.
                EquipeClub_DAO.CreerEquipeClub(equipe);

                LogoEquipe_SVC.CreerLogoAleatoireEquipe(listeRessourceExt, listeRessourceInt, equipe, "", path);
                Salle_DAO.UpdateNomSalle(equipe, nomSalle);
                EquipeClub_DAO.EnleverLesJoueursDeLEquipe(equipe);
                // If a type-1 youth team is found, it takes the president, city, abbreviation and
                // colours, gets " Youth" appended to both names, is saved with CreerEquipeClub and
                // receives its own random logo from the same resources and folder.
                EquipeClub equipeEspoir = RechercherEquipeEspoirAssociee(equipe.IdEquipe);

                if (equipeEspoir != null)
                {
                    equipeEspoir.President = equipe.President;
                    equipeEspoir.NomEquipe = equipe.NomEquipe + " Youth";
                    equipeEspoir.NomCourtEquipe = equipe.NomCourtEquipe + " Youth";
                    equipeEspoir.IdVille = equipe.IdVille;
                    equipeEspoir.AbrevNom = equipe.AbrevNom;
                    equipeEspoir.CouleurHome = equipe.CouleurHome;
                    equipeEspoir.CouleurAway = equipe.CouleurAway;
                    EquipeClub_DAO.CreerEquipeClub(equipeEspoir);
                    LogoEquipe_SVC.CreerLogoAleatoireEquipe(listeRessourceExt, listeRessourceInt, equipeEspoir, "", path);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <param name="idt"></param>
        /// <param name="exclus"></param>
        /// <returns></returns>
        public static List<Joueur> RechercherCompoEquipe(int idt, List<int> exclus)
        {
            // Lineup candidates: roster players not listed in exclus, not retired (Retraite 0) and
            // not injured (Blesse 0), sorted best average first. exclus must not be null.
            List<Joueur> Joueurs = new List<Joueur>();
            int j = 0;
            EquipeClub me_equipe = EquipesClubs_SVC.RechercherEquipeParId(idt);
            while (j < me_equipe.ListeJoueurs.Count)
            {
                Joueur me_joueur = Joueurs_SVC.RechercherJoueurParId(me_equipe.ListeJoueurs[j]);
                if (!exclus.Contains(me_equipe.ListeJoueurs[j]) && me_joueur.EtatCivil.Retraite == 0 && me_joueur.Blesse == 0)
                {
                    Joueurs.Add(me_joueur);
                }
                j++;
            }
            Joueurs.Sort(ComparaisonJoueurs.TrierJoueursParMoyenneDesc);
            return Joueurs;
        }


        /// <param name="idt"></param>
        /// <param name="poste"></param>
        /// <param name="exclus"></param>
        public static Joueur RechercherCompoEquipeParPoste(int idt, int[] poste, List<int> exclus)
        {
            // Picks the best available player for a role. poste is read at indexes 1 to 5 as
            // minimums for meneur, arrière, ailier, intérieur and pivot, so it needs at least six
            // entries. Availability goes through EstCeQueLeJoueurEstDisponiblePourJouer with true
            // rather than the injury flag. Null when nobody fits; after an exception the list
            // collected so far, possibly unsorted, still gives the result.
            List<Joueur> Joueurs = new List<Joueur>();
            try
            {
                int j = 0;
                EquipeClub me_equipe = EquipesClubs_SVC.RechercherEquipeParId(idt);
                while (j < me_equipe.ListeJoueurs.Count)
                {
                    if (!exclus.Contains(me_equipe.ListeJoueurs[j]))
                    {
                        Joueur me_joueur = Joueurs_SVC.RechercherJoueurParId(me_equipe.ListeJoueurs[j]);
                        if (me_joueur.Aptitudes.Aptitude_meneur >= poste[1] && me_joueur.Aptitudes.Aptitude_arriere >= poste[2]
                            && me_joueur.Aptitudes.Aptitude_ailier >= poste[3] && me_joueur.Aptitudes.Aptitude_interieur >= poste[4]
                            && me_joueur.Aptitudes.Aptitude_pivot >= poste[5] && me_joueur.EtatCivil.Retraite == 0 && Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(me_joueur, me_equipe, true))
                        {
                            Joueurs.Add(me_joueur);
                        }
                    }
                    j++;
                }
                Joueurs.Sort(ComparaisonJoueurs.TrierJoueursParMoyenneDesc);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            if (Joueurs.Count > 0)
            {
                return Joueurs[0];
            }
            else
                return null;
        }

        /// <summary>
        /// Retourne le meilleur joueur en fonction du poste
        /// </summary>
        /// <param name="idt"></param>
        /// <param name="poste"></param>
        /// <param name="exclus"></param>
        /// <returns></returns>
        public static Joueur VerifierRechercherCompoEquipeParPoste(int idt, int[] poste, List<int> exclus)
        {
            List<Joueur> Joueurs = new List<Joueur>();
            int j = 0;
            EquipeClub me_equipe = EquipesClubs_SVC.RechercherEquipeParId(idt);

            while (j < me_equipe.ListeJoueurs.Count)
            {
                if (!exclus.Contains(me_equipe.ListeJoueurs[j]))
                {
                    Joueur me_joueur = Joueurs_SVC.RechercherJoueurParId(me_equipe.ListeJoueurs[j]);
                    // Unlike RechercherCompoEquipeParPoste, meeting one role is enough. For x from
                    // 0 to 5, a positive poste[x] matched or exceeded by the player's
                    // Aptitudes.Poste[x] marks him present, and zero entries require nothing; both
                    // arrays need six entries. Example: poste {0,0,0,0,60,0} keeps anyone with at
                    // least 60 at index 4. Retired and injured players are then dropped and the
                    // best average wins.
                    int x = 0;
                    Boolean isPresent = false;
                    int[] poste2 = me_joueur.Aptitudes.Poste;
                    while (x <= 5 && !isPresent)
                    {
                        if ((poste[x] > 0) && (poste2[x] >= poste[x]))
                        {
                            isPresent = true;
                        }
                        x++;
                    }
                    if (isPresent && me_joueur.EtatCivil.Retraite == 0 && me_joueur.Blesse == 0)
                    {
                        Joueurs.Add(me_joueur);
                    }
                }
                j++;
            }
            Joueurs.Sort(ComparaisonJoueurs.TrierJoueursParMoyenneDesc);
            if (Joueurs.Count > 0)
            {
                return Joueurs[0];
            }
            else
            {
                return null;
            }
        }

        /// <param name="idt"></param>
        /// <returns></returns>
        public static Boolean VerifierCompositionNbJoueurs(int idt, int coupe, int id_championnat)
        {
            int nbjoueurs = 0;
            try
            {
                // getCurrentSQLiteConnection gives the connection in Item1 and a flag in Item2;
                // when the flag is set the connection is reset after the query. The rows of
                // DYN_composition with poste below 6 are counted for the team, and five or more
                // mean a full lineup. A failure leaves the count at 0 and so returns false.
                DatabaseInfos tuple = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand cmdReader = new SQLiteCommand("SELECT COUNT(*) FROM DYN_composition WHERE id_equipe=@id_equipe AND poste<6", tuple.Item1))
                {
                    cmdReader.Parameters.AddWithValue("@id_equipe", idt);
                    nbjoueurs = Convert.ToInt32(cmdReader.ExecuteScalar());
                }
                if (tuple.Item2)
                    Connexion_Bdd.resetCurrentSQLiteConnection();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return (nbjoueurs >= 5);
        }

        /// <summary>
        /// Rechercher le type d'équipe affiché au niveau du résumé de club
        /// </summary>
        /// <param name="equipe_club"></param>
        /// <returns></returns>
        public static Tuple<string, Equipe> RechercherLeTypeDeLEquipePourLAffichage(EquipeClub equipe_club)
        {
            // Builds the club-summary label and the team it refers to. A type-1 team shows its age
            // limit when AgeMax is not 0 and refers to its parent team.
            string value = string.Empty;
            Equipe equipe_reference = null;
            try
            {
                if (equipe_club.IdEquipeAssociee > 0)
                {
                    switch (equipe_club.TypeAssociation)
                    {
                        case 1:
                            if (equipe_club.AgeMax != 0)
                            {
                                value = Localisation.GetStringFromResources("ASSOCIATION_EQUIPE_ESPOIR_AGE").Replace("#age", equipe_club.AgeMax.ToString());
                                equipe_reference = RechercherEquipeParId(equipe_club.IdEquipeAssociee);
                            }
                            else
                            {
                                value = Localisation.GetStringFromResources("ASSOCIATION_EQUIPE_ESPOIR");
                                equipe_reference = RechercherEquipeParId(equipe_club.IdEquipeAssociee);
                            }
                            break;
                        case 2:
                            // A reserve gets the plain label when the top team lists it exactly
                            // once and it has no type-2 entry of its own. Otherwise the chain from
                            // the top team is walked through first type-2 entries, counting steps,
                            // and the step where this team appears becomes #nb, or 0 if it is
                            // never met. Example: top team P, then R1, then R2, with P listing
                            // only R1: R1 is found at step 1 and R2 at step 2.
                            EquipeClub equipe_premiere = RechercherLEquipePremiere(equipe_club);
                            if (equipe_premiere != null)
                            {
                                if (equipe_premiere.EquipesAssociees.Where(u => u.IdEquipe == equipe_club.IdEquipe).Count() == 1
                                    && equipe_club.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() == 0)
                                {
                                    value = Localisation.GetStringFromResources("ASSOCIATION_EQUIPE_RESERVE");
                                    equipe_reference = equipe_premiere;
                                }
                                else
                                {
                                    int test = 0;
                                    int j = 0;
                                    EquipeClub me_eq = RechercherEquipeParId(equipe_premiere.IdEquipe);
                                    while (me_eq.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() > 0)
                                    {
                                        j++;
                                        me_eq = RechercherEquipeParId(me_eq.EquipesAssociees.Where(u => u.TypeAssociation == 2).FirstOrDefault().IdEquipe);
                                        if (me_eq != null && me_eq.IdEquipe == equipe_club.IdEquipe)
                                        {
                                            test = j;
                                        }
                                    }
                                    value = Localisation.GetStringFromResources("ASSOCIATION_EQUIPE_RESERVE_X").Replace("#nb", test.ToString());
                                    equipe_reference = equipe_premiere;
                                }
                            }
                            break;
                    }
                }

                // With no association label, a CategorieAgeCalendrier of 0 gives the pro label and
                // any other value the youth label; the reference team then stays null.
                if (value.Length == 0)
                {
                    if (equipe_club.CategorieAgeCalendrier == 0)
                    {
                        value = Localisation.GetStringFromResources("EQUIPE_PRO");
                    }
                    else
                    {
                        value = Localisation.GetStringFromResources("EQUIPE_JEUNE");
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return new Tuple<string, Equipe>(value, equipe_reference);
        }

        /// <summary>
        /// Rechercher le type d'équipe affiché au niveau du résumé de club
        /// </summary>
        /// <param name="equipe_premiere"></param>
        /// <param name="equipe"></param>
        /// <returns></returns>
        public static string RechercherLeTypeDeLEquipePourLAffichage(EquipeClub equipe_premiere, EquipeClub equipe)
        {
            string value = string.Empty;
            try
            {
                // Same classification seen from a known top team: the link is taken from
                // equipe_premiere's own list, and a type-1 link with AgeMax 0 gets the plain youth
                // label. A team with no link to equipe_premiere falls into the reserve-X branch
                // and shows #nb 0.
                EquipeAssociee ea = equipe_premiere.EquipesAssociees.Where(u => u.IdEquipe == equipe.IdEquipe).FirstOrDefault();
                if (ea != null && ea.TypeAssociation == 1)
                {
                    if (equipe.AgeMax != 0)
                    {
                        value = Localisation.GetStringFromResources("EQUIPE_ESPOIR_AGE").Replace("#age", equipe.AgeMax.ToString());

                    }
                    else
                    {
                        value = Localisation.GetStringFromResources("EQUIPE_JEUNE");
                    }
                }
                else
                {
                    if (equipe_premiere.EquipesAssociees.Where(u => u.IdEquipe == equipe.IdEquipe).Count() == 1
                        && equipe.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() == 0)
                    {
                        value = Localisation.GetStringFromResources("EQUIPE_RESERVE");

                    }
                    else
                    {
                        int test = 0;
                        int j = 0;
                        EquipeClub me_eq = RechercherEquipeParId(equipe_premiere.IdEquipe);
                        while (me_eq.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() > 0)
                        {
                            j++;
                            me_eq = RechercherEquipeParId(me_eq.EquipesAssociees.Where(u => u.TypeAssociation == 2).FirstOrDefault().IdEquipe);
                            if (me_eq != null && me_eq.IdEquipe == equipe.IdEquipe)
                            {
                                test = j;
                            }
                        }
                        value = Localisation.GetStringFromResources("EQUIPE_RESERVE_X").Replace("#nb", test.ToString());

                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return value;
        }

        /// <summary>
        /// Rechercher le type d'équipe à laquelle le joueur est affecté pour l'affichage du type d'équipe.
        /// </summary>
        /// <param name="joueur"></param>
        /// <returns></returns>
        public static Tuple<string, Equipe> RechercherLeTypeDeQuelleEquipeFaitPartieLeJoueurPourLAffichage(Joueur joueur, Equipe equipe_reference = null, Boolean add_team_information = false)
        {
            string value = string.Empty;
            Equipe equipe = null;

            try
            {
                // Resource keys are built from a base, then the optional "_TEAM" held in the
                // variable sexe, then the string RechercherStringSexe gives for the player's sex.
                // A player whose IdEquipe is 0 gets an empty label and no team.
                string sexe = add_team_information ? "_TEAM" : "";
                string st_sexe = LibSVC.Design.Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                if (joueur.EtatCivil.IdEquipe > 0)
                {
                    EquipeClub equipe_du_joueur = RechercherEquipeParId(joueur.EtatCivil.IdEquipe);

                    // When the viewed team is the one the player is placed at, the label names his
                    // owning team, and that team is returned.
                    if (equipe_reference != null && equipe_reference.IdEquipe == joueur.EtatCivil.IdEquipeDisposition)
                    {
                        value = Localisation.GetStringFromResources("ROSTER_DISPOSITION_INFORMATION" + st_sexe).Replace("#t1", equipe_du_joueur.NomCourtEquipe);
                        equipe = equipe_du_joueur;
                    }
                    else
                    {
                        // When viewing the player's own team while he is placed elsewhere, the
                        // label describes the placement: youth team with or without age, other
                        // team, reserve, or rank in the reserve chain counted from the player's
                        // team. The returned team stays null here, and with no placement the label
                        // stays empty.
                        if (equipe_reference != null && equipe_du_joueur.IdEquipe == equipe_reference.IdEquipe)
                        {
                            // Il est en disposition.
                            if (joueur.EtatCivil.IdEquipeDisposition > 0)
                            {

                                Equipe equipe_dispo = Equipes_SVC.RechercherEquipeParId(joueur.EtatCivil.IdEquipeDisposition);
                                if (equipe_dispo != null && equipe_dispo is EquipeClub && ((EquipeClub)equipe_dispo).TypeAssociation == 1)
                                {
                                    if (((EquipeClub)equipe_dispo).AgeMax != 0)
                                    {
                                        value = Localisation.GetStringFromResources("ROSTER_DISPOSITION_ESPOIR_AGE" + st_sexe).Replace("#age", ((EquipeClub)equipe_dispo).AgeMax.ToString());

                                    }
                                    else
                                    {
                                        value = Localisation.GetStringFromResources("ROSTER_DISPOSITION_OTHER_TEAM" + st_sexe).Replace("#t1", equipe_dispo.NomCourtEquipe);
                                    }
                                }
                                else
                                {
                                    if (equipe_du_joueur.EquipesAssociees.Where(u => u.IdEquipe == joueur.EtatCivil.IdEquipeDisposition).Count() == 1
                                        && equipe_dispo is EquipeClub && ((EquipeClub)equipe_dispo).EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() == 0)
                                    {
                                        value = Localisation.GetStringFromResources("ROSTER_DISPOSITION_RESERVE" + st_sexe);

                                    }
                                    else
                                    {
                                        int test = 0;
                                        int j = 0;
                                        EquipeClub me_eq = RechercherEquipeParId(equipe_du_joueur.IdEquipe);
                                        while (me_eq.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() > 0)
                                        {
                                            j++;
                                            me_eq = RechercherEquipeParId(me_eq.EquipesAssociees.Where(u => u.TypeAssociation == 2).FirstOrDefault().IdEquipe);
                                            if (me_eq != null && me_eq.IdEquipe == equipe_dispo.IdEquipe)
                                            {
                                                test = j;
                                            }
                                        }
                                        value = Localisation.GetStringFromResources("ROSTER_DISPOSITION_RESERVE_X" + st_sexe).Replace("#nb", test.ToString());

                                    }
                                }
                            }
                        }
                        else if (equipe_du_joueur.IdEquipeAssociee > 0)
                        {
                            // In other cases the player's team is described through its parent: a
                            // youth team names the parent and, when AgeMax is not 0, the age; a
                            // reserve names the top team and, inside a longer chain, its rank. The
                            // player's team is returned, and a team without a parent leaves the
                            // label empty.
                            switch (equipe_du_joueur.TypeAssociation)
                            {
                                case 1:
                                    if (equipe_du_joueur.AgeMax != 0)
                                    {
                                        value = Localisation.GetStringFromResources("ROSTER_INFORMATION_PLAYER_YOUTH_X" + sexe + st_sexe).Replace("#t1", RechercherEquipeParId(equipe_du_joueur.IdEquipeAssociee).NomCourtEquipe).Replace("#age", equipe_du_joueur.AgeMax.ToString());
                                        equipe = equipe_du_joueur;
                                    }
                                    else
                                    {
                                        value = Localisation.GetStringFromResources("ROSTER_INFORMATION_PLAYER_YOUTH" + sexe + st_sexe).Replace("#t1", RechercherEquipeParId(equipe_du_joueur.IdEquipeAssociee).NomCourtEquipe);
                                        equipe = equipe_du_joueur;
                                    }
                                    break;
                                case 2:
                                    EquipeClub equipe_premiere = RechercherLEquipePremiere(equipe_du_joueur);
                                    if (equipe_premiere != null)
                                    {
                                        if (equipe_premiere.EquipesAssociees.Where(u => u.IdEquipe == equipe_du_joueur.IdEquipe).Count() == 1
                                            && equipe_du_joueur.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() == 0)
                                        {
                                            value = Localisation.GetStringFromResources("ROSTER_INFORMATION_PLAYER_RESERVE" + sexe + st_sexe).Replace("#t1", equipe_premiere.NomCourtEquipe);
                                            equipe = equipe_du_joueur;
                                        }
                                        else
                                        {
                                            // Same chain walk as in the summary labels: rang is
                                            // the step at which the player's team is met from the
                                            // top team, or 0 if it is never met.
                                            int rang = 0;
                                            int k = 0;
                                            EquipeClub eq_reserve = RechercherEquipeParId(equipe_premiere.IdEquipe);
                                            while (eq_reserve.EquipesAssociees.Where(u => u.TypeAssociation == 2).Count() > 0)
                                            {
                                                k++;
                                                eq_reserve = RechercherEquipeParId(eq_reserve.EquipesAssociees.Where(u => u.TypeAssociation == 2).FirstOrDefault().IdEquipe);
                                                if (eq_reserve != null && eq_reserve.IdEquipe == equipe_du_joueur.IdEquipe)
                                                {
                                                    rang = k;
                                                }
                                            }
                                            value = Localisation.GetStringFromResources("ROSTER_INFORMATION_PLAYER_RESERVE_X" + sexe + st_sexe).Replace("#t1", equipe_premiere.NomCourtEquipe).Replace("#nb", rang.ToString());
                                            equipe = equipe_du_joueur;
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return new Tuple<string, Equipe>(value, equipe);
        }

        #endregion
    }
}
