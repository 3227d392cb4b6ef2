/*
 * Accumulates one player's basketball figures over several matches and exposes them either as
 * totals or as per-match averages. An instance starts from one database row through the
 * SQLiteDataReader constructor, or starts empty. It then grows through Update (more rows), the
 * AjouterStatistiques methods (in-memory records) or by merging another instance; each of these
 * adds into the int total counters and raises nb_match. CalculerMoyennes or Diviser turns those
 * totals into the double average fields, which the *Str properties round to one decimal. The
 * CumuleOuMoyen methods take a display type byte and return the total when it is 1, the average
 * otherwise.
 */
using System;
using System.Data.SQLite;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;
using LibLOCA;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Statistiques
{
    /// <summary>
    /// The average fields match the totals only after CalculerMoyennes or Diviser has run since the
    /// last addition.
    /// </summary>
    public class StatistiquesMoyennes
    {
        private int match_id;
        private int id_joueur;
        /// <summary>
        /// Number of matches folded in, and the divisor for every average and for CinqMajeurMoyen;
        /// it starts at 0 and becomes 1 in the row constructor.
        /// </summary>
        private int nb_match = 0;
        private int tir_tente;
        private int tir_reussi;
        private int trois_pts_tente;
        private int trois_pts_reussi;
        private int lf_tente;
        private int lf_reussi;

        /// <summary>
        /// Running totals summed by Update and the Ajouter methods; tir_*, trois_pts_* and lf_*
        /// above are totals in the same way despite having no prefix.
        /// </summary>
        private int _nombreRebondDef;
        private int _nombreRebondOff;
        private int _nombreContres;
        private int _nombrePassesDecisives;
        private int _nombreFautes;
        private int _nombreFautesProvoquees;
        private int _nombreBallesPerdues;
        private int _evaluationTotale;
        private int _nombrePoints;
        private int _nombreMinutes;
        private int _nombreInterceptions;

        /// <summary>
        /// Per-match averages derived from the totals. The row constructor fills them with that one
        /// row's figures; afterwards only CalculerMoyennes, Diviser and the public setters write
        /// them.
        /// </summary>
        private double rebond_def;
        private double rebond_off;
        private double contre;
        private double passe_decisive;
        private double interception;
        private double faute;
        private double faute_provoquee;
        private double balle_perdue;
        /// <summary>
        /// Handled in milliseconds by the minute-string properties, which divide it by 60000.
        /// </summary>
        private double minute;
        private double points;

        private double evaluation;

        /// <summary>
        /// Average shooting figures, kept apart from the int totals that have the same names
        /// without the suffix.
        /// </summary>
        private double tir_reussis_moyen;
        private double tir_tentes_moyen;
        private double trois_pts_reussis_moyen;
        private double trois_pts_tentes_moyen;
        private double lf_reussis_moyen;
        private double lf_tentes_moyen;

        private int id_equipe;
        private int id_championnat;

        private byte type_competition;

        private int _idPays;

        /// <summary>
        /// Composite notes: the row constructor computes them from one row and Update keeps them as
        /// a running mean; the Ajouter methods and Diviser leave them unchanged.
        /// </summary>
        private double noteMVP = 0;
        private double noteDefense = 0;
        /// <summary>
        /// Written only through NoteDefenseMoyenne and read by the average branch of
        /// NoteDefenseCumuleOuMoyen.
        /// </summary>
        private double noteDefenseMoyenne = 0;
        /// <summary>
        /// Number of starts, summed across rows and records rather than averaged.
        /// </summary>
        private int cinq_majeur;

        private Joueur _joueur;
        private Equipe _equipe;

        /// <summary>
        /// Highest phase order seen by the constructor and Update; it starts at 0, so rows with
        /// order 0 leave it at 0.
        /// </summary>
        private byte _ordrePhaseMax = 0;

        #region constructors
        /// <summary>
        /// Builds the figures of one match from a row. Each value goes into both the average field
        /// and the total counter, which agree because with one match the average equals the total.
        /// Any exception from a missing column, a DBNull or an unconvertible value is passed to
        /// Monitoring.Exception and not rethrown. Fields read before the failure keep their values,
        /// and the rest keep their defaults.
        /// </summary>
        public StatistiquesMoyennes(SQLiteDataReader r, byte ordre_phase_game)
        {
            try
            {
                type_competition = Convert.ToByte(r["type_competition"]);
                id_championnat = Convert.ToInt32(r["id_championnat"]);
                id_equipe = Convert.ToInt32(r["id_equipe"]);
                id_joueur = Convert.ToInt32(r["id_joueur"]);
                match_id = Convert.ToInt32(r["match_id"]);
                IdPays = Convert.ToInt32(r["pays_id"]);

                evaluation = Convert.ToInt32(r["evaluation"]);
                balle_perdue = Convert.ToInt32(r["balle_perdue"]);
                faute_provoquee = Convert.ToInt32(r["faute_provoquee"]);
                faute = Convert.ToInt32(r["faute"]);
                interception = Convert.ToInt32(r["interception"]);
                passe_decisive = Convert.ToInt32(r["passe_decisive"]);
                contre = Convert.ToInt32(r["contre"]);
                rebond_off = Convert.ToInt32(r["rebond_off"]);
                rebond_def = Convert.ToInt32(r["rebond_def"]);
                lf_reussis_moyen = Convert.ToInt32(r["lf_reussi"]);
                lf_tentes_moyen = Convert.ToInt32(r["lf_tente"]);
                trois_pts_reussis_moyen = Convert.ToInt32(r["trois_pts_reussi"]);
                trois_pts_tentes_moyen = Convert.ToInt32(r["trois_pts_tente"]);
                tir_reussis_moyen = Convert.ToInt32(r["tir_reussi"]);
                tir_tentes_moyen = Convert.ToInt32(r["tir_tente"]);
                points = Convert.ToInt32(r["points"]);
                minute = Convert.ToInt32(r["minute"]);
                cinq_majeur = Convert.ToInt32(r["cinq_majeur"]);

                _nombreRebondDef = Convert.ToInt32(r["rebond_def"]);
                _nombreRebondOff = Convert.ToInt32(r["rebond_off"]);
                _nombreContres = Convert.ToInt32(r["contre"]);
                _nombrePassesDecisives = Convert.ToInt32(r["passe_decisive"]);
                _nombreFautes = Convert.ToInt32(r["faute"]);
                _nombreFautesProvoquees = Convert.ToInt32(r["faute_provoquee"]);
                _nombreBallesPerdues = Convert.ToInt32(r["balle_perdue"]);
                _evaluationTotale = Convert.ToInt32(r["evaluation"]);
                _nombrePoints = Convert.ToInt32(r["points"]);
                _nombreMinutes = Convert.ToInt32(r["minute"]);
                _nombreInterceptions = Convert.ToInt32(r["interception"]);
                tir_reussi = Convert.ToInt32(r["tir_reussi"]);
                tir_tente = Convert.ToInt32(r["tir_tente"]);
                trois_pts_reussi = Convert.ToInt32(r["trois_pts_reussi"]);
                trois_pts_tente = Convert.ToInt32(r["trois_pts_tente"]);
                lf_reussi = Convert.ToInt32(r["lf_reussi"]);
                lf_tente = Convert.ToInt32(r["lf_tente"]);

                // nb_match is 0 from its initializer, so this counts the row as exactly one match.
                nb_match++;
                // Example: 20 points and an evaluation of 15 give 20 * 0.55 + 15 = 26. Two steals,
                // one block, 5 defensive rebounds and the same evaluation give 2.4 + 1 + 1.5 + 3 =
                // 7.9 for noteDefense.
                noteMVP = points * 0.55 + evaluation;
                noteDefense = interception * 1.2 + contre + 0.3 * rebond_def + 0.2 * evaluation;

                // _ordrePhaseMax is still 0 at this point, so any positive order is taken.
                if (ordre_phase_game > _ordrePhaseMax)
                {
                    _ordrePhaseMax = ordre_phase_game;
                }

            }
            catch (Exception e_)
            {
                Monitoring.Exception(e_, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Empty accumulator for the Ajouter methods; the averages and notes stay 0 until a first
        /// addition recomputes them.
        /// </summary>
        public StatistiquesMoyennes()
        {
            id_joueur = 0;
            id_equipe = 0;
            id_championnat = 0;
            match_id = 0;
            nb_match = 0;
            cinq_majeur = 0;

            _nombreRebondDef = 0;
            _nombreRebondOff = 0;
            _nombreContres = 0;
            _nombrePassesDecisives = 0;
            _nombreFautes = 0;
            _nombreFautesProvoquees = 0;
            _nombreBallesPerdues = 0;
            _evaluationTotale = 0;
            _nombrePoints = 0;
            _nombreMinutes = 0;
            _nombreInterceptions = 0;
            lf_reussi = 0;
            lf_tente = 0;
            tir_reussi = 0;
            tir_tente = 0;
            trois_pts_tente = 0;
            trois_pts_reussi = 0;
        }
        #endregion

        /// <summary>
        /// Folds one more row into an existing accumulator. It adds the row's figures to the
        /// totals, updates both notes as running means, then recomputes every average. Competition,
        /// championship and match ids are zeroed, and the team becomes that of the latest row. The
        /// player and country ids are kept.
        /// </summary>
        public void Update(SQLiteDataReader r, byte ordre_phase_game)
        {
            try
            {
                type_competition = 0;
                id_championnat = 0;
                id_equipe = Convert.ToInt32(r["id_equipe"]);

                _nombreRebondDef += Convert.ToInt32(r["rebond_def"]);
                _nombreRebondOff += Convert.ToInt32(r["rebond_off"]);
                _nombreContres += Convert.ToInt32(r["contre"]);
                _nombrePassesDecisives += Convert.ToInt32(r["passe_decisive"]);
                _nombreFautes += Convert.ToInt32(r["faute"]);
                _nombreFautesProvoquees += Convert.ToInt32(r["faute_provoquee"]);
                _nombreBallesPerdues += Convert.ToInt32(r["balle_perdue"]);
                _evaluationTotale += Convert.ToInt32(r["evaluation"]);
                _nombrePoints += Convert.ToInt32(r["points"]);
                _nombreMinutes += Convert.ToInt32(r["minute"]);
                _nombreInterceptions += Convert.ToInt32(r["interception"]);
                lf_reussi += Convert.ToInt32(r["lf_reussi"]);
                lf_tente += Convert.ToInt32(r["lf_tente"]);
                trois_pts_reussi += Convert.ToInt32(r["trois_pts_reussi"]);
                trois_pts_tente += Convert.ToInt32(r["trois_pts_tente"]);
                tir_reussi += Convert.ToInt32(r["tir_reussi"]);
                tir_tente += Convert.ToInt32(r["tir_tente"]);
                cinq_majeur += Convert.ToInt32(r["cinq_majeur"]);

                if (ordre_phase_game > _ordrePhaseMax)
                {
                    _ordrePhaseMax = ordre_phase_game;
                }


                match_id = 0;
                // Running mean over nb_match + 1 matches. This line must run before nb_match is
                // incremented. Example: a previous note of 20 over 1 match and a new contribution
                // of 30 give (20 * 1 + 30) / 2 = 25. The contribution reads the points and
                // evaluation figures of the new row.
                noteMVP = (noteMVP * nb_match + (Convert.ToInt32(r["points"]) * 0.55 + Convert.ToInt32(r["evaluation"]))) / (nb_match + 1);
                // Same running mean as the line above, applied with the weights the constructor
                // uses for the defensive note.
                noteDefense = (noteDefense * nb_match + (Convert.ToInt32(r["interception"]) * 1.2 + Convert.ToInt32(r["contre"]) + 0.3 * Convert.ToInt32(r["rebond_def"]) + 0.2 * Convert.ToInt32(r["evaluation"]))) / (nb_match + 1);

                // Raised only after both notes, because they need the old count as their weight.
                nb_match++;


                // nb_match already counts this row here, so the averages include it.
                CalculerMoyennes();

            }
            catch (Exception e_)
            {
                Monitoring.Exception(e_, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }
        /// <summary>
        /// Adds one in-memory match record to the totals and counts it as one match. With
        /// maj_moyenne false the average fields lag behind the totals until CalculerMoyennes or
        /// Diviser runs, which suits adding many records and recomputing once. Notes, starter
        /// count, phase order and identifiers are not touched.
        /// </summary>
        public void AjouterStatistiquesGenerales(Statistiques stats, bool maj_moyenne = true)
        {
            _evaluationTotale += stats.Evaluation;
            _nombreBallesPerdues += stats.BallesPerdues;
            _nombreFautesProvoquees += stats.FautesProvoquees;
            _nombreFautes += stats.Fautes;
            _nombreInterceptions += stats.Interceptions;
            _nombrePassesDecisives += stats.PassesDecisives;
            _nombreContres += stats.Contres;
            _nombreRebondOff += stats.RebondsOff;
            _nombreRebondDef += stats.RebondsDef;
            lf_reussi += stats.LfReussis;
            lf_tente += stats.LfTentes;
            trois_pts_reussi += stats.TroisPtsReussi;
            trois_pts_tente += stats.TroisPtsTente;
            tir_reussi += stats.TirsReussis;
            tir_tente += stats.TirsTentes;
            _nombrePoints += stats.Points;
            _nombreMinutes += stats.TempsDeJeu;

            nb_match++;

            if (maj_moyenne)
                CalculerMoyennes();
        }
        /// <summary>
        /// The starter count is added after the general figures; CalculerMoyennes does not read
        /// cinq_majeur, so this order does not change the averages.
        /// </summary>
        public void AjouterStatistiques(StatistiquesJoueur stats, bool maj_moyenne = true)
        {
            AjouterStatistiquesGenerales(stats, maj_moyenne);
            cinq_majeur += stats.CinqMajeur;
        }
        /// <summary>
        /// Merges another accumulator's totals into this one, but nb_match rises by one whatever
        /// the other instance's Nb_match is. Averages computed here therefore divide by the number
        /// of merges. Diviser replaces that divisor and recomputes. The other instance's starter
        /// count, notes and phase order are not merged.
        /// </summary>
        public void AjouterStatistiques(StatistiquesMoyennes stats, bool maj_moyenne = true)
        {
            _evaluationTotale += stats._evaluationTotale;
            _nombreBallesPerdues += stats._nombreBallesPerdues;
            _nombreFautesProvoquees += stats._nombreFautesProvoquees;
            _nombreFautes += stats._nombreFautes;
            _nombreInterceptions += stats._nombreInterceptions;
            _nombrePassesDecisives += stats._nombrePassesDecisives;
            _nombreContres += stats._nombreContres;
            _nombreRebondOff += stats._nombreRebondOff;
            _nombreRebondDef += stats._nombreRebondDef;
            lf_reussi += stats.lf_reussi;
            lf_tente += stats.lf_tente;
            trois_pts_reussi += stats.trois_pts_reussi;
            trois_pts_tente += stats.trois_pts_tente;
            tir_reussi += stats.tir_reussi;
            tir_tente += stats.tir_tente;
            _nombrePoints += stats._nombrePoints;
            _nombreMinutes += stats._nombreMinutes;

            nb_match++;

            if (maj_moyenne)
                CalculerMoyennes();
        }

        /// <summary>
        /// Divides each total by nb_match in floating point, so a count of 0 yields NaN or infinity
        /// instead of an exception. Example: 45 points over 3 matches give points = 15.
        /// </summary>
        private void CalculerMoyennes()
        {
            evaluation = (double)_evaluationTotale / nb_match;
            balle_perdue = (double)_nombreBallesPerdues / nb_match;
            faute_provoquee = (double)_nombreFautesProvoquees / nb_match;
            faute = (double)_nombreFautes / nb_match;
            interception = (double)_nombreInterceptions / nb_match;
            passe_decisive = (double)_nombrePassesDecisives / nb_match;
            contre = (double)_nombreContres / nb_match;
            rebond_off = (double)_nombreRebondOff / nb_match;
            rebond_def = (double)_nombreRebondDef / nb_match;
            points = (double)_nombrePoints / nb_match;
            minute = (double)_nombreMinutes / nb_match;

            tir_reussis_moyen = (double)tir_reussi / nb_match;
            tir_tentes_moyen = (double)tir_tente / nb_match;
            trois_pts_reussis_moyen = (double)trois_pts_reussi / nb_match;
            trois_pts_tentes_moyen = (double)trois_pts_tente / nb_match;
            lf_reussis_moyen = (double)lf_reussi / nb_match;
            lf_tentes_moyen = (double)lf_tente / nb_match;
        }




        /// <summary>
        /// Adds each record in turn, recomputing the averages after each one and once more at the
        /// end, and takes the team of the last record. An empty list leaves the totals and
        /// id_equipe unchanged, and the final CalculerMoyennes divides by the current nb_match,
        /// which gives NaN on a fresh instance.
        /// </summary>
        public void CreerLesStatistiquesMoyennes(System.Collections.Generic.List<StatistiquesJoueur> stats)
        {
            for (int i = 0; i < stats.Count; i++)
            {
                AjouterStatistiques(stats[i]);

                if (i == stats.Count - 1)
                    id_equipe = stats[i].IdEquipe;
            }
            CalculerMoyennes();
        }
        /// <summary>
        /// Replaces the match count with the given divisor and recomputes the averages from the
        /// totals, as CalculerMoyennes does. The parameter shadows the field, hence this.nb_match.
        /// Example: 60 total rebounds with Diviser(4) give 15 per match.
        /// </summary>
        public void Diviser(int nb_match)
        {
            this.nb_match = nb_match;

            balle_perdue = (double)_nombreBallesPerdues / nb_match;
            faute_provoquee = (double)_nombreFautesProvoquees / nb_match;
            faute = (double)_nombreFautes / nb_match;
            interception = (double)_nombreInterceptions / nb_match;
            passe_decisive = (double)_nombrePassesDecisives / nb_match;
            contre = (double)_nombreContres / nb_match;
            rebond_off = (double)_nombreRebondOff / nb_match;
            rebond_def = (double)_nombreRebondDef / nb_match;
            points = (double)_nombrePoints / nb_match;
            minute = (double)_nombreMinutes / nb_match;
            evaluation = (double)_evaluationTotale / nb_match;
            tir_reussis_moyen = (double)tir_reussi / nb_match;
            tir_tentes_moyen = (double)tir_tente / nb_match;
            trois_pts_reussis_moyen = (double)trois_pts_reussi / nb_match;
            trois_pts_tentes_moyen = (double)trois_pts_tente / nb_match;
            lf_reussis_moyen = (double)lf_reussi / nb_match;
            lf_tentes_moyen = (double)lf_tente / nb_match;
        }


        #region propriétés

        public int Nb_Starter
        {
            get { return cinq_majeur; }
        }
        /// <summary>
        /// Share of matches started: 3 starts over 4 matches give 0.75; a count of 0 gives NaN or
        /// infinity.
        /// </summary>
        public double CinqMajeurMoyen
        {
            get { return (double)Nb_Starter / Nb_match; }
        }


        public byte OrdrePhaseMax
        {
            get { return _ordrePhaseMax; }
        }


        public Equipe EquipeObjet
        {
            get { return _equipe; }
            set { _equipe = value; }
        }

        public Joueur Joueur
        {
            get { return _joueur; }
            set { _joueur = value; }
        }

        /// <summary>
        /// The setter changes the divisor without recomputing the averages.
        /// </summary>
        public int Nb_match
        {
            get { return nb_match; }
            set { nb_match = value; }
        }

        public double NoteDefenseMoyenne
        {
            get { return noteDefenseMoyenne; }
            set { noteDefenseMoyenne = value; }
        }
        public int Lf_reussis
        {
            get { return lf_reussi; }
            set { lf_reussi = value; }
        }
        public int Lf_tentes
        {
            get { return lf_tente; }
            set { lf_tente = value; }
        }

        public double Points
        {
            get { return points; }
            set { points = value; }
        }
        /// <summary>
        /// Rounded to one decimal and formatted with the current culture; every *Str property below
        /// follows this pattern.
        /// </summary>
        public string PointsStr
        {
            get { return Math.Round(Points, 1).ToString(); }
        }
        public int Tir_tentes
        {
            get { return tir_tente; }
            set { tir_tente = value; }
        }
        /// <summary>
        /// Computed from the totals rather than the averages, so it is the same in total and
        /// average display. Example: 7 made of 10 attempts give 70; with no attempt it returns 0
        /// instead of dividing.
        /// </summary>
        public double Pourcentage
        {
            get
            {
                if (tir_tente > 0)
                    return 100 * (double)tir_reussi / (double)tir_tente;
                else
                    return 0;
            }
        }
        public string PourcentageStr
        {
            get { return Math.Round(Pourcentage, 1).ToString(); }
        }
        public int Tir_reussis
        {
            get { return tir_reussi; }
            set { tir_reussi = value; }
        }
        public int Trois_pts_tentes
        {
            get { return trois_pts_tente; }
            set { trois_pts_tente = value; }
        }

        public int Trois_pts_reussis
        {
            get { return trois_pts_reussi; }
            set { trois_pts_reussi = value; }
        }
        public double Pourcentage3pts
        {
            get
            {
                if (trois_pts_tente > 0)
                    return 100 * (double)trois_pts_reussi / (double)trois_pts_tente;
                else
                    return 0;
            }
        }
        public string Pourcentage3ptsStr
        {
            get { return Math.Round(Pourcentage3pts, 1).ToString(); }
        }
        /// <summary>
        /// Made/attempted totals joined by a slash, e.g. "7/10".
        /// </summary>
        public string _2pts
        {
            get { return Tir_reussis + "/" + Tir_tentes; }
        }
        public string _3pts
        {
            get { return Trois_pts_reussis + "/" + Trois_pts_tentes; }
        }
        public string _Lf
        {
            get { return Lf_reussis + "/" + Lf_tentes; }
        }
        public double PourcentageLf
        {
            get
            {
                if (lf_tente > 0)
                    return 100 * (double)lf_reussi / (double)lf_tente;
                else
                    return 0;
            }
        }
        public string PourcentageLfStr
        {
            get { return Math.Round(PourcentageLf, 1).ToString(); }
        }
        public string LfReussisMoyenStr
        {
            get { return Math.Round(lf_reussis_moyen, 1).ToString(); }
        }
        public string LfTentesMoyenStr
        {
            get { return Math.Round(lf_tentes_moyen, 1).ToString(); }
        }
        public string TirsReussisMoyenStr
        {
            get { return Math.Round(tir_reussis_moyen, 1).ToString(); }
        }
        public string TirsTentesMoyenStr
        {
            get { return Math.Round(tir_tentes_moyen, 1).ToString(); }
        }
        public string TroisPtsReussisMoyenStr
        {
            get { return Math.Round(trois_pts_reussis_moyen, 1).ToString(); }
        }
        public string TroisPtsTentesMoyenStr
        {
            get { return Math.Round(trois_pts_tentes_moyen, 1).ToString(); }
        }
        public double PassesDecisives
        {
            get { return passe_decisive; }
            set { passe_decisive = value; }
        }
        public string PassesDecisivesStr
        {
            get { return Math.Round(PassesDecisives, 1).ToString(); }
        }
        public double Contres
        {
            get { return contre; }
            set { contre = value; }
        }
        public double RebondsOff
        {
            get { return rebond_off; }
            set { rebond_off = value; }
        }
        public double RebondsDef
        {
            get { return rebond_def; }
            set { rebond_def = value; }
        }

        /// <summary>
        /// Sum of the two per-match averages, not of the totals.
        /// </summary>
        public double Rebonds
        {
            get { return rebond_def + rebond_off; }
        }

        public string RebondsDefStr
        {
            get { return Math.Round(RebondsDef, 1).ToString(); }
        }
        public string ContresStr
        {
            get { return Math.Round(Contres, 1).ToString(); }
        }
        public string RebondsOffStr
        {
            get { return Math.Round(RebondsOff, 1).ToString(); }
        }
        public string RebondsStr
        {
            get { return Math.Round(rebond_def + rebond_off, 1).ToString(); }
        }
        public double BallesPerdues
        {
            get { return balle_perdue; }
            set { balle_perdue = value; }
        }
        public string BallesPerduesStr
        {
            get { return Math.Round(BallesPerdues, 1).ToString(); }
        }
        public double Evaluation
        {
            get { return evaluation; }
            set { evaluation = value; }
        }
        public string EvaluationStr
        {
            get { return Math.Round(Evaluation, 1).ToString(); }
        }
        public int Id_equipe
        {
            get { return id_equipe; }
            set { id_equipe = value; }
        }
        public int Id_championnat
        {
            get { return id_championnat; }
            set { id_championnat = value; }
        }
        public byte TypeCompetition
        {
            get { return type_competition; }
            set { type_competition = value; }
        }

        public int IdPays
        {
            get { return _idPays; }
            set { _idPays = value; }
        }

        public double NoteMVP
        {
            get { return noteMVP; }
            set { noteMVP = value; }
        }
        public double NoteDefense
        {
            get { return noteDefense; }
            set { noteDefense = value; }
        }
        public string NoteDefenseStr
        {
            get { return System.Math.Round(NoteDefense, 1).ToString(); }
        }
        public double Interceptions
        {
            get { return interception; }
            set { interception = value; }
        }
        public string InterceptionsStr
        {
            get { return Math.Round(Interceptions, 1).ToString(); }
        }
        public double Fautes
        {
            get { return faute; }
            set { faute = value; }
        }
        public double FautesProvoquees
        {
            get { return faute_provoquee; }
            set { faute_provoquee = value; }
        }
        public string FautesProvoqueesStr
        {
            get { return Math.Round(FautesProvoquees, 1).ToString(); }
        }
        public string FautesStr
        {
            get { return Math.Round(Fautes, 1).ToString(); }
        }
        public int Match_id
        {
            get { return match_id; }
            set { match_id = value; }
        }
        public int Id_joueur
        {
            get { return id_joueur; }
            set { id_joueur = value; }
        }

        public double Minute
        {
            get { return minute; }
            set { minute = value; }
        }
        public string NombreDeMinutesAVirguleStr
        {
            // Example: a Minute value of 150000 divided by 60000 gives "2.5" minutes.
            get { return Math.Round((double)Minute / 60000, 1).ToString(); }
        }
        /// <summary>
        /// Splits Minute (milliseconds) into whole minutes and truncated seconds. Example: 125400
        /// gives 2 minutes and (125400 - 120000) / 1000 = 5 seconds. Under 10 seconds it pads with
        /// a zero after a literal " : " separator; otherwise the separator comes from
        /// Localisation.GetColon().
        /// </summary>
        public string _MinuteStr
        {
            get
            {
                string retour = "";

                int minutes = Convert.ToInt32(Math.Floor(Minute / 60000));
                int secondes = (int)((Minute - minutes * 60000) / 1000);

                if (secondes < 10)
                {
                    retour = minutes.ToString() + " : 0" + secondes.ToString();
                }
                else
                {
                    retour = minutes.ToString() + Localisation.GetColon() + secondes.ToString();
                }

                return retour;
            }
        }
        #endregion

        #region AfficherLaStatistiqueVoulue
        /// <summary>
        /// Returns the total when type is 1 and the average for 0 or any other value; the double
        /// and string overloads below behave the same way.
        /// </summary>
        private int AfficherLaStatistiqueVoulue(byte type, int value_total, int value_moyenne)
        {
            int retour = 0;
            switch (type)
            {
                case 1:
                    retour = value_total;
                    break;
                case 0:
                default:
                    retour = value_moyenne;
                    break;
            }
            return retour;
        }
        private double AfficherLaStatistiqueVoulue(byte type, double value_total, double value_moyenne)
        {
            double retour = 0;
            switch (type)
            {
                case 1:
                    retour = value_total;
                    break;
                case 0:
                default:
                    retour = value_moyenne;
                    break;
            }
            return retour;
        }
        private string AfficherLaStatistiqueVoulue(byte type, string value_total, string value_moyenne)
        {
            string retour = string.Empty;
            switch (type)
            {
                case 1:
                    retour = value_total;
                    break;
                case 0:
                default:
                    retour = value_moyenne;
                    break;
            }
            return retour;
        }

        /// <summary>
        /// Both arguments are the same value, so the display type changes nothing here; the same
        /// holds for Nb_match, the percentages and the made/attempted strings below.
        /// </summary>
        public int Nb_StarterCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Nb_Starter, Nb_Starter);
        }

        public int Nb_matchCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Nb_match, Nb_match);
        }

        /// <summary>
        /// Lf_reussis is an int and the average is a double, so the double overload is chosen and
        /// the total comes back as a double.
        /// </summary>
        public double Lf_reussisCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Lf_reussis, lf_reussis_moyen);
        }
        public double Lf_tentesCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Lf_tentes, lf_tentes_moyen);
        }
        public string Lf_reussisStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Lf_reussis.ToString(), LfReussisMoyenStr);
        }
        public string Lf_tentesStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Lf_tentes.ToString(), LfTentesMoyenStr);
        }
        public double PointsCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombrePoints, Points);
        }
        public string PointsStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombrePoints.ToString(), PointsStr);
        }
        public double Tir_tentesCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Tir_tentes, tir_tentes_moyen);
        }
        public double Tir_reussisCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Tir_reussis, tir_reussis_moyen);
        }
        public string Tir_tentesStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Tir_tentes.ToString(), TirsTentesMoyenStr);
        }
        public string Tir_reussisStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Tir_reussis.ToString(), TirsReussisMoyenStr);
        }
        public double PourcentageCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Pourcentage, Pourcentage);
        }
        public string PourcentageStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, PourcentageStr, PourcentageStr);
        }
        public double Trois_pts_tentesCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Trois_pts_tentes, trois_pts_tentes_moyen);
        }
        public double Trois_pts_reussisCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Trois_pts_reussis, trois_pts_reussis_moyen);
        }
        public string Trois_pts_tentesStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Trois_pts_tentes.ToString(), TroisPtsTentesMoyenStr);
        }
        public string Trois_pts_reussisStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Trois_pts_reussis.ToString(), TroisPtsReussisMoyenStr);
        }
        public double Pourcentage3ptsCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Pourcentage3pts, Pourcentage3pts);
        }
        public string Pourcentage3ptsStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Pourcentage3ptsStr, Pourcentage3ptsStr);
        }
        public string _2ptsCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _2pts, _2pts);
        }
        public string _3ptsCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _3pts, _3pts);
        }
        public string _LfCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _Lf, _Lf);
        }
        public double PourcentageLfCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, PourcentageLf, PourcentageLf);
        }
        public string PourcentageLfStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, PourcentageLfStr, PourcentageLfStr);
        }
        public double PassesDecisivesCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombrePassesDecisives, PassesDecisives);
        }
        public string PassesDecisivesStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombrePassesDecisives.ToString(), PassesDecisivesStr);
        }
        public double ContresCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombreContres, Contres);
        }
        public double RebondsOffCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombreRebondOff, RebondsOff);
        }
        public double RebondsDefCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombreRebondDef, RebondsDef);
        }
        public string RebondsDefStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombreRebondDef.ToString(), RebondsDefStr);
        }
        /// <summary>
        /// The total branch adds the two int rebound counters; the average branch adds the two
        /// averages.
        /// </summary>
        public double RebondsCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombreRebondDef + _nombreRebondOff, Rebonds);
        }
        public string RebondsStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, (_nombreRebondDef + _nombreRebondOff).ToString(), RebondsStr);
        }
        public string ContresStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombreContres.ToString(), ContresStr);
        }
        public string RebondsOffStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombreRebondOff.ToString(), RebondsOffStr);
        }
        public double BallesPerduesCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombreBallesPerdues, BallesPerdues);
        }
        public string BallesPerduesStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombreBallesPerdues.ToString(), BallesPerduesStr);
        }
        public double EvaluationCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _evaluationTotale, Evaluation);
        }
        public string EvaluationStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _evaluationTotale.ToString(), EvaluationStr);
        }
        public double InterceptionsCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombreInterceptions, Interceptions);
        }
        public string InterceptionsStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombreInterceptions.ToString(), InterceptionsStr);
        }
        public double FautesProvoqueesCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombreFautesProvoquees, FautesProvoquees);
        }
        public string FautesProvoqueesStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombreFautesProvoquees.ToString(), FautesProvoqueesStr);
        }
        public double FautesCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombreFautes, Fautes);
        }
        public string FautesStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombreFautes.ToString(), FautesStr);
        }
        /// <summary>
        /// Both branches are in milliseconds: the total counter or the per-match average.
        /// </summary>
        public double MinuteCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, _nombreMinutes, Minute);
        }
        /// <summary>
        /// The total branch returns noteDefense, which after Update is a running mean rather than a
        /// sum; the average branch returns noteDefenseMoyenne, which only its setter fills.
        /// </summary>
        public double NoteDefenseCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, noteDefense, noteDefenseMoyenne);
        }
        /// <summary>
        /// The total side is printed unrounded, and only the average side is rounded to one
        /// decimal.
        /// </summary>
        public string NoteDefenseStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, noteDefense.ToString(), Math.Round(noteDefenseMoyenne, 1).ToString());
        }
        public string NombreDeMinutesAVirguleStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Math.Round((double)_nombreMinutes / 60000, 1).ToString(), NombreDeMinutesAVirguleStr);
        }
        /// <summary>
        /// The two branches use different formats: decimal minutes from the total for type 1, and
        /// minutes and seconds from _MinuteStr for the average.
        /// </summary>
        public string _MinuteStrCumuleOuMoyen(byte type_affichage)
        {
            return AfficherLaStatistiqueVoulue(type_affichage, Math.Round((double)_nombreMinutes / 60000, 1).ToString(), _MinuteStr);
        }
        #endregion


    }
}
