/*
 * Holds one message's columns as plain fields with get/set properties, filled from a
 * SQLiteDataReader row, from another MessageEmail, or from explicit values. CreerObjetMessageEmail
 * is the entry point for rows: it reads the type column and builds a MessageEmail,
 * MessageEmailImportant or MessageEmailBloquant, handing each the same reader. Each filling
 * constructor catches its own exceptions and passes them to Monitoring.Exception, so construction
 * never fails outright; fields assigned before the failure keep their values and the rest stay at
 * their defaults.
 */
using System;
using System.Data.SQLite;

using LibTRANSVERSE.Helper;

namespace LibMETIER.Messagerie
{
    public class MessageEmail
    {
        #region Constantes

        /// <summary>
        /// Prefix for the log messages of the reader and copy constructors; the value-list
        /// constructor logs the runtime type name instead.
        /// </summary>
        private const string nomClasse = "MessageEmail";

        #endregion

        #region Attributs

        private Int32 _id;

        private String _auteur;

        private String _sujet;

        private DateTime _date;

        /// <summary>
        /// Kept as the integer read from the lu column, not as a Boolean.
        /// </summary>
        private Int32 _lu;

        /// <summary>
        /// CreerObjetMessageEmail compares the same column against 5 000 and 10 000 to choose the
        /// class.
        /// </summary>
        private Int32 _type;

        private String _info_comple;

        private Int32 _info2;

        private Int32 _info3;

        private Int32 _info4;

        private Int32 _info5;

        private Int32 _info6;

        private Int32 _info7;

        private Int32 _info8;

        private Int32 _info9;

        private Boolean _interactionEffectuee;

        #endregion

        #region Accesseurs / Mutateurs

        public Int32 Id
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

        public String Auteur
        {
            get
            {
                return _auteur;
            }
            set
            {
                _auteur = value;
            }
        }

        public String Sujet
        {
            get
            {
                return _sujet;
            }
            set
            {
                _sujet = value;
            }
        }

