/*
 * Holds the attendance and ticket takings of one hall for a match: a takings amount, the hall's
 * seat count, and forty attendance counters, five per zone across eight zones (sud, est, nord,
 * ouest and the four diagonals). An instance can be built empty, from explicit values, or from a
 * SQLite row with one column per counter. Total_affluence adds the forty counters on every read,
 * so setting any counter changes the next total. Nothing ties the counters to the seat count or to
 * the takings: each value is stored as given.
 */
using System;

namespace LibMETIER.Equipes.Clubs.Salle
{
    public class Place
    {
        /// <summary>
        /// Takings for this match's attendance. They are stored as given and not derived from the
        /// counters; Salle_Affluence.In_recettes adds them to the shop takings.
        /// </summary>
        private double recettes;

        /// <summary>
        /// Sud zone counters, numbered 1 to 5. They are parameters 7 to 11 of the full constructor,
        /// which lists est first, and the row constructor fills them from columns affluence_sud_1
        /// to affluence_sud_5.
        /// </summary>
        private int affluence_sud_1;
        private int affluence_sud_2;
        private int affluence_sud_3;
        private int affluence_sud_4;
        private int affluence_sud_5;

        /// <summary>
        /// Est zone counters 1 to 5. They are parameters 2 to 6 of the full constructor, right
        /// after the takings, and come from columns affluence_est_1 to affluence_est_5.
        /// </summary>
        private int affluence_est_1;
        private int affluence_est_2;
        private int affluence_est_3;
        private int affluence_est_4;
        private int affluence_est_5;

        /// <summary>
        /// Nord zone counters 1 to 5, at parameters 12 to 16 of the full constructor and in columns
        /// affluence_nord_1 to affluence_nord_5.
        /// </summary>
        private int affluence_nord_1;
        private int affluence_nord_2;
        private int affluence_nord_3;
        private int affluence_nord_4;
        private int affluence_nord_5;

        /// <summary>
        /// Ouest zone counters 1 to 5, at parameters 17 to 21 of the full constructor and in
        /// columns affluence_ouest_1 to affluence_ouest_5.
        /// </summary>
        private int affluence_ouest_1;
        private int affluence_ouest_2;
        private int affluence_ouest_3;
        private int affluence_ouest_4;
        private int affluence_ouest_5;

        /// <summary>
        /// Seat capacity of the hall. It is the last argument of the full constructor and is read
        /// from column total_places_salle. It is not part of Total_affluence, and no code here
        /// checks that attendance stays at or below it.
        /// </summary>
        private int _totalPlacesSalle;
        /// <summary>
        /// SudEst counters 1 to 5 are parameters 22 to 26 of the full constructor, and sudOuest
        /// follows at 27 to 31. Both are read from the columns of the same names.
        /// </summary>
        private int affluence_sudEst_1;
        private int affluence_sudEst_2;
        private int affluence_sudEst_3;
        private int affluence_sudEst_4;
        private int affluence_sudEst_5;
        private int affluence_sudOuest_1;
        private int affluence_sudOuest_2;
        private int affluence_sudOuest_3;
        private int affluence_sudOuest_4;
        private int affluence_sudOuest_5;
        /// <summary>
        /// NordEst counters are parameters 32 to 36 and nordOuest counters are 37 to 41, directly
        /// before the capacity. Each is read from the column of the same name.
        /// </summary>
        private int affluence_nordEst_1;
        private int affluence_nordEst_2;
        private int affluence_nordEst_3;
        private int affluence_nordEst_4;
        private int affluence_nordEst_5;
        private int affluence_nordOuest_1;
        private int affluence_nordOuest_2;
        private int affluence_nordOuest_3;
        private int affluence_nordOuest_4;
        private int affluence_nordOuest_5;

        /// <summary>
        /// Read and written as is. A new value changes neither a counter nor Total_affluence.
        /// </summary>
        public double Recettes
        {
            get
            {
                return this.recettes;
            }

            set
            {
                this.recettes = value;
            }
        }

