/*
 * Holds the current game language and culture and looks up localized strings in this assembly's
 * LibLOCA.Strings resources. Both properties start as English and en-US, so InitialLoading must
 * run before lookups can return French text.
 */
using System;
using System.Globalization;
using System.Resources;
using LibCONSTANTES.IHM;

namespace LibLOCA
{
    public enum GameLanguage { English, French }

    public static class Localisation
    {
        private static readonly ResourceManager RM = new ResourceManager("LibLOCA.Strings", typeof(Localisation).Assembly);

        public static GameLanguage CurrentLanguage { get; private set; } = GameLanguage.English;
        public static CultureInfo CurrentCulture { get; private set; } = new CultureInfo("en-US");

        public static void InitialLoading(GameLanguage langue)
        {
            CurrentLanguage = langue;
            // Any language other than French uses en-US.
            CurrentCulture = new CultureInfo(langue == GameLanguage.French ? "fr-FR" : "en-US");
        }

        // A key with no entry gives "": callers test the length of the text.
        public static string GetStringFromResources(string cle)
        {
            // A null key returns "" without touching the resource manager.
            return cle == null ? "" : RM.GetString(cle, CurrentCulture) ?? "";
        }

        public static string GetStringFromResources(Enum cle)
        {
            // The member name is the key, so TYPE_HYPERLINK.JOUEUR looks up "JOUEUR".
            return GetStringFromResources(cle.ToString());
        }

        public static string GetColon()
        {
            return IHM_CONSTANTES.GetColon(CurrentCulture);
        }
    }
}
