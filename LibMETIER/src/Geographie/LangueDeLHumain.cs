/*
 * Holds one language known by a player, coach or referee and its learning level, built either from
 * given values or from one SQLite reader row. The reading constructor switches on the type byte to
 * one of three loaders that read a different id column and write the type byte themselves. A
 * failed read is logged, not rethrown. ProgressionDeLaLangue then raises the level by a gain that
 * shrinks as the level rises and grows with morale.
 */
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Geographie
{
    /// <summary>
    /// Language known by a player, coach or referee, with its learning level.
    /// </summary>
    public class LangueDeLHumain
    {
        /// <summary>
        /// These values are compared, as bytes, with the type passed to the reading constructor;
        /// the loaders write the same 0, 1 and 2 as literals.
        /// </summary>
        public enum Type : byte
        {
            Joueur = 0,
            Coach = 1,
            Arbitre = 2
        }

        //attributs de la classe
        private int _id;
        private int _idHumain;
        /// <summary>
        /// A loader sets 0, 1 or 2, but the value constructor and the setter store any byte given.
        /// </summary>
        private byte _typeHumain;
        private int _idLangue;
        /// <summary>
        /// ProgressionDeLaLangue never lifts this above 95, but the constructors and setter do not
        /// limit it.
        /// </summary>
        private float _apprentissage;

        /// <summary>
        /// The id stays 0 for objects built in memory. Rows loaded from the database get 1.
        /// </summary>
        public LangueDeLHumain(int id_humain, int id_langue, float apprentissage, byte type_humain)
        {
            this._id = 0;
            this._idHumain = id_humain;
            this._idLangue = id_langue;
            this._apprentissage = apprentissage;
            this._typeHumain = type_humain;
        }

        /// <summary>
        /// The type selects which id column is read: id_joueur, id_coach or id_arbitre. An unknown
        /// type leaves every field at default.
        /// </summary>
        public LangueDeLHumain(System.Data.SQLite.SQLiteDataReader r, byte type)
        {
            switch (type)
            {
                case (byte)Type.Joueur:
                    this.ChargerJoueur(r);
                    break;
                case (byte)Type.Coach:
                    this.ChargerCoachs(r);
                    break;
                case (byte)Type.Arbitre:
                    this.ChargerArbitres(r);
                    break;
            }

        }

        private void ChargerJoueur(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                // Every loaded row gets id 1, not the row's own id.
                this._id = 1;
                // If a column is missing or cannot be converted, control jumps to the catch: _id
                // is already 1 and later fields keep their defaults.
                this._idHumain = System.Convert.ToInt32(r["id_joueur"]);
                this._idLangue = System.Convert.ToInt32(r["id_langue"]);
                this._typeHumain = 0;
                this._apprentissage = System.Convert.ToSingle(r["apprentissage"]);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChargerJoueur"));
            }
        }

        private void ChargerCoachs(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                this._id = 1;
                this._idHumain = System.Convert.ToInt32(r["id_coach"]);
                this._idLangue = System.Convert.ToInt32(r["id_langue"]);
                this._typeHumain = 1;
                this._apprentissage = System.Convert.ToSingle(r["apprentissage"]);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChargerCoachs"));
            }
        }

        private void ChargerArbitres(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                this._id = 1;
                this._idHumain = System.Convert.ToInt32(r["id_arbitre"]);
                this._idLangue = System.Convert.ToInt32(r["id_langue"]);
                this._typeHumain = 2;
                this._apprentissage = System.Convert.ToSingle(r["apprentissage"]);
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChargerArbitres"));
            }
        }

        /// <summary>
        /// Méthode permettant de faire progresser la langue
        /// </summary>
        /// <param name="moral"></param>
        public void ProgressionDeLaLangue(double moral)
        {
            // A level at or above 95, including one set higher through the setter, is left
            // unchanged.
            if (this._apprentissage < 95)
            {
                // The base gain decays with the level: 6.61 at level 0, about 3.28 at level 50
                // (6.61 × e^-0.7).
                double valeur = 6.61 * Math.Exp(-0.014 * this._apprentissage);
                // The morale factor is 1 at a morale of about 78, so lower morale shrinks the gain
                // and higher morale enlarges it; at morale 50 it is about 0.896, giving a gain
                // near 2.94 at level 50.
                double coef_moral = 0.0037 * moral + 0.7112;
                valeur = valeur * coef_moral;
                // The factor turns negative below a morale of about -192, and at level 0 the gain
                // passes 9 above a morale of about 176; the clamp keeps a step within 0 to 9.
                if (valeur < 0)
                    valeur = 0;
                else if (valeur > 9)
                    valeur = 9;

                this._apprentissage = this._apprentissage + (float)valeur;
                // A gain near the top can go past the cap, for example 93 + 2.5, so the result is
                // brought back to 95.
                if (this._apprentissage > 95)
                    this._apprentissage = 95;
            }
        }

        //Getters et Setters

        public int IdHumain
        {
            get
            {
                return _idHumain;
            }

            set
            {
                _idHumain = value;
            }
        }

        public int Id
        {
            get
            {
                return _id;
            }

            set
            {
                _id = value;
            }
        }

        public byte TypeHumain
        {
            get
            {
                return _typeHumain;
            }

            set
            {
                _typeHumain = value;
            }
        }

        public int IdLangue
        {
            get
            {
                return _idLangue;
            }

            set
            {
                _idLangue = value;
            }
        }

        public float Apprentissage
        {
            get
            {
                return _apprentissage;
            }

            set
            {
                // No range check here, so a value above 95 stops all later progression.
                _apprentissage = value;
            }
        }
    }
}