        /// <summary>
        /// Each counter property below passes straight through to its field with no validation.
        /// Negative or very large values are stored and then summed by Total_affluence on its next
        /// read.
        /// </summary>
        public int Affluence_sud_1
        {
            get
            {
                return this.affluence_sud_1;
            }

            set
            {
                this.affluence_sud_1 = value;
            }
        }

        public int Affluence_sud_2
        {
            get
            {
                return this.affluence_sud_2;
            }

            set
            {
                this.affluence_sud_2 = value;
            }
        }

        public int Affluence_sud_3
        {
            get
            {
                return this.affluence_sud_3;
            }

            set
            {
                this.affluence_sud_3 = value;
            }
        }

        public int Affluence_sud_4
        {
            get
            {
                return this.affluence_sud_4;
            }

            set
            {
                this.affluence_sud_4 = value;
            }
        }

        public int Affluence_sud_5
        {
            get
            {
                return this.affluence_sud_5;
            }

            set
            {
                this.affluence_sud_5 = value;
            }
        }

        /// <summary>
        /// Est counters are exposed the same way. Properties follow field declaration order, not
        /// the full constructor's parameter order, so they are no guide to argument positions.
        /// </summary>
        public int Affluence_est_1
        {
            get
            {
                return this.affluence_est_1;
            }

            set
            {
                this.affluence_est_1 = value;
            }
        }

        public int Affluence_est_2
        {
            get
            {
                return this.affluence_est_2;
            }

            set
            {
                this.affluence_est_2 = value;
            }
        }

        public int Affluence_est_3
        {
            get
            {
                return this.affluence_est_3;
            }

            set
            {
                this.affluence_est_3 = value;
            }
        }

        public int Affluence_est_4
        {
            get
            {
                return this.affluence_est_4;
            }

            set
            {
                this.affluence_est_4 = value;
            }
        }

        public int Affluence_est_5
        {
            get
            {
                return this.affluence_est_5;
            }

            set
            {
                this.affluence_est_5 = value;
            }
        }

        /// <summary>
        /// Nord setters change Total_affluence directly, because the total is recomputed from the
        /// fields on each read rather than cached.
        /// </summary>
        public int Affluence_nord_1
        {
            get
            {
                return this.affluence_nord_1;
            }

            set
            {
                this.affluence_nord_1 = value;
            }
        }

        public int Affluence_nord_2
        {
            get
            {
                return this.affluence_nord_2;
            }

            set
            {
                this.affluence_nord_2 = value;
            }
        }

        public int Affluence_nord_3
        {
            get
            {
                return this.affluence_nord_3;
            }

            set
            {
                this.affluence_nord_3 = value;
            }
        }

        public int Affluence_nord_4
        {
            get
            {
                return this.affluence_nord_4;
            }

            set
            {
                this.affluence_nord_4 = value;
            }
        }

        public int Affluence_nord_5
        {
            get
            {
                return this.affluence_nord_5;
            }

            set
            {
                this.affluence_nord_5 = value;
            }
        }

        /// <summary>
        /// Ouest counters. Together with sud, est and nord they make up the first twenty of the
        /// forty values that Total_affluence sums.
        /// </summary>
        public int Affluence_ouest_1
        {
            get
            {
                return this.affluence_ouest_1;
            }

            set
            {
                this.affluence_ouest_1 = value;
            }
        }

        public int Affluence_ouest_2
        {
            get
            {
                return this.affluence_ouest_2;
            }

            set
            {
                this.affluence_ouest_2 = value;
            }
        }

        public int Affluence_ouest_3
        {
            get
            {
                return this.affluence_ouest_3;
            }

            set
            {
                this.affluence_ouest_3 = value;
            }
        }

