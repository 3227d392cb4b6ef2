/*
 * Holds a team's four satisfaction and renown scores. The property setters clamp each score into
 * 0..100, but both constructors write the fields directly, so values passed in or read from the
 * database are kept as they are until they are assigned through a property.
 */
namespace LibMETIER.Objectifs
{
    using System;
    using System.Data.SQLite;
    using LibTRANSVERSE.Helper;
    public class Satisfaction
    {
        private int id_equipe;
        public int Id_equipe { get => id_equipe; set => id_equipe = value; }

        /// <summary>
        /// Example: assigning 130 stores 100, assigning -5 stores 0, and 42.5 is kept unchanged.
        /// </summary>
        private float renommee_mondiale; public float Renommee_mondiale { get => renommee_mondiale; set => renommee_mondiale = BornerUnParametre(value, 100f, 0f); }
        private float renommee_champ; public float Renommee_champ { get => renommee_champ; set => renommee_champ = BornerUnParametre(value, 100f, 0f); }
        private float satisfaction_supporter; public float Satisfaction_supporter { get => satisfaction_supporter; set => satisfaction_supporter = BornerUnParametre(value, 100f, 0f); }
        private float satisfaction_dirigeant; public float Satisfaction_dirigeant { get => satisfaction_dirigeant; set => satisfaction_dirigeant = BornerUnParametre(value, 100f, 0f); }
        /// <summary>
        /// The arguments come in the order dirigeant, supporter, champ, mondiale, the reverse of
        /// the property declarations.
        /// </summary>
        public Satisfaction(int id_equipe, float satisfaction_dirigeant, float satisfaction_supporter, float renommee_champ, float renommee_mondiale)
        {
            this.id_equipe = id_equipe;
            this.satisfaction_dirigeant = satisfaction_dirigeant;
            this.satisfaction_supporter = satisfaction_supporter;
            this.renommee_champ = renommee_champ;
            this.renommee_mondiale = renommee_mondiale;
        }

        /// <summary>
        /// When a read fails it is logged; the fields read before it keep their values and the rest
        /// stay 0.
        /// </summary>
        public Satisfaction(SQLiteDataReader r)
        {
            try
            {
                id_equipe = Convert.ToInt32(r["id_equipe"]);
                satisfaction_dirigeant = (Convert.ToSingle(r["satisfaction_dirigeant"]));
                satisfaction_supporter = (Convert.ToSingle(r["satisfaction_supporter"]));
                renommee_champ = (Convert.ToSingle(r["renommee_champ"]));
                renommee_mondiale = (Convert.ToSingle(r["renommee_mondiale"]));
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }
        /// <summary>
        /// Returns a unchanged when min &lt;= a &lt;= max. A NaN fails both comparisons and is
        /// returned unchanged.
        /// </summary>
        private static float BornerUnParametre(float a, float max, float min)
        {
            float retour = a;

            if (a > max)
            {
                retour = max;
            }
            else if (a < min)
            {
                retour = min;
            }

            return retour;
        }
    }
}
