/*
 * Represents one player's entry in a team lineup. It ties a player id to a team id, with playing
 * time and byte-coded tactic, position and role. It can also carry an attached match-player
 * object, which only ToString uses. Instances are built either from explicit values or from a
 * database row read through SQLiteDataReader.
 */
using System;
using System.Data.SQLite;
using LibMETIER.Matchs;

namespace LibMETIER.Equipes
{
    public class CompositionEquipe
    {
        private int _id;
        private int _idJoueur;
        private int _idEquipe;
        private int _tempsJeu;
        private Byte _tactique;
        private Byte _poste;
        private Byte _role;
        private JoueurMatch _joueurObjetMatch;

        public int Id
        {
            get {return _id;}
            set{_id = value;}
        }
        public int IdJoueur
        {
            get{return _idJoueur;}
            set{_idJoueur = value;}
        }
        public int IdEquipe
        {
            get{return _idEquipe;}
            set{_idEquipe = value;}
        }
        public int TempsJeu 
        {
            get{return _tempsJeu;} 
            set{_tempsJeu = value;}
        }
        public Byte Tactique
        {
            get { return _tactique; }
            set { _tactique = value; }
        }
        public Byte Poste
        {
            get { return _poste; }
            set { _poste = value; }
        }
        public Byte Role 
        { 
            get { return _role; }
            set { _role = value; }
        }
        public JoueurMatch JoueurObjetMatch
        {
            get { return _joueurObjetMatch; }
            set { _joueurObjetMatch = value; }
        }

        /// <summary>
        /// Id starts at 0 and JoueurObjetMatch at null; both change afterwards only through their
        /// setters.
        /// </summary>
        public CompositionEquipe(int id_equipe, int id_joueur, int temps_jeu, Byte tactique, Byte poste, Byte role)
        {
            _idEquipe =  id_equipe;
            _idJoueur = id_joueur;
            _tempsJeu = temps_jeu;
            _id = 0;
            _tactique = tactique;
            _poste = poste;
            _role = role;
            _joueurObjetMatch = null;
        }

        /// <summary>
        /// Columns are read in the order shown. If one conversion fails (a missing or null column,
        /// or a byte column outside 0..255 for Convert.ToByte), the exception is logged and
        /// swallowed, so every field after it keeps its default 0. JoueurObjetMatch is left null.
        /// </summary>
        public CompositionEquipe(SQLiteDataReader r)
        {
            try
            {
                _idEquipe = Convert.ToInt32(r["id_equipe"]);
                _idJoueur = Convert.ToInt32(r["id_joueur"]);
                _tempsJeu = Convert.ToInt32(r["temps_jeu"]);
                _id = Convert.ToInt32(r["id"]);
                _tactique = Convert.ToByte(r["tactique"]);
                _poste = Convert.ToByte(r["poste"]);
                _role = Convert.ToByte(r["role"]);
            }
            catch (Exception ex) { LibTRANSVERSE.Helper.Monitoring.Exception(ex, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod(".ctor")); }
        }

        /// <summary>
        /// Prefixes the position byte. Without an attached match player it falls back to the player
        /// id and the full type name: poste 3 and player 12 give "3 - 12
        /// LibMETIER.Equipes.CompositionEquipe".
        /// </summary>
        public override string ToString()
        {
            if (_joueurObjetMatch != null)
                return _poste + " - " + _joueurObjetMatch.ToString();
            else
                return _poste + " - " + _idJoueur + " " + this.GetType();
        }
    }
}
