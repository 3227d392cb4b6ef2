/*
 * Hair and beard appearance: byte codes for hair colors, balding styles and beard styles, a lookup
 * from a hair color code to a Unity Color, and a uniform random pick of a beard style.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LibCONSTANTES.Humains
{
    public class Coiffures_CONSTANTES
    {
        public const Byte COIFFURE_COULEUR_NOIR = 0;
        public const Byte COIFFURE_COULEUR_BRUN = 1;
        public const Byte COIFFURE_COULEUR_CHATAIN = 2;
        public const Byte COIFFURE_COULEUR_BLOND = 3;
        public const Byte COIFFURE_COULEUR_ROUX = 4;
        public const Byte COIFFURE_COULEUR_GRIS = 5;
        public const Byte COIFFURE_COULEUR_BLANC = 6;

        public const Byte TYPE_COIFFURE_DEGARNI = 15;
        public const Byte TYPE_COIFFURE_CHAUVE = 16;

        public const Byte TYPE_BARBE_AUCUNE = 0;
        public const Byte TYPE_BARBE_BOUC = 1;
        public const Byte TYPE_BARBE_BOUC_MOUSTACHE = 2;
        public const Byte TYPE_BARBE_MOUSTACHE = 3;
        public const Byte TYPE_BARBE_COLLIER = 4;
        public const Byte TYPE_BARBE_FOURNIE = 5;
        public const Byte TYPE_BARBE_ROUFLAQUETTES = 6;

        /// <summary>
        /// Every branch assigns couleur, so the initial Color.black is never returned; unknown
        /// codes fall to the default, which gives the same color as COIFFURE_COULEUR_NOIR.
        /// </summary>
        public static Color RechercherCouleurFromTypeCouleur(Byte type_couleur)
        {
            Color couleur = Color.black;
            switch (type_couleur)
            {
                case COIFFURE_COULEUR_NOIR: // noir
                    // Components are Unity floats in the 0 to 1 range with alpha 1, so 0.498f is
                    // about 127 on a 0-255 scale.
                    couleur = new Color(0.1529f, 0.1451f, 0.1451f, 1f); break;
                case COIFFURE_COULEUR_BRUN: // brun
                    couleur = new Color(0.2235f, 0.1765f, 0.1098f, 1f); break;
                case COIFFURE_COULEUR_CHATAIN: // châtain
                    couleur = new Color(0.498f, 0.3608f, 0.1608f, 1f); break;
                case COIFFURE_COULEUR_BLOND: // blond
                    couleur = new Color(0.8157f, 0.6509f, 0f, 1f); break;
                case COIFFURE_COULEUR_ROUX: // roux
                    couleur = new Color(0.6745f, 0.3647f, 0f, 1f); break;
                case COIFFURE_COULEUR_GRIS: // gris
                    couleur = new Color(0.4549f, 0.4549f, 0.4549f, 1.0f); break;
                case COIFFURE_COULEUR_BLANC: // blanc
                    couleur = new Color(0.9137f, 0.8667f, 0.8039f, 1f); break;
                default:
                    couleur = new Color(0.1529f, 0.1451f, 0.1451f, 1f); break;
            }
            return couleur;
        }

        /// <summary>
        /// The list is rebuilt on each call. random.Next(0, Count) excludes its upper bound, so it
        /// returns an index from 0 to 6 and each of the seven beard codes is equally likely. The
        /// caller supplies the System.Random, so a seeded instance makes picks repeatable.
        /// </summary>
        public static Byte RechercherBarbeAuHasard(System.Random random)
        {
            List<Byte> listBarbes = new List<Byte>{ TYPE_BARBE_AUCUNE, TYPE_BARBE_BOUC, TYPE_BARBE_BOUC_MOUSTACHE, TYPE_BARBE_MOUSTACHE, TYPE_BARBE_COLLIER, TYPE_BARBE_FOURNIE, TYPE_BARBE_ROUFLAQUETTES };

            return listBarbes[random.Next(0, listBarbes.Count)];
        }
    }
}
