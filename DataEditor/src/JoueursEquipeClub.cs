/*
 * Holds one club-team player row for display. The constructor copies the given identity and stats
 * into fields, fetches the matching Joueur from the player service by id, and resolves a flag
 * image link from that Joueur's own recorded nationality. Every property is a plain get/set over
 * its field, except Joueur, which is read-only.
 */
using System.Windows;
using System.Windows.Controls;
using LibMETIER.Joueurs;
using LibTRANSVERSE;


namespace DataEditor
{
    public class JoueursEquipeClub
    {
        private int _id;
        private string _prenomj;
        private string _nomj;
        /// <summary>
        /// Built once in the constructor, so setting Nom or Prenom later does not update it.
        /// </summary>
        private string _nomComplet;
        private int _nationalite;
        private string _sourcepays;
        private int _taille;
        private string _poste;
        private double _moyenne;
        private string _sourceEtoile;
        private int _age;
        private Joueur _joueur;

        public JoueursEquipeClub(int aid, string aPrenom, string aNom, int anationalite, int ataille, string aposte, double amoyenne, int aAge, double fat, double forme)
        {
            _id = aid;
            _nomj = aNom;
            _prenomj = aPrenom;
            // For example, "Jean" and "Dupont" give "Jean Dupont".
            _nomComplet = aPrenom + " " + aNom;
            _nationalite = anationalite;
            _taille = ataille;
            _poste = aposte;
            _moyenne = amoyenne;
            _age = aAge;
            _nationalite = anationalite;
            // The lookup result is dereferenced on the next line, so aid must identify a player
            // the service can return.
            _joueur =SVC.Joueurs.Joueurs_SVC.RechercherJoueurParId(aid);

            // The flag comes from the looked-up player's EtatCivil.Nationalite, not from the
            // anationalite argument, so ImgSource and Nationalite can disagree.
            _sourcepays = SVC.PaysSVC.Pays_SVC.GetDrapeauLink(_joueur.EtatCivil.Nationalite);
        }

        public int Age
        {
            get { return _age; }
            set { _age = value; }
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int Nationalite
        {
            get { return _nationalite; }
            set { _nationalite = value; }
        }
        
        /// <summary>
        /// The constructor never sets this, so it is null until assigned.
        /// </summary>
        public string SourceEtoile
        {
            get { return _sourceEtoile; }
            set { _sourceEtoile = value; }
        }

        public string Nom
        {
            get { return _nomj; }
            set { _nomj = value; }
        }


        public string NomComplet
        {
            get { return _nomComplet; }
            set { _nomComplet = value; }
        }

         public string Prenom
        {
            get { return _prenomj; }
            set { _prenomj = value; }
        }

         public int Taille
         {
             get { return _taille; }
             set { _taille = value; }
         }

         public string Poste
         {
             get { return _poste; }
             set { _poste = value; }
         }

        public double Moyenne
         {
             get { return _moyenne; }
             set { _moyenne = value; }
         }

        public string ImgSource
         {
             get { return _sourcepays; }
             set { _sourcepays = value; }
         }

         /// <summary>
         /// There is no setter, so the player fetched in the constructor stays attached to this
         /// row.
         /// </summary>
         public Joueur Joueur
         {
             get { return _joueur; }
         }
    }


}
