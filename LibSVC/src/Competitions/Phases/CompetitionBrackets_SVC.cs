/*
 * Builds the `CompetitionBracket` entries that lay out the pairings of an elimination phase: two
 * entries per series, both sharing the same `numero`. First-round series come from three sources:
 * crossed pool groups, the seed positions of a previous ranking, or the qualified teams of other
 * competitions. Later-round series point back to two consecutive series of the previous round
 * instead of naming a team. `GenererDesBracketsPremierTourParDefaut` picks the first-round builder
 * from the phase types. Every builder except `RechercherTourInitialDeLaPhase` catches any
 * exception, logs it through `Monitoring.Exception` and returns whatever entries it had already
 * added, which can be an empty or partial list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Competitions.Phases;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Calendriers;
using LibCONSTANTES;

namespace LibSVC.Competitions.Phases
{
    public class CompetitionBrackets_SVC
    {
        #region Constantes
        /// <summary>
        /// Prefix for the log messages written in each catch block, so a logged exception can be
        /// traced to this class and method.
        /// </summary>
        private const string nomClasse = "CompetitionBrackets_SVC";
        #endregion


        /// <summary>
        /// Chooses the first-round builder. When both phases are given, a pool phase is tested
        /// before the general ranking type, so pools are crossed group against group. Any other
        /// pair of types returns an empty list. When there is no previous phase, other-competition
        /// pairings are built only if `ProvenanceEquipes` is 2 or 3. A null `phase_future` on that
        /// branch throws inside the try and yields an empty list.
        /// </summary>
        public static List<CompetitionBracket> GenererDesBracketsPremierTourParDefaut(int id_competition, byte tour,PhaseCompetition phase_future, PhaseCompetition phase_precedente, int nombre_equipe, int id_conference = 0, byte id_groupe = 0)
        {
            // Stays empty, and is returned as is, when none of the branches below applies.
            List<CompetitionBracket> brackets = new List<CompetitionBracket>(); // equipes par conférence
            try
            {
                if (phase_future != null && phase_precedente != null)
                {
                    // 1er tour élimination premier tour issu d'une poule
                    if (phase_future is PhaseElimination && phase_precedente is PhasesClassements.PhasePoules)
                        brackets = GenererLesBracketsPremierTourPourEliminationDepuisPoules(id_competition, tour, (PhaseElimination)phase_future, (PhaseClassement)phase_precedente, id_conference, id_groupe);

                    // 1er tour élimination premier tour issu d'un autre classement
                    else if (phase_future is PhaseElimination && phase_precedente is PhaseClassement)
                        brackets = GenererBracketsPremierTourPourElimination(id_competition, tour, (PhaseElimination)phase_future, (PhaseClassement)phase_precedente, nombre_equipe, id_conference, id_groupe);
                }
                // 1er tour élimination issu d'une autre compétition
                else if (phase_precedente == null && (phase_future.ProvenanceEquipes == 3 || phase_future.ProvenanceEquipes == 2))
                {
                    brackets = GenererBracketsPremierTourPourEliminationDepuisAutreCompetition(id_competition, tour, (PhaseElimination)phase_future, nombre_equipe);
                }
            }
            catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererDesBracketsPremierTourParDefaut")); }
            return brackets;
        }

        /// <summary>
        /// Créé les 1ers matchs issus d'une poule en fonction du classement des poules
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="tour"></param>
        /// <param name="phase_future"></param>
        /// <param name="phase_precedente"></param>
        /// <param name="id_conference"></param>
        /// <param name="id_groupe"></param>
        /// <returns></returns>
        private static List<CompetitionBracket> GenererLesBracketsPremierTourPourEliminationDepuisPoules(int id_competition, byte tour, PhaseElimination phase_future, PhaseClassement phase_precedente, int id_conference, byte id_groupe)
        {
            List<CompetitionBracket> brackets = new List<CompetitionBracket>();
            try
            {
                short saison = Calculs.GetAnneeDebut();

                // Half the groups, rounded up: 4 groups give 2 passes of the outer loop. 5 groups
                // starting at 1 give 3 passes, and on the third pass i = 3 and j = 5 + 2 - 1 - 3 =
                // 3, so group 3 is paired with itself.
                int nb_serie = Convert.ToInt32(Math.Ceiling((double)phase_precedente.NombreGroupes / 2));
                int numero = 0;

                // Groups are numbered from NumeroDepartGroupes. Each group i meets group j =
                // NombreGroupes + 2 * NumeroDepartGroupes - 1 - i. With 4 groups starting at 1, group 1 meets group 4 and
                // group 2 meets group 3.
                for (int i = phase_precedente.NumeroDepartGroupes; i < nb_serie + phase_precedente.NumeroDepartGroupes; i++)
                {
                    // calcul du numéro
                    int j = Convert.ToInt32(phase_precedente.NombreGroupes + 2 * phase_precedente.NumeroDepartGroupes - 1 - i);

                    // Within a crossed pair of groups, rank k of group i meets rank Q + 1 - k of
                    // group j, where Q is the number qualified per group. `numero` keeps counting
                    // across all group pairs. With 4 groups and Q = 2, series 0 to 3 are 1st of
                    // group 1 v 2nd of group 4, 2nd of group 1 v 1st of group 4, 1st of group 2 v
                    // 2nd of group 3, and 2nd of group 2 v 1st of group 3.
                    for (int k = 1; k <= phase_precedente.NombreEquipesQualifieesParGroupe; k++)
                    {
                        // calcul N° équipe a affronter
                        int l = Convert.ToInt32((phase_precedente.NombreEquipesQualifieesParGroupe + 1) - k);

                        // créer match 1 entre 1 et 16, 2 et 15, 3 et 14, ..., 8 et 9
                        brackets.Add(
                            new CompetitionBracket(0, phase_future.Id, tour, Convert.ToInt16(k), 0, Convert.ToByte(i), id_competition, phase_precedente.Ordre,
                            0, 0, 0, Convert.ToInt16(numero), 1, id_conference, id_groupe, 0));

                        // créer match 2 entre 1 et 16, 2 et 15, 3 et 14, ..., 8 et 9
                        brackets.Add(
                            new CompetitionBracket(0, phase_future.Id, tour, Convert.ToInt16(l), 0, Convert.ToByte(j), id_competition, phase_precedente.Ordre,
                            0, 0, 0, Convert.ToInt16(numero), 1, id_conference, id_groupe, 0));

                        // Each k produces a new series, so this method yields NombreGroupes / 2 ×
                        // Q series when the number of groups is even.
                        numero += 1;
                    }
                }
            }
            catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererLesBracketsPremierTourPourEliminationDepuisPoules")); }

            return brackets;
        }

        /// <summary>
        /// Créé les brackets pour le 1er tour de la phase élimination à partir des équipes qualifiées d'autres compétitions
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="tour"></param>
        /// <param name="phase_future"></param>
        /// <param name="nombre_equipe"></param>
        /// <returns></returns>
        private static List<CompetitionBracket> GenererBracketsPremierTourPourEliminationDepuisAutreCompetition(int id_competition, byte tour, PhaseElimination phase_future, int nombre_equipe)
        {
            List<CompetitionBracket> brackets = new List<CompetitionBracket>();
            try
            {
                // `Convert.ToInt32` on a double rounds half to even, so an odd team count gives an
                // even series count: 5 teams give 2 series and 7 teams give 4.
                int nb_series = Convert.ToInt32(nombre_equipe / 2d);
                int numero = 0;
                // Default seed order for 8 teams: 1 v 8, 4 v 5, 3 v 6, 2 v 7. It is kept for any
                // count the switch does not list. A count needing more than 4 series then indexes
                // past the array end, the exception is caught, and the first 4 series are
                // returned.
                int[] series_positions_T1 = new int[] { 1, 4, 3, 2 };
                int[] series_positions_T2 = new int[] { 8, 5, 6, 7 };

                switch (nombre_equipe)
                {
                    case 4:
                        series_positions_T1 = new int[] { 1, 2 };
                        series_positions_T2 = new int[] { 4, 3 };
                        break;
                    case 6:
                        series_positions_T1 = new int[] { 1, 2, 3 };
                        series_positions_T2 = new int[] { 6, 5, 4 };
                        break;
                    // 16-team seeding: 1 vs 16, 4 vs 13, 6 vs 11, 8 vs 9, 7 vs 10, 5 vs 12, 3 vs
                    // 14, 2 vs 15. It keeps the top seeds apart until late rounds.
                    case 16:
                        series_positions_T1 = new int[] { 1, 4, 6, 8, 7, 5, 3, 2 };
                        series_positions_T2 = new int[] { 16, 13, 11, 9, 10, 12, 14, 15 };
                        break;
                    case 2:
                        series_positions_T1 = new int[] { 1 };
                        series_positions_T2 = new int[] { 2 };
                        break;
                }

                // Series `numero` pairs the seeds found at the same index of the two arrays.
                while (numero < nb_series)
                {
                    int position_equipe_match1 = series_positions_T1[numero];
                    int position_equipe_match2 = series_positions_T2[numero];
                    // Seeds are 1-based, so seed p is read at index p - 1.
                    // `ListeEquipesQualifiees` must be in seed order and hold at least the highest
                    // seed used.
                    var equipe_1 = phase_future.ListeEquipesQualifiees[position_equipe_match1 - 1];
                    var equipe_2 = phase_future.ListeEquipesQualifiees[position_equipe_match2 - 1];

                    // Unlike the other first-round builders, these entries copy the origin group,
                    // competition, phase and conference from each qualified team. They also pass
                    // that team's `Id` as the last argument instead of 0, and pass 3 as the ninth
                    // argument. Casting through `byte` keeps `numero` within 0..255.
                    brackets.Add(
                        new CompetitionBracket(0, phase_future.Id, tour, (short)position_equipe_match1, 0, equipe_1.GroupeOrigine, equipe_1.IdCompetitionOrigine, equipe_1.PhaseOrigine,
                        3, 0, 0, (short)(byte)numero, 1, equipe_1.IdConferenceOrigine, equipe_2.GroupeOrigine, equipe_1.Id));
                    brackets.Add(
                        new CompetitionBracket(0, phase_future.Id, tour, (short)position_equipe_match2, 0, equipe_2.GroupeOrigine, equipe_2.IdCompetitionOrigine, equipe_2.PhaseOrigine,
                        3, 0, 0, (short)(byte)numero, 1, equipe_2.IdConferenceOrigine, equipe_2.GroupeOrigine, equipe_2.Id));
                    numero += 1;
                }
            }
            catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererBracketsPremierTourPourEliminationDepuisAutreCompetition")); }

            return brackets;
        }

        /// <summary>
        /// Créé les brackets pour le 1er tour de la phase élimination pour une phase CP, CQ (donc classés autres qu'en poules)
        /// 1 vs 8, 5 vs 4, 2 vs 7, 3 vs 6
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="tour"></param>
        /// <param name="phase_future"></param>
        /// <param name="phase_precedente"></param>
        /// <param name="nombre_equipe"></param>
        /// <param name="id_conference"></param>
        /// <param name="id_groupe"></param>
        private static List<CompetitionBracket> GenererBracketsPremierTourPourElimination(int id_competition, byte tour, PhaseElimination phase_future, PhaseClassement phase_precedente, int nombre_equipe, int id_conference = 0, byte id_groupe = 0)
        {
            List<CompetitionBracket> brackets = new List<CompetitionBracket>();
            try
            {
                // Same half-to-even rounding as above: 6 teams give 3 series.
                int nb_series = Convert.ToInt32(nombre_equipe / 2d);
                int numero = 0;
                int[] series_positions_T1 = new int[] { 1, 4, 3, 2 };
                int[] series_positions_T2 = new int[] { 8, 5, 6, 7 };

                // Only 4 and 16 replace the 8-team order here. Unlike the other-competition
                // builder, there is no case for 2 or 6, so those counts keep the 8-team arrays.
                if (nombre_equipe == 4)
                {
                    series_positions_T1 = new int[] { 1, 2 };
                    series_positions_T2 = new int[] { 4, 3 };
                }

                if(nombre_equipe == 16)
                {
                    series_positions_T1 = new int[] { 1, 4, 6, 8, 7, 5, 3, 2 };
                    series_positions_T2 = new int[] { 16, 13, 11, 9, 10, 12, 14, 15 };
                }

                while (numero < nb_series)
                {
                    // T1
                    int position_equipe_match1 = series_positions_T1[numero];
                    int position_equipe_match2 = series_positions_T2[numero];
                    // Both entries use group 1 and the previous phase's `Ordre` as origin. Each
                    // entry is therefore identified only by its seed position in that previous
                    // ranking. The team id stays 0.
                    brackets.Add(
                        new CompetitionBracket(0, phase_future.Id, tour, Convert.ToInt16(position_equipe_match1), 0, 1, id_competition, phase_precedente.Ordre,
                        0, 0, 0, Convert.ToInt16(numero), 1, id_conference, id_groupe, 0));
                    brackets.Add(
                        new CompetitionBracket(0, phase_future.Id, tour, Convert.ToInt16(position_equipe_match2), 0, 1, id_competition, phase_precedente.Ordre,
                        0, 0, 0, Convert.ToInt16(numero), 1, id_conference, id_groupe, 0));
                    numero += 1;

                }
            }
            catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererBracketsPremierTourPourElimination")); }

            return brackets;
        }

        /// <summary>
        /// Créé les brackets pour le 1er tour de la phase élimination sans phase ni compétition de provenance
        /// </summary>
        /// <param name="id_competition"></param>
        /// <param name="tour"></param>
        /// <param name="phase_future"></param>
        /// <param name="nombre_equipe"></param>
        /// <param name="id_conference"></param>
        /// <param name="id_groupe"></param>
        /// <returns></returns>
        public static List<CompetitionBracket> GenererBracketsPremierTourSansProvenance(int id_competition, byte tour, PhaseElimination phase_future, int nombre_equipe, int id_conference = 0, byte id_groupe = 0)
        {
            List<CompetitionBracket> brackets = new List<CompetitionBracket>();
            try
            {
                // Rounds half to even, as in the other first-round builders.
                int nb_series = Convert.ToInt32(nombre_equipe / 2d);
                int numero = 0;
                int[] series_positions_T1 = new int[] { 1, 4, 3, 2 };
                int[] series_positions_T2 = new int[] { 8, 5, 6, 7 };

                switch (nombre_equipe)
                {
                    case 4:
                        series_positions_T1 = new int[] { 1, 2 };
                        series_positions_T2 = new int[] { 4, 3 };
                        break;
                    case 16:
                        series_positions_T1 = new int[] { 1, 4, 6, 8, 7, 5, 3, 2 };
                        series_positions_T2 = new int[] { 16, 13, 11, 9, 10, 12, 14, 15 };
                        break;
                    // For 32, 64 or 128 teams, seed p meets seed N + 1 - p in order. For 32 teams,
                    // series 0 is 1 v 32, series 1 is 2 v 31 and so on up to series 15, 16 v 17.
                    // This is a straight order, not the interleaved order used for 16.
                    case 32:
                    case 64:
                    case 128:
                        // 1 vs dernier, 2 vs avant-dernier, ...
                        series_positions_T1 = new int[nombre_equipe / 2];
                        series_positions_T2 = new int[nombre_equipe / 2];
                        for (int position = 0; position < series_positions_T1.Length; position++)
                        {
                            series_positions_T1[position] = position + 1;
                            series_positions_T2[position] = nombre_equipe - position;
                        }
                        break;
                }

                while (numero < nb_series)
                {
                    int position_equipe_match1 = series_positions_T1[numero];
                    int position_equipe_match2 = series_positions_T2[numero];
                    brackets.Add(
                        new CompetitionBracket(0, phase_future.Id, tour, (short)position_equipe_match1, 0, 1, id_competition, 0,
                        0, 0, 0, (short)(byte)numero, 1, id_conference, id_groupe, 0));
                    brackets.Add(
                        new CompetitionBracket(0, phase_future.Id, tour, (short)position_equipe_match2, 0, 1, id_competition, 0,
                        0, 0, 0, (short)(byte)numero, 1, id_conference, id_groupe, 0));
                    numero += 1;
                }
            }
            catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererBracketsPremierTourSansProvenance")); }

            return brackets;
        }

        /// <summary>
        /// Builds the series of a later round. Series n is fed by series 2n and 2n + 1 of
        /// `tour_precedent`, so 2 series here read previous series 0–1 and 2–3. With the 8-team
        /// first-round order, series 0 (1 v 8) and series 1 (4 v 5) therefore meet next.
        /// </summary>
        public static List<CompetitionBracket> GenererDesBracketsTourSuivantParDefaut(int id_competition, byte tour_futur, PhaseCompetition phase_future, PhaseCompetition phase_precedente, int NbSeries, byte tour_precedent, int id_conference = 0, byte id_groupe = 0)
        {
            List<CompetitionBracket> brackets = new List<CompetitionBracket>();
            try
            {
                int numero = 0;
                while (numero < NbSeries)
                {
                    // Previous-round series numbers are consecutive from 0, matching the `numero`
                    // values the first-round builders assign.
                    int bracket_precedent_1 = numero * 2;
                    int bracket_precedent_2 = (numero * 2) + 1;

                    // 1er match
                    brackets.Add(
                        new CompetitionBracket(0, phase_future.Id, tour_futur, 0, 0, 0, id_competition, phase_future.Ordre,
                        1, (byte)bracket_precedent_1, tour_precedent, (short)(byte)numero, 1, id_conference, id_groupe, 0));

                    // 2ème match
                    brackets.Add(
                        new CompetitionBracket(0, phase_future.Id, tour_futur, 0, 0, 0, id_competition, phase_future.Ordre,
                        1, (byte)bracket_precedent_2, tour_precedent, (short)(byte)numero, 1, id_conference, id_groupe, 0));

                    numero += 1;
                }
            }
            catch (Exception exc) { Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GenererDesBracketsTourSuivantParDefaut")); }

            return brackets;
        }

        /// <summary>
        /// Returns the first round, in `ORDRE_DES_TOURS` order, that already has a bracket for the
        /// conference. If none matches, it falls back to the last round of that list. When the list
        /// is empty or holds nothing for the conference, the round is derived from the team count
        /// instead. There is no try/catch here, so exceptions reach the caller.
        /// </summary>
        public static byte RechercherTourInitialDeLaPhase(List<CompetitionBracket> list, int id_conference, int NombreEquipe)
        {
            if (list.Count > 0 && list.Where(u => u.IdConference == id_conference).Count() > 0)
            {
                // The scan order is that of `ORDRE_DES_TOURS`. The result depends on how that list
                // orders the rounds.
                List<byte> ordres_tours = Calendrier_CONSTANTES.ORDRE_DES_TOURS;
                int index = 0;
                // Stops at the first round that has at least one bracket with the matching
                // `IdConference`.
                while (index < ordres_tours.Count && list.Where(u => u.Tour == ordres_tours[index] && u.IdConference == id_conference).Count() == 0)
                    index++;

                // aucun tour trouvé : dernier tour
                if (index >= ordres_tours.Count)
                    index = ordres_tours.Count - 1;

                // `index` is always within bounds here, as long as `ORDRE_DES_TOURS` is not empty.
                return ordres_tours[index];
            }
            else
                return Calendrier_CONSTANTES.RechercherTourEnFonctionDuNombreDEquipe(NombreEquipe);
        }
    }
}
