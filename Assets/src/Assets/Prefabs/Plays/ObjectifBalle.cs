/*
 * Pairs an objective to achieve with a start and end value, a starting position and a player
 * number; the static comparison sorts such objectives by ascending start value.
 */
using LibMETIER.Systemes.ElementsSystemes;
using LibTRANSVERSE.Classes;
using System;
using UnityEngine;

namespace Assets.Prefabs.Plays
{
    public class ObjectifBalle
    {
        public int EnCoursDebut { get; set; }
        public int EnCoursFin { get; set; }

        public Position PositionInitiale { get; set; }
        public ObjectifARealiser ObjectifAssocieALaBalle { get; set; }

        public int JoueurQuiALObjectif { get; set; }
    }

    public class ObjectifBalle_Comparaisons
    {

        /// <summary>
        /// Meant for List.Sort, which is unstable, so objectives with equal EnCoursDebut keep no
        /// guaranteed order.
        /// </summary>
        public static Comparison<ObjectifBalle> TrierObjectifsParEnCoursAsc = (p1, p2) => p1.EnCoursDebut.CompareTo(p2.EnCoursDebut);
    }
}
