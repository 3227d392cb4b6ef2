/*
 * Describes one draft pick of a championship: the team holding it, its round, year and position,
 * the team that first owned it, the chosen player, and two further team ids for transfer and
 * player origin. It can be built empty, from values or from a SQLite row, and every field stays
 * settable afterwards.
 */
using System;
using System.Data.SQLite;
using System.Data.Common;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs
{
    public class DraftPick
    {
        int _id;
        int _idt;
        byte _tour;
        int _annee;
        int _position;
        int _idt_initiale;
        int _joueur_choisi;
        int _id_championnat;
        int _idtTransfert;
        int _idtOrigineJoueur;

        /// <summary>
        /// Empty pick with every field at 0, for callers that set the properties one by one.
        /// </summary>
        public DraftPick()
        {
        }

        /// <summary>
        /// No transfer value is passed here, so IdtTransfert starts equal to the holder idt;
        /// idt_initiale is given separately.
        /// </summary>
        public DraftPick(int id,int idt,byte tour,int annee,int position,int idt_initiale,int joueur_choisi,int id_championnat,int idt_origine_joueur)
        {
            _id = id;
            _idt = idt;
            _tour = tour;
            _annee = annee;
            _position = position;
            _idt_initiale = idt_initiale;
            _joueur_choisi = joueur_choisi;
            _id_championnat = id_championnat;
            _idtOrigineJoueur = idt_origine_joueur;
            _idtTransfert = idt;
        }

        /// <summary>
        /// Unlike the value constructor, this one reads idt_transfert from its own column instead
        /// of copying idt. A failing column is logged and leaves that field and the later ones at
        /// 0.
        /// </summary>
        public DraftPick(SQLiteDataReader r)
        {
            
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _idt = Convert.ToInt32(r["idt"]);
                // The round is a byte, so a value above 255 fails the conversion and lands in the
                // catch.
                _tour = Convert.ToByte(r["tour"]);
                _annee = Convert.ToInt32(r["annee"]);
                _position = Convert.ToInt32(r["position"]);
                _idt_initiale = Convert.ToInt32(r["idt_initiale"]);
                _joueur_choisi = Convert.ToInt32(r["joueur_choisi"]);
                _id_championnat = Convert.ToInt32(r["id_championnat"]);
                _idtTransfert = Convert.ToInt32(r["idt_transfert"]);
                _idtOrigineJoueur = Convert.ToInt32(r["idt_origine_joueur"]);
            }
            catch (Exception e) { Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor")); }

        }

        public int id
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

        public int idt
        {
            get
            {
                return _idt;
            }
            set
            {
                _idt = value;
            }
        }

        public byte tour
        {
            get
            {
                return _tour;
            }
            set
            {
                _tour = value;
            }
        }

        public int annee
        {
            get
            {
                return _annee;
            }
            set
            {
                _annee = value;
            }
        }

        public int position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }

        public int idt_initiale
        {
            get
            {
                return _idt_initiale;
            }
            set
            {
                _idt_initiale = value;
            }
        }

        public int joueur_choisi
        {
            get
            {
                return _joueur_choisi;
            }
            set
            {
                _joueur_choisi = value;
            }
        }

        public int id_championnat
        {
            get
            {
                return _id_championnat;
            }
            set
            {
                _id_championnat = value;
            }
        }

        public int IdtOrigineJoueur
        {
            get
            {
                return _idtOrigineJoueur;
            }
            set
            {
                _idtOrigineJoueur = value;
            }
        }

        public int IdtTransfert
        {
            get
            {
                return _idtTransfert;
            }
            set
            {
                _idtTransfert = value;
            }
        }
    }
}