        public DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
            }
        }

        public Int32 Lu
        {
            get
            {
                return _lu;
            }
            set
            {
                _lu = value;
            }
        }

        /// <summary>
        /// Setting TypeEmail on an existing object does not change its class, which is fixed when
        /// CreerObjetMessageEmail builds it.
        /// </summary>
        public Int32 TypeEmail
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        public String Info_comple
        {
            get
            {
                return _info_comple;
            }
            set
            {
                _info_comple = value;
            }
        }

        public Int32 Info2
        {
            get
            {
                return _info2;
            }
            set
            {
                _info2 = value;
            }
        }

        public Int32 Info3
        {
            get
            {
                return _info3;
            }
            set
            {
                _info3 = value;
            }
        }

        public Int32 Info4
        {
            get
            {
                return _info4;
            }
            set
            {
                _info4 = value;
            }
        }

        public Int32 Info5
        {
            get
            {
                return _info5;
            }
            set
            {
                _info5 = value;
            }
        }

        public Int32 Info6
        {
            get
            {
                return _info6;
            }
            set
            {
                _info6 = value;
            }
        }

        public Int32 Info7
        {
            get
            {
                return _info7;
            }
            set
            {
                _info7 = value;
            }
        }

        public Int32 Info8
        {
            get
            {
                return _info8;
            }
            set
            {
                _info8 = value;
            }
        }

        public Int32 Info9
        {
            get
            {
                return _info9;
            }
            set
            {
                _info9 = value;
            }
        }

        public Boolean InteractionEffectuee
        {
            get
            {
                return _interactionEffectuee;
            }
            set
            {
                _interactionEffectuee = value;
            }
        }

        #endregion

        #region Constructeur(s)

        /// <summary>
        /// Reads each column by name, in the order below. A missing column or a value that cannot
        /// convert throws; the catch logs it and every later field keeps its default (0, null,
        /// DateTime.MinValue, false). For example, a failure on info3 leaves info3 through
        /// interaction_effectuee unset, while id through info2 are already filled.
        /// </summary>
        public MessageEmail(SQLiteDataReader r)
        {
            try
            {
                _id = Convert.ToInt32(r["id"]);
                _sujet = Convert.ToString(r["sujet"]);
                _auteur = Convert.ToString(r["auteur"]);
                _type = Convert.ToInt32(r["type"]);
                _date = Convert.ToDateTime(r["date"]);
                _lu = Convert.ToInt32(r["lu"]);
                _info_comple = Convert.ToString(r["info_comple"]);
                _info2 = Convert.ToInt32(r["info2"]);
                _info3 = Convert.ToInt32(r["info3"]);
                _info4 = Convert.ToInt32(r["info4"]);
                _info5 = Convert.ToInt32(r["info5"]);
                _info6 = Convert.ToInt32(r["info6"]);
                _info7 = Convert.ToInt32(r["info7"]);
                _info8 = Convert.ToInt32(r["info8"]);
                _info9 = Convert.ToInt32(r["info9"]);
                // For a numeric value, 0 gives false and any other number true.
                _interactionEffectuee = Convert.ToBoolean(r["interaction_effectuee"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > Constructeur depuis SQLiteDataReader");
            }
        }

        /// <summary>
        /// Leaves every field at its default; values are then set through the properties.
        /// </summary>
        public MessageEmail()
        {

        }

        /// <summary>
        /// Copies through the public properties. Every field is a value type or a string, so the
        /// copy shares no mutable state with its source. A null copie throws on the first read,
        /// which is caught and logged, leaving all fields at their defaults.
        /// </summary>
        public MessageEmail(MessageEmail copie)
        {
            try
            {
                _id = copie.Id;
                _sujet = copie.Sujet;
                _auteur = copie.Auteur;
                _type = copie.TypeEmail;
                _date = copie.Date;
                _lu = copie.Lu;
                _info_comple = copie.Info_comple;
                _info2 = copie.Info2;
                _info3 = copie.Info3;
                _info4 = copie.Info4;
                _info5 = copie.Info5;
                _info6 = copie.Info6;
                _info7 = copie.Info7;
                _info8 = copie.Info8;
                _info9 = copie.Info9;
                _interactionEffectuee = copie.InteractionEffectuee;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nomClasse + " > Constructeur copie");
            }
        }

        /// <summary>
        /// Arguments run sujet then auteur, the reverse of the property order, so positional
        /// callers must keep that order. The catch builds its log text from GetType(), the runtime
        /// type.
        /// </summary>
        public MessageEmail(Int32 id, String sujet, String auteur, Int32 type, DateTime date, Int32 lu, String info_comple,
            Int32 info2, Int32 info3, Int32 info4, Int32 info5, Int32 info6, Int32 info7, Int32 info8, Int32 info9,
            Boolean interaction_effectuee)
        {
            try
            {
                _id = id;
                _sujet = sujet;
                _auteur = auteur;
                _type = type;
                _date = date;
                _lu = lu;
                _info_comple = info_comple;
                _info2 = info2;
                _info3 = info3;
                _info4 = info4;
                _info5 = info5;
                _info6 = info6;
                _info7 = info7;
                _info8 = info8;
                _info9 = info9;
                _interactionEffectuee = interaction_effectuee;
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        #endregion

        #region Méthodes publiques

        /// <summary>
        /// Below 5 000 gives MessageEmail, 5 000 to 9 999 gives MessageEmailImportant, and 10 000
        /// or more gives MessageEmailBloquant. For example, 4 999 gives a plain MessageEmail and 10
        /// 000 a MessageEmailBloquant; negative codes fall in the first branch.
        /// </summary>
        public static MessageEmail CreerObjetMessageEmail(SQLiteDataReader r)
        {
            MessageEmail msg = null;

            // Convert.ToInt16 throws for a value outside the Int16 range or one that cannot
            // convert, and nothing here catches it, so the exception reaches the caller.
            Int16 type = Convert.ToInt16(r["type"]);

            // Email normal
            if (type < 5_000)
                msg = new MessageEmail(r);

            // Email de type "important"
            else if (type < 10_000)
                msg = new MessageEmailImportant(r);

            // Email de type "bloquant"
            else
                msg = new MessageEmailBloquant(r);

            // Every branch assigns msg, so the initial null is never returned.
            return msg;
        }

        #endregion
    }
}
