/*
 * Base class for the referee action elements, adding only a CanBeDeleted flag to
 * FondamentalBasket.
 */
using System;
using System.Windows;
using System.Xml.Serialization;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs.Joue;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    /// <summary>
    /// XmlInclude lists each derived referee action so XmlSerializer can write and read them when
    /// they are typed as FondamentalArbitre; a new subclass serialized through this base needs its
    /// own entry here.
    /// </summary>
    [XmlRoot("FondamentalArbitre", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    [XmlInclude(typeof(AttendreAvecBallonArbitre))]
    [XmlInclude(typeof(AttendreSansBallonArbitre))]
    [XmlInclude(typeof(DeplacementSansBallonArbitre))]
    [XmlInclude(typeof(PasseAUnJoueur))]
    [XmlInclude(typeof(ReceptionPasseJoueur))]
    [XmlInclude(typeof(DeplacementAvecBallonArbitre))]
    [XmlInclude(typeof(AnnoncerMarcherArbitre))]
    [XmlInclude(typeof(SifflerArbitre))]
    [XmlInclude(typeof(AnnoncerFauteDefensiveArbitre))]
    [XmlInclude(typeof(AnnoncerFauteOffensiveArbitre))]
    [XmlInclude(typeof(AnnoncerRepriseDeDribblesArbitre))]
    [XmlInclude(typeof(AnnoncerSensPossessionArbitre))]
    public class FondamentalArbitre : FondamentalBasket
    {
        #region Proprietés

        /// <summary>
        /// Peut-on supprimer la trajectoire?
        /// </summary>
        public Boolean CanBeDeleted { get; set; }
        #endregion
        #region Constructors
        public FondamentalArbitre() : base()
        {
            // A new referee action starts deletable; the flag stays true unless it is changed
            // after construction.
            this.CanBeDeleted = true;
        }
        #endregion
    }
}