        public int Affluence_ouest_4
        {
            get
            {
                return this.affluence_ouest_4;
            }

            set
            {
                this.affluence_ouest_4 = value;
            }
        }

        public int Affluence_ouest_5
        {
            get
            {
                return this.affluence_ouest_5;
            }

            set
            {
                this.affluence_ouest_5 = value;
            }
        }

        /// <summary>
        /// Setting the capacity leaves every counter unchanged, so a capacity smaller than the
        /// current Total_affluence is accepted.
        /// </summary>
        public int TotalPlacesSalle
        {
            get
            {
                return this._totalPlacesSalle;
            }

            set
            {
                this._totalPlacesSalle = value;
            }
        }

        /// <summary>
        /// SudEst counters follow the same pass-through pattern as the four main zones, five per
        /// zone, each also summed by Total_affluence.
        /// </summary>
        public int Affluence_sudEst_1
        {
            get
            {
                return this.affluence_sudEst_1;
            }

            set
            {
                this.affluence_sudEst_1 = value;
            }
        }

        public int Affluence_sudEst_2
        {
            get
            {
                return this.affluence_sudEst_2;
            }

            set
            {
                this.affluence_sudEst_2 = value;
            }
        }

        public int Affluence_sudEst_3
        {
            get
            {
                return this.affluence_sudEst_3;
            }

            set
            {
                this.affluence_sudEst_3 = value;
            }
        }

        public int Affluence_sudEst_4
        {
            get
            {
                return this.affluence_sudEst_4;
            }

            set
            {
                this.affluence_sudEst_4 = value;
            }
        }

        public int Affluence_sudEst_5
        {
            get
            {
                return this.affluence_sudEst_5;
            }

            set
            {
                this.affluence_sudEst_5 = value;
            }
        }

        /// <summary>
        /// SudOuest counters: five pass-through values, read from and written to their fields with
        /// no check.
        /// </summary>
        public int Affluence_sudOuest_1
        {
            get
            {
                return this.affluence_sudOuest_1;
            }

            set
            {
                this.affluence_sudOuest_1 = value;
            }
        }

        public int Affluence_sudOuest_2
        {
            get
            {
                return this.affluence_sudOuest_2;
            }

            set
            {
                this.affluence_sudOuest_2 = value;
            }
        }

        public int Affluence_sudOuest_3
        {
            get
            {
                return this.affluence_sudOuest_3;
            }

            set
            {
                this.affluence_sudOuest_3 = value;
            }
        }

        public int Affluence_sudOuest_4
        {
            get
            {
                return this.affluence_sudOuest_4;
            }

            set
            {
                this.affluence_sudOuest_4 = value;
            }
        }

        public int Affluence_sudOuest_5
        {
            get
            {
                return this.affluence_sudOuest_5;
            }

            set
            {
                this.affluence_sudOuest_5 = value;
            }
        }

        /// <summary>
        /// NordEst counters, exposed the same way; the row constructor fills them from columns
        /// affluence_nordEst_1 to affluence_nordEst_5.
        /// </summary>
        public int Affluence_nordEst_1
        {
            get
            {
                return this.affluence_nordEst_1;
            }

            set
            {
                this.affluence_nordEst_1 = value;
            }
        }

        public int Affluence_nordEst_2
        {
            get
            {
                return this.affluence_nordEst_2;
            }

            set
            {
                this.affluence_nordEst_2 = value;
            }
        }

        public int Affluence_nordEst_3
        {
            get
            {
                return this.affluence_nordEst_3;
            }

            set
            {
                this.affluence_nordEst_3 = value;
            }
        }

        public int Affluence_nordEst_4
        {
            get
            {
                return this.affluence_nordEst_4;
            }

            set
            {
                this.affluence_nordEst_4 = value;
            }
        }

        public int Affluence_nordEst_5
        {
            get
            {
                return this.affluence_nordEst_5;
            }

            set
            {
                this.affluence_nordEst_5 = value;
            }
        }

