/*
 * Serializable record of one match result between the sides named joueur and autre: team ids, home
 * flag, averages, renown, scores, competition, match id and whether the match was simulated.
 */
using System;
namespace LibMETIER.Online.OffLineStorage
{
    /// <summary>
    /// The attribute marks the type for .NET runtime serialization, which stores all its fields.
    /// </summary>
    [Serializable]
    public class AjoutResultatMatch : InformationEchouee
    {
        public bool isSimule;

        public int id_equipe_joueur;

        public int id_equipe_autre;

        public bool is_equipe_joueur_a_domicile;

        public double moyenne_equipe_autre;

        public double moyenne_equipe_joueur;

        public int renommee_equipe_autre;

        public int renommee_equipe_joueur;

        public int score_equipe_autre;

        public int score_equipe_joueur;

        public int id_competition;

        public int id_match;

        /// <summary>
        /// Parameters list the autre side before the joueur side for averages, renown and scores,
        /// and id_match comes second. Swapping two same-typed arguments still compiles.
        /// </summary>
        public AjoutResultatMatch(bool isSimule, int id_match, int id_equipe_joueur, int id_equipe_autre, bool is_equipe_joueur_a_domicile, double moyenne_equipe_autre, double moyenne_equipe_joueur, int renommee_equipe_autre, int renommee_equipe_joueur, int score_equipe_autre, int score_equipe_joueur, int id_competition)
        {
            this.isSimule = isSimule;
            this.id_match = id_match;
            this.id_equipe_joueur = id_equipe_joueur;
            this.id_equipe_autre = id_equipe_autre;
            this.is_equipe_joueur_a_domicile = is_equipe_joueur_a_domicile;
            this.moyenne_equipe_autre = moyenne_equipe_autre;
            this.moyenne_equipe_joueur = moyenne_equipe_joueur;
            this.renommee_equipe_autre = renommee_equipe_autre;
            this.renommee_equipe_joueur = renommee_equipe_joueur;
            this.score_equipe_autre = score_equipe_autre;
            this.score_equipe_joueur = score_equipe_joueur;
            this.id_competition = id_competition;
        }
    }
}
