/*
 * Handles youth players who reach the end of their age eligibility at season change. A player
 * counts as in their last year when birth year plus the age limit is at most the season start year
 * plus one. FairePasserLesEspoirsPros walks club teams from cadet category upward, grouped by
 * championship. It moves each such player into the next age-category team or, when there is none,
 * hands them to EspoirToPro, which either promotes them through AjouterEspoirToPro or deletes
 * them. Messages are sent only when the managed team (Partie_Memoire.Equipe_id) or its oldest
 * secondary team is involved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Competitions;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibSVC.Competitions;
using LibSVC.Competitions.Clubs;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Messageries;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;

namespace LibSVC.Joueurs
{
    public class Espoirs_SVC
    {
        /// <summary>
        /// Class name put in front of the method name when an exception is logged to monitoring.
        /// </summary>
        private const string nomClasse = "Espoirs_SVC";
        /// <summary>
        /// Rechercher les joueurs d'une equipe appartenant à une équipe catégorie d'au dessus
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="prendre_en_compte_les_autres_equipes"></param>
        /// <returns></returns>
        public static List<Joueur> RechercherLesJoueursEspoirsDansLeurDerniereAnnee(EquipeClub equipe, bool prendre_en_compte_les_autres_equipes, int decalage_annee = 0)
        {
            // Stays empty when the team has no players or none passes the age test.
            List<Joueur> liste_joueurs_espoirs = new List<Joueur>();

            // Youth age limit, looked up from the team itself.
            byte age_max = CompetitionsClubs_SVC.RechercherLAgeMaxDesEspoirsDepuisEquipe(equipe);
            // Bound for the last-year test: season start year plus one. Example: with a start year
            // Y and age_max 21, a player born in Y-20 or earlier passes, since birth year + 21 <=
            // Y + 1.
            short annee_naissance_max = (short)(Calculs.GetAnneeDebut() + 1);


            // The associated team is loaded only when IdEquipeAssociee is positive; while it stays
            // null, the secondary-team check below is skipped.
            EquipeClub equipeAssociee = null;
            if (equipe.IdEquipeAssociee > 0)
                equipeAssociee = EquipesClubs_SVC.RechercherEquipeParId(equipe.IdEquipeAssociee);

            //recup tous les joueurs de l'équipe
            for (int k = 0; k < equipe.ListeJoueurs.Count; k++)
            {
                // ListeJoueurs holds player ids, so each one is resolved to the full player.
                Joueur j = Joueurs_SVC.RechercherJoueurParId(equipe.ListeJoueurs[k]);

                // A positive decalage_annee raises the bound, so players whose last year is that
                // many seasons ahead are also included.
                if (j.EtatCivil.AnneeNaissance + age_max <= annee_naissance_max + decalage_annee)
                {
                    // Without the associated-team option, or without an associated team, passing
                    // this team's own limit is enough.
                    if (prendre_en_compte_les_autres_equipes == false || equipeAssociee == null)
                        liste_joueurs_espoirs.Add(j);
                    else //gerer l'age décalé pour le summer
                    {
                        // Otherwise the player must also be in the last year of the secondary
                        // association with the highest age limit above this team's. If no such
                        // association exists, the player is left out.
                        EquipeAssociee ea = equipe.EquipesAssociees.Where(u => u.TypeAssociation == (byte) TypeAssociationEquipe.EQUIPE_SECONDAIRE && u.AgeMax > age_max).OrderByDescending(u => u.AgeMax).FirstOrDefault();
                        if (ea != null &&  j.EtatCivil.AnneeNaissance + ea.AgeMax <= annee_naissance_max + decalage_annee)
                        {
                            liste_joueurs_espoirs.Add(j);
                        }
                    }
                }
            }

            // Players come back in the team's roster order.
            return liste_joueurs_espoirs;
        }

        /// <summary>
        /// Ajoute un espoir à la pro
        /// </summary>
        /// <param name="espoir"></param>
        public static void AjouterEspoirToPro(Joueur espoir)
        {
            // A failure in any of the three steps is logged and not rethrown, so callers such as
            // EspoirToPro carry on normally.
            try
            {
                // The id is kept for the contract release and the notes update that follow the
                // status change.
                int id_joueur = espoir.EtatCivil.IdJoueur;

                //Chgt statut en pro
                Joueurs_SVC.UpdateStatutJoueur(espoir, (byte)Joueur.STATUT_JOUEUR.PRO);

                //libération le joueur face aux contrats (car impact sur son plan de carriere)
                Contrats_SVC.LibererJoueur(id_joueur);
                
                //changer la signature du joueur dans les notes pour l'année en cours
                AfficherNotes_SVC.UpdateSignature(espoir.EtatCivil.IdJoueur);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("AjouterEspoirToPro"));
            }  
        }

        /// <summary>
        /// Passer tous les joueurs espoirs des catégories plus un cadet au dessus
        /// </summary>
        public static void FairePasserLesEspoirsPros()
        {
            // An exception anywhere in the season pass is logged at the end; players handled
            // before it keep their changes.
            try
            {
                // Id of the managed club's oldest secondary team. It stays 0 when no team is
                // managed or the team has none.
                int equipe_id_pro_associee = 0;

                // Club teams from cadet category upward, selected by the flags of this search.
                List<EquipeClub> liste_equipes_cadette_et_plus = EquipesClubs_SVC.RechercherToutesLesEquipesSelonTypeRecrutement((byte)TYPEETENDUE.TOUTES, true, true, true, (byte)CATEGORIEEQUIPE.CADET, true);
                //on gere si l'équipe possede des equipes d'association
                List<Tuple<EquipeClub, List<int>>> liste_tuple_equipes_assocs_pros_et_leurs_joueurs = new List<Tuple<EquipeClub, List<int>>>();
                // Associated teams are only looked at when a team is being managed (Equipe_id
                // positive).
                if (Partie_Memoire.Equipe_id > 0)
                {
                    // Secondary associations sorted by decreasing age limit, so index 0 is the
                    // oldest one.
                    List<EquipeAssociee> equipes_associees = EquipesClubs_SVC.RechercherEquipeParId(Partie_Memoire.Equipe_id).EquipesAssociees.Where(u => u.TypeAssociation == (byte) TypeAssociationEquipe.EQUIPE_SECONDAIRE).OrderByDescending(u => u.AgeMax).ToList();

                    if (equipes_associees.Count > 0)
                        equipe_id_pro_associee = equipes_associees[0].IdEquipe;

                    for (int m = 0; m < equipes_associees.Count; m++)
                    {
                        liste_tuple_equipes_assocs_pros_et_leurs_joueurs.Add(new Tuple<EquipeClub, List<int>>(EquipesClubs_SVC.RechercherEquipeParId(equipes_associees[m].IdEquipe), new List<int>()));
                    }
                }

                // Teams are grouped by championship id, so each competition and its age limit are
                // looked up once per group.
                List<aa<int, List<EquipeClub>>> liste_equipes_par_competitions = liste_equipes_cadette_et_plus.GroupBy(u => u.ChampionnatId).Select(u => new aa<int, List<EquipeClub>>(u.Key, u.ToList())).ToList();

                // Same last-year bound as in the search method (season start year plus one), with
                // no offset.
                short annee_naissance_max = (short)(Calculs.GetAnneeDebut() + 1);
                for (int w = 0; w < liste_equipes_par_competitions.Count; w++)
                {
                    // A group always holds at least one team, and the first team's ChampionnatId
                    // is the group key.
                    Competition currentCompet = Competitions_SVC.RechercherCompetitionParId(liste_equipes_par_competitions[w].Liste[0].ChampionnatId);
                    // Competitions with a cursus are skipped entirely. A competition that cannot
                    // be found is still processed, using the team-based age limit.
                    if (currentCompet == null || currentCompet.Regles.AUnCursus == false)
                    {
                        // The limit comes from the competition rules when the competition is
                        // found; otherwise it comes from the group's first team.
                        byte age_max = currentCompet != null ? currentCompet.Regles.AgeMaxEspoirs : CompetitionsClubs_SVC.RechercherLAgeMaxDesEspoirsDepuisEquipe(liste_equipes_par_competitions[w].Liste[0]);

                        //age max avec la différentiation Summer
                        for (int i = 0; i < liste_equipes_par_competitions[w].Liste.Count; i++)
                        {
                            // For each team, the next age-category team decides the path: players
                            // move up when it exists, otherwise they take the pro path.
                            EquipeClub liste_equipe_para = liste_equipes_par_competitions[w].Liste[i];

                            //Rechercher l'équipe de catégorie d'age juste au dessus
                            EquipeClub equipe_superieure = EquipesClubs_SVC.RechercherLEquipeDeCategorieDAgeAuDessus(liste_equipe_para);

                            //parcourir les joueurs
                            for (int k = 0; k < liste_equipe_para.ListeJoueurs.Count; k++)
                            {
                                // Each roster id is resolved to the full player before the age
                                // test.
                                Joueur j = Joueurs_SVC.RechercherJoueurParId(liste_equipe_para.ListeJoueurs[k]);

                                // Only players in their last eligible year of this team move on;
                                // the others stay where they are.
                                if (j.EtatCivil.AnneeNaissance + age_max <= annee_naissance_max)
                                {
                                    if (equipe_superieure != null)
                                    {
                                        
                                        // The previous team id is saved before the transfer and
                                        // passed in the arrival message.
                                        int oldId = j.EtatCivil.IdEquipe;
                                        
                                        //si l'équipe est celle du joueur, gérer le message
                                        if(j.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id)
                                        {
                                            // The gender string selects the gendered variant of
                                            // the message resource, and #j1 in the text is
                                            // replaced by the player's short name.
                                            string gender = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
                                            
                                            // Departure message 5025 to the managed team when its
                                            // own player leaves for the team above.
                                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle , Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("MESSAGE_5025_TITRE" + gender).Replace("#j1", j.EtatCivil.NomCourt), 5025, 0, j.EtatCivil.IdJoueur, equipe_superieure.IdEquipe, 0, 0, 0, 0, 0, 0);
                                        }
                                        
                                        // Transfer into the next age-category team.
                                        Contrats_SVC.FaireChangerUnJoueurDEquipeEspoir(j, equipe_superieure);

                                        // Arrival message 5026 when the destination is the managed
                                        // team; it also carries the player's former team id.
                                        if(equipe_superieure.IdEquipe == Partie_Memoire.Equipe_id)
                                        {
                                            string gender = Design_SVC.RechercherStringSexe(j.EtatCivil.Sexe);
                                            
                                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle , Localisation.GetStringFromResources("TITRE_DIRIGEANT"), Localisation.GetStringFromResources("MESSAGE_5026_TITRE" + gender).Replace("#j1", j.EtatCivil.NomCourt), 5026, 0, j.EtatCivil.IdJoueur, equipe_superieure.IdEquipe,oldId, 0, 0, 0, 0, 0);
                                        }

                                    }
                                    else
                                    {
                                        //gestion passage des pros
                                        bool bCreerLeProLesMeuF = EspoirToPro(j, 0) > 0;
                                        
                                        // EspoirToPro above returns the player id when promoted
                                        // and 0 when deleted. The outcome is reported only for the
                                        // managed team or its oldest secondary team, and IdEquipe
                                        // > 0 keeps the default 0 of equipe_id_pro_associee from
                                        // matching.
                                        if (liste_equipe_para.IdEquipe > 0 && (liste_equipe_para.IdEquipe == Partie_Memoire.Equipe_id || liste_equipe_para.IdEquipe == equipe_id_pro_associee))
                                        {
                                            string name = j.EtatCivil.NomComplet;
                                            byte sexe = j.EtatCivil.Sexe;
                                            string sender = Localisation.GetStringFromResources("TITRE_DIRIGEANT");
                                            string sg = Design_SVC.RechercherStringSexe(sexe);
                                            // The subject text comes from a different resource
                                            // when the team is the secondary one.
                                            string txt = liste_equipe_para.IdEquipe == equipe_id_pro_associee ? Localisation.GetStringFromResources("SUJET_MESSAGE_118_0" + sg) : Localisation.GetStringFromResources("SUJET_MESSAGE_118" + sg);
                                            
                                            // When the player was promoted, message 5015 carries
                                            // the player id.
                                            if (bCreerLeProLesMeuF)
                                            {
                                                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, sender, txt.Replace("#j1", j.EtatCivil.NomComplet), 5015, 0, liste_equipe_para.IdEquipe, liste_equipe_para.ChampionnatId, j.EtatCivil.IdJoueur, 0, 0, 0, 0, (int)sexe);
                                                
                                            }
                                            else
                                            {
                                                // When the player was deleted, message 5014 carries
                                                // the name read from the in-memory player instead of
                                                // an id.
                                                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, sender, txt.Replace("#j1", name), 5014, name, liste_equipe_para.IdEquipe, liste_equipe_para.ChampionnatId, 0, 0, 0, 0, 0, (int)sexe);
                                            }
                                            
                                        }
                                        
                                    }
                                }
                            }
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                // The logged location combines the class name and this method's name.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("FairePasserLesEspoirsPros"));
            }
        }


        /// <summary>
        /// Passe l'espoir en pro s'il a le niveau (ou si pro vaut 1), sinon il part au chomage direct !
        /// Retourne l'id du joueur, 0 s'il a été supprimé
        /// </summary>
        /// <param name="joueur"></param>
        /// <param name="pro"></param>
        /// <returns></returns>
        public static int EspoirToPro(Joueur joueur, int pro)
        {
            int id_joueur = 0;
            
            // The player id is returned unchanged unless the player is deleted below.
            id_joueur = joueur.EtatCivil.IdJoueur;
            Random rand = Partie_Memoire.random;
           
            // Only players with ESPOIR status are handled; any other status returns the id without
            // changes.
            switch (joueur.Statut)
            {
                case (byte)Joueur.STATUT_JOUEUR.ESPOIR:
                    // Promotion needs an average aptitude of at least 8.2, or pro equal to 1. For
                    // example, 8.1 with pro 0 leads to deletion.
                    if (joueur.Aptitudes.Moyenne >= 8.2 || pro == 1)
                    {
                        AjouterEspoirToPro(joueur);
                    }
                    else
                    {
                        Joueurs_SVC.SupprimerUnJoueur(joueur);
                        // Returning 0 tells callers that the player no longer exists.
                        id_joueur = 0;
                    }
                    
                    break;
                
            }
            return id_joueur;
        }
    }
}
