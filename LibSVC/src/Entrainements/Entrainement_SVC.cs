/*
 * Runs the daily and monthly player development: attribute gains from training and from matches,
 * age decline, secondary-position growth, and logging of attribute changes. The daily entry point
 * walks every club and national team. Computer-run teams only get fatigue, form and cohesion
 * changes there, while the user's own club and national team go through their stored plan. The
 * monthly entry point gives computer-run teams their attribute gains in bulk. Every attribute gain
 * goes through EvolutionAttributJoueur, which asks VerifierPossibiliteEvolutionAttribut whether
 * the per-band caps allow it, and both entry points load the shared static presets before the
 * per-player methods read them.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using LibBDD;
using LibCONSTANTES.Entraînements;
using LibCONSTANTES.Joueurs;
using LibDAO.Entrainements;
using LibDAO.Joueurs;
using LibMEMOIRE.Options;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Entrainements;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibMETIER.Equipes.Staffs;
using LibMETIER.Joueurs;
using LibMETIER.Scouting;
using LibMETIER.Statistiques;
using LibSVC.Calendriers;
using LibSVC.Equipes;
using LibSVC.Equipes.Staffs;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;

namespace LibSVC.Entrainements
{
    /// <summary>
    /// Every member is static, so the counter and the three presets below are shared by all callers
    /// and by every run of both entry points.
    /// </summary>
    public class Entrainement_SVC
    {
        private const string nomClasse = "Entrainement_SVC";
        /// <summary>
        /// Count of processed players. It is reset only at the start of the daily pass and
        /// incremented by the three attribute-gain methods, and it is read only for the debug
        /// timing line. The monthly line therefore shows whatever has accumulated since the last
        /// daily reset.
        /// </summary>
        private static int nombreJoueursEntraines = 0;
        /// <summary>
        /// Balanced presets loaded by name at the start of each entry point. The per-player methods
        /// build a new InformationEntrainement from the interior or exterior preset for each
        /// player, chosen by primary aptitude: 1 to 3 take the exterior one, 4 and 5 the interior
        /// one.
        /// </summary>
        private static LibMETIER.Entrainements.InformationEntrainement informationsEntrainementGeneral;
        private static LibMETIER.Entrainements.InformationEntrainement informationsEntrainementGeneralInterieurs;
        private static LibMETIER.Entrainements.InformationEntrainement informationsEntrainementGeneralExterieurs;

        /// <summary>
        /// Rechercher le niveau maximal estimé du joueur en fonction de son potentiel.
        ///  Le nombre de note maximale autorisé par palier ne peut pas être dépassé
        /// </summary>
        public static double RechercherLeNiveauMaxEstimeDuJoueur(Joueur joueur, RapportScouting rapportSurLeJoueur = null)
        {
            // The ceiling source is the scouting report's potential when a report is given,
            // otherwise the player's own potential. A negative report potential falls back to the
            // player's value two lines below.
            double valeurMaxNote =
                rapportSurLeJoueur != null ? rapportSurLeJoueur.Potentiel : joueur.Attributs.PotentielDouble;
            double niveau = joueur.EtatCivil.Moyenne;
            if (valeurMaxNote < 0)
                valeurMaxNote = joueur.Attributs.PotentielDouble;
            // Maps potential to a row of ENTRAINEMENT_LIMITATIONS by integer division after
            // Math.Round, which rounds halves to even: 12.4 → 12 → row 2, 14.6 → 15 → row 3, 12.5
            // → 12 → row 2. VerifierPossibiliteEvolutionAttribut picks its row the same way, from
            // PotentielMatch / 5.
            var tranche = Convert.ToInt32(Math.Round(valeurMaxNote)) / 5;
            List<double> notesPossibles = new List<double>();
            // Walks bands 4 down to 1. For each slot the table allows in a band, it adds one note
            // valued at that band's upper bound (20, 18, 16, 13). These are the same upper bounds
            // VerifierPossibiliteEvolutionAttribut uses for its bands, so the estimate assumes
            // every allowed slot is filled to its top.
            for (int i = 4; i >= 1; i--)
            {
                int coefficiantPositif = 0;
                switch (i)
                {
                    case 0:
                        coefficiantPositif = 8;
                        break;
                    case 1:
                        coefficiantPositif = 13;
                        break;
                    case 2:
                        coefficiantPositif = 16;
                        break;
                    case 3:
                        coefficiantPositif = 18;
                        break;
                    case 4:
                        coefficiantPositif = 20;
                        break;
                }

                // A cell holding int.MaxValue contributes no notes here; any other value adds that
                // many copies of the band value.
                if (Entrainement_CONSTANTES.ENTRAINEMENT_LIMITATIONS[tranche, i] != int.MaxValue)
                {
                    for (int compteur = Entrainement_CONSTANTES.ENTRAINEMENT_LIMITATIONS[tranche, i];
                        compteur > 0;
                        compteur--)
                        notesPossibles.Add(coefficiantPositif);
                }
            }

            // The remaining attributes get a flat filler note that rises with the row: row 0 → 7
            // up to row 4 → 11. Any row outside 0–4 keeps the default 8.
            var nombreAttributs = Joueurs_CONSTANTES.ListeDesAttributsAEntrainer.Count;
            int coefficiant = 8;
            switch (tranche)
            {
                case 0:
                    coefficiant = 7;
                    break;
                case 1:
                    coefficiant = 8;
                    break;
                case 2:
                    coefficiant = 9;
                    break;
                case 3:
                    coefficiant = 10;
                    break;
                case 4:
                    coefficiant = 11;
                    break;
            }

            // Pads only up to the number of trainable attributes. If the band slots alone already
            // reach or exceed that count, no filler is added and the average runs over every slot.
            for (int i = 0; i < nombreAttributs && notesPossibles.Count < nombreAttributs; i++)
            {
                notesPossibles.Add(coefficiant);
            }

            // Worked example with 10 trainable attributes and row 2 (filler 9), assuming the row
            // allows one note in band 3 and two in band 2. The notes 18, 16, 16 plus seven 9s give
            // (50 + 63) / 10 = 11.3. The divisor guard only matters for an empty list.
            niveau = notesPossibles.Sum(u => u) / (notesPossibles.Count > 0 ? notesPossibles.Count : 1);

            // Keeps the estimate just above the known level. Below the report's level it becomes
            // that level + 0.5. Otherwise, including when no report is given, an estimate below
            // the current average becomes average + 0.5. With a report and an estimate at or above
            // its level, the average check still runs.
            if (rapportSurLeJoueur != null && niveau < rapportSurLeJoueur.NiveauJoueur)
                niveau = rapportSurLeJoueur.NiveauJoueur + 0.5;
            else if (niveau < joueur.EtatCivil.Moyenne)
                niveau = joueur.EtatCivil.Moyenne + 0.5;

            return niveau;
        }

        /// <summary>
        /// Daily pass over every club and national team inside one SQLite transaction. Computer-run
        /// teams with no match today only get form, fatigue and cohesion changes from a default
        /// Entrainement, or rest when on holiday; their attribute gains come from the monthly pass.
        /// The user's club and national team are taken out of the lists and handled last through
        /// their stored plan, which is the only path here that raises attributes.
        /// </summary>
        public static void EffectuerTousLesEntrainementsDesEquipesJouables()
        {
            // The transaction is opened before the try and committed after the catch. The commit
            // therefore runs even when a step throws, because the catch only logs.
            SQLiteTransaction transaction = Connexion_Bdd.CommencerTransaction();
            Stopwatch stopwatch = new Stopwatch();
            // This is the only reset of the shared counter; the monthly pass leaves it as it is.
            nombreJoueursEntraines = 0;

            int nombreEquipes = 0;

            try
            {
                stopwatch.Start();

                // The stat methods reached through GestionEntrainementEquipePerso build their
                // coefficients from these static presets, so the presets must be loaded before any
                // team is processed.
                informationsEntrainementGeneral =
                    Entrainements_DAO.RechercherInformationsEntrainementParNom("ENTRAINEMENT_TYPE_EQUILIBRE");
                informationsEntrainementGeneralInterieurs =
                    Entrainements_DAO.RechercherInformationsEntrainementParNom(
                        "ENTRAINEMENT_TYPE_EQUILIBRE_INTERIEURS");
                informationsEntrainementGeneralExterieurs =
                    Entrainements_DAO.RechercherInformationsEntrainementParNom(
                        "ENTRAINEMENT_TYPE_EQUILIBRE_EXTERIEURS");
                // The count is taken before the user's club is removed from the list.
                List<EquipeClub> _equipes = EquipesClubs_SVC.RechercherToutesLesEquipes(100, true, true);
                nombreEquipes += _equipes.Count();

                EquipeClub equipePerso = null;

                // Yesterday's and tomorrow's fixtures are only used to adjust the user's sessions
                // around a match. Today's fixtures decide, for every team, whether it trains at
                // all.
                List<CalendrierMatch> _calendrierVeille =
                    Calendrier_SVC.RechercherMatchParDate(Partie_Memoire.DateActuelle.AddDays(-1));
                List<CalendrierMatch> _calendrierMatchDuJour = Calendrier_SVC.RechercherMatchParDate(Partie_Memoire.DateActuelle);
                List<CalendrierMatch> _calendrierDemain = Calendrier_SVC.RechercherMatchParDate(Partie_Memoire.DateActuelle.AddDays(1));
                // An id of 0 means no club is controlled. Otherwise the club is taken out of the
                // loop so it does not get the default session as well as its own plan.
                if (Partie_Memoire.Equipe_id != 0)
                {
                    equipePerso = _equipes.Where(u => u.IdEquipe == Partie_Memoire.Equipe_id).FirstOrDefault();
                    _equipes.RemoveAll(u => u.IdEquipe == Partie_Memoire.Equipe_id);
                }

                int NombreDeLequipe = _equipes.Count;
                for (int i = 0; i < NombreDeLequipe; i += 1)
                {
                    // A team playing today, home or away, gets no training step; FirstOrDefault
                    // keeps only its first fixture of the day.
                    CalendrierMatch _calendrier =
                        _calendrierMatchDuJour.Where(u => u.EquipeHome == _equipes[i].IdEquipe
                                                          || u.EquipeAway == _equipes[i].IdEquipe).FirstOrDefault();
                    // The team returned by RechercherEquipeEspoirAssociee rests with value 6 every
                    // day, whether or not the senior team plays or trains.
                    EquipeClub _equipeAssociee = EquipesClubs_SVC.RechercherEquipeEspoirAssociee(_equipes[i].IdEquipe);

                    if (_equipeAssociee != null)
                    {
                        EtatJoueurs_SVC.ModifierFatigueApresRepos(_equipeAssociee, 6);
                    }

                    if (_calendrier == null)
                    {
                        // A team on holiday rests with value 6 instead of training.
                        if (!_equipes[i].EstEnVacances)
                        {
                            LibMETIER.Entrainements.Entrainement _entrainement =
                                new LibMETIER.Entrainements.Entrainement(_equipes[i].IdEquipe);
                            // Only form, fatigue and cohesion change here. No attribute moves for
                            // a computer-run club on a day without a match.
                            EtatJoueurs_SVC.ModifierFormeEtFatigueApresEntrainement(_equipes[i], _entrainement);
                            Cohesion_SVC.ModificationCohesionEquipeParUnEntrainement(_equipes[i], _entrainement, 1);
                        }
                        else
                        {
                            EtatJoueurs_SVC.ModifierFormeEtFatigueApresRepos(_equipes[i], 6);
                        }
                    }
                }

                if (equipePerso != null)
                {
                    // The user's club was removed after the first count, so it is counted again
                    // here.
                    nombreEquipes++;
                    CalendrierMatch _calendrier =
                        _calendrierMatchDuJour.Where(u => u.EquipeHome == equipePerso.IdEquipe
                                                          || u.EquipeAway == equipePerso.IdEquipe).FirstOrDefault();
                    EquipeClub _equipeAssociee = EquipesClubs_SVC.RechercherEquipeEspoirAssociee(equipePerso.IdEquipe);

                    if (_equipeAssociee != null)
                    {
                        EtatJoueurs_SVC.ModifierFatigueApresRepos(_equipeAssociee, 6);
                    }

                    if (_calendrier == null)
                    {
                        // Loads today's stored plan for the club, with the player attached to each
                        // individual plan.
                        LibMETIER.Entrainements.Entrainement _entrainement = RechercherEntrainementEquipe(equipePerso.IdEquipe);
                        // Holiday only stops the user's session when the plan does not ask to
                        // train through holidays; otherwise the full session runs.
                        if (equipePerso.EstEnVacances && !_entrainement.EntrainementVacances)
                        {
                            EtatJoueurs_SVC.ModifierFormeEtFatigueApresRepos(equipePerso, 6);
                        }
                        else
                        {
                            // Passes the fixture lists so the session can be changed when the club
                            // played yesterday or plays tomorrow.
                            GestionEntrainementEquipePerso(equipePerso, 
                            _calendrierVeille, _calendrierDemain, _entrainement);
                        }
                    }
                }

                // National teams follow the same split as clubs. Unlike clubs, they have no
                // associated team that rests.
                List<EquipeNationale> _equipesNationales = EquipesNationales_SVC.RechercherToutesLesEquipesNationales(100, true);
                nombreEquipes += _equipesNationales.Count();
                EquipeNationale equipeNationalePerso = null;
                if (Partie_Memoire.EquipeNationaleId != 0)
                {
                    equipeNationalePerso =
                    _equipesNationales.Where(u => u.IdEquipe == Partie_Memoire.EquipeNationaleId).FirstOrDefault();
                    _equipesNationales.RemoveAll(u => u.IdEquipe == Partie_Memoire.EquipeNationaleId);
                }

                // Same default treatment as computer-run clubs: train with a default Entrainement,
                // rest on holiday, and skip entirely on a match day.
                for (int i = 0; i < _equipesNationales.Count; i += 1)
                {
                    LibMETIER.Calendrier.CalendrierMatch _calendrier =
                        _calendrierMatchDuJour.Where(u => u.EquipeHome == _equipesNationales[i].IdEquipe
                                                          || u.EquipeAway == _equipesNationales[i].IdEquipe).FirstOrDefault();

                    if (_calendrier == null)
                    {
                        if (!_equipesNationales[i].EstEnVacances)
                        {
                            LibMETIER.Entrainements.Entrainement _entrainement =
                                new LibMETIER.Entrainements.Entrainement(_equipesNationales[i].IdEquipe);
                            EtatJoueurs_SVC.ModifierFormeEtFatigueApresEntrainement(_equipesNationales[i],
                                _entrainement);
                            Cohesion_SVC.ModificationCohesionEquipeParUnEntrainement(_equipesNationales[i], _entrainement, 1);
                        }
                        else
                        {
                            EtatJoueurs_SVC.ModifierFormeEtFatigueApresRepos(_equipesNationales[i], 6);
                        }
                    }
                }

                // The user's national team goes through the same stored-plan path as the user's
                // club.
                if (equipeNationalePerso != null)
                {
                    nombreEquipes++;
                    LibMETIER.Calendrier.CalendrierMatch _calendrier =
                        _calendrierMatchDuJour.Where(u => u.EquipeHome == equipeNationalePerso.IdEquipe
                                                          || u.EquipeAway == equipeNationalePerso.IdEquipe).FirstOrDefault();

                    if (_calendrier == null)
                    {
                        LibMETIER.Entrainements.Entrainement _entrainement = RechercherEntrainementEquipe(equipeNationalePerso.IdEquipe);
                        if (equipeNationalePerso.EstEnVacances && !_entrainement.EntrainementVacances)
                        {
                            EtatJoueurs_SVC.ModifierFormeEtFatigueApresRepos(equipeNationalePerso, 6);
                        }
                        else
                        {
                            GestionEntrainementEquipePerso(equipeNationalePerso, 
                            _calendrierVeille, _calendrierDemain, _entrainement);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc,
                    "Entrainement_SVC > " + MethodInfoHelper.GetCurrentMethod("EffectuerTousLesEntrainementsDesEquipesJouables"));
            }

            Connexion_Bdd.CommiterTransaction(transaction);
            stopwatch.Stop();
            // The timing line is skipped on the first day of each month.
            if (Options_Memoire.DEBUG_ENTRAINEMENT)
                if (Partie_Memoire.DateActuelle.Day != 1)
                    Debug.WriteLine("Temps entrainement : " + stopwatch.ElapsedMilliseconds + ", nombre joueurs entraînés : " + nombreJoueursEntraines+", nombre equipes entraînées : "+nombreEquipes);
        }

        /// <summary>
        /// Augmenter les statistiques des équipes ou on ne joue pas
        /// </summary>
        public static void EffectuerEntrainementMensuelEquipes()
        {
            // Monthly bulk gain for every team except the user's club and national team. Teams in
            // playable competitions get 90 hours and all others get 60. Unlike the daily pass,
            // this runs without a transaction or a calendar check, and it does not reset the
            // shared player counter.
            try
            {
                Stopwatch stopwatch = new Stopwatch();
                int nombreEquipesEntrainees = 0;
                // The third argument is false here, where the daily fetch passes true. The user's
                // teams are removed because they train daily from their own plan.
                List<EquipeClub> _equipes = EquipesClubs_SVC.RechercherToutesLesEquipes(100, true, false);
                List<EquipeNationale> _equipesNationales = EquipesNationales_SVC.RechercherToutesLesEquipesNationales(100, true);
                if (Partie_Memoire.Equipe_id != 0)
                {
                    _equipes.RemoveAll(u => u.IdEquipe == Partie_Memoire.Equipe_id);
                }

                if (Partie_Memoire.EquipeNationaleId != 0)
                {
                    _equipesNationales.RemoveAll(u => u.IdEquipe == Partie_Memoire.EquipeNationaleId);
                }

                // The count is taken after removal, so it excludes the user's teams.
                nombreEquipesEntrainees = _equipes.Count();
                nombreEquipesEntrainees += _equipesNationales.Count();

                stopwatch.Start();

                // Reloaded because the per-player methods below build each player's coefficients
                // from these static fields.
                informationsEntrainementGeneral =
                    Entrainements_DAO.RechercherInformationsEntrainementParNom("ENTRAINEMENT_TYPE_EQUILIBRE");
                informationsEntrainementGeneralInterieurs =
                    Entrainements_DAO.RechercherInformationsEntrainementParNom(
                        "ENTRAINEMENT_TYPE_EQUILIBRE_INTERIEURS");
                informationsEntrainementGeneralExterieurs =
                    Entrainements_DAO.RechercherInformationsEntrainementParNom(
                        "ENTRAINEMENT_TYPE_EQUILIBRE_EXTERIEURS");
                foreach (EquipeClub equipe in _equipes)
                {
                    // Playable teams get 90 hours at intensity 2 with no cohesion change.
                    // Non-playable teams get 60 hours plus a cohesion step with value 30.
                    if (Equipes_SVC.EstCeQuUneEquipeEstJouable(equipe))
                    {
                        AugmenterStatistiquesAutresEquipesJouables(equipe, 90);
                    }
                    else
                    {
                        AugmenterStatistiquesEquipesNonJouables(equipe, 60);
                    }
                }

                foreach (EquipeNationale equipe in _equipesNationales)
                {
                    if (Equipes_SVC.EstCeQuUneEquipeEstJouable(equipe))
                    {
                        AugmenterStatistiquesAutresEquipesJouables(equipe, 90);
                    }
                    else
                    {
                        AugmenterStatistiquesEquipesNonJouables(equipe, 60);
                    }
                }


                stopwatch.Stop();
                if (Options_Memoire.DEBUG_ENTRAINEMENT)
                {
                    Debug.WriteLine("Temps entrainement : " + stopwatch.ElapsedMilliseconds +
                                    ", nombre joueurs entraînés : " + nombreJoueursEntraines +
                                    ", nombre equipes entraînées : " + nombreEquipesEntrainees);
                    // The injury counters kept on EtatJoueurs_SVC are printed and reset only when
                    // debugging is on. Without the flag they keep accumulating across months.
                    Debug.WriteLine("Nombre blessures du mois : " + EtatJoueurs_SVC.nombreBlessuresMois +
                                    ", nombre blessures graves du mois : " +
                                    EtatJoueurs_SVC.nombreBlessuresGravesMois);
                    EtatJoueurs_SVC.nombreBlessuresMois = 0;
                    EtatJoueurs_SVC.nombreBlessuresGravesMois = 0;
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc,
                    "Entrainement_SVC > " + MethodInfoHelper.GetCurrentMethod("EffectuerEntrainementMensuelEquipes"));
            }
        }

        /// <summary>
        /// Gérer les cas spéciaux concernant le match la veille ou le lendemain
        /// </summary>
        /// <param name="equipe">L'équipe perso pour lequel gérer les cas spéciaux</param>
        /// <param name="matchsVeille">La liste des matchs de la veille</param>
        /// <param name="matchsLendemain">La liste des matchs du lendemain</param>
        /// <param name="entrainement">L'entraînement de l'équipe</param>
        private static void GestionEntrainementEquipePerso(LibMETIER.Equipes.Equipe equipe,
            List<CalendrierMatch> matchsVeille, List<CalendrierMatch> matchsLendemain,
            LibMETIER.Entrainements.Entrainement entrainement)
        {
            try
            {
                // Each list holds a single date's fixtures, as loaded by the daily pass, so a
                // non-null result means a match on that day.
                CalendrierMatch matchVeille = matchsVeille.Where(u =>
                    u.EquipeAway == equipe.IdEquipe || u.EquipeHome == equipe.IdEquipe).FirstOrDefault();
                CalendrierMatch matchLendemain = matchsLendemain.Where(u =>
                    u.EquipeAway == equipe.IdEquipe || u.EquipeHome == equipe.IdEquipe).FirstOrDefault();
                // A special session applies only when the matching hour count is non-zero. If both
                // a match yesterday and one tomorrow qualify, yesterday's count wins, because the
                // inner test repeats the first half of this condition.
                if ((matchVeille != null && entrainement.NombreHeuresLendemainMatch != 0)
                    || (matchLendemain != null && entrainement.NombreHeuresVeilleMatch != 0))
                {
                    int nombreheure = 0;
                    if (matchVeille != null && entrainement.NombreHeuresLendemainMatch != 0)
                    {
                        nombreheure = entrainement.NombreHeuresLendemainMatch;
                        // Overwrites the plan's total hours on the passed object, so the rest of
                        // this run sees the shortened session.
                        entrainement.NombreHeureTotal = entrainement.NombreHeuresLendemainMatch;
                    }
                    else
                    {
                        nombreheure = entrainement.NombreHeuresVeilleMatch;
                        entrainement.NombreHeureTotal = entrainement.NombreHeuresVeilleMatch;
                    }

                    // Splits the special hours alternately, starting with team work: 5 hours give
                    // 3 team and 2 individual, 4 give 2 and 2, and 1 gives 1 and 0. Both counters
                    // are zeroed first so the plan's usual split does not add to them.
                    entrainement.NombreHeureEquipe = 0;
                    entrainement.NombreHeureIndividuel = 0;
                    for (int i = 0; i < nombreheure; i++)
                    {
                        if (i % 2 == 0)
                        {
                            entrainement.NombreHeureEquipe++;
                        }
                        else
                        {
                            entrainement.NombreHeureIndividuel++;
                        }
                    }

                    // The same hour count is passed as the rest amount for form and fatigue,
                    // before any training effect is applied.
                    EtatJoueurs_SVC.ModifierFormeEtFatigueApresRepos(equipe, nombreheure);
                }

                // Attribute gains are computed from the current fatigue and form, which
                // EvolutionAttributJoueur reads. Only afterwards does
                // ModifierFormeEtFatigueApresEntrainement change them, so moving that call earlier
                // would change every gain.
                AugmenterStatistiquesEquipeUtilisateurApresEntrainement(equipe, entrainement);
                Cohesion_SVC.ModificationCohesionEquipeParUnEntrainement(equipe, entrainement, 1);
                EtatJoueurs_SVC.ModifierFormeEtFatigueApresEntrainement(equipe, entrainement);
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc,
                    "Entrainement_SVC > " + MethodInfoHelper.GetCurrentMethod("GestionEntrainementEquipePerso"));
            }
        }

        /// <summary>
        /// Retourner l'indice de l'entraînement individuel concernant le joueur souhaité
        /// Retourne -1 si le joueur n'a pas d'entraînement spécifique
        /// </summary>
        /// <param name="idJoueur">L'identifiant du joueur</param>
        /// <param name="entrainement">L'entraînement de son équipe</param>
        /// <returns></returns>
        public static int ChercherEntrainementIndividuelJoueurParID(int idJoueur, LibMETIER.Entrainements.Entrainement entrainement)
        {
            // Linear scan that returns the first matching index, or -1. It dereferences each
            // entry's Joueur, so the list must be filled as RechercherEntrainementEquipe does. A
            // player with two entries only gets the first.
            for (int i = 0; i < entrainement.EntrainementsIndividuels.Count; i++)
            {
                if (entrainement.EntrainementsIndividuels[i].Joueur.EtatCivil.IdJoueur == idJoueur)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Augmenter les statistiques d'un joueur après un match
        /// </summary>
        /// <param name="statistiques">Les statistiques du joueur sortant du match</param>
        /// <param name="niveauCompetition">Les informations du niveau de la compétition où le match s'est déroulé</param>
        public static void AugmenterStatistiquesJoueurApresMatch(StatistiquesJoueur statistiques,
            CompetitionNiveauMoyen niveauCompetition)
        {
            try
            {
                // Gains apply to the player fetched by id, not to an object held by the caller.
                Joueur joueur = Joueurs_SVC.RechercherJoueurParId(statistiques.IdJoueur);
                float matchFactor = 0;

                // Si moins de 3 minutes jouées, pas de stat gagnées !
                if (statistiques.TempsDeJeu > 180000)
                {
                    List<AttributePlayer> notes = null;
                    // The attribute snapshot is only taken for players of the user's club, so only
                    // their changes reach the progression log. An IdEquipe of 0 or less is
                    // excluded even when Equipe_id is 0.
                    if (joueur.EtatCivil.IdEquipe > 0 && joueur.EtatCivil.IdEquipe == Partie_Memoire.Equipe_id)
                        notes = joueur.Attributs.GetToutesLesNotesDuJoueur();

                    // TempsDeJeu is in milliseconds, as the check above shows. Dividing by 900000
                    // gives 1.0 per 15 minutes, so 30 minutes played gives 2.0.
                    matchFactor = statistiques.TempsDeJeu / 900000f;
                    // Scales the factor by comparing the player's average with the competition's
                    // bounds, from the top down. A player well above the level gains least (×0.6)
                    // and one below Min_Mauvais most (×1.6). Example: 30 minutes and an average
                    // between Max_mauvais and Max_remplacant give 2.0 × 1.2 = 2.4. The cascade
                    // relies on Max_bon ≥ Max_remplacant ≥ Max_mauvais ≥ Min_Mauvais, and without
                    // level data the factor stays unscaled.
                    if (niveauCompetition != null)
                    {
                        if (joueur.EtatCivil.Moyenne >= niveauCompetition.Max_bon)
                            matchFactor *= 0.6f;
                        else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Max_remplacant)
                            matchFactor *= 0.9f;
                        else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Max_mauvais)
                            matchFactor *= 1.2f;
                        else if (joueur.EtatCivil.Moyenne >= niveauCompetition.Min_Mauvais)
                            matchFactor *= 1.3f;
                        else
                            matchFactor *= 1.6f;
                    }

                    List<byte> idNotesAugmentees = new List<byte>();
                    // Players under 32 train a fixed base set, plus attributes tied to positions
                    // where their aptitude is 80 or more, plus attributes tied to what they did in
                    // the match. From 32, only the two fixed attributes in the else branch can
                    // move.
                    if (joueur.EtatCivil.Age < 32)
                    {
                        idNotesAugmentees = new List<byte>()
                        {
                            0, 9, 10, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 27, 28, 29
                        };
                        if (joueur.Aptitudes.Aptitude_interieur >= 80 || joueur.Aptitudes.Aptitude_pivot >= 80)
                            idNotesAugmentees.Add(1);

                        if (joueur.Aptitudes.Aptitude_meneur >= 80
                            || joueur.Aptitudes.Aptitude_arriere >= 80
                            || joueur.Aptitudes.Aptitude_ailier >= 80)
                            idNotesAugmentees.Add(2);

                        // Each box-score count above zero unlocks the attribute ids listed with
                        // it. A player with no steals, rebounds, shots, free throws or blocks
                        // keeps only the base set and any position-based ids.
                        if (statistiques.Interceptions > 0)
                            idNotesAugmentees.Add(3);

                        if (statistiques.Rebonds > 0)
                        {
                            idNotesAugmentees.Add(4);
                            idNotesAugmentees.Add(5);
                        }

                        if (statistiques.TroisPtsTente > 0)
                            idNotesAugmentees.Add(6);

                        if (statistiques.TirsTentes > 0)
                        {
                            idNotesAugmentees.Add(7);
                            idNotesAugmentees.Add(11);
                            idNotesAugmentees.Add(12);
                        }

                        if (statistiques.LfTentes > 0)
                            idNotesAugmentees.Add(8);

                        if (statistiques.Contres > 0)
                            idNotesAugmentees.Add(13);
                    }
                    else
                    {
                        idNotesAugmentees = new List<byte>()
                        {
                            23, 24
                        };
                    }

                    double moyenneAvant;
                    // Each attribute evolves as 3 hours at intensity 4, with coefficient
                    // matchFactor and a staff coefficient of 1, flagged as after a game for the
                    // debug analysis. The caps and age rules in EvolutionAttributJoueur still
                    // apply to every id.
                    for (int i = 0; i < idNotesAugmentees.Count; i++)
                    {
                        EvolutionAttributJoueur(joueur,
                            statistiques.IdEquipe, 3, matchFactor, idNotesAugmentees[i], 4, 1, true);
                    }

                    // The average is read after the gains but before it is recomputed, so it still
                    // holds the pre-match value the progression log compares against.
                    moyenneAvant = joueur.EtatCivil.Moyenne;
                    Joueurs_SVC.CalculerMoyenneDuJoueur(joueur);
                    if (notes != null)
                        SauvegarderLEvolutionDeLaProgressionDuJOueur(joueur, notes, moyenneAvant);
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc,
                    "Entrainement_SVC > " + MethodInfoHelper.GetCurrentMethod("AugmenterStatistiquesJoueurApresMatch"));
            }
        }

        /// <summary>
        /// Augmenter les statistiques de l'équipe après l'entrainement
        /// </summary>
        /// <param name="equipe">l'équipe concernée</param>
        /// <param name="entrainement">Les informations de son entrainement</param>
        public static void AugmenterStatistiquesEquipeUtilisateurApresEntrainement(LibMETIER.Equipes.Equipe equipe,
            LibMETIER.Entrainements.Entrainement entrainement)
        {
            try
            {
                double nouvelleAptitude = 0;
                double diff = 0;
                Staff _staff = equipe.StaffObjet;
                float coefficientEfficacite = 1;
                // Zero total hours means a full rest day: the team rests with value 6 and no
                // attribute changes. Otherwise the staff efficiency, when a staff exists, scales
                // every gain below.
                if (entrainement.NombreHeureTotal != 0)
                {
                    if (_staff != null)
                    {
                        coefficientEfficacite = Staff_SVC.EvaluerNiveauEfficaciteStaff(1, _staff);
                    }

                    foreach (int id in equipe.ListeJoueurs)
                    {
                        LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(id);
                        // Unavailable players are skipped entirely: they get no gain, no
                        // regression and no save, and they are not counted.
                        if (Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(joueur, equipe, true))
                        {
                            nombreJoueursEntraines++;
                            int indiceInformationEntrainement =
                                ChercherEntrainementIndividuelJoueurParID(id, entrainement);
                            EntrainementIndividuel entrainementIndividuel = null;
                            ProfilJoueur profilJoueur = null;
                            // Snapshot taken before any change; it is compared with the final
                            // values at the end to log progression.
                            List<AttributePlayer> notesDuJoueur = joueur.Attributs.GetToutesLesNotesDuJoueur();
                            if (indiceInformationEntrainement != -1)
                            {
                                entrainementIndividuel = entrainement.EntrainementsIndividuels[indiceInformationEntrainement];
                                // A profile is only loaded for a non-resting plan whose profile id
                                // is not -1. A plan without a profile falls back to its single
                                // specific attribute type below.
                                if (!entrainementIndividuel.EstEnRepos
                                    && entrainementIndividuel.IDProfil != -1)
                                {
                                    profilJoueur =
                                        EntrainementsIndividuels_DAO.RechercherInformationsProfil(
                                            entrainementIndividuel);
                                }
                            }

                            // A resting player rests with value 6 and skips group work, secondary
                            // position, age regression and saving.
                            if (entrainementIndividuel != null && entrainementIndividuel.EstEnRepos)
                            {
                                EtatJoueurs_SVC.ModifierFormeEtFatigueJoueurApresRepos(joueur,
                                    6);
                            }
                            else
                            {
                                if (entrainementIndividuel != null)
                                {
                                    if (profilJoueur == null)
                                    {
                                        // A TypeEntrainementSpecifique of 50 skips this step. Any
                                        // other value is used directly as the attribute type,
                                        // trained with the individual hours, coefficient 3 and the
                                        // plan's own intensity.
                                        if (entrainementIndividuel.TypeEntrainementSpecifique != 50)
                                        {
                                            EvolutionAttributJoueur(joueur, entrainement.IDEquipe,
                                                entrainement.NombreHeureIndividuel,
                                                3,
                                                entrainementIndividuel.TypeEntrainementSpecifique,
                                                entrainementIndividuel.Intensite, coefficientEfficacite);
                                        }
                                    }
                                    else
                                    {
                                        // With a profile, every trainable attribute is tried with
                                        // its profile weight. Attributes absent from the profile
                                        // get weight 0, which EvolutionAttributJoueur treats as no
                                        // change.
                                        for (int indiceNote = 0;
                                            indiceNote < Joueurs_CONSTANTES.ListeDesAttributsAEntrainer.Count;
                                            indiceNote++)
                                        {
                                            byte typeAttributActuel =
                                                Joueurs_CONSTANTES.ListeDesAttributsAEntrainer[indiceNote];
                                            float coefficientProfil =
                                                GetCoefficientAttributPourUnProfil(joueur, profilJoueur,
                                                    typeAttributActuel);
                                            EvolutionAttributJoueur(joueur, entrainement.IDEquipe,
                                                entrainement.NombreHeureIndividuel,
                                                coefficientProfil,
                                                typeAttributActuel,
                                                entrainementIndividuel.Intensite, coefficientEfficacite);
                                        }
                                    }
                                }

                                // Group session: the coefficients come from a new object built
                                // from the interior or exterior preset, then are reweighted by age
                                // and strong attributes before use.
                                InformationEntrainement informationsEntrainement = null;

                                switch (joueur.Aptitudes.AptitudePrincipale)
                                {
                                    case 1:
                                    case 2:
                                    case 3:
                                        informationsEntrainement =
                                            new InformationEntrainement(informationsEntrainementGeneralExterieurs);
                                        break;
                                    case 4:
                                    case 5:
                                        informationsEntrainement =
                                            new InformationEntrainement(informationsEntrainementGeneralInterieurs);
                                        break;
                                }

                                ReevaluerCoefficientsAttributsSelonAgeEtSpecialite(joueur, informationsEntrainement);
                                for (int indexAttribut = 0;
                                    indexAttribut < Joueurs_CONSTANTES.ListeDesAttributsAEntrainer.Count;
                                    indexAttribut++)
                                {
                                    byte typeAttribut = Joueurs_CONSTANTES.ListeDesAttributsAEntrainer[indexAttribut];
                                    // Only non-zero coefficients evolve. The hours are the team
                                    // hours, plus the individual hours for a player without an
                                    // individual plan. With 3 team and 2 individual hours, such a
                                    // player trains 5 group hours, while a player with a plan
                                    // trains 3 here and 2 above. The team's intensity is used, not
                                    // the plan's.
                                    if (informationsEntrainement.GetCoefficientAttribut(typeAttribut) != 0)
                                        EvolutionAttributJoueur(joueur, entrainement.IDEquipe,
                                            entrainement.NombreHeureEquipe
                                            + (entrainementIndividuel == null
                                                ? entrainement.NombreHeureIndividuel
                                                : 0),
                                            informationsEntrainement.GetCoefficientAttribut(typeAttribut),
                                            typeAttribut,
                                            entrainement.Intensite, coefficientEfficacite);
                                }

                                // Faire évoluer le poste secondaire
                                if (entrainementIndividuel != null
                                    && entrainementIndividuel.PosteSecondaireTravaille != 0)
                                {
                                    // Secondary position growth. The divisor grows with the
                                    // aptitude being worked, with Attribut_potentiel's factor and
                                    // with fatigue, and shrinks as form rises.
                                    float additionEffortMental;

                                    float _aptitudePosteSecondaire =
                                        joueur.Aptitudes.GetAptitude(
                                            (int)entrainement.EntrainementsIndividuels[indiceInformationEntrainement]
                                                .PosteSecondaireTravaille);
                                    // From 50 up, the aptitude adds a quarter of itself to the
                                    // first factor; below 50 it adds a twelfth. For example, 60
                                    // adds 15 and 40 adds about 3.3.
                                    if (_aptitudePosteSecondaire >= 50)
                                        additionEffortMental = _aptitudePosteSecondaire / 4;
                                    else
                                        additionEffortMental = _aptitudePosteSecondaire / 12;

                                    // Example: aptitude 60, Attribut_potentiel 10, fatigue 0 and
                                    // forme 100 give (1 + 15) × (−1.2 + 2.5) × 1 × (−0.2 + 1.2) =
                                    // 16 × 1.3 × 1 × 1.0 = 20.8.
                                    diff = (1f + additionEffortMental)
                                           * (-0.12f * joueur.Attributs.Attribut_potentiel + 2.5)
                                           * (0.005f * joueur.EtatDuJoueur.Fatigue + 1f)
                                           * (-0.002 * joueur.EtatDuJoueur.Forme + 1.2);

                                    // By precedence the whole fraction follows the +, so new =
                                    // current + hours × intensity coefficient / diff. With 2
                                    // individual hours and an intensity coefficient of 1, the
                                    // example gives 60 + 2 / 20.8 ≈ 60.096.
                                    nouvelleAptitude = joueur.Aptitudes.GetAptitude(
                                        (int)entrainement.EntrainementsIndividuels[indiceInformationEntrainement]
                                            .PosteSecondaireTravaille)
                                                               + entrainement.NombreHeureIndividuel *
                                                               Entrainement_CONSTANTES
                                                                   .ObtenirCoefficientEvolutionSuivantIntensite(entrainement.EntrainementsIndividuels[indiceInformationEntrainement].Intensite) /
                                                               diff;

                                    // The cap applies to the result, so an aptitude already above
                                    // 80 is brought down to 80 here.
                                    nouvelleAptitude =
                                        nouvelleAptitude > 80 ? 80 : nouvelleAptitude;
                                    // The aptitude is updated both on the in-memory player and
                                    // directly through Joueurs_DAO, outside the attribute save
                                    // further down.
                                    joueur.Aptitudes.UpdateAptitude(
                                        entrainement.EntrainementsIndividuels[indiceInformationEntrainement]
                                            .PosteSecondaireTravaille,
                                        Convert.ToSingle(nouvelleAptitude));
                                    Joueurs_DAO.UpdateAptitudeJoueur(
                                        entrainement.EntrainementsIndividuels[indiceInformationEntrainement]
                                            .PosteSecondaireTravaille,
                                        joueur,
                                        nouvelleAptitude);
                                }

                                // From 30, one day of age regression is applied per session. This
                                // comes on top of EvolutionAttributJoueur giving no physical gain
                                // at that age.
                                if (joueur.EtatCivil.Age >= 30)
                                    RegressionAttributsAge(joueur, 1);

                                // Captured before the recompute so the progression log can compare
                                // the old and new averages.
                                double moyenneAvant = joueur.EtatCivil.Moyenne;
                                // Attributes are saved once per player after all gains and
                                // regression. The average, satisfaction and progression log are
                                // then updated in that order.
                                Joueurs_SVC.UpdateTousLesAttributsDuJoueur(joueur.Attributs);
                                Joueurs_SVC.CalculerMoyenneDuJoueur(joueur);
                                EtatJoueurs_SVC.EvaluerSatisfactionJoueurApresEntrainement(joueur, entrainement,
                                    entrainementIndividuel);
                                SauvegarderLEvolutionDeLaProgressionDuJOueur(joueur, notesDuJoueur, moyenneAvant);
                            }
                        }
                    }
                }
                else
                {
                    EtatJoueurs_SVC.ModifierFormeEtFatigueApresRepos(equipe, 6);
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc,
                    "Entrainement_SVC > " + MethodInfoHelper.GetCurrentMethod("AugmenterStatistiquesEquipeUtilisateurApresEntrainement"));
            }
        }

        /// <summary>
        /// Compares each snapshot pair (attribute type, value before) with the player's current
        /// value and logs any threshold crossed. It then logs the average under the fixed type 255
        /// with the same rules. A null snapshot logs nothing, and an exception stops the remaining
        /// entries and is only logged.
        /// </summary>
        private static void SauvegarderLEvolutionDeLaProgressionDuJOueur(Joueur joueur,
            List<AttributePlayer> notesDuJoueur,
            double moyenneAvant)
        {
            if (notesDuJoueur != null)
            {
                try
                {
                    for (int i = 0; i < notesDuJoueur.Count; i++)
                    {
                        double noteAvant = notesDuJoueur[i].Item2;
                        byte noteId = notesDuJoueur[i].Item1;
                        double noteApres = joueur.Attributs.GetAttribut(noteId);
                        StockerLEvolutionDeLaProgressionPourUnAttribut(joueur, noteId, noteAvant, noteApres);
                    }

                    StockerLEvolutionDeLaProgressionPourUnAttribut(joueur, 255, moyenneAvant,
                        joueur.EtatCivil.Moyenne);
                }
                catch (Exception exc)
                {
                    Monitoring.Exception(exc,
                        "Entrainement_SVC > " + MethodInfoHelper.GetCurrentMethod("SauvegarderLEvolutionDeLaProgressionDuJOueur"));
                }
            }
        }

        /// <summary>
        /// Stocker les informations pour effectuer le suivi de l'évolution du joueur
        /// </summary>
        /// <param name="joueur">Le joueur concernant le suivi</param>
        /// <param name="typeAttribut">Le type d'attribut</param>
        /// <param name="attribut">La valeur avant de l'attribut</param>
        /// <param name="nouvelleValeur">La valeur après de l'attribut</param>
        private static void StockerLEvolutionDeLaProgressionPourUnAttribut(LibMETIER.Joueurs.Joueur joueur,
            byte typeAttribut, double attribut, double nouvelleValeur)
        {
            // A gain is recorded only when it reaches the next whole or half value above the old
            // one. Whole crossings pass 0 as the first flag and half crossings pass 1, while the
            // second flag is 0 for gains. Equal values record nothing.
            if (nouvelleValeur > attribut)
            {
                // Example, old 12.3: the next whole value is 13 and the next half is ceil(24.6) /
                // 2 = 12.5. A new 12.6 records a half step, 13.1 a whole step, and 12.4 nothing.
                // With a fraction above one half both thresholds coincide (12.7 gives 13 and 13),
                // so only whole steps are possible.
                double plusPetitDemieEntierSuperieurStrictA = Math.Ceiling(attribut);
                double plusPetitQuartEntierSuperieurStrictA = Math.Ceiling(attribut * 2) / 2;
                // On an exact whole number, Ceiling would return the value itself, so the
                // thresholds are moved strictly above it: 12.0 gives 13 and 12.5.
                if (Number_Utils.GetDecimalPart(attribut) == 0)
                {
                    plusPetitDemieEntierSuperieurStrictA = attribut + 1;
                    plusPetitQuartEntierSuperieurStrictA = attribut + 0.5;
                }

                if (nouvelleValeur >= plusPetitDemieEntierSuperieurStrictA)
                    LibSVC.Joueurs.Progression_Joueur_SVC.AjouterProgression(joueur.EtatCivil.IdJoueur,
                        typeAttribut, 0,
                        0, Convert.ToSingle(nouvelleValeur));
                else if (nouvelleValeur >= plusPetitQuartEntierSuperieurStrictA)
                    LibSVC.Joueurs.Progression_Joueur_SVC.AjouterProgression(joueur.EtatCivil.IdJoueur,
                        typeAttribut, 1, 0,
                        Convert.ToSingle(nouvelleValeur));
            }
            else if (nouvelleValeur < attribut)
            {
                // Mirror for losses, with 1 as the second flag. Old 12.7 gives 12 and floor(25.4)
                // / 2 = 12.5, so a new 12.4 records a half step and 11.9 a whole step. With a
                // fraction under one half both thresholds coincide (12.3 gives 12 and 12).
                double plusGrandDemiEntierInferieurStrictA = Math.Floor(attribut);
                double plusGrandQuartEntierInferieurStrictA = Math.Floor(attribut * 2) / 2;
                // Exact whole numbers move down a full step and a half step: 12.0 gives 11 and
                // 11.5.
                if (Number_Utils.GetDecimalPart(attribut) == 0)
                {
                    plusGrandDemiEntierInferieurStrictA = attribut - 1;
                    plusGrandQuartEntierInferieurStrictA = attribut - 0.5;
                }

                if (plusGrandDemiEntierInferieurStrictA >= nouvelleValeur)
                    LibSVC.Joueurs.Progression_Joueur_SVC.AjouterProgression(joueur.EtatCivil.IdJoueur,
                        typeAttribut, 0,
                        1,
                        Convert.ToSingle(nouvelleValeur));
                else if (plusGrandQuartEntierInferieurStrictA >= nouvelleValeur)
                    LibSVC.Joueurs.Progression_Joueur_SVC.AjouterProgression(joueur.EtatCivil.IdJoueur,
                        typeAttribut, 1, 1,
                        Convert.ToSingle(nouvelleValeur));
            }
        }

        /// <summary>
        /// Turns the attribute's rank in the profile into a weight: rank 1 → 2, 2 → 1.5, 3 → 1.25,
        /// 4 → 1. A rank of 0 or any other value gives 0, so the profile does not train that
        /// attribute.
        /// </summary>
        private static float GetCoefficientAttributPourUnProfil(Joueur joueur, ProfilJoueur profil,
            byte typeAttribut)
        {
            byte indexProfil = profil.RechercherAttribut(typeAttribut);
            float coefficientProfil = 0;
            if (indexProfil != 0)
            {
                switch (indexProfil)
                {
                    case 1:
                        coefficientProfil = 2;
                        break;
                    case 2:
                        coefficientProfil = 1.5f;
                        break;
                    case 3:
                        coefficientProfil = 1.25f;
                        break;
                    case 4:
                        coefficientProfil = 1;
                        break;
                }
            }

            return coefficientProfil;
        }

        /// <summary>
        /// Augmenter les statistiques des équipes participants à des compétitions jouables
        /// </summary>
        /// <param name="equipe">L'équipe souhaitée</param>
        /// <param name="nombreHeures">Le nombre d'heures d'entrainement</param>
        public static void
            AugmenterStatistiquesAutresEquipesJouables(LibMETIER.Equipes.Equipe equipe, int nombreHeures)
        {
            try
            {
                // Called by the monthly pass with 90 hours. Intensity is fixed at 2, and the staff
                // efficiency, when a staff exists, scales every gain.
                Staff _staff = equipe.StaffObjet;
                float coefficientEfficacite = 1;
                Random random = new Random();
                List<LibMETIER.Joueurs.ProfilJoueur>
                    profilsJoueur = ProfilsJoueur_SVC.RechercherTousLesProfilsDeJoueur();
                if (_staff != null)
                {
                    coefficientEfficacite = Staff_SVC.EvaluerNiveauEfficaciteStaff(1, _staff);
                }

                // A team on holiday gets nothing this month: no gain, no regression and no save.
                if (equipe.EstEnVacances == false)
                {
                    foreach (int id in equipe.ListeJoueurs)
                    {
                        // Every listed player is counted, available or not, unlike in the user's
                        // session.
                        nombreJoueursEntraines++;
                        LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(id);
                        Boolean MAJ = false;
                        if (Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(joueur, equipe, true))
                        {
                            InformationEntrainement informationsEntrainement = null;

                            // Primary aptitude 1–3 takes the exterior preset and 4–5 the interior
                            // one. The new object is then reweighted for age, so each coefficient
                            // depends on both.
                            switch (joueur.Aptitudes.AptitudePrincipale)
                            {
                                case 1:
                                case 2:
                                case 3:
                                    informationsEntrainement =
                                        new InformationEntrainement(informationsEntrainementGeneralExterieurs);
                                    break;
                                case 4:
                                case 5:
                                    informationsEntrainement =
                                        new InformationEntrainement(informationsEntrainementGeneralInterieurs);
                                    break;
                            }

                            ReevaluerCoefficientsAttributsSelonAgeEtSpecialite(joueur, informationsEntrainement);
                            for (int indexAttribut = 0;
                                indexAttribut < Joueurs_CONSTANTES.ListeDesAttributsAEntrainer.Count;
                                indexAttribut++)
                            {
                                // Every trainable attribute is passed. Those left with coefficient
                                // 0 after reweighting do not move inside EvolutionAttributJoueur.
                                EvolutionAttributJoueur(joueur, equipe.IdEquipe,
                                    nombreHeures,
                                    informationsEntrainement.GetCoefficientAttribut(
                                        Joueurs_CONSTANTES.ListeDesAttributsAEntrainer[indexAttribut]),
                                    Joueurs_CONSTANTES.ListeDesAttributsAEntrainer[indexAttribut], 2,
                                    coefficientEfficacite);
                            }
                        }

                        // MAJ is set for every player here, so each player's attributes are saved
                        // and the average is recomputed even when the player was unavailable.
                        MAJ = true;

                        // Players aged 30 or more lose 30 days' worth of decline each month.
                        if (joueur.EtatCivil.Age >= 30)
                        {
                            RegressionAttributsAge(joueur, 30);
                            MAJ = true;
                        }

                        if (MAJ)
                        {
                            Joueurs_SVC.UpdateTousLesAttributsDuJoueur(joueur.Attributs);
                            Joueurs_SVC.CalculerMoyenneDuJoueur(joueur);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc,
                    "Entrainement_SVC > " + MethodInfoHelper.GetCurrentMethod("AugmenterStatistiquesAutresEquipesJouables"));
            }
        }

        /// <summary>
        /// Augmenter les statistiques des équipes participants à des compétitions non jouables
        /// </summary>
        /// <param name="equipe">L'équipe souhaitée</param>
        /// <param name="nombreHeures">Le nombre d'heures d'entrainement</param>
        public static void AugmenterStatistiquesEquipesNonJouables(LibMETIER.Equipes.Equipe equipe, int nombreHeures)
        {
            try
            {
                Staff _staff = equipe.StaffObjet;
                float coefficientEfficacite = 1;
                if (_staff != null)
                {
                    coefficientEfficacite = Staff_SVC.EvaluerNiveauEfficaciteStaff(1, _staff);
                }

                // Same flow as the playable version, called with 60 hours. The difference is that
                // an unavailable player under 30 is neither saved nor recomputed.
                if (equipe.EstEnVacances == false)
                {
                    foreach (int id in equipe.ListeJoueurs)
                    {
                        nombreJoueursEntraines++;
                        LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(id);
                        Boolean MAJ = false;
                        if (Joueurs_SVC.EstCeQueLeJoueurEstDisponiblePourJouer(joueur, equipe, true))
                        {
                            InformationEntrainement informationsEntrainement = null;

                            switch (joueur.Aptitudes.AptitudePrincipale)
                            {
                                case 1:
                                case 2:
                                case 3:
                                    informationsEntrainement =
                                        new InformationEntrainement(informationsEntrainementGeneralExterieurs);
                                    break;
                                case 4:
                                case 5:
                                    informationsEntrainement =
                                        new InformationEntrainement(informationsEntrainementGeneralInterieurs);
                                    break;
                            }

                            ReevaluerCoefficientsAttributsSelonAgeEtSpecialite(joueur, informationsEntrainement);
                            for (int indexAttribut = 0;
                                indexAttribut < Joueurs_CONSTANTES.ListeDesAttributsAEntrainer.Count;
                                indexAttribut++)
                            {
                                byte typeAttribut = Joueurs_CONSTANTES.ListeDesAttributsAEntrainer[indexAttribut];
                                EvolutionAttributJoueur(joueur, equipe.IdEquipe,
                                    nombreHeures,
                                    informationsEntrainement.GetCoefficientAttribut(typeAttribut),
                                    typeAttribut, 2,
                                    coefficientEfficacite);
                            }

                            MAJ = true;
                            
                        }

                        // Regression runs for every player aged 30 or more, available or not, and
                        // forces a save.
                        if (joueur.EtatCivil.Age >= 30)
                        {
                            MAJ = true;
                            RegressionAttributsAge(joueur,30);
                        }
                            
                        if (MAJ)
                        {
                            Joueurs_SVC.UpdateTousLesAttributsDuJoueur(joueur.Attributs);
                            Joueurs_SVC.CalculerMoyenneDuJoueur(joueur);
                        }
                    }
                }

                // Cohesion changes with a default Entrainement and value 30 for every team passed
                // here, including one on holiday, because this call sits outside the holiday
                // check.
                Cohesion_SVC.ModificationCohesionEquipeParUnEntrainement(equipe, new LibMETIER.Entrainements.Entrainement(equipe.IdEquipe), 30);
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc,
                    "Entrainement_SVC > " + MethodInfoHelper.GetCurrentMethod("AugmenterStatistiquesEquipesNonJouables"));
            }
        }

        /// <summary>
        /// Subtracts age decline from each trainable attribute except those listed as
        /// non-regressing. It changes memory only; callers save afterwards. Over 30 days the three
        /// rates give 0.1, 0.07 and about 0.037, and over one day about 0.0033, 0.0023 and 0.0012.
        /// </summary>
        private static void RegressionAttributsAge(LibMETIER.Joueurs.Joueur joueur, int nombreJours)
        {
            try
            {
                List<byte> attributsFortsJoueur = joueur.Attributs.DeterminerAttributsFortsJoueur();
                List<byte> attributsPhysiques = Joueurs_CONSTANTES.ListeDesAttributsPhysiques;
                foreach (byte typeAttribut in Joueurs_CONSTANTES.ListeDesAttributsAEntrainer)
                {
                    if (Joueurs_CONSTANTES.ListeDesAttributsQuiNeRegressentPas.Contains(typeAttribut))
                        continue;


                    double regression = 0;
                    double noteFuture = 0;
                    // Physical is tested first, so a physical attribute that is also strong still
                    // takes the physical rate. The smallest rate applies only to strong
                    // non-physical attributes.
                    if (attributsPhysiques.Contains(typeAttribut))
                    {
                        regression = 0.0033333334f * nombreJours;
                    }
                    else if (!attributsFortsJoueur.Contains(typeAttribut))
                    {
                        regression = 0.0023333333f * nombreJours;
                    }
                    else
                    {
                        regression = 0.0012328767f * nombreJours;
                    }

                    noteFuture = joueur.Attributs.GetAttribut(typeAttribut) - regression;
                    // A decline that would take the value below 0 is skipped altogether, leaving
                    // the attribute unchanged rather than set to 0.
                    if (noteFuture >= 0)
                    {
                        noteFuture = joueur.Attributs.UpdateAttribut(typeAttribut, noteFuture);
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc,
                    "Entrainement_SVC > " + MethodInfoHelper.GetCurrentMethod("RegressionAttributsAge"));
            }
        }

        /// <summary>
        /// Effectue l'évolution de l'attribut en argument.
        /// </summary>
        /// <param name="joueur">Le joueur qui va progresser</param>
        /// <param name="id_equipe">L'identifiant de l'équipe</param>
        /// <param name="nombreHeures">Le nombre d'heures</param>
        /// <param name="coefficient">Le coefficient de progression</param>
        /// <param name="typeAttribut">Le type d'attribut</param>
        /// <param name="intensite">L'intensité séléctionnée</param>
        /// <param name="coefficientAdjoint">Un coefficient relatif au staff qui entraine</param>
        /// <param name="isAfterAGame"></param>
        public static void EvolutionAttributJoueur(LibMETIER.Joueurs.Joueur joueur, int id_equipe, int nombreHeures,
            float coefficient, byte typeAttribut, byte intensite, float coefficientAdjoint,
            Boolean isAfterAGame = false)
        {
            try
            {
                double attribut = 0;
                double diff = 0;
                double operation = 0;

                // Per-attribute base rate from the constants. A rate of 0 or less, a coefficient
                // of 0 or less, or a refusal from VerifierPossibiliteEvolutionAttribut leaves the
                // attribute untouched and logs nothing.
                float coefficientProgressionNote =
                    Entrainement_CONSTANTES.RechercherLeCoefficientDeProgressionDeLaNote(typeAttribut);

                double coefficientPotentielCarriere = 0;
                double coefficientEnergie = 0;
                double coefficientForme = 0;
                double coefficientTravail = 0;

                if (coefficientProgressionNote > 0
                    && coefficient > 0
                    && VerifierPossibiliteEvolutionAttribut(joueur, typeAttribut))
                {
                    // Potential factor: 5 at potential 0, falling to 1 at 10 (−0.4p + 5), then
                    // from 0.98 at 11 down to 0.8 at 20 (−0.02p + 1.2). It multiplies the divisor,
                    // so a higher potential gives a smaller divisor and a larger gain.
                    if (joueur.Attributs.Attribut_potentiel <= 10)
                        coefficientPotentielCarriere = -0.4f * joueur.Attributs.Attribut_potentiel + 5;
                    else
                        coefficientPotentielCarriere = -0.02f * joueur.Attributs.Attribut_potentiel + 1.2;

                    // Fatigue 0 gives 1.0 and fatigue 40 gives 1.2. Forme 100 gives 4.93 − 3.93 =
                    // 1.0 and forme 50 gives about 2.965. Travail 10 gives 1.0. Each factor
                    // enlarges the divisor, so more fatigue or less form slows progress.
                    coefficientEnergie = 0.005f * joueur.EtatDuJoueur.Fatigue + 1f;

                    coefficientForme = -0.0393 * joueur.EtatDuJoueur.Forme + 4.93;

                    coefficientTravail = 0.005 * joueur.Mental.Travail + 0.95;

                    double attributAvant = joueur.Attributs.GetAttribut(typeAttribut);
                    // The divisor grows with the current value: 12 gives 700 + 600 = 1300 and 18
                    // gives 1600. With every factor and coefficient at 1 and 90 hours, the gain is
                    // 90 / 1300 ≈ 0.069 at 12 and 90 / 1600 ≈ 0.056 at 18.
                    diff = (700 + (50 * attributAvant))
                           * coefficientPotentielCarriere
                           * coefficientEnergie
                           * coefficientForme
                           * coefficientTravail;
                    operation = nombreHeures * coefficientProgressionNote *
                                Entrainement_CONSTANTES.ObtenirCoefficientEvolutionSuivantIntensite(intensite) * coefficient *
                                coefficientAdjoint / diff;

                    // Un joueur de plus de 30 ans ne peut plus progresser sur les caractéristiques physiques.
                    if (joueur.EtatCivil.Age >= 30
                        && Joueurs_CONSTANTES.ListeDesAttributsPhysiques.Contains(typeAttribut))
                    {
                        // The zero gain still goes through UpdateAttribut and, for the user's
                        // club, into the debug log as a row with no change.
                        operation = 0;
                    }

                    attribut = attributAvant + operation;
                    attribut = joueur.Attributs.UpdateAttribut(typeAttribut, attribut);

                    // Analysis rows are only collected for the club id held in
                    // Partie_Memoire.Equipe_id, and only when the debug flag is on. They pile up
                    // in the shared list until EnregistrerEntrainement writes them out.
                    if (id_equipe == Partie_Memoire.Equipe_id)
                    {
                        if (Options_Memoire.DEBUG_ENTRAINEMENT)
                        {
                            AnalyseEntrainement analyseEntrainement = new AnalyseEntrainement(joueur.EtatCivil.IdJoueur,
                                joueur.EtatCivil.Age, typeAttribut, joueur.EtatDuJoueur.Fatigue,
                                joueur.EtatDuJoueur.Forme, joueur.Attributs.PotentielDouble, attributAvant, operation,
                                coefficientAdjoint, nombreHeures, intensite, Entrainement_CONSTANTES.ObtenirCoefficientEvolutionSuivantIntensite(intensite), coefficientPotentielCarriere,
                                coefficientEnergie, coefficientForme, coefficientTravail,
                                Partie_Memoire.DateActuelle, isAfterAGame);
                            AjouterAnalyse(analyseEntrainement);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc,
                    "Entrainement_SVC > " + MethodInfoHelper.GetCurrentMethod("EvolutionAttributJoueur"));
            }
        }

        /// <summary>
        /// Vérifie que l'attribut du joueur peut évoluer
        /// </summary>
        /// <param name="joueur">Le joueur concerné</param>
        /// <param name="typeAttribut">Le type d'attribut concerné</param>
        /// <returns>Retourne vrai ou faux</returns>
        public static Boolean VerifierPossibiliteEvolutionAttribut(LibMETIER.Joueurs.Joueur joueur, byte typeAttribut)
        {
            // Starts as allowed, so an exception in the checks is logged and the attribute may
            // still evolve.
            Boolean possible = true;
            try
            {
                // Row of ENTRAINEMENT_LIMITATIONS from integer division of PotentielMatch by 5,
                // for example 14 → row 2.
                int coefficientPotentielCarriere = joueur.Attributs.PotentielMatch / 5;
                int indexlimitation = 0;
                int coefficientLimitations = 0;
                double attribut = joueur.Attributs.GetAttribut(typeAttribut);
                // At 19.9 or above, the attribute cannot grow at all.
                if (attribut >= 19.9)
                    return false;
                int note_max_categorie = 20;
                var note_min_categorie = 0;
                // Bands by current value: up to 10, then (10, 13], (13, 16], (16, 18], and above
                // 18. The band index 0 to 4 selects the table column and sets the band's lower and
                // upper bounds.
                if (attribut <= 10)
                {
                    indexlimitation = 0;
                    note_max_categorie = 10;
                    note_min_categorie = 0;
                }
                else if (attribut <= 13)
                {
                    indexlimitation = 1;
                    note_max_categorie = 13;
                    note_min_categorie = 10;
                }
                else if (attribut <= 16)
                {
                    indexlimitation = 2;
                    note_max_categorie = 16;
                    note_min_categorie = 13;
                }
                else if (attribut <= 18)
                {
                    indexlimitation = 3;
                    note_max_categorie = 18;
                    note_min_categorie = 16;
                }
                else
                {
                    indexlimitation = 4;
                    note_max_categorie = 20;
                    note_min_categorie = 18;
                }

                // A cell holding int.MaxValue skips every check below, so the attribute may grow.
                if (Entrainement_CONSTANTES
                        .ENTRAINEMENT_LIMITATIONS[coefficientPotentielCarriere, indexlimitation] !=
                    int.MaxValue)
                {
                    // Other attributes already above this band are compared with the total slots
                    // the row allows in all higher bands. Too many, or no higher slot at all
                    // outside the top band, forbids growth. Example: value 14.5 (band 2) and a row
                    // allowing 1 in band 3 and 0 in band 4 give 1 higher slot, so two other
                    // attributes above 16 block it.
                    int nombreAttributsSuperieurs = joueur.Attributs.GetToutesLesNotesDuJoueurPourEntrainement()
                        .Where(u => u.Item2 > note_max_categorie && u.Item1 != typeAttribut).Count();
                    for (int i = indexlimitation + 1; i < 5; i++)
                    {
                        coefficientLimitations += Entrainement_CONSTANTES
                            .ENTRAINEMENT_LIMITATIONS[coefficientPotentielCarriere, i];
                    }

                    if (nombreAttributsSuperieurs > coefficientLimitations ||
                        (coefficientLimitations == 0 && indexlimitation < 4))
                    {
                        possible = false;
                    }
                    else
                    {
                        // The in-band count uses (min, max] and includes this attribute itself.
                        // When it exceeds the band's own slots, growth is still allowed while
                        // in-band plus above stays within band plus higher slots. Example: band
                        // cap 3 and 1 higher slot, with four attributes in the band and one above,
                        // gives 5 > 4, which blocks.
                        int notesActuelles = joueur.Attributs.GetToutesLesNotesDuJoueurPourEntrainement()
                            .Where(u => u.Item2 > note_min_categorie && u.Item2 <= note_max_categorie).Count();
                        if (notesActuelles > Entrainement_CONSTANTES
                            .ENTRAINEMENT_LIMITATIONS[coefficientPotentielCarriere, indexlimitation])
                        {
                            if (notesActuelles + nombreAttributsSuperieurs >
                                coefficientLimitations + Entrainement_CONSTANTES
                                    .ENTRAINEMENT_LIMITATIONS[coefficientPotentielCarriere, indexlimitation])
                            {
                                possible = false;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc,
                    "Entrainement_SVC > " + MethodInfoHelper.GetCurrentMethod("VerifierPossibiliteEvolutionAttribut"));
            }

            return possible;
        }

        /// <summary>
        /// Counts other attributes strictly above this one's value, over the full
        /// GetToutesLesNotesDuJoueur list. Ties are not counted.
        /// </summary>
        private static int CalculerNombreAttributsSuperieurAUnAutre(LibMETIER.Joueurs.Joueur joueur,
            byte indiceAttribut)
        {
            double attributEtudie = joueur.Attributs.GetAttribut(indiceAttribut);
            int nombreAttributsSuperieurs = joueur.Attributs.GetToutesLesNotesDuJoueur()
                .Where(u => u.Item2 > attributEtudie && u.Item1 != indiceAttribut).Count();
            return nombreAttributsSuperieurs;
        }

        /// <summary>
        /// Evalue le coefficient de chaque note en fonction du profil du joueur
        /// </summary>
        /// <param name="joueur">Le joueur pour l'évaluation</param>
        /// <param name="informations">Les informations d'entrainement propre à chaque joueur</param>
        public static void ReevaluerCoefficientsAttributsSelonAgeEtSpecialite(LibMETIER.Joueurs.Joueur joueur,
            LibMETIER.Entrainements.InformationEntrainement informations)
        {
            // Under 25 the preset coefficients pass through unchanged. The object is changed in
            // place, so each caller builds a new InformationEntrainement per player before
            // calling.
            if (joueur.EtatCivil.Age >= 25)
            {
                List<byte> specialites = joueur.Attributs.DeterminerAttributsFortsJoueur();
                if (joueur.EtatCivil.Age < 30)
                {
                    // Age threshold, rounded to nearest by Convert.ToInt32: 25 → 5.2 → 5, 27 → 6.2
                    // → 6, 29 → 7.2 → 7. An attribute below it stops training.
                    int seuil = Convert.ToInt32((0.5f * joueur.EtatCivil.Age) - 7.3f);
                    for (int index = 0; index < Joueurs_CONSTANTES.ListeDesAttributsAEntrainer.Count; index++)
                    {
                        byte specialite = Joueurs_CONSTANTES.ListeDesAttributsAEntrainer[index];

                        if (joueur.Attributs.GetAttribut(specialite) < seuil)
                            informations.SetCoefficientAttribut(specialite, 0);
                        else
                        {
                            // Inside the 25–29 branch this only holds at exactly 25, where strong
                            // attributes get ×2 and others ×1.5. From 26 to 29, strong attributes
                            // get ×1.25 and others keep their coefficient.
                            if (joueur.EtatCivil.Age <= 25)
                            {
                                if (specialites.Contains(specialite))
                                    informations.SetCoefficientAttribut(specialite,
                                        informations.GetCoefficientAttribut(specialite) * 2);
                                else
                                    informations.SetCoefficientAttribut(specialite,
                                        informations.GetCoefficientAttribut(specialite) * 1.5F);
                            }
                            else
                            {
                                if (specialites.Contains(specialite))
                                    informations.SetCoefficientAttribut(specialite,
                                        informations.GetCoefficientAttribut(specialite) * 1.25F);
                                else
                                    informations.SetCoefficientAttribut(specialite,
                                        informations.GetCoefficientAttribut(specialite) * 1F);
                            }
                        }
                    }
                }
                else
                {
                    // From 30, only strong attributes keep training, at half their coefficient;
                    // every other coefficient drops to 0.
                    for (int index = 0; index < Joueurs_CONSTANTES.ListeDesAttributsAEntrainer.Count; index++)
                    {
                        byte specialite = Joueurs_CONSTANTES.ListeDesAttributsAEntrainer[index];

                        if (!specialites.Contains(specialite))
                        {
                            informations.SetCoefficientAttribut(specialite, 0);
                        }
                        else
                        {
                            informations.SetCoefficientAttribut(specialite,
                                informations.GetCoefficientAttribut(specialite) / 2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a default plan for the team and stores it through the DAO.
        /// </summary>
        public static void AjouterEntrainementEquipe(int id_equipe)
        {
            LibMETIER.Entrainements.Entrainement entrainement = new LibMETIER.Entrainements.Entrainement(id_equipe);
            Entrainements_DAO.AjouterEntrainementEquipe(entrainement);
        }

        public static LibMETIER.Entrainements.InformationEntrainement RechercherInformationEntrainement(
            LibMETIER.Entrainements.Entrainement entrainement)
        {
            return Entrainements_DAO.RechercherInformationsEntrainement(entrainement);
        }

        public static List<LibMETIER.Entrainements.InformationEntrainement> RechercherInformationsSurTousLesEntrainements()
        {
            return Entrainements_DAO.RechercherInformationsSurTousLesTypesEntrainements();
        }

        /// <summary>
        /// Loads the plan for the current game date and attaches each individual plan's player by
        /// id, one lookup per entry. ChercherEntrainementIndividuelJoueurParID needs these players
        /// to be set.
        /// </summary>
        public static LibMETIER.Entrainements.Entrainement RechercherEntrainementEquipe(int idEquipe)
        {
            LibMETIER.Entrainements.Entrainement entrainement =
                Entrainements_DAO.RechercherEntrainementEquipe(idEquipe, Partie_Memoire.DateActuelle);
            for (int i = 0; i < entrainement.EntrainementsIndividuels.Count; i++)
            {
                entrainement.EntrainementsIndividuels[i].Joueur =
                    Joueurs_SVC.RechercherJoueurParId(entrainement.EntrainementsIndividuels[i].IdJoueur);
            }

            return entrainement;
        }
        
        /// <summary>
        /// Each Modifier method forwards the whole plan to its own DAO update; which columns change
        /// is decided in the DAO.
        /// </summary>
        public static void ModifierEntrainementEquipe(LibMETIER.Entrainements.Entrainement entrainement)
        {
            Entrainements_DAO.ModifierEntrainementEquipe(entrainement);
        }

        public static void ModifierIntensiteEntrainementEquipe(LibMETIER.Entrainements.Entrainement entrainement)
        {
            Entrainements_DAO.ModifierIntensiteEntrainementEquipe(entrainement);
        }

        public static void ModifierTempsReposEquipe(LibMETIER.Entrainements.Entrainement entrainement)
        {
            Entrainements_DAO.ModifierTempsReposEquipe(entrainement);
        }
        public static void ModifierTempsEntrainementEquipe(LibMETIER.Entrainements.Entrainement entrainement)
        {
            Entrainements_DAO.ModifierTempsEntrainementEquipe(entrainement);
        }

        public static void ModifierPrioriteEntrainementEquipe(LibMETIER.Entrainements.Entrainement entrainement)
        {
            Entrainements_DAO.ModifierPrioriteEntrainementEquipe(entrainement);
        }

        /// <summary>
        /// The individual-plan wrappers below pass straight to EntrainementsIndividuels_DAO, keyed
        /// by the plan object or by player and team id.
        /// </summary>
        public static void AjouterEntrainementIndividuel(EntrainementIndividuel entrainement)
        {
            EntrainementsIndividuels_DAO.AjouterEntrainementIndividuelJoueur(entrainement);
        }

        public static void SupprimerEntrainementIndividuel(int idJoueur, int idEquipe)
        {
            EntrainementsIndividuels_DAO.SupprimerEntrainementIndividuelJoueur(idJoueur, idEquipe);
        }

        public static EntrainementIndividuel RechercherEntrainementJoueur(int idJoueur, int idEquipe)
        {
            return EntrainementsIndividuels_DAO.RechercherEntrainementIndividuelJoueur(idJoueur, idEquipe);
        }

        public static void ModifierEntrainementIndividuelJoueur(EntrainementIndividuel entrainement)
        {
            EntrainementsIndividuels_DAO.ModifierEntrainementIndividuelJoueur(entrainement);
        }

        /// <summary>
        /// Order matters: existing profile-based plans are removed first, then one plan per profile
        /// is created.
        /// </summary>
        public static void CreerEntrainementAPartirDesProfilsExistants()
        {
            Entrainements_DAO.SupprimerEntrainementUtilisantDesProfils();
            Entrainements_DAO.CreerEntrainementPourChaqueProfil();
        }

        public static void SupprimerEntrainementEquipe(int idEquipe)
        {
            Entrainements_DAO.SupprimerEntrainementEquipe(idEquipe);
        }

        /// <summary>
        /// Writes the collected debug rows, header first, to a text file in the working directory.
        /// The name joins the current day, month, hour, minute and second without separators: day
        /// 5, month 3 at 14:07:09 gives LogEntrainement_531479.txt.
        /// </summary>
        public static void EnregistrerEntrainement()
        {
            List<AnalyseEntrainement> entrainements = Options_Memoire.analyseEntrainements;
            if (Options_Memoire.DEBUG_ENTRAINEMENT)
            {
                try
                {
                    string chemin = "LogEntrainement_" + DateTime.Now.Day +
                                    DateTime.Now.Month + DateTime.Now.Hour +
                                    DateTime.Now.Minute + DateTime.Now.Second + ".txt";
                    StreamWriter file = File.CreateText(chemin);
                    file.WriteLine(AnalyseEntrainement.GetHeaders());
                    for (int i = 0; i < entrainements.Count; i++)
                    {
                        file.WriteLine(entrainements[i].ToString());
                    }

                    file.Close();
                }
                catch (Exception exc)
                {
                    Monitoring.Exception(exc,
                        "Entrainement_SVC > " + MethodInfoHelper.GetCurrentMethod("EnregistrerEntrainement"));
                }
            }

            // The list is cleared whether or not the flag is set or the write failed, so no row is
            // carried over to the next call.
            entrainements.Clear();
        }

        /// <summary>
        /// Appends to the shared list on Options_Memoire, which EnregistrerEntrainement writes out
        /// and empties.
        /// </summary>
        private static void AjouterAnalyse(AnalyseEntrainement analyse)
        {
            Options_Memoire.analyseEntrainements.Add(analyse);
        }
    }
}
