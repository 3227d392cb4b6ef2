/*
 * Specializes an affinity between a player and a team, letting either side be the one who likes.
 * IdEquipe and IdJoueur read TypePersonneQuiAime to decide which of the two stored ids belongs to
 * the team and which to the player.
 */
using LibMETIER.Humains.Affinites;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Humains.Affinites
{
    public class AffiniteJoueurEquipe : Affinite
    {
        public AffiniteJoueurEquipe(byte type_affinite, byte valeur_affinite, byte type_personne_qui_aime, byte type_personne_aimee, int id_personne_qui_aime, int id_personne_aimee) : base(type_affinite, valeur_affinite, type_personne_qui_aime, type_personne_aimee, id_personne_qui_aime, id_personne_aimee)
        {

        }
        public AffiniteJoueurEquipe(System.Data.SQLite.SQLiteDataReader r) : base(r)
        {

        }

        public int IdEquipe
        {
            get
            {
                // When the team is not the one who likes, it is taken to be the one liked; the
                // getter also returns IdPersonneAimee for any other liker type.
                if (this.TypePersonneQuiAime == (byte)Affinite.TypePersonne.Equipe)
                    return this.IdPersonneQuiAime;
                else
                    return this.IdPersonneAimee;
            }
        }

        public int IdJoueur
        {
            get
            {
                // Mirrors IdEquipe: if the liker is a player its id is returned, otherwise the
                // liked side's id.
                if (this.TypePersonneQuiAime == (byte)Affinite.TypePersonne.Joueur)
                    return this.IdPersonneQuiAime;
                else
                    return this.IdPersonneAimee;
            }
        }
    }
}
