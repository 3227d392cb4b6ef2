/*
 * Specializes an affinity between a player and a city, letting either side be the one who likes.
 * IdVille and IdJoueur pick the matching stored id by checking TypePersonneQuiAime.
 */
using LibMETIER.Humains.Affinites;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Humains.Affinites
{
    public class AffiniteJoueurVille : Affinite
    {
        public AffiniteJoueurVille(byte type_affinite, byte valeur_affinite, byte type_personne_qui_aime, byte type_personne_aimee, int id_personne_qui_aime, int id_personne_aimee) : base(type_affinite, valeur_affinite, type_personne_qui_aime, type_personne_aimee, id_personne_qui_aime, id_personne_aimee)
        {

        }
        public AffiniteJoueurVille(System.Data.SQLite.SQLiteDataReader r) : base(r)
        {

        }

        public int IdVille
        {
            get
            {
                // If the city is not the liker, its id is taken from the liked side; any other
                // liker type also returns IdPersonneAimee.
                if (this.TypePersonneQuiAime == (byte)Affinite.TypePersonne.Ville)
                    return this.IdPersonneQuiAime;
                else
                    return this.IdPersonneAimee;
            }
        }

        public int IdJoueur
        {
            get
            {
                // Mirrors IdVille for the player side: a player liker returns its own id,
                // otherwise the liked side's id.
                if (this.TypePersonneQuiAime == (byte)Affinite.TypePersonne.Joueur)
                    return this.IdPersonneQuiAime;
                else
                    return this.IdPersonneAimee;
            }
        }
    }
}
