/*
 * Keeps each player's morale factors and physical state in step between the in-memory Joueur
 * objects and the database, and derives display values from them. Morale changes go through
 * AjouterMoralJoueur, which renews a matching factor instead of stacking a duplicate. Each add,
 * renewal, decay or removal is written through Moral_DAO while the player's ListeFacteursMoral is
 * updated alongside. Form and fatigue move after training, rest, matches and each day, and injury
 * draws happen during the post-training update. Timing reads Partie_Memoire.DateActuelle,
 * notifications depend on the managed club and national team ids held there, and injury draws use
 * its shared random generator.
 */
using LibBDD;
using LibDAO.Calendriers;
using LibDAO.Joueurs;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Contrats;
using LibMETIER.Entrainements;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Humains.Affinites;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibMETIER.Joueurs.Morals;
using LibMETIER.Joueurs.Morals.Negatifs;
using LibMETIER.Joueurs.Morals.Positifs;
using LibMETIER.Simulations;
using LibMETIER.Statistiques;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Entrainements;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibSVC.Equipes.Staffs;
using LibSVC.Messageries;
using LibSVC.Simulations;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LibSVC.Joueurs
{
    /// <summary>
    /// Static service over player state; only GetMoralStr needs an instance. The methods that wrap
    /// their body in try/catch log any exception through Monitoring with nomClasse and the method
    /// name, then return normally. Callers of those methods therefore get no failure signal beyond
    /// a partial update or a default return value.
    /// </summary>
    public class EtatJoueurs_SVC
    {
        /// <summary>
        /// Prefix for every log message written by the catch blocks below, combined with the name
        /// of the method that failed.
        /// </summary>
        private const string nomClasse = "Moral_SVC";

        /// <summary>
        /// ajoute le facteur moral en paramétre au joueur en paramétre, ou renouvelle le facteur équivalent déjà présent, et renvoie le facteur retenu
        /// </summary>
        /// <param name="joueur"></param>
        /// <param name="facteur_moral"></param>
        /// <returns></returns>
        public static FacteurMoral AjouterMoralJoueur(Joueur joueur, FacteurMoral facteur_moral)
        {
            // Either renews an equivalent factor the player already holds, or stores and adds the
            // new one. It returns whichever factor ends up in the player's list.
            try
            {
                // A factor counts as the same one when type, associated player, team, competition
                // and complement all match. Only the first match is renewed; any later duplicates
                // are left as they are.
                FacteurMoral facteurmoralTrouve = joueur.EtatDuJoueur.ListeFacteursMoral
                    .Where(u => u.TypeFacteur == facteur_moral.TypeFacteur && u.IdJoueurAssocie == facteur_moral.IdJoueurAssocie && u.IdEquipeAssociee == facteur_moral.IdEquipeAssociee && u.IdCompetitionAssociee == facteur_moral.IdCompetitionAssociee && u.ComplementFacteur == facteur_moral.ComplementFacteur)
                    .FirstOrDefault();

                if (facteurmoralTrouve != null)
                {
                    // Renewal: the existing factor takes the new end date, so it lasts as long as
                    // a fresh one would. The new instance is then discarded without being added or
                    // persisted.
                    facteurmoralTrouve.DateFin = facteur_moral.DateFin;

                    // Runs Iteration + 1 times because of <=. A new factor whose Iteration is 0
                    // raises the existing one by one step, and one whose Iteration is 2 raises it
                    // by three.
                    for (int i = 0; i <= facteur_moral.Iteration; i++)
                    {
                        facteurmoralTrouve.AugmenterIteration(Partie_Memoire.DateActuelle, joueur);
                    }
                   
                   // Persisted after the loop so the stored row carries all the iteration steps
                   // and the new end date. The returned object is the one already in the list,
                   // which EvaluerSatisfactionJoueurApresEntrainement reads back for its
                   // Iteration.
                   Moral_DAO.PersisterFacteurMoral(facteurmoralTrouve);
                    return facteurmoralTrouve;
                }

                // No match: the factor is persisted first and only then added to the in-memory
                // list, so if persisting throws, the list is left unchanged.
                Moral_DAO.PersisterFacteurMoral(facteur_moral);
                joueur.EtatDuJoueur.ListeFacteursMoral.Add(facteur_moral);
                return facteur_moral;
            }
            catch (Exception e)
            {
                // Any failure is logged and the passed-in factor is returned below, whether or not
                // it was stored or added. Callers cannot tell success from failure by the return
                // value.
                Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(AjouterMoralJoueur)));
            }

            return facteur_moral;
        }

        /// <summary>
        /// Writes one factor without touching any player's in-memory list. It is used after a
        /// factor already in the list has been changed in place.
        /// </summary>
        public static void PersisterFacteurMoral(FacteurMoral facteur)
        {
            Moral_DAO.PersisterFacteurMoral(facteur);
        }

        /// <summary>
        /// Deletes only the stored row; the factor stays in whichever ListeFacteursMoral holds it.
        /// Use the overload taking a Joueur to keep that list in step.
        /// </summary>
        public static void SupprimerFacteurMoral(FacteurMoral facteur)
        {
            Moral_DAO.SupprimerFacteurMoral(facteur);
        }

        /// <summary>
        /// Deletes the row first, then removes this exact instance from the player's list by
        /// reference.
        /// </summary>
        public static void SupprimerFacteurMoral(FacteurMoral facteur, Joueur joueur)
        {
            Moral_DAO.SupprimerFacteurMoral(facteur);
            joueur.EtatDuJoueur.ListeFacteursMoral.Remove(facteur);
        }

        public static void SupprimerFacteursMoral(List<FacteurMoral> facteurs, Joueur joueur)
        {
            // An empty list skips the database call and leaves the player's list as it is.
            if (facteurs.Count > 0)
            {
                Moral_DAO.SupprimerFacteursMoral(facteurs);
                // Removal matches on Id rather than reference, so a list entry sharing an Id with
                // any passed factor goes even if it is a different instance. Each entry scans
                // facteurs, so the cost grows with both list sizes.
                joueur.EtatDuJoueur.ListeFacteursMoral.RemoveAll(u => facteurs.Find(v => v.Id == u.Id) != null);
            }
        }

        /// <summary>
        /// Returns every stored factor from Moral_DAO, whatever player it belongs to.
        /// </summary>
        public static List<FacteurMoral> RechercherTousLesFacteurs()
        {
            return Moral_DAO.RechercherTousLesFacteurs();
        }

        public static double GetMoralJoueur(int id_joueur)
        {
            // Looks the player up by id and delegates; the morale value itself comes from
            // EtatDuJoueur.GetMoralJoueur.
            return GetMoralJoueur(Joueurs_SVC.RechercherJoueurParId(id_joueur));
        }

        public static double GetMoralJoueur(Joueur jou)
        {
            return jou.EtatDuJoueur.GetMoralJoueur();
        }

        public static void RecupererMoralQuotidien(Joueur joueur)
        {
            // Daily upkeep in two passes. First, expired factors are removed. Then the remaining
            // ones lose one iteration if they have gone NombreDeJoursPourEnleverUneIteration days
            // without one. Running expiry first keeps the decay pass from persisting factors that
            // are about to be deleted.
            try
            {
                // vérifier si le facteur est arrivée à sa date de fin
                List<FacteurMoral> list_facteurs = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u.DateFin < Partie_Memoire.DateActuelle).ToList();
                // on les supprime !
                for (int i = 0; i < list_facteurs.Count; i++)
                {
                    // Each expired factor is deleted from storage before the in-memory removal
                    // below. Both use the same DateFin < DateActuelle test, so a factor ending
                    // today survives until the next day's run.
                    Moral_DAO.SupprimerFacteurMoral(list_facteurs[i]);
                }
                // RemoveAll repeats the filter rather than removing list_facteurs. This gives the
                // same set, because nothing changes the list between the two steps.
                joueur.EtatDuJoueur.ListeFacteursMoral.RemoveAll(u => u.DateFin < Partie_Memoire.DateActuelle);

                // With DateDerniereIteration on day 1 and NombreDeJoursPourEnleverUneIteration set
                // to 3, the limit is day 4, so the factor decays on day 5, the first date strictly
                // after it. Factors already at iteration 0 are skipped here and leave only through
                // expiry.
                list_facteurs = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u.Iteration > 0 && u.DateDerniereIteration.AddDays(u.NombreDeJoursPourEnleverUneIteration) < Partie_Memoire.DateActuelle).ToList();
                // et si le moral n'a pas changé depuis un certain temps, on baisse le degré (iteration)
                for (int i = 0; i < list_facteurs.Count; i++)
                {
                    // Each decayed factor is persisted straight away so the stored row follows the
                    // in-memory change.
                    list_facteurs[i].BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                    Moral_DAO.PersisterFacteurMoral(list_facteurs[i]);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(RecupererMoralQuotidien)));
            }
        }

        /// <summary>
        /// Gives every player of the team a FacteurMoralRecompenseCollective for the competition,
        /// built with the current date, 0, the competition id and 10. Unlike the three methods
        /// below, the team id is not checked for being positive before the lookup. When the built
        /// factor matches one the player already holds, AjouterMoralJoueur renews and raises it
        /// rather than adding another.
        /// </summary>
        public static void AjouterLeMoralAuxJoueursDeLEquipeApresVictoireCompetition(int id_equipe, Competition competition)
        {
            try
            {
                // One team lookup, then one player lookup per id in ListeJoueurs. An exception for
                // any player ends the loop, so later players get nothing.
                Equipe equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
                for (int i=0;i<equipe.ListeJoueurs.Count;i++)
                {
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(equipe.ListeJoueurs[i]);
                    FacteurMoral facteur = new FacteurMoralRecompenseCollective(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, competition.Id, 10);
                    AjouterMoralJoueur(joueur, facteur);
                }

            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(AjouterLeMoralAuxJoueursDeLEquipeApresVictoireCompetition))); }
        }

        /// <summary>
        /// Adds a FacteurMoralFinalePerdue to each player of the losing team, built with the
        /// competition id, the phase and 17. An id of 0 or less is ignored without any lookup.
        /// </summary>
        public static void AjouterDeceptionDefaiteEnFinale(int id_equipe, int id_competition, byte phase)
        {
            try
            {
                if (id_equipe > 0)
                {
                    Equipe equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
                    for (int i = 0; i < equipe.ListeJoueurs.Count; i++)
                    {
                        Joueur joueur = Joueurs_SVC.RechercherJoueurParId(equipe.ListeJoueurs[i]);
                        FacteurMoral facteur = new FacteurMoralFinalePerdue(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, id_competition, phase, 17);
                        AjouterMoralJoueur(joueur, facteur);
                    }
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(AjouterDeceptionDefaiteEnFinale))); }
        }

        /// <summary>
        /// Same loop as AjouterDeceptionDefaiteEnFinale, except that FacteurMoralElimination
        /// receives the whole Competition object and the phase byte, with no extra constant.
        /// </summary>
        public static void AjouterLaDeceptionEliminationDeLEquipe(int id_equipe, Competition competition, byte phase)
        {
            try
            {
                if (id_equipe > 0)
                {
                    Equipe equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
                    for (int i = 0; i < equipe.ListeJoueurs.Count; i++)
                    {
                        Joueur joueur = Joueurs_SVC.RechercherJoueurParId(equipe.ListeJoueurs[i]);
                        FacteurMoral facteur = new FacteurMoralElimination(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, competition, phase);
                        AjouterMoralJoueur(joueur, facteur);
                    }
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(AjouterLaDeceptionEliminationDeLEquipe))); }
        }

        /// <summary>
        /// Qualification counterpart: each player gets a FacteurMoralPositifQualificationPhase
        /// built from the competition and phase.Ordre. Only the phase's order reaches the factor,
        /// not the PhaseCompetition itself. The parameter order differs from the elimination
        /// method, with id_equipe last.
        /// </summary>
        public static void AjouterLaSatisfactionApresQualificationDeLEquipe(Competition competition, PhaseCompetition phase, int id_equipe)
        {
            try
            {
                if (id_equipe > 0)
                {
                    Equipe equipe = Equipes_SVC.RechercherEquipeParId(id_equipe);
                    for (int i = 0; i < equipe.ListeJoueurs.Count; i++)
                    {
                        Joueur joueur = Joueurs_SVC.RechercherJoueurParId(equipe.ListeJoueurs[i]);
                        FacteurMoral facteur = new FacteurMoralPositifQualificationPhase(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, competition, phase.Ordre);
                        AjouterMoralJoueur(joueur, facteur);
                    }
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(AjouterLaSatisfactionApresQualificationDeLEquipe))); }
        }

        /// <summary>
        /// Folds the training-related factors into one score. It sums ValeurFacteur over factors
        /// with SigneFacteur 0 and TypeFacteur 107, then subtracts the sum for SigneFacteur 1 and
        /// TypeFacteur 7, scaled by motivation.
        /// </summary>
        public static double GetSatisfactionEntrainementJoueur(Joueur joueur)
        {
            double resultat = 0;
            // Lower motivation weighs the negative side more: motivation 0 gives a coefficient of
            // 1.5, 10 gives 1.0 and 20 gives 0.5.
            double coeffMotivation = 1.5 - joueur.Attributs.Attribut_motivation / 20.0;

            double satisfactionEntrainement = joueur.EtatDuJoueur.ListeFacteursMoral
                .Where(u => u.SigneFacteur == 0 && u.TypeFacteur == 107)
                .Sum(u => u.ValeurFacteur);

            double lassitudeEntrainement = joueur.EtatDuJoueur.ListeFacteursMoral
                .Where(u => u.SigneFacteur == 1 && u.TypeFacteur == 7)
                .Sum(u => u.ValeurFacteur);

            // Example: satisfaction 6, lassitude 8 and motivation 10 give 6 - 8 * 1.0 = -2. With
            // no matching factors the result is 0.
            resultat += satisfactionEntrainement - lassitudeEntrainement * coeffMotivation;

            return resultat;
        }

        /// <summary>
        /// Maps the score onto five bands: below -10 is 1; -10 up to but not including -4 is 2; -4
        /// up to but not including 4 is 3; 4 through 10 inclusive is 4; above 10 is 5. The -2 from
        /// the example above lands in band 3, and exactly 10 is still 4.
        /// </summary>
        public static byte GetConstanteSatisfactionEntrainementJoueur(Joueur joueur)
        {
            double resultat = GetSatisfactionEntrainementJoueur(joueur);

            if (resultat < -10)
            {
                return 1;
            }
            else if (resultat < -4)
            {
                return 2;
            }
            else if (resultat < 4)
            {
                return 3;
            }
            else if (resultat <= 10)
            {
                return 4;
            }

            return 5;
        }

        /// <summary>
        /// Called after a training session. It shifts the player between the satisfied and too-hard
        /// training factors, then checks the secondary position worked in the individual session.
        /// The two factor kinds act as opposites: a hard day first wears down an existing satisfied
        /// factor and only creates a too-hard one when none is left, and an easy day does the
        /// reverse.
        /// </summary>
        public static void EvaluerSatisfactionJoueurApresEntrainement(Joueur joueur, Entrainement entrainement, EntrainementIndividuel entrainementIndividuel)
        {
            try
            {
                // Stays null unless one of the branches below builds a new factor.
                FacteurMoral facteurAAjouter = null;

                // recherche des éventuels matchs de la veille ou du lendemain
                CalendrierMatch matchLaVeille = Calendrier_SVC.RechercherMatchParDate(Partie_Memoire.DateActuelle.AddDays(-1)).Where(u => u.EquipeAway == Partie_Memoire.Equipe_id || u.EquipeHome == Partie_Memoire.Equipe_id).FirstOrDefault();
                // Both lookups test the managed club from Partie_Memoire.Equipe_id, not the
                // player's own team, and keep the first match of that club found on the date.
                CalendrierMatch matchDuLendemain = Calendrier_SVC.RechercherMatchParDate(Partie_Memoire.DateActuelle.AddDays(1)).Where(u => u.EquipeAway == Partie_Memoire.Equipe_id || u.EquipeHome == Partie_Memoire.Equipe_id).FirstOrDefault();

                // Counts only hours at intensity above 2: team hours if the team intensity is
                // above 2, plus individual hours if the player has an individual session whose
                // intensity is above 2. The individual hours come from
                // entrainement.NombreHeureIndividuel, while the intensity test uses the player's
                // own session. Example: team intensity 3 with 2 team hours, plus individual
                // intensity 4 with 2 hours, gives 4.
                int nombreHeuresEntrainement = 0;
                if (entrainement.Intensite > 2)
                {
                    nombreHeuresEntrainement += entrainement.NombreHeureEquipe;
                }
                if (entrainementIndividuel != null && entrainementIndividuel.Intensite > 2)
                {
                    nombreHeuresEntrainement += entrainement.NombreHeureIndividuel;
                }

                // on évalue si l'entrainement a été trop dur ou satisfaisant en fonction de la durée de l'entrainement et de son intensité
                if (entrainement.NombreHeureTotal > 5 || (nombreHeuresEntrainement >= 4))
                {
                    // détection des facteurs satisfaction positifs existants
                    FacteurMoral facteurTrouve = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralEntrainementSatisfaisant).FirstOrDefault();

                    // A session counts as hard when total hours exceed 5 or the count above
                    // reaches 4, so the 4-hour example is hard even with a total of 4. A satisfied
                    // factor above iteration 1 loses two steps and is persisted, so 3 becomes 1.
                    // At iteration 1 or below it is deleted from storage and from the list.
                    if (facteurTrouve != null && facteurTrouve.Iteration > 1)
                    {
                        facteurTrouve.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                        facteurTrouve.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                        PersisterFacteurMoral(facteurTrouve);
                    }
                    else if (facteurTrouve != null)
                    {
                        SupprimerFacteurMoral(facteurTrouve, joueur);
                    }
                    else
                    {
                        // Aucun, donc on créé le facteur moral entrainement trop dur !
                        facteurAAjouter = new FacteurMoralEntrainementTropDur(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, joueur);
                        // Reassigned from the return value because AjouterMoralJoueur may hand
                        // back a too-hard factor that was already present, after raising it. The
                        // Iteration check below must read that factor, not the fresh instance.
                        facteurAAjouter = AjouterMoralJoueur(joueur, facteurAAjouter);
                        // The manager is warned only when the factor has reached
                        // NombreIterationMax and the session belongs to the managed club or the
                        // managed national team.
                        if (facteurAAjouter.Iteration == facteurAAjouter.NombreIterationMax &&
                            (entrainement.IDEquipe == Partie_Memoire.Equipe_id || entrainement.IDEquipe == Partie_Memoire.EquipeNationaleId))
                        {
                            // At most one warning per 45 days. A last mail 46 days ago lets the
                            // email go; one exactly 45 days ago does not, since the test requires
                            // a date strictly earlier than today minus 45.
                            if (facteurAAjouter.DateDernierMail < Partie_Memoire.DateActuelle.AddDays(-45))
                            {
                                // The suffix derived from the player's sex selects the matching
                                // resource variant, and #j1 in the subject becomes the short name.
                                // The full name is passed in the position that holds the sender in
                                // the injury email below, with 130 as the message code.
                                string english = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                                // on le prévient
                                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, joueur.EtatCivil.NomComplet,
                                    Localisation.GetStringFromResources("SUJET_MESSAGE_130" + english).Replace("#j1", joueur.EtatCivil.NomCourt), 130,
                                    string.Empty, joueur.EtatCivil.IdJoueur, 0, 0, 0, 0, 0, 0, 0);
                                // The mail date is stamped and persisted so the 45-day gap counts
                                // from this send.
                                facteurAAjouter.DateDernierMail = Partie_Memoire.DateActuelle;
                                PersisterFacteurMoral(facteurAAjouter);
                            }
                        }
                    }
                }
                else
                {
                    // on peut contrebalancer le moral du joueur si l'entrainement a été moins dur
                    if (entrainement.NombreHeureTotal < 3 && entrainement.Intensite != 4 &&
                        (matchDuLendemain == null || (matchDuLendemain != null && entrainement.NombreHeuresVeilleMatch == 0))
                        && (matchLaVeille == null || (matchLaVeille != null && entrainement.NombreHeuresLendemainMatch == 0)))
                    {
                        // Easy session: fewer than 3 total hours and an intensity other than 4.
                        // There must also be no pre-match hours when a match is tomorrow, and no
                        // post-match hours when there was a match yesterday. Here a too-hard
                        // factor above iteration 1 drops two steps, one at 1 or below is deleted,
                        // and only when neither exists is a satisfied factor added.
                        FacteurMoral facteurTrouve = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralEntrainementTropDur).FirstOrDefault();
                        if (facteurTrouve != null && facteurTrouve.Iteration > 1)
                        {
                            facteurTrouve.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                            facteurTrouve.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                            PersisterFacteurMoral(facteurTrouve);
                        }
                        else if (facteurTrouve != null)
                        {
                            SupprimerFacteurMoral(facteurTrouve, joueur);                            
                        }
                        else
                        {
                            // If the player already holds a satisfied factor with the same
                            // matching fields, AjouterMoralJoueur renews and raises it rather than
                            // adding a second one.
                            facteurAAjouter = new FacteurMoralEntrainementSatisfaisant(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, joueur);
                            AjouterMoralJoueur(joueur, facteurAAjouter);
                        }
                    }
                    else
                    {
                        // Neither hard nor easy: one step of decay toward neutral. A satisfied
                        // factor with any iteration above 0 loses one step, or is deleted at
                        // iteration 0. Only when no satisfied factor exists does a too-hard factor
                        // get the same treatment, so at most one factor changes in this branch.
                        FacteurMoral facteurTrouve = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralEntrainementSatisfaisant).FirstOrDefault();
                        if (facteurTrouve != null && facteurTrouve.Iteration > 0)
                        {
                            facteurTrouve.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                            PersisterFacteurMoral(facteurTrouve);
                        }
                        else if (facteurTrouve != null)
                        {
                            SupprimerFacteurMoral(facteurTrouve, joueur);
                        } else
                        {
                            facteurTrouve = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralEntrainementTropDur).FirstOrDefault();
                            if (facteurTrouve != null && facteurTrouve.Iteration > 0)
                            {
                                facteurTrouve.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                                PersisterFacteurMoral(facteurTrouve);
                            }
                            else if (facteurTrouve != null)
                            {
                                SupprimerFacteurMoral(facteurTrouve, joueur);
                            }
                        }
                    }
                }

                // enfin, on évalue si l'entrainement individuel n'a pas été fait à côté de la plaque
                // notamment, on évaluera si le joueur a fait un entrainement pour son 2eme poste trop bas
                if (entrainementIndividuel != null && entrainementIndividuel.PosteSecondaireTravaille != 0)
                {
                    // PosteSecondaireTravaille 0 skips the check. Each value from 1 to 5 tests the
                    // aptitudes shown below against 60, and any other value leaves
                    // sentimentNegatif false.
                    bool sentimentNegatif = false;
                    switch (entrainementIndividuel.PosteSecondaireTravaille)
                    {
                        // Value 1 is judged on Aptitude_arriere alone: an arriere aptitude of 59
                        // gives a negative feeling, while 60 does not.
                        case 1:
                            sentimentNegatif = joueur.Aptitudes.Aptitude_arriere < 60;
                            break;
                        // Values 2, 3 and 4 need both listed aptitudes below 60, so one of them at
                        // 60 or more is enough to avoid the factor.
                        case 2:
                            sentimentNegatif = (joueur.Aptitudes.Aptitude_ailier < 60 && joueur.Aptitudes.Aptitude_meneur < 60);
                            break;
                        case 3:
                            sentimentNegatif = (joueur.Aptitudes.Aptitude_arriere < 60 && joueur.Aptitudes.Aptitude_interieur < 60);
                            break;
                        case 4:
                            sentimentNegatif = (joueur.Aptitudes.Aptitude_ailier < 60 && joueur.Aptitudes.Aptitude_pivot < 60);
                            break;
                        // Value 5 is judged on Aptitude_interieur alone, with the same strict
                        // threshold of 60.
                        case 5:
                            sentimentNegatif = joueur.Aptitudes.Aptitude_interieur < 60;
                            break;
                    }

                    // This check runs after the hours evaluation and does not depend on it, so one
                    // session can add both a too-hard factor and an inadequate-training factor.
                    if (sentimentNegatif)
                    {
                        // Goes through AjouterMoralJoueur, so a repeated inadequate session renews
                        // and raises an existing factor of this kind when the matching fields
                        // agree.
                        FacteurMoral facteurAAjouter2 = new FacteurMoralNegatifEntrainementInadapte(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, joueur);
                        AjouterMoralJoueur(joueur, facteurAAjouter2);
                    }
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(EvaluerSatisfactionJoueurApresEntrainement))); }
        }

        /// <summary>
        /// Projects a player's form and fatigue over four weeks of the current training plan. Every
        /// change is applied to local copies of Forme and Fatigue rather than to the player,
        /// stepping one day at a time. It returns two values per week, forme and then 100 -
        /// fatigue, so eight in all. A failure part way through leaves a shorter list.
        /// </summary>
        public static List<int> EvaluerEvolutionFatigueEtFormeSurUnMois(Joueur joueur, Equipe equipe, Entrainement entrainement, EntrainementIndividuel entrainementIndividuel)
        {

            List<int> listeValeurs = new List<int>();

            try
            {

                // valeur actuelle
                float forme = joueur.EtatDuJoueur.Forme;
                // Both values evolve only in these locals; the player object is read once, here.
                float fatigue = joueur.EtatDuJoueur.Fatigue;

                // recherche du calendrier de l'équipe en entier
                List<CalendrierMatch> calendrier = Calendrier_SVC.RechercherLesProchainsMatchsDesEquipes(new List<int>() { equipe.IdEquipe });

                // matchs du jour et éventuellement les matchs de la veille le lendemain
                CalendrierMatch matchDuJour = null;
                CalendrierMatch matchDuLendemain = null;
                CalendrierMatch matchLaVeille = null;

                // le staff médical permet au jeu de prendre des coefficients liés au travail du staff
                Staff staff = equipe.StaffObjet;
                // Both coefficients stay at 1 when the team has no staff object. Otherwise
                // EvaluerNiveauEfficaciteStaff supplies them, with argument 3 for the medical one
                // and 2 for the form one.
                float coeffStaffMedical = 1;
                float coeffStaffForme = 1;

                // Individual intensity defaults to 0 when there is no individual session. The
                // formulas still add a small amount for that part, as
                // CalculValeurFatigueApresEntrainement shows.
                byte intensiteEntrainementIndividuel = 0;
                if (entrainementIndividuel != null)
                {
                    intensiteEntrainementIndividuel = entrainementIndividuel.Intensite;
                }

                if (staff != null)
                {
                    coeffStaffMedical = Staff_SVC.EvaluerNiveauEfficaciteStaff(3, staff);
                    coeffStaffForme = Staff_SVC.EvaluerNiveauEfficaciteStaff(2, staff);
                }

                // pour chaque semaine suivante sur un mois, on prend la moyenne de la forme et la fatigue du joueur
                for (int i = 0; i < 4; i++)
                {
                    // pour chaque jour de la semaine on reproduit les opérations de série, dans une boucle for
                    for (int j = 0; j < 7; j++)
                    {
                        // The availability call gets the same arguments every day, and the
                        // individual session's EstEnRepos does not change inside this loop. When
                        // the test fails, the day leaves forme and fatigue as they are.
                        if (Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(joueur, equipe, true) && (entrainementIndividuel == null || (entrainementIndividuel != null && !entrainementIndividuel.EstEnRepos)))
                        {
                            // The day offset i * 7 + j runs from 0, today, to 27.
                            DateTime date_actuelle = Partie_Memoire.DateActuelle.AddDays(i * 7 + j);

                            // match du jour ?
                            matchDuJour = calendrier
                                .Where(u => u.DateDuMatch.Day == date_actuelle.Day && u.DateDuMatch.Month == date_actuelle.Month && u.DateDuMatch.Year == date_actuelle.Year)
                                .FirstOrDefault();
                            // match du lendemain ?
                            matchDuLendemain = calendrier
                                .Where(u => u.DateDuMatch.Day == date_actuelle.AddDays(1).Day && u.DateDuMatch.Month == date_actuelle.AddDays(1).Month && u.DateDuMatch.Year == date_actuelle.AddDays(1).Year)
                                .FirstOrDefault();
                            // match de la veille ?
                            matchLaVeille = calendrier
                                .Where(u => u.DateDuMatch.Day == date_actuelle.AddDays(-1).Day && u.DateDuMatch.Month == date_actuelle.AddDays(-1).Month && u.DateDuMatch.Year == date_actuelle.AddDays(-1).Year)
                                .FirstOrDefault();

                            // Matches are found by comparing day, month and year, so the time of
                            // day in DateDuMatch does not matter. A match day changes nothing,
                            // because this branch is the only place the values move. On other
                            // days, training applies unless the team is on holiday with a plan not
                            // marked for holidays, and only when the plan has hours; otherwise the
                            // rest branch runs.
                            if (matchDuJour == null)
                            {
                                // si pas de match, l'entrainement n'a d'effet que hors vacances et s'il y a des heures d'entrainement
                                if (!(equipe.EstEnVacances && !entrainement.EntrainementVacances) && entrainement.NombreHeureTotal != 0)
                                {
                                    // /!\ un entrainement de J-1 et J+1 du match peut lui aussi influer sur les valeurs du joueur.

                                    // on récupère les entrainements de la veille ou du lendemain pour modifier la valeur
                                    Entrainement entrainementPourSimulation = new Entrainement(entrainement);

                                    // Adjusts for a match the day before or after. It applies when
                                    // there was a match yesterday and the plan has post-match
                                    // hours, or a match tomorrow and the plan has pre-match hours.
                                    // When both hold, yesterday's case takes priority.
                                    if ((matchLaVeille != null && entrainementPourSimulation.NombreHeuresLendemainMatch != 0) || (matchDuLendemain != null && entrainementPourSimulation.NombreHeuresVeilleMatch != 0))
                                    {
                                        // recherche des heures d'entrainement
                                        int nombreHeuresLendemainVeille = 0;
                                        if (matchLaVeille != null && entrainement.NombreHeuresLendemainMatch != 0)
                                        {
                                            nombreHeuresLendemainVeille = entrainementPourSimulation.NombreHeuresLendemainMatch;
                                            // The simulated plan's NombreHeureTotal becomes the
                                            // post-match hours, and the loop below takes the same
                                            // number of hours off its team and individual parts.
                                            entrainementPourSimulation.NombreHeureTotal = entrainement.NombreHeuresLendemainMatch;
                                        }
                                        else
                                        {
                                            nombreHeuresLendemainVeille = entrainementPourSimulation.NombreHeuresVeilleMatch;
                                            entrainementPourSimulation.NombreHeureTotal = entrainement.NombreHeuresVeilleMatch;
                                        }
                                        // Removes one hour per step. Team hours go on even steps
                                        // while any remain, individual hours otherwise, and team
                                        // hours whenever individual hours are already 0, because
                                        // && binds tighter than ||. With n = 3, 2 team hours and 2
                                        // individual hours: step 0 takes a team hour, step 1 an
                                        // individual one, step 2 the last team hour, leaving 0 and
                                        // 1.
                                        for (int k = 0; k < nombreHeuresLendemainVeille; k++)
                                        {
                                            if (k % 2 == 0 && entrainementPourSimulation.NombreHeureEquipe != 0 || entrainementPourSimulation.NombreHeureIndividuel == 0)
                                            {
                                                entrainementPourSimulation.NombreHeureEquipe--;
                                            }
                                            else
                                            {
                                                entrainementPourSimulation.NombreHeureIndividuel--;
                                            }
                                        }

                                        // 2 * n / 6 is integer arithmetic because n is an int, so
                                        // n = 3 takes 1 from form and n = 2 takes nothing. Fatigue
                                        // is recomputed from the current value: fatigue 40 with n
                                        // = 3 gives (60 - 11) * 3 / 6 = 24.5.
                                        float newForme = forme - 2 * nombreHeuresLendemainVeille / 6;
                                        float newFatigue = (1.5f * fatigue - 11f) * nombreHeuresLendemainVeille / 6f;

                                        // Both values are floored at 0 before the training
                                        // formulas run on them.
                                        forme = newForme < 0 ? 0 : newForme;
                                        fatigue = newFatigue < 0 ? 0 : newFatigue;
                                    }

                                    // a) on modifie la fatigue et/ou la forme du joueur en fonction de l'entrainement
                                    float formeModifiee = CalculValeurFormeApresEntrainement(forme, equipe, entrainementPourSimulation, coeffStaffForme, intensiteEntrainementIndividuel);
                                    // Form uses the form coefficient and fatigue the medical one.
                                    // Both formulas receive the simulated plan, so any hours
                                    // removed above lower this day's training load.
                                    float fatigueModifiee = CalculValeurFatigueApresEntrainement(fatigue, equipe, entrainementPourSimulation, coeffStaffMedical, intensiteEntrainementIndividuel);

                                    // contrôle de sécurité sur les valeurs (maxi 100)
                                    forme = formeModifiee > 100 ? 100 : formeModifiee;
                                    // Capped at 100 only; the floor of 0 is applied in the rest
                                    // branch and in the match-adjacent adjustment above.
                                    fatigue = fatigueModifiee > 100 ? 100 : fatigueModifiee;

                                    // et préparation du calcul pour le prochain jour
                                    #region préparation match suivant

                                    matchLaVeille = matchDuJour;
                                    matchLaVeille = matchDuLendemain;
                                    matchDuLendemain = Calendrier_SVC.RechercherMatchParDate(Partie_Memoire.DateActuelle.AddDays((i * 7) + j + 1)).Where(u => u.EquipeHome == equipe.IdEquipe || u.EquipeAway == equipe.IdEquipe).FirstOrDefault();

                                    #endregion

                                }
                                else
                                {
                                    // sinon, diminution minimale de la forme et fatigue du joueur -> repos
                                    float newForme = forme - 2;
                                    // Rest day: form drops by 2 and fatigue becomes 1.05 * fatigue
                                    // - 11, both floored at 0. Fatigue 40 gives 31, and fatigue 10
                                    // gives 0, since 10.5 - 11 is negative.
                                    float newFatigue = 1.05f * fatigue - 11;
                                    forme = newForme < 0 ? 0 : newForme;
                                    fatigue = newFatigue < 0 ? 0 : newFatigue;
                                }
                            }
                        }
                    }

                    // on ajoute la valeur de la semaine en cours après avoir converti les valeurs en int
                    listeValeurs.Add(Convert.ToInt32(forme));
                    // Convert.ToInt32 rounds to the nearest integer with ties to even, so 71.5
                    // becomes 72 and 72.5 also becomes 72. A fatigue of 24.6 is stored as 75.
                    listeValeurs.Add(Convert.ToInt32(100 - fatigue));
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(EvaluerEvolutionFatigueEtFormeSurUnMois))); }

            // Eight values on success; if an exception was logged, only the values for the weeks
            // completed before it.
            return listeValeurs;
        }

        /// <summary>
        /// Applies rest to every player of the club team by id. There is no try/catch here, so one
        /// failing lookup stops the remaining players and the exception reaches the caller.
        /// </summary>
        public static void ModifierFatigueApresRepos(EquipeClub equipeEspoir, int nombreHeures)
        {
            foreach (int joueurEspoir in equipeEspoir.ListeJoueurs)
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(joueurEspoir);
                ModifierFatigueJoueurApresRepos(joueur, nombreHeures);
            }
        }

        public static void ModifierFatigueJoueurApresRepos(Joueur joueur, int nombreHeures)
        {
            // This subtracts from fatigue. At fatigue 40 over 6 hours, the result is
            // 40 - (-2 + 13) = 29. With fewer hours less is removed, so 3 hours gives
            // 34.5. Anything negative is clamped to 0 on the next line.
            float fatigue = joueur.EtatDuJoueur.Fatigue - Convert.ToSingle((-1 * 0.05f * joueur.EtatDuJoueur.Fatigue + 13) * nombreHeures / 6f);
            // Only fatigue is stored; form is left untouched.
            // ModifierFormeEtFatigueJoueurApresRepos also changes form and uses 11 instead of 13
            // in the recovery term.
            joueur.EtatDuJoueur.Fatigue = fatigue < 0 ? 0 : fatigue ;
            Joueurs_DAO.ModifierFatigueDuJoueur(joueur.EtatCivil.IdJoueur, joueur.EtatDuJoueur.Fatigue);
        }

        /// <summary>
        /// When a player leaves, the player first loses all of his own friend-arrival and
        /// friend-departure factors, in storage and in memory. Then each player of the old team
        /// whose affinity for him is above 60 gets a FacteurMoralDepartAmi tied to his id; an
        /// affinity of exactly 60 does not count.
        /// </summary>
        public static void GererLaSatisfactionDuJoueurQuiQuitteSonEquipe(Joueur joueur, Equipe ancienne_equipe)
        {
            try
            {
                List<FacteurMoral> facteurs = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralArriveeAmi || u is FacteurMoralDepartAmi).ToList();
                SupprimerFacteursMoral(facteurs, joueur);

                for (int i = 0; i < ancienne_equipe.ListeJoueurs.Count; i++)
                {
                    Joueur joueurEquipePrecedente = Joueurs_SVC.RechercherJoueurParId(ancienne_equipe.ListeJoueurs[i]);
                    // The affinity is read from the teammate's side, as how much
                    // joueurEquipePrecedente appreciates the leaving player. A null result is
                    // skipped.
                    Affinite affinite = joueurEquipePrecedente.EtatDuJoueur.EstCeQueLeJoueurApprecieCeJoueur(joueur);
                    if (affinite != null)
                    {
                        if (affinite.ValeurAffinite > 60)
                        {
                            FacteurMoral facteur = new FacteurMoralDepartAmi(joueurEquipePrecedente.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, joueur.EtatCivil.IdJoueur, affinite);
                            AjouterMoralJoueur(joueurEquipePrecedente, facteur);
                        }
                    }
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(GererLaSatisfactionDuJoueurQuiQuitteSonEquipe))); }
        }

        /// <summary>
        /// Mirror of the departure method for the new team. After the newcomer's own friend factors
        /// are cleared, each player of nouvelle_equipe whose affinity for him is above 60 gets a
        /// FacteurMoralArriveeAmi. The loop variable keeps the name joueurEquipePrecedente while it
        /// walks nouvelle_equipe.
        /// </summary>
        public static void GererLaSatisfactionDuJoueurQuiArriveDansUneNouvelleEquipe(Joueur joueur, Equipe nouvelle_equipe)
        {
            try
            {
                List<FacteurMoral> facteurs = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralArriveeAmi || u is FacteurMoralDepartAmi).ToList();
                SupprimerFacteursMoral(facteurs, joueur);

                for (int i = 0; i < nouvelle_equipe.ListeJoueurs.Count; i++)
                {
                    Joueur joueurEquipePrecedente = Joueurs_SVC.RechercherJoueurParId(nouvelle_equipe.ListeJoueurs[i]);
                    Affinite affinite = joueurEquipePrecedente.EtatDuJoueur.EstCeQueLeJoueurApprecieCeJoueur(joueur);
                    if (affinite != null)
                    {
                        if (affinite.ValeurAffinite > 60)
                        {
                            FacteurMoral facteur = new FacteurMoralArriveeAmi(joueurEquipePrecedente.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, joueur.EtatCivil.IdJoueur, affinite);
                            // A player who already holds a matching arrival factor gets it renewed
                            // and raised through AjouterMoralJoueur instead of receiving a second
                            // one.
                            AjouterMoralJoueur(joueurEquipePrecedente, facteur);
                        }
                    }
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(GererLaSatisfactionDuJoueurQuiArriveDansUneNouvelleEquipe))); }
        }

        /// <summary>
        /// Each player of the old team whose affinity for the coach is above 60 gets a
        /// FacteurMoralDepartCoachApprecie tied to the coach's id. Players with no recorded
        /// affinity, or with 60 or below, are untouched.
        /// </summary>
        public static void GererLaSatisfactionQuandCoachQuiQuitteSonEquipe(Coach coach, Equipe ancienne_equipe)
        {
            try
            {
                for (int i = 0; i < ancienne_equipe.ListeJoueurs.Count; i++)
                {
                    Joueur joueurEquipePrecedente = Joueurs_SVC.RechercherJoueurParId(ancienne_equipe.ListeJoueurs[i]);
                    Affinite affinite = joueurEquipePrecedente.EtatDuJoueur.EstCeQueLeJoueurApprecieCeCoach(coach);
                    if (affinite != null)
                    {
                        if (affinite.ValeurAffinite > 60)
                        {
                            FacteurMoral facteur = new FacteurMoralDepartCoachApprecie(joueurEquipePrecedente.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, coach.IdCoach, affinite);
                            AjouterMoralJoueur(joueurEquipePrecedente, facteur);
                        }
                    }
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(GererLaSatisfactionQuandCoachQuiQuitteSonEquipe))); }
        }

        /// <summary>
        /// When a coach joins, any departure factor a player holds for this same coach is removed
        /// first, whatever the affinity. Only then is an arrival factor considered.
        /// </summary>
        public static void GererLaSatisfactionQuandCoachArriveDansUneNouvelleEquipe(Coach coach, Equipe nouvelle_equipe)
        {
            try
            {
                for (int i = 0; i < nouvelle_equipe.ListeJoueurs.Count; i++)
                {
                    Joueur joueurEquiperecente = Joueurs_SVC.RechercherJoueurParId(nouvelle_equipe.ListeJoueurs[i]);
                    // Only the first departure factor for this coach is removed, since
                    // FirstOrDefault stops at one.
                    FacteurMoral facteur = joueurEquiperecente.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralDepartCoachApprecie && u.IdCoachAssocie == coach.IdCoach).FirstOrDefault();
                    if (facteur != null)
                    {
                        SupprimerFacteurMoral(facteur, joueurEquiperecente);
                    }
                    // The arrival factor needs an affinity above 60; the removal above happens
                    // regardless of affinity.
                    Affinite affinite = joueurEquiperecente.EtatDuJoueur.EstCeQueLeJoueurApprecieCeCoach(coach);
                    if (affinite != null)
                    {
                        if (affinite.ValeurAffinite > 60)
                        {
                            FacteurMoral facteur2 = new FacteurMoralArriveeCoachApprecie(joueurEquiperecente.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, coach.IdCoach, affinite);
                            AjouterMoralJoueur(joueurEquiperecente, facteur2);
                        }
                    }
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(GererLaSatisfactionQuandCoachArriveDansUneNouvelleEquipe))); }
        }

        /// <summary>
        /// A renewal only clears departure factors tied to this coach, at most one per player, and
        /// adds nothing.
        /// </summary>
        public static void GererLaSatisfactionQuandCoachRenouvelle(Coach coach, Equipe nouvelle_equipe)
        {
            try
            {
                for (int i = 0; i < nouvelle_equipe.ListeJoueurs.Count; i++)
                {
                    Joueur joueurEquiperecente = Joueurs_SVC.RechercherJoueurParId(nouvelle_equipe.ListeJoueurs[i]);
                    FacteurMoral facteur = joueurEquiperecente.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralDepartCoachApprecie && u.IdCoachAssocie == coach.IdCoach).FirstOrDefault();
                    if (facteur != null)
                    {
                        SupprimerFacteurMoral(facteur, joueurEquiperecente);
                    }
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(GererLaSatisfactionQuandCoachRenouvelle))); }
        }

        /// <summary>
        /// Daily post-training update for a whole team. For each available player it applies the
        /// training formulas to fatigue and form, rolls for an injury and handles its consequences,
        /// then adds rest for the hours left out of 6. Injured players get a full 6-hour rest
        /// instead, and other unavailable players are left as they are.
        /// </summary>
        public static void ModifierFormeEtFatigueApresEntrainement(Equipe equipe, Entrainement entrainement)
        {
            try
            {
                // recherche des valeurs nécessaires aux calculs
                Staff staff = equipe.StaffObjet;

                // le staff médical permet au jeu de prendre des coefficients liés au travail du staff
                float coeffStaffMedical = 1.0f;
                float coeffStaffForme = 1.0f;

                // The same coefficients as in the monthly projection: 1 without a staff object,
                // otherwise codes 3 and 2 passed to EvaluerNiveauEfficaciteStaff.
                if (staff != null)
                {
                    coeffStaffMedical = Staff_SVC.EvaluerNiveauEfficaciteStaff(3, staff);
                    coeffStaffForme = Staff_SVC.EvaluerNiveauEfficaciteStaff(2, staff);
                }

                // Récupérer tous les joueurs de l'équipe
                // attention, on ne fait pas un for, car chaque boucle modifie le nombre de joueurs
                List<int> idJoueurEquipe = new List<int>(equipe.ListeJoueurs);

                // Iterating over the copy means ids added to or removed from equipe.ListeJoueurs
                // during the loop do not change which players this pass visits.
                foreach (int idJoueur in idJoueurEquipe)
                {
                    // récupérer les infos du joueur
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(idJoueur);

                    //Verifier que le Joueur n'est pas en bless , on n'applique pas de calcul a ce joueur
                    if (Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(joueur, equipe, true))
                    {
                        // recherche de l'entrainement individuel du joueur
                        int idEntrainementIndividuel = Entrainement_SVC.ChercherEntrainementIndividuelJoueurParID(idJoueur, entrainement);

                        // et stockage des valeurs d'intensité nécessaires pour le calcul (individuel si trouvé, celui de l'équipe sinon)
                        if (idEntrainementIndividuel == -1 || (idEntrainementIndividuel != -1 && !entrainement.EntrainementsIndividuels[idEntrainementIndividuel].EstEnRepos))
                        {
                            // An index of -1 is treated as "no individual session"; any other
                            // value indexes EntrainementsIndividuels. A player whose session is
                            // marked EstEnRepos skips the form and fatigue change but still goes
                            // through the injury roll below. The intensity is the session's own,
                            // or the team's when there is no session.
                            byte intensiteEntrainementIndividuel = (idEntrainementIndividuel == -1 ? entrainement.Intensite : entrainement.EntrainementsIndividuels[idEntrainementIndividuel].Intensite);

                            // maintenant nous avons les bases de calcul, appliquons les formules
                            // a) on modifie la fatigue du joueur si l'entrainement a bien été plus de 2h, sinon on ignore les valeurs, elles ne changeront pas.
                            if (entrainement.NombreHeureTotal >= 3)
                            {
                                // Fatigue moves only for sessions of 3 hours or more; shorter ones
                                // are covered by the rest call at the end. Unlike the monthly
                                // projection, the real plan is used, with no pre-match or
                                // post-match adjustment.
                                float fatigueModifiee = CalculValeurFatigueApresEntrainement(joueur.EtatDuJoueur.Fatigue, equipe, entrainement, coeffStaffMedical, intensiteEntrainementIndividuel);
                                joueur.EtatDuJoueur.Fatigue = fatigueModifiee > 100 ? 100 : fatigueModifiee;
                            }
                            // b) on modifie la forme du joueur
                            float formeModifiee = CalculValeurFormeApresEntrainement(joueur.EtatDuJoueur.Forme, equipe, entrainement, coeffStaffForme, intensiteEntrainementIndividuel);
                            // Form always changes for an active player, capped at 100.
                            joueur.EtatDuJoueur.Forme = formeModifiee > 100 ? 100 : formeModifiee;

                            // Both values are stored together. This DAO takes forme before
                            // fatigue, the reverse of Moral_DAO.ModifierFormeEtFatigueJoueur used
                            // in the daily method.
                            Joueurs_DAO.ModifierFormeEtFatigueDuJoueur(joueur.EtatCivil.IdJoueur, joueur.EtatDuJoueur.Forme, joueur.EtatDuJoueur.Fatigue);
                        }

                        // on vérifie si le joueur se fait une blessure avec cet entrainement
                        float chanceBlessure = Blessures_SVC.EvaluerChancesDeBlessureApresEntrainement(joueur, entrainement, idEntrainementIndividuel);
                        // NextDouble() * 100 falls in [0, 100), so chanceBlessure works as a
                        // percentage. A chance of 2.5 injures when the draw is below 2.5, and a
                        // chance of 0 never injures.
                        double chanceBlesse = Partie_Memoire.random.NextDouble() * 100;
                        if (chanceBlesse < chanceBlessure)
                        {
                            // on regroupe les blessures à possibilités équivalentes, et on prend un nombre au hasard
                            // ( /!\ penser à changer les pourcentages pour chaque niveau de blessure )
                            chanceBlesse = Partie_Memoire.random.Next(0, 18);
                            int[] possibilitesBlessures;

                            if (chanceBlesse == 10)
                            {
                                possibilitesBlessures = new int[] { 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 15, 15, 15, 17, 18, 18, 18, 19, 19, 20, 20, 22, 22, 23, 25, 25, 25, 26, 26, 28, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 40, 40, 40, 40, 30, 35, 35, 35, 35, 35, 40, 50, 50, 50, 60, 60, 60, 60, 70, 90, 100, 120, 140, 150, 200, 220, 260, 280, 350 };
                                nombreBlessuresGravesMois++;
                            }
                            else if (chanceBlesse >= 15)
                            {
                                possibilitesBlessures = new int[] { 14, 14, 14, 14, 14, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 15, 15, 15, 15, 15, 16, 16, 16, 16, 16, 17, 17, 17, 18, 18, 18, 19, 19, 20, 20, 22, 22, 23, 25, 25, 25, 26, 26, 28, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 40, 40, 40, 40, 30, 35, 35, 35, 35, 35, 40, 50, 50, 50, 60, 60, 60, 60 };
                                nombreBlessuresMois++;
                            }
                            else
                            {
                                possibilitesBlessures = new int[] { 1, 1, 1, 1, 1, 3, 7, 7, 7, 7, 7, 7, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 3, 2, 2, 2, 3, 3, 3, 3, 4, 5, 5, 5, 5, 6, 6, 6, 6, 7, 7, 7, 7, 7, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 14, 7, 7, 7, 7, 7, 9, 9, 9, 10, 10, 10, 10, 11, 12, 12, 13, 13, 14, 14, 15, 15, 15, 15, 15, 15, 16, 16, 16, 16, 16, 17, 17, 17, 18, 18, 18, 19, 19, 19, 20, 20 };
                                nombreBlessuresMois++;
                            }

                            // One entry is drawn uniformly by index from the chosen table, so a
                            // value listed several times comes up proportionally more often.
                            int idBlessureEmpruntee = possibilitesBlessures[Partie_Memoire.random.Next(0, possibilitesBlessures.Length)];
                            // Values of 45 or more are scaled by the factor from
                            // RechercherInfluenceDuKineSurLesBlessures and rounded by
                            // Convert.ToInt32. With a factor of 0.8, 60 becomes 48 and 150 becomes
                            // 120. Attribute loss follows only if the scaled value is still 100 or
                            // more.
                            if (idBlessureEmpruntee >= 45)
                            {
                                // filtrage et accomodation en fonction du kiné si présent
                                // baisse d'un certain pourcentage les graves blessures
                                idBlessureEmpruntee = Convert.ToInt32(Staff_SVC.RechercherInfluenceDuKineSurLesBlessures(equipe.StaffObjet) * idBlessureEmpruntee);

                                // grosse blessure : les attributs du joueur sont revus à la baisse
                                if (idBlessureEmpruntee >= 100)
                                {
                                    Joueurs_SVC.ModifierAttributsJoueurApresGrosseBlessure(joueur);
                                }
                            }

                            // Every later step uses the possibly scaled value: the Blessure
                            // lookup, both morale factors, the history entry, the notice
                            // thresholds, and the injured flag, which is 2 for 10 or more and 1
                            // below.
                            Blessure blessure = Blessures_SVC.RetournerUneblessure(idBlessureEmpruntee);
                            Blessures_SVC.AjouterFacteurMoralRepetitionBlessure(joueur);
                            Blessures_SVC.AjouterFacteurMoralGrosseBlessure(joueur, blessure, idBlessureEmpruntee);

                            // Ajout de la blessure dans l'historique
                            BlessureHistorique blessureHistorique = Blessures_SVC.AjouterBlessureHistorique(joueur, Partie_Memoire.DateActuelle, idBlessureEmpruntee, blessure);

                            // on met l'indicateur blessé sur le joueur
                            Blessures_SVC.UpdateBlessureJoueur(joueur, (idBlessureEmpruntee >= 10 ? byte.Parse("2") : byte.Parse("1")));

                            // si le joueur blessé est de mon équipe, email du staff médical
                            if (joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id && joueur.EtatCivil.IdEquipe > 0 || equipe.IdEquipe == Partie_Memoire.EquipeNationaleId)
                            {
                                // on averti notre club que le joueur est blessé
                                string sender = Localisation.GetStringFromResources("EMAIL_PREPARATEUR");
                                // This branch runs when the player's club is the managed club, or
                                // when the team is the managed national team. Because && binds
                                // tighter than ||, the national check stands on its own. The
                                // subject uses Joueur_nom, while the league notice below uses
                                // NomCourt.
                                string subject = Localisation.GetStringFromResources("SUJET_BLESSURE").Replace("#j1", joueur.EtatCivil.Joueur_nom);
                                Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, sender, subject, 5001, joueur.EtatCivil.IdJoueur, blessure.id, idBlessureEmpruntee, equipe.IdEquipe, 0, 0, 0, 0, 0);

                                // information dans le jeu.
                                SimulationInformations_SVC.AjouterInformation(new SimulationInformation(joueur, blessureHistorique, 10));
                            }
                            else if (idBlessureEmpruntee > 45 && joueur.EtatCivil.IdEquipe == equipe.IdEquipe
                                && Contrats_SVC.RechercherContratJoueurEnCours(joueur.EtatCivil.IdJoueur) != null)
                            {
                                // recherche d'un remplaçant pour une blessure grave
                                BesoinJoueurEquipe_SVC.RechercherUnPigisteMedical(joueur, idBlessureEmpruntee);
                            }
                            else if (equipe is EquipeClub && ((EquipeClub)equipe).ChampionnatId > 0)
                            {
                                // Injuries above 45 to a player under a current contract with this
                                // team go to RechercherUnPigisteMedical and skip these notices.
                                // Otherwise, in the player's league (LigueJoueur) anything above
                                // 14 gives information code 9. In another playable championship,
                                // anything above 30 gives code 4, or 6 when the injury lasts more
                                // than 42 days.
                                int id_championnat = ((EquipeClub)equipe).ChampionnatId;
                                if (id_championnat == Partie_Memoire.LigueJoueur)
                                {
                                    if (idBlessureEmpruntee > 14)
                                    {
                                        SimulationInformations_SVC.AjouterInformation(new SimulationInformation(joueur, blessureHistorique, 9));
                                    }
                                }
                                else if (Competitions_SVC.EstCeQueLeChampionnatEstJouable(id_championnat) && idBlessureEmpruntee > 30)
                                    SimulationInformations_SVC.AjouterInformation(new SimulationInformation(joueur, blessureHistorique, (byte)(4 + (blessureHistorique.DureeBlessure > 42 ? 2 : 0))));
                            }
                            else if (equipe is EquipeNationale && idBlessureEmpruntee >= 14)
                            {
                                // Reached only for national teams other than the managed one,
                                // since the first branch takes that one: 14 or more gives code 6,
                                // or 8 when the injury lasts more than 42 days.
                                SimulationInformations_SVC.AjouterInformation(new SimulationInformation(joueur, blessureHistorique, (byte)(6 + (blessureHistorique.DureeBlessure > 42 ? 2 : 0))));
                            }

                            // ajout d'un remplaçant pour les sélections nationales.
                            if (equipe is EquipeNationale && equipe.IdEquipe != Partie_Memoire.EquipeNationaleId)
                            {
                                // For a national team other than the managed one, the injured
                                // player is replaced through EquipesNationales_SVC, whichever
                                // notice branch ran above.
                                EquipesNationales_SVC.RemplacerUnJoueurSuiteAUneBlessure(joueur, equipe);
                            }

                            // et on averti la ligue que le joueur est blessé
                            if (joueur.EtatCivil.IdEquipe > 0)
                            {
                                // Every injured player with a club (IdEquipe above 0) also
                                // triggers a league notice. The championship is looked up from the
                                // player's club, not from equipe; the two differ when the training
                                // belonged to a national team.
                                int championnat_club = EquipesClubs_SVC.RechercherChampionnatIdFromEquipe(joueur.EtatCivil.IdEquipe);
                                string texte_mail = Localisation.GetStringFromResources("SUJET_BLESSURE").Replace("#j1", joueur.EtatCivil.NomCourt);
                                InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, championnat_club, texte_mail, 8,
                                    joueur.EtatCivil.IdJoueur, joueur.EtatCivil.IdEquipe, blessure.id, idBlessureEmpruntee, 0, 0, 0, 0, 0, "");
                            }
                        }

                        // Sessions of 3 hours or fewer add rest for the remainder of a 6-hour day:
                        // 2 hours of training gives 4 hours of rest, 3 gives 3, and 0 gives 6. A
                        // 3-hour session therefore gets both the fatigue formula and 3 hours of
                        // recovery. This runs after any injury handling.
                        if (entrainement.NombreHeureTotal <= 3)
                        {
                            // c'est du repos stricto sensu pour le reste des 6h
                            ModifierFormeEtFatigueJoueurApresRepos(joueur, 6 - entrainement.NombreHeureTotal);
                        }
                    }
                    // on modifier la forme et la fatigue d'un joueur blessé, comme si il avait eu journée de repos
                    else
                    {
                        // Unavailable players with a non-zero Blesse recover as on a full 6-hour
                        // rest day; unavailable players with Blesse 0 are not changed.
                        if (joueur.Blesse != 0)
                        {
                            ModifierFormeEtFatigueJoueurApresRepos(joueur, 6);
                        }
                    }
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(ModifierFormeEtFatigueApresEntrainement))); }
        }

        /// <summary>
        /// Adds match load. Playing time above 600000 counts in units of 1200000: 1200000 gives +8
        /// fatigue and +6 form, 900000 gives +6 and +4.5, and 600000 or less adds nothing. Both
        /// results are capped at 100.
        /// </summary>
        public static void ModifierFormeEtFatigueJoueurApresMatch(Equipe equipe, StatistiquesJoueur statistiques)
        {
            try
            {
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(statistiques.IdJoueur);

                float valeur = 0;
                if (statistiques.TempsDeJeu > 10 * 60 * 1000)
                {
                    valeur = statistiques.TempsDeJeu / 1200000f;
                }
                float fatigue = joueur.EtatDuJoueur.Fatigue + 8 * valeur;
                float forme_temp = joueur.EtatDuJoueur.Forme + 6 * valeur;

                joueur.EtatDuJoueur.Fatigue = fatigue > 100 ? 100 : fatigue;
                joueur.EtatDuJoueur.Forme = forme_temp > 100 ? 100 : forme_temp;

                Joueurs_DAO.ModifierFormeEtFatigueDuJoueur(joueur.EtatCivil.IdJoueur, joueur.EtatDuJoueur.Forme, joueur.EtatDuJoueur.Fatigue);
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(ModifierFormeEtFatigueJoueurApresMatch))); }
        }

        /// <summary>
        /// Fatigue added by a session is 0.35 * e^(0.35 * intensity) * 0.3 * e^(0.4 * hours),
        /// computed once for team work and once for individual work, then scaled by 2 -
        /// coefficientKine. Intensity 3 with 2 team hours gives about 1.0002 * 0.6677 ≈ 0.67. A
        /// part with zero intensity and zero hours still gives 0.35 * 0.3 = 0.105. A coefficient of
        /// 1 leaves the sum as it is, and 1.2 cuts it to 80%.
        /// </summary>
        private static float CalculValeurFatigueApresEntrainement(float fatigue, Equipe equipe, Entrainement entrainement, float coefficientKine, byte intensiteEntrainementIndividuel)
        {
            // calcul de la fatigue apportée par l'entrainement collectif
            float quantiteFatigue = Convert.ToSingle(0.35 * Math.Exp(0.35 * entrainement.Intensite) * (0.3 * Math.Exp(0.4 * entrainement.NombreHeureEquipe)));
            // et par l'entrainement individuel
            float quantiteFatigueIndiv = Convert.ToSingle(0.35 * Math.Exp(0.35 * intensiteEntrainementIndividuel) * (0.3 * Math.Exp(0.4 * entrainement.NombreHeureIndividuel)));

            //Fatigue = Fatigue + (collectif + individuel) modulé par le kiné
            float fatigueModifiee = fatigue + (quantiteFatigue + quantiteFatigueIndiv) * (2 - coefficientKine);

            return fatigueModifiee;
        }

        /// <summary>
        /// Form gain uses the same load terms multiplied by 7.5 - 0.95 * ln(forme), so low form
        /// rises faster. Forme 50 gives about 3.78, forme 100 about 3.13, and forme 0 or below uses
        /// 1, giving 7.5. The sum is multiplied by coefficientPreparateur directly. Example: team
        /// load 0.67 at forme 50, coefficient 1, individual part 0.105, adds about 2.53 + 0.40 ≈
        /// 2.92.
        /// </summary>
        private static float CalculValeurFormeApresEntrainement(float forme, Equipe equipe, Entrainement entrainement, float coefficientPreparateur, byte intensiteEntrainementIndividuel)
        {
            // Fonction évolution forme = quantité d'entrainement * (-0.95 * log(forme) + 7.5)
            float quantiteFatigue = Convert.ToSingle(0.35 * Math.Exp(0.35 * entrainement.Intensite) * (0.3 * Math.Exp(0.4 * entrainement.NombreHeureEquipe))) * Convert.ToSingle(-0.95 * Math.Log(forme > 0 ? forme : 1) + 7.5); // forme à 1 minimum pour que le log soit défini
            float quantiteFatigueIndiv = Convert.ToSingle(0.35 * Math.Exp(0.35 * intensiteEntrainementIndividuel) * (0.3 * Math.Exp(0.4 * entrainement.NombreHeureIndividuel))) * Convert.ToSingle(-0.95 * Math.Log(forme > 0 ? forme : 1) + 7.5);

            //Forme = Forme + (collectif + individuel) modulé par le préparateur
            float formeModifiee = forme + (quantiteFatigue + quantiteFatigueIndiv) * coefficientPreparateur;

            return formeModifiee;
        }

        #region bloc solo program

        // Methode qui permet de recup la fatigue et la forme du joueur pour la derniere methode de la journée


        public static void GestionQuotidienneFatigueJoueur(Joueur joueur)
        {
            // A free agent (IdEquipe 0) above 50 form loses 2 per day, down to 50. An injured free
            // agent below 50 gains a fixed step per day, up to 50. A free agent below 50 who is
            // not injured keeps his form, and free agents' fatigue never changes here. A player
            // with a club loses 1 fatigue per day, down to 0, and keeps his form.
            try
            {
                // le joueur dans un club récupère de la fatigue chaque jour
                // le joueur libre voit sa forme ramenée vers 50
                float fatigueModifiee = 0;
                float fatigueModifieeFinie = 0;

                float formeModifiee = 0;
                float formeModifieeFinie = 0;
                // atoucher marks a form change and detoucher a fatigue change. At most one is set
                // per call, because the free-agent and club branches exclude each other.
                bool atoucher = false;
                bool detoucher = false;

                // modification de la forme d'un joueur libre
                if (joueur.EtatCivil.IdEquipe == 0 && joueur.EtatDuJoueur.Forme != 50)
                {
                    // 2% par jour de forme en moins, jusqu'au seuil de 50
                    if (joueur.EtatDuJoueur.Forme > 50)
                    {
                        formeModifiee = (joueur.EtatDuJoueur.Forme - 2);

                        // baisse // 50%
                        formeModifieeFinie = formeModifiee < 50 ? 50 : formeModifiee;
                        joueur.EtatDuJoueur.Forme = formeModifieeFinie;
                        atoucher = true;
                    }

                    // si le joueur est blessé, il regagne de la forme comme au repos
                    else if (joueur.Blesse != 0)
                    {
                        // The fixed step is 0.35 * e^0.35 * 0.3 * e^1.2, about 0.497 * 0.996 ≈
                        // 0.49 form per day. A free agent injured at 45 form therefore reaches the
                        // cap of 50 on the 11th day.
                        float valeur_pour_equivalent_repos = Convert.ToSingle(0.35 * Math.Exp(1 * 0.35) * (0.3 * Math.Exp(8 * 0.15)));
                        formeModifiee = (joueur.EtatDuJoueur.Forme + valeur_pour_equivalent_repos);
                        // montee
                        formeModifieeFinie = formeModifiee > 50 ? 50 : formeModifiee;
                        joueur.EtatDuJoueur.Forme = formeModifieeFinie;
                        atoucher = true;
                    }

                }
                else if (joueur.EtatCivil.IdEquipe != 0)
                {
                    if (joueur.EtatDuJoueur.Fatigue != 0)
                    {
                        //fatigue
                        fatigueModifiee = (joueur.EtatDuJoueur.Fatigue - 1);
                        fatigueModifieeFinie = fatigueModifiee < 0 ? 0 : fatigueModifiee;
                        joueur.EtatDuJoueur.Fatigue = fatigueModifieeFinie;
                        detoucher = true;
                    }
                }

                // The DAO call writes both values, so the one that did not change is refilled from
                // the player's current state before the write. Nothing is written when neither
                // changed. Moral_DAO takes fatigue before forme here.
                if (detoucher || atoucher)
                {
                    if(!detoucher)
                    {
                        fatigueModifieeFinie = joueur.EtatDuJoueur.Fatigue;
                    }
                    if(!atoucher)
                    {
                        formeModifieeFinie = joueur.EtatDuJoueur.Forme;
                    }
                    Moral_DAO.ModifierFormeEtFatigueJoueur(joueur.EtatCivil.IdJoueur, fatigueModifieeFinie, formeModifieeFinie);
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(GestionQuotidienneFatigueJoueur))); }
        }


        /// <summary>
        /// Applies ModifierFormeEtFatigueJoueurApresRepos to every player id of the team. That
        /// method catches its own errors, so one failing player does not stop the rest, but a
        /// failing lookup here ends the loop.
        /// </summary>
        public static void ModifierFormeEtFatigueApresRepos(Equipe equipe, int nombreHeures)
        {
            try
            {
                foreach (int idJoueur in equipe.ListeJoueurs)
                {
                    // récupérer les infos du joueur
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(idJoueur);

                    ModifierFormeEtFatigueJoueurApresRepos(joueur, nombreHeures);
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(ModifierFormeEtFatigueApresRepos))); }
        }

        /// <summary>
        /// 2 * nombreHeures / 6 is integer arithmetic: 6 hours take 2 form, 3 to 5 hours take 1,
        /// and 1 or 2 hours take nothing. Fatigue loses (11 - 0.05 * fatigue) * hours / 6, so
        /// fatigue 40 gives 40 - 9 = 31 over 6 hours and 35.5 over 3 hours. Both values are floored
        /// at 0 and stored together.
        /// </summary>
        public static void ModifierFormeEtFatigueJoueurApresRepos(Joueur joueur, int nombreHeures)
        {
            try
            {
                float forme = joueur.EtatDuJoueur.Forme - 2 * nombreHeures / 6;
                float fatigue = joueur.EtatDuJoueur.Fatigue - Convert.ToSingle((-1 * 0.05f * joueur.EtatDuJoueur.Fatigue + 11) * nombreHeures / 6f);

                joueur.EtatDuJoueur.Forme = forme < 0 ? 0 : forme;
                joueur.EtatDuJoueur.Fatigue = fatigue < 0 ? 0 : fatigue;

                Joueurs_DAO.ModifierFormeEtFatigueDuJoueur(joueur.EtatCivil.IdJoueur, joueur.EtatDuJoueur.Forme, joueur.EtatDuJoueur.Fatigue);
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod(nameof(ModifierFormeEtFatigueJoueurApresRepos))); }
        }

        /// <summary>
        /// Sets one clamped form value on every player returned for the team: 120 becomes 100 and
        /// -5 becomes 0. The in-memory players are updated first, then storage is updated through a
        /// single team-wide Moral_DAO call.
        /// </summary>
        public static void ModifierFormeEquipeParValeur(Equipe equipe, float forme)
        {
            forme = forme < 0 ? 0 : forme > 100 ? 100 : forme;

            List<Joueur> joueurs = Joueurs_SVC.RechercherJoueursEquipe(equipe.IdEquipe);
            foreach (Joueur joueur in joueurs)
            {
                joueur.EtatDuJoueur.Forme = forme;
            }

            Moral_DAO.ModifierFormeEquipe(equipe, forme);
        }

        /// <summary>
        /// Fatigue counterpart of ModifierFormeEquipeParValeur, with the same 0 to 100 clamp and
        /// the same memory-then-storage order.
        /// </summary>
        public static void ModifierFatigueEquipeParValeur(Equipe equipe, float fatigue)
        {
            fatigue = fatigue < 0 ? 0 : fatigue > 100 ? 100 : fatigue;

            List<Joueur> joueurs = Joueurs_SVC.RechercherJoueursEquipe(equipe.IdEquipe);
            foreach (Joueur joueur in joueurs)
            {
                joueur.EtatDuJoueur.Fatigue = fatigue;
            }

            Moral_DAO.ModifierFatigueEquipe(equipe, fatigue);
        }

        #endregion

        /// <summary>
        /// Static tallies raised in ModifierFormeEtFatigueApresEntrainement: this one for each draw
        /// from the first table, nombreBlessuresMois for each draw from the other two. Nothing in
        /// this class resets them.
        /// </summary>
        public static int nombreBlessuresGravesMois = 0;
        public static int nombreBlessuresMois = 0;

        /// <summary>
        /// Instance method, unlike the rest of the class. It rounds the morale to a whole number
        /// with Math.Round's default ties-to-even and appends " %", so 72.5 shows as "72 %" and
        /// 73.5 as "74 %".
        /// </summary>
        public string GetMoralStr(int idj)
        {
            return (Math.Round(GetMoralJoueur(idj), 0).ToString()) + " %";
        }


        public static string RechercherLeMoralDuJoueurSousFormeDeTexte(int id_joueur)
        {
            // Looks the player up by id and delegates to the overload below.
            return RechercherLeMoralDuJoueurSousFormeDeTexte(Joueurs_SVC.RechercherJoueurParId(id_joueur));
        }

        /// <summary>
        /// Picks a localized text key by ten-point bands with strict comparisons. Above 90 gives
        /// MORAL_HUMAIN_90, exactly 90 falls to MORAL_HUMAIN_80, and 10 or below gives
        /// MORAL_HUMAIN_0. The suffix derived from the player's sex is appended to the key. The
        /// morale is read by looking the player up again by id, not from the passed object.
        /// </summary>
        public static string RechercherLeMoralDuJoueurSousFormeDeTexte(Joueur joueur)
        {
            string moral = string.Empty;
            string english = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);

            double resultat = GetMoralJoueur(joueur.EtatCivil.IdJoueur);

            if (resultat > 90)
            {
                moral = Localisation.GetStringFromResources("MORAL_HUMAIN_90" + english);
            }
            else if (resultat > 80)
            {
                moral = Localisation.GetStringFromResources("MORAL_HUMAIN_80" + english);
            }
            else if (resultat > 70)
            {
                moral = Localisation.GetStringFromResources("MORAL_HUMAIN_70" + english);
            }
            else if (resultat > 60)
            {
                moral = Localisation.GetStringFromResources("MORAL_HUMAIN_60" + english);
            }
            else if (resultat > 50)
            {
                moral = Localisation.GetStringFromResources("MORAL_HUMAIN_50" + english);
            }
            else if (resultat > 40)
            {
                moral = Localisation.GetStringFromResources("MORAL_HUMAIN_40" + english);
            }
            else if (resultat > 30)
            {
                moral = Localisation.GetStringFromResources("MORAL_HUMAIN_30" + english);
            }
            else if (resultat > 20)
            {
                moral = Localisation.GetStringFromResources("MORAL_HUMAIN_20" + english);
            }
            else if (resultat > 10)
            {
                moral = Localisation.GetStringFromResources("MORAL_HUMAIN_10" + english);
            }
            else moral = Localisation.GetStringFromResources("MORAL_HUMAIN_0" + english);

            return moral;
        }

        /// <summary>
        /// Renvoi une image 16x16 du moral du joueur
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <returns></returns>
        public static Texture2D RechercherLIMageDuMoralDuJoueur(int id_joueur)
        {
            // Looks the player up by id and delegates to the overload below.
            return RechercherLIMageDuMoralDuJoueur(Joueurs_SVC.RechercherJoueurParId(id_joueur));
        }

        /// <summary>
        /// Renvoi une image 16x16 du moral du joueur
        /// </summary>
        /// <param name="joueur"></param>
        /// <returns></returns>
        public static Texture2D RechercherLIMageDuMoralDuJoueur(Joueur joueur)
        {
            // Builds the path from the application folder and Moods/, then appends a file named
            // one band above the text key. Morale 85 gives 90.png alongside the MORAL_HUMAIN_80
            // text, above 90 gives 100.png, and 10 or below gives 10.png. Unlike the text method,
            // this one reads the morale from the passed player object.
            string chemin = System.IO.Path.Combine(Utils.RechercherLePathDeLApplication(), "images", "decor", "Moods/");
            double resultat = GetMoralJoueur(joueur);

            if (resultat > 90)
            {
                chemin = chemin + "100.png";
            }
            else if (resultat > 80)
            {
                chemin = chemin + "90.png";
            }
            else if (resultat > 70)
            {
                chemin = chemin + "80.png";
            }
            else if (resultat > 60)
            {
                chemin = chemin + "70.png";
            }
            else if (resultat > 50)
            {
                chemin = chemin + "60.png";
            }
            else if (resultat > 40)
            {
                chemin = chemin + "50.png";
            }
            else if (resultat > 30)
            {
                chemin = chemin + "40.png";
            }
            else if (resultat > 20)
            {
                chemin = chemin + "30.png";
            }
            else if (resultat > 10)
            {
                chemin = chemin + "20.png";
            }
            else chemin = chemin + "10.png";

            return ImageExtensions.LoadImage(chemin);
        }
    }
}
