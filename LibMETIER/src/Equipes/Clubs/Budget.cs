/*
 * Keeps a team's budget figures: the income lines, the wage bill, and an initial and a current
 * total. It is filled either from explicit amounts or from one SQLite row whose column names
 * differ from the field names. Only the reader constructor traps exceptions. It reports them to
 * Monitoring and leaves the fields it had not yet reached at zero.
 */
using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Equipes.Clubs
{
    public class Budget
    {
        #region Fields
        private int id_equipe;
        private int centre_formation;
        private int subvention;
        private int sponsor;
        private int sponsor_collectivite;
        private int droit_tv;
        private int masse_salariale;
        /// <summary>
        /// The total as it was at construction; budget_actuel is the one expected to move
        /// afterwards.
        /// </summary>
        private int budget_init;
        private int budget_actuel;
        #endregion

        #region Proprietes
        public int Id_equipe
        {
            get { return id_equipe; }
            set { id_equipe = value; }
        }

        public int Centre_formation
        {
            get { return centre_formation; }
            set { centre_formation = value; }
        }

        public int Subvention
        {
            get { return subvention; }
            set { subvention = value; }
        }

        public int Sponsor
        {
            get { return sponsor; }
            set { sponsor = value; }
        }

        public int Sponsor_collectivite
        {
            get { return sponsor_collectivite; }
            set { sponsor_collectivite = value; }
        }

        public int Droit_tv
        {
            get { return droit_tv; }
            set { droit_tv = value; }
        }

        public int Masse_salariale
        {
            get { return masse_salariale; }
            set { masse_salariale = value; }
        }

        public int Budget_init
        {
            get { return budget_init; }
            set { budget_init = value; }
        }

        public int Budget_actuel
        {
            get { return budget_actuel; }
            set { budget_actuel = value; }
        } 
        #endregion

        /// <summary>
        /// Constructeur a ne pas utiliser
        /// </summary>
        /// <param name="id_equipe">Id de l'équipe</param>
        public Budget(int id_equipe)
        {
            // Only the team id is set; every amount stays at 0, including both budget totals.
            this.id_equipe = id_equipe;
        }

        /// <summary>
        /// No amount is checked or combined here; each argument is stored as passed.
        /// </summary>
        public Budget(int id_equipe,
                      int centre_formation,
                      int subvention,
                      int sponsor,
                      int sponsor_collectivite,                       
                      int droit_tv,
                      int masse_salariale,
                      int budget_init)
        {
            this.id_equipe = id_equipe;
            this.subvention = subvention;
            this.sponsor = sponsor;
            this.sponsor_collectivite = sponsor_collectivite;
            this.droit_tv = droit_tv;
            this.masse_salariale = masse_salariale;
            this.budget_init = budget_init;
            // The current budget starts out equal to the initial one. For example, budget_init
            // 5000000 gives budget_actuel 5000000 until something changes it.
            this.budget_actuel = budget_init;
            this.centre_formation = centre_formation;
        }

        /// <summary>
        /// The column names are not the field names: subvention reads "subventions", sponsor reads
        /// "sponsoring", sponsor_collectivite reads "sponsoring_collectivite" and droit_tv reads
        /// "droits_tv". The current budget is read from its own column and is not copied from the
        /// initial one.
        /// </summary>
        public Budget(SQLiteDataReader r)
        {
            try
            {
                this.id_equipe = Convert.ToInt32(r["id_equipe"]);
                this.subvention = Convert.ToInt32(r["subventions"]);
                this.sponsor = Convert.ToInt32(r["sponsoring"]);
                this.sponsor_collectivite = Convert.ToInt32(r["sponsoring_collectivite"]);
                this.droit_tv = Convert.ToInt32(r["droits_tv"]);
                this.masse_salariale = Convert.ToInt32(r["masse_salariale"]);
                this.budget_init = Convert.ToInt32(r["budget_init"]);
                this.budget_actuel = Convert.ToInt32(r["budget_actuel"]);
                this.centre_formation = Convert.ToInt32(r["centre_formation"]);
            }
            catch (Exception lException)
            {
                // The label is the runtime type name followed by " > " and the method name, so a
                // failure is reported against this constructor. Fields assigned before the failing
                // column keep their values.
                Monitoring.Exception(lException, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

    }
}