        /// <summary>
        /// NordOuest counters: the last five of the forty, and the last group summed by
        /// Total_affluence.
        /// </summary>
        public int Affluence_nordOuest_1
        {
            get
            {
                return this.affluence_nordOuest_1;
            }

            set
            {
                this.affluence_nordOuest_1 = value;
            }
        }

        public int Affluence_nordOuest_2
        {
            get
            {
                return this.affluence_nordOuest_2;
            }

            set
            {
                this.affluence_nordOuest_2 = value;
            }
        }

        public int Affluence_nordOuest_3
        {
            get
            {
                return this.affluence_nordOuest_3;
            }

            set
            {
                this.affluence_nordOuest_3 = value;
            }
        }

        public int Affluence_nordOuest_4
        {
            get
            {
                return this.affluence_nordOuest_4;
            }

            set
            {
                this.affluence_nordOuest_4 = value;
            }
        }

        public int Affluence_nordOuest_5
        {
            get
            {
                return this.affluence_nordOuest_5;
            }

            set
            {
                this.affluence_nordOuest_5 = value;
            }
        }

        /// <summary>
        /// Leaves every counter, the takings and the capacity at 0, so Total_affluence reads 0.0.
        /// Salle_Affluence uses it when it starts a match record with no figures yet.
        /// </summary>
        public Place() { }

        /// <summary>
        /// Parameter order differs from field order: takings first, then est, sud, nord, ouest,
        /// sudEst, sudOuest, nordEst and nordOuest with indexes 1 to 5 each, then capacity as the
        /// 42nd argument. Callers must pass est before sud. Swapping two zones still compiles,
        /// because every counter is an int.
        /// </summary>
        public Place(double recette, int affluence_est_1, int affluence_est_2, int affluence_est_3, int affluence_est_4, int affluence_est_5,
                                int affluence_sud_1, int affluence_sud_2, int affluence_sud_3, int affluence_sud_4, int affluence_sud_5,
                                int affluence_nord_1, int affluence_nord_2, int affluence_nord_3, int affluence_nord_4, int affluence_nord_5,
                                int affluence_ouest_1, int affluence_ouest_2, int affluence_ouest_3, int affluence_ouest_4, int affluence_ouest_5,
                                int affluence_sudEst_1, int affluence_sudEst_2, int affluence_sudEst_3, int affluence_sudEst_4, int affluence_sudEst_5,
                                int affluence_sudOuest_1, int affluence_sudOuest_2, int affluence_sudOuest_3, int affluence_sudOuest_4, int affluence_sudOuest_5,
                                int affluence_nordEst_1, int affluence_nordEst_2, int affluence_nordEst_3, int affluence_nordEst_4, int affluence_nordEst_5,
                                int affluence_nordOuest_1, int affluence_nordOuest_2, int affluence_nordOuest_3, int affluence_nordOuest_4, int affluence_nordOuest_5, int total_places_salle)
        {
            // Assignments are made by name, so their order here has no effect on the result.
            this.recettes = recette;
            this._totalPlacesSalle = total_places_salle;

            this.affluence_est_1 = affluence_est_1;
            this.affluence_est_2 = affluence_est_2;
            this.affluence_est_3 = affluence_est_3;
            this.affluence_est_4 = affluence_est_4;
            this.affluence_est_5 = affluence_est_5;

            this.affluence_nord_1 = affluence_nord_1;
            this.affluence_nord_2 = affluence_nord_2;
            this.affluence_nord_3 = affluence_nord_3;
            this.affluence_nord_4 = affluence_nord_4;
            this.affluence_nord_5 = affluence_nord_5;

            this.affluence_ouest_1 = affluence_ouest_1;
            this.affluence_ouest_2 = affluence_ouest_2;
            this.affluence_ouest_3 = affluence_ouest_3;
            this.affluence_ouest_4 = affluence_ouest_4;
            this.affluence_ouest_5 = affluence_ouest_5;

            this.affluence_sud_1 = affluence_sud_1;
            this.affluence_sud_2 = affluence_sud_2;
            this.affluence_sud_3 = affluence_sud_3;
            this.affluence_sud_4 = affluence_sud_4;
            this.affluence_sud_5 = affluence_sud_5;

            this.affluence_sudEst_1 = affluence_sudEst_1;
            this.affluence_sudEst_2 = affluence_sudEst_2;
            this.affluence_sudEst_3 = affluence_sudEst_3;
            this.affluence_sudEst_4 = affluence_sudEst_4;
            this.affluence_sudEst_5 = affluence_sudEst_5;

            this.affluence_sudOuest_1 = affluence_sudOuest_1;
            this.affluence_sudOuest_2 = affluence_sudOuest_2;
            this.affluence_sudOuest_3 = affluence_sudOuest_3;
            this.affluence_sudOuest_4 = affluence_sudOuest_4;
            this.affluence_sudOuest_5 = affluence_sudOuest_5;

            this.affluence_nordEst_1 = affluence_nordEst_1;
            this.affluence_nordEst_2 = affluence_nordEst_2;
            this.affluence_nordEst_3 = affluence_nordEst_3;
            this.affluence_nordEst_4 = affluence_nordEst_4;
            this.affluence_nordEst_5 = affluence_nordEst_5;

            this.affluence_nordOuest_1 = affluence_nordOuest_1;
            this.affluence_nordOuest_2 = affluence_nordOuest_2;
            this.affluence_nordOuest_3 = affluence_nordOuest_3;
            this.affluence_nordOuest_4 = affluence_nordOuest_4;
            this.affluence_nordOuest_5 = affluence_nordOuest_5;
        }

