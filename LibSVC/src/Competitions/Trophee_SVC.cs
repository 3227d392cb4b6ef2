/*
 * Serves trophy lookups by passing them to Trophée_DAO, and records new trophies. When a new
 * trophy goes to the player's team, AjouterUnNouveauTrophe also awards achievements. These cover
 * the trophy itself, consecutive first-place finishes in the competition, and a championship and
 * cup double in one season. It also posts the trophy online when enough standings were passed in.
 */
using System;
using LibMETIER.Competitions;
using System.Collections.Generic;
using System.Linq;
using LibDAO.Competitions;
using LibSVC.Equipes;
using LibCONSTANTES;
using LibCONSTANTES.Achievements;
using LibSVC.Online;
using LibSVC.Partie;
using LibSVC.Achievements;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibTRANSVERSE;
using LibSVC.Classements;
using LibCONSTANTES.Competitions;

namespace LibSVC.Competitions
{
    public class Trophee_SVC
    {
        public static Tuple<int, int> RechercherLEquipeLaPlusTitreeDeLaCompetition(int id_competition)
        {
            return LibDAO.Competitions.Trophée_DAO.RechercherLEquipeLaPlusTitreeDeLaCompetition(id_competition);
        }

        public static List<Trophee> RechercherLesTropheesDuCoachParAnnee(int id_coach, int saison_debut)
        {
            return LibDAO.Competitions.Trophée_DAO.RechercherLesTropheesDuCoachParAnnee(id_coach, saison_debut);
        }

        public static List<Trophee> RechercherTropheesParSaisonDesc(int id_equipe)
        {
            return LibDAO.Competitions.Trophée_DAO.RechercherTropheesParSaisonDesc(id_equipe);
        }

        public static List<Trophee> RechercherTropheesParSaisonDesc(int id_equipe, int annee_min)
        {
            return LibDAO.Competitions.Trophée_DAO.RechercherTropheesParSaisonDesc(id_equipe, annee_min);
        }

        public static Trophee RechercherTropheeFromChampionnatAndAnnee(int id_championnat, int position, int saison_debut)
        {
            return new LibDAO.Competitions.Trophée_DAO().RechercherTropheeFromChampionnatAndAnnee(id_championnat, position, saison_debut);
        }

        public static List<Trophee> RechercherTropheesParCoach(int id_coach)
        {
            return new LibDAO.Competitions.Trophée_DAO().RechercherTropheesParCoach(id_coach);
        }

        public static List<Trophee> RechercherTropheesParCoach(int id_coach, Int16 annee_debut)
        {
            return new LibDAO.Competitions.Trophée_DAO().RechercherTropheesParCoach(id_coach, annee_debut);
        }
        
        /// <summary>
        /// Saves the trophy first; position must fit in a byte and the seasons in an Int16, since
        /// Convert throws on overflow. The achievement steps run only for the player's team, and
        /// the streak, online and double steps only for a competition id above 0.
        /// </summary>
        public static void AjouterUnNouveauTrophe(int id_equipe, int id_championnat, int position, int pays_id, int saison_debut, int saison_fin, int id_coach, List<int> classements)
        {
            new Trophée_DAO().AjouterUnNouveauTrophe(id_equipe, id_championnat, Convert.ToByte(position), pays_id, Convert.ToInt16(saison_debut), Convert.ToInt16(saison_fin), id_coach);

            if (id_equipe == Partie_Memoire.Equipe_id && id_equipe > 0)
            {
                Achievements_SVC.AjouterAchievmentNouveauTrophe(id_championnat, position, pays_id, Equipes_SVC.RechercherSexeEquipe(id_equipe));
                if (id_championnat > 0)
                {
                    if (classements.Count >= 6) 
                        OnlineStandings_SVC.AjouterUnTrophee(new Trophee(id_equipe, pays_id, id_championnat, (short)saison_debut, (short)saison_fin, (byte)position, id_coach));
                    
                    // nb_repeat starts at 1 for this season and walks back one season at a time
                    // while the final ranking was 1, checking no season before the game's starting
                    // one. Example: saison_debut 12 and start 9, first in 11 and 10 but not 9,
                    // gives 3.
                    Boolean repeat = true;
                    int annee = saison_debut;
                    int annee_debut = NouvellePartie_SVC.RechercherDateDebutPartie();
                    int nb_repeat = 1;
                    while (repeat && annee > annee_debut)
                    {
                        annee--;
                        Int16 classement = Classements_SVC.RechercherClassementFinalDepuisEquipeId(id_equipe, id_championnat, (Int16)annee);
                        if (classement == 1) nb_repeat++;
                        else repeat = false;
                    }

                    // A single season earns nothing; two or more award the achievement that
                    // GetAchievementRepeat returns for the count.
                    if (nb_repeat > 1)
                    {
                        Achievements_SVC.AjouterAchievment(Achievements_CONSTANTES.GetAchievementRepeat(nb_repeat));
                    }
                    //On calcule si on a une double couronne
                    List<Trophee> vListOfTrohees = Trophee_SVC.RechercherLesTropheesDuCoachParAnnee(Partie_Memoire.Coach_id, saison_debut);
                    // A double needs another trophy in the same season, for the player's coach and
                    // this team: a cup (type 50) for a championship, a championship (type 0) for a cup.
                    bool vCoupe = Competitions_SVC.RechercherCompetitionParId(id_championnat).TypeCompetition == Competitions_CONSTANTES.TYPE_COMPETITION_CLUB_COUPE;
                    // The list belongs to the player's coach, not id_coach. Excluding
                    // id_championnat keeps the trophy just saved out of the match, and one
                    // matching trophy is enough.
                    Trophee vTrophee = vListOfTrohees.Where(u => u.IdCompetition > 0 && u.IdCompetition != id_championnat && u.IdEquipe == id_equipe && Competitions_SVC.RechercherCompetitionParId(u.IdCompetition).TypeCompetition == (vCoupe ? 0 : 50)).FirstOrDefault();
                    if (vTrophee != null)
                    {
                        Achievements_SVC.AjouterAchievment("DOUBLE_COUPE_CHAMPIONNAT");
                    }
                }
            }
            
        }

    }
}
