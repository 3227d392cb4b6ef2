/*
 * Gathers one team's hall figures for one match: the match, team and hall ids, a Place for
 * attendance and ticket takings, an Animation, a Boutique and an Entretien. The constructors
 * either start every part empty, build the parts from one long list of values, or pass a single
 * SQLite row to each part. In_recettes adds ticket and shop takings, Out_recettes adds animation
 * spending and upkeep cost, and total_recettes adds those two; all three are recomputed from the
 * current parts on each read.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Clubs.Salle
{
    public class Salle_Affluence
    {

        /// <summary>
        /// Identity of this record. Only id_match and id_equipe have setters; _id_salle is fixed by
        /// the constructors.
        /// </summary>
        private int id_match;
        private int id_equipe;
        private int _id_salle;
        private Place affluence;
        private Animation animation;
        private Boutique boutique;
        private Entretien entretien;

        /// <summary>
        /// Every part is created empty, so the computed totals can be read straight away. The Place
        /// part contributes 0 to In_recettes.
        /// </summary>
        public Salle_Affluence(int id_match, int id_eq, int id_salle)
        {
            this.id_match = id_match;
            this.id_equipe = id_eq;
            this._id_salle = id_salle;
            this.affluence = new Place();
            this.animation = new Animation();
            this.boutique = new Boutique();
            this.entretien = new Entretien();
        }

        /// <summary>
        /// Takes the sud counters first, but Place's constructor takes est first, so the call below
        /// reorders them by name. Boutique receives eight product figures in the order ballons,
        /// maillots, casquettes, sodas, frites, sandwichs, bieres, echarpes. Animation gets
        /// cheerleaders, mascotte and speaker, and Entretien gets buvette, boutiques and tribunes.
        /// </summary>
        public Salle_Affluence(int id_salle, int id_match, int id_eq, int total_affluence, int total_place_salle, double total_recettes_affluence,
                                    int affluence_sud_1, int affluence_sud_2, int affluence_sud_3, int affluence_sud_4, int affluence_sud_5,
                                    int affluence_est_1, int affluence_est_2, int affluence_est_3, int affluence_est_4, int affluence_est_5,
                                    int affluence_nord_1, int affluence_nord_2, int affluence_nord_3, int affluence_nord_4, int affluence_nord_5,
                                    int affluence_ouest_1, int affluence_ouest_2, int affluence_ouest_3, int affluence_ouest_4, int affluence_ouest_5,
                                    int affluence_sudEst_1, int affluence_sudEst_2, int affluence_sudEst_3, int affluence_sudEst_4, int affluence_sudEst_5,
                                    int affluence_sudOuest_1, int affluence_sudOuest_2, int affluence_sudOuest_3, int affluence_sudOuest_4, int affluence_sudOuest_5,
                                    int affluence_nordEst_1, int affluence_nordEst_2, int affluence_nordEst_3, int affluence_nordEst_4, int affluence_nordEst_5,
                                    int affluence_nordOuest_1, int affluence_nordOuest_2, int affluence_nordOuest_3, int affluence_nordOuest_4, int affluence_nordOuest_5,
                                    double boutique_recettes, double buvette_recettes, double animations_recettes, double entretien_recettes,
                                    double boutique_ballons_recettes, double boutique_maillots_recettes, double boutique_casquettes_recettes, double boutique_sodas_recettes,
                                    double boutique_frites_recettes, double boutique_sandwichs_recettes, double boutique_bieres_recettes, double boutique_echarpes_recettes,
                                    double places_recettes, double entretien_buvette_recettes, double entretien_boutiques_recettes, double entretien_tribunes_recettes,
                                    double in_recettes, double out_recettes, double animations_cheerleaders_recettes, double animations_mascotte_recettes, double animations_speaker_recettes)
        {
            try
            {
                // Ids are assigned before any nested constructor runs, so they keep their values
                // even if a later step fails.
                this._id_salle = id_salle;
                this.id_match = id_match;
                this.id_equipe = id_eq;
                this.affluence = new Place(total_recettes_affluence, affluence_est_1, affluence_est_2, affluence_est_3, affluence_est_4, affluence_est_5,
                                                            affluence_sud_1, affluence_sud_2, affluence_sud_3, affluence_sud_4, affluence_sud_5,
                                                            affluence_nord_1, affluence_nord_2, affluence_nord_3, affluence_nord_4, affluence_nord_5,
                                                            affluence_ouest_1, affluence_ouest_2, affluence_ouest_3, affluence_ouest_4, affluence_ouest_5,
                                                            affluence_sudEst_1, affluence_sudEst_2, affluence_sudEst_3, affluence_sudEst_4, affluence_sudEst_5,
                                                            affluence_sudOuest_1, affluence_sudOuest_2, affluence_sudOuest_3, affluence_sudOuest_4, affluence_sudOuest_5,
                                                            affluence_nordEst_1, affluence_nordEst_2, affluence_nordEst_3, affluence_nordEst_4, affluence_nordEst_5,
                                                            affluence_nordOuest_1, affluence_nordOuest_2, affluence_nordOuest_3, affluence_nordOuest_4, affluence_nordOuest_5, total_place_salle);

                this.animation = new Animation(animations_cheerleaders_recettes, animations_mascotte_recettes, animations_speaker_recettes);
                this.boutique = new Boutique(boutique_ballons_recettes, boutique_maillots_recettes, boutique_casquettes_recettes, boutique_sodas_recettes,
                                                                        boutique_frites_recettes, boutique_sandwichs_recettes, boutique_bieres_recettes, boutique_echarpes_recettes);

                this.entretien = new Entretien(entretien_buvette_recettes, entretien_boutiques_recettes, entretien_tribunes_recettes);

            }
            catch (Exception ex)
            {
                // If a nested constructor throws, the exception goes to Monitoring.Exception and
                // the parts not yet assigned stay null. Reading In_recettes or Out_recettes would
                // then throw NullReferenceException.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Passes the same row to Place and to the three other parts. There is no catch here, so a
        /// failing column read throws to the caller.
        /// </summary>
        public Salle_Affluence(System.Data.SQLite.SQLiteDataReader r)
        {
            this.id_match = Convert.ToInt32(r["id_match"]);
            this.id_equipe = Convert.ToInt32(r["id_equipe"]);
            this._id_salle = Convert.ToInt32(r["id_salle"]);
            this.affluence = new Place(r);
            this.animation = new Animation(r);
            this.boutique = new Boutique(r);
            this.entretien = new Entretien(r);
        }


        /// <summary>
        /// Ticket takings plus shop takings, recomputed on each read; for example 4000 + 1000 gives
        /// 5000.
        /// </summary>
        public double In_recettes
        {
            get
            {
                return ((double)(affluence.Recettes + boutique.Recettes));
            }
        }

        /// <summary>
        /// Animation spending plus upkeep cost, taken as the parts report them.
        /// </summary>
        public double Out_recettes
        {
            get
            {
                return (double)(animation.Depenses + entretien.CoutEntretien);
            }
        }


        /// <summary>
        /// Adds Out_recettes to In_recettes as they stand: an In of 5000 and an Out of 1200 give
        /// 6200.
        /// </summary>
        public double total_recettes
        {
            get
            {
                return In_recettes + Out_recettes;
            }

        }

        public int Id_match
        {
            get
            {
                return this.id_match;
            }

            set
            {
                this.id_match = value;
            }
        }

        public int Id_equipe
        {
            get
            {
                return this.id_equipe;
            }

            set
            {
                this.id_equipe = value;
            }
        }

        /// <summary>
        /// Any part can be replaced through its setter. Setting one to null makes the computed
        /// totals throw NullReferenceException.
        /// </summary>
        public Place Affluence
        {
            get
            {
                return this.affluence;
            }

            set
            {
                this.affluence = value;
            }
        }

        public Animation Animation
        {
            get
            {
                return this.animation;
            }

            set
            {
                this.animation = value;
            }
        }

        public Boutique Boutique
        {
            get
            {
                return this.boutique;
            }

            set
            {
                this.boutique = value;
            }
        }

        public Entretien Entretien
        {
            get
            {
                return this.entretien;
            }

            set
            {
                this.entretien = value;
            }
        }

        /// <summary>
        /// Read-only; the hall id is set only by the constructors.
        /// </summary>
        public int IdSalle
        {
            get
            {
                return _id_salle;
            }
        }
    }
}