        /// <summary>
        /// Reads one row that has a column per counter plus Places_recettes and total_places_salle.
        /// There is no try/catch, so a missing column, or a value Convert cannot turn into a
        /// number, throws to the caller and no object is produced.
        /// </summary>
        public Place(System.Data.SQLite.SQLiteDataReader r)
        {
            // Takings come from column Places_recettes, not from a column named after the field.
            recettes = Convert.ToDouble(r["Places_recettes"]);

            affluence_sud_1 = Convert.ToInt32(r["affluence_sud_1"]);
            affluence_sud_2 = Convert.ToInt32(r["affluence_sud_2"]);
            affluence_sud_3 = Convert.ToInt32(r["affluence_sud_3"]);
            affluence_sud_4 = Convert.ToInt32(r["affluence_sud_4"]);
            affluence_sud_5 = Convert.ToInt32(r["affluence_sud_5"]);

            affluence_est_1 = Convert.ToInt32(r["affluence_est_1"]);
            affluence_est_2 = Convert.ToInt32(r["affluence_est_2"]);
            affluence_est_3 = Convert.ToInt32(r["affluence_est_3"]);
            affluence_est_4 = Convert.ToInt32(r["affluence_est_4"]);
            affluence_est_5 = Convert.ToInt32(r["affluence_est_5"]);

            affluence_nord_1 = Convert.ToInt32(r["affluence_nord_1"]);
            affluence_nord_2 = Convert.ToInt32(r["affluence_nord_2"]);
            affluence_nord_3 = Convert.ToInt32(r["affluence_nord_3"]);
            affluence_nord_4 = Convert.ToInt32(r["affluence_nord_4"]);
            affluence_nord_5 = Convert.ToInt32(r["affluence_nord_5"]);

            affluence_ouest_1 = Convert.ToInt32(r["affluence_ouest_1"]);
            affluence_ouest_2 = Convert.ToInt32(r["affluence_ouest_2"]);
            affluence_ouest_3 = Convert.ToInt32(r["affluence_ouest_3"]);
            affluence_ouest_4 = Convert.ToInt32(r["affluence_ouest_4"]);
            affluence_ouest_5 = Convert.ToInt32(r["affluence_ouest_5"]);

            affluence_sudEst_1 = Convert.ToInt32(r["affluence_sudEst_1"]);
            affluence_sudEst_2 = Convert.ToInt32(r["affluence_sudEst_2"]);
            affluence_sudEst_3 = Convert.ToInt32(r["affluence_sudEst_3"]);
            affluence_sudEst_4 = Convert.ToInt32(r["affluence_sudEst_4"]);
            affluence_sudEst_5 = Convert.ToInt32(r["affluence_sudEst_5"]);

            affluence_sudOuest_1 = Convert.ToInt32(r["affluence_sudOuest_1"]);
            affluence_sudOuest_2 = Convert.ToInt32(r["affluence_sudOuest_2"]);
            affluence_sudOuest_3 = Convert.ToInt32(r["affluence_sudOuest_3"]);
            affluence_sudOuest_4 = Convert.ToInt32(r["affluence_sudOuest_4"]);
            affluence_sudOuest_5 = Convert.ToInt32(r["affluence_sudOuest_5"]);

            affluence_nordEst_1 = Convert.ToInt32(r["affluence_nordEst_1"]);
            affluence_nordEst_2 = Convert.ToInt32(r["affluence_nordEst_2"]);
            affluence_nordEst_3 = Convert.ToInt32(r["affluence_nordEst_3"]);
            affluence_nordEst_4 = Convert.ToInt32(r["affluence_nordEst_4"]);
            affluence_nordEst_5 = Convert.ToInt32(r["affluence_nordEst_5"]);

            affluence_nordOuest_1 = Convert.ToInt32(r["affluence_nordOuest_1"]);
            affluence_nordOuest_2 = Convert.ToInt32(r["affluence_nordOuest_2"]);
            affluence_nordOuest_3 = Convert.ToInt32(r["affluence_nordOuest_3"]);
            affluence_nordOuest_4 = Convert.ToInt32(r["affluence_nordOuest_4"]);
            affluence_nordOuest_5 = Convert.ToInt32(r["affluence_nordOuest_5"]);

            // Capacity is read last, so an error on any earlier column ends construction before it
            // is read.
            _totalPlacesSalle = Convert.ToInt32(r["total_places_salle"]);
        }


