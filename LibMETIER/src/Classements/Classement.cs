/*
 * Holds a team's standing in one competition phase (team, competition, phase, year, wins, losses,
 * points and position), plus two subclasses that load from a SQLite row and keep a per-journee
 * history of position and points. Classement is the flat common form: its constructors copy from
 * either subclass, from a ClassementPoule, or from a history state paired with a team id. The
 * subclasses write their history list to a string through String_Utils.SerializeObject and read it
 * back from the "historique" column. An empty string stands for an empty history in both
 * directions, so a save and a reload give back the same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibTRANSVERSE.Helper;


namespace LibMETIER.Classements
{
    public class Classement
    {
        private int _id;
        private int _idEquipe;
        private int _idCompetition;
        /// <summary>
        /// Wins, losses and points are bytes, so each holds 0 to 255; the SQLite constructors fail
        /// on larger column values through Convert.ToByte.
        /// </summary>
        private Byte _victoires;
        private Byte _defaites;
        private Byte _points;
        private int _idPhase;
        private Int16 _position;
        private Int16 _annee;

        /// <summary>
        /// Every field is set to zero here. The subclass constructors call this one implicitly, so
        /// any field they don't assign stays zero.
        /// </summary>
        public Classement()
        {
            _id = 0;
            _points = 0;
            _position = 0;
            _defaites = 0;
            _victoires = 0;
            _idCompetition = 0;
            _idEquipe = 0;
            _annee = 0;
            _idPhase = 0;
        }

        public Classement(int id_equipe, Int16 position)
        {
            _id = 0;
            _points = 0;
            _position = position;
            _defaites = 0;
            _victoires = 0;
            _idCompetition = 0;
            _idEquipe = id_equipe;
            _annee = 0;
            _idPhase = 0;
        }

        /// <summary>
        /// Only team, position and points come from the state; wins, losses, ids, phase and year
        /// stay zero. The (Byte) cast keeps 0 to 255 as is, but in the default unchecked context a
        /// larger value wraps (300 becomes 44).
        /// </summary>
        public Classement(int id_equipe, EtatClassementClassique etat)
        {
            _id = 0;
            _points = (Byte)etat.Points;
            _position = etat.Position;
            _defaites = 0;
            _victoires = 0;
            _idCompetition = 0;
            _idEquipe = id_equipe;
            _annee = 0;
            _idPhase = 0;
        }

        /// <summary>
        /// Copies every base field one to one, including Id, so the result refers to the same
        /// stored row.
        /// </summary>
        public Classement(ClassementClassique classement)
        {
            _id = classement.Id;
            _points = classement.Points;
            _position = classement.Position;
            _defaites = classement.Defaites;
            _victoires = classement.Victoires;
            _idCompetition = classement.IdCompetition;
            _idEquipe = classement.IdEquipe;
            _annee = classement.Annee;
            _idPhase = classement.IdPhase;
        }

        public Classement(ClassementPoule classement)
        {
            _id = classement.Id;
            _points = classement.Points;
            _position = classement.Position;
            _defaites = classement.Defaites;
            _victoires = classement.Victoires;
            _idCompetition = classement.IdCompetition;
            _idEquipe = classement.IdEquipe;
            _annee = classement.Annee;
            _idPhase = classement.IdPhase;
        }

        /// <summary>
        /// Position is taken from PositionConference, so the division position and the conference
        /// win/loss counts are not carried over.
        /// </summary>
        public Classement(ClassementConference classement)
        {
            _id = classement.Id;
            _points = classement.Points;
            _position = classement.PositionConference;
            _defaites = classement.Defaites;
            _victoires = classement.Victoires;
            _idCompetition = classement.IdCompetition;
            _idEquipe = classement.IdEquipe;
            _annee = classement.Annee;
            _idPhase = classement.IdPhase;
        }

        /// <summary>
        /// Same as the classic-state constructor: only team, position and points are filled, with
        /// the same byte cast on points.
        /// </summary>
        public Classement(int id_equipe, EtatClassementPoule etat)
        {
            _id = 0;
            _points = (Byte)etat.Points;
            _position = etat.Position;
            _defaites = 0;
            _victoires = 0;
            _idCompetition = 0;
            _idEquipe = id_equipe;
            _annee = 0;
            _idPhase = 0;
        }

        /// <summary>
        /// PositionConference becomes Position and PositionDivision is dropped; points go through
        /// the same byte cast.
        /// </summary>
        public Classement(int id_equipe, EtatClassementConference etat)
        {
            _id = 0;
            _points = (Byte)etat.Points;
            _position = etat.PositionConference;
            _defaites = 0;
            _victoires = 0;
            _idCompetition = 0;
            _idEquipe = id_equipe;
            _annee = 0;
            _idPhase = 0;
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int IdEquipe
        {
            get { return _idEquipe; }
            set { _idEquipe = value; }
        }

        public int IdCompetition
        {
            get { return _idCompetition; }
            set { _idCompetition = value; }
        }

        public byte Victoires
        {
            get { return _victoires; }
            set { _victoires = value; }
        }

        public byte Defaites
        {
            get { return _defaites; }
            set { _defaites = value; }
        }

        public byte Points
        {
            get { return _points; }
            set { _points = value; }
        }


        public int IdPhase
        {
            get { return _idPhase; }
            set { _idPhase = value; }
        }

        /// <summary>
        /// Win share of games played. For example, 3 wins and 1 loss gives 3 / 4.0 = 0.75, and no
        /// games played gives 0.
        /// </summary>
        public Double Pourcentage
        {
            get
            {
                Double tmp = 0;
                // The byte sum is promoted to int, so it can't wrap, and the guard avoids dividing
                // by zero. The Double cast below keeps 3/4 from becoming integer division, which
                // would give 0.
                if (_victoires + _defaites > 0)
                    tmp = _victoires / (Double)(_victoires + _defaites);
                return tmp;
            }
        }

        public Int16 Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public Int16 Annee
        {
            get { return _annee; }
            set { _annee = value; }
        }
    }

    /// <summary>
    /// Classement classique sans conférences, c'est à dire NBA / NCAA / Ligue / Cup
    /// </summary>
    public class ClassementClassique : Classement
    {
        /// <summary>
        /// One entry per journee, in the order they were added.
        /// </summary>
        private List<EtatClassementClassique> _etatsHistorique = new List<EtatClassementClassique>();

        public ClassementClassique()
        {
            _etatsHistorique = new List<EtatClassementClassique>();
        }

        /// <summary>
        /// The base default constructor runs first, so the fields start at zero. If any conversion
        /// throws, the error is logged through Monitoring, fields read before the failure keep
        /// their values, later ones stay zero, and the history is left empty.
        /// </summary>
        public ClassementClassique(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                Id = Convert.ToInt32(r["id"]);
                IdEquipe = Convert.ToInt32(r["id_equipe"]);
                IdCompetition = Convert.ToInt32(r["id_champ"]);
                Points = Convert.ToByte(r["points"]);
                IdPhase = Convert.ToInt32(r["id_phase"]);
                // The position is read as a byte and then widened to Int16, so a stored position
                // above 255 throws here.
                Position = Convert.ToByte(r["position"]);
                Victoires = Convert.ToByte(r["victoire"]);
                Defaites = Convert.ToByte(r["defaite"]);
                Annee = Convert.ToInt16(r["annee"]);

                _etatsHistorique = new List<EtatClassementClassique>();
                // An empty column leaves the history empty, matching EtatsHistoriqueString, which
                // writes an empty string for an empty list; a NULL column also converts to an
                // empty string.
                if (Convert.ToString(r["historique"]).Length > 0)
                {
                    Object obj = String_Utils.DeserializeObject(Convert.ToString(r["historique"]));
                    // Anything that does not deserialize to this exact list type is ignored, which
                    // keeps the empty list.
                    if (obj != null && obj is List<EtatClassementClassique>)
                        _etatsHistorique = (List<EtatClassementClassique>)obj;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Records a snapshot only for journee above 0 and only once per journee. A later call for
        /// a journee that is already stored changes nothing, so the first values recorded stay.
        /// </summary>
        public void AjouterEtatHistorique(int journee, Int16 position, Int16 points)
        {
            if (journee > 0)
            {
                EtatClassementClassique etatExistant = _etatsHistorique.Where(u => u.Journee == journee).FirstOrDefault();
                if (etatExistant == null)
                {
                    _etatsHistorique.Add(new EtatClassementClassique(journee, position, points));
                }
            }
        }

        /// <summary>
        /// Gives the text that the reader constructor expects in "historique": the serialized list,
        /// or an empty string when there are no entries.
        /// </summary>
        public string EtatsHistoriqueString
        {
            get
            {
                if (_etatsHistorique.Count > 0)
                    return LibTRANSVERSE.Helper.String_Utils.SerializeObject(_etatsHistorique);
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the live list, so changes made by a caller are included the next time
        /// EtatsHistoriqueString is read.
        /// </summary>
        public List<EtatClassementClassique> EtatsHistorique
        {
            get { return _etatsHistorique; }
        }
    }
    
    /// <summary>
    /// Classement NHL et WNBA, basé sur ClassementClassique, mais avec des posions associées aux conférences
    /// </summary>
    public class ClassementConference : Classement
    {
        private Int16 _division;
        private Int16 _conference;
        private byte _positionDivision;
        private byte _positionConference;

        /// <summary>
        /// These counts are ints, not bytes. They are not read from the row or copied by the copy
        /// constructor, so they are zero until set through the properties.
        /// </summary>
        private int _victoiresConference;
        private int _defaitesConferences;

        private List<EtatClassementConference> _etatsHistorique = new List<EtatClassementConference>();

        public ClassementConference()
        {
            _conference = 0;
            _division = 0;
            _positionConference = 0;
            _positionDivision = 0;
            _victoiresConference = 0;
            _defaitesConferences = 0;
            _etatsHistorique = new List<EtatClassementConference>();
        }

        /// <summary>
        /// Copies conference, division, both positions and every base field. The history starts
        /// empty and the conference win/loss counts stay zero.
        /// </summary>
        public ClassementConference(ClassementConference classement)
        {
            _conference = classement._conference;
            _division = classement._division;
            _positionConference = classement._positionConference;
            _positionDivision = classement._positionDivision;
            this.Annee = classement.Annee;
            this.Defaites = classement.Defaites;
            this.Id = classement.Id;
            this.IdCompetition = classement.IdCompetition;
            this.IdEquipe = classement.IdEquipe;
            this.IdPhase = classement.IdPhase;
            this.Points = classement.Points;
            this.Position = classement.Position;
            this.Victoires = classement.Victoires;
            _etatsHistorique = new List<EtatClassementConference>();
        }

        /// <summary>
        /// Base Position is never set here and stays zero; the row's positions go into
        /// PositionConference and PositionDivision. A failed conversion is logged, and the fields
        /// after it keep their defaults.
        /// </summary>
        public ClassementConference(System.Data.SQLite.SQLiteDataReader r)
        {
            try
            {
                Id = Convert.ToInt32(r["id"]);
                IdCompetition = Convert.ToInt32(r["idl"]);
                IdEquipe = Convert.ToInt32(r["idt"]);
                Victoires = Convert.ToByte(r["victoire"]);
                Defaites = Convert.ToByte(r["defaite"]);
                PositionConference = Convert.ToByte(r["position_conf"]);
                PositionDivision = Convert.ToByte(r["position_div"]);
                Points = Convert.ToByte(r["points"]);
                Annee = Convert.ToInt16(r["annee"]);
                Conference = Convert.ToInt16(r["conf"]);
                Division = Convert.ToInt16(r["division"]);
                IdPhase = Convert.ToInt32(r["id_phase"]);
                _etatsHistorique = new List<EtatClassementConference>();
                if (Convert.ToString(r["historique"]).Length > 0)
                {
                    Object obj = String_Utils.DeserializeObject(Convert.ToString(r["historique"]));
                    if (obj != null && obj is List<EtatClassementConference>)
                        _etatsHistorique = (List<EtatClassementConference>)obj;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Without forceAddHistorique, a journee that is already stored is skipped. With it, the
        /// given journee only needs to be above 0: the entry is numbered one past the highest
        /// stored journee (stored 1, 2 and 5 give 6), or 1 when the history is empty.
        /// </summary>
        public void AjouterEtatHistorique(int journee, Int16 positionConference, Int16 positionDivision, Int16 points, bool forceAddHistorique)
        {
            if (journee > 0)
            {
                if (forceAddHistorique)
                {
                    // Sorting before LastOrDefault picks the highest journee whatever order the
                    // entries were added in.
                    EtatClassementConference etatDerniere = _etatsHistorique.OrderBy(u => u.Journee).LastOrDefault();
                    int nouvelle_journee = etatDerniere != null ? etatDerniere.Journee + 1 : 1;
                    _etatsHistorique.Add(new EtatClassementConference(nouvelle_journee, positionConference, positionDivision, points));
                }
                else
                {
                    EtatClassementConference etatExistant = _etatsHistorique.Where(u => u.Journee == journee).FirstOrDefault();
                    if (etatExistant == null)
                    {
                        _etatsHistorique.Add(new EtatClassementConference(journee, positionConference, positionDivision, points));
                    }
                }
            }
        }

        public int VictoiresConference
        {
            get { return _victoiresConference; }
            set { _victoiresConference = value; }
        }

        public int DefaitesConference
        {
            get { return _defaitesConferences; }
            set { _defaitesConferences = value; }
        }

        /// <summary>
        /// For example, 5 conference wins and 5 losses give 5 / 10.0 = 0.5; with no conference
        /// games the result is 0.
        /// </summary>
        public Double PourcentageConference
        {
            get
            {
                if (_victoiresConference + _defaitesConferences > 0)
                    return _victoiresConference / (Double)(_victoiresConference + _defaitesConferences);
                else
                    return 0;
            }
        }

        public Int16 Division
        {
            get { return _division; }
            set { _division = value; }
        }

        public Int16 Conference
        {
            get { return _conference; }
            set { _conference = value; }
        }

        public byte PositionDivision
        {
            get { return _positionDivision; }
            set { _positionDivision = value; }
        }

        public byte PositionConference
        {
            get { return _positionConference; }
            set { _positionConference = value; }
        }

        /// <summary>
        /// The two bytes are added as ints, so the total can reach 510 without wrapping.
        /// </summary>
        public int MatchsJoues
        {
            get
            {
                return Victoires + Defaites;
            }
        }

        public string EtatsHistoriqueString
        {
            get
            {
                if (_etatsHistorique.Count > 0)
                    return LibTRANSVERSE.Helper.String_Utils.SerializeObject(_etatsHistorique);
                else
                    return string.Empty;
            }
        }

        public List<EtatClassementConference> EtatsHistorique
        {
            get { return _etatsHistorique; }
        }
    }
}
