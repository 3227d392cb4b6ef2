/*
 * Looks up club competitions, mostly by scanning the in-memory array
 * CompetitionsClubs_Memoire.ListeChampionnatsClubs, skipping null slots and filtering by country,
 * sex, age category, association type or playability, with Competitions_SVC deciding playability.
 * Id lookups go through CorrespondanceChampionnat, which maps an id to an array index, and
 * neighbouring divisions are found from a championship's country, division number and sex. Some
 * methods read the database instead, through the DAOs or by querying DYN_championnat on a supplied
 * connection. The rest cover conference and division queries, foreign-player quota text, youth age
 * limits and calendar creation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibDAO.Competitions;
using LibTRANSVERSE.Helper;
using LibMETIER.Competitions.Phases;
using LibLOCA;
using LibCONSTANTES.Contrats;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Joueurs;
using LibSVC.Equipes;
using LibMETIER.Competitions;
using LibSVC.Geographie;
using LibMETIER.Geographie;
using System.Data.SQLite;
using LibBDD;
using LibDAO.Competitions.Clubs;
using LibSVC.Objectifs;
using LibMEMOIRE.Championnats;
using LibSVC.Equipes.Clubs;
using LibMETIER.Equipes.Clubs;
using LibSVC.Design;
using LibMEMOIRE.Partie;

namespace LibSVC.Competitions.Clubs
{
    public class CompetitionsClubs_SVC
    {
        /// <summary>
        /// Prefix of the context string passed to Monitoring.Exception by the division lookups.
        /// </summary>
        private const String nomClasse = "ChampionnatsClubs_SVC";

        /// <summary>
        /// fonction qui recherche le championnat supérieur
        /// </summary>
        /// <param name="id_competition"></param>
        /// <returns></returns>
        public static CompetitionClub RechercherChampionnatDivisionSuperieure(int id_competition)
        {
            CompetitionClub championnat = null;
            try
            {
                CompetitionClub championnatDepart = RechercherCompetitionParId(id_competition);
                // The higher tier has the smaller division number, so the search uses Division -
                // 1. From division 1 this gives 0, and the method returns null without searching.
                // Example: a division 3 league looks up division 2 in the same country and sex.
                int divisionSuperieure = championnatDepart.Division - 1;
                if (divisionSuperieure >= 1)
                {
                    championnat = RechercherChampionnatParPaysEtDivision(championnatDepart.ChampionnatPays, divisionSuperieure, championnatDepart.Sexe);
                }
            }
            catch (Exception e)
            {
                // An unknown id makes championnatDepart null, so reading Division throws; the
                // exception is logged and null is returned.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherChampionnatDivisionSuperieure"));
            }
            return championnat;
        }

        /// <summary>
        /// fonction qui recherche le championnat inférieur
        /// </summary>
        /// <param name="id_competition"></param>
        public static CompetitionClub RechercherChampionnatDivisionInferieure(int id_competition)
        {
            CompetitionClub championnat = null;
                
            try
            {
                CompetitionClub championnatDepart = RechercherCompetitionParId(id_competition);
                // No lower limit is checked here. For the lowest division, the search for Division
                // + 1 finds nothing and returns null.
                championnat = RechercherChampionnatParPaysEtDivision(championnatDepart.ChampionnatPays, championnatDepart.Division + 1, championnatDepart.Sexe);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherChampionnatDivisionInferieure"));
            }

            return championnat;
        }

        /// <summary>
        /// fonction qui recherche un championnat via sa division
        /// </summary>
        /// <param name="id_pays"></param>
        /// <param name="division"></param>
        /// <returns></returns>
        public static CompetitionClub RechercherChampionnatParPaysEtDivision(int id_pays, int division, byte sexe)
        {
            CompetitionClub champ = null;

            try
            {
                List<CompetitionClub> listeChampionnats = RechercherChampionnatParPays(id_pays);
                // The count covers all of the country's competitions of every sex and age
                // category, so this only rules out divisions that cannot exist. For example,
                // division 4 in a country with three entries returns null without filtering.
                if (listeChampionnats.Count >= division)
                    champ = listeChampionnats.Where(u => u.Division == division && u.Sexe == sexe).FirstOrDefault();
                 
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("RechercherChampionnatParPaysEtDivision"));
            }

            return champ;
        }

        /// <summary>
        /// Fonction qui recherche toutes les équipes d'un championnat
        /// </summary>
        /// <param name="id_champ">l'id du championnat</param>
        /// <returns>la liste des id des équipes</returns>
        public static List<int> RechercherEquipesIdParChampionnat(int id_champ)
        {
            // Reads the team ids from the database through a DAO instance, not from memory.
            Championnats_DAO champ = new Championnats_DAO();
            return champ.RechercherEquipesIdParChampionnat(id_champ);
        }

        /// <summary>
        /// Fonction qui recherche un championnat par son ID
        /// </summary>
        /// <param name="id">l'id du championnat</param>
        /// <returns>le championnat trouvé</returns>
        public static CompetitionClub RechercherCompetitionParId(int id)
        {
            try
            {
                // CorrespondanceChampionnat gives the competition's index in
                // ListeChampionnatsClubs; a negative index means no competition is loaded for that
                // id.
                if (CompetitionsClubs_Memoire.CorrespondanceChampionnat[id] >= 0)
                {
                    return CompetitionsClubs_Memoire.ListeChampionnatsClubs[CompetitionsClubs_Memoire.CorrespondanceChampionnat[id]];
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                // An id outside the correspondence table ends up here; the error is logged and
                // null is returned, the same result as for a negative index.
                Monitoring.Exception(e, "Probleme pour rechercher un championnat par Id,");
                return null;
            }
        }

        /// <summary>
        /// Fonction qui recherche un championnat par son Id,
        /// </summary>
        /// <param name="id">l'id du championnat</param>
        /// <returns>le championnat trouvé</returns>
        public static CompetitionClub RechercherChampionnatParId(int id, bool bdd)
        {
            try
            {
                // When bdd is true, the championship is read from the database for the current
                // game year instead of from memory.
                if(bdd)
                {
                    return Championnats_DAO.RechercherChampionnatClubParId(id, Partie_Memoire.DateActuelle.Year);
                }
                else
                {
                    return RechercherCompetitionParId(id);
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Probleme pour rechercher un championnat par Id,");
                return null;
            }
        }

        /// <summary>
        /// // Fonction qui recherche les championnats de la mémoire (chargés en mémoire)
        /// </summary>
        /// <returns></returns>
        public static List<CompetitionClub> RechercherTousLesChampionnatsSeniorsHorsCoupesDEuropes(bool jouable)
        {
            List<CompetitionClub> liste = new List<CompetitionClub>();
            for(int i = 0; i < CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length; i++)
            {
                // Keeps only age category 0 entries. When jouable is true, an entry must also be
                // playable or be the player's league (Partie_Memoire.LigueJoueur), so the player's
                // own league stays listed even when it is not playable.
                if(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null && 
                    CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].CategorieAgeCalendrier == 0 
                  && (!jouable || Competitions_SVC.EstCeQueLeChampionnatEstJouable(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Id) || CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Id == Partie_Memoire.LigueJoueur))
                {
                    liste.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
                }
            }
            return liste;
        }

        /// <summary>
        /// // Fonction qui recherche les championnats non jouables
        /// </summary>
        /// <returns></returns>
        public static List<CompetitionClub> RechercherTousLesChampionnatsNonJouables()
        {
            List<CompetitionClub> liste = new List<CompetitionClub>();
            for (int i = 0; i < CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length; i++)
            {
                // Keeps every non-playable entry, whatever its country, sex or age category.
                if (CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null && !Competitions_SVC.EstCeQueLeChampionnatEstJouable(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Id))
                {
                    liste.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
                }
            }
            return liste;
        }


        public static List<Competition> RechercherToutesLesCompetitionsSansPays(bool jouable)
        {
            List<Competition> liste = new List<Competition>();
            for (int i = 0; i < CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length; i++)
            {
                // Keeps entries whose ChampionnatPays is 0 and returns them typed as the base
                // Competition.
                if (CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null && CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].ChampionnatPays == 0 && (!jouable || Competitions_SVC.EstCeQueLeChampionnatEstJouable(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Id) ))
                {
                    liste.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
                }
            }
            return liste;
        }

        public static List<CompetitionClub> RechercherTousLesChampionnatsNationaux(bool jouable)
        {
            List<CompetitionClub> liste = new List<CompetitionClub>();
            for (int i = 0; i < CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length; i++)
            {
                // Keeps entries with a positive ChampionnatPays. Together with the previous
                // method, this splits the entries with a non-negative country.
                if (CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null && CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].ChampionnatPays > 0 && (!jouable || Competitions_SVC.EstCeQueLeChampionnatEstJouable(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Id)))
                {
                    liste.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
                }
            }
            return liste;
        }

        /// <summary>
        /// // Fonction qui recherche les championnats de la mémoire (chargés en mémoire)
        /// </summary>
        /// <returns></returns>
        public static List<CompetitionClub> RechercherToutesLesCompetitions(bool jouable)
        {
            List<CompetitionClub> liste = new List<CompetitionClub>();
            for (int i = 0; i < CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length; i++)
            {
                // With jouable false, every non-null entry is returned.
                if (CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null && (!jouable || Competitions_SVC.EstCeQueLeChampionnatEstJouable(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Id)))
                {
                    liste.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
                }
            }
            return liste;
        }

        /// <summary>
        /// Fonction qui reccherche une compétition au hasard
        /// </summary>
        /// <returns></returns>
        public static int RechercherCompetitionAuHasard()
        {
            // Shuffles the playable competitions by ordering on a new Guid for each item, then
            // takes the first. At least one playable competition must exist for an id to come
            // back.
            return RechercherToutesLesCompetitions(true).OrderBy(u => Guid.NewGuid()).FirstOrDefault().Id;
        }

        /// <summary>
        /// fonction qui recherche le nom d'un championnat via son ID
        /// </summary>
        /// <param name="id_championnat">l'id du championnat</param>
        /// <param name="bdd">si la recherche se fait en bdd</param>
        /// <returns>son nom</returns>
        public static string RechercherChampionnatNomParId(int id_championnat, bool bdd)
        {
            // With bdd true, only the name is read through the DAO. Otherwise the in-memory entry
            // is used, so the id must be loaded in memory.
            if (bdd)
            {
                Championnats_DAO picco = new Championnats_DAO();
                return picco.rechercherChampionnatNomParId(id_championnat);
            }
            else
            {
                return RechercherCompetitionParId(id_championnat).NomCompetition;
            }
                
        }

        /// <summary>
        /// Fonction qui recherche un championnat via l'id d'un pays
        /// </summary>
        /// <param name="pays_id">l'id du pays</param>
        /// <returns>le championnat</returns>
        public static List<CompetitionClub> RechercherChampionnatParPays(int pays_id)
        {
            List<CompetitionClub> liste = new List<CompetitionClub>();
            for(int i = 0; i < CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length; i++)
            {
                // Applies no sex, age or playability filter; the division lookups above rely on
                // this full per-country list.
                if(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null && CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].ChampionnatPays == pays_id)
                {
                    liste.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
                }
            }
            return liste;
        }

        /// <summary>
        /// Fonction qui recherche un championnat via l'id d'un pays
        /// </summary>
        /// <param name="pays_id">l'id du pays</param>
        /// <returns>le championnat</returns>
        public static List<CompetitionClub> RechercherLesChampionnatsJouablesParPays(int pays_id)
        {
            List<CompetitionClub> liste = new List<CompetitionClub>();
            for (int i = 0; i < CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length; i++)
            {
                // Same country filter as RechercherChampionnatParPays, restricted to playable
                // entries.
                if (CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null && CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].ChampionnatPays == pays_id && Competitions_SVC.EstCeQueLeChampionnatEstJouable(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Id))
                {
                    liste.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
                }
            }
            return liste;
        }

        /// <summary>
        /// Fonction qui recherche un championnat via l'id d'un pays
        /// </summary>
        /// <param name="pays_id">l'id du pays</param>
        /// <returns>le championnat</returns>
        public static List<CompetitionClub> RechercherLesChampionnatsDuPays(int pays_id, byte categorie_age, byte sexe)
        {
            List<CompetitionClub> liste = new List<CompetitionClub>();
            for (int i = 0; i < CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length; i++)
            {
                // A value of 100 for sexe or categorie_age is a wildcard that skips that filter.
                // For example, (id, 100, 0) returns the country's age category 0 competitions of
                // both sexes.
                if (CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null && CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].ChampionnatPays == pays_id && (sexe==100 || CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Sexe==sexe) && (categorie_age==100 || CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].CategorieAgeCalendrier==categorie_age))
                {
                    liste.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
                }
            }
            return liste;
        }

        /// <summary>
        /// Fonction qui recherche les compétitions espoirs associées à une compétition pro
        /// </summary>
        /// <returns>les compétitions</returns>
        public static List<CompetitionClub> RechercherToutesLesCompetitionsEspoirsAssocieesAUneCompetitionPro(bool jouable,byte sexe)
        {
            List<CompetitionClub> liste = new List<CompetitionClub>();
            for (int i = 0; i < CompetitionsClubs_Memoire.ListeChampionnatsClubs.Length; i++)
            {
                // Keeps entries whose association type is ESPOIRS, with 100 as the wildcard for
                // sexe. Here the playability check receives the competition object rather than its
                // id.
                if (CompetitionsClubs_Memoire.ListeChampionnatsClubs[i] != null && CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].TypeAssociation==(byte)LibMETIER.Competitions.CompetitionAssociee.TypeAssociationEnum.ESPOIRS && (sexe==100 || CompetitionsClubs_Memoire.ListeChampionnatsClubs[i].Sexe==sexe) && (!jouable || Competitions_SVC.EstCeQueLeChampionnatEstJouable(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i])))
                {
                    liste.Add(CompetitionsClubs_Memoire.ListeChampionnatsClubs[i]);
                }
            }
            return liste;
        }

        /// <summary>
        /// Recherche les pays avec au moins un championnat
        /// </summary>
        /// <returns></returns>
        public static List<Pays> RechercherLesPaysAvecAuMoinsUnChampionnat()
        {
            // Loads every country and keeps those with at least one in-memory competition of any
            // sex or age category. Each country triggers one full scan of the competition array.
            List<Pays> listePays = Pays_SVC.RechercherTousLesPays(false);
            List<Pays> paysEnretour = new List<Pays>();

            for(int i = 0; i < listePays.Count; i++)
            {
                if (RechercherLesChampionnatsDuPays(listePays[i].Id, 100, 100).Count > 0)
                    paysEnretour.Add(listePays[i]);
            }

            return paysEnretour;
        }

        /// <summary>
        /// Fonction qui recherche un championnat via l'id d'un pays
        /// </summary>
        /// <param name="pays_id">l'id du pays</param>
        /// <returns>le championnat</returns>
        public static List<CompetitionClub> RechercherChampionnatParPays(int pays_id, SQLiteConnection connev)
        {
            // Checks once whether the database on this connection is encrypted, then passes that
            // flag to each CompetitionClub built from a row.
            bool bdBCrypted = Connexion_Bdd.IsDatabaseCrypted(connev);

            List<CompetitionClub> liste = new List<CompetitionClub>();
            // Reads the database rather than memory: only DYN_championnat rows of type 0 for the
            // country, each built into a CompetitionClub using the same connection.
            string requete = "SELECT * FROM DYN_championnat where championnat_pays=" + pays_id + " AND type=0";
            using (SQLiteCommand command = new SQLiteCommand(requete, connev))
            using (SQLiteDataReader dr = command.ExecuteReader())
            {
                while (dr.Read())
                {
                    liste.Add(new CompetitionClub(dr, connev, 0, bdBCrypted));
                }
                dr.Close();
            }

            return liste;
        }

        #region Coupe

        public static int RechercherUSAMax(Competition competition)
        {
            try
            {
                // Only competitions with TypeCompetition at or below 0, a non-zero id and not a
                // CompetitionInternationale use their rules' USA limit. All others get 100, as
                // does any exception raised while reading.
                if (competition.TypeCompetition <= 0 && competition.Id != 0 && competition is CompetitionInternationale == false)
                {
                    return competition.Regles.UsaMax;
                }
                else
                {
                    return 100;
                }
            }
            catch { return 100;}
        }

        public static int RechercherEtrangerMax(Competition competition)
        {
            try
            {
                // Uses the same conditions and the same fallback of 100 as RechercherUSAMax,
                // applied to the foreign-player limit.
                if (competition.TypeCompetition <= 0 && competition.Id != 0 && competition is CompetitionInternationale == false)
                {
                    return competition.Regles.EtrangerMax;
                }
                else
                {
                    return 100;
                }
            }
            catch { return 100;}
        }

        #endregion

        public static string RechercherQuotasChampionnat(CompetitionClub cp)
        {
            // Quota text is produced only when both limits are below 50; otherwise the result is
            // empty. Equal limits use the single-quota resource with #q1. Different limits use the
            // _US variant, with #q1 set to the foreign limit and #q2 to the USA limit, for example
            // 2 and 1. The resource key ends with the string for the league's sex.
            if (cp.Regles.UsaMax < 50 && cp.Regles.EtrangerMax < 50)
            {
                String sexe = Design_SVC.RechercherStringSexe(cp.Sexe);
                if (cp.Regles.UsaMax == cp.Regles.EtrangerMax)
                    return Localisation.GetStringFromResources("QUOTA_LIGUE_FOREIGN" + sexe).Replace("#q1", cp.Regles.EtrangerMax.ToString());
                else
                    return Localisation.GetStringFromResources("QUOTA_LIGUE_FOREIGN_US" + sexe).Replace("#q1", cp.Regles.EtrangerMax.ToString()).Replace("#q2", cp.Regles.UsaMax.ToString());
            }
            else
            {
                return String.Empty;
            }
        }

        public static int RechercherIdCompetitionEspoirAssociee(int idl)
        {
            Competition comp = Competitions_SVC.RechercherCompetitionParId(idl);
            // Takes the first associated competition of type ESPOIRS and returns its id, or 0 when
            // there is none.
            CompetitionAssociee compAsso = comp.CompetitionsAssociees.Where(u => u.TypeAssociation == (byte)CompetitionAssociee.TypeAssociationEnum.ESPOIRS).FirstOrDefault();
            if (compAsso != null)
                return compAsso.IdCompetition;
            else
                return 0;
        }

        public static bool EstCeQueLaPhaseEstReguliere(int id_competition, byte phase)
        {
            PhaseCompetition phaseActu = Competitions_SVC.RechercherCompetitionParId(id_competition).Regles.RechercherPhaseDepuisIndex(phase);
            // A phase counts as regular when it exists and its TypeClassement is not 255; an index
            // with no phase gives false.
            return phaseActu != null && phaseActu.TypeClassement != 255;
        }

        public static byte RechercherLAgeMaxDesEspoirsDepuisEquipe(EquipeClub equipe)
        {
            // The league's rules take priority when the team has a championship id. Otherwise the
            // team's own non-zero AgeMax is used, and failing that, 22.
            if (equipe.ChampionnatId > 0)
                return Competitions_SVC.RechercherCompetitionParId(equipe.ChampionnatId).Regles.AgeMaxEspoirs;
            else if (equipe.AgeMax != 0)
                return equipe.AgeMax;
            else
                return 22;
        }

        public static byte RechercherLAgeMinDesEspoirsDepuisEquipe(EquipeClub equipe)
        {
            // Unlike the maximum, there is no team-level fallback; a team without a championship
            // gets 18.
            if (equipe.ChampionnatId>0)
                return Competitions_SVC.RechercherCompetitionParId(equipe.ChampionnatId).Regles.AgeMinEspoirs;
            else
                return 18;
        }

        public static byte RechercherLAgeMaxDesEspoirsDepuisCompetition(Competition competition)
        {
            // A null competition gets the same default of 22 as a team without a league.
            if(competition!=null)
                return competition.Regles.AgeMaxEspoirs;
            else
                return 22;
        }

        public static byte RechercherLAgeMinDesEspoirsDepuisCompetition(Competition competition)
        {
            // A null competition gets the same default of 18 as a team without a league.
            if (competition != null)
                return competition.Regles.AgeMinEspoirs;
            else
                return 18;
        }

        /// <summary>
        /// Fonction qui crée le calendrier des championnats//coupes en cas de besoin
        /// </summary>
        /// <param name="id_competition"></param>
        public static void CreerCalendrier(int id_competition)
        {
            // The calendar is created first, and then Satisfaction_SVC's reset is called for the
            // same competition id.
            Competitions_SVC.CreerCalendrierCompetition(id_competition);
            Satisfaction_SVC.ResetSatisfactionDebutChampCLub(id_competition);
        }

        public static List<ConferenceChampionnat> RechercherLesConferencesDuChampionnat(int id_competition)
        {
            // This and the following conference and division lookups pass straight through to
            // ConferenceChampionnat_DAO, with no caching or error handling.
            return ConferenceChampionnat_DAO.getConferences(id_competition);
        }

        public static List<int> getEquipesByConferences(int id_conference, int id_competition)
        {
            return ConferenceChampionnat_DAO.RechercherEquipesParConferences(id_conference, id_competition);
        }

        public static ConferenceChampionnat RechercherConferenceParId(int conference_id)
        {
            return ConferenceChampionnat_DAO.RechercherConferenceParId(conference_id);
        }

        public static DivisionChampionnat RechercherDivisionParId(int division_id)
        {
            return ConferenceChampionnat_DAO.RechercherDivisionParId(division_id);
        }

        public static int RechercherConferenceIdDepuisEquipeId(int idt)
        {
            return ConferenceChampionnat_DAO.getConferenceByEquipe(idt);
        }

        public static List<DivisionChampionnat> RechercherLesDivisionsDuChampionnatParConference(int id_competition, int id_conference)
        {
            return ConferenceChampionnat_DAO.RechercherLesDivisionsDuChampionnatParConference(id_competition, id_conference);
        }

        public static Dictionary<int, int[]> RechercherLesEquipesParConference(int id_competition)
        {
            return ConferenceChampionnat_DAO.RechercherToutesLesEquipesParConference(id_competition);
        }
    }
}