        /// <summary>
        /// Adds the forty counters in int arithmetic and returns the sum as a double, so the result
        /// is always a whole number. For example, sud_1 = 120 and est_3 = 80 with all other
        /// counters at 0 give 200.0. Neither the capacity nor the takings take part.
        /// </summary>
        public double Total_affluence
        {
            get
            {
                return affluence_est_1 + affluence_est_2 + affluence_est_3 + affluence_est_4 + affluence_est_5
                                + affluence_sud_1 + affluence_sud_2 + affluence_sud_3 + affluence_sud_4 + affluence_sud_5
                                + affluence_ouest_1 + affluence_ouest_2 + affluence_ouest_3 + affluence_ouest_4 + affluence_ouest_5
                                + affluence_nord_1 + affluence_nord_2 + affluence_nord_3 + affluence_nord_4 + affluence_nord_5

                                + affluence_sudEst_1 + affluence_sudEst_2 + affluence_sudEst_3 + affluence_sudEst_4 + affluence_sudEst_5
                                + affluence_sudOuest_1 + affluence_sudOuest_2 + affluence_sudOuest_3 + affluence_sudOuest_4 + affluence_sudOuest_5
                                + affluence_nordEst_1 + affluence_nordEst_2 + affluence_nordEst_3 + affluence_nordEst_4 + affluence_nordEst_5
                                + affluence_nordOuest_1 + affluence_nordOuest_2 + affluence_nordOuest_3 + affluence_nordOuest_4 + affluence_nordOuest_5;
            }
        }
    }
}
