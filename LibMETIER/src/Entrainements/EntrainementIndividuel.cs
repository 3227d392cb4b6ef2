using System;
using System.Data.SQLite;
using LibMETIER.Equipes;
using LibMETIER.Joueurs;

namespace LibMETIER.Entrainements
{
    // A player's individual training (row of DYN_joueur_entrainement). IDProfil -1 and TypeEntrainementSpecifique 50 mean no profile and no specific work.
    public class EntrainementIndividuel
    {
        public EntrainementIndividuel(SQLiteDataReader r)
        {
            IdJoueur = Convert.ToInt32(r["id_joueur"]);
            IDEquipe = Convert.ToInt32(r["id_equipe"]);
            EstEnRepos = Convert.ToInt32(r["en_repos"]) == 1;
            Intensite = Convert.ToByte(r["intensite"]);
            TypeEntrainementSpecifique = Convert.ToByte(r["type_entrainement_specifique"]);
            IDProfil = Convert.ToInt32(r["id_profil"]);
            PosteSecondaireTravaille = Convert.ToByte(r["poste_secondaire_travaille"]);
        }

        // Default training: same intensity as a new team training (Entrainement).
        public EntrainementIndividuel(Joueur joueur, Equipe equipe)
        {
            Joueur = joueur;
            IdJoueur = joueur.EtatCivil.IdJoueur;
            IDEquipe = equipe.IdEquipe;
            Intensite = 2;
            IDProfil = -1;
            TypeEntrainementSpecifique = 50;
        }

        public Joueur Joueur { get; set; }
        public int IdJoueur { get; set; }
        public int IDEquipe { get; set; }
        public bool EstEnRepos { get; set; }
        public byte Intensite { get; set; }
        public byte TypeEntrainementSpecifique { get; set; }
        public int IDProfil { get; set; }
        public byte PosteSecondaireTravaille { get; set; }
    }
}
