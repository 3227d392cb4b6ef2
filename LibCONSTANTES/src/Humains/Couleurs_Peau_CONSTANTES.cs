/*
 * Skin tone codes spaced ten apart, from 0 to 60, and a lookup that turns a code into a Unity
 * Color.
 */
using System;
using UnityEngine;

namespace LibCONSTANTES.Humains
{
    public class Couleurs_Peau_CONSTANTES
    {
        public const Byte COULEUR_BLANC = 0;
        public const Byte COULEUR_BRONZE = 10;
        public const Byte COULEUR_METISSE = 20;
        public const Byte COULEUR_MARRON = 30;
        public const Byte COULEUR_MARRON_FONCE = 40;
        public const Byte COULEUR_NOIR = 50;
        public const Byte COULEUR_ASIATIQUE = 60;

        /// <summary>
        /// There is no default case: any byte other than the seven exact codes, such as 5 or 70,
        /// keeps the initial Color.black, so callers must pass the exact multiple of ten.
        /// </summary>
        public static Color RechercherCouleurFromType(Byte type)
        {
            Color couleur = Color.black;
            switch (type)
            {
                case COULEUR_BLANC:
                    // This three-argument Unity Color constructor sets alpha to 1, so every
                    // returned tone is fully opaque.
                    couleur = new Color(0.8666667f, 0.78823537f, 0.67058825f); break;
                case COULEUR_BRONZE:
                    couleur = new Color(0.91764706f, 0.78039217f, 0.5803922f); break;
                case COULEUR_METISSE:
                    couleur = new Color(0.74509805f, 0.6156863f, 0.41960785f); break;
                case COULEUR_MARRON:
                    couleur = new Color(0.56078434f, 0.44313726f, 0.27450982f); break;
                case COULEUR_MARRON_FONCE:
                    couleur = new Color(0.3882353f, 0.2784314f, 0.11764706f); break;
                case COULEUR_NOIR:
                    couleur = new Color(0.2784314f, 0.22352941f, 0.14509805f); break;
                case COULEUR_ASIATIQUE:
                    // COULEUR_ASIATIQUE returns the same components as COULEUR_BRONZE.
                    couleur = new Color(0.91764706f, 0.78039217f, 0.5803922f); break;
            }
            return couleur;
        }
    }
}
